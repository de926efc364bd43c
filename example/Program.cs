using System;
using MainFrame.Service;

namespace Example
{
    // Uses each job of MainFrame.Service once: Example.exe PLIST URL SAVEPATH PDF PNG
    class Program
    {
        static void Main(string[] args)
        {
            var plist = new Plist(args[0]);
            foreach (var item in plist.Items)
                Console.WriteLine(item.Key + " = " + item.Value);
            plist.Save(args[0] + ".copy");

            Console.WriteLine("GetUrlFileSize: " + DownLoadDpub.GetUrlFileSize(args[1]));
            Console.WriteLine("DownLoaddpub: " + DownLoadDpub.DownLoaddpub(args[1], args[2]));

            Console.WriteLine("RipPdfEnvInitial: " + PDFParser.RipPdfEnvInitial(args[3]));
            Console.WriteLine("RenderPdf: " + PDFParser.RenderPdf(args[4], 96, 1));
            PDFParser.RipPdfEnvDestroy();
        }
    }
}
