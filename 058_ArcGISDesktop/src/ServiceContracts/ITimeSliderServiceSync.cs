using System.ComponentModel;
using ArcGIS.Core.CIM;

namespace ServiceContracts
{
    /// <summary>
    /// The callbacks of the time slider service: it reports, layer by layer, the time extent, the
    /// refresh rate and the time steps of the map's time-enabled layers to the time slider of the
    /// view. Times are OLE automation dates; a time reference comes as its CIM XML.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal interface ITimeSliderServiceSync
    {
        void OnLayerExtent(double startTime, double endTime, bool visibilityExtent, bool hasLiveData, string timeReferenceXML, string layerPath);

        void OnLayerRefreshRate(double refreshRate, esriTimeUnits refreshRateUnit, bool hasLiveData, int layerID, string layerPath, string startFieldName, string endFieldName, string dimensionName);

        void OnLayerStepInfo(string layerPath, string layerName, double interval, esriTimeUnits intervalUnits, double[] uniqueTimes, string timeReferenceXML, bool isSimulation);
    }
}
