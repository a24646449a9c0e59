namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
  using ArcGIS.Core.CIM;
  using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
  using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;
  using System.Windows.Controls;

  /// <summary>
  /// Value type: copies are independent, so setting a field on a copy leaves the original
  /// untouched.
  /// </summary>
  internal struct NDXCIMBasedTravelMode
  {
    public NDTravelModeRefType RefType;
    public string Key;
    public CIMNetworkTravelModeDefinition CIMTMDef;
    public string LocalizedName;

    readonly internal bool HasKey
    {
      get
      {
        return !string.IsNullOrEmpty(Key);
      }
    }

    readonly internal bool HasLocalizedName
    {
      get
      {
        return !string.IsNullOrEmpty(LocalizedName);
      }
    }

    readonly internal bool HasCIMTMDef
    {
      get
      {
        return CIMTMDef != null;
      }
    }

    readonly internal bool HasInvalidKeyFormat
    {
      get
      {
        // Only custom modes are checked for identifier characters; an empty key never counts as
        // invalid.
        return (HasKey && RefType == NDTravelModeRefType.Custom && !IsValidIdentifierName(Key));
      }
    }

    /// <summary>
    /// This string is suitable for display if the travel mode is input wizard input or representing the service default.
    /// </summary>
    readonly internal string BaseDisplayName
    {
      get
      {
        string retVal = string.Empty;
        if (HasKey)
        {
          // A key always wins over the RefType fallbacks, and the localized name is preferred when
          // present.
          retVal = (HasLocalizedName) ? LocalizedName : Key;
        }
        else if (RefType == NDTravelModeRefType.Implicit)
        {
          retVal = CommandsRes.TravelMode_Default;
        }
        else if (RefType == NDTravelModeRefType.Custom)
        {
          retVal = CommandsRes.TravelMode_Custom;
        }
        // Empty when there is no key and RefType is neither Implicit nor Custom.
        return retVal;
      }
    }

    /// <summary>
    /// This string is suitable for display in input wizards.
    /// </summary>
    readonly internal string AdornedDisplayName
    {
      get
      {
        // Adornment characters are stripped first so an already adorned name is not wrapped twice,
        // e.g. "<Walk>" stays "<Walk>".
        string retVal = StripIdentifierNameAdornments(BaseDisplayName);
        if (string.IsNullOrEmpty(retVal))
        {
          return string.Empty;
        }
        if (RefType != NDTravelModeRefType.Standard)
        {
          if (RefType == NDTravelModeRefType.Indeterminate)
          {
            // Indeterminate names then also get the "<>" or "!!" wrap, e.g. "Car" becomes
            // "<?Car?>".
            retVal = "?" + retVal + "?";
          }
          if (HasInvalidKeyFormat)
          {
            retVal = "!" + retVal + "!";
          }
          else
          {
            retVal = "<" + retVal + ">";
          }
        }
        return retVal;
      }
    }

    /// <summary>
    /// Compares travel modes based on RefType and their Keys if set.
    /// </summary>
    /// <param name="a">NDXCIMBasedTravelMode to compare.</param>
    /// <param name="b">NDXCIMBasedTravelMode to compare.</param>
    /// <returns><see langword="true"/> if the travel mode RefTypes are equivalent and set and,
    /// if they have keys, the keys are equivalent; otherwise, <see langword="false"/></returns>
    internal static bool AreMatches(NDXCIMBasedTravelMode a, NDXCIMBasedTravelMode b)
    {
      if (a.RefType != b.RefType)
      {
        return false;
      }

      // An unset RefType never matches, not even another unset one.
      if (a.RefType == default(NDTravelModeRefType))
      {
        return false;
      }

      if (a.HasKey != b.HasKey)
      {
        return false;
      }

      // Ordinal, case-sensitive comparison of keys.
      if (a.HasKey && a.Key != b.Key)
      {
        return false;
      }

      return true;
    }

    private static string StripIdentifierNameAdornments(string identifier)
    {
      if (string.IsNullOrEmpty(identifier))
      {
        return identifier;
      }
      return identifier.Trim(new[] { '<', '>', '!', '?' });
    }

    private static bool IsValidIdentifierName(string identifier)
    {
      if (string.IsNullOrEmpty(identifier))
      {
        return true;
      }
      var invalidChar = new InvalidCharactersValidationRule();
      return invalidChar.Validate(identifier, System.Globalization.CultureInfo.InvariantCulture).IsValid;
    }
  }
}
