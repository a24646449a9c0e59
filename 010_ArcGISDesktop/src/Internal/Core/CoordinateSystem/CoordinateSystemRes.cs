/*
 * Looks up display strings by key in an embedded resource set, choosing the text for the calling
 * thread's current UI culture. Every public static property passes its own name as the key to
 * GetResourceString and adds no tokens, so each read goes through the same path. GetResourceString
 * fetches the text, applies any find-and-replace token pairs, and then, when the host
 * application's name differs from the literal product name, rewrites that product name as a whole
 * word to the host's name. The only shared state is the ResourceManager, which is built on first
 * use and then reused; no call order is required.
 */
namespace ArcGIS.Desktop.Internal.Core.CoordinateSystem
{
  using System.ComponentModel;
  using System.Globalization;
  using System.Resources;
  using System.Text.RegularExpressions;
  using System.Threading;
  using ArcGIS.Desktop.Internal.Framework;


  /// <summary>
  ///    A strongly-typed resource class, for looking up a localized string.
  /// </summary>
  internal class CoordinateSystemRes
  {
    /// <summary>
    /// Null until the ResourceManager getter first runs; after that it holds the single instance
    /// that every lookup in this class uses.
    /// </summary>
    private static ResourceManager _resourceManager;

    /// <summary>
    ///  Returns the cached ResourceManager instance used by this class.
    ///  </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    static ResourceManager ResourceManager
    {
      get
      {
        // Creation is lazy and the check has no lock, so two threads reading this at the same
        // moment can each build an instance, and the last assignment is the one kept.
        if (_resourceManager == null)
        {
              // The base name is given as a literal instead of being derived from this type's
              // namespace, so it must match the name the resources were embedded under in this
              // class's assembly. If the two names drift apart, GetString throws
              // MissingManifestResourceException on the first lookup.
              _resourceManager = new ResourceManager(
                  "ArcGIS.Desktop.Core.CommonControls.CoordinateSystem.CoordinateSystemRes",
                  typeof(CoordinateSystemRes).Assembly);
        }
        return _resourceManager;
      }
    }

    /// <summary>
    ///  Returns a localized string as found in 
    ///  the current language's resource file.
    /// </summary>
    /// <param name="key">The string ID to look up in the resource dictionary.</param>
    /// <returns>Localized string.</returns>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    static string GetResourceString(string key, params string[] tokens)
    {
      // The culture is read on every call, not cached, so a change to the thread's UI culture
      // shows up on the next property read. ResourceManager falls back through parent cultures to
      // the neutral resources when the culture has no entry of its own.
      CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
      // A key missing from every culture gives null here. With no tokens and a matching app name,
      // that null is returned unchanged.
      string str = ResourceManager.GetString(key, culture);
      // Tokens are read as (find, replace) pairs, so the array length must be even; an odd length
      // makes tokens[i + 1] go out of range on the last step. For example, tokens {"{0}", "5",
      // "{1}", "m"} turns "{0} {1}" into "5 m". Every property here passes no tokens, so for them
      // the loop body never runs.
      for (int i = 0; i < tokens.Length; i += 2)
      {
        // string.Replace changes every occurrence, and the pairs are applied in order, so a later
        // pair can rewrite text that an earlier pair inserted.
        str = str.Replace(tokens[i], tokens[i + 1]);
      }

      // The branch runs only when the host's AppName is not exactly the literal, compared by
      // ordinal string equality. When the host is the product itself, the text stays as it was
      // stored.
      if (FrameworkApplication.AppName != "ArcGIS Pro")
      {
        try
        {
          // The \b anchors restrict the match to the product name as a whole word. Given AppName
          // "Viewer", "Open in ArcGIS Pro" becomes "Open in Viewer", while "ArcGIS Professional"
          // is left alone because no word boundary follows "Pro". AppName is used as a regex
          // replacement pattern, so a "$" in it is read as a substitution.
          str = Regex.Replace(str, @"\bArcGIS Pro\b", FrameworkApplication.AppName);
        }
        catch
        {
          // don't do anything.  
        }
      }

      return str;
    }

