using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Xunit;

namespace MainFrame.Service.Tests
{
    public class PDFParserTests
    {
        // A PDF of two blank pages: 200 x 100 points, then 144 x 216 points.
        static string WritePdf()
        {
            var objects = new[]
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R 4 0 R] /Count 2 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 200 100] >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 144 216] >>"
            };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Length; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append("xref\n0 5\n0000000000 65535 f \n");
            foreach (int offset in offsets)
                pdf.Append(offset.ToString("D10")).Append(" 00000 n \n");
            pdf.Append("trailer\n<< /Size 5 /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");

            string file = Path.GetTempFileName();
            File.WriteAllText(file, pdf.ToString());
            return file;
        }

        static int BigEndian(byte[] b, int at)
        {
            return b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3];
        }

        [Fact]
        public void RendersPageAtDpi()
        {
            string png = Path.GetTempFileName();
            Assert.Equal(1, PDFParser.RipPdfEnvInitial(WritePdf()));
            Assert.Equal(1, PDFParser.RenderPdf(png, 144, 2));
            Assert.Equal(1, PDFParser.RipPdfEnvDestroy());

            byte[] image = File.ReadAllBytes(png);
            Assert.Equal("IHDR", Encoding.ASCII.GetString(image, 12, 4));
            Assert.Equal(288, BigEndian(image, 16));
            Assert.Equal(432, BigEndian(image, 20));
        }

        [Fact]
        public void FailsOnMissingPageOrPdf()
        {
            string png = Path.GetTempFileName();
            Assert.Equal(1, PDFParser.RipPdfEnvInitial(WritePdf()));
            Assert.Equal(0, PDFParser.RenderPdf(png, 72, 3));
            PDFParser.RipPdfEnvDestroy();
            Assert.Equal(0, PDFParser.RipPdfEnvInitial(png + ".missing.pdf"));
        }
    }
}
