using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using System.Collections.Immutable;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  internal partial class ImageCollectionLoaderOptionsViewModel : ViewModelBase, IContentProviderSubPage
  {
    /// <summary>
    /// The page's options, an ObservableDynamicObject read and written by member name; only this
    /// class can replace it.
    /// </summary>
    public dynamic Settings { get; private set; }
  }
}
