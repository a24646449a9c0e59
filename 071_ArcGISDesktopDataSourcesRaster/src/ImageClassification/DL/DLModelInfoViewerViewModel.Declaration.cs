using System.Windows.Controls;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Mapping;
using ESRI.ArcGIS.ItemIndex;
using Newtonsoft.Json;
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.Catalog;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification.DL
{
    internal partial class DLModelInfoViewerViewModel : ViewModelBase
    {

    }
}
