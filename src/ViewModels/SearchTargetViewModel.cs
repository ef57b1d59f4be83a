/*
 * Plain record for a search target: a key, display name, icon image and integer priority, with no
 * change notification.
 */
using System.Windows.Media;

namespace Velnolor.DesktopOrdbog.ViewModels
{
    public class SearchTargetViewModel
    {
        public string Key { get; set; }
        public string DisplayName { get; set; }
        public ImageSource ImageSource { get; set; }
        public int Priority { get; set; }
    }
}
