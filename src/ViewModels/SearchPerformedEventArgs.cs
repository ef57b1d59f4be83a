/*
 * Event data holding the text of a performed search, fixed at construction.
 */
using System;

namespace Velnolor.DesktopOrdbog.ViewModels
{
    public class SearchPerformedEventArgs : EventArgs
    {
        public SearchPerformedEventArgs(string searchText)
        {
            SearchText = searchText;
        }
        public virtual string SearchText { get; }
    }
}
