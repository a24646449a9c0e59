/*
 * Defines a tab view model that adds no state of its own and only reports the fixed name
 * "Spatial".
 */
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.DataEngineering;

public class SpatialViewModel : TabViewModelBase
{
    #region Constructor

    public SpatialViewModel()
    {
    }

    #endregion
    
    public override string DisplayName => @"Spatial";
}
