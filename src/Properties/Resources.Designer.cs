using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Resources;
using System.Runtime.CompilerServices;

namespace Velnolor.DesktopOrdbog.Properties
{
    /// <summary>
    /// The texts of Resources.resx: the script and the CSS put into the site's pages.
    /// </summary>
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [DebuggerNonUserCode]
    [CompilerGenerated]
    internal class Resources
    {
        private static readonly ResourceManager ResourceManager =
            new ResourceManager("Velnolor.DesktopOrdbog.Properties.Resources", typeof(Resources).Assembly);

        /// <summary>
        /// JavaScript format string: {0} is the CSS, which it adds to the page as a style element.
        /// </summary>
        internal static string InjectScript => ResourceManager.GetString("InjectScript");

        /// <summary>
        /// CSS for the site's pages in the narrow result window, with CRLF line ends.
        /// </summary>
        internal static string StyleHacks => ResourceManager.GetString("StyleHacks");
    }
}
