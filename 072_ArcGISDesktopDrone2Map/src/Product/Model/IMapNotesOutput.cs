/*
 * Map notes output exposing its notes type and a JsonIgnore-marked feature class name.
 */
using Newtonsoft.Json;

using ArcGIS.Desktop.Drone2Map.Project;

namespace ArcGIS.Desktop.Drone2Map.Product.Model;

internal interface IMapNotesOutput : IProjectOutput, IAddableToMap
{
    #region Properties

    MapNotesType MapNotesType { get; }

    [JsonIgnore]
    string FeatureClassName { get; }

    #endregion Properties
}
