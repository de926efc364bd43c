using System;
using System.IO;
using Xunit;

namespace MainFrame.Service.Tests
{
    // tests/run.sh serves the folder SERVED, which holds book.dpub, over HTTP on 127.0.0.1:18080
    // and over FTP on 127.0.0.1:2121.
    public class DownLoadDpubTests
    {
        static readonly string Served = Environment.GetEnvironmentVariable("SERVED");

        [Fact]
        public void SizeOverHttp()
        {
            Assert.Equal(3000, DownLoadDpub.GetUrlFileSize("http://127.0.0.1:18080/book.dpub"));
        }

        [Fact]
        public void SizeOverFtp()
        {
            Assert.Equal(3000, DownLoadDpub.GetUrlFileSize("ftp://127.0.0.1:2121/book.dpub"));
        }

        [Fact]
        public void SizeOfOtherSchemeIsZero()
        {
            Assert.Equal(0, DownLoadDpub.GetUrlFileSize("https://127.0.0.1:18080/book.dpub"));
        }

        [Fact]
        public void DownloadsToFile()
        {
            string file = Path.GetTempFileName();
            Assert.Equal(1, DownLoadDpub.DownLoaddpub("http://127.0.0.1:18080/book.dpub", file));
            Assert.Equal(File.ReadAllBytes(Path.Combine(Served, "book.dpub")), File.ReadAllBytes(file));
            Assert.Equal(0, DownLoadDpub.DownLoaddpub("http://127.0.0.1:18080/missing.dpub", file));
        }
    }
}