    /// <summary>
    /// Each property read is a fresh lookup plus substitution; no result is cached, so repeated
    /// reads cost a resource fetch each time and always reflect the current culture.
    /// </summary>
    public static string Cancel
    {
      get
      {
        // The key string must match the resource entry's name exactly, including case, or the
        // lookup yields null.
        return GetResourceString("Cancel");
      }
    }

    public static string CoordinateSystemPickerGCSErrorMsg
    {
      get
      {
        return GetResourceString("CoordinateSystemPickerGCSErrorMsg");
      }
    }

    public static string CS_AngularUnit
    {
      get
      {
        return GetResourceString("CS_AngularUnit");
      }
    }

    public static string CS_Direction
    {
      get
      {
        return GetResourceString("CS_Direction");
      }
    }

    public static string CS_InverseFlattening
    {
      get
      {
        return GetResourceString("CS_InverseFlattening");
      }
    }

    public static string CS_LinearUnit
    {
      get
      {
        return GetResourceString("CS_LinearUnit");
      }
    }

    public static string CS_LongitudeRelativeToGreenwich
    {
      get
      {
        return GetResourceString("CS_LongitudeRelativeToGreenwich");
      }
    }

    public static string CS_MetersPerUnit
    {
      get
      {
        return GetResourceString("CS_MetersPerUnit");
      }
    }

    public static string CS_Name
    {
      get
      {
        return GetResourceString("CS_Name");
      }
    }

    public static string CS_PrimeMeridian
    {
      get
      {
        return GetResourceString("CS_PrimeMeridian");
      }
    }

    public static string CS_RadiansPerUnit
    {
      get
      {
        return GetResourceString("CS_RadiansPerUnit");
      }
    }

    public static string CS_SemimajorAxis
    {
      get
      {
        return GetResourceString("CS_SemimajorAxis");
      }
    }

    public static string CS_SemiminorAxis
    {
      get
      {
        return GetResourceString("CS_SemiminorAxis");
      }
    }

    public static string CS_Spheroid
    {
      get
      {
        return GetResourceString("CS_Spheroid");
      }
    }

    public static string CS_VerticalShift
    {
      get
      {
        return GetResourceString("CS_VerticalShift");
      }
    }

    public static string CustomChoice
    {
      get
      {
        return GetResourceString("CustomChoice");
      }
    }

    public static string Datum
    {
      get
      {
        return GetResourceString("Datum");
      }
    }

    public static string DatumType
    {
      get
      {
        return GetResourceString("DatumType");
      }
    }

    public static string DatumType_Geoid
    {
      get
      {
        return GetResourceString("DatumType_Geoid");
      }
    }

    public static string DatumType_Spheroid
    {
      get
      {
        return GetResourceString("DatumType_Spheroid");
      }
    }

    public static string Direction_PositiveDown
    {
      get
      {
        return GetResourceString("Direction_PositiveDown");
      }
    }

    public static string Direction_PositiveUp
    {
      get
      {
        return GetResourceString("Direction_PositiveUp");
      }
    }

    public static string GeographicCoordinateSystem
    {
      get
      {
        return GetResourceString("GeographicCoordinateSystem");
      }
    }

        /// <summary>
        /// The deeper indentation of this member does not change its behavior; it works the same
        /// way as the other properties.
        /// </summary>
        public static string ImageCoordinateSystem
        {
            get
            {
                return GetResourceString("ImageCoordinateSystem");
            }
        }

    public static string ImportCS
    {
      get
      {
        return GetResourceString("ImportCS");
      }
    }

    public static string IncompatibleCSForGlobalSceneImportError
    {
      get
      {
        return GetResourceString("IncompatibleCSForGlobalSceneImportError");
      }
    }

    public static string ModifyGCS
    {
      get
      {
        return GetResourceString("ModifyGCS");
      }
    }

    public static string ModifyPCS
    {
      get
      {
        return GetResourceString("ModifyPCS");
      }
    }

    public static string ModifyVCS
    {
      get
      {
        return GetResourceString("ModifyVCS");
      }
    }

