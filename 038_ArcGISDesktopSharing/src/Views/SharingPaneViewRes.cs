/*
 * Exposes the sharing pane's localized user-interface text as static string properties, each of
 * which reads one named entry from an embedded resource set. Every property calls
 * GetResourceString with a key equal to its own name. That method asks the lazily created
 * ResourceManager for the entry in the calling thread's current UI culture and returns it. Before
 * returning, it applies optional token substitution and, when the running host's application name
 * is not "ArcGIS Pro", replaces each whole-word occurrence of that phrase with the host's name.
 * Only the ResourceManager is cached, so each property read repeats the lookup and the rewrite.
 */
using System.ComponentModel;
using System.Resources;
using System.Globalization;
using System.Threading;
namespace ArcGIS.Desktop.Sharing.Views
{
	/// <summary>
	/// All members are static and the class is internal, so only code in this assembly reads these
	/// strings, and it does so through the properties rather than through an instance.
	/// </summary>
	internal class SharingPaneViewRes
	{
		/// <summary>
		/// Holds the shared ResourceManager. It stays null until the first read of the
		/// ResourceManager property, and that one instance then serves every later lookup.
		/// ResourceManager keeps its own loaded resource set per culture, so each culture's
		/// resources are loaded once rather than on every string read.
		/// </summary>
		static ResourceManager resourceMan;

		/// <summary>
		/// EditorBrowsableState.Advanced only changes how code editors list this member. It has no
		/// effect at run time.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		static ResourceManager ResourceManager
		{
			get
			{
				// The null check defers locating the manifest resource until a string is first
				// requested, instead of doing it when the type loads.
				if (resourceMan == null)
				{
					// The base name has to match the embedded resources' manifest name, which is
					// the namespace plus the resource file name without culture or extension. The
					// assembly is the one that declares this class. If the base name differs,
					// construction still succeeds, but a later GetString throws
					// MissingManifestResourceException when no usable resources are found.
					resourceMan = new ResourceManager
					   ("ArcGIS.Desktop.Sharing.Views.SharingPaneViewRes", typeof(SharingPaneViewRes).Assembly);
				}
				return resourceMan;
			}
		}

