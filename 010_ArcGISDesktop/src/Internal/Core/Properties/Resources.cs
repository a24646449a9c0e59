/*
 * Exposes localized strings as static read-only properties, each of which looks its text up by a
 * key equal to the property's name. The properties shown all go through GetResourceString, which
 * uses one lazily created ResourceManager bound to this class's assembly and reads the current
 * thread's UI culture at the moment of the call. After lookup, GetResourceString applies any token
 * pairs in order. When the running application's name is not "ArcGIS Pro", it also rewrites
 * whole-word occurrences of that phrase to the actual name. No string is cached, so every property
 * read repeats the lookup and both rewrite steps.
 */
namespace ArcGIS.Desktop.Internal.Core.Properties;

using System;
using System.ComponentModel;
using System.Globalization;
using System.Resources;
using System.Text.RegularExpressions;
using System.Threading;
using ArcGIS.Desktop.Internal.Framework;

/// <summary>
///   A strongly-typed resource class, for looking up localized strings, etc.
/// </summary>
internal partial class Resources
{
	/// <summary>
	/// Backing field for the ResourceManager property; it stays null until that getter first runs
	/// and then holds the one instance reused by every later lookup.
	/// </summary>
	private static ResourceManager resourceMan;

	/// <summary>
	/// Returns the cached ResourceManager instance used by this class.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	private static ResourceManager ResourceManager
	{
		// Lazy creation: the manager is built on the first property read rather than at type load,
		// so a class whose strings are never read never constructs it.
		get
		{
			if (resourceMan is null)
			{
				// The manager resolves the named resource set against the assembly that contains
				// this class, with satellite assemblies picked per culture on each GetString call.
				// The base-name string must match the embedded resource name exactly, or every
				// lookup fails to find its key.
				resourceMan = new ResourceManager("ArcGIS.Desktop.Core.Properties.Resources", typeof(Resources).Assembly);
			}

			// From this point on the field is non-null, so GetResourceString can call through it
			// without its own null check.
			return resourceMan;
		}
	}

	/// <summary>
	/// Builds the final text for one key in three steps: culture lookup, token replacement, then
	/// app-name rebranding. The token step runs before the rebranding step, so a token value that
	/// contains "ArcGIS Pro" is rewritten too. For example, with tokens ("{0}", "ArcGIS Pro help")
	/// and an app name of "MyApp", the inserted text ends up as "MyApp help".
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	private static string GetResourceString(string key, params string[] tokens)
	{
		// The culture is read on every call instead of being stored. A thread that switches
		// CurrentUICulture gets strings in the new language on its next property read, and two
		// threads with different UI cultures can read the same property and get different text.
		CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
		// ResourceManager falls back through parent cultures to the neutral resources when the
		// exact culture has no entry for the key. A key with no entry anywhere yields null here. A
		// non-string resource under the key makes GetString throw.
		string result = ResourceManager.GetString(key, culture);
		// Tokens are read as consecutive (search, replacement) pairs, so the array must have an
		// even length. With an odd count, the final iteration reads tokens[i + 1] past the end and
		// throws IndexOutOfRangeException. With no tokens, which is the case for every property in
		// this class, the loop body never runs.
		for (int i = 0; i < tokens.Length; i += 2)
		{
			// string.Replace substitutes every ordinal occurrence, and each pair works on the
			// output of the previous one. For example, the pairs ("{a}", "{b}") and ("{b}", "x")
			// turn "{a}{b}" into "xx", because the first pair creates a new "{b}" that the second
			// pair then replaces. A null result from the lookup makes this call throw.
			result = result.Replace(tokens[i], tokens[i + 1]);
		}
		// The comparison is exact and ordinal, so an app name that differs only in case or spacing
		// from "ArcGIS Pro" still triggers the rewrite.
		if (FrameworkApplication.AppName != "ArcGIS Pro")
		{
			// Any exception from the regex step is caught and discarded, and result keeps the text
			// it had after token replacement. That includes the ArgumentNullException raised when
			// the lookup returned null, so the method then returns null instead of throwing.
			try
			{
				// The \b anchors require a word boundary on both sides, so "Open ArcGIS Pro now"
				// becomes "Open MyApp now" for an app name of "MyApp", while "ArcGIS Project" is
				// left as is because "Pro" is followed by a letter. The app name is used as a .NET
				// replacement pattern, so a "$" sequence in it is read as substitution syntax
				// rather than taken literally.
				result = Regex.Replace(result, @"\bArcGIS Pro\b", FrameworkApplication.AppName);
			}
			catch
			{
			}
		}
		// The returned string is a new instance on each call whenever a replacement changed it, so
		// callers should compare values, not references.
		return result;
	}