    public static string NewGCS
    {
      get
      {
        return GetResourceString("NewGCS");
      }
    }

    public static string NewPCS
    {
      get
      {
        return GetResourceString("NewPCS");
      }
    }

    public static string NewVCS
    {
      get
      {
        return GetResourceString("NewVCS");
      }
    }

    public static string PartialCoordinateSystemImportError
    {
      get
      {
        return GetResourceString("PartialCoordinateSystemImportError");
      }
    }

    public static string ProjectedCoordinateSystem
    {
      get
      {
        return GetResourceString("ProjectedCoordinateSystem");
      }
    }

    public static string Projection
    {
      get
      {
        return GetResourceString("Projection");
      }
    }

    public static string RemoveFromFavorites
    {
      get
      {
        return GetResourceString("RemoveFromFavorites");
      }
    }

    public static string Save
    {
      get
      {
        return GetResourceString("Save");
      }
    }

    public static string SaveAsProjectionFileFailed
    {
      get
      {
        return GetResourceString("SaveAsProjectionFileFailed");
      }
    }

    public static string SaveAsProjectionFileTitle
    {
      get
      {
        return GetResourceString("SaveAsProjectionFileTitle");
      }
    }

    public static string UnknownCoordinateSystemImportError
    {
      get
      {
        return GetResourceString("UnknownCoordinateSystemImportError");
      }
    }

    public static string UnsupportedZCoordinateSystemError
    {
      get
      {
        return GetResourceString("UnsupportedZCoordinateSystemError");
      }
    }

    public static string VCSImportInXYModeError
    {
      get
      {
        return GetResourceString("VCSImportInXYModeError");
      }
    }

    public static string VerticalDatumHorizontalDatumDoesNotMatchError
    {
      get
      {
        return GetResourceString("VerticalDatumHorizontalDatumDoesNotMatchError");
      }
    }

    public static string VerticalCoordinateSystem
    {
      get
      {
        return GetResourceString("VerticalCoordinateSystem");
      }
    }

    public static string VerticalDatum
    {
      get
      {
        return GetResourceString("VerticalDatum");
      }
    }

    public static string ClearSpatialFilter
    {
      get
      {
        return GetResourceString("ClearSpatialFilter");
      }
    }

    /// <summary>
    /// A "_Dots" key such as this is a separate resource entry from the matching key without the
    /// suffix. Nothing derives one from the other, so each must exist in the resource set.
    /// </summary>
    public static string ImportCS_Dots
    {
      get
      {
        return GetResourceString("ImportCS_Dots");
      }
    }

    public static string NewGCS_Dots
    {
      get
      {
        return GetResourceString("NewGCS_Dots");
      }
    }

    public static string NewPCS_Dots
    {
      get
      {
        return GetResourceString("NewPCS_Dots");
      }
    }

    public static string NewVCS_Dots
    {
      get
      {
        return GetResourceString("NewVCS_Dots");
      }
    }

    public static string None
    {
      get
      {
        return GetResourceString("None");
      }
    }

    public static string SaveAsProjectionFile
    {
      get
      {
        return GetResourceString("SaveAsProjectionFile");
      }
    }

    public static string SelectCoordinateSystemToViewOptions
    {
      get
      {
        return GetResourceString("SelectCoordinateSystemToViewOptions");
      }
    }

    public static string XYCoordinateSystemSearch
    {
      get
      {
        return GetResourceString("XYCoordinateSystemSearch");
      }
    }

    public static string SetSpatialFilter
    {
      get
      {
        return GetResourceString("SetSpatialFilter");
      }
    }

    public static string SetSpatialFilter_Dots
    {
      get
      {
        return GetResourceString("SetSpatialFilter_Dots");
      }
    }

    public static string SpatialFilter
    {
      get
      {
        return GetResourceString("SpatialFilter");
      }
    }

    /// <summary>
    /// The key is spelled "SpatialFilterTilte" both in the property name and in the lookup, so the
    /// resource entry must carry that same spelling to be found.
    /// </summary>
    public static string SpatialFilterTilte
    {
      get
      {
        return GetResourceString("SpatialFilterTilte");
      }
    }

