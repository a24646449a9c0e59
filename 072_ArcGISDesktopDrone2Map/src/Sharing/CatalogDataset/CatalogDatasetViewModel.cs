using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset
{
    /// <summary>
    /// The catalog dataset's view model as the log service reaches it: the short status line of the
    /// running catalog operation.
    /// </summary>
    internal class CatalogDatasetViewModel : ViewModelBase
    {
        private string _statusMessage;

        public string StatusMessage
        {
            get => _statusMessage;
            set => SetProperty(ref _statusMessage, value);
        }
    }
}