	/// <summary>
	/// Each property like this one is a computed getter, not a stored value. Reading it twice
	/// repeats the resource lookup and the rewrite steps, and the two reads may differ if the UI
	/// culture changed in between.
	/// </summary>
	public static string Add => GetResourceString("Add");

	public static string AGPFile_Desc => GetResourceString("AGPFile_Desc");

	/// <summary>
	/// Returned exactly as looked up plus the app-name step; no arguments are substituted in this
	/// class, so any placeholders in the text reach the caller unchanged.
	/// </summary>
	public static string Exception_ErrorFMT => GetResourceString("Exception_ErrorFMT");

	/// <summary>
	/// Because the key string repeats the property name, renaming this property without renaming
	/// the resource entry leaves the getter looking up a key that no longer exists.
	/// </summary>
	public static string ProjectCloudDriveSaveAsException => GetResourceString("ProjectCloudDriveSaveAsException");

	public static string ProjectSaveException => GetResourceString("ProjectSaveException");

	public static string ProjectSavePathNotFoundException => GetResourceString("ProjectSavePathNotFoundException");

	public static string ProjectSaveDiskFullException => GetResourceString("ProjectSaveDiskFullException");

	public static string ProjectSaveWriteErrorException => GetResourceString("ProjectSaveWriteErrorException");

	public static string ProjectSaveGeneralPortalException => GetResourceString("ProjectSaveGeneralPortalException");

	public static string ProjectSaveNotActivePortalException => GetResourceString("ProjectSaveNotActivePortalException");

	public static string ProjectSaveNoPortalUrlException => GetResourceString("ProjectSaveNoPortalUrlException");

	public static string ProjectSaveNotSignedOnException => GetResourceString("ProjectSaveNotSignedOnException");

	public static string ProjectSaveCannotGetTokenException => GetResourceString("ProjectSaveCannotGetTokenException");

	public static string ProjectSaveNotExistException => GetResourceString("ProjectSaveNotExistException");

	public static string ProjectSaveNotAuthorizedException => GetResourceString("ProjectSaveNotAuthorizedException");

	public static string ProjectSaveExceedLimitPreCheckException => GetResourceString("ProjectSaveExceedLimitPreCheckException");

	public static string ProjectSaveExceedLimitPostCheckException => GetResourceString("ProjectSaveExceedLimitPostCheckException");

	public static string ProjectSaveFailedToConnectException => GetResourceString("ProjectSaveFailedToConnectException");

	public static string ProjectSaveAsPortal2PortalNoImplException => GetResourceString("ProjectSaveAsPortal2PortalNoImplException");

	public static string ProjectSaveAcquireLockFailedException => GetResourceString("ProjectSaveAcquireLockFailedException");

	public static string ProjectSaveFileSizeExceedLimitException => GetResourceString("ProjectSaveFileSizeExceedLimitException");

	public static string ProjectSaveMD5HashComparisonException => GetResourceString("ProjectSaveMD5HashComparisonException");

	public static string ProjectSaveTimedOutException => GetResourceString("ProjectSaveTimedOutException");

	public static string ProjectSaveCanceledException => GetResourceString("ProjectSaveCanceledException");

	public static string ProjectSaveGeneralFailureException => GetResourceString("ProjectSaveGeneralFailureException");

	/// <summary>
	/// Open-related message properties follow the same pattern as the save group above; each key is
	/// independent, so adding a message means adding both a resource entry and a matching getter.
	/// </summary>
	public static string ProjectOpenException => GetResourceString("ProjectOpenException");

	public static string OpenProjectNotLoggedInException => GetResourceString("OpenProjectNotLoggedInException");

	public static string OpenProProjectGeneralFailureException => GetResourceString("OpenProProjectGeneralFailureException");

	public static string OpenProProjectWriteCacheFailureException => GetResourceString("OpenProProjectWriteCacheFailureException");

	public static string OpenProProjectPortalIsNotActiveException => GetResourceString("OpenProProjectPortalIsNotActiveException");

	public static string OpenProProjectPortalCorruptedProjectException => GetResourceString("OpenProProjectPortalCorruptedProjectException");

	public static string OpenProProjectPortalConnectionDoesNotExistException => GetResourceString("OpenProProjectPortalConnectionDoesNotExistException");

