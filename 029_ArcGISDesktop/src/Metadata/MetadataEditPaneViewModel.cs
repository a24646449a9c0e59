using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Metadata.Editors.UnifiedEditor;

namespace ArcGIS.Desktop.Metadata
{
    /// <summary>
    /// The metadata editor pane (MetadataEditPaneView): the metadata of one item, read when the pane
    /// opens and edited in the unified editor; the apply and save buttons write it back while it is changed.
    /// </summary>
    internal class MetadataEditPaneViewModel : Pane
    {
        internal const string PaneID = "esri_metadata_MetadataEditPane";

        private readonly TaskCompletionSource<bool> _closed = new TaskCompletionSource<bool>();
        private string _metadata = string.Empty;
        private bool _isDirty;

        public MetadataEditPaneViewModel(Item item)
        {
            Item = item;
            Caption = item.Name;
            Editor = new UMEViewModel(this);
        }

        /// <summary>The editor the pane shows (UMEControl).</summary>
        public UMEViewModel Editor { get; }

        /// <summary>The item whose metadata is edited.</summary>
        internal Item Item { get; }

        /// <summary>Ends when the pane is closed.</summary>
        internal Task Closed => _closed.Task;

        /// <summary>The edited metadata; a change marks the pane changed.</summary>
        public string Metadata
        {
            get => _metadata;
            set
            {
                if (SetProperty(ref _metadata, value))
                    IsDirty = true;
            }
        }

        /// <summary>True while the metadata holds changes that are not saved.</summary>
        public bool IsDirty
        {
            get => _isDirty;
            set => SetProperty(ref _isDirty, value);
        }

        /// <summary>
        /// Reads the item's metadata; the framework waits for this on the UI thread, so the rest does not
        /// go back to it.
        /// </summary>
        protected override async Task InitializeAsync()
        {
            _metadata = await ItemInfoHelper.GetMetadataAsync(Item.ItemInfoValue).ConfigureAwait(false) ?? string.Empty;
            NotifyPropertyChanged(nameof(Metadata));
        }

        /// <summary>
        /// Writes the edited metadata to the item and tells the others (MetadataEditEvent, Saved); the
        /// last metadata read is cleared.
        /// </summary>
        internal async Task SaveAsync()
        {
            var xml = _metadata;
            await ItemInfoHelper.PutMetadata(Item.ItemInfoValue, xml);
            if (Utils.IsProjectItem(Item))
                Project.Current.SetDirty(true);
            IsDirty = false;
            MetadataModule._lastMD.xml = string.Empty;
            MetadataEditEvent.Publish(new MetadataEditEventArgs(Item, MetadataEditEventAction.Saved) { Metadata = xml, Path = Item.Path, IsFromEditor = true });
        }

        protected override void OnClosed()
        {
            _closed.TrySetResult(true);
        }
    }
}
