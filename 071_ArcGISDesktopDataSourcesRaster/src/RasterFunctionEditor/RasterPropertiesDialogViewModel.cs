/*
 * Prepares the data behind a raster properties dialog: InitializeAsync records name and path,
 * shows a properties view in a loading state, then fetches source info on the worker queue and
 * passes it to that view. Any failure, including a null result, sets IsBroken instead of throwing,
 * and the final notifications run either way.
 */
using ArcGIS.Desktop.DataSourcesRaster.RasterDatasetPropertyPages;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;


namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
    internal class RasterPropertiesDialogViewModel : ViewModelBase
    {
        public string Path
        {
            get;
            private set;
        }

        public string Name
        {
            get;
            private set;
        }

        public bool IsBroken
        {
            get;
            private set;
        }

        public DatasourcePropertiesViewModel PropertiesVM
        {
            get;
            private set;
        }

        public string Title
        {
            get
            {
                // Title depends on Name, so it is re-notified right after Name.
                string header = string.Format(RasterResources.RasterPropertiesDialogTitle, Name);

                return header;
            }
        }

        public async Task InitializeAsync(IRasterInfoHelper rasterInfoHelper, long rasterID, string name, string path)
        {
            try
            {
                Path = path;
                Name = name;
                IsBroken = false;

                // Published before the query so the view binds to a loading placeholder meanwhile.
                PropertiesVM = new DatasourcePropertiesViewModel() { IsLoading = true };
                NotifyPropertyChanged(nameof(PropertiesVM));

                var nativePropertySet = await QueuedTask.Run(() => rasterInfoHelper.QueryRasterSourceInfo(rasterID));
                // Throwing sends a null result down the same IsBroken path as a failed query.
                if (nativePropertySet == null)
                    throw new Exception();

                await PropertiesVM.InitializeAsyncInternal(nativePropertySet);
            }
            catch
            {
                IsBroken = true;
            }

            NotifyPropertyChanged(nameof(Name));
            NotifyPropertyChanged(nameof(Path));
            NotifyPropertyChanged(nameof(Title));
            NotifyPropertyChanged(nameof(IsBroken));
        }
    }
}
