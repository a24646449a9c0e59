/*
 * Pairs a CIM linear unit with the name shown for it in lists. One constructor picks the name from
 * a display unit, and the other takes the name as given. Both fall back to a user-defined label
 * when the name ends up empty. ToString returns that name, so controls that render items as text
 * show the unit by it.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Internal.Mapping.DataSources
{
  public class LinearUnitViewModel : ViewModelBase
  {
    #region Private Variables

    private LinearUnit _cimLinearUnit = null;
    private string _displayName = null;

    #endregion
    /// <summary>
    /// Prefers the plural name, then the singular, then the abbreviation, skipping any that is null
    /// or empty. For example, an empty plural and a singular of "Meter" yields "Meter".
    /// </summary>
    public LinearUnitViewModel(LinearDisplayUnit displayUnit)
    {
      if (!string.IsNullOrEmpty(displayUnit.DisplayNamePlural))
      {
        DisplayName = displayUnit.DisplayNamePlural;
      }
      else if (!string.IsNullOrEmpty(displayUnit.DisplayName))
      {
        DisplayName = displayUnit.DisplayName;
      }
      else
      {
        DisplayName = displayUnit.AbbreviationName;
      }
      // Checked after the chain because the abbreviation chosen last may itself be empty.
      if (string.IsNullOrEmpty(DisplayName))
      {
        DisplayName = ElevationViewRes.UserDefined;
      }

      _cimLinearUnit = displayUnit.LinearUnit;

    }

    public LinearUnitViewModel(LinearUnit linearUnit, string displayName)
    {
      DisplayName = displayName;
      _cimLinearUnit = linearUnit;
      if (string.IsNullOrEmpty(DisplayName))
      {
        DisplayName = ElevationViewRes.UserDefined;
      }
      
    }

    #region Public Properties

    ~LinearUnitViewModel()
    {
    }

    /// <summary>
    /// Read-only; only the constructors assign it.
    /// </summary>
    public LinearUnit CIMLinearUnit => _cimLinearUnit;

    public string DisplayName
    {
      get
      {
        return _displayName;
      }
      set
      {
        SetProperty(ref _displayName, value, () => DisplayName);
      }
    }
    #endregion

    #region overrides

    public override string ToString()
    {
      return DisplayName;
    }
    #endregion
  }
}
