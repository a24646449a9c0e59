using ArcGIS.Core.Data.UtilityNetwork.Trace;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using System.CodeDom;
using System.Windows;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification
{
	internal partial class AccuracyAssessmentViewModel : ImageClassificationContentsProviderBase
	{
	}
}
