using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon.ServiceArea
{
    ///<summary>
    /// Base for combo boxes whose properties apply only when polygon output geometry is generated.
    ///</summary>
    internal abstract class OutputGeometryPropertyComboBoxViewModelBase : ComboBox
    {
        protected bool IsEnabled()
        {

            // Polygon-only properties apply whenever polygons are produced, whether alone or
            // together with lines.
            NAServiceAreaGeometryType outputGeometryType = NetworkAnalysisTransportationModule.AnalysisContext.NAServiceAreaProperties.GeometryType;
            return outputGeometryType == NAServiceAreaGeometryType.Polygon ||
                outputGeometryType == NAServiceAreaGeometryType.PolygonAndLine;
        }
    }
}
