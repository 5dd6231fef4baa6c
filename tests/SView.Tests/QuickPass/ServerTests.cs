using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using MIROVIA.CalriNex.QuickPass;
using Xunit;

namespace SView.Tests.QuickPass
{
    /// <summary>The tool's upload, download and sign-up calls against the server stand-in on a loopback port.</summary>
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

            string target = Path.Combine(dir, "down") + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(target);
            Assert.Equal("", new HttpDownloader().downloadFile(baseUrl + "download/" + reply.id, target));
            Assert.Equal(content, File.ReadAllBytes(target + reply.id));
        }

        [Fact]
        public void SignUpReplyIsReadForSuccessAndError()
        {
            string post = "type=namePass&usertype=1&name=tester_01&password=" + Uri.EscapeDataString(AES.AESEncrypt("secret"));

            RegisterJson first = JsonHelper.ParseFromJson<RegisterJson>(PostData.HttpPost(baseUrl + "reg", post));
            Assert.Equal("0", first.ResponseFlag);

            RegisterJson again = JsonHelper.ParseFromJson<RegisterJson>(PostData.HttpPost(baseUrl + "reg", post));
            Assert.NotEqual("0", again.ResponseFlag);
            Assert.False(string.IsNullOrEmpty(again.FailureMsg));
        }
    }
}
