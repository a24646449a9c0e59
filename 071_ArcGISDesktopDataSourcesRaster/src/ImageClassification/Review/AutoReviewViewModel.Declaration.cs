using System.Net.Http;
using System.Windows;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping.Events;
using Microsoft.Web.WebView2.Wpf;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification.Review
{
    internal partial class AutoReviewViewModel : ViewModelBase
    {
    }
}
