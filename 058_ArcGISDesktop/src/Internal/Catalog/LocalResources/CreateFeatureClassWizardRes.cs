/*
 * Looks up localized strings by key from one embedded resource set and exposes each as a static
 * read-only property. Every property calls GetResourceString with its own key. That method reads
 * the lazily created ResourceManager for the current UI culture, applies any search/replacement
 * token pairs, and then, when FrameworkApplication.AppName is not "ArcGIS Pro", replaces
 * whole-word occurrences of that name with the running application's name. Only the
 * ResourceManager is kept between calls, so a change of UI culture or application name shows up on
 * the next property read.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Internal.Catalog.LocalResources
{
  ///<summary>
  /// A strongly-typed resource class, for looking up localized strings, etc.
  ///</summary>
  internal class CreateFeatureClassWizardRes
  {
    /// <summary>
    /// Backing field for the ResourceManager property; it stays null until the first lookup and
    /// then holds the one instance that later reads reuse.
    /// </summary>
    private static global::System.Resources.ResourceManager resourceMan;

    #region properties

    /// <summary>
    /// Private accessor that every string lookup in the class goes through; the attributes only
    /// affect code analysis and editor visibility, not behaviour at run time.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode"), System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    private static global::System.Resources.ResourceManager ResourceManager
    {
      get
      {
        // No lock guards this check, so two threads making the first lookup at once may each build
        // a manager; the last assignment is kept, and both read the same resource set.
        if (ReferenceEquals(resourceMan, null))
        {
          // The base name given here must match the name of the embedded .resources data in this
          // class's assembly; if it does not, GetString throws MissingManifestResourceException on
          // first use rather than at construction.
          global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Catalog.LocalResources.CreateFeatureClassWizardRes", typeof(CreateFeatureClassWizardRes).Assembly);
          // The manager is assigned only after it is fully constructed, so another thread never
          // reads a half-built object through resourceMan.
          resourceMan = temp;
        }
        // Every read after the first returns the same cached instance, which also caches the
        // per-culture resource sets it loads.
        return resourceMan;
      }
    }

    /// <summary>
    /// Central lookup used by every property below: it fetches the string for the current UI
    /// culture, applies token substitutions, then rebrands the product name. Nothing here caches
    /// strings, so each call repeats the lookup and the replacements.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    private static string GetResourceString(string key, params string[] tokens)
    {
      // The culture is read on every call rather than stored, so switching the thread's UI culture
      // changes the language of the next string returned; ResourceManager falls back to parent and
      // neutral cultures when a localized entry is missing.
      CultureInfo culture = Thread.CurrentThread.CurrentUICulture;

      // GetString returns null when the key is absent from every fallback culture. With no tokens,
      // that null passes through to the caller, and any Replace on it would throw.
      string value = ResourceManager.GetString(key, culture);
      // Tokens are read as consecutive pairs (search, replacement), so callers must pass an even
      // count; an odd count makes tokens[i + 1] run past the end and throw. For example, tokens
      // "{0}", "Roads" turns "Create {0}" into "Create Roads". Every property in this class passes
      // only a key, so the loop body never runs for them.
      for (int i = 0; i < tokens.Length; i += 2)
        value = value.Replace(tokens[i], tokens[i + 1]);

      // Rebranding is skipped entirely when the host reports the default name, so in that case the
      // resource text is returned exactly as stored after token replacement.
      if (FrameworkApplication.AppName != @"ArcGIS Pro")
      {
        // Any exception from the regex replacement, including ArgumentNullException when the
        // lookup returned null, is swallowed, leaving value as it was after token replacement.
        try
        {
          // The \b anchors limit the match to the whole phrase: with AppName "MyApp", "Open ArcGIS
          // Pro now" becomes "Open MyApp now" and "ArcGIS Pro's" becomes "MyApp's", but "ArcGIS
          // Professional" is left unchanged because no word boundary follows "Pro" there.
          value = Regex.Replace(value, @"\bArcGIS Pro\b", FrameworkApplication.AppName);
        }
        catch
        {
        }
      }
      // The result may be null only when the key was not found and no tokens were supplied;
      // otherwise it is the localized, token-substituted and possibly rebranded text.
      return value;
    }

    /// <summary>
    /// Like each property below, this one passes a key that matches its own name, so renaming a
    /// property without renaming the resource entry, or the reverse, breaks the lookup for that
    /// string.
    /// </summary>
    public static string Alias => GetResourceString(@"Alias");

    /// <summary>
    /// Expression-bodied properties re-run the full lookup on every read; callers that read one in
    /// a tight loop pay for a resource lookup and possibly a regex replacement each time.
    /// </summary>
    public static string FeatureClassTypeInfoMessage => GetResourceString(@"FeatureClassTypeInfoMessage");

    public static string FeatureClassType => GetResourceString(@"FeatureClassType");

    public static string Line => GetResourceString(@"Line");

    public static string Meter => GetResourceString(@"Meter");

    public static string Multipatch => GetResourceString(@"Multipatch");

    public static string Multipoint => GetResourceString(@"Multipoint");

    public static string MValueInfoMessage => GetResourceString(@"MValueInfoMessage");

    public static string Name => GetResourceString(@"Name");

    public static string Point => GetResourceString(@"Point");

    public static string Polygon => GetResourceString(@"Polygon");

    public static string USSurveyFoot => GetResourceString(@"USSurveyFoot");

    public static string ZValueInfoMessage => GetResourceString(@"ZValueInfoMessage");

    public static string AboutSpatialReferenceInfoMessge => GetResourceString(@"AboutSpatialReferenceInfoMessge");

    public static string Max => GetResourceString(@"Max");

    public static string Min => GetResourceString(@"Min");

    public static string ResolutionInfoMessage1 => GetResourceString(@"ResolutionInfoMessage1");

    public static string ResolutionInfoMessage2 => GetResourceString(@"ResolutionInfoMessage2");

    public static string XYResolution => GetResourceString(@"XYResolution");

    public static string ZResolution => GetResourceString(@"ZResolution");

    public static string AboutConfigurationKeywords => GetResourceString(@"AboutConfigurationKeywords");

    public static string AcceptDefaultMessage => GetResourceString(@"AcceptDefaultMessage");

    public static string ConfigurationKeyword => GetResourceString(@"ConfigurationKeyword");

    public static string DatabaseStorageConfigMessage => GetResourceString(@"DatabaseStorageConfigMessage");

    public static string Default => GetResourceString(@"Default");

    public static string DefaultConfigurationKeywordMessage => GetResourceString(@"DefaultConfigurationKeywordMessage");

    public static string ResetToDefault => GetResourceString(@"ResetToDefault");

    public static string ToleranceInfoMessage => GetResourceString(@"ToleranceInfoMessage");

    public static string UseConfigurationKeyword => GetResourceString(@"UseConfigurationKeyword");

    public static string UseConfigurationKeywordMessage => GetResourceString(@"UseConfigurationKeywordMessage");

    public static string XYTolerance => GetResourceString(@"XYTolerance");

    public static string ZTolerance => GetResourceString(@"ZTolerance");

    public static string Annotation => GetResourceString(@"Annotation");

    public static string CreateFeatureClass => GetResourceString(@"CreateFeatureClass");

    public static string Dimension => GetResourceString(@"Dimension");

    public static string GeometricProperties => GetResourceString(@"GeometricProperties");

    /// <summary>
    /// Keys with the Validation_ prefix are looked up the same way as every other key; the prefix
    /// only groups the names in the resource file and in this class.
    /// </summary>
    public static string Validation_NameMustBeDefined => GetResourceString(@"Validation_NameMustBeDefined");

    public static string InvalidToolTip_SetSpatialReference => GetResourceString(@"InvalidToolTip_SetSpatialReference");

    public static string ToolTip_DefineTypeAndGeometryPage => GetResourceString(@"ToolTip_DefineTypeAndGeometryPage");

    public static string ToolTip_ResolutionPage => GetResourceString(@"ToolTip_ResolutionPage");

    public static string ToolTip_SpatialReferencePage => GetResourceString(@"ToolTip_SpatialReferencePage");

    public static string ToolTip_StorageConfigurationsPage => GetResourceString(@"ToolTip_StorageConfigurationsPage");

    public static string ToolTip_TolerancePage => GetResourceString(@"ToolTip_TolerancePage");

    public static string MResolution => GetResourceString(@"MResolution");

    public static string MTolerance => GetResourceString(@"MTolerance");

    public static string SpatialReferencesReadOnlyMessage => GetResourceString(@"SpatialReferencesReadOnlyMessage");

    public static string ToleranceReadOnlyMessage => GetResourceString(@"ToleranceReadOnlyMessage");

    public static string ResolutionReadOnlyMessage => GetResourceString(@"ResolutionReadOnlyMessage");

    public static string ToolTip_ZValueDisabled => GetResourceString(@"ToolTip_ZValueDisabled");

    public static string SqliteReadOnlyMessage => GetResourceString(@"SqliteReadOnlyMessage");

    public static string ToolTip_ZValueMustBeEnabledForMultipatch => GetResourceString(@"ToolTip_ZValueMustBeEnabledForMultipatch");

    public static string Validation_FeatureClassNameKeywordViolation => GetResourceString(@"Validation_FeatureClassNameKeywordViolation");

    public static string Validation_FeatureClassNameLengthViolation => GetResourceString(@"Validation_FeatureClassNameLengthViolation");

    /// <summary>
    /// These one-word keys are plain entries too; text that merely contains "ArcGIS Pro" as a
    /// phrase is still rebranded, while text that lacks it comes back as stored.
    /// </summary>
    public static string Blob => GetResourceString(@"Blob");

    public static string GUID => GetResourceString(@"GUID");

    public static string Long => GetResourceString(@"Long");

    public static string ObjectID => GetResourceString(@"ObjectID");

    public static string Raster => GetResourceString(@"Raster");

    public static string Shape => GetResourceString(@"Shape");

    public static string Short => GetResourceString(@"Short");

    public static string Text => GetResourceString(@"Text");

    public static string AllowNullValues => GetResourceString(@"AllowNullValues");

    public static string DefaultValue => GetResourceString(@"DefaultValue");

    public static string Description => GetResourceString(@"Description");

    public static string Geometry => GetResourceString(@"Geometry");

    public static string Length => GetResourceString(@"Length");

    public static string ManagedByGDB => GetResourceString(@"ManagedByGDB");

    public static string No => GetResourceString(@"No");

    public static string Unknown => GetResourceString(@"Unknown");

    public static string Yes => GetResourceString(@"Yes");

    public static string Date => GetResourceString(@"Date");

    public static string Double => GetResourceString(@"Double");

    public static string Float => GetResourceString(@"Float");

    public static string AddingField => GetResourceString(@"AddingField");

    public static string DataType => GetResourceString(@"DataType");

    public static string Field => GetResourceString(@"Field");

    public static string FieldProperty => GetResourceString(@"FieldProperty");

    public static string FieldName => GetResourceString(@"FieldName");

    public static string FieldProperties => GetResourceString(@"FieldProperties");

    public static string ClickToAddField => GetResourceString(@"ClickToAddField");

    public static string Delete => GetResourceString(@"Delete");

    public static string Import => GetResourceString(@"Import");

    public static string Validation_DefaultTextValueTooLong => GetResourceString(@"Validation_DefaultTextValueTooLong");

    public static string Validation_FieldLengthDoesNotExist => GetResourceString(@"Validation_FieldLengthDoesNotExist");

    public static string Validation_FieldNameCollision => GetResourceString(@"Validation_FieldNameCollision");

    public static string Validation_FieldNameStartsWithNumber => GetResourceString(@"Validation_FieldNameStartsWithNumber");

    public static string GlobalID => GetResourceString(@"GlobalID");

    public static string GlobalIDName => GetResourceString(@"GlobalIDName");

    public static string Validation_SingleGlobalID => GetResourceString(@"Validation_SingleGlobalID");

    public static string Validation_SingleRaster => GetResourceString(@"Validation_SingleRaster");

    public static string Validation_WizardInitializationFailed => GetResourceString(@"Validation_WizardInitializationFailed");

    public static string Validation_NameAlreadyExists => GetResourceString(@"Validation_NameAlreadyExists");

    public static string CreateTable => GetResourceString(@"CreateTable");

    public static string Copy => GetResourceString(@"Copy");

    public static string Cut => GetResourceString(@"Cut");

    public static string Paste => GetResourceString(@"Paste");

    public static string DeleteField => GetResourceString(@"DeleteField");

    public static string ImportField => GetResourceString(@"ImportField");

    /// <summary>
    /// Block-bodied getters such as this one behave the same as the expression-bodied properties
    /// around them, doing a fresh GetResourceString call on every read.
    /// </summary>
    public static string ToolTip_MValuesDisabledForAnnotation
    {
      get
      {
        return GetResourceString(@"ToolTip_MValuesDisabledForAnnotation");
      }
    }

    public static string ToolTip_MValuesDisabledForDimensions
    {
      get
      {
        return GetResourceString(@"ToolTip_MValuesDisabledForDimensions");
      }
    }

    public static string ToolTip_ZValuesDisabledForAnnotation
    {
      get
      {
        return GetResourceString(@"ToolTip_ZValuesDisabledForAnnotation");
      }
    }

    public static string ToolTip_ZValuesDisabledForDimensions
    {
      get
      {
        return GetResourceString(@"ToolTip_ZValuesDisabledForDimensions");
      }
    }

    /// <summary>
    /// Properties are not ordered by name, so a new entry can go anywhere in the region; only the
    /// key string passed to GetResourceString has to match the resource file.
    /// </summary>
    public static string Validation_FieldNameTooLong => GetResourceString(@"Validation_FieldNameTooLong");

    public static string ToolTip_FieldsPage => GetResourceString(@"ToolTip_FieldsPage");

    public static string C3DObject => GetResourceString(@"C3DObject");

    public static string ToolTip_ZValueMustBeEnabledFor3DObject => GetResourceString(@"ToolTip_ZValueMustBeEnabledFor3DObject");

    public static string FieldPropertiesHint => GetResourceString(@"FieldPropertiesHint");

    public static string LayerCatalog => GetResourceString(@"LayerCatalog");

    public static string AddToCurrentMap => GetResourceString(@"AddToCurrentMap");

    public static string DisabledSaveDueToProjectEdits => GetResourceString(@"DisabledSaveDueToProjectEdits");

    public static string Discard => GetResourceString(@"Discard");

    public static string Save => GetResourceString(@"Save");

    public static string SaveDiscardMessage => GetResourceString(@"SaveDiscardMessage");

    /// <summary>
    /// The Annotation…Alias group is looked up through the same shared method; each key string must
    /// match its resource entry character for character.
    /// </summary>
    public static string AnnotationAngleAlias => GetResourceString(@"AnnotationAngleAlias");

    public static string AnnotationCharacterSpacingAlias => GetResourceString(@"AnnotationCharacterSpacingAlias");

    public static string AnnotationCharacterWidthAlias => GetResourceString(@"AnnotationCharacterWidthAlias");

    public static string AnnotationClassIDAlias => GetResourceString(@"AnnotationClassIDAlias");

    public static string AnnotationElementAlias => GetResourceString(@"AnnotationElementAlias");

    public static string AnnotationFeatureGlobalIDAlias => GetResourceString(@"AnnotationFeatureGlobalIDAlias");

    public static string AnnotationFeatureIDAlias => GetResourceString(@"AnnotationFeatureIDAlias");

    public static string AnnotationFontLeadingAlias => GetResourceString(@"AnnotationFontLeadingAlias");

    public static string AnnotationFontNameAlias => GetResourceString(@"AnnotationFontNameAlias");

    public static string AnnotationFontSizeAlias => GetResourceString(@"AnnotationFontSizeAlias");

    public static string AnnotationFontStyleAlias => GetResourceString(@"AnnotationFontStyleAlias");

    public static string AnnotationHorizontalAlignmentAlias => GetResourceString(@"AnnotationHorizontalAlignmentAlias");

    public static string AnnotationObjectIDAlias => GetResourceString(@"AnnotationObjectIDAlias");

    public static string AnnotationOverrideAlias => GetResourceString(@"AnnotationOverrideAlias");

    public static string AnnotationShapeAlias => GetResourceString(@"AnnotationShapeAlias");

    public static string AnnotationStatusAlias => GetResourceString(@"AnnotationStatusAlias");

    public static string AnnotationSymbolIDAlias => GetResourceString(@"AnnotationSymbolIDAlias");

    public static string AnnotationTextStringAlias => GetResourceString(@"AnnotationTextStringAlias");

    public static string AnnotationUnderlineAlias => GetResourceString(@"AnnotationUnderlineAlias");

    public static string AnnotationVerticalAlignmentAlias => GetResourceString(@"AnnotationVerticalAlignmentAlias");

    public static string AnnotationWordSpacingAlias => GetResourceString(@"AnnotationWordSpacingAlias");

    public static string AnnotationXOffsetAlias => GetResourceString(@"AnnotationXOffsetAlias");

    public static string AnnotationYOffsetAlias => GetResourceString(@"AnnotationYOffsetAlias");

    public static string AnnotationZOrderAlias => GetResourceString(@"AnnotationZOrderAlias");

    /// <summary>
    /// The key is used exactly as spelled, and the resource entry must carry the same spelling for
    /// the lookup to succeed.
    /// </summary>
    public static string AnnottaionFlipAngleAlias => GetResourceString(@"AnnottaionFlipAngleAlias");

    /// <summary>
    /// The Dimension…Alias group follows the same pattern: one property per key, with no shared
    /// prefix handling or formatting beyond what GetResourceString does.
    /// </summary>
    public static string DimensionBeginXAlias => GetResourceString(@"DimensionBeginXAlias");

    public static string DimensionBeginYAlias => GetResourceString(@"DimensionBeginYAlias");

    public static string DimensionCustLengthAlias => GetResourceString(@"DimensionCustLengthAlias");

    public static string DimensionDimDisplayAlias => GetResourceString(@"DimensionDimDisplayAlias");

    public static string DimensionDimLengthAlias => GetResourceString(@"DimensionDimLengthAlias");

    public static string DimensionDimTypeAlias => GetResourceString(@"DimensionDimTypeAlias");

    public static string DimensionDimXAlias => GetResourceString(@"DimensionDimXAlias");

    public static string DimensionDimYAlias => GetResourceString(@"DimensionDimYAlias");

    public static string DimensionEndXAlias => GetResourceString(@"DimensionEndXAlias");

    public static string DimensionEndYAlias => GetResourceString(@"DimensionEndYAlias");

    public static string DimensionExtAngleAlias => GetResourceString(@"DimensionExtAngleAlias");

    public static string DimensionExtDisplayAlias => GetResourceString(@"DimensionExtDisplayAlias");

    public static string DimensionMarkerDisplayAlias => GetResourceString(@"DimensionMarkerDisplayAlias");

    public static string DimensionStyleIDAlias => GetResourceString(@"DimensionStyleIDAlias");

    public static string DimensionTextAngleAlias => GetResourceString(@"DimensionTextAngleAlias");

    public static string DimensionTextXAlias => GetResourceString(@"DimensionTextXAlias");

    public static string DimensionTextYAlias => GetResourceString(@"DimensionTextYAlias");

    public static string DimensionUseCustLengthAlias => GetResourceString(@"DimensionUseCustLengthAlias");

    /// <summary>
    /// Pairs such as Allow3DContent and Allow3DContentToolTip are separate resource entries, each
    /// fetched and rebranded on its own.
    /// </summary>
    public static string Allow3DContent => GetResourceString(@"Allow3DContent");

    public static string Allow3DContentToolTip => GetResourceString(@"Allow3DContentToolTip");

    public static string CreateCatalogDataset => GetResourceString(@"CreateCatalogDataset");

    public static string CatalogDataset_PopulateData => GetResourceString(@"CatalogDataset_PopulateData");

    public static string CatalogDataset_PopulateDataLater => GetResourceString(@"CatalogDataset_PopulateDataLater");

    public static string CatalogDataset_PopulateDataNow => GetResourceString(@"CatalogDataset_PopulateDataNow");

    public static string CreateUnregisteredFeatureClass => GetResourceString(@"CreateUnregisteredFeatureClass");

    public static string CreateUnregisteredTable => GetResourceString(@"CreateUnregisteredTable");

    public static string Domain => GetResourceString(@"Domain");

    public static string AddingGlobalIds => GetResourceString(@"AddingGlobalIds");

    public static string BigInteger => GetResourceString(@"BigInteger");

    public static string DateOnly => GetResourceString(@"DateOnly");

    public static string TimeOnly => GetResourceString(@"TimeOnly");

    public static string TimestampOffset => GetResourceString(@"TimestampOffset");

    /// <summary>
    /// Strings returned here are never formatted with arguments by this class; if an entry contains
    /// placeholders, the caller formats them, or a caller would pass token pairs to
    /// GetResourceString, which no property here does.
    /// </summary>
    public static string Validation_DataTypeNotSupported => GetResourceString(@"Validation_DataTypeNotSupported");

    public static string ObjectID32 => GetResourceString(@"ObjectID32");

    public static string ObjectID64 => GetResourceString(@"ObjectID64");

    public static string HighPrecisionDate => GetResourceString(@"HighPrecisionDate");

    public static string UpdatingField => GetResourceString(@"UpdatingField");

    public static string Precision => GetResourceString(@"Precision");

    public static string Scale => GetResourceString(@"Scale");

    /// <summary>
    /// The last property in the region follows the same single-key pattern, so a property added
    /// after it needs only a matching resource entry and a one-line GetResourceString call.
    /// </summary>
    public static string Validation_InvalidPrecisionScale => GetResourceString(@"Validation_InvalidPrecisionScale");

    #endregion
  }


}
