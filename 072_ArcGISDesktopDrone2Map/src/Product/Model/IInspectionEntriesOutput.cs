/*
 * Joins three output contracts and adds geometry type, feature class name and an async feature
 * class existence check.
 */
using System.Threading.Tasks;

using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Drone2Map.Product.Model;

internal interface IInspectionEntriesOutput : IProjectOutput, ICustomSymbolizeOutput, ILayerDuplicateOptionsOutput
{
    #region Properties

    mitaDorType GeometryType { get; }
    string FeatureClassName { get; }

    #endregion Properties

    #region Methods

    Task<bool> FeatureClassExistsAsync();

    #endregion Methods
}
