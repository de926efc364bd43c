/*
 * Wraps a native PDF rasterizer in three calls: RipPdfEnvInitial loads a PDF, RenderPdf writes
 * single pages to image files, and RipPdfEnvDestroy releases it. No handle is passed between these
 * calls, so the loaded document lives inside the native library.
 */
using System;
using System.Runtime.InteropServices;

namespace MainFrame.Service
{
    public class PDFParser
    {
        [DllImport("RenderPDF.dll", EntryPoint = "_LoadRipPdf@4", CharSet = CharSet.Unicode, CallingConvention=CallingConvention.StdCall)]
        public static extern int LoadRipPdf(String Pdfpath);

        [DllImport("RenderPDF.dll", EntryPoint = "_RenderPdfByPage@12", CharSet = CharSet.Unicode, CallingConvention=CallingConvention.StdCall)]
        public static extern int RenderPdfByPage(String ImgPath, int Dpi, int nPageNum);

        [DllImport("RenderPDF.dll", EntryPoint = "_FreeRipPdf@0", CharSet = CharSet.Unicode, CallingConvention=CallingConvention.StdCall)]
        public static extern int FreeRipPdf();


        public static int RipPdfEnvInitial(string Pdfpath)
        {
            return LoadRipPdf(Pdfpath);
        }

        public static int RenderPdf(string ImgPath,int Dpi,int nPageNum)
        {
            return RenderPdfByPage(ImgPath, Dpi, nPageNum);
        }

        public static int RipPdfEnvDestroy()
        {
            return FreeRipPdf();
        }
    }
}
