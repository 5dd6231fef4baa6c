using System.Globalization;
using System.Threading;
using MIROVIA.SView.Plugin.GeometryCommand;
using SyriNex;
using Xunit;

namespace SView.Tests.GeometryCommand
{
    /// <summary>
    /// The geometry pages read positions ("x,y,z") and sizes from text boxes: -1 means nothing
    /// given (the page asks the user to pick), -2 a wrong format; a size that does not parse is -1,
    /// which the pages refuse as a size error. (A parsed position makes an engine vector: not under Mono.)
    /// </summary>
    public class FormatUtilTests
    {
        [Fact]
        public void Position_EmptyOrMalformed_GivesItsStatus()
        {
            Vector3 pos = null;
            Assert.Equal(-1, FormatUtil.formatVector3("", ref pos));
            Assert.Equal(-2, FormatUtil.formatVector3("1,2", ref pos));
            Assert.Equal(-2, FormatUtil.formatVector3("1,x,3", ref pos));
            Assert.Null(pos);
        }

        [Fact]
        public void Size_ParsedOrMinusOne()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                Assert.Equal(2.5f, FormatUtil.formatSize("2.5"));
                Assert.Equal(-1f, FormatUtil.formatSize("abc"));
                Assert.Equal(0.25, FormatUtil.formatDoubleSize("0.25"), 6);
                Assert.Equal(-1.0, FormatUtil.formatDoubleSize("x1"));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void DoubleSize_KeepsDoublePrecision()
        {
            Assert.Equal(0.1, FormatUtil.formatDoubleSize(0.1.ToString(CultureInfo.CurrentCulture)));
        }
    }
}
