/*
 * Property page that exposes five numeral-system switches from the CustomizableSettings in Data[0]
 * as bindable properties. Each property reads and writes straight through to the settings, and the
 * page keeps no copy of its own. Changes made to those five settings elsewhere are raised again as
 * PropertyChanged from this page. CheckErrors runs at start and after every set, and it puts the
 * page in error whenever all five switches are off. InitializeAsync subscribes to the settings;
 * Uninitialize unsubscribes and records the selected page's ID in Data[1].
 */
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Search.ExtractLocations.PropertyPages
{
  class NumeralsViewModel : Page
  {
    protected override Task InitializeAsync()
    {
      if (Data != null && Data.Length > 0)
      {
        CustomizableSettings cs = Data[0] as CustomizableSettings;
        if (cs != null)
        {
          // The handler is removed in Uninitialize, so the settings object stops holding a
          // reference to this page.
          cs.PropertyChanged += CustomizableSettings_PropertyChanged;
        }
      }
      // Sets HasError and IsValid from the current settings before any edit, so a page that opens
      // with every switch off is already in error.
      CheckErrors();
      return base.InitializeAsync();
    }
    private void CustomizableSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // catch changes to the Customizable Settings and pass them through to here (for notifying purposes and error-checking)
      if (0 == string.Compare(e.PropertyName, "UseDateNumeralsStandardHinduArabic", StringComparison.InvariantCultureIgnoreCase) ||
          0 == string.Compare(e.PropertyName, "UseDateNumeralsFullwidthHinduArabic", StringComparison.InvariantCultureIgnoreCase) ||
          0 == string.Compare(e.PropertyName, "UseDateNumeralsEasternArabic", StringComparison.InvariantCultureIgnoreCase) ||
          0 == string.Compare(e.PropertyName, "UseDateNumeralsPersoArabic", StringComparison.InvariantCultureIgnoreCase) ||
          0 == string.Compare(e.PropertyName, "UseDateNumeralsChinese", StringComparison.InvariantCultureIgnoreCase)
          )
      {
        NotifyPropertyChanged(e.PropertyName);
      }
    }

    protected override void Uninitialize()
    {
      if (Data != null && Data.Length > 0)
      {
        CustomizableSettings cs = Data[0] as CustomizableSettings;
        if (cs != null)
        {
          cs.PropertyChanged -= CustomizableSettings_PropertyChanged;
        }
      }
      // When this page is the selected one on close, its ID is left in Data[1].
      if (IsSelected && Data != null && 1 < Data.Length)
      {
          Data[1] = ID;
      }
      base.Uninitialize();
    }



    #region Binding Properties
    public bool UseDateNumeralsStandardHinduArabic
    {
      get
      {
        if (Data != null && Data.Length > 0)
        {
          CustomizableSettings cs = Data[0] as CustomizableSettings;
          if (cs != null)
          {
            return cs.UseDateNumeralsStandardHinduArabic;
          }
        }
        // Without a CustomizableSettings in Data[0], every getter reports false, which CheckErrors
        // counts as off.
        return false;
      }
      set
      {
        if (Data != null && Data.Length > 0)
        {
          CustomizableSettings cs = Data[0] as CustomizableSettings;
          if (cs != null)
          {
            // The value is written to the settings first, so CheckErrors reads the new value; with
            // no settings the value is discarded, yet the page is still marked modified.
            cs.UseDateNumeralsStandardHinduArabic = value;
          }
        }
        CheckErrors();
        IsModified = true;
      }
    }
    public bool UseDateNumeralsFullwidthHinduArabic
    {
      get
      {
        if (Data != null && Data.Length > 0)
        {
          CustomizableSettings cs = Data[0] as CustomizableSettings;
          if (cs != null)
          {
            return cs.UseDateNumeralsFullwidthHinduArabic;
          }
        }
        return false;
      }
      set
      {
        if (Data != null && Data.Length > 0)
        {
          CustomizableSettings cs = Data[0] as CustomizableSettings;
          if (cs != null)
          {
            cs.UseDateNumeralsFullwidthHinduArabic = value;
          }
        }
        CheckErrors();
        IsModified = true;
      }
    }
    public bool UseDateNumeralsEasternArabic
    {
      get
      {
        if (Data != null && Data.Length > 0)
        {
          CustomizableSettings cs = Data[0] as CustomizableSettings;
          if (cs != null)
          {
            return cs.UseDateNumeralsEasternArabic;
          }
        }
        return false;
      }
      set
      {
        if (Data != null && Data.Length > 0)
        {
          CustomizableSettings cs = Data[0] as CustomizableSettings;
          if (cs != null)
          {
            cs.UseDateNumeralsEasternArabic = value;
          }
        }

        CheckErrors();
        IsModified = true;
      }
    }
    public bool UseDateNumeralsPersoArabic
    {
      get
      {
        if (Data != null && Data.Length > 0)
        {
          CustomizableSettings cs = Data[0] as CustomizableSettings;
          if (cs != null)
          {
            return cs.UseDateNumeralsPersoArabic;
          }
        }
        return false;
      }
      set
      {
        if (Data != null && Data.Length > 0)
        {
          CustomizableSettings cs = Data[0] as CustomizableSettings;
          if (cs != null)
          {
            cs.UseDateNumeralsPersoArabic = value;
          }
        }
        CheckErrors();
        IsModified = true;
      }
    }
    public bool UseDateNumeralsChinese
    {
      get
      {
        if (Data != null && Data.Length > 0)
        {
          CustomizableSettings cs = Data[0] as CustomizableSettings;
          if (cs != null)
          {
            return cs.UseDateNumeralsChinese;
          }
        }
        return false;
      }
      set
      {
        if (Data != null && Data.Length > 0)
        {
          CustomizableSettings cs = Data[0] as CustomizableSettings;
          if (cs != null)
          {
            cs.UseDateNumeralsChinese = value;
          }
        }
        CheckErrors();
        IsModified = true;
      }
    }
    #endregion Binding Properties

    private void CheckErrors()
    {
      // Example: with all five off, HasError is true and IsValid false; turning on only
      // UseDateNumeralsChinese gives HasError false and IsValid true.
      HasError = !(UseDateNumeralsStandardHinduArabic
                || UseDateNumeralsFullwidthHinduArabic
                || UseDateNumeralsEasternArabic
                || UseDateNumeralsPersoArabic
                || UseDateNumeralsChinese);
      IsValid = !HasError;
    }
  }
}
