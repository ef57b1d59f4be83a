using Xunit;

namespace Velnolor.DesktopOrdbog.Tests
{
    public class ResourcesTests
    {
        [Fact]
        public void InjectScriptTakesTheCssAsItsOnlyArgument()
        {
            // A single brace in the script would make the result window's string.Format throw.
            var script = string.Format(Properties.Resources.InjectScript, "body { margin: 0; }");

            Assert.Contains("document.createTextNode('body { margin: 0; }')", script);
            Assert.Contains("\r\n", Properties.Resources.StyleHacks);
        }
    }
}