    public static string CoordinateSystemDetails
    {
      get
      {
        return GetResourceString("CoordinateSystemDetails");
      }
    }

    public static string CustomCS
    {
      get
      {
        return GetResourceString("CustomCS");
      }
    }

    public static string CustomCS_ToolTip
    {
      get
      {
        return GetResourceString("CustomCS_ToolTip");
      }
    }

    public static string AvailableXYCS
    {
      get
      {
        return GetResourceString("AvailableXYCS");
      }
    }

    public static string AvailableZCS
    {
      get
      {
        return GetResourceString("AvailableZCS");
      }
    }

    public static string CopyAndModify
    {
      get
      {
        return GetResourceString("CopyAndModify");
      }
    }

    public static string CurrentXY
    {
      get
      {
        return GetResourceString("CurrentXY");
      }
    }

    public static string CurrentZ
    {
      get
      {
        return GetResourceString("CurrentZ");
      }
    }

    public static string Details
    {
      get
      {
        return GetResourceString("Details");
      }
    }

    public static string DetailsMenuItem
    {
      get
      {
        return GetResourceString("DetailsMenuItem");
      }
    }

    public static string Favorites
    {
      get
      {
        return GetResourceString("Favorites");
      }
    }

    public static string Layers
    {
      get
      {
        return GetResourceString("Layers");
      }
    }

    public static string GlobalSceneGCSHelpString
    {
      get
      {
        return GetResourceString("GlobalSceneGCSHelpString");
      }
    }

    public static string HorizontalCoordinateSystem
    {
      get
      {
        return GetResourceString("HorizontalCoordinateSystem");
      }
    }

    public static string ChangeSpatialReference
    {
      get
      {
        return GetResourceString("ChangeSpatialReference");
      }
    }

    /// <summary>
    /// As with the other keys, the literal "SwitToDetailsView" is passed through unchanged and must
    /// match the entry name as written.
    /// </summary>
    public static string SwitToDetailsView
    {
      get
      {
        return GetResourceString("SwitToDetailsView");
      }
    }

    public static string CSNameCannotBeEmpty
    {
      get
      {
        return GetResourceString("CSNameCannotBeEmpty");
      }
    }

    public static string CSNameCannotBeFactoryBasedName
    {
      get
      {
        return GetResourceString("CSNameCannotBeFactoryBasedName");
      }
    }

    public static string CSNameInvalid
    {
      get
      {
        return GetResourceString("CSNameInvalid");
      }
    }

    public static string FindProjection
    {
      get
      {
        return GetResourceString("FindProjection");
      }
    }

    public static string FindProjection_Dots
    {
      get
      {
        return GetResourceString("FindProjection_Dots");
      }
    }

    public static string CoordinateSystemPickerPCSErrorMsg
    {
      get
      {
        return GetResourceString("CoordinateSystemPickerPCSErrorMsg");
      }
    }

    public static string CoordinateSystemPickerGcsOrPcsErrorMsg
    {
      get
      {
        return GetResourceString("CoordinateSystemPickerGcsOrPcsErrorMsg");
      }
    }

    /// <summary>
    /// Text returned here also goes through the whole-word product-name rewrite, so a default name
    /// containing that phrase can differ between hosts.
    /// </summary>
    public static string CustomProjectionDefaultName
    {
      get
      {
        return GetResourceString("CustomProjectionDefaultName");
      }
    }

    public static string AreaOfUse_Bottom
    {
      get
      {
        return GetResourceString("AreaOfUse_Bottom");
      }
    }

    public static string AreaOfUse_Left
    {
      get
      {
        return GetResourceString("AreaOfUse_Left");
      }
    }

    public static string AreaOfUse_Right
    {
      get
      {
        return GetResourceString("AreaOfUse_Right");
      }
    }

    public static string AreaOfUse_Name
    {
      get
      {
        return GetResourceString("AreaOfUse_Name");
      }
    }

    public static string AreaOfUse_Top
    {
      get
      {
        return GetResourceString("AreaOfUse_Top");
      }
    }

