/*
 * Builds the validation messages for the directions settings of a network dataset. The static
 * UpdateValidationData runs four updaters. Each updater reads the schema properties and collects
 * the display names of properties or network sources that break one set of rules. It wraps those
 * names in a fresh view model, has that view model turn them into at most one error or warning
 * string, and stores it on the DirectionsValidationData held by the same schema properties object.
 * When the directions usage flag is off, every name list stays empty and every message becomes an
 * empty string.
 */
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  // *** AD HOC VALIDATION OF NETWORK DATASET PROPERTIES RELATED TO
  // *** DIRECTIONS IN Driving Directions PROPERTY PAGE (i.e. VALIDATION OF GENERAL ATTRIBUTE PROPERTIES
  // *** AND DIRECTIONS FIELD MAPPINGS PROPERTIES).


  // *** A class for holding ViewModels related to the validation of Directions property settings of the network dataset.
  internal sealed class DirectionsValidationData
  {
    /// <summary>
    /// Creates a default instance of each of the four view models, so readers find non-null objects
    /// before the first update. These defaults keep null name arrays and null messages until an
    /// updater replaces them.
    /// </summary>
    public DirectionsValidationData()
    {
      DirectionsGeneralAttributeMappingsValidationData = new DirectionsGeneralAttributeMappingsValidationData();
      DirectionsGeneralAuxiliaryDataSourceMappingsValidationData = new DirectionsGeneralAuxiliaryDataSourceMappingsValidationData();
      DirectionsFieldMappingsSourceValidationData = new DirectionsFieldMappingsSourceValidationData();
      DirectionsLandmarksValidationData = new DirectionsLandmarksValidationData();
    }

    #region Properties

    // A ViewModel which encapsulates information related to validation of current or possible issues with assigned general direction purposed attribute mappings.
    internal DirectionsGeneralAttributeMappingsValidationData DirectionsGeneralAttributeMappingsValidationData
    { get; set; }

    // A ViewModel which encapsulates information related to validation of current or possible issues with assigned general direction purposed auxiliary data source mappings.
    internal DirectionsGeneralAuxiliaryDataSourceMappingsValidationData DirectionsGeneralAuxiliaryDataSourceMappingsValidationData
    { get; set; }

    // A ViewModel which encapsulates information related to validation of current or possible issues with assigned direction purposed field mappings in the network dataset's network source elements.
    internal DirectionsFieldMappingsSourceValidationData DirectionsFieldMappingsSourceValidationData
    { get; set; }

    // A ViewModel which encapsulates information related to validation of current or possible issues with the network dataset's spatial landmarks features.
    internal DirectionsLandmarksValidationData DirectionsLandmarksValidationData
    { get; set; }

    #endregion Properties

    /// <summary>
    /// Refreshes all four view models from the given schema properties. Each updater reads only the
    /// schema properties and writes only its own slot, so the order carries no data dependency. A
    /// null argument makes every updater return without change. Otherwise
    /// networkDatasetSchemaProps.DirectionsValidationData must already be non-null, because each
    /// updater assigns into it.
    /// </summary>
    public static void UpdateValidationData(NetworkDatasetSchemaProps networkDatasetSchemaProps)
    {
      UpdateDirectionsGeneralAttributeMappingsValidationData(networkDatasetSchemaProps);
      UpdateDirectionsGeneralAuxiliaryDataSourceMappingsValidationData(networkDatasetSchemaProps);
      UpdateDirectionsFieldMappingsSourceValidationData(networkDatasetSchemaProps);
      UpdateSpatialLandmarksValidationData(networkDatasetSchemaProps);
    }


    private static void UpdateDirectionsGeneralAttributeMappingsValidationData(NetworkDatasetSchemaProps networkDatasetSchemaProps)
    {
      // A null input keeps the existing view model in place instead of clearing it.
      if (networkDatasetSchemaProps == null)
        return;

      // The list starts empty, so with directions off the view model gets an empty array rather
      // than null.
      List<string> propertyWithRequiredUnsetAttributeMappings = new List<string>();

      // HasFlag tests only the Directions bit, so any other auxiliary usage flags set alongside it
      // do not change the result.
      bool useDirections = networkDatasetSchemaProps.AuxiliaryUsageTypesFlag.HasFlag(AuxiliaryUsageTypesFlag.Directions);

      if (useDirections)
      {
        // Keeps only assignments that are both required and unassigned; unassigned optional
        // properties are ignored. For example, two required properties, one assigned and one not,
        // yield exactly one display name.
        propertyWithRequiredUnsetAttributeMappings =
          networkDatasetSchemaProps.DirectionsAttributePropertyAssignmentArray
          .Where(a => a.PropertyDefinition.IsRequired && !a.HasAssignment).Select(b => b.PropertyDefinition.DisplayName).ToList();
      }

      var generalViewModel = new DirectionsGeneralAttributeMappingsValidationData()
      {
        PropertyWithRequiredUnsetAttributeMappings = propertyWithRequiredUnsetAttributeMappings.ToArray()
      };
      // The arrays are set in the initializer first because InitializeMessages reads them to build
      // the message.
      generalViewModel.InitializeMessages(useDirections);
      networkDatasetSchemaProps.DirectionsValidationData.DirectionsGeneralAttributeMappingsValidationData = generalViewModel;
    }

    private static void UpdateDirectionsGeneralAuxiliaryDataSourceMappingsValidationData(NetworkDatasetSchemaProps networkDatasetSchemaProps)
    {
      if (networkDatasetSchemaProps == null)
        return;

      List<string> propertyWithRequiredUnsetAuxiliaryDataSourceMappings = new List<string>();
      List<string> propertyWithPartialPairedAuxiliaryDataSourceMappings = new List<string>();

      bool useDirections = networkDatasetSchemaProps.AuxiliaryUsageTypesFlag.HasFlag(AuxiliaryUsageTypesFlag.Directions);

      if (useDirections)
      {
        var assignments = networkDatasetSchemaProps.DirectionsAuxiliaryDataSourcePropertyAssignmentArray;

        propertyWithRequiredUnsetAuxiliaryDataSourceMappings =
          assignments
          .Where(a => a.PropertyDefinition.IsRequired && !a.HasAssignment)
          .Select(b => b.PropertyDefinition.DisplayName).ToList();

        // Pairs are checked from the assigned side. For each assigned paired assignment, its
        // partner is looked up by key name, and the partner's display name is reported when the
        // partner exists but is unassigned.
        foreach (var assignment in assignments.Where(a => a.PropertyDefinition.IsPairedType && a.HasAssignment))
        {
          string complementaryKeyName = assignment.PropertyDefinition.PairedKeyName;
          var complementaryPropertyAssignment = assignments.FirstOrDefault(a => a.PropertyDefinition.KeyName == complementaryKeyName);

          // If no partner with that key exists, the default of true makes the negated test false,
          // so nothing is added. Only a found, unassigned partner is reported, and a pair that is
          // fully assigned or fully unassigned adds nothing. If several assigned properties name
          // the same partner key, that partner's name is added once for each of them.
          if (!(complementaryPropertyAssignment?.HasAssignment ?? true))
          {
            propertyWithPartialPairedAuxiliaryDataSourceMappings.Add(complementaryPropertyAssignment.PropertyDefinition.DisplayName);
          }
        }
      }

      var generalViewModel = new DirectionsGeneralAuxiliaryDataSourceMappingsValidationData()
      {
        PropertyWithRequiredUnsetAuxiliaryDataSourceMappings = propertyWithRequiredUnsetAuxiliaryDataSourceMappings.ToArray(),
        PropertyWithPartialPairedAuxiliaryDataSourceMappings = propertyWithPartialPairedAuxiliaryDataSourceMappings.ToArray()
      };
      generalViewModel.InitializeMessages(useDirections);
      networkDatasetSchemaProps.DirectionsValidationData.DirectionsGeneralAuxiliaryDataSourceMappingsValidationData = generalViewModel;
    }

    /// <summary>
    /// Sorts the active network sources into five name lists: edge sources with a primary base-name
    /// mapping, edge sources with no primary mapping, sources whose primary mappings exclude the
    /// base name, sources missing a required auxiliary mapping, and sources with an incomplete
    /// auxiliary pair.
    /// </summary>
    private static void UpdateDirectionsFieldMappingsSourceValidationData(NetworkDatasetSchemaProps networkDatasetSchemaProps)
    {
      if (networkDatasetSchemaProps == null)
        return;

      List<string> edgeSourcesWithPrimaryBaseNameFieldMappings = new List<string>();
      List<string> sourcesWithMissingRequiredAuxiliaryFieldMappings = new List<string>();
      List<string> sourcesWithPartialPairedAuxiliaryFieldMappings = new List<string>();

      List<string> edgeSourcesWithNoPrimaryFieldMappings = new List<string>();
      List<string> sourcesWithAnyPrimaryFieldMappingsExceptNoPrimaryBaseName = new List<string>();

      bool useDirections = networkDatasetSchemaProps.AuxiliaryUsageTypesFlag.HasFlag(AuxiliaryUsageTypesFlag.Directions);
      if (useDirections)
      {
        // Only active network sources are relevant to field mapping source validation.
        var dataSchemaSourceInfoPackageArray = networkDatasetSchemaProps.DataSchemaSourceInfoPackageArray.Where(pkg => pkg.IsActive).ToArray();

        // Only edge feature sources feed the two edge lists; the second loop below covers every
        // active source, whatever its type.
        IEnumerable<DataSchemaSourceInfoPackage> edgeSourceInfoPackages = dataSchemaSourceInfoPackageArray.Where(pkg => pkg.NetworkSourceModel is ArcGIS.Core.Internal.CIM.EdgeFeatureSource);
        foreach (var source in edgeSourceInfoPackages)
        {
          string networkSourceName = source.NetworkSourceModel.Name;

          // A mapping counts as primary only when all three hold: priority 1, standard, and
          // assigned.
          var assignedPrimaryFieldMappings = source.DirectionsFieldMappingNetworkSourceArray.Where(a => a.Priority == 1 && a.IsStandard && a.HasAssignment).ToArray();
          // Each edge source lands in at most one of the two edge lists. An edge source with
          // primary mappings but none of the base-name part type lands in neither list here; the
          // second loop catches it in the warning list.
          if (assignedPrimaryFieldMappings.Any())
          {
            // Source has at least 1 assigned primary purposed field mapping
            if (assignedPrimaryFieldMappings.Any(a => a.PropertyDefinition.NamePartType == DirectionsNamePartType.BaseName))
            {
              edgeSourcesWithPrimaryBaseNameFieldMappings.Add(networkSourceName);
            }
          }
          else
          {
            edgeSourcesWithNoPrimaryFieldMappings.Add(networkSourceName);
          }
        }

        foreach (var source in dataSchemaSourceInfoPackageArray)
        {
          string networkSourceName = source.NetworkSourceModel.Name;

          var directionsFieldMappingNetworkSourceArray = source.DirectionsFieldMappingNetworkSourceArray.ToArray();

          var primaryFieldMappings = directionsFieldMappingNetworkSourceArray.Where(a => a.Priority == 1 && a.IsStandard && a.HasAssignment).ToArray();
          if (primaryFieldMappings.Any())
          {
            // Source has at least 1 assigned primary purposed field mapping
            if (primaryFieldMappings.All(a => a.PropertyDefinition.NamePartType != DirectionsNamePartType.BaseName))
            {
              // All on a non-empty array means no primary mapping is a base name. The enclosing
              // Any check keeps sources with no primary mappings out of this list, since All on an
              // empty array would be true.
              sourcesWithAnyPrimaryFieldMappingsExceptNoPrimaryBaseName.Add(networkSourceName);
            }
          }

          // A source is reported as missing a required auxiliary mapping or, only when none is
          // missing, as having an incomplete pair, never both.
          var auxiliaryFieldMappings = directionsFieldMappingNetworkSourceArray.Where(a => a.IsAuxiliary).ToArray();

          if (auxiliaryFieldMappings.Where(a => a.PropertyDefinition.IsRequired).Any(a => !a.HasAssignment))
          {
            // Source has missing required auxiliary feature field mapping
            sourcesWithMissingRequiredAuxiliaryFieldMappings.Add(networkSourceName);
          }
          else
          {
            // Check for any incomplete paired field mappings
            var auxiliaryPairedTypeFieldMappings = auxiliaryFieldMappings.Where(a => a.PropertyDefinition.IsPairedType).ToArray();
            var assignedAuxiliaryPairedTypeFieldMappings = auxiliaryPairedTypeFieldMappings.Where(a => a.HasAssignment).ToArray();
            for (int i = 0; i < assignedAuxiliaryPairedTypeFieldMappings.Length; i++)
            {
              var pairedAuxiliaryAssignedFieldMapping = assignedAuxiliaryPairedTypeFieldMappings[i];
              // Each assigned paired mapping looks for a counterpart with the same
              // PropertyDefinition but a different PropertyPairedType. Unlike the data source
              // check above, a missing counterpart defaults to false here and so counts as
              // incomplete. For example, if one definition is mapped for two paired types and only
              // one of them is assigned, the assigned one finds its counterpart unassigned and the
              // source is reported.
              if (!(auxiliaryPairedTypeFieldMappings.FirstOrDefault(a => a.PropertyDefinition == pairedAuxiliaryAssignedFieldMapping.PropertyDefinition && a.PropertyPairedType != pairedAuxiliaryAssignedFieldMapping.PropertyPairedType)?.HasAssignment ?? false))
              {
                // Source has all required, but not all paired auxiliary field mappings.
                sourcesWithPartialPairedAuxiliaryFieldMappings.Add(networkSourceName);
                // Stops at the first incomplete pair, so each source name is added at most once.
                break;
              }
            }
          }
        }
      }

      var fieldMappingsViewModel = new DirectionsFieldMappingsSourceValidationData()
      {
        EdgeSourcesWithPrimaryBaseNameFieldMappings = edgeSourcesWithPrimaryBaseNameFieldMappings.ToArray(),
        SourcesWithMissingRequiredAuxiliaryFieldMappings = sourcesWithMissingRequiredAuxiliaryFieldMappings.ToArray(),
        SourcesWithPartialPairedAuxiliaryFieldMappings = sourcesWithPartialPairedAuxiliaryFieldMappings.ToArray(),
        EdgeSourcesWithNoPrimaryFieldMappings = edgeSourcesWithNoPrimaryFieldMappings.ToArray(),
        SourcesWithAnyPrimaryFieldMappingsExceptNoPrimaryBaseName = sourcesWithAnyPrimaryFieldMappingsExceptNoPrimaryBaseName.ToArray()
      };
      fieldMappingsViewModel.InitializeMessages(useDirections);
      networkDatasetSchemaProps.DirectionsValidationData.DirectionsFieldMappingsSourceValidationData = fieldMappingsViewModel;
    }

    /// <summary>
    /// Internal rather than private, so it can be run without rebuilding the other three view
    /// models.
    /// </summary>
    internal static void UpdateSpatialLandmarksValidationData(NetworkDatasetSchemaProps networkDatasetSchemaProps)
    {
      if (networkDatasetSchemaProps == null)
        return;

      List<string> invalidCustomSearchToleranceAdornedSpatialLandmarksDataSourceNames = new List<string>();

      bool useDirections = networkDatasetSchemaProps.AuxiliaryUsageTypesFlag.HasFlag(AuxiliaryUsageTypesFlag.Directions);
      if (useDirections)
      {
        // A landmark set is flagged when it supports a custom search tolerance but has none set.
        var invalidSetAssignments =
          networkDatasetSchemaProps.SpatialLandmarksPropertyAssignmentSetArray
          .Where(a => a.SupportsCustomSearchTolerance && !a.HasCustomSearchTolerance);

        string adornedLandmarksFormat2Arg = DirectionsSettingsPropertyPageViewRes.Landmarks_Spatial_DataSourceNameAdornedWithGuidanceTypeFormat2Arg;

        string confirmationGuidanceName = DirectionsSettingsPropertyPageViewRes.Landmarks_GuidanceType_LocalizedName_Verbose_Confirmation;
        string turnGuidanceName = DirectionsSettingsPropertyPageViewRes.Landmarks_GuidanceType_LocalizedName_Verbose_Turn;

        // Each flagged set becomes its data source name adorned with a localized guidance-type
        // name through a two-argument resource format. Any guidance type other than Confirmation
        // takes the turn name.
        invalidCustomSearchToleranceAdornedSpatialLandmarksDataSourceNames =
          invalidSetAssignments
          .Select(a => string.Format(adornedLandmarksFormat2Arg, a.LandmarksDataSourceName, (a.GuidanceType == SpatialLandmarksGuidanceType.Confirmation ? confirmationGuidanceName : turnGuidanceName))).ToList();
      }

      var landmarksViewModel = new DirectionsLandmarksValidationData()
      {
        InvalidCustomSearchToleranceAdornedSpatialLandmarksDataSourceNames = invalidCustomSearchToleranceAdornedSpatialLandmarksDataSourceNames.ToArray()
      };
      landmarksViewModel.InitializeMessages(useDirections);
      networkDatasetSchemaProps.DirectionsValidationData.DirectionsLandmarksValidationData = landmarksViewModel;
    }
  }

  // ViewModels for classes for the presentation of various messages related to Directions.
  #region Validation message ViewModels

  // A ViewModel which encapsulates information related to validation of current or possible issues with directions purposed general attribute mappings.
  internal sealed class DirectionsGeneralAttributeMappingsValidationData
  {
    #region Properties

    /// <summary>
    /// Display names of required general attribute properties left unassigned; empty when
    /// directions are off.
    /// </summary>
    internal string[] PropertyWithRequiredUnsetAttributeMappings
    { get; set; }

    /// <summary>
    /// Empty when nothing is wrong or directions are off; otherwise a base message, followed by the
    /// offending names when there are any.
    /// </summary>
    public string ErrorMessage
    { get; set; }

    #endregion Properties

    /// <summary>
    /// Rebuilds ErrorMessage from PropertyWithRequiredUnsetAttributeMappings, which should be set
    /// before the call. The message is reset before the usage check, so turning directions off
    /// clears any earlier error.
    /// </summary>
    public void InitializeMessages(bool useDirections)
    {
      ErrorMessage = string.Empty;

      if (!useDirections)
        return;

      string errorInfo = string.Empty;

      string[] relatedNames = null;

      // The null-conditional call with a false default treats a null array the same as an empty
      // one.
      if (PropertyWithRequiredUnsetAttributeMappings?.Any() ?? false)
      {
        errorInfo = DirectionsSettingsPropertyPageViewRes.General_Error_AttributeMappings_PropertyWithRequiredUnsetAttributeMappings;
        relatedNames = PropertyWithRequiredUnsetAttributeMappings;
      }

      string messageFormatString = DirectionsSettingsPropertyPageViewRes.General_Message_AttributeMappings_Format2ArgBaseMessageAndPropertyNames;
      string delimiter = StringUtility.DefaultListDelimiter(true, true);
      // Names go through the two-argument format only when there is a base message and at least
      // one name. Otherwise the base message, possibly empty, is used as is.
      if (!string.IsNullOrWhiteSpace(errorInfo) && relatedNames != null && relatedNames.Any())
      {
        string names = string.Join(delimiter, relatedNames);
        ErrorMessage = string.Format(messageFormatString, errorInfo, names);
      }
      else
      {
        ErrorMessage = errorInfo;
      }
    }
  }

  // A ViewModel which encapsulates information related to validation of current or possible issues with directions purposed general auxiliary data source mappings.
  internal sealed class DirectionsGeneralAuxiliaryDataSourceMappingsValidationData
  {
    #region Properties

    /// <summary>
    /// Display names of required auxiliary data source properties left unassigned.
    /// </summary>
    internal string[] PropertyWithRequiredUnsetAuxiliaryDataSourceMappings
    { get; set; }
    /// <summary>
    /// Display names of paired partners left unassigned while their counterpart is assigned; a name
    /// may repeat.
    /// </summary>
    internal string[] PropertyWithPartialPairedAuxiliaryDataSourceMappings
    { get; set; }

    public string ErrorMessage
    { get; set; }

    #endregion Properties

    public void InitializeMessages(bool useDirections)
    {
      ErrorMessage = string.Empty;

      if (!useDirections)
        return;

      string errorInfo = string.Empty;

      string[] relatedNames = null;

      // The checks form a priority chain, and only the first match sets the message. An incomplete
      // pair is reported only when no required property is missing, and only one group of names is
      // ever listed.
      if (PropertyWithRequiredUnsetAuxiliaryDataSourceMappings?.Any() ?? false)
      {
        errorInfo = DirectionsSettingsPropertyPageViewRes.General_Error_AuxiliaryDataSourceMappings_PropertyWithRequiredUnsetAuxiliaryDataSourceMappings;
        relatedNames = PropertyWithRequiredUnsetAuxiliaryDataSourceMappings;
      }
      else if (PropertyWithPartialPairedAuxiliaryDataSourceMappings?.Any() ?? false)
      {
        errorInfo = DirectionsSettingsPropertyPageViewRes.General_Error_IncompletePairedAuxiliaryDataSourceProperties;
        relatedNames = PropertyWithPartialPairedAuxiliaryDataSourceMappings;
      }

      string messageFormatString = DirectionsSettingsPropertyPageViewRes.General_Message_AuxiliaryDataSourceMappings_Format2ArgBaseMessageAndPropertyNames;
      string delimiter = StringUtility.DefaultListDelimiter(true, true);
      if (!string.IsNullOrWhiteSpace(errorInfo) && relatedNames != null && relatedNames.Any())
      {
        string names = string.Join(delimiter, relatedNames);
        ErrorMessage = string.Format(messageFormatString, errorInfo, names);
      }
      else
      {
        ErrorMessage = errorInfo;
      }
    }
  }

  // A ViewModel which encapsulates information related to validation of current or possible issues with assigned directions purposed field mappings.
  internal sealed class DirectionsFieldMappingsSourceValidationData
  {
    #region Properties

    /// <summary>
    /// Edge sources that carry a primary base-name mapping; an empty array triggers the
    /// top-priority error.
    /// </summary>
    internal string[] EdgeSourcesWithPrimaryBaseNameFieldMappings
    { get; set; }
    internal string[] SourcesWithMissingRequiredAuxiliaryFieldMappings
    { get; set; }
    internal string[] SourcesWithPartialPairedAuxiliaryFieldMappings
    { get; set; }

    /// <summary>
    /// Edge sources without any primary mapping.
    /// </summary>
    internal string[] EdgeSourcesWithNoPrimaryFieldMappings
    { get; set; }
    /// <summary>
    /// Sources with primary mappings that exclude the base name; these yield a warning, not an
    /// error.
    /// </summary>
    internal string[] SourcesWithAnyPrimaryFieldMappingsExceptNoPrimaryBaseName
    { get; set; }

    public string ErrorMessage
    { get; set; }
    public string WarningMessage
    { get; set; }

    #endregion Properties

    /// <summary>
    /// Unlike the other view models, this one calls Any on its arrays without a null check. The
    /// four arrays it reads must therefore be non-null before the call; its updater always supplies
    /// them.
    /// </summary>
    public void InitializeMessages(bool useDirections)
    {
      ErrorMessage = string.Empty;
      WarningMessage = string.Empty;

      if (!useDirections)
        return;

      string errorInfo = string.Empty;
      string warningInfo = string.Empty;

      string[] relatedNames = null;
      string[] secondaryArray = null;

      // The checks form a priority chain, and at most one outcome is chosen. A missing edge source
      // with a primary base-name mapping comes first. Since it attaches no names, its message is
      // the bare resource text. The warning is reachable only when none of the three error
      // conditions holds, so ErrorMessage and WarningMessage are never both non-empty.
      if (!EdgeSourcesWithPrimaryBaseNameFieldMappings.Any())
      {
        errorInfo = DirectionsSettingsPropertyPageViewRes.FieldMappings_Error_NoEdgeSourceWithPrimaryBaseNameFieldMapping;
        relatedNames = null;
      }
      else if (SourcesWithMissingRequiredAuxiliaryFieldMappings.Any())
      {
        errorInfo = DirectionsSettingsPropertyPageViewRes.FieldMappings_Error_MissingRequiredAuxiliaryFieldMapping;
        relatedNames = SourcesWithMissingRequiredAuxiliaryFieldMappings;
      }
      else if (SourcesWithPartialPairedAuxiliaryFieldMappings.Any())
      {
        errorInfo = DirectionsSettingsPropertyPageViewRes.FieldMappings_Error_IncompletePairedAuxiliaryFieldProperties;
        relatedNames = SourcesWithPartialPairedAuxiliaryFieldMappings;
      }
      else if (SourcesWithAnyPrimaryFieldMappingsExceptNoPrimaryBaseName.Any())
      {
        warningInfo = DirectionsSettingsPropertyPageViewRes.FieldMappings_Warning_NetworkSourceWithPrimaryFieldMappingsExcludesBaseName;
        secondaryArray = SourcesWithAnyPrimaryFieldMappingsExceptNoPrimaryBaseName;
      }

      string messageFormatString = DirectionsSettingsPropertyPageViewRes.FieldMappings_Message_Format2ArgBaseMessageAndSourceNames;
      string delimiter = StringUtility.DefaultListDelimiter(true, true);
      if (!string.IsNullOrWhiteSpace(errorInfo) && relatedNames != null && relatedNames.Any())
      {
        string names = string.Join(delimiter, relatedNames);
        ErrorMessage = string.Format(messageFormatString, errorInfo, names);
      }
      else
      {
        ErrorMessage = errorInfo;
      }

      // The warning uses the same format and delimiter as the error, pairing its base text with
      // the joined source names.
      if (!string.IsNullOrWhiteSpace(warningInfo) && secondaryArray != null && secondaryArray.Any())
      {
        string names = string.Join(delimiter, secondaryArray);
        WarningMessage = string.Format(messageFormatString, warningInfo, names);
      }
      else
      {
        WarningMessage = warningInfo;
      }
    }
  }

  // A ViewModel which encapsulates information related to validation of current or possible issues with spatial landmarks custom search tolerances.
  internal sealed class DirectionsLandmarksValidationData
  {
    #region Properties

    internal string[] InvalidCustomSearchToleranceAdornedSpatialLandmarksDataSourceNames
    { get; set; }

    public string WarningMessage
    { get; set; }

    #endregion Properties

    /// <summary>
    /// Produces only a warning message. It is built from the adorned landmark names using the
    /// shared source-name format, and a null or empty array leaves it empty.
    /// </summary>
    public void InitializeMessages(bool useDirections)
    {
      WarningMessage = string.Empty;

      if (!useDirections)
        return;

      string errorInfo = string.Empty;

      string[] relatedNames = null;

      // The names are the adorned strings built by UpdateSpatialLandmarksValidationData, one per
      // flagged landmark set.
      if (InvalidCustomSearchToleranceAdornedSpatialLandmarksDataSourceNames?.Any() ?? false)
      {
        relatedNames = InvalidCustomSearchToleranceAdornedSpatialLandmarksDataSourceNames;
        errorInfo = DirectionsSettingsPropertyPageViewRes.Landmarks_Warning_SpatialLandmarkNonPositiveCustomSearchTolerance;
      }

      string messageFormatString = DirectionsSettingsPropertyPageViewRes.FieldMappings_Message_Format2ArgBaseMessageAndSourceNames;
      string delimiter = StringUtility.DefaultListDelimiter(true, true);
      // The result is stored in WarningMessage even though the local holding the base text is
      // called errorInfo.
      if (!string.IsNullOrWhiteSpace(errorInfo) && relatedNames != null && relatedNames.Any())
      {
        string names = string.Join(delimiter, relatedNames);
        WarningMessage = string.Format(messageFormatString, errorInfo, names);
      }
      else
      {
        WarningMessage = errorInfo;
      }
    }
  }
  #endregion Validation message ViewModels
}
