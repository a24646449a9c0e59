/*
 * Base for tab view models: inherits property-change notification and requires each subclass to
 * supply a display name.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.DataEngineering;

public abstract class TabViewModelBase : PropertyChangedBase
{
    #region Abstract Properties

    public abstract string DisplayName { get; }

    #endregion
}
