using System;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
    /// <summary>
    /// A node name split around the first match of the product manager's search text, so a view
    /// can show the match apart from the text before and after it.
    /// </summary>
    internal class HighlightedText : PropertyChangedBase
    {
        private string _before;
        private string _highlighted = "";
        private string _after = "";

        public HighlightedText(string text)
        {
            Text = text ?? "";
            _before = Text;
        }

        public string Text { get; }

        public string Before
        {
            get => _before;
            private set => SetProperty(ref _before, value, nameof(Before));
        }

        public string Highlighted
        {
            get => _highlighted;
            private set => SetProperty(ref _highlighted, value, nameof(Highlighted));
        }

        public string After
        {
            get => _after;
            private set => SetProperty(ref _after, value, nameof(After));
        }

        /// <summary>
        /// Marks the first case-insensitive match of the search text; no match (or no search
        /// text) shows the whole text unmarked.
        /// </summary>
        public void Highlight(string searchText)
        {
            int index = string.IsNullOrEmpty(searchText) ? -1 : Text.IndexOf(searchText, StringComparison.OrdinalIgnoreCase);
            if (index < 0)
            {
                Reset();
                return;
            }
            Before = Text.Substring(0, index);
            Highlighted = Text.Substring(index, searchText.Length);
            After = Text.Substring(index + searchText.Length);
        }

        /// <summary>
        /// Shows the whole text unmarked.
        /// </summary>
        public void Reset()
        {
            Before = Text;
            Highlighted = "";
            After = "";
        }
    }
}
