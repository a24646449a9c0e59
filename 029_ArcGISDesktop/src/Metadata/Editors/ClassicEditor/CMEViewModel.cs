using System.Windows;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Metadata.Editors.ClassicEditor
{
    /// <summary>
    /// The classic metadata editor's view model: the data context of the editor around its pages, whose
    /// status line shows the tool tip of the field under the mouse.
    /// </summary>
    internal class CMEViewModel : PropertyChangedBase
    {
        private string _status = string.Empty;

        /// <summary>The editor's status line.</summary>
        public string Status
        {
            get => _status;
            set => SetProperty(ref _status, value);
        }

        internal void UpdateStatus(string status)
        {
            Status = status;
        }

        /// <summary>
        /// Makes a page show metadata that was changed under its bindings: its data context (the metadata
        /// elements) is handed to it again, so that its XPath bindings read them anew.
        /// </summary>
        internal static void UpdateDataContext(FrameworkElement page)
        {
            var context = page.DataContext;
            page.DataContext = null;
            page.DataContext = context;
        }
    }
}
