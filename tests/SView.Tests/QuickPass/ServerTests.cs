using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using MIROVIA.CalriNex.QuickPass;
using Xunit;

namespace SView.Tests.QuickPass
{
    /// <summary>The tool's upload, as the upload dialog makes it, against the server stand-in on a loopback port.</summary>
    public class ServerTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "quickpass-srv-" + Guid.NewGuid().ToString("N"));
        private readonly QuickPassServer.QuickPassServer server;
        private readonly string baseUrl;

        public ServerTests()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            baseUrl = "http://127.0.0.1:" + port + "/";
            server = new QuickPassServer.QuickPassServer(port, Path.Combine(dir, "store"));
            server.Start();
        }

        public void Dispose()
        {
            server.Stop();
            Directory.Delete(dir, true);
        }

        [Fact]
        public void UploadedFileIsDownloadedBack()
        {
            byte[] content = Enumerable.Range(0, 10000).Select(i => (byte)(i * 7)).ToArray();
            string file = Path.Combine(dir, "part.sv3d");
            File.WriteAllBytes(file, content);
            HttpUploader uploader = new HttpUploader();
            uploader.SetFieldValue("name", "part");
            uploader.SetFile("file", file);

            string responseText;
            Assert.True(uploader.Upload(baseUrl + "upload", out responseText), responseText);
            UploadFileJson reply = JsonHelper.ParseFromJson<UploadFileJson>(responseText);
            Assert.Equal("0", reply.ResponseFlag);

            Assert.Equal(content, new WebClient().DownloadData(baseUrl + "download/" + reply.id));
        }

        [Fact]
        public void DownSavesAFileLargerThanItsFirstBuffer()
        {
            byte[] content = Enumerable.Range(0, 1500000).Select(i => (byte)(i * 7)).ToArray();
            string file = Path.Combine(dir, "big.sv3d");
            File.WriteAllBytes(file, content);
            HttpUploader uploader = new HttpUploader();
            uploader.SetFile("file", file);
            string responseText;
            Assert.True(uploader.Upload(baseUrl + "upload", out responseText), responseText);
            string id = JsonHelper.ParseFromJson<UploadFileJson>(responseText).id;

            Assert.Equal("", new HttpDownloader().Down(baseUrl + "download/" + id, dir + Path.DirectorySeparatorChar));
            Assert.Equal(content, File.ReadAllBytes(Path.Combine(dir, id)));
        }
    }
}
