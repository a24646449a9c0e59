namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
  using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
  using System;
  using System.Collections.Generic;
  using System.Linq;

  internal struct NDXTravelModeQueryHelper
  {
    /// <summary>
    /// Travel modes suitable for input wizards. Usually contains custom travel mode definitions table results.
    /// Custom travel modes will be sorted by category first and then name (if applicable) second.
    /// </summary>
    public NDXCIMBasedTravelMode[] NDXCIMBasedTravelModes;

    /// <summary>
    /// Travel mode CIM definitions.
    /// </summary>
    public Dictionary<string, ArcGIS.Core.CIM.CIMNetworkTravelModeDefinition> KeysToCIMTMDefs;

    /// <summary>
    /// CIM definition to store a snapshot of the current travel mode setting if it was custom and didn't exist in NDXTravelModes.
    /// </summary>
    public ArcGIS.Core.CIM.CIMNetworkTravelModeDefinition FallbackCIMTMDef;

    /// <summary>
    /// <see langword="true"/> if the service that these travel modes were queried from supports localized names for travel modes; otherwise, <see langword="false"/>.
    /// </summary>
    public bool HasAnyLocalizedNames;

    /// <summary>
    /// Localized names for the travel modes.
    /// </summary>
    public Dictionary<string, string> KeysToLocalizedNames;

    /// <summary>
    /// Keys for the localized names of the travel modes.
    /// </summary>
    public Dictionary<string, string> LocalizedNamesToKeys;

    /// <summary>
    /// Prepares an array of travel modes to query, given the active travel mode if this is for a travel mode combobox.
    /// </summary>
    /// <param name="activeNDXTravelModeNullable">The active travel nullable if setting up the input combobox; otherwise, <see langword="null"/>.</param>
    /// <returns>An array of travel modes to query.</returns>
    internal NDXCIMBasedTravelMode[] QueryCandidates(NDXCIMBasedTravelMode? activeNDXTravelModeNullable)
    {
      // Reads Values only, so a null KeysToCIMTMDefs throws here before any work is done.
      var _ = KeysToCIMTMDefs.Values;
      var candidates = NDXCIMBasedTravelModes?.ToList() ?? new List<NDXCIMBasedTravelMode>();
      if (activeNDXTravelModeNullable != null)
      {
        var activeNDXTravelMode = activeNDXTravelModeNullable.Value;
        // Standard and unset modes are not added, since they are expected to be in the list
        // already; the others are appended when missing so the active selection still has an entry.
        if (activeNDXTravelMode.RefType != default(NDTravelModeRefType) && activeNDXTravelMode.RefType != NDTravelModeRefType.Standard
            && !candidates.Any(candidate => NDXCIMBasedTravelMode.AreMatches(candidate, activeNDXTravelMode)))
        {
          candidates.Add(activeNDXTravelMode);
        }
      }
      SortAndGroup(candidates);
      return candidates.ToArray();
    }

    private void SortAndGroup(List<NDXCIMBasedTravelMode> candidates)
    {
      if (candidates == null)
      {
        return;
      }
      // Sort by Base Type and Name
      candidates.Sort((a, b) =>
      {
        // Modes without a CIM definition pass a null keyword to the converter.
        var aCat = ModeCategoryDescriptor.ConvertKeywordToModeCategory(a.CIMTMDef?.ModeType);
        var bCat = ModeCategoryDescriptor.ConvertKeywordToModeCategory(b.CIMTMDef?.ModeType);
        if (aCat != bCat)
        {
          // An unset category sorts after every set category.
          if (aCat == default(ModeCategory))
          {
            return 1;
          }
          if (bCat == default(ModeCategory))
          {
            return -1;
          }
          return (aCat < bCat) ? -1 : 1;
        }
        if (a.HasKey != b.HasKey)
        {
          // Keyed entries come before unkeyed ones within a category.
          return (a.HasKey) ? -1 : 1;
        }
        // Culture-sensitive string comparison; unkeyed entries are not ordered by name.
        int compare = (a.HasKey) ? a.BaseDisplayName.CompareTo(b.BaseDisplayName) : 0;
        if (compare != 0)
        {
          return compare;
        }
        if (a.RefType != b.RefType)
        {
          if (a.RefType == default(NDTravelModeRefType))
          {
            return 1;
          }
          if (b.RefType == default(NDTravelModeRefType))
          {
            return -1;
          }
          // An unset RefType sorts last; otherwise the enum order decides, e.g. for display ties.
          return (a.RefType < b.RefType) ? -1 : 1;
        }
        return 0;
      });
    }
  }
}