	public static string OpenProProjectNotExistException => GetResourceString("OpenProProjectNotExistException");

	public static string OpenProProjectNotAuthorizedException => GetResourceString("OpenProProjectNotAuthorizedException");

	public static string OpenProProjectNetworkNotAvailabledException => GetResourceString("OpenProProjectNetworkNotAvailabledException");

	public static string OpenProProjectAlreadyOpenException => GetResourceString("OpenProProjectAlreadyOpenException");

	public static string OpenProProjectBothNewVersionException => GetResourceString("OpenProProjectBothNewVersionException");

	public static string OpenProProjectLocalNewVersionException => GetResourceString("OpenProProjectLocalNewVersionException");

	public static string OpenProProjectPortalNewVersionException => GetResourceString("OpenProProjectPortalNewVersionException");

	public static string OpenProProjectBothOldVersionException => GetResourceString("OpenProProjectBothOldVersionException");

	public static string OpenProProjectLocalOldVersionException => GetResourceString("OpenProProjectLocalOldVersionException");

	public static string OpenProProjectPortalOldVersionException => GetResourceString("OpenProProjectPortalOldVersionException");

	/// <summary>
	/// The Open and Save variants for the default geodatabase, toolbox and home folder are separate
	/// keys, so their texts can be localized and changed independently of one another.
	/// </summary>
	public static string OpenProjectMissingDefaultGeodatabaseException => GetResourceString("OpenProjectMissingDefaultGeodatabaseException");

	public static string OpenProjectMissingDefaultToolboxException => GetResourceString("OpenProjectMissingDefaultToolboxException");

	public static string OpenProjectMissingDefaultHomeFolderException => GetResourceString("OpenProjectMissingDefaultHomeFolderException");

	public static string SaveProjectMissingDefaultGeodatabaseException => GetResourceString("SaveProjectMissingDefaultGeodatabaseException");

	public static string SaveProjectMissingDefaultToolboxException => GetResourceString("SaveProjectMissingDefaultToolboxException");

	public static string SaveProjectMissingDefaultHomeFolderException => GetResourceString("SaveProjectMissingDefaultHomeFolderException");

	public static string SaveProjectInvalidDefaultGeodatabaseException => GetResourceString("SaveProjectInvalidDefaultGeodatabaseException");

	public static string SaveProjectInvalidDefaultToolboxException => GetResourceString("SaveProjectInvalidDefaultToolboxException");

	public static string SaveProjectInvalidDefaultHomeFolderException => GetResourceString("SaveProjectInvalidDefaultHomeFolderException");

	public static string OpenProProjectIsLockedException => GetResourceString("OpenProProjectIsLockedException");

	public static string OpenProProjectOnlineItemDownloadFailed => GetResourceString("OpenProProjectOnlineItemDownloadFailed");

	/// <summary>
	/// Captions and prompts such as this one pass through the app-name rewrite as well, so any
	/// whole-word "ArcGIS Pro" in them shows the running application's name.
	/// </summary>
	public static string ProjectCaption => GetResourceString("ProjectCaption");

	/// <summary>
	/// Like Exception_ErrorFMT, this text is handed back without any argument substitution; the
	/// caller supplies any values.
	/// </summary>
	public static string ProjectDirtySavePromptFMT => GetResourceString("ProjectDirtySavePromptFMT");

	public static string ProjectErrorOnClose => GetResourceString("ProjectErrorOnClose");

	public static string ProjectErrorOnImportMapFMT => GetResourceString("ProjectErrorOnImportMapFMT");

	public static string ProjectErrorOnOpenFMT => GetResourceString("ProjectErrorOnOpenFMT");

	public static string ProjectErrorOnOpenCannotAquireLock => GetResourceString("ProjectErrorOnOpenCannotAquireLock");

	public static string ProjectErrorOnRemoveItemFMT => GetResourceString("ProjectErrorOnRemoveItemFMT");

	public static string ProjectErrorOnSave => GetResourceString("ProjectErrorOnSave");

	public static string ProjectErrorOnSaveToPortal => GetResourceString("ProjectErrorOnSaveToPortal");

	public static string ProjectErrorOnSaveCannotAquireLock => GetResourceString("ProjectErrorOnSaveCannotAquireLock");

	public static string ProjectInUse => GetResourceString("ProjectInUse");

	/// <summary>
	/// Key spelling is kept verbatim, including "Unknow" in the following keys, because it must
	/// match the resource entries character for character.
	/// </summary>
	public static string ProjectItem2DMapCat => GetResourceString("ProjectItem2DMapCat");

