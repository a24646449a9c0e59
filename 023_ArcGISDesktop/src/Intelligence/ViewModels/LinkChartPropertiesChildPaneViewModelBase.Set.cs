namespace ArcGIS.Desktop.Intelligence.ViewModels
{
    internal abstract partial class LinkChartPropertiesChildPaneViewModelBase
    {
        private string _uri = string.Empty;

        /// <summary>The ID of the node or link set the page shows (empty when it shows none).</summary>
        public string Uri
        {
            get => _uri;
            set => SetProperty(ref _uri, value);
        }

        /// <summary>Set once the page shows a set; until then its setters write nothing back to the link chart.</summary>
        protected bool _initialized;
    }
}
