using System;
using System.Linq;
using System.Windows.Automation;
using System.Windows.Automation.Text;
using log4net;

namespace Velnolor.DesktopOrdbog.Handlers
{
    /// <summary>
    /// Reads the text selected in another program through UI Automation.
    /// </summary>
    public class GetSelectedTextHandler
    {
        private readonly ILog _log = LogManager.GetLogger(typeof(GetSelectedTextHandler));

        /// <summary>
        /// The text selected in the focused control of the program in front; empty when nothing is
        /// selected, null when the control offers no text to read.
        /// </summary>
        public string TryGetSelectedTextFromActiveControl()
        {
            try
            {
                var focused = AutomationElement.FocusedElement;
                if (focused == null || !focused.TryGetCurrentPattern(TextPattern.Pattern, out var pattern))
                {
                    return null;
                }

                TextPatternRange[] selection = ((TextPattern) pattern).GetSelection();
                return string.Concat(selection.Select(range => range.GetText(-1)));
            }
            catch (Exception e) when (e is ElementNotAvailableException || e is InvalidOperationException)
            {
                // The control went away or refuses to give its selection while it was read.
                _log.Debug("No selected text to read", e);
                return null;
            }
        }
    }
}
