using System;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Metadata.Editors.UnifiedEditor
{
    /// <summary>
    /// The unified metadata editor of the metadata editor pane (UMEControl): a web page in the pane's
    /// browser that edits the item's metadata and talks to the pane through the bridge it is handed
    /// (saving, marking the pane changed, moving between its tabs).
    /// </summary>
    internal class UMEViewModel : PropertyChangedBase
    {
        /// <summary>The editor's page, laid out beside the metadata assembly.</summary>
        internal static string PagePath =>
            Path.Combine(Path.GetDirectoryName(typeof(UMEViewModel).Assembly.Location) ?? string.Empty, "UnifiedEditor", "index.html");

        private readonly MetadataEditPaneViewModel _pane;
        private bool _isSavingMetadata;

        public UMEViewModel(MetadataEditPaneViewModel pane)
        {
            _pane = pane;
        }

        /// <summary>The browser of UMEControl, handed over when it is loaded.</summary>
        internal WebViewBrowser WebView { get; set; }

        internal Bridge Bridge { get; private set; }

        public bool IsSavingMetadata
        {
            get => _isSavingMetadata;
            set => SetProperty(ref _isSavingMetadata, value);
        }

        public UMEEditingMode ActiveTab { get; set; } = UMEEditingMode.Essential;

        public string NavPointer { get; set; } = string.Empty;

        /// <summary>Starts the browser, hands the page the bridge with the item's metadata, and opens the page.</summary>
        internal async void Initialize()
        {
            if (WebView == null || Bridge != null)
                return;
            Bridge = new Bridge
            {
                host = this,
                metadataXML = _pane.Metadata,
                lang = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName,
                dir = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? "rtl" : "ltr"
            };
            await WebView.InitializeAsync();
            WebView.CoreWebView2.AddHostObjectToScript("bridge", Bridge);
            if (File.Exists(PagePath))
                WebView.Source = new Uri(PagePath);
        }

        /// <summary>The page saves: the metadata is written to the item.</summary>
        internal Task SaveMetadata(string xml)
        {
            _pane.Metadata = xml;
            return _pane.SaveAsync();
        }

        /// <summary>The page changed the metadata: the pane holds unsaved changes.</summary>
        internal void SetHostDirty()
        {
            _pane.IsDirty = true;
        }

        /// <summary>The page moved to another tab: the others are told (MetadataEditEvent, UpdateActiveTab).</summary>
        internal void UpdateActiveTab(string activeTab)
        {
            MetadataEditEvent.Publish(new MetadataEditEventArgs(_pane.Item, MetadataEditEventAction.UpdateActiveTab) { IsFromEditor = true });
        }
    }
}
