/*
 * Exposes a string-keyed dictionary as dynamic members, so reading or writing obj.name goes to
 * Items["name"].
 */
using System.Collections.Generic;
using System.Linq;
using System.Dynamic;

namespace MainFrame.Service
{
    public class DynamicDictionary : DynamicObject
    {
        public IDictionary<string, object> Items;

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            if (Items == null || !Items.TryGetValue(binder.Name, out result))
            {
                result = null;
            }

            // Reporting success every time makes an unknown member read as null instead of
            // throwing.
            return true;
        }

        public override bool TrySetMember(SetMemberBinder binder, object value)
        {
            if (Items == null)
                Items = new Dictionary<string, object>();

            // Nested dictionaries and sequences of dictionaries are wrapped so that chained member
            // access keeps working. The sequence wrap is lazy, so it builds new wrappers each time
            // it is enumerated.
            if (value is IDictionary<string, object>)
                value = new DynamicDictionary { Items = (IDictionary<string, object>)value };

            else if (value is IEnumerable<IDictionary<string, object>>)
                value = ((IEnumerable<IDictionary<string, object>>)value).Select(x => new DynamicDictionary { Items = x });

            Items[binder.Name] = value;
            
            return true;

        }
    }
}
