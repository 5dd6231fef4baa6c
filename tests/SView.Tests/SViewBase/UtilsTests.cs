using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MIROVIA.SView.Base.Utils;
using MIROVIA.SView.Base.Version;
using Xunit;

namespace SView.Tests.SViewBase
{
    public class UtilsTests
    {
        /// <summary>An OpenGL version's tag, compared with a required version (minor counts only when the majors match).</summary>
        [Fact]
        public void VersionAttribute_TagOfAnOpenGLVersion_ComparesWithRequiredVersions()
        {
            VersionAttribute v32 = VersionAttribute.GetVersionAttribute(OpenGLVersion.OpenGL3_2);
            Assert.Equal(new[] { 3, 2 }, new[] { v32.Major, v32.Minor });
            Assert.True(v32.IsAtLeastVersion(3, 2));
            Assert.True(v32.IsAtLeastVersion(2, 9));
            Assert.False(v32.IsAtLeastVersion(3, 3));
            Assert.False(v32.IsAtLeastVersion(4, 0));
            Assert.Throws<InvalidOperationException>(() => VersionAttribute.GetVersionAttribute((OpenGLVersion)99));
        }

        /// <summary>A network stream: at most three bytes a read; with reset, the connection drops at the end.</summary>
        private class TrickleStream : MemoryStream
        {
            private readonly bool reset;
            public TrickleStream(byte[] data, bool reset = false) : base(data) { this.reset = reset; }
            public override int Read(byte[] buffer, int offset, int count)
            {
                if (reset && Position == Length) throw new IOException("connection reset");
                return base.Read(buffer, offset, Math.Min(count, 3));
            }
        }

        /// <summary>A download is read to its content length in short reads, reporting the bytes so far.</summary>
        [Fact]
        public void ResponseStreamToBytes_ReadsTheContentLengthReportingProgress()
        {
            byte[] data = Enumerable.Range(1, 8).Select(i => (byte)i).ToArray();
            List<int[]> progress = new List<int[]>();

            byte[] read = StreamHelper.ResponseStreamToBytes(new TrickleStream(data), 8, (done, all) => progress.Add(new[] { done, all }));

            Assert.Equal(data, read);
            Assert.Equal(new[] { 3, 6, 8 }, progress.Select(p => p[0]));
            Assert.All(progress, p => Assert.Equal(8, p[1]));
            // A stream that ends early leaves the tail zero; a dropped connection gives null.
            Assert.Equal(data.Concat(new byte[2]), StreamHelper.ResponseStreamToBytes(new TrickleStream(data), 10, null));
            Assert.Null(StreamHelper.ResponseStreamToBytes(new TrickleStream(data, true), 10, null));
        }

        /// <summary>A response body whose length is unknown (chunked): it cannot seek and has no Length.</summary>
        private class ChunkedStream : TrickleStream
        {
            public ChunkedStream(byte[] data) : base(data) { }
            public override bool CanSeek { get { return false; } }
            public override long Length { get { throw new NotSupportedException(); } }
        }

        /// <summary>A download without a content length (and the load info) is read to its end.</summary>
        [Fact]
        public void StreamToBytes_ReadsAResponseWithoutLengthToItsEnd()
        {
            byte[] data = Enumerable.Range(1, 8).Select(i => (byte)i).ToArray();

            Assert.Equal(data, StreamHelper.StreamToBytes(new ChunkedStream(data)));
        }
    }
}