		/// <summary>
		/// Looks up key for the current UI culture, then applies the token pairs and then the
		/// host-name rewrite, in that order. tokens is read as (search, replacement) pairs: with
		/// tokens = {"{n}", "3"}, every "{n}" in the value becomes "3". An odd number of tokens
		/// makes tokens[i + 1] index past the end and throws IndexOutOfRangeException. Every
		/// property in this class passes only the key, so the array is empty and the loop body
		/// never runs for them.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		static string GetResourceString(string key, params string[] tokens)
		{
			// The culture is read on each call rather than once, so a change to the thread's
			// CurrentUICulture shows up on the next property read. Two threads with different UI
			// cultures can read different text from the same property. When a culture has no entry
			// for the key, ResourceManager falls back through the parent cultures to the neutral
			// resources.
			CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
			// Yields null when no resource set along the fallback chain has the key. With an empty
			// tokens array, that null is what the caller receives: the loop does nothing, and the
			// Regex call's failure on null input is swallowed by the empty catch. With non-empty
			// tokens, value.Replace on null throws NullReferenceException before the try is
			// reached.
			var value = ResourceManager.GetString(key, culture);
			// Steps by two so that tokens[i] is the text to find and tokens[i + 1] is its
			// replacement. Pairs run in array order, so a later pair sees the output of earlier
			// ones: the pairs ("a", "b") and then ("b", "c") turn "a" into "c".
			for (var i = 0; i < tokens.Length; i += 2)
			{
				// string.Replace matches ordinally and case-sensitively and replaces every
				// occurrence. An empty search string throws ArgumentException, and a null
				// replacement deletes the matched text.
				value = value.Replace(tokens[i], tokens[i + 1]);
			}
			// The rewrite runs only when the host reports a name other than "ArcGIS Pro". Under
			// that host the text is returned exactly as stored, apart from any token substitution.
			if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
			{
				// The try keeps any Regex failure, such as a null value from a missing key, from
				// reaching the caller. On failure, value keeps the text it had after token
				// substitution.
				try
				{
					// The \b on both sides limits the match to the whole phrase. With a host name
					// of "Host", "Open ArcGIS Pro." becomes "Open Host.", while "ArcGIS
					// Professional" is left unchanged because "o" and "f" are both word
					// characters. The match is case-sensitive, so "arcgis pro" is not rewritten.
					// The host name is passed as a regex replacement pattern, so any $ sequences
					// in it are treated as substitution tokens rather than copied literally.
					value = System.Text.RegularExpressions.Regex.Replace(value, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
				}
				catch { }
			}
			// The result comes from the lookup made in this call and is not stored. A caller that
			// needs the text many times can keep its own copy to avoid repeating the lookup and
			// the regex.
			return value;
		}

		/// <summary>
		/// Each property below reads one entry by key and returns it through GetResourceString. It
		/// therefore inherits that method's culture choice, its null result for a missing key, and
		/// its host-name rewrite. The literal key, not the property name, decides which entry is
		/// read: renaming a property keeps its text, but editing the literal needs a matching
		/// resource entry, and lookups are case-sensitive by default.
		/// </summary>
		public static string Analyze
		{
			get
			{
				return GetResourceString("Analyze");
			}
		}

		public static string BrowseFiles
		{
			get
			{
				return GetResourceString("BrowseFiles");
			}
		}

		public static string CodeMessage
		{
			get
			{
				return GetResourceString("CodeMessage");
			}
		}

		public static string Configure
		{
			get
			{
				return GetResourceString("Configure");
			}
		}

		public static string CreateTiles
		{
			get
			{
				return GetResourceString("CreateTiles");
			}
		}

		public static string DescriptionMessage
		{
			get
			{
				return GetResourceString("DescriptionMessage");
			}
		}

		public static string Errors
		{
			get
			{
				return GetResourceString("Errors");
			}
		}

		public static string Everyone
		{
			get
			{
				return GetResourceString("Everyone");
			}
		}

		public static string File
		{
			get
			{
				return GetResourceString("File");
			}
		}

		public static string FileMessage
		{
			get
			{
				return GetResourceString("FileMessage");
			}
		}

		public static string FinishPackaging
		{
			get
			{
				return GetResourceString("FinishPackaging");
			}
		}

		public static string FolderMessage
		{
			get
			{
				return GetResourceString("FolderMessage");
			}
		}

		public static string Groups
		{
			get
			{
				return GetResourceString("Groups");
			}
		}

		public static string IncludeData
		{
			get
			{
				return GetResourceString("IncludeData");
			}
		}

		public static string IncludedLayers
		{
			get
			{
				return GetResourceString("IncludedLayers");
			}
		}

		public static string IncludeLocator
		{
			get
			{
				return GetResourceString("IncludeLocator");
			}
		}

		public static string IncludeLocatorTooltip
		{
			get
			{
				return GetResourceString("IncludeLocatorTooltip");
			}
		}

		public static string IncludeNetwork
		{
			get
			{
				return GetResourceString("IncludeNetwork");
			}
		}

		public static string Messages
		{
			get
			{
				return GetResourceString("Messages");
			}
		}

		public static string MyContent
		{
			get
			{
				return GetResourceString("MyContent");
			}
		}
		
		public static string MyOrganization
		{
			get
			{
				return GetResourceString("MyOrganization");
			}
		}

		public static string NameAndLocation
		{
			get
			{
				return GetResourceString("NameAndLocation");
			}
		}

		public static string NameMessage
		{
			get
			{
				return GetResourceString("NameMessage");
			}
		}

		/// <summary>
		/// The underscore is part of the key, so the resource entry has to be named
		/// "NameMessage_Space" exactly. This entry is separate from "NameMessage", and a missing
		/// one falls back through parent cultures, not to the other key.
		/// </summary>
		public static string NameMessage_Space
		{
			get
			{
				return GetResourceString("NameMessage_Space");
			}
		}

		public static string Options
		{
			get
			{
				return GetResourceString("Options");
			}
		}

		public static string Package
		{
			get
			{
				return GetResourceString("Package");
			}
		}

		public static string PackageSchemaOnly
		{
			get
			{
				return GetResourceString("PackageSchemaOnly");
			}
		}

		public static string ReferenceAllData
		{
			get
			{
				return GetResourceString("ReferenceAllData");
			}
		}

		public static string RemoveFiles
		{
			get
			{
				return GetResourceString("RemoveFiles");
			}
		}

		public static string SavePackage
		{
			get
			{
				return GetResourceString("SavePackage");
			}
		}

		public static string SearchDefaultString
		{
			get
			{
				return GetResourceString("SearchDefaultString");
			}
		}

		public static string SeverityMessage
		{
			get
			{
				return GetResourceString("SeverityMessage");
			}
		}

		public static string SharingOptions
		{
			get
			{
				return GetResourceString("SharingOptions");
			}
		}
		
		public static string LocationText
		{
			get
			{
				return GetResourceString("LocationText");
			}
		}

		public static string Size
		{
			get
			{
				return GetResourceString("Size");
			}
		}

		public static string StartPackaging
		{
			get
			{
				return GetResourceString("StartPackaging");
			}
		}

		public static string StartSharing
		{
			get
			{
				return GetResourceString("StartSharing");
			}
		}

		public static string SummaryMessage
		{
			get
			{
				return GetResourceString("SummaryMessage");
			}
		}

		public static string SupportArcGISPlatform
		{
			get
			{
				return GetResourceString("SupportArcGISPlatform");
			}
		}
		
		public static string SupportRuntime
		{
			get
			{
				return GetResourceString("SupportRuntime");
			}
		}

		public static string TagsMessage
		{
			get
			{
				return GetResourceString("TagsMessage");
			}
		}

		public static string TypeMessage
		{
			get
			{
				return GetResourceString("TypeMessage");
			}
		}

		public static string VectorBaseMap
		{
			get
			{
				return GetResourceString("VectorBaseMap");
			}
		}

		public static string Warnings
		{
			get
			{
				return GetResourceString("Warnings");
			}
		}

		public static string ItemDescription
		{
			get
			{
				return GetResourceString("ItemDescription");
			}
		}

		public static string ItemDetails
		{
			get
			{
				return GetResourceString("ItemDetails");
			}
		}

		public static string EnableEditing
		{
			get
			{
				return GetResourceString("EnableEditing");
			}
		}

		public static string EnableEditingTooltip
		{
			get
			{
				return GetResourceString("EnableEditingTooltip");
			}
		}

		public static string EnableSync
		{
			get
			{
				return GetResourceString("EnableSync");
			}
		}

		public static string EnableSyncTooltip
		{
			get
			{
				return GetResourceString("EnableSyncTooltip");
			}
		}

		public static string Features
		{
			get
			{
				return GetResourceString("Features");
			}
		}

		public static string FinishSharing
		{
			get
			{
				return GetResourceString("FinishSharing");
			}
		}

		public static string FinishPublishing
		{
			get
			{
				return GetResourceString("FinishPublishing");
			}
		}

		public static string LayerType
		{
			get
			{
				return GetResourceString("LayerType");
			}
		}

		public static string MaximumRecordCount
		{
			get
			{
				return GetResourceString("MaximumRecordCount");
			}
		}

		public static string Operations
		{
			get
			{
				return GetResourceString("Operations");
			}
		}

		public static string Properties
		{
			get
			{
				return GetResourceString("Properties");
			}
		}

		public static string Share
		{
			get
			{
				return GetResourceString("Share");
			}
		}

		public static string Tile
		{
			get
			{
				return GetResourceString("Tile");
			}
		}

		public static string VectorTile
		{
			get
			{
				return GetResourceString("VectorTile");
			}
		}

		public static string URLCaption
		{
			get
			{
				return GetResourceString("URLCaption");
			}
		}

		public static string ExportData
		{
			get
			{
				return GetResourceString("ExportData");
			}
		}

		public static string ExportDataTooltip
		{
			get
			{
				return GetResourceString("ExportDataTooltip");
			}
		}

		public static string BrowseFileTooltip
		{
			get
			{
				return GetResourceString("BrowseFileTooltip");
			}
		}

		public static string IncludeDataTooltip
		{
			get
			{
				return GetResourceString("IncludeDataTooltip");
			}
		}

		public static string PackageNameTooltip
		{
			get
			{
				return GetResourceString("PackageNameTooltip");
			}
		}

		public static string SchemaOnlyTooltip
		{
			get
			{
				return GetResourceString("SchemaOnlyTooltip");
			}
		}

		public static string SupportArcGISPlatformTooltip
		{
			get
			{
				return GetResourceString("SupportArcGISPlatformTooltip");
			}
		}

		public static string ShareExternally
		{
			get
			{
				return GetResourceString("ShareExternally");
			}
		}

		public static string ShareExternallyTooltip
		{
			get
			{
				return GetResourceString("ShareExternallyTooltip");
			}
		}

		public static string LearnMoreAboutProjectPackage
		{
			get
			{
				return GetResourceString("LearnMoreAboutProjectPackage");
			}
		}

		public static string FeaturesTypeTooltip
		{
			get
			{
				return GetResourceString("FeaturesTypeTooltip");
			}
		}

		public static string StatusMessage
		{
			get
			{
				return GetResourceString("StatusMessage");
			}
		}

		public static string TilesTypeTooltip
		{
			get
			{
				return GetResourceString("TilesTypeTooltip");
			}
		}

		public static string VectorTilesTypeTooltip
		{
			get
			{
				return GetResourceString("VectorTilesTypeTooltip");
			}
		}

		public static string PackageProjectTitle
		{
			get
			{
				return GetResourceString("PackageProjectTitle");
			}
		}

		public static string SeeResultText
		{
			get
			{
				return GetResourceString("SeeResultText");
			}
		}

		public static string ErrorButtonTooltip
		{
			get
			{
				return GetResourceString("ErrorButtonTooltip");
			}
		}

		public static string WarningButtonTooltip
		{
			get
			{
				return GetResourceString("WarningButtonTooltip");
			}
		}

		public static string ArcGISOnlineTilingScheme
		{
			get
			{
				return GetResourceString("ArcGISOnlineTilingScheme");
			}
		}

		public static string BuildCache
		{
			get
			{
				return GetResourceString("BuildCache");
			}
		}

		public static string BuildCacheManually
		{
			get
			{
				return GetResourceString("BuildCacheManually");
			}
		}

		public static string CachingMessage
		{
			get
			{
				return GetResourceString("CachingMessage");
			}
		}

		public static string EstimatedCacheSizeMessage
		{
			get
			{
				return GetResourceString("EstimatedCacheSizeMessage");
			}
		}

		public static string LevelMessage
		{
			get
			{
				return GetResourceString("LevelMessage");
			}
		}

		public static string Level
		{
			get
			{
				return GetResourceString("Level");
			}
		}

		public static string LevelsOfDetailMessage
		{
			get
			{
				return GetResourceString("LevelsOfDetailMessage");
			}
		}

		public static string MaximumMessage
		{
			get
			{
				return GetResourceString("MaximumMessage");
			}
		}

		public static string MinimumMessage
		{
			get
			{
				return GetResourceString("MinimumMessage");
			}
		}

		public static string ScaleMessage
		{
			get
			{
				return GetResourceString("ScaleMessage");
			}
		}

		public static string TileFormatMessage
		{
			get
			{
				return GetResourceString("TileFormatMessage");
			}
		}

		public static string TilingSchemeMessage
		{
			get
			{
				return GetResourceString("TilingSchemeMessage");
			}
		}
		public static string TilingSchemeUsing
		{
			get
			{
				return GetResourceString("TilingSchemeUsing");
			}
		}

		public static string Scene
		{
			get
			{
				return GetResourceString("Scene");
			}
		}

		public static string FeatureMessage
		{
			get
			{
				return GetResourceString("FeatureMessage");
			}
		}

		public static string SceneMessage
		{
			get
			{
				return GetResourceString("SceneMessage");
			}
		}

		public static string CapabilitiesMessage
		{
			get
			{
				return GetResourceString("CapabilitiesMessage");
			}
		}

		public static string SceneDrawOnlyMessage
		{
			get
			{
				return GetResourceString("SceneDrawOnlyMessage");
			}
		}

		public static string SceneEnableFeatureMessage
		{
			get
			{
				return GetResourceString("SceneEnableFeatureMessage");
			}
		}

		public static string ConfigureWebLayerMenu
		{
			get
			{
				return GetResourceString("ConfigureWebLayerMenu");
			}
		}

		public static string ManageWebLayerMessage
		{
			get
			{
				return GetResourceString("ManageWebLayerMessage");
			}
		}

		public static string ManageWebStyleMessage
		{
			get
			{
				return GetResourceString("ManageWebStyleMessage");
			}
		}

		public static string Publish
		{
			get
			{
				return GetResourceString("Publish");
			}
		}

		public static string SharingPaneDefaultMessage
		{
			get
			{
				return GetResourceString("SharingPaneDefaultMessage");
			}
		}

		public static string CancelingProgressMsg
		{
			get
			{
				return GetResourceString("CancelingProgressMsg");
			}
		}

		public static string Job
		{
			get
			{
				return GetResourceString("Job");
			}
		}

		public static string Name
		{
			get
			{
				return GetResourceString("Name");
			}
		}

		public static string NoSharingRecordsMsg
		{
			get
			{
				return GetResourceString("NoSharingRecordsMsg");
			}
		}

		public static string Organization
		{
			get
			{
				return GetResourceString("Organization");
			}
		}

		public static string PendingProgressMsg
		{
			get
			{
				return GetResourceString("PendingProgressMsg");
			}
		}

		public static string Portal
		{
			get
			{
				return GetResourceString("Portal");
			}
		}

		public static string PublishingProgressMsg
		{
			get
			{
				return GetResourceString("PublishingProgressMsg");
			}
		}

		public static string SharingProcesses
		{
			get
			{
				return GetResourceString("SharingProcesses");
			}
		}

		public static string Status
		{
			get
			{
				return GetResourceString("Status");
			}
		}

		public static string Type
		{
			get
			{
				return GetResourceString("Type");
			}
		}

		public static string User
		{
			get
			{
				return GetResourceString("User");
			}
		}

		public static string ExistingContent
		{
			get
			{
				return GetResourceString("ExistingContent");
			}
		}

		public static string NewContent
		{
			get
			{
				return GetResourceString("NewContent");
			}
		}

		public static string Refresh
		{
			get
			{
				return GetResourceString("Refresh");
			}
		}

		public static string RemoveFinishedJobsCaption
		{
			get
			{
				return GetResourceString("RemoveFinishedJobsCaption");
			}
		}

		public static string WSWFLOperationCaption
		{
			get
			{
				return GetResourceString("WSWFLOperationCaption");
			}
		}

		public static string CacheStatusCaption
		{
			get
			{
				return GetResourceString("CacheStatusCaption");
			}
		}

		public static string RemoveJobTooltip
		{
			get
			{
				return GetResourceString("RemoveJobTooltip");
			}
		}

		public static string StatusMessageCaption
		{
			get
			{
				return GetResourceString("StatusMessageCaption");
			}
		}

		public static string JobsButtonTitle
		{
			get
			{
				return GetResourceString("JobsButtonTitle");
			}
		}

		public static string JobsButtonTooltip
		{
			get
			{
				return GetResourceString("JobsButtonTooltip");
			}
		}

		public static string AnalyzerNoErrorWarning
		{
			get
			{
				return GetResourceString("AnalyzerNoErrorWarning");
			}
		}

		public static string CacheStatusMessageCaption
		{
			get
			{
				return GetResourceString("CacheStatusMessageCaption");
			}
		}

		public static string CancelTooltip
		{
			get
			{
				return GetResourceString("CancelTooltip");
			}
		}

		public static string TilingSchemeTooltipHeader
		{
			get
			{
				return GetResourceString("TilingSchemeTooltipHeader");
			}
		}

		public static string EnableEditingAddOnly
		{
			get
			{
				return GetResourceString("EnableEditingAddOnly");
			}
		}

		public static string EnableEditingAll
		{
			get
			{
				return GetResourceString("EnableEditingAll");
			}
		}

		public static string EnableEditingUpdateOnly
		{
			get
			{
				return GetResourceString("EnableEditingUpdateOnly");
			}
		}

		public static string EnableEditingUpdateFeaturesOnly
		{
			get
			{
				return GetResourceString("EnableEditingUpdateFeaturesOnly");
			}
		}

		public static string EnableEditingAddOnlyTooltip
		{
			get
			{
				return GetResourceString("EnableEditingAddOnlyTooltip");
			}
		}

		public static string EnableEditingAllTooltip
		{
			get
			{
				return GetResourceString("EnableEditingAllTooltip");
			}
		}

		public static string EnableEditingUpdateOnlyTooltip
		{
			get
			{
				return GetResourceString("EnableEditingUpdateOnlyTooltip");
			}
		}

		public static string LoadMapOrLayerMetadataOption
		{
			get
			{
				return GetResourceString("LoadMapOrLayerMetadataOption");
			}
		}

		public static string LoadMapOrLayerMetadataTooltip
		{
			get
			{
				return GetResourceString("LoadMapOrLayerMetadataTooltip");
			}
		}

		public static string LoadWebLayerMetadataOption
		{
			get
			{
				return GetResourceString("LoadWebLayerMetadataOption");
			}
		}

		public static string LoadWebLayerMetadataTooltip
		{
			get
			{
				return GetResourceString("LoadWebLayerMetadataTooltip");
			}
		}

		public static string AliasHeader
		{
			get
			{
				return GetResourceString("AliasHeader");
			}
		}

		public static string CacheHeader
		{
			get
			{
				return GetResourceString("CacheHeader");
			}
		}

		public static string ConfigureCachedFieldsTooltip
		{
			get
			{
				return GetResourceString("ConfigureCachedFieldsTooltip");
			}
		}

		public static string ConfigureFeatureServicePropTooltip
		{
			get
			{
				return GetResourceString("ConfigureFeatureServicePropTooltip");
			}
		}

		public static string DataTypeMessage
		{
			get
			{
				return GetResourceString("DataTypeMessage");
			}
		}

		public static string ResetCaption
		{
			get
			{
				return GetResourceString("ResetCaption");
			}
		}

		public static string AttributesCaption
		{
			get
			{
				return GetResourceString("AttributesCaption");
			}
		}

		public static string CacheAttributesInfo
		{
			get
			{
				return GetResourceString("CacheAttributesInfo");
			}
		}

		public static string UseMessage
		{
			get
			{
				return GetResourceString("UseMessage");
			}
		}

		public static string CacheAttributesTooltip
		{
			get
			{
				return GetResourceString("CacheAttributesTooltip");
			}
		}

		public static string CacheAttributesTooltipHeader
		{
			get
			{
				return GetResourceString("CacheAttributesTooltipHeader");
			}
		}

		public static string RefreshCacheAttributeTooltip
		{
			get
			{
				return GetResourceString("RefreshCacheAttributeTooltip");
			}
		}

		public static string ResetCacheAttributeTooltip
		{
			get
			{
				return GetResourceString("ResetCacheAttributeTooltip");
			}
		}

		public static string SpatialReferenceCaption
		{
			get
			{
				return GetResourceString("SpatialReferenceCaption");
			}
		}

		public static string SRSameAsLayerMessage
		{
			get
			{
				return GetResourceString("SRSameAsLayerMessage");
			}
		}

		public static string SRSameAsSceneMessage
		{
			get
			{
				return GetResourceString("SRSameAsSceneMessage");
			}
		}

		public static string SRSameAsSceneTooltip
		{
			get
			{
				return GetResourceString("SRSameAsSceneTooltip");
			}
		}

		public static string ViewModeCaption
		{
			get
			{
				return GetResourceString("ViewModeCaption");
			}
		}

		public static string MapImage
		{
			get
			{
				return GetResourceString("MapImage");
			}
		}

		public static string ReferenceData
		{
			get
			{
				return GetResourceString("ReferenceData");
			}
		}

		public static string ReferenceDataInfo
		{
			get
			{
				return GetResourceString("ReferenceDataInfo");
			}
		}

		public static string Enterprise
		{
			get
			{
				return GetResourceString("Enterprise");
			}
		}

		public static string FeaturesHint
		{
			get
			{
				return GetResourceString("FeaturesHint");
			}
		}

		public static string FeaturesTooltip
		{
			get
			{
				return GetResourceString("FeaturesTooltip");
			}
		}

		public static string MapImageHint
		{
			get
			{
				return GetResourceString("MapImageHint");
			}
		}

		public static string TilesHint
		{
			get
			{
				return GetResourceString("TilesHint");
			}
		}

		public static string AdditionalLayers
		{
			get
			{
				return GetResourceString("AdditionalLayers");
			}
		}

		public static string ConfigLayersTooltip
		{
			get
			{
				return GetResourceString("ConfigLayersTooltip");
			}
		}

		public static string FederatedGISServers
		{
			get
			{
				return GetResourceString("FederatedGISServers");
			}
		}

		public static string ServerAndFolder
		{
			get
			{
				return GetResourceString("ServerAndFolder");
			}
		}

		public static string ServerText
		{
			get
			{
				return GetResourceString("ServerText");
			}
		}

		public static string PortalFolder
		{
			get
			{
				return GetResourceString("PortalFolder");
			}
		}

		public static string KMLLayer
		{
			get
			{
				return GetResourceString("KMLLayer");
			}
		}

		public static string Layers
		{
			get
			{
				return GetResourceString("Layers");
			}
		}

		public static string WMSLayer
		{
			get
			{
				return GetResourceString("WMSLayer");
			}
		}

		public static string IncludedTools
		{
			get
			{
				return GetResourceString("IncludedTools");
			}
		}

		public static string MapImageTypeTooltip
		{
			get
			{
				return GetResourceString("MapImageTypeTooltip");
			}
		}

		public static string Feature
		{
			get
			{
				return GetResourceString("Feature");
			}
		}

		public static string Tiles
		{
			get
			{
				return GetResourceString("Tiles");
			}
		}

		public static string OperationData
		{
			get
			{
				return GetResourceString("OperationData");
			}
		}

		public static string OperationMap
		{
			get
			{
				return GetResourceString("OperationMap");
			}
		}

		public static string OperationQuery
		{
			get
			{
				return GetResourceString("OperationQuery");
			}
		}

		public static string ImageService
		{
			get
			{
				return GetResourceString("ImageService");
			}
		}

		public static string DynamicWorkspaces
		{
			get
			{
				return GetResourceString("DynamicWorkspaces");
			}
		}

		public static string EnableDynamicMapServiceMessage
		{
			get
			{
				return GetResourceString("EnableDynamicMapServiceMessage");
			}
		}

		public static string MapImageDataTooltip
		{
			get
			{
				return GetResourceString("MapImageDataTooltip");
			}
		}

		public static string MapImageMapTooltip
		{
			get
			{
				return GetResourceString("MapImageMapTooltip");
			}
		}

		public static string MapImageQueryTooltip
		{
			get
			{
				return GetResourceString("MapImageQueryTooltip");
			}
		}

		public static string AddProcessingTemplates
		{
			get
			{
				return GetResourceString("AddProcessingTemplates");
			}
		}

		public static string AllowedCompressions
		{
			get
			{
				return GetResourceString("AllowedCompressions");
			}
		}

		public static string AllowedMensurationCaps
		{
			get
			{
				return GetResourceString("AllowedMensurationCaps");
			}
		}

		public static string AllowRenderingRules
		{
			get
			{
				return GetResourceString("AllowRenderingRules");
			}
		}

		public static string CacheControlMaxAge
		{
			get
			{
				return GetResourceString("CacheControlMaxAge");
			}
		}

		public static string ConvertCmToRGB
		{
			get
			{
				return GetResourceString("ConvertCmToRGB");
			}
		}

		public static string DefaultCompression
		{
			get
			{
				return GetResourceString("DefaultCompression");
			}
		}

		public static string DefaultProcessingTemplate
		{
			get
			{
				return GetResourceString("DefaultProcessingTemplate");
			}
		}

		public static string DefaultResampling
		{
			get
			{
				return GetResourceString("DefaultResampling");
			}
		}

		public static string Delete
		{
			get
			{
				return GetResourceString("Delete");
			}
		}

		public static string HasLiveData
		{
			get
			{
				return GetResourceString("HasLiveData");
			}
		}

		public static string JPEGQuality
		{
			get
			{
				return GetResourceString("JPEGQuality");
			}
		}

		public static string LERCTolerance
		{
			get
			{
				return GetResourceString("LERCTolerance");
			}
		}

		public static string MaxImageSizePerRequest
		{
			get
			{
				return GetResourceString("MaxImageSizePerRequest");
			}
		}

		public static string MaxSamplesCount
		{
			get
			{
				return GetResourceString("MaxSamplesCount");
			}
		}

		public static string Mensuration
		{
			get
			{
				return GetResourceString("Mensuration");
			}
		}

		public static string ProcessingTemplates
		{
			get
			{
				return GetResourceString("ProcessingTemplates");
			}
		}

		public static string RasterFunctions
		{
			get
			{
				return GetResourceString("RasterFunctions");
			}
		}

		public static string ReturnJPGPNGAsJPG
		{
			get
			{
				return GetResourceString("ReturnJPGPNGAsJPG");
			}
		}

		public static string Image
		{
			get
			{
				return GetResourceString("Image");
			}
		}

		public static string Seconds
		{
			get
			{
				return GetResourceString("Seconds");
			}
		}

		public static string SelectProcessingTemplates
		{
			get
			{
				return GetResourceString("SelectProcessingTemplates");
			}
		}

		public static string CopyEnterpriseData
		{
			get
			{
				return GetResourceString("CopyEnterpriseData");
			}
		}

		public static string CopyEnterpriseDataInfo
		{
			get
			{
				return GetResourceString("CopyEnterpriseDataInfo");
			}
		}

		public static string Data
		{
			get
			{
				return GetResourceString("Data");
			}
		}

		public static string LayerTypeSupportMapImageInfo
		{
			get
			{
				return GetResourceString("LayerTypeSupportMapImageInfo");
			}
		}

		public static string LayerTypesAGOInfo
		{
			get
			{
				return GetResourceString("LayerTypesAGOInfo");
			}
		}

		public static string LayerTypeOverwriteMapImageInfo
		{
			get
			{
				return GetResourceString("LayerTypeOverwriteMapImageInfo");
			}
		}

		public static string ShareAsWebImageLayerTitle
		{
			get
			{
				return GetResourceString("ShareAsWebImageLayerTitle");
			}
		}

		public static string WCSLayer
		{
			get
			{
				return GetResourceString("WCSLayer");
			}
		}

		public static string WCSLayerInfoMsg
		{
			get
			{
				return GetResourceString("WCSLayerInfoMsg");
			}
		}

		public static string GPPackageViewRemoveResult
		{
			get
			{
				return GetResourceString("GPPackageViewRemoveResult");
			}
		}

		public static string GPAddResultButtonText
		{
			get
			{
				return GetResourceString("GPAddResultButtonText");
			}
		}

		public static string ImageLayerTooltip
		{
			get
			{
				return GetResourceString("ImageLayerTooltip");
			}
		}

		public static string Imagery
		{
			get
			{
				return GetResourceString("Imagery");
			}
		}

		public static string CopyAllData
		{
			get
			{
				return GetResourceString("CopyAllData");
			}
		}

		public static string DataInfo
		{
			get
			{
				return GetResourceString("DataInfo");
			}
		}

		public static string UseRegisteredDataSources
		{
			get
			{
				return GetResourceString("UseRegisteredDataSources");
			}
		}

		public static string BuildCacheLocally
		{
			get
			{
				return GetResourceString("BuildCacheLocally");
			}
		}

		public static string BrowseTempLocationTooltip
		{
			get
			{
				return GetResourceString("BrowseTempLocationTooltip");
			}
		}

		public static string TilingFormat
		{
			get
			{
				return GetResourceString("TilingFormat");
			}
		}

		public static string TilingFormatInfo
		{
			get
			{
				return GetResourceString("TilingFormatInfo");
			}
		}

		public static string IndexPolygon
		{
			get
			{
				return GetResourceString("IndexPolygon");
			}
		}

		public static string IndexPolygonInfo
		{
			get
			{
				return GetResourceString("IndexPolygonInfo");
			}
		}

		public static string CacheLocallyInfo
		{
			get
			{
				return GetResourceString("CacheLocallyInfo");
			}
		}

		public static string CacheLocationTooltip
		{
			get
			{
				return GetResourceString("CacheLocationTooltip");
			}
		}

		public static string PointCloud
		{
			get
			{
				return GetResourceString("PointCloud");
			}
		}

		public static string TempCacheLocationLabel
		{
			get
			{
				return GetResourceString("TempCacheLocationLabel");
			}
		}

		public static string TempLocalCacheLocationLabel
		{
			get
			{
				return GetResourceString("TempLocalCacheLocationLabel");
			}
		}

		public static string GlobalWebSceneNoBasemp
		{
			get
			{
				return GetResourceString("GlobalWebSceneNoBasemp");
			}
		}
 
      /// <summary>
      /// Although these members are indented differently from those above, they are still inside
      /// SharingPaneViewRes. The class closes only at the final braces, and the getters work
      /// exactly as the earlier ones do.
      /// </summary>
      public static string StartGPServiceLabel
    {
      get
      {
        return GetResourceString("StartGPServiceLabel");
      }
    }
    
    public static string ShareWebToolAdvancedSettingsLabel
    {
      get
      {
        return GetResourceString("ShareWebToolAdvancedSettingsLabel");
      }
    }
    
    public static string AsyncLabel
    {
      get
      {
        return GetResourceString("AsyncLabel");
      }
    }
    
    public static string ExecutionMode
    {
      get
      {
        return GetResourceString("ExecutionMode");
      }
    }
    
    public static string ExecutionModeLabel
    {
      get
      {
        return GetResourceString("ExecutionModeLabel");
      }
    }
    
    public static string IncludeOutputMapLayerLabel
    {
      get
      {
        return GetResourceString("IncludeOutputMapLayerLabel");
      }
    }
    
    public static string MaximumReturnRecordsLabel
    {
      get
      {
        return GetResourceString("MaximumReturnRecordsLabel");
      }
    }
    
    public static string MessageLevelsLabel
    {
      get
      {
        return GetResourceString("MessageLevelsLabel");
      }
    }
    
    public static string Parameters
    {
      get
      {
        return GetResourceString("Parameters");
      }
    }
    
    public static string SyncLabel
    {
      get
      {
        return GetResourceString("SyncLabel");
      }
    }
    
    public static string Upload
    {
      get
      {
        return GetResourceString("Upload");
      }
    }
    
    public static string WPS
    {
      get
      {
        return GetResourceString("WPS");
      }
    }
    
    public static string Elevation
    {
      get
      {
        return GetResourceString("Elevation");
      }
    }
    public static string ElevationLayerTooltip
    {
      get
      {
        return GetResourceString("ElevationLayerTooltip");
      }
    }
    public static string LERCToleranceInfo
    {
      get
      {
        return GetResourceString("LERCToleranceInfo");
      }
    }
    public static string LERCToleranceTooltip
    {
      get
      {
        return GetResourceString("LERCToleranceTooltip");
      }
    }
    public static string GPSharingConstant
    {
      get
      {
        return GetResourceString("GPSharingConstant");
      }
    }
    public static string GPSharingInputMode
    {
      get
      {
        return GetResourceString("GPSharingInputMode");
      }
    }
    public static string GPSharingOptional
    {
      get
      {
        return GetResourceString("GPSharingOptional");
      }
    }
    public static string GPSharingRequired
    {
      get
      {
        return GetResourceString("GPSharingRequired");
      }
    }
    public static string GPSharingSchema
    {
      get
      {
        return GetResourceString("GPSharingSchema");
      }
    }
    public static string GPSharingType
    {
      get
      {
        return GetResourceString("GPSharingType");
      }
    }
    public static string GPSharingIncludeFeatures
    {
      get
      {
        return GetResourceString("GPSharingIncludeFeatures");
      }
    }
    public static string ImageServiceCachingLevelCellSize
    {
      get
      {
        return GetResourceString("ImageServiceCachingLevelCellSize");
      }
    }
    public static string MaxSourceCellSize
    {
      get
      {
        return GetResourceString("MaxSourceCellSize");
      }
    }
    public static string ExportTilesAllowed
    {
      get
      {
        return GetResourceString("ExportTilesAllowed");
      }
    }
    public static string Indexed
    {
      get
      {
        return GetResourceString("Indexed");
      }
    }
    public static string Flat
    {
      get
      {
        return GetResourceString("Flat");
      }
    }
    public static string LimitExportTo
    {
      get
      {
        return GetResourceString("LimitExportTo");
      }
    }
    public static string TilesLowercase
    {
      get
      {
        return GetResourceString("TilesLowercase");
      }
    }
    public static string MaxSourceCellSizeDescription
    {
      get
      {
        return GetResourceString("MaxSourceCellSizeDescription");
      }
    }
    public static string MaxSourceCellSizeTooltip
    {
      get
      {
        return GetResourceString("MaxSourceCellSizeTooltip");
      }
    }
    public static string ImageServiceTilesTooltip
    {
      get
      {
        return GetResourceString("ImageServiceTilesTooltip");
      }
    }
    public static string Close
    {
      get
      {
        return GetResourceString("Close");
      }
    }
    public static string Cancel
    {
      get
      {
        return GetResourceString("Cancel");
      }
    }
    public static string MaxRecordCount
    {
      get
      {
        return GetResourceString("MaxRecordCount");
      }
    }
    public static string ConfigureParametersTooltip
    {
      get
      {
        return GetResourceString("ConfigureParametersTooltip");
      }
    }
    public static string AdjustedDayLightSavingInfo
    {
      get
      {
        return GetResourceString("AdjustedDayLightSavingInfo");
      }
    }
    public static string AdjustedDayLightSavingInfoTitle
    {
      get
      {
        return GetResourceString("AdjustedDayLightSavingInfoTitle");
      }
    }
    public static string AdjustedDaylightSavings
    {
      get
      {
        return GetResourceString("AdjustedDaylightSavings");
      }
    }
    public static string Advanced
    {
      get
      {
        return GetResourceString("Advanced");
      }
    }
    public static string DisableIdentifyRelates
    {
      get
      {
        return GetResourceString("DisableIdentifyRelates");
      }
    }
    public static string EnableSchemaLocking
    {
      get
      {
        return GetResourceString("EnableSchemaLocking");
      }
    }
    public static string MaxDomainCodeCount
    {
      get
      {
        return GetResourceString("MaxDomainCodeCount");
      }
    }
    public static string MaxImageHeight
    {
      get
      {
        return GetResourceString("MaxImageHeight");
      }
    }
    public static string MaxImageWidth
    {
      get
      {
        return GetResourceString("MaxImageWidth");
      }
    }
    public static string MaxRecordCountInfo
    {
      get
      {
        return GetResourceString("MaxRecordCountInfo");
      }
    }
    public static string MaxRecordCountInfoTitle
    {
      get
      {
        return GetResourceString("MaxRecordCountInfoTitle");
      }
    }
    public static string MaxRecordCountToolTip
    {
      get
      {
        return GetResourceString("MaxRecordCountToolTip");
      }
    }
    public static string MaxSampleSize
    {
      get
      {
        return GetResourceString("MaxSampleSize");
      }
    }
    public static string TimeZone
    {
      get
      {
        return GetResourceString("TimeZone");
      }
    }
    public static string TimeZoneOptional
    {
      get
      {
        return GetResourceString("TimeZoneOptional");
      }
    }
    public static string TimeZoneInfo
    {
      get
      {
        return GetResourceString("TimeZoneInfo");
      }
    }
    public static string DateFields
    {
      get
      {
        return GetResourceString("DateFields");
      }
    }
    public static string CachedMapImage
    {
      get
      {
        return GetResourceString("CachedMapImage");
      }
    }

    public static string DrawingMapImageMessage
    {
      get
      {
        return GetResourceString("DrawingMapImageMessage");
      }
    }
    public static string CacheDirectory
    {
      get
      {
        return GetResourceString("CacheDirectory");
      }
    }
    public static string DynamicMapImage
    {
      get
      {
        return GetResourceString("DynamicMapImage");
      }
    }
    public static string DrawDynamicallyTooltip
    {
      get
      {
        return GetResourceString("DrawDynamicallyTooltip");
      }
    }
    public static string DrawFromCacheTooltip
    {
      get
      {
        return GetResourceString("DrawFromCacheTooltip");
      }
    }
    public static string AllowGeometryUpdates
    {
      get
      {
        return GetResourceString("AllowGeometryUpdates");
      }
    }
    public static string AllowGeometryUpdateWithoutMValue
    {
      get
      {
        return GetResourceString("AllowGeometryUpdateWithoutMValue");
      }
    }
    public static string AllowUpdateOfTrueCurves
    {
      get
      {
        return GetResourceString("AllowUpdateOfTrueCurves");
      }
    }
    public static string ApplyDefaultZValue
    {
      get
      {
        return GetResourceString("ApplyDefaultZValue");
      }
    }
    public static string CreateAVersionForEach
    {
      get
      {
        return GetResourceString("CreateAVersionForEach");
      }
    }
    public static string CreateVersionInfo
    {
      get
      {
        return GetResourceString("CreateVersionInfo");
      }
    }
    public static string DefaultZValue
    {
      get
      {
        return GetResourceString("DefaultZValue");
      }
    }
    public static string DownloadedMap
    {
      get
      {
        return GetResourceString("DownloadedMap");
      }
    }
    public static string OnlyAllowTrueCurveUpdatesByTrueCurveClients
    {
      get
      {
        return GetResourceString("OnlyAllowTrueCurveUpdatesByTrueCurveClients");
      }
    }
    public static string GS_BatchGeocodingLabel
    {
      get
      {
        return GetResourceString("GS_BatchGeocodingLabel");
      }
    }
    public static string GS_CancelCaption
    {
      get
      {
        return GetResourceString("GS_CancelCaption");
      }
    }
    public static string GS_CapabilitiesCaption
    {
      get
      {
        return GetResourceString("GS_CapabilitiesCaption");
      }
    }
    public static string GS_ClusterCaption
    {
      get
      {
        return GetResourceString("GS_ClusterCaption");
      }
    }
    public static string GS_ClusterLabel
    {
      get
      {
        return GetResourceString("GS_ClusterLabel");
      }
    }
    public static string GS_DisplayNameDefault
    {
      get
      {
        return GetResourceString("GS_DisplayNameDefault");
      }
    }
    public static string GS_ExistingFolderCaption
    {
      get
      {
        return GetResourceString("GS_ExistingFolderCaption");
      }
    }
    public static string GS_Folder
    {
      get
      {
        return GetResourceString("GS_Folder");
      }
    }
    public static string GS_GeocodeMessage
    {
      get
      {
        return GetResourceString("GS_GeocodeMessage");
      }
    }
    public static string GS_GeocodeTooltip
    {
      get
      {
        return GetResourceString("GS_GeocodeTooltip");
      }
    }
    public static string GS_HighIsolation
    {
      get
      {
        return GetResourceString("GS_HighIsolation");
      }
    }
    public static string GS_HourLabel
    {
      get
      {
        return GetResourceString("GS_HourLabel");
      }
    }
    public static string GS_IdleTimeoutCaption
    {
      get
      {
        return GetResourceString("GS_IdleTimeoutCaption");
      }
    }
    public static string GS_InstancesPerContainerCaption
    {
      get
      {
        return GetResourceString("GS_InstancesPerContainerCaption");
      }
    }
    public static string GS_InteractiveFindLabel
    {
      get
      {
        return GetResourceString("GS_InteractiveFindLabel");
      }
    }
    public static string GS_IsolationTypeCaption
    {
      get
      {
        return GetResourceString("GS_IsolationTypeCaption");
      }
    }
    public static string GS_IsolationTypeNote
    {
      get
      {
        return GetResourceString("GS_IsolationTypeNote");
      }
    }
    public static string GS_LowIsolation
    {
      get
      {
        return GetResourceString("GS_LowIsolation");
      }
    }
    public static string GS_ManageURLMessage
    {
      get
      {
        return GetResourceString("GS_ManageURLMessage");
      }
    }
    public static string GS_MaxBatchSizeCaption
    {
      get
      {
        return GetResourceString("GS_MaxBatchSizeCaption");
      }
    }
    public static string GS_MaxCandidatesCaption
    {
      get
      {
        return GetResourceString("GS_MaxCandidatesCaption");
      }
    }
    public static string GS_MaxInstancesCaption
    {
      get
      {
        return GetResourceString("GS_MaxInstancesCaption");
      }
    }
    public static string GS_MinInstancesCaption
    {
      get
      {
        return GetResourceString("GS_MinInstancesCaption");
      }
    }
    public static string GS_NewFolderCaption
    {
      get
      {
        return GetResourceString("GS_NewFolderCaption");
      }
    }
    public static string GS_OKCaption
    {
      get
      {
        return GetResourceString("GS_OKCaption");
      }
    }
    public static string GS_PaneSubtitle
    {
      get
      {
        return GetResourceString("GS_PaneSubtitle");
      }
    }
    public static string GS_PaneTitle
    {
      get
      {
        return GetResourceString("GS_PaneTitle");
      }
    }
    public static string GS_PortalMessage
    {
      get
      {
        return GetResourceString("GS_PortalMessage");
      }
    }
    public static string GS_RecycleIntervalCaption
    {
      get
      {
        return GetResourceString("GS_RecycleIntervalCaption");
      }
    }
    public static string GS_RecycleIntervalNote
    {
      get
      {
        return GetResourceString("GS_RecycleIntervalNote");
      }
    }
    public static string GS_RestUrlCaption
    {
      get
      {
        return GetResourceString("GS_RestUrlCaption");
      }
    }
    public static string GS_ReverseGeocodeMessage
    {
      get
      {
        return GetResourceString("GS_ReverseGeocodeMessage");
      }
    }
    public static string GS_ReverseGeocodeTooltip
    {
      get
      {
        return GetResourceString("GS_ReverseGeocodeTooltip");
      }
    }
    public static string GS_RootFolder
    {
      get
      {
        return GetResourceString("GS_RootFolder");
      }
    }
    public static string GS_SecondLabel
    {
      get
      {
        return GetResourceString("GS_SecondLabel");
      }
    }
    public static string GS_SelectLocatorDlgTitle
    {
      get
      {
        return GetResourceString("GS_SelectLocatorDlgTitle");
      }
    }
    public static string GS_ServiceNameIsInUseMessage
    {
      get
      {
        return GetResourceString("GS_ServiceNameIsInUseMessage");
      }
    }
    public static string GS_ShareTooltip
    {
      get
      {
        return GetResourceString("GS_ShareTooltip");
      }
    }
    public static string GS_SignInMessage
    {
      get
      {
        return GetResourceString("GS_SignInMessage");
      }
    }
    public static string GS_SoapUrlCaption
    {
      get
      {
        return GetResourceString("GS_SoapUrlCaption");
      }
    }
    public static string GS_StartingAtLabel
    {
      get
      {
        return GetResourceString("GS_StartingAtLabel");
      }
    }
    public static string GS_StartServiceCaption
    {
      get
      {
        return GetResourceString("GS_StartServiceCaption");
      }
    }
    public static string GS_SuccessMessage
    {
      get
      {
        return GetResourceString("GS_SuccessMessage");
      }
    }
    public static string GS_SuggestedBatchSizeCaption
    {
      get
      {
        return GetResourceString("GS_SuggestedBatchSizeCaption");
      }
    }
    public static string GS_SuggestMessage
    {
      get
      {
        return GetResourceString("GS_SuggestMessage");
      }
    }
    public static string GS_SuggestTooltip
    {
      get
      {
        return GetResourceString("GS_SuggestTooltip");
      }
    }
    public static string GS_UsageTimeoutCaption
    {
      get
      {
        return GetResourceString("GS_UsageTimeoutCaption");
      }
    }
    public static string GS_UserRoleMessage
    {
      get
      {
        return GetResourceString("GS_UserRoleMessage");
      }
    }
    public static string GS_WaitTimeoutCaption
    {
      get
      {
        return GetResourceString("GS_WaitTimeoutCaption");
      }
    }
    public static string AllowGeometryUpdatesToolTip
    {
      get
      {
        return GetResourceString("AllowGeometryUpdatesToolTip");
      }
    }
    public static string AllowUpdateOfTrueCurvesToolTip
    {
      get
      {
        return GetResourceString("AllowUpdateOfTrueCurvesToolTip");
      }
    }
    public static string OnlyAllowTrueCurveUpdatesByTrueCurveClientsToolTip
    {
      get
      {
        return GetResourceString("OnlyAllowTrueCurveUpdatesByTrueCurveClientsToolTip");
      }
    }
    public static string ApplyDefaultZValueToolTip
    {
      get
      {
        return GetResourceString("ApplyDefaultZValueToolTip");
      }
    }
    public static string AllowGeometryUpdateWithoutMValueToolTip
    {
      get
      {
        return GetResourceString("AllowGeometryUpdateWithoutMValueToolTip");
      }
    }
    public static string DownloadedMapToolTip
    {
      get
      {
        return GetResourceString("DownloadedMapToolTip");
      }
    }
    public static string UserToolTip
    {
      get
      {
        return GetResourceString("UserToolTip");
      }
    }
    public static string SelectConfiguration
    {
      get
      {
        return GetResourceString("SelectConfiguration");
      }
    }
    public static string Customize
    {
      get
      {
        return GetResourceString("Customize");
      }
    }
    public static string Combine
    {
      get
      {
        return GetResourceString("Combine");
      }
    }
    public static string Split
    {
      get
      {
        return GetResourceString("Split");
      }
    }
    public static string VectorTiles
    {
      get
      {
        return GetResourceString("VectorTiles");
      }
    }
    public static string SelectConfigurationInfo
    {
      get
      {
        return GetResourceString("SelectConfigurationInfo");
      }
    }
    public static string ConfigurationCBXDisableTooltip
    {
      get
      {
        return GetResourceString("ConfigurationCBXDisableTooltip");
      }
    }
    public static string ConfigWebLayerDisableTooltip
    {
      get
      {
        return GetResourceString("ConfigWebLayerDisableTooltip");
      }
    }
    public static string CombineWebLayerDisableTooltip
    {
      get
      {
        return GetResourceString("CombineWebLayerDisableTooltip");
      }
    }
    public static string CombineWebLayerTooltip
    {
      get
      {
        return GetResourceString("CombineWebLayerTooltip");
      }
    }
    public static string SplitWebLayerDisableTooltip
    {
      get
      {
        return GetResourceString("SplitWebLayerDisableTooltip");
      }
    }
    public static string SplitWebLayerTooltip
    {
      get
      {
        return GetResourceString("SplitWebLayerTooltip");
      }
    }
    public static string GPConstantLabel
    {
      get
      {
        return GetResourceString("GPConstantLabel");
      }
    }
    public static string AllowExportTileTooltip
    {
      get
      {
        return GetResourceString("AllowExportTileTooltip");
      }
    }
    public static string LimitExportTooltip
    {
      get
      {
        return GetResourceString("LimitExportTooltip");
      }
    }
    public static string CacheDirectoryTooltip
    {
      get
      {
        return GetResourceString("CacheDirectoryTooltip");
      }
    }
    public static string CacheDirectoryDisabledTooltip
    {
      get
      {
        return GetResourceString("CacheDirectoryDisabledTooltip");
      }
    }
    public static string BuildTilesTooltip
    {
      get
      {
        return GetResourceString("BuildTilesTooltip");
      }
    }
    public static string GPConstantValueLabel
    {
      get
      {
        return GetResourceString("GPConstantValueLabel");
      }
    }
    public static string GPDefaultValueLabel
    {
      get
      {
        return GetResourceString("GPDefaultValueLabel");
      }
    }
    public static string GPGeometryTypeLabel
    {
      get
      {
        return GetResourceString("GPGeometryTypeLabel");
      }
    }
    public static string GPRemoveLabel
    {
      get
      {
        return GetResourceString("GPRemoveLabel");
      }
    }
    public static string GPChoiceList
    {
      get
      {
        return GetResourceString("GPChoiceList");
      }
    }
    public static string GPConstantValue
    {
      get
      {
        return GetResourceString("GPConstantValue");
      }
    }
    public static string GPUserDefinedValue
    {
      get
      {
        return GetResourceString("GPUserDefinedValue");
      }
    }
    public static string AllowExportTilesDisableTooltip
    {
      get
      {
        return GetResourceString("AllowExportTilesDisableTooltip");
      }
    }
    public static string GPOnlyUseDefaultLayers
    {
      get
      {
        return GetResourceString("GPOnlyUseDefaultLayers");
      }
    }
    public static string GPChoiceListLayers
    {
      get
      {
        return GetResourceString("GPChoiceListLayers");
      }
    }
    public static string GPChoiceListValue
    {
      get
      {
        return GetResourceString("GPChoiceListValue");
      }
    }
    public static string GS_LocatorNameTooltip
    {
      get
      {
        return GetResourceString("GS_LocatorNameTooltip");
      }
    }
    public static string GS_locator_text
    {
      get
      {
        return GetResourceString("GS_locator_text");
      }
    }
    public static string GS_MaxBatchSizeTooltip
    {
      get
      {
        return GetResourceString("GS_MaxBatchSizeTooltip");
      }
    }
    public static string GS_SuggestedBatchSizeToolTip
    {
      get
      {
        return GetResourceString("GS_SuggestedBatchSizeToolTip");
      }
    }
    public static string GS_MinInstancesToolTip
    {
      get
      {
        return GetResourceString("GS_MinInstancesToolTip");
      }
    }
    public static string GS_MaxInstancesToolTip
    {
      get
      {
        return GetResourceString("GS_MaxInstancesToolTip");
      }
    }
    public static string GS_UsageTimeoutToolTip
    {
      get
      {
        return GetResourceString("GS_UsageTimeoutToolTip");
      }
    }
    public static string GS_WaitTimeoutToolTip
    {
      get
      {
        return GetResourceString("GS_WaitTimeoutToolTip");
      }
    }
    public static string GS_IdleTimeoutToolTip
    {
      get
      {
        return GetResourceString("GS_IdleTimeoutToolTip");
      }
    }
    public static string GS_InstancesPerContainerToolTip
    {
      get
      {
        return GetResourceString("GS_InstancesPerContainerToolTip");
      }
    }
    public static string GS_RecycleIntervalToolTip
    {
      get
      {
        return GetResourceString("GS_RecycleIntervalToolTip");
      }
    }
    public static string TilingFormatText
    {
      get
      {
        return GetResourceString("TilingFormatText");
      }
    }
    public static string IndexPolygons
    {
      get
      {
        return GetResourceString("IndexPolygons");
      }
    }
    public static string SplitUnsupportLayerDisableTooltip
    {
      get
      {
        return GetResourceString("SplitUnsupportLayerDisableTooltip");
      }
    }
    public static string DataStores
    {
      get
      {
        return GetResourceString("DataStores");
      }
    }
    public static string DataStoresInfo
    {
      get
      {
        return GetResourceString("DataStoresInfo");
      }
    }
    public static string ValidateText
    {
      get
      {
        return GetResourceString("ValidateText");
      }
    }
    public static string Validating
    {
      get
      {
        return GetResourceString("Validating");
      }
    }
    public static string DataStoreTypeDatabase
    {
      get
      {
        return GetResourceString("DataStoreTypeDatabase");
      }
    }
    public static string DataStoreTypeFolder
    {
      get
      {
        return GetResourceString("DataStoreTypeFolder");
      }
    }
    public static string DataStore_Create
    {
      get
      {
        return GetResourceString("DataStore_Create");
      }
    }
    public static string RegisterDatabase
    {
      get
      {
        return GetResourceString("RegisterDatabase");
      }
    }
    public static string RegisterDatabaseFederatedServer
    {
      get
      {
        return GetResourceString("RegisterDatabaseFederatedServer");
      }
    }
    public static string PublisherDatabaseConnection
    {
      get
      {
        return GetResourceString("PublisherDatabaseConnection");
      }
    }
    public static string RegisterDatabase_Import
    {
      get
      {
        return GetResourceString("RegisterDatabase_Import");
      }
    }
    public static string ServerDatabaseConnection
    {
      get
      {
        return GetResourceString("ServerDatabaseConnection");
      }
    }
    public static string SamePublisherDatabaseConnection
    {
      get
      {
        return GetResourceString("SamePublisherDatabaseConnection");
      }
    }
    public static string RegisterFolder
    {
      get
      {
        return GetResourceString("RegisterFolder");
      }
    }
    public static string EditRegisterFolder
    {
      get
      {
        return GetResourceString("EditRegisterFolder");
      }
    }
    public static string RegisterFolderFederatedServer
    {
      get
      {
        return GetResourceString("RegisterFolderFederatedServer");
      }
    }
    public static string EditRegisteredFolderFederatedServer
    {
      get
      {
        return GetResourceString("EditRegisteredFolderFederatedServer");
      }
    }
    public static string PublisherFolderPath
    {
      get
      {
        return GetResourceString("PublisherFolderPath");
      }
    }
    public static string PublisherFolderPathOn
    {
      get
      {
        return GetResourceString("PublisherFolderPathOn");
      }
    }
    public static string ServerFolderPath
    {
      get
      {
        return GetResourceString("ServerFolderPath");
      }
    }
    public static string SamePublisherFolderPath
    {
      get
      {
        return GetResourceString("SamePublisherFolderPath");
      }
    }
    public static string InvalidFolderPathMessage
    {
      get
      {
        return GetResourceString("InvalidFolderPathMessage");
      }
    }
    public static string InvalidPublisherFolderPathMessage
    {
      get
      {
        return GetResourceString("InvalidPublisherFolderPathMessage");
      }
    }
    public static string AboutRegisteringData
    {
      get
      {
        return GetResourceString("AboutRegisteringData");
      }
    }

    public static string Datastore_Edit
    {
      get
      {
        return GetResourceString("Datastore_Edit");
      }
    }

    public static string EditRegisteredDatabase
    {
      get
      {
        return GetResourceString("EditRegisteredDatabase");
      }
    }

    public static string EditRegisteredDatabaseFederatedServer
    {
      get
      {
        return GetResourceString("EditRegisteredDatabaseFederatedServer");
      }
    }
    public static string ValidateDatastoreTooltip
    {
      get
      {
        return GetResourceString("ValidateDatastoreTooltip");
      }
    }
    public static string RefreshDatastoreTooltip
    {
      get
      {
        return GetResourceString("RefreshDatastoreTooltip");
      }
    }
    public static string OpenManageRegisteredDataStoresPane
    {
      get
      {
        return GetResourceString("OpenManageRegisteredDataStoresPane");
      }
    }
    public static string SelectDataStoreDisabledTooltip
    {
      get
      {
        return GetResourceString("SelectDataStoreDisabledTooltip");
      }
    }
    public static string CacheAttributesDisableInfo
    {
      get
      {
        return GetResourceString("CacheAttributesDisableInfo");
      }
    }
    public static string CacheOnServer
    {
      get
      {
        return GetResourceString("CacheOnServer");
      }
    }
    public static string CacheSceneLocallyTooltip
    {
      get
      {
        return GetResourceString("CacheSceneLocallyTooltip");
      }
    }
    public static string CacheSceneOnServerTooltip
    {
      get
      {
        return GetResourceString("CacheSceneOnServerTooltip");
      }
    }
    public static string SceneCacheOnServerInfo
    {
      get
      {
        return GetResourceString("SceneCacheOnServerInfo");
      }
    }
    public static string SceneCacheOptionInfoHeader
    {
      get
      {
        return GetResourceString("SceneCacheOptionInfoHeader");
      }
    }
    public static string SceneCacheOnClientInfo
    {
      get
      {
        return GetResourceString("SceneCacheOnClientInfo");
      }
    }
    public static string CacheOnServerDisableTooltip
    {
      get
      {
        return GetResourceString("CacheOnServerDisableTooltip");
      }
    }
    public static string UpdateToYourComputerHostname
    {
      get
      {
        return GetResourceString("UpdateToYourComputerHostname");
      }
    }
    public static string InvalidSdePathMessage
    {
      get
      {
        return GetResourceString("InvalidSdePathMessage");
      }
    }
    public static string PointCloudParameters
    {
      get
      {
        return GetResourceString("PointCloudParameters");
      }
    }
    public static string PointSize
    {
      get
      {
        return GetResourceString("PointSize");
      }
    }
    public static string XYMaxError
    {
      get
      {
        return GetResourceString("XYMaxError");
      }
    }
    public static string ZMaxError
    {
      get
      {
        return GetResourceString("ZMaxError");
      }
    }
    public static string Pooling
    {
      get
      {
        return GetResourceString("Pooling");
      }
    }
    public static string Processes
    {
      get
      {
        return GetResourceString("Processes");
      }
    }
    public static string PointSizeInfo
    {
      get
      {
        return GetResourceString("PointSizeInfo");
      }
    }
    public static string XYMaxErrorInfo
    {
      get
      {
        return GetResourceString("XYMaxErrorInfo");
      }
    }
    public static string ZMaxErrorInfo
    {
      get
      {
        return GetResourceString("ZMaxErrorInfo");
      }
    }
    public static string LinearReferencing
    {
      get
      {
        return GetResourceString("LinearReferencing");
      }
    }
    public static string VersionManagement
    {
      get
      {
        return GetResourceString("VersionManagement");
      }
    }
    public static string EnableAnonymousUse
    {
      get
      {
        return GetResourceString("EnableAnonymousUse");
      }
    }
    public static string Clip
    {
      get
      {
        return GetResourceString("Clip");
      }
    }
    public static string ClipTooltip
    {
      get
      {
        return GetResourceString("ClipTooltip");
      }
    }
    public static string CurrentDisplayExtent
    {
      get
      {
        return GetResourceString("CurrentDisplayExtent");
      }
    }
    public static string CurrentDisplayExtentTooltip
    {
      get
      {
        return GetResourceString("CurrentDisplayExtentTooltip");
      }
    }
    public static string AreaOfInterest
    {
      get
      {
        return GetResourceString("AreaOfInterest");
      }
    }
    public static string AreaOfInterestTooltip
    {
      get
      {
        return GetResourceString("AreaOfInterestTooltip");
      }
    }
    public static string EnableAnonymousUseTooltip
    {
      get
      {
        return GetResourceString("EnableAnonymousUseTooltip");
      }
    }
    /// <summary>
    /// In this brace style, the closing brace at column zero ends the property, not the class. The
    /// members that follow are still static properties of SharingPaneViewRes.
    /// </summary>
    public static string DisableAnonymousUseTooltip {
      get {
          return GetResourceString("DisableAnonymousUseTooltip");
      }
}
    public static string Validation {
      get {
          return GetResourceString("Validation");
      }
}
    public static string DataInfo_Scene {
      get {
          return GetResourceString("DataInfo_Scene");
      }
}
    public static string ElevationSource {
      get {
          return GetResourceString("ElevationSource");
      }
}
    public static string ImageServiceLayerTypesAGOInfo {
      get {
          return GetResourceString("ImageServiceLayerTypesAGOInfo");
      }
}
    public static string InvalidAreaofInterestPathMessage {
      get {
          return GetResourceString("InvalidAreaofInterestPathMessage");
      }
}
    public static string InvalidLocatorPathMessage {
      get {
          return GetResourceString("InvalidLocatorPathMessage");
      }
}
    /// <summary>
    /// The key is spelled exactly as shown. Correcting the spelling here without renaming the
    /// resource entry would make the lookup return null.
    /// </summary>
    public static string Contraints {
      get {
          return GetResourceString("Contraints");
      }
}
    public static string General {
      get {
          return GetResourceString("General");
      }
}
    public static string NALayer {
      get {
          return GetResourceString("NALayer");
      }
}
    public static string InputLayers {
      get {
          return GetResourceString("InputLayers");
      }
}
    public static string KeepExistingMapCache {
      get {
          return GetResourceString("KeepExistingMapCache");
      }
}
    public static string KeepExistingMapCacheInfo {
      get {
          return GetResourceString("KeepExistingMapCacheInfo");
      }
}
    public static string DataReviewer {
      get {
          return GetResourceString("DataReviewer");
      }
}
    public static string CacheOnAGO {
      get {
          return GetResourceString("CacheOnAGO");
      }
}
    public static string SceneCacheOnAGOInfo {
      get {
          return GetResourceString("SceneCacheOnAGOInfo");
      }
}
    public static string BuildTiles {
      get {
          return GetResourceString("BuildTiles");
      }
}
    public static string VisibleRange {
      get {
          return GetResourceString("VisibleRange");
      }
}
    public static string BuildTilesDescription {
      get {
          return GetResourceString("BuildTilesDescription");
      }
}
    public static string Scale {
      get {
          return GetResourceString("Scale");
      }
}
    public static string TilesCreated {
      get {
          return GetResourceString("TilesCreated");
      }
}
    public static string TotalTiles {
      get {
          return GetResourceString("TotalTiles");
      }
}
    public static string Total {
      get {
          return GetResourceString("Total");
      }
}
    public static string NotAvailable {
      get {
          return GetResourceString("NotAvailable");
      }
}
    public static string PercentageComplete {
      get {
          return GetResourceString("PercentageComplete");
      }
}
    public static string StorageMB {
      get {
          return GetResourceString("StorageMB");
      }
}
    public static string TilesToCreate {
      get {
          return GetResourceString("TilesToCreate");
      }
}
    public static string EstimatedStorage {
      get {
          return GetResourceString("EstimatedStorage");
      }
}
    public static string BracketClose {
      get {
          return GetResourceString("BracketClose");
      }
}
    public static string FailedToRetrieveCachingStatus {
      get {
          return GetResourceString("FailedToRetrieveCachingStatus");
      }
}
    public static string BuildTilesTitle {
      get {
          return GetResourceString("BuildTilesTitle");
      }
}
    public static string ReadOnlyFSDisableTooltip {
      get {
          return GetResourceString("ReadOnlyFSDisableTooltip");
      }
}
    public static string NoCapabilitiesDefined {
      get {
          return GetResourceString("NoCapabilitiesDefined");
      }
}
    public static string NoPropertiesDefined {
      get {
          return GetResourceString("NoPropertiesDefined");
      }
}
    public static string ElevationServiceCacheLocallyInfo {
      get {
          return GetResourceString("ElevationServiceCacheLocallyInfo");
      }
}
    public static string ServerFolderTooltip {
      get {
          return GetResourceString("ServerFolderTooltip");
      }
}
    public static string FolderComboxWatermarkText {
      get {
          return GetResourceString("FolderComboxWatermarkText");
      }
}
    public static string CopyHyperlink {
      get {
          return GetResourceString("CopyHyperlink");
      }
}
    public static string IncludeHistoryItems {
      get {
          return GetResourceString("IncludeHistoryItems");
      }
}
    public static string IncludeToolboxs {
      get {
          return GetResourceString("IncludeToolboxs");
      }
}
    public static string ViewLogMessage {
      get {
          return GetResourceString("ViewLogMessage");
      }
}
    public static string IncludeHistoryItemsTooltip {
      get {
          return GetResourceString("IncludeHistoryItemsTooltip");
      }
}
    public static string IncludeToolboxsTooltip {
      get {
          return GetResourceString("IncludeToolboxsTooltip");
      }
}
    public static string CreateNewFolder {
      get {
          return GetResourceString("CreateNewFolder");
      }
}
    public static string WFSLayer {
      get {
          return GetResourceString("WFSLayer");
      }
}
    public static string EnableMaxNumberFeatures {
      get {
          return GetResourceString("EnableMaxNumberFeatures");
      }
}
    public static string EnableTransactions {
      get {
          return GetResourceString("EnableTransactions");
      }
}
    public static string EnterServiceProperties {
      get {
          return GetResourceString("EnterServiceProperties");
      }
}
    public static string MaximumFeatureMsg {
      get {
          return GetResourceString("MaximumFeatureMsg");
      }
}
    public static string PropertyText {
      get {
          return GetResourceString("PropertyText");
      }
}
    public static string QueryFilePathText {
      get {
          return GetResourceString("QueryFilePathText");
      }
}
    public static string SwapAxisOrder {
      get {
          return GetResourceString("SwapAxisOrder");
      }
}
    public static string UseExternalCapaFiles {
      get {
          return GetResourceString("UseExternalCapaFiles");
      }
}
    public static string ValueText {
      get {
          return GetResourceString("ValueText");
      }
}
    public static string WFS100 {
      get {
          return GetResourceString("WFS100");
      }
}
    public static string WFS110 {
      get {
          return GetResourceString("WFS110");
      }
}
    public static string WFS200 {
      get {
          return GetResourceString("WFS200");
      }
}
    public static string ExternalCapaFileInfo {
      get {
          return GetResourceString("ExternalCapaFileInfo");
      }
}
    public static string LocationInfo {
      get {
          return GetResourceString("LocationInfo");
      }
}
    public static string CapabilitiesFiles {
      get {
          return GetResourceString("CapabilitiesFiles");
      }
}
    public static string AxisOrderInfo {
      get {
          return GetResourceString("AxisOrderInfo");
      }
}
    public static string AdditionalSPRef {
      get {
          return GetResourceString("AdditionalSPRef");
      }
}
    public static string CustomSPRef {
      get {
          return GetResourceString("CustomSPRef");
      }
}
    public static string ForceMapReaspect {
      get {
          return GetResourceString("ForceMapReaspect");
      }
}
    public static string GetCapabilities {
      get {
          return GetResourceString("GetCapabilities");
      }
}
    public static string GetFeatureInfo {
      get {
          return GetResourceString("GetFeatureInfo");
      }
}
    public static string GetLegendGraphic {
      get {
          return GetResourceString("GetLegendGraphic");
      }
}
    public static string GetMap {
      get {
          return GetResourceString("GetMap");
      }
}
    public static string GetSchemaExtension {
      get {
          return GetResourceString("GetSchemaExtension");
      }
}
    public static string GetStyles {
      get {
          return GetResourceString("GetStyles");
      }
}
    public static string IdentifyTolerance {
      get {
          return GetResourceString("IdentifyTolerance");
      }
}
    public static string Namespace {
      get {
          return GetResourceString("Namespace");
      }
}
    public static string Pixels {
      get {
          return GetResourceString("Pixels");
      }
}
    public static string Prefix {
      get {
          return GetResourceString("Prefix");
      }
}
    public static string SLDPathOrURL {
      get {
          return GetResourceString("SLDPathOrURL");
      }
}
    public static string UseLayerNames {
      get {
          return GetResourceString("UseLayerNames");
      }
}
    public static string WMSExternalCapaFileInfo {
      get {
          return GetResourceString("WMSExternalCapaFileInfo");
      }
}
    public static string WMSLocationInfo {
      get {
          return GetResourceString("WMSLocationInfo");
      }
}
    public static string WCSExternalCapaFileInfo {
      get {
          return GetResourceString("WCSExternalCapaFileInfo");
      }
}
    public static string WCSLocationInfo {
      get {
          return GetResourceString("WCSLocationInfo");
      }
}
    public static string UseDatasetNames {
      get {
          return GetResourceString("UseDatasetNames");
      }
}
    public static string ConfigureServiceTooltip {
      get {
          return GetResourceString("ConfigureServiceTooltip");
      }
}
    public static string AllowGeometryUpdatesMapServiceToolTip {
      get {
          return GetResourceString("AllowGeometryUpdatesMapServiceToolTip");
      }
}
    public static string ConfigCapabilitiesTooltip {
      get {
          return GetResourceString("ConfigCapabilitiesTooltip");
      }
}
    public static string DataInfo_MapService {
      get {
          return GetResourceString("DataInfo_MapService");
      }
}
    public static string DrawingMapServiceMessage {
      get {
          return GetResourceString("DrawingMapServiceMessage");
      }
}
    public static string EnableEditingFeatureServiceTooltip {
      get {
          return GetResourceString("EnableEditingFeatureServiceTooltip");
      }
}
    public static string GS_PublishTooltip {
      get {
          return GetResourceString("GS_PublishTooltip");
      }
}
    public static string DataInfo_WebTool {
      get {
          return GetResourceString("DataInfo_WebTool");
      }
}
    public static string ServiceDetails {
      get {
          return GetResourceString("ServiceDetails");
      }
}
    public static string KeepExistingServiceCacheInfo {
      get {
          return GetResourceString("KeepExistingServiceCacheInfo");
      }
}
    public static string LoadMapMetadataForServiceToolTip {
      get {
          return GetResourceString("LoadMapMetadataForServiceToolTip");
      }
}
    public static string LoadMapMetadataOption {
      get {
          return GetResourceString("LoadMapMetadataOption");
      }
}
    public static string LoadServiceMetadataOption {
      get {
          return GetResourceString("LoadServiceMetadataOption");
      }
}
    public static string LoadServiceMetadataToolTip {
      get {
          return GetResourceString("LoadServiceMetadataToolTip");
      }
}
    public static string WebToolExecutionModeInfoTip {
      get {
          return GetResourceString("WebToolExecutionModeInfoTip");
      }
}
    public static string WebToolMaxRecordsInfoTip {
      get {
          return GetResourceString("WebToolMaxRecordsInfoTip");
      }
}
    public static string WebToolMessageLevelInfoTip {
      get {
          return GetResourceString("WebToolMessageLevelInfoTip");
      }
}
    public static string WebToolReturnImageLayerInfoTip {
      get {
          return GetResourceString("WebToolReturnImageLayerInfoTip");
      }
}
    public static string WebToolUploadInfoTip {
      get {
          return GetResourceString("WebToolUploadInfoTip");
      }
}
    public static string Input {
      get {
          return GetResourceString("Input");
      }
}
    public static string ModelDefinition {
      get {
          return GetResourceString("ModelDefinition");
      }
}
    public static string GS_PublishServerPrivilegeWarning {
      get {
          return GetResourceString("GS_PublishServerPrivilegeWarning");
      }
}
    public static string DedicatedInstance {
      get {
          return GetResourceString("DedicatedInstance");
      }
}
    public static string InstanceType {
      get {
          return GetResourceString("InstanceType");
      }
}
    public static string NumberOfInstances {
      get {
          return GetResourceString("NumberOfInstances");
      }
}
    public static string SharedInstance {
      get {
          return GetResourceString("SharedInstance");
      }
}
    public static string PoolingConfigureTooltip {
      get {
          return GetResourceString("PoolingConfigureTooltip");
      }
}
    public static string InstanceTypeTooltip {
      get {
          return GetResourceString("InstanceTypeTooltip");
      }
}
    public static string MaximumInstanceTooltip {
      get {
          return GetResourceString("MaximumInstanceTooltip");
      }
}
    public static string MinimumInstanceTooltip {
      get {
          return GetResourceString("MinimumInstanceTooltip");
      }
}
    public static string NumberOfInstancesTooltip {
      get {
          return GetResourceString("NumberOfInstancesTooltip");
      }
}
    public static string InstanceTypeDisableTooltip {
      get {
          return GetResourceString("InstanceTypeDisableTooltip");
      }
}
    public static string HostedTable {
      get {
          return GetResourceString("HostedTable");
      }
}
    public static string LoadMapOrStandaloneTableMetadataOption {
      get {
          return GetResourceString("LoadMapOrStandaloneTableMetadataOption");
      }
}
    public static string LoadMapOrStandaloneTableMetadataTooltip {
      get {
          return GetResourceString("LoadMapOrStandaloneTableMetadataTooltip");
      }
}
    public static string LoadWebTableMetadataOption {
      get {
          return GetResourceString("LoadWebTableMetadataOption");
      }
}
    public static string LoadWebTableMetadataTooltip {
      get {
          return GetResourceString("LoadWebTableMetadataTooltip");
      }
}
    public static string ConfigPropertiesTooltip {
      get {
          return GetResourceString("ConfigPropertiesTooltip");
      }
}
    public static string FilterText {
      get {
          return GetResourceString("FilterText");
      }
}
    public static string OwnerText {
      get {
          return GetResourceString("OwnerText");
      }
}
    public static string TagsText {
      get {
          return GetResourceString("TagsText");
      }
}
    public static string ModifiedText {
      get {
          return GetResourceString("ModifiedText");
      }
}
    public static string ServerDataStoreOnPortalToolTip {
      get {
          return GetResourceString("ServerDataStoreOnPortalToolTip");
      }
}
    public static string ArcGISDataStoreConnectionsCannotBeEditedToolTip {
      get {
          return GetResourceString("ArcGISDataStoreConnectionsCannotBeEditedToolTip");
      }
}
    public static string GS_CannotOverwritePortalItemDoesNotExist {
      get {
          return GetResourceString("GS_CannotOverwritePortalItemDoesNotExist");
      }
}
    public static string GS_OverwriteGeocodeServiceNotExistWarningMessage {
      get {
          return GetResourceString("GS_OverwriteGeocodeServiceNotExistWarningMessage");
      }
}
    public static string GS_OverwriteItemNotOwnedErrorMessage {
      get {
          return GetResourceString("GS_OverwriteItemNotOwnedErrorMessage");
      }
}
    public static string GS_OverwriteLocatorNotExistWarningMessage {
      get {
          return GetResourceString("GS_OverwriteLocatorNotExistWarningMessage");
      }
}
    public static string GS_OverwriteNoNameGeocodeServiceErrorMessage {
      get {
          return GetResourceString("GS_OverwriteNoNameGeocodeServiceErrorMessage");
      }
}
    public static string GS_OverwriteNoNameLocatorErrorMessage {
      get {
          return GetResourceString("GS_OverwriteNoNameLocatorErrorMessage");
      }
}
    public static string GS_OverwriteLocatorItemTitle {
      get {
          return GetResourceString("GS_OverwriteLocatorItemTitle");
      }
}
    public static string GS_OverwriteGeocodeServiceWarningMessage {
      get {
          return GetResourceString("GS_OverwriteGeocodeServiceWarningMessage");
      }
}
    public static string GS_BrowseLocalPublish {
      get {
          return GetResourceString("GS_BrowseLocalPublish");
      }
}
    public static string GS_BrowseLocalShare {
      get {
          return GetResourceString("GS_BrowseLocalShare");
      }
}
    public static string GS_BrowseServicePublish {
      get {
          return GetResourceString("GS_BrowseServicePublish");
      }
}
    public static string GS_BrowseServiceShare {
      get {
          return GetResourceString("GS_BrowseServiceShare");
      }
}
    public static string MapImageLayer {
      get {
          return GetResourceString("MapImageLayer");
      }
}
    public static string Source {
      get {
          return GetResourceString("Source");
      }
}
    public static string URLMessage {
      get {
          return GetResourceString("URLMessage");
      }
}
    public static string HostedMapImageLayerInfotip {
      get {
          return GetResourceString("HostedMapImageLayerInfotip");
      }
}
    public static string GS_OverwriteLocatorWarningMessage {
      get {
          return GetResourceString("GS_OverwriteLocatorWarningMessage");
      }
}
    public static string GS_UnableToOverwriteGeocodeService {
      get {
          return GetResourceString("GS_UnableToOverwriteGeocodeService");
      }
}
    public static string GS_LoadLocatorMetadataOption {
      get {
          return GetResourceString("GS_LoadLocatorMetadataOption");
      }
}
    public static string GS_LoadLocatorMetadataForServiceToolTip {
      get {
          return GetResourceString("GS_LoadLocatorMetadataForServiceToolTip");
      }
}
    public static string GS_LoadGeocodeServiceMetadataOptionTooltip {
      get {
          return GetResourceString("GS_LoadGeocodeServiceMetadataOptionTooltip");
      }
}
    public static string GS_LoadLocatorItemMetadataOptionTooltip {
      get {
          return GetResourceString("GS_LoadLocatorItemMetadataOptionTooltip");
      }
}
    public static string GS_LoadGeocodeServiceMetadata {
      get {
          return GetResourceString("GS_LoadGeocodeServiceMetadata");
      }
}
    public static string GS_LoadLocatorItemMetadata {
      get {
          return GetResourceString("GS_LoadLocatorItemMetadata");
      }
}
    public static string GS_LoadLocatorMetadataForLocatorItemToolTip {
      get {
          return GetResourceString("GS_LoadLocatorMetadataForLocatorItemToolTip");
      }
}
    public static string GS_OverwriteGeocodeServiceTitle {
      get {
          return GetResourceString("GS_OverwriteGeocodeServiceTitle");
      }
}
    public static string GS_OverwriteLocatorItemWarningMessage {
      get {
          return GetResourceString("GS_OverwriteLocatorItemWarningMessage");
      }
}
    public static string DisabledTimezoneInfo {
      get {
          return GetResourceString("DisabledTimezoneInfo");
      }
}
    public static string TimeZoneTooltip {
      get {
          return GetResourceString("TimeZoneTooltip");
      }
}
    public static string AddDataStoreText {
      get {
          return GetResourceString("AddDataStoreText");
      }
}
    public static string ProvideConnectionDetails {
      get {
          return GetResourceString("ProvideConnectionDetails");
      }
}
    public static string SelectTheServers {
      get {
          return GetResourceString("SelectTheServers");
      }
}
    public static string FederatedServerText {
      get {
          return GetResourceString("FederatedServerText");
      }
}
    public static string SaveText {
      get {
          return GetResourceString("SaveText");
      }
}
    public static string DataStoreSettings {
      get {
          return GetResourceString("DataStoreSettings");
      }
}
    public static string TitleText {
      get {
          return GetResourceString("TitleText");
      }
}
    public static string ValidatePortalDSErrorMessage {
      get {
          return GetResourceString("ValidatePortalDSErrorMessage");
      }
}
    public static string CompressionMessage {
      get {
          return GetResourceString("CompressionMessage");
      }
}
    public static string Estimate {
      get {
          return GetResourceString("Estimate");
      }
}
    public static string Extent {
      get {
          return GetResourceString("Extent");
      }
}
    public static string StorageMessage {
      get {
          return GetResourceString("StorageMessage");
      }
}
    public static string UseMapExtent {
      get {
          return GetResourceString("UseMapExtent");
      }
}
    public static string CreateTilesOnDemand {
      get {
          return GetResourceString("CreateTilesOnDemand");
      }
}
    public static string FailedPropertiesError {
      get {
          return GetResourceString("FailedPropertiesError");
      }
}
    public static string PreserveEditorTrackingInfo {
      get {
          return GetResourceString("PreserveEditorTrackingInfo");
      }
}
    public static string PreserveEditorTrackingInfoToolTip {
      get {
          return GetResourceString("PreserveEditorTrackingInfoToolTip");
      }
}
    public static string Calculate {
      get {
          return GetResourceString("Calculate");
      }
}
    public static string EstimateCacheSizeTitle {
      get {
          return GetResourceString("EstimateCacheSizeTitle");
      }
}
    public static string EstimatedStorageTitle {
      get {
          return GetResourceString("EstimatedStorageTitle");
      }
}
    public static string SelectEstimateQuality {
      get {
          return GetResourceString("SelectEstimateQuality");
      }
}
    public static string StartEstimateCacheTooltip {
      get {
          return GetResourceString("StartEstimateCacheTooltip");
      }
}
    public static string StopEstimateCacheTooltip {
      get {
          return GetResourceString("StopEstimateCacheTooltip");
      }
}
    public static string QualityMessage {
      get {
          return GetResourceString("QualityMessage");
      }
}
    public static string RegisterFromPortal {
      get {
          return GetResourceString("RegisterFromPortal");
      }
}
    public static string InvalidDataStoreTitleFormat {
      get {
          return GetResourceString("InvalidDataStoreTitleFormat");
      }
}
    public static string ServerListText {
      get {
          return GetResourceString("ServerListText");
      }
}
    public static string CacheAreaOfInterestTooltip {
      get {
          return GetResourceString("CacheAreaOfInterestTooltip");
      }
}
    public static string CalculateCacheSizeTooltip {
      get {
          return GetResourceString("CalculateCacheSizeTooltip");
      }
}
    public static string CreateTileOnDemandTooltip {
      get {
          return GetResourceString("CreateTileOnDemandTooltip");
      }
}
    public static string EstimateCacheQualityTooltip {
      get {
          return GetResourceString("EstimateCacheQualityTooltip");
      }
}
    public static string InvalidAOICacheWarningMessage {
      get {
          return GetResourceString("InvalidAOICacheWarningMessage");
      }
}
    public static string UseMapExtentTooltip {
      get {
          return GetResourceString("UseMapExtentTooltip");
      }
}
    public static string SharedWithMe {
      get {
          return GetResourceString("SharedWithMe");
      }
}
    public static string AddDataStoreToPortal {
      get {
          return GetResourceString("AddDataStoreToPortal");
      }
}
    public static string EditDataStoreText {
      get {
          return GetResourceString("EditDataStoreText");
      }
}
    public static string RequiredFieldsMissing {
      get {
          return GetResourceString("RequiredFieldsMissing");
      }
}
    public static string CannotEditConnectionSettings {
      get {
          return GetResourceString("CannotEditConnectionSettings");
      }
}
    public static string EstimateTiles {
      get {
          return GetResourceString("EstimateTiles");
      }
}
    public static string ProvideConnectionDetailsDataStore {
      get {
          return GetResourceString("ProvideConnectionDetailsDataStore");
      }
}
    public static string PortalDataStoresInfo {
      get {
          return GetResourceString("PortalDataStoresInfo");
      }
}
    public static string ArchiveWebMapMsg {
      get {
          return GetResourceString("ArchiveWebMapMsg");
      }
}
    public static string FinishSave {
      get {
          return GetResourceString("FinishSave");
      }
}
    public static string LearnMore {
      get {
          return GetResourceString("LearnMore");
      }
}
    public static string SaveWebMap {
      get {
          return GetResourceString("SaveWebMap");
      }
}
    public static string SaveWebMapWarningMsg {
      get {
          return GetResourceString("SaveWebMapWarningMsg");
      }
}
    public static string SelectAnOption {
      get {
          return GetResourceString("SelectAnOption");
      }
}
    public static string ItemsToUpdate {
      get {
          return GetResourceString("ItemsToUpdate");
      }
}
    public static string Update {
      get {
          return GetResourceString("Update");
      }
}
    public static string UpdateSharingMsg {
      get {
          return GetResourceString("UpdateSharingMsg");
      }
}
    public static string UpdateSharingTitle {
      get {
          return GetResourceString("UpdateSharingTitle");
      }
}
    public static string FinishSaving {
      get {
          return GetResourceString("FinishSaving");
      }
}
    public static string Owner {
      get {
          return GetResourceString("Owner");
      }
}
    public static string SaveWebMapInfo {
      get {
          return GetResourceString("SaveWebMapInfo");
      }
}
    public static string ShareAsNewWebMap {
      get {
          return GetResourceString("ShareAsNewWebMap");
      }
}
    public static string ShareAsNewWebMapInfo {
      get {
          return GetResourceString("ShareAsNewWebMapInfo");
      }
}
    public static string Skip {
      get {
          return GetResourceString("Skip");
      }
}
    public static string UpdateSharingTooltipInfo {
      get {
          return GetResourceString("UpdateSharingTooltipInfo");
      }
}
    public static string ArchiveWebMapTooltip {
      get {
          return GetResourceString("ArchiveWebMapTooltip");
      }
}
    public static string ConfigByRefReadOnlyFullName {
      get {
          return GetResourceString("ConfigByRefReadOnlyFullName");
      }
}
    public static string PublishingNotSupported {
      get {
          return GetResourceString("PublishingNotSupported");
      }
}
    public static string SkipSharingOptionTooltip {
      get {
          return GetResourceString("SkipSharingOptionTooltip");
      }
}
    public static string UpdateSharingOptionTooltip {
      get {
          return GetResourceString("UpdateSharingOptionTooltip");
      }
}
    public static string StyleType {
      get {
          return GetResourceString("StyleType");
      }
}
    public static string StyleType2D {
      get {
          return GetResourceString("StyleType2D");
      }
}
    public static string StyleType3D {
      get {
          return GetResourceString("StyleType3D");
      }
}
    public static string StyleTypeTooltip {
      get {
          return GetResourceString("StyleTypeTooltip");
      }
}
    public static string UnSupportWebStyleTooltip {
      get {
          return GetResourceString("UnSupportWebStyleTooltip");
      }
}
    public static string GS_UnsupportedLocatorErrorMsg {
      get {
          return GetResourceString("GS_UnsupportedLocatorErrorMsg");
      }
}
    public static string GS_UnsupportedParcelLocatorsErrorMsg {
      get {
          return GetResourceString("GS_UnsupportedParcelLocatorsErrorMsg");
      }
}
    public static string PortalUnsupportCacheOptionTooltip {
      get {
          return GetResourceString("PortalUnsupportCacheOptionTooltip");
      }
}
    public static string AllowedFields {
      get {
          return GetResourceString("AllowedFields");
      }
}
    public static string AllowedMosaicMethods {
      get {
          return GetResourceString("AllowedMosaicMethods");
      }
}
    public static string Directory {
      get {
          return GetResourceString("Directory");
      }
}
    public static string ManageDownloadDirectories {
      get {
          return GetResourceString("ManageDownloadDirectories");
      }
}
    public static string MaxDownloadImageCount {
      get {
          return GetResourceString("MaxDownloadImageCount");
      }
}
    public static string MaxNumRasterPerMosaic {
      get {
          return GetResourceString("MaxNumRasterPerMosaic");
      }
}
    public static string MaxNumRecordsReturned {
      get {
          return GetResourceString("MaxNumRecordsReturned");
      }
}
    public static string RasterMetadataLevel {
      get {
          return GetResourceString("RasterMetadataLevel");
      }
}
    public static string ReferenceImage {
      get {
          return GetResourceString("ReferenceImage");
      }
}
    public static string VirtualDirectory {
      get {
          return GetResourceString("VirtualDirectory");
      }
}
    public static string MaxDownloadSize {
      get {
          return GetResourceString("MaxDownloadSize");
      }
}
    public static string AllowedFieldsHeader {
      get {
          return GetResourceString("AllowedFieldsHeader");
      }
}
    public static string AllowedMosaicMethodsHeader {
      get {
          return GetResourceString("AllowedMosaicMethodsHeader");
      }
}
    public static string CatalogHeader {
      get {
          return GetResourceString("CatalogHeader");
      }
}
    public static string DownloadDirectoriesTooltip {
      get {
          return GetResourceString("DownloadDirectoriesTooltip");
      }
}
    public static string DownloadDirectoriesTitle {
      get {
          return GetResourceString("DownloadDirectoriesTitle");
      }
}
    public static string GS_UnsupportedFeatureLocatorsErrorMsg {
      get {
          return GetResourceString("GS_UnsupportedFeatureLocatorsErrorMsg");
      }
}
    public static string GPBrowseServiceToOvewrite {
      get {
          return GetResourceString("GPBrowseServiceToOvewrite");
      }
}
    public static string GPHistoryItemViewTitle {
      get {
          return GetResourceString("GPHistoryItemViewTitle");
      }
}
    public static string SyncOptionsText {
      get {
          return GetResourceString("SyncOptionsText");
      }
}
    public static string VersionCreationText {
      get {
          return GetResourceString("VersionCreationText");
      }
}
    public static string SyncOptionNone {
      get {
          return GetResourceString("SyncOptionNone");
      }
}
    public static string SyncOptionVersionPerDownload {
      get {
          return GetResourceString("SyncOptionVersionPerDownload");
      }
}
    public static string SyncOptionVersionPerUser {
      get {
          return GetResourceString("SyncOptionVersionPerUser");
      }
}
    public static string SyncOptionNoneToolTip {
      get {
          return GetResourceString("SyncOptionNoneToolTip");
      }
}
    public static string SyncOptionVersionPerDownloadToolTip {
      get {
          return GetResourceString("SyncOptionVersionPerDownloadToolTip");
      }
}
    public static string SyncOptionVersionPerUserToolTip {
      get {
          return GetResourceString("SyncOptionVersionPerUserToolTip");
      }
}
    public static string DrawImageService {
      get {
          return GetResourceString("DrawImageService");
      }
}
    public static string UseDatasetExtent {
      get {
          return GetResourceString("UseDatasetExtent");
      }
}
    public static string UseDatasetExtentTooltip {
      get {
          return GetResourceString("UseDatasetExtentTooltip");
      }
}
    public static string AllowAnalysis {
      get {
          return GetResourceString("AllowAnalysis");
      }
}
    public static string AllowCopy {
      get {
          return GetResourceString("AllowCopy");
      }
}
    public static string ConfigureToolPropertiesTooltip {
      get {
          return GetResourceString("ConfigureToolPropertiesTooltip");
      }
}
    public static string IncludeTopologyLayerInfo {
      get {
          return GetResourceString("IncludeTopologyLayerInfo");
      }
}
    public static string IncludeTopologyLayerInfoToolTip {
      get {
          return GetResourceString("IncludeTopologyLayerInfoToolTip");
      }
}
    public static string GS_PrecisionTypeVersionError {
      get {
          return GetResourceString("GS_PrecisionTypeVersionError");
      }
}
    public static string GPHistoryItemViewDate {
      get {
          return GetResourceString("GPHistoryItemViewDate");
      }
}
    public static string GPHistoryItemViewName {
      get {
          return GetResourceString("GPHistoryItemViewName");
      }
}
    public static string WebToolCannotFindToolError {
      get {
          return GetResourceString("WebToolCannotFindToolError");
      }
}
    public static string LoadDatasetMetadataOptionToolTip {
      get {
          return GetResourceString("LoadDatasetMetadataOptionToolTip");
      }
}
    public static string LoadDatasetMetadataOption {
      get {
          return GetResourceString("LoadDatasetMetadataOption");
      }
}
    public static string GS_OverwriteAGOError {
      get {
          return GetResourceString("GS_OverwriteAGOError");
      }
}
    public static string UpdateSharingForSceneMsg {
      get {
          return GetResourceString("UpdateSharingForSceneMsg");
      }
}
    public static string WriteCIMSymbolsToWebMap {
      get {
          return GetResourceString("WriteCIMSymbolsToWebMap");
      }
}
    public static string WriteCIMSymbolsToWebMapInfo {
      get {
          return GetResourceString("WriteCIMSymbolsToWebMapInfo");
      }
}
    public static string AllowOpenWithWarning {
      get {
          return GetResourceString("AllowOpenWithWarning");
      }
}
    public static string DontAllowOpen {
      get {
          return GetResourceString("DontAllowOpen");
      }
}
    public static string ExpirationMessage {
      get {
          return GetResourceString("ExpirationMessage");
      }
}
    public static string MapExpiration {
      get {
          return GetResourceString("MapExpiration");
      }
}
    public static string SetMapExpiration {
      get {
          return GetResourceString("SetMapExpiration");
      }
}
    public static string SpecifyAccessMapExp {
      get {
          return GetResourceString("SpecifyAccessMapExp");
      }
}
    public static string ReferenceOnlineContent {
      get {
          return GetResourceString("ReferenceOnlineContent");
      }
}
    public static string ReferenceOnlineContentInfo {
      get {
          return GetResourceString("ReferenceOnlineContentInfo");
      }
}
    public static string AllowOpenTooltip {
      get {
          return GetResourceString("AllowOpenTooltip");
      }
}
    public static string MapExpirationDateTooltip {
      get {
          return GetResourceString("MapExpirationDateTooltip");
      }
}
    public static string MapExpirationDisableTooltip {
      get {
          return GetResourceString("MapExpirationDisableTooltip");
      }
}
    public static string MapExpirationMessageTooltip {
      get {
          return GetResourceString("MapExpirationMessageTooltip");
      }
}
    public static string NotAllowOpenTooltip {
      get {
          return GetResourceString("NotAllowOpenTooltip");
      }
}
    public static string SetMapExpirationTooltip {
      get {
          return GetResourceString("SetMapExpirationTooltip");
      }
}
    public static string ReferenceOnlineContentTooltip {
      get {
          return GetResourceString("ReferenceOnlineContentTooltip");
      }
}
    public static string SameAsOrphanedCacheTilingScheme {
      get {
          return GetResourceString("SameAsOrphanedCacheTilingScheme");
      }
}
    public static string ValidationErrorDataStore {
      get {
          return GetResourceString("ValidationErrorDataStore");
      }
}
    public static string GS_OverwriteLocatorViewError {
      get {
          return GetResourceString("GS_OverwriteLocatorViewError");
      }
}
    public static string DataAndLayerType {
      get {
          return GetResourceString("DataAndLayerType");
      }
}
    public static string LayerAndDataType {
      get {
          return GetResourceString("LayerAndDataType");
      }
}
    public static string MapImageAndFeature {
      get {
          return GetResourceString("MapImageAndFeature");
      }
}
    public static string AssociatedFSAdded {
      get {
          return GetResourceString("AssociatedFSAdded");
      }
}
    public static string AssociatedFSRemoved {
      get {
          return GetResourceString("AssociatedFSRemoved");
      }
}
    public static string DataAndLayerTypeTooltipInfo {
      get {
          return GetResourceString("DataAndLayerTypeTooltipInfo");
      }
}
    public static string ElevationByRefTooltip {
      get {
          return GetResourceString("ElevationByRefTooltip");
      }
}
    public static string ElevationByValueTooltip {
      get {
          return GetResourceString("ElevationByValueTooltip");
      }
}
    public static string FeatureByRefTooltip {
      get {
          return GetResourceString("FeatureByRefTooltip");
      }
}
    public static string FeatureByValueTooltip {
      get {
          return GetResourceString("FeatureByValueTooltip");
      }
}
    public static string FeatureTooltip {
      get {
          return GetResourceString("FeatureTooltip");
      }
}
    public static string HostTileTooltip {
      get {
          return GetResourceString("HostTileTooltip");
      }
}
    public static string ImageLayerByRefTooltip {
      get {
          return GetResourceString("ImageLayerByRefTooltip");
      }
}
    public static string ImageLayerByValueTooltip {
      get {
          return GetResourceString("ImageLayerByValueTooltip");
      }
}
    public static string ImageServiceByRefTooltip {
      get {
          return GetResourceString("ImageServiceByRefTooltip");
      }
}
    public static string ImageServiceByValueTooltip {
      get {
          return GetResourceString("ImageServiceByValueTooltip");
      }
}
    public static string LayerTypeTooltipInfo {
      get {
          return GetResourceString("LayerTypeTooltipInfo");
      }
}
    public static string MapImageByRefTooltip {
      get {
          return GetResourceString("MapImageByRefTooltip");
      }
}
    public static string MapImageByValueTooltip {
      get {
          return GetResourceString("MapImageByValueTooltip");
      }
}
    public static string SceneLayerByRefTooltip {
      get {
          return GetResourceString("SceneLayerByRefTooltip");
      }
}
    public static string SceneLayerByValueTooltip {
      get {
          return GetResourceString("SceneLayerByValueTooltip");
      }
}
    public static string SceneLayerFeatureInfotip {
      get {
          return GetResourceString("SceneLayerFeatureInfotip");
      }
}
    public static string SceneLayerFeatureTooltip {
      get {
          return GetResourceString("SceneLayerFeatureTooltip");
      }
}
    public static string SceneLayerMapImageTooltip {
      get {
          return GetResourceString("SceneLayerMapImageTooltip");
      }
}
    public static string VectorTileTooltip {
      get {
          return GetResourceString("VectorTileTooltip");
      }
}
    public static string ServerNoConnection {
      get {
          return GetResourceString("ServerNoConnection");
      }
}
    public static string ServerFolderText {
      get {
          return GetResourceString("ServerFolderText");
      }
}
    public static string SaveSDText {
      get {
          return GetResourceString("SaveSDText");
      }
}
    public static string SaveAsSDText {
      get {
          return GetResourceString("SaveAsSDText");
      }
}
    public static string TopographicProduction {
      get {
          return GetResourceString("TopographicProduction");
      }
}
    public static string VectorTileLayerFeatureInfotip {
      get {
          return GetResourceString("VectorTileLayerFeatureInfotip");
      }
}
    public static string VectorTileLayerFeatureTooltip {
      get {
          return GetResourceString("VectorTileLayerFeatureTooltip");
      }
}
    public static string ConfigureFeatureLayerTooltip {
      get {
          return GetResourceString("ConfigureFeatureLayerTooltip");
      }
}
    public static string ConfigureVectorTileTooltip {
      get {
          return GetResourceString("ConfigureVectorTileTooltip");
      }
}
    public static string VectorTileByRefBuddyFeatureTooltip {
      get {
          return GetResourceString("VectorTileByRefBuddyFeatureTooltip");
      }
}
    public static string VectorTileByRefTooltip {
      get {
          return GetResourceString("VectorTileByRefTooltip");
      }
}
    public static string VectorTileCacheOnAGOInfo {
      get {
          return GetResourceString("VectorTileCacheOnAGOInfo");
      }
}
    public static string VectorTileCacheOnClientInfo {
      get {
          return GetResourceString("VectorTileCacheOnClientInfo");
      }
}
    public static string VectorTileCacheOnServerInfo {
      get {
          return GetResourceString("VectorTileCacheOnServerInfo");
      }
}
    public static string CacheVectorTileLocallyTooltip {
      get {
          return GetResourceString("CacheVectorTileLocallyTooltip");
      }
}
    public static string IndexPolygonsCacheOnServerDisableTooltip {
      get {
          return GetResourceString("IndexPolygonsCacheOnServerDisableTooltip");
      }
}
    public static string IndexPolygonsDisableTooltip {
      get {
          return GetResourceString("IndexPolygonsDisableTooltip");
      }
}
    public static string IndexPolygonsTooltip {
      get {
          return GetResourceString("IndexPolygonsTooltip");
      }
}
    public static string PortalUnsupportVTCacheOptionTooltip {
      get {
          return GetResourceString("PortalUnsupportVTCacheOptionTooltip");
      }
}
    public static string CacheAutoDisabledTooltip {
      get {
          return GetResourceString("CacheAutoDisabledTooltip");
      }
}
    public static string MapServiceCacheAutoDisabledTooltip {
      get {
          return GetResourceString("MapServiceCacheAutoDisabledTooltip");
      }
}
    public static string SDPortalFolderTooltip {
      get {
          return GetResourceString("SDPortalFolderTooltip");
      }
}
    public static string SDServerFolderTooltip {
      get {
          return GetResourceString("SDServerFolderTooltip");
      }
}
    /// <summary>
    /// From here the properties use expression bodies. A =&gt; getter calls GetResourceString on
    /// every read, just like the block getters above, so it reflects the current UI culture and
    /// host name at the time of each read. It is not a value computed once.
    /// </summary>
    public static string AccessInSeconds => GetResourceString("AccessInSeconds");
    public static string AddConnection => GetResourceString("AddConnection");
    public static string CDWLayerOptionFeatureNoSnapshotInfotip => GetResourceString("CDWLayerOptionFeatureNoSnapshotInfotip");
    public static string CDWLayerOptionMILInfotip => GetResourceString("CDWLayerOptionMILInfotip");
    public static string CacheDirectoryForExistingCacheDisabledTooltip => GetResourceString("CacheDirectoryForExistingCacheDisabledTooltip");
    public static string ChooseMapView => GetResourceString("ChooseMapView");
    public static string Column => GetResourceString("Column");
    public static string Complexity => GetResourceString("Complexity");
    public static string ComplexityIndex => GetResourceString("ComplexityIndex");
    public static string CopyAllRowsToClipboard => GetResourceString("CopyAllRowsToClipboard");
    public static string CopySelectedRowsToClipboard => GetResourceString("CopySelectedRowsToClipboard");
    public static string Count => GetResourceString("Count");
    public static string DataAccessTime => GetResourceString("DataAccessTime");
    public static string DataAndLayerType3DTooltipInfo => GetResourceString("DataAndLayerType3DTooltipInfo");
    public static string DataAndLayerTypeWithImageTooltipInfo => GetResourceString("DataAndLayerTypeWithImageTooltipInfo");
    public static string DataInfo_GPService => GetResourceString("DataInfo_GPService");
    public static string DataInfo_Offline3DWebLayer => GetResourceString("DataInfo_Offline3DWebLayer");
    public static string DataInfo_OfflineSDWebTool => GetResourceString("DataInfo_OfflineSDWebTool");
    public static string DataInfo_OfflineWebLayer => GetResourceString("DataInfo_OfflineWebLayer");
    public static string DisableDrawCachTooltip => GetResourceString("DisableDrawCachTooltip");
    public static string DonnotShowThisAgain => GetResourceString("DonnotShowThisAgain");
    public static string DrawFromExistingCacheTooltip => GetResourceString("DrawFromExistingCacheTooltip");
    public static string DrawMetricsOutdated => GetResourceString("DrawMetricsOutdated");
    public static string EditConnection => GetResourceString("EditConnection");
    public static string EditRegisteredCloudStore => GetResourceString("EditRegisteredCloudStore");
    public static string EditRegisteredCloudStoreFederatedServer => GetResourceString("EditRegisteredCloudStoreFederatedServer");
    public static string EditRegisteredNoSQL => GetResourceString("EditRegisteredNoSQL");
    public static string ElevationSurfaces => GetResourceString("ElevationSurfaces");
    public static string ElevationTileCount => GetResourceString("ElevationTileCount");
    public static string FeatureCount => GetResourceString("FeatureCount");
    public static string GPHistoryItemServiceViewTitle => GetResourceString("GPHistoryItemServiceViewTitle");
    public static string GS_PortalFolderTooltip => GetResourceString("GS_PortalFolderTooltip");
    public static string GS_SaveSDTitle => GetResourceString("GS_SaveSDTitle");
    public static string GS_SaveSDToPortalSuccessMessage => GetResourceString("GS_SaveSDToPortalSuccessMessage");
    public static string GS_SaveSDToStandaloneSuccessMessage => GetResourceString("GS_SaveSDToStandaloneSuccessMessage");
    public static string GaussianSplatCacheOnClientInfo => GetResourceString("GaussianSplatCacheOnClientInfo");
    public static string GaussianSplatLayer => GetResourceString("GaussianSplatLayer");
    public static string GenerateMetricsPaneMessage => GetResourceString("GenerateMetricsPaneMessage");
    public static string GeodataService_BrowseGeodataShare => GetResourceString("GeodataService_BrowseGeodataShare");
    public static string GeodataService_BrowseServiceShare => GetResourceString("GeodataService_BrowseServiceShare");
    public static string GeodataService_GeodataPaneSubtitle => GetResourceString("GeodataService_GeodataPaneSubtitle");
    public static string GeodataService_LoadGeodataItemMetadata => GetResourceString("GeodataService_LoadGeodataItemMetadata");
    public static string GeodataService_LoadGeodataItemMetadataOptionTooltip => GetResourceString("GeodataService_LoadGeodataItemMetadataOptionTooltip");
    public static string GeodataService_LoadGeodataMetadataForGeodataItemToolTip => GetResourceString("GeodataService_LoadGeodataMetadataForGeodataItemToolTip");
    public static string GeodataService_LoadGeodataMetadataForServiceToolTip => GetResourceString("GeodataService_LoadGeodataMetadataForServiceToolTip");
    public static string GeodataService_LoadGeodataServiceMetadata => GetResourceString("GeodataService_LoadGeodataServiceMetadata");
    public static string GeodataService_LoadGeodataServiceMetadataOptionTooltip => GetResourceString("GeodataService_LoadGeodataServiceMetadataOptionTooltip");
    public static string GeodataService_OverwriteGeodataItemTitle => GetResourceString("GeodataService_OverwriteGeodataItemTitle");
    public static string GeodataService_OverwriteGeodataItemWarningMessage => GetResourceString("GeodataService_OverwriteGeodataItemWarningMessage");
    public static string GeodataService_OverwriteGeodataNotExistWarningMessage => GetResourceString("GeodataService_OverwriteGeodataNotExistWarningMessage");
    public static string GeodataService_OverwriteGeodataServiceNotExistWarningMessage => GetResourceString("GeodataService_OverwriteGeodataServiceNotExistWarningMessage");
    public static string GeodataService_OverwriteGeodataServiceTitle => GetResourceString("GeodataService_OverwriteGeodataServiceTitle");
    public static string GeodataService_OverwriteGeodataViewError => GetResourceString("GeodataService_OverwriteGeodataViewError");
    public static string GeodataService_OverwriteNoNameGeodataErrorMessage => GetResourceString("GeodataService_OverwriteNoNameGeodataErrorMessage");
    public static string GeodataService_OverwriteNoNameGeodataServiceErrorMessage => GetResourceString("GeodataService_OverwriteNoNameGeodataServiceErrorMessage");
    public static string GeodataService_PortalFolderTooltip => GetResourceString("GeodataService_PortalFolderTooltip");
    public static string GeodataService_PublishSuccessMessage => GetResourceString("GeodataService_PublishSuccessMessage");
    public static string GeodataService_SaveServiceDefinitionSuccessMessage => GetResourceString("GeodataService_SaveServiceDefinitionSuccessMessage");
    public static string GeodataService_UnableToOverwriteGeodataService => GetResourceString("GeodataService_UnableToOverwriteGeodataService");
    public static string GeographyFeaturesProcessed => GetResourceString("GeographyFeaturesProcessed");
    public static string GeographyOverlayFeaturesProcessed => GetResourceString("GeographyOverlayFeaturesProcessed");
    public static string GeographyTime => GetResourceString("GeographyTime");
    public static string GeopraphyOverlayTime => GetResourceString("GeopraphyOverlayTime");
    public static string Index => GetResourceString("Index");
    public static string InvalidACSConnFile => GetResourceString("InvalidACSConnFile");
    public static string InvalidSDEAuthentication => GetResourceString("InvalidSDEAuthentication");
    public static string LabelingFeaturesProcessed => GetResourceString("LabelingFeaturesProcessed");
    public static string LabelingTime => GetResourceString("LabelingTime");
    public static string Layer => GetResourceString("Layer");
    public static string LayerTypeInfo_OfflineAGO => GetResourceString("LayerTypeInfo_OfflineAGO");
    public static string Loading => GetResourceString("Loading");
    public static string MaskingFeaturesProcessed => GetResourceString("MaskingFeaturesProcessed");
    public static string MaskingTime => GetResourceString("MaskingTime");
    public static string Memory => GetResourceString("Memory");
    public static string MemoryUsageMB => GetResourceString("MemoryUsageMB");
    public static string NFSHostAndPathDisableTooltip => GetResourceString("NFSHostAndPathDisableTooltip");
    public static string NFSHostAndPathTooltip => GetResourceString("NFSHostAndPathTooltip");
    public static string NewConnectionIsTheSame => GetResourceString("NewConnectionIsTheSame");
    public static string NewFieldTypesWarningMessage => GetResourceString("NewFieldTypesWarningMessage");
    public static string NewPathTooltip => GetResourceString("NewPathTooltip");
    public static string NoCloudStoreConnectionSet => GetResourceString("NoCloudStoreConnectionSet");
    public static string NoDatabaseConnectionSet => GetResourceString("NoDatabaseConnectionSet");
    public static string NoNoSQLConnectionSet => GetResourceString("NoNoSQLConnectionSet");
    public static string Option => GetResourceString("Option");
    public static string PreferredTimeZoneDisableTooltip => GetResourceString("PreferredTimeZoneDisableTooltip");
    public static string PreferredTimeZoneTooltip => GetResourceString("PreferredTimeZoneTooltip");
    public static string Processed => GetResourceString("Processed");
    public static string ReadOnlyFSDisableTooltip_FGDB => GetResourceString("ReadOnlyFSDisableTooltip_FGDB");
    public static string ReadOnlyFSDisableTooltip_MGDB => GetResourceString("ReadOnlyFSDisableTooltip_MGDB");
    public static string RegisterCloudStore => GetResourceString("RegisterCloudStore");
    public static string RegisterCloudStoreFederatedServer => GetResourceString("RegisterCloudStoreFederatedServer");
    public static string RegisterNoSQL => GetResourceString("RegisterNoSQL");
    public static string SamePublisherFolderPathTooltip => GetResourceString("SamePublisherFolderPathTooltip");
    public static string SelectedFormat => GetResourceString("SelectedFormat");
    public static string SelectionFeaturesProcessed => GetResourceString("SelectionFeaturesProcessed");
    public static string SelectionTime => GetResourceString("SelectionTime");
    public static string SyncDisableFor3DTooltip => GetResourceString("SyncDisableFor3DTooltip");
    public static string SyncDisableForOILTooltip => GetResourceString("SyncDisableForOILTooltip");
    public static string SyncModifyNotAllowedTooltip => GetResourceString("SyncModifyNotAllowedTooltip");
    public static string ThreeDLayers => GetResourceString("ThreeDLayers");
    public static string TileCount => GetResourceString("TileCount");
    public static string Tiles3D => GetResourceString("Tiles3D");
    public static string Tiles3DCacheOnClientInfo => GetResourceString("Tiles3DCacheOnClientInfo");
    public static string TimeZoneInfoNewVersion => GetResourceString("TimeZoneInfoNewVersion");
    public static string Tin => GetResourceString("Tin");
    public static string TinCount => GetResourceString("TinCount");
    public static string ToolsAndToolboxes => GetResourceString("ToolsAndToolboxes");
    public static string Triangle => GetResourceString("Triangle");
    public static string TriangleCount => GetResourceString("TriangleCount");
    public static string TwoDLayers => GetResourceString("TwoDLayers");
    public static string UnableGenerateMetrics => GetResourceString("UnableGenerateMetrics");
    public static string UnsupportedMapTypeDrawMetrics => GetResourceString("UnsupportedMapTypeDrawMetrics");
    public static string UpdateServerPathDisableTooltip => GetResourceString("UpdateServerPathDisableTooltip");
    public static string UpdateSharingForLinkChartMsg => GetResourceString("UpdateSharingForLinkChartMsg");
    public static string UsageInMegaBytes => GetResourceString("UsageInMegaBytes");
    public static string UseLayersExtent => GetResourceString("UseLayersExtent");
    public static string UseLayersExtentTooltip => GetResourceString("UseLayersExtentTooltip");
    public static string Vertex => GetResourceString("Vertex");
    public static string VertexCount => GetResourceString("VertexCount");
    public static string WriteOverwriteOfflineMapServiceSD => GetResourceString("WriteOverwriteOfflineMapServiceSD");
    public static string WriteOverwriteOfflineMapServiceSDInfo => GetResourceString("WriteOverwriteOfflineMapServiceSDInfo");
    public static string WriteOverwriteOfflineSD => GetResourceString("WriteOverwriteOfflineSD");
    /// <summary>
    /// Adding a property follows the same pattern: a getter that passes a key to GetResourceString,
    /// plus an entry with that exact name in the neutral resources. Without the entry the property
    /// returns null, and culture-specific files without it fall back to the neutral text.
    /// </summary>
    public static string WriteOverwriteOfflineSDInfo => GetResourceString("WriteOverwriteOfflineSDInfo");
}

}