    /// <summary>
    /// Like every getter in this class, this one passes no tokens, so any placeholders in the
    /// stored text come back unreplaced for the caller to fill in.
    /// </summary>
    public static string AreaOfUse_Undefined
    {
      get
      {
        return GetResourceString("AreaOfUse_Undefined");
      }
    }

    public static string GridSplitter
    {
      get
      {
        return GetResourceString("GridSplitter");
      }
    }

    public static string GridSplitterHelpText
    {
      get
      {
        return GetResourceString("GridSplitterHelpText");
      }
    }

    public static string SelectedCoordinateSystemAutomationName
    {
      get
      {
        return GetResourceString("SelectedCoordinateSystemAutomationName");
      }
    }

    public static string SelectedVCSAutomationName
    {
      get
      {
        return GetResourceString("SelectedVCSAutomationName");
      }
    }

    public static string UnknownCoordinateSystem
    {
      get
      {
        return GetResourceString("UnknownCoordinateSystem");
      }
    }

    public static string UnknownCoordinateSystemName
    {
      get
      {
        return GetResourceString("UnknownCoordinateSystemName");
      }
    }

    public static string DatumName
    {
      get
      {
        return GetResourceString("DatumName");
      }
    }

    public static string DatumNameCannotBeEmpty
    {
      get
      {
        return GetResourceString("DatumNameCannotBeEmpty");
      }
    }

    public static string DatumNameCannotBeFactoryBasedName
    {
      get
      {
        return GetResourceString("DatumNameCannotBeFactoryBasedName");
      }
    }

    public static string DatumNameInvalid
    {
      get
      {
        return GetResourceString("DatumNameInvalid");
      }
    }

    public static string NewDatum
    {
      get
      {
        return GetResourceString("NewDatum");
      }
    }

    public static string NewSpheroid
    {
      get
      {
        return GetResourceString("NewSpheroid");
      }
    }

    public static string SpheroidName
    {
      get
      {
        return GetResourceString("SpheroidName");
      }
    }

    public static string SpheroidNameCannotBeEmpty
    {
      get
      {
        return GetResourceString("SpheroidNameCannotBeEmpty");
      }
    }

    public static string SpheroidNameCannotBeFactoryBasedName
    {
      get
      {
        return GetResourceString("SpheroidNameCannotBeFactoryBasedName");
      }
    }

    public static string SpheroidNameInvalid
    {
      get
      {
        return GetResourceString("SpheroidNameInvalid");
      }
    }

    public static string FilterCoordinateSystems
    {
      get
      {
        return GetResourceString("FilterCoordinateSystems");
      }
    }

    public static string HorizontalLabel
    {
      get
      {
        return GetResourceString("HorizontalLabel");
      }
    }

    public static string VerticalLabel
    {
      get
      {
        return GetResourceString("VerticalLabel");
      }
    }

    public static string AvailableCoordinateSystems
    {
      get
      {
        return GetResourceString("AvailableCoordinateSystems");
      }
    }

    public static string HorizontalSystems
    {
      get
      {
        return GetResourceString("HorizontalSystems");
      }
    }

    public static string VerticalSystems
    {
      get
      {
        return GetResourceString("VerticalSystems");
      }
    }

    public static string AddToFavorites
    {
      get
      {
        return GetResourceString("AddToFavorites");
      }
    }

    public static string AddCoordinateSystem
    {
      get
      {
        return GetResourceString("AddCoordinateSystem");
      }
    }

    public static string AvailableCSInfo
    {
      get
      {
        return GetResourceString("AvailableCSInfo");
      }
    }

    public static string CurrentCoordinateSystems
    {
      get
      {
        return GetResourceString("CurrentCoordinateSystems");
      }
    }

    public static string SelectedCoordinateSystems
    {
      get
      {
        // As the last property, this follows the same single-key pattern. A new string added after
        // it needs only a resource entry and a matching getter that calls GetResourceString with
        // that key.
        return GetResourceString("SelectedCoordinateSystems");
      }
    }
  }
}