	public static string ProjectItem2DMapDesc => GetResourceString("ProjectItem2DMapDesc");

	public static string ProjectItemDatabaseCategory => GetResourceString("ProjectItemDatabaseCategory");

	public static string ProjectItemGeoDatabaseDescription => GetResourceString("ProjectItemGeoDatabaseDescription");

	public static string ProjectItemToolboxDescription => GetResourceString("ProjectItemToolboxDescription");

	public static string ProjectItemToolsCategory => GetResourceString("ProjectItemToolsCategory");

	public static string ProjectItemUnknowCat => GetResourceString("ProjectItemUnknowCat");

	public static string ProjectItemUnknowDesc => GetResourceString("ProjectItemUnknowDesc");

	public static string ProjectItemUnknowName => GetResourceString("ProjectItemUnknowName");

	public static string ProjectMissing => GetResourceString("ProjectMissing");

	public static string ProjectOpenCaption => GetResourceString("ProjectOpenCaption");

	public static string ProjectOpenFailure => GetResourceString("ProjectOpenFailure");

	public static string ProjectSaveAsCaption => GetResourceString("ProjectSaveAsCaption");

	public static string ProjectSaveNoPermission => GetResourceString("ProjectSaveNoPermission");

	public static string Project_Untitled => GetResourceString("Project_Untitled");

	/// <summary>
	/// Backstage messages are looked up by key like all the others; none of them receives token
	/// pairs from these getters.
	/// </summary>
	public static string Backstage_ExistingGDBNotSpecified => GetResourceString("Backstage_ExistingGDBNotSpecified");

	public static string Backstage_FailToCreateDir => GetResourceString("Backstage_FailToCreateDir");

	public static string Backstage_FolderBrowserDlgDescription => GetResourceString("Backstage_FolderBrowserDlgDescription");

	public static string Backstage_GDBNotExist => GetResourceString("Backstage_GDBNotExist");

	public static string Backstage_NoGDB => GetResourceString("Backstage_NoGDB");

	public static string Backstage_NoName => GetResourceString("Backstage_NoName");

	public static string Backstage_ProjectLocation => GetResourceString("Backstage_ProjectLocation");

	public static string Backstage_SaveProjectExists => GetResourceString("Backstage_SaveProjectExists");

	public static string Backstage_SaveProjectInvalidFileName => GetResourceString("Backstage_SaveProjectInvalidFileName");

	public static string ProjectErrorCreate => GetResourceString("ProjectErrorCreate");

	public static string SaveAs_Confirm => GetResourceString("SaveAs_Confirm");

	public static string ProjectDefaultDatabaseName => GetResourceString("ProjectDefaultDatabaseName");

	/// <summary>
	/// The missing space before =&gt; has no effect; this is the same expression-bodied getter form
	/// used throughout.
	/// </summary>
	public static string CloseProjectProgress=> GetResourceString("CloseProjectProgress");

	public static string PreparingCloseProjectProgress=> GetResourceString("PreparingCloseProjectProgress");

	public static string CreateProjectProgress=> GetResourceString("CreateProjectProgress");

	public static string RestoreProjectProgress=> GetResourceString("RestoreProjectProgress");

	public static string UnpackingProjectProgress=> GetResourceString("UnpackingProjectProgress");

	/// <summary>
	/// The key keeps the spelling "Progess", which must match the resource entry exactly for the
	/// lookup to succeed.
	/// </summary>
	public static string OpenProjectProgess=> GetResourceString("OpenProjectProgess");

	public static string SaveProjectProgress=> GetResourceString("SaveProjectProgress");

	public static string ImportProjectItemProgress => GetResourceString("ImportProjectItemProgress");

	public static string RemoveProjectItemProgress=> GetResourceString("RemoveProjectItemProgress");

	/// <summary>
	/// Unit abbreviations are localized per UI culture like every other string here, so displayed
	/// abbreviations follow the thread's culture at read time.
	/// </summary>
	public static string UnitAbbrevAcre => GetResourceString("UnitAbbrevAcre");

	public static string UnitAbbrevCentimeter => GetResourceString("UnitAbbrevCentimeter");

	public static string UnitAbbrevDegree => GetResourceString("UnitAbbrevDegree");

	public static string UnitAbbrevFoot => GetResourceString("UnitAbbrevFoot");

	public static string UnitAbbrevHectare => GetResourceString("UnitAbbrevHectare");

	public static string UnitAbbrevInch => GetResourceString("UnitAbbrevInch");

