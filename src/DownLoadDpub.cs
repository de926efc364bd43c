/*
 * Downloads a URL to a local file through a native library and reports a remote file's size for
 * HTTP or FTP addresses. The download and the size query are separate static calls that share no
 * state, and GetSize only formats a byte count as text.
 */
using System;
using System.Runtime.InteropServices;
using System.Net;
using System.IO;

namespace MainFrame.Service
{
    public  class DownLoadDpub
    {
        [DllImport("DownLoadDpubDll.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, EntryPoint = "_Download@8")]
        public static extern int Download( string url, string saveFileName);

        public static int DownLoaddpub(string urlpath,string savefilepath)
        {
            return Download(urlpath, savefilepath);
        }
        public static long GetUrlFileSize(string URL)
        {
            long length = 0;

            // The scheme is matched case-insensitively, and any other scheme, https included,
            // leaves the size at 0.
            if (URL.ToLower().StartsWith("http://"))
            {
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(URL);
                httpWebRequest.MaximumAutomaticRedirections = 4;
                // This limit is measured in kilobytes, so response headers larger than 4 KB make
                // GetResponse throw.
                httpWebRequest.MaximumResponseHeadersLength = 4;
                httpWebRequest.Credentials = CredentialCache.DefaultCredentials;
                HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                // The size comes from the Content-Length header and is -1 when the server sends
                // none.
                length = httpWebResponse.ContentLength;
                httpWebResponse.Close();
            }
            else if (URL.ToLower().StartsWith("ftp://"))
            {
                FtpWebRequest ftpWebRequest = (FtpWebRequest)WebRequest.Create(URL);
                // SIZE asks the FTP server for the file's byte count, which the response then
                // exposes as ContentLength.
                ftpWebRequest.Method = "SIZE";
                ftpWebRequest.UseBinary = true;
                //取得响应
                FtpWebResponse ftpWebResponse = (FtpWebResponse)ftpWebRequest.GetResponse();
                Stream serverStream = ftpWebResponse.GetResponseStream();

                length = ftpWebResponse.ContentLength; //获得下载文件的大小

                serverStream.Close();
                ftpWebResponse.Close();
            }

            return length;
        }
        /// <summary>
        /// 获取指定大小的描述文本
        /// </summary>
        /// <param name="L"></param>
        /// <returns></returns>
        private string GetSize(long L)
        {
            float FSize;
            string SType = "";
            // For example, 1536 bytes gives 1.50KB and 5242880 gives 5.00MB, while anything under
            // 1 KB still reports in KB, so 512 gives 0.50KB.
            if (L >= 1024 * 1024 * 1024)
            {
                FSize = ((float)L) / (1024 * 1024 * 1024);
                SType = "GB";
            }
            else if (L >= 1024 * 1024)
            {
                FSize = ((float)L) / (1024 * 1024);
                SType = "MB";
            }
            else
            {
                FSize = ((float)L) / 1024;
                SType = "KB";
            }
            string sSize = FSize.ToString("0.00");
            return sSize + SType;
        }

      
    }
}
