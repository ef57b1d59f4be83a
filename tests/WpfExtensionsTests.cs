using Xunit;

namespace Velnolor.DesktopOrdbog.Tests
{
    public class WpfExtensionsTests
    {
        [Theory]
        [InlineData(6, 0)] // near the start edge: onto it
        [InlineData(1512, 1520)] // right end near the far edge: flush with it
        [InlineData(700, 700)] // in the middle: left alone
        public void SnapToPullsAPositionNearAnEdgeOntoIt(double position, double expected)
        {
            Assert.Equal(expected, WpfExtensions.SnapTo(0, 1920, position, 400));
        }
    }
}