	public static string UnitAbbrevKilometer => GetResourceString("UnitAbbrevKilometer");

	public static string UnitAbbrevMeter => GetResourceString("UnitAbbrevMeter");

	public static string UnitAbbrevMile => GetResourceString("UnitAbbrevMile");

	public static string UnitAbbrevMillimeter => GetResourceString("UnitAbbrevMillimeter");

	public static string UnitAbbrevPoint => GetResourceString("UnitAbbrevPoint");

	public static string UnitAbbrevRadian => GetResourceString("UnitAbbrevRadian");

	public static string UnitAbbrevSqFoot => GetResourceString("UnitAbbrevSqFoot");

	public static string UnitAbbrevSqKm => GetResourceString("UnitAbbrevSqKm");

	public static string UnitAbbrevSqM => GetResourceString("UnitAbbrevSqM");

	public static string UnitAbbrevSqMile => GetResourceString("UnitAbbrevSqMile");

	public static string UnitAbbrevSqYd => GetResourceString("UnitAbbrevSqYd");

	public static string UnitAbbrevYard => GetResourceString("UnitAbbrevYard");

	/// <summary>
	/// Singular and plural unit names are separate keys, such as UnitNameAcre and UnitNameAcres, so
	/// choosing between them is left to the caller; nothing here looks at a count.
	/// </summary>
	public static string UnitNameAcre => GetResourceString("UnitNameAcre");

	public static string UnitNameAcres => GetResourceString("UnitNameAcres");

	public static string UnitNameCentimeter => GetResourceString("UnitNameCentimeter");

	public static string UnitNameCentimeters => GetResourceString("UnitNameCentimeters");

	public static string UnitNameDegree => GetResourceString("UnitNameDegree");

	public static string UnitNameDegrees => GetResourceString("UnitNameDegrees");

	public static string UnitNameFeet => GetResourceString("UnitNameFeet");

	public static string UnitNameFoot => GetResourceString("UnitNameFoot");

	public static string UnitNameHectare => GetResourceString("UnitNameHectare");

	public static string UnitNameHectares => GetResourceString("UnitNameHectares");

	public static string UnitNameInch => GetResourceString("UnitNameInch");

	public static string UnitNameInches => GetResourceString("UnitNameInches");

	public static string UnitNameKilometer => GetResourceString("UnitNameKilometer");

	public static string UnitNameKilometers => GetResourceString("UnitNameKilometers");

	public static string UnitNameMeter => GetResourceString("UnitNameMeter");

	public static string UnitNameMeters => GetResourceString("UnitNameMeters");

	public static string UnitNameMile => GetResourceString("UnitNameMile");

	public static string UnitNameMiles => GetResourceString("UnitNameMiles");

	public static string UnitNameMillimeter => GetResourceString("UnitNameMillimeter");

	public static string UnitNameMillimeters => GetResourceString("UnitNameMillimeters");

	public static string UnitNamePoint => GetResourceString("UnitNamePoint");

	public static string UnitNamePoints => GetResourceString("UnitNamePoints");

	public static string UnitNameRadian => GetResourceString("UnitNameRadian");

	public static string UnitNameRadians => GetResourceString("UnitNameRadians");

	public static string UnitNameSqFeet => GetResourceString("UnitNameSqFeet");

	public static string UnitNameSqFoot => GetResourceString("UnitNameSqFoot");

	public static string UnitNameSqKm => GetResourceString("UnitNameSqKm");

	public static string UnitNameSqKms => GetResourceString("UnitNameSqKms");

	public static string UnitNameSqMeter => GetResourceString("UnitNameSqMeter");

	public static string UnitNameSqMeters => GetResourceString("UnitNameSqMeters");

	public static string UnitNameSqMile => GetResourceString("UnitNameSqMile");

	public static string UnitNameSqMiles => GetResourceString("UnitNameSqMiles");

	public static string UnitNameSqYd => GetResourceString("UnitNameSqYd");

	public static string UnitNameSqYds => GetResourceString("UnitNameSqYds");

	public static string UnitNameYard => GetResourceString("UnitNameYard");

	public static string UnitNameYards => GetResourceString("UnitNameYards");

	/// <summary>
	/// The key spelling "Singed" is kept as it stands; the getter and the resource entry must agree
	/// on it.
	/// </summary>
	public static string AGOLNotSingedInStatusMsg => GetResourceString("AGOLNotSingedInStatusMsg");

	public static string AGOLSignInCmdName => GetResourceString("AGOLSignInCmdName");

