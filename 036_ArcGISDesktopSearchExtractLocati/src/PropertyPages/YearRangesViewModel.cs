/*
 * A property page that exposes three year bounds from the CustomizableSettings in slot 0 of the
 * shared Data array. InitializeAsync subscribes to that object's PropertyChanged, and the handler
 * re-raises changes to these three names so that bindings on this page refresh. Uninitialize
 * removes the handler, then records the page ID in slot 1 when the page is selected.
 */
using System;
using System.Threading.Tasks;
using System.ComponentModel;

namespace ArcGIS.Desktop.Search.ExtractLocations.PropertyPages
{
  internal class YearRangesViewModel : Framework.Contracts.Page
  {
    #region Overrides
    protected override Task InitializeAsync()
    {

      if ((Data != null) && ((Data as object[])!.Length > 0))
      {
        CustomizableSettings? targetCS = (Data as object[])![0] as CustomizableSettings;
        if (targetCS != null)
          targetCS.PropertyChanged += CustomizableSettings_PropertyChanged;
      }


      return base.InitializeAsync();
    }

    /// <summary>
    /// The names are compared case-insensitively, and the incoming name is forwarded unchanged.
    /// Changes to any other property are ignored.
    /// </summary>
    private void CustomizableSettings_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
      if (
        (String.Compare(e.PropertyName, "EarliestTwoDigitYear", StringComparison.InvariantCultureIgnoreCase) == 0) ||
        (String.Compare(e.PropertyName, "EarliestFourDigitYear", StringComparison.InvariantCultureIgnoreCase) == 0) ||
        (String.Compare(e.PropertyName, "LatestFourDigitYear", StringComparison.InvariantCultureIgnoreCase) == 0)
      )
      {
        NotifyPropertyChanged(e.PropertyName);
      }
    }

    protected override void Uninitialize()
    {
      // Mirrors the subscription in InitializeAsync. Without it, the settings object would keep a
      // reference to this page and could call a stale handler.
      if ((Data != null) && ((Data as object[])!.Length > 0))
      {
        CustomizableSettings? targetCS = (Data as object[])![0] as CustomizableSettings;
        if (targetCS != null)
          targetCS.PropertyChanged -= CustomizableSettings_PropertyChanged;
      }


      if (base.IsSelected && (Data != null) && (1 < (Data as object[])!.Length))
        ((object[])Data!)[1] = ID;

      base.Uninitialize();
    }

    #endregion Overrides


    /// <summary>
    /// When Data is null or empty, or slot 0 is not a CustomizableSettings, the getter returns 0
    /// and the setter does nothing. The setter raises no notification itself, so the UI updates
    /// only through the forwarded PropertyChanged.
    /// </summary>
    public ushort EarliestTwoDigitYear
    {
      get => ((Data != null) && ((Data as object[])!.Length > 0) && ((Data as object[])![0] is CustomizableSettings targetCS) ? targetCS.EarliestTwoDigitYear : (ushort)0);
      set { if ((Data != null) && ((Data as object[])!.Length > 0) && ((Data as object[])![0] is CustomizableSettings targetCS)) targetCS.EarliestTwoDigitYear = value; }
    }

    public ushort EarliestFourDigitYear
    {
      get => ((Data != null) && ((Data as object[])!.Length > 0) && ((Data as object[])![0] is CustomizableSettings targetCS) ? targetCS.EarliestFourDigitYear : (ushort)0);
      set { if ((Data != null) && ((Data as object[])!.Length > 0) && ((Data as object[])![0] is CustomizableSettings targetCS)) targetCS.EarliestFourDigitYear = value; }
    }

    public ushort LatestFourDigitYear
    {
      get => ((Data != null) && ((Data as object[])!.Length > 0) && ((Data as object[])![0] is CustomizableSettings targetCS) ? targetCS.LatestFourDigitYear : (ushort)0);
      set { if ((Data != null) && ((Data as object[])!.Length > 0) && ((Data as object[])![0] is CustomizableSettings targetCS)) targetCS.LatestFourDigitYear = value; }
    }
  }
}
