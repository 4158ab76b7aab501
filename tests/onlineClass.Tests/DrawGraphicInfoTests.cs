using System.Drawing;
using SimpleFenveVio.DrawOperate;
using Xunit;

namespace onlineClass.Tests
{
    public class DrawGraphicInfoTests
    {
        [Fact]
        public void HighlighterKeepsItsAlphaAndScalesItsWidth()
        {
            var info = new DrawGraphicInfo { FsPenType = DrawGraphicInfo.DTPT_HIGHLIGHTPEN };
            info.SetPenColor(Color.FromArgb(255, 0, 128, 255));
            info.SetPenWidth(3);
            Assert.Equal(Color.FromArgb(125, 0, 128, 255), info.FiHighlightPenColor);
            Assert.Equal(12, info.FiHighlightPenWidth);
            Assert.Equal(2, info.FiPencilWidth);
        }

        [Fact]
        public void PencilTakesColourAndWidthAsGiven()
        {
            var info = new DrawGraphicInfo();
            info.SetPenColor(Color.FromArgb(40, 1, 2, 3));
            info.SetPenWidth(3);
            Assert.Equal(Color.FromArgb(40, 1, 2, 3), info.FiPencilColor);
            Assert.Equal(3, info.FiPencilWidth);
            Assert.Equal(8, info.FiHighlightPenWidth);
        }

        [Fact]
        public void BrushPenKeepsItsAlphaAndScalesItsWidth()
        {
            var info = new DrawGraphicInfo { FsPenType = DrawGraphicInfo.DTPT_BRUSHPEN };
            info.SetPenColor(Color.FromArgb(40, 1, 2, 3));
            info.SetPenWidth(3);
            Assert.Equal(Color.FromArgb(40, 1, 2, 3), info.FiBrushPenColor);
            Assert.Equal(12, info.FiBrushPenWidth);
            Assert.Equal(Color.FromArgb(255, 255, 0, 0), info.FiPencilColor);
        }
    }
}