	public static string AGOLSignOutCmdName => GetResourceString("AGOLSignOutCmdName");

	/// <summary>
	/// Gallery action labels go through the same culture lookup and app-name rewrite as the message
	/// strings.
	/// </summary>
	public static string GalleryActionLabel => GetResourceString("GalleryActionLabel");

	public static string GalleryActionOpenInMapViewLabel => GetResourceString("GalleryActionOpenInMapViewLabel");

	public static string GalleryActionRemoveProjectItemLabel => GetResourceString("GalleryActionRemoveProjectItemLabel");

	public static string GalleryActionAddToActiveMapLabel => GetResourceString("GalleryActionAddToActiveMapLabel");

	public static string GalleryActionOpenInGlobeViewLabel => GetResourceString("GalleryActionOpenInGlobeViewLabel");

	public static string GalleryActionOpenInSceneViewLabel => GetResourceString("GalleryActionOpenInSceneViewLabel");

	public static string GalleryActionZoomToExtentLabel => GetResourceString("GalleryActionZoomToExtentLabel");

	public static string GalleryActionOpenViewLabel => GetResourceString("GalleryActionOpenViewLabel");

	/// <summary>
	/// Tooltip getters are ordinary lookups as well; a missing key here surfaces as null through
	/// the swallowed regex exception described above.
	/// </summary>
	public static string ProjectBackNavTooltip => GetResourceString("ProjectBackNavTooltip");

	public static string ProjectGalleryNavTooltip => GetResourceString("ProjectGalleryNavTooltip");

	public static string ProjectTreeNavTooltip => GetResourceString("ProjectTreeNavTooltip");

	public static string ProjectAssetsNavTooltip => GetResourceString("ProjectAssetsNavTooltip");

	/// <summary>
	/// These project-type labels are fetched on each read, so a bound label re-reads the culture
	/// only when its binding asks for the value again.
	/// </summary>
	public static string ProjectTypeComputer => GetResourceString("ProjectTypeComputer");

	public static string ProjectTypeOnline => GetResourceString("ProjectTypeOnline");

	public static string ProjectTypeRecentProjects => GetResourceString("ProjectTypeRecentProjects");

	public static string ProjectCreateProject => GetResourceString("ProjectCreateProject");

	/// <summary>
	/// Backstage titles use their own keys, distinct from the similarly worded StartPage keys that
	/// follow.
	/// </summary>
	public static string BackStageNewTitle => GetResourceString("BackStageNewTitle");

	public static string BackStageOpenTitle => GetResourceString("BackStageOpenTitle");

	public static string ProjectEditDialogCancel => GetResourceString("ProjectEditDialogCancel");

	public static string ProjectEditDialogLocationLabel => GetResourceString("ProjectEditDialogLocationLabel");

	public static string ProjectEditDialogNameLabel => GetResourceString("ProjectEditDialogNameLabel");

	public static string ProjectEditDialogOK => GetResourceString("ProjectEditDialogOK");

	public static string BackStagePortalTitle => GetResourceString("BackStagePortalTitle");

	public static string ProjectStartPageTitle => GetResourceString("ProjectStartPageTitle");

	public static string BackStageBrowse => GetResourceString("BackStageBrowse");

	/// <summary>
	/// The StartPage strings are read on every access like the rest, with no cached copy kept
	/// between reads.
	/// </summary>
	public static string StartPageCreateNewProject => GetResourceString("StartPageCreateNewProject");

	public static string StartPageOpenAnotherProject => GetResourceString("StartPageOpenAnotherProject");

	public static string StartPageOpenAnotherTemplate => GetResourceString("StartPageOpenAnotherTemplate");

	public static string StartPageOpenExistingProject => GetResourceString("StartPageOpenExistingProject");

	public static string StartPageOpenRecentProject => GetResourceString("StartPageOpenRecentProject");

	public static string StartPageSelectTemplate => GetResourceString("StartPageSelectTemplate");

	public static string StartPageSelectTemplateShort => GetResourceString("StartPageSelectTemplateShort");

	public static string ProjectEditDialogDefaultGeodatabaseLabel => GetResourceString("ProjectEditDialogDefaultGeodatabaseLabel");

	/// <summary>
	/// This is the last getter here; any new string added below it follows the same single-argument
	/// GetResourceString call with the key equal to the property name.
	/// </summary>
	public static string CurrentProject_SettingsPageTitle => GetResourceString("CurrentProject_SettingsPageTitle");
}
