/*
 * Static helpers for the sharing pane. They validate and clean names and paths against several
 * character sets, look up layer, map and server details, read settings and feature flags from the
 * registry, and build manifest entries for web map and web scene sharing sessions. Most methods
 * stand alone, but some share static state. OpenSharingPane stores the locator or geodata path
 * that GetSharingItemID returns later, and the resource manager and the SLPK threshold are read
 * once and then cached. The character arrays at the end drive IsValidFileName, UpdateFileName and
 * GetInvalidCharsInName together. OpenSharingPane either opens the pane fresh or compares the
 * request with the view model already shown and, after an optional confirmation, resets the
 * session and starts again.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Controls;
using ArcGIS.Desktop.Sharing.Properties;
using ArcGIS.Core.CIM;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Sharing
{
	/// <summary>
	/// Implements ISharingUtilities by forwarding its explicit members to the static methods below,
	/// so callers using the interface and callers using the class get the same checks.
	/// </summary>
	internal class SharingUtilities : ISharingUtilities
	{
		#region private internal methods
		/// <summary>
		/// An unresolved URI gives false, so an unknown layer is never reported as broken;
		/// otherwise true only for the Broken connection status.
		/// </summary>
		internal static bool DoesLayerHaveBrokenDataSource(string layerURI)
		{
			var lc = SharingModule.MappingInternal.GetLayer(layerURI);
			if (lc == null)
				return false;
			return lc.ConnectionStatus == ConnectionStatus.Broken;
		}

		/// <summary>
		/// Builds a display name from the layer's group ancestry joined with backslashes, and adds
		/// ':n' when the layer is not the first of its same-named siblings. For Roads inside group
		/// Sub inside group Top, the walk prepends Sub and then Top, giving Top\Sub\Roads. A second
		/// Roads with the same parent listed in Map.Layers gives Top\Sub\Roads:1. An unresolved URI
		/// is returned unchanged.
		/// </summary>
		internal static string GetLayerDisplayName(string layerURI)
		{
			var lc = SharingModule.MappingInternal.GetLayer(layerURI);
			if (lc == null)
				return layerURI;

			// Siblings with the same name and parent, taken from the map's Layers; this layer's
			// position among them supplies the suffix.
			IEnumerable<Layer> allLayers = lc.Map.Layers.Where(l => l.Name == lc.Name && l.Parent == lc.Parent);

			ILayerContainer lcParent = lc.Parent;
			string returnName = lc.Name;
			string namePrefix = string.Empty;
			// Climbs parents until one is not a Layer, prepending each group name so the nearest
			// group ends up last, just before the layer name.
			while (lcParent != null)
			{
				Layer parentLayer = lcParent as Layer;
				if (parentLayer == null)
					break;

				if (!string.IsNullOrEmpty(namePrefix))
					namePrefix = parentLayer.Name + "\\" + namePrefix;
				else
					namePrefix = parentLayer.Name;

				lcParent = parentLayer.Parent;
			}

			returnName = string.IsNullOrEmpty(namePrefix) ? returnName : namePrefix + "\\" + returnName;

			string returnValue = returnName;
			if (allLayers.Count() > 0)
			{
				// Index 0 (first occurrence) and -1 (not in the list) both leave the name without
				// a suffix.
				int iDupIndex = allLayers.ToList().IndexOf(lc);
				if (iDupIndex > 0)
					returnValue = $"{returnName}:{iDupIndex}";
			}

			return returnValue;
		}

		/// <summary>
		/// Read install folder. Check CurrentUser registry first, if not found, check LocalMachine registry
		/// </summary>
		/// <returns></returns>
		internal static string GetInstallDir()
		{
			string installLocation = ReadInstallLocation(true);
			if (string.IsNullOrEmpty(installLocation))
				installLocation = ReadInstallLocation(false);
			return installLocation;
		}

		/// <summary>
		/// Reads the installed directory of ArcGIS. This can return Null.
		/// </summary>
		/// <returns>The install dir of ArcGIS or null.</returns>
		internal static string ReadInstallLocation(bool isCurrentUser = true)
		{
			// An empty string, not null, comes back when the key or the InstallDir value is
			// missing; GetInstallDir tests IsNullOrEmpty, so either form triggers its LocalMachine
			// fallback.
			string installLocation = string.Empty;
			// The subkey name is built from the running product ID, so each product reads its own
			// key.
			string keyName = @"Software\ESRI\" + ArcGIS.Desktop.Internal.Framework.FrameworkApplication.ProductID;
			RegistryKey key = null;
			if (isCurrentUser)
				key = Registry.CurrentUser.OpenSubKey(keyName);
			else
				key = Registry.LocalMachine.OpenSubKey(keyName);
			if (key != null)
			{
				object value = key.GetValue("InstallDir");
				if (value != null)
					installLocation = value.ToString();
				// Closing is needed only when a key was opened; a null key has nothing to close.
				key.Close();
			}
			return installLocation;
		}

		/// <summary>
		/// Maps a REST service type name to the enum by exact, case-sensitive comparison.
		/// PointCloudServer shares the SceneServer value and ElevationServer shares ImageServer.
		/// Any unlisted name gives Unknown, and a null name throws on the first Equals.
		/// </summary>
		public static eSVCServiceType GetSVCServiceType(string serviceTypeName)
		{
			if (serviceTypeName.Equals("MapServer"))
				return eSVCServiceType.MapServer;

			if (serviceTypeName.Equals("FeatureServer"))
				return eSVCServiceType.FeatureServer;

			if (serviceTypeName.Equals("SceneServer"))
				return eSVCServiceType.SceneServer;
			if (serviceTypeName.Equals("PointCloudServer"))
				return eSVCServiceType.SceneServer;

			if (serviceTypeName.Equals("ElevationServer"))
				return eSVCServiceType.ImageServer;

			if (serviceTypeName.Equals("VectorTileServer"))
				return eSVCServiceType.VectorTileServer;

			if (serviceTypeName.Equals("GeocodeServer"))
				return eSVCServiceType.GeocodeServer;

			if (serviceTypeName.Equals("GeoDataServer"))
				return eSVCServiceType.GeoDataServer;

			if (serviceTypeName.Equals("GeometryServer"))
				return eSVCServiceType.GeometryServer;

			if (serviceTypeName.Equals("GlobeServer"))
				return eSVCServiceType.GlobeServer;

			if (serviceTypeName.Equals("GPServer"))
				return eSVCServiceType.GPServer;

			if (serviceTypeName.Equals("ImageServer"))
				return eSVCServiceType.ImageServer;

			if (serviceTypeName.Equals("SearchServer"))
				return eSVCServiceType.SearchServer;

			if (serviceTypeName.Equals("WorkFlowManagerServer"))
				return eSVCServiceType.WorkFlowManagerServer;

			if (serviceTypeName.Equals("KMLServer"))
				return eSVCServiceType.KMLServer;

			return eSVCServiceType.Unknown;
		}

		/// <summary>
		/// Returns the item that a service type shares. Map, feature, scene and vector tile
		/// services use the active map view's map URI; geocode and geodata services use the path
		/// OpenSharingPane last stored. Null means there is no project or no active map view, and
		/// an empty string means the type has no item here.
		/// </summary>
		public static string GetSharingItemID(eSVCServiceType eServiceType)
		{
			string sharingItemID = "";
			switch (eServiceType)
			{
				case eSVCServiceType.MapServer:
				case eSVCServiceType.FeatureServer:
				case eSVCServiceType.SceneServer:
				case eSVCServiceType.VectorTileServer:
					{
						if (Project.Current == null)
							return null;
						MapViewInternal mv = SharingModule.MappingInternal.ActiveMapView;
						if (mv == null)
							return null;
						sharingItemID = mv.MapURI;
					}
					break;

				case eSVCServiceType.GeocodeServer:
					sharingItemID = _locatorPath;
					break;

				case eSVCServiceType.GeoDataServer:
					sharingItemID = _geodataPath;
					break;

				default:
					break;
			}

			return sharingItemID;
		}

		/// <summary>
		/// Same branching as GetSharingItemID but returns the active map's name; every other type
		/// gives an empty string.
		/// </summary>
		public static string GetSharingItemName(eSVCServiceType eServiceType)
		{
			string sharingItemName = "";
			switch (eServiceType)
			{
				case eSVCServiceType.MapServer:
				case eSVCServiceType.FeatureServer:
				case eSVCServiceType.SceneServer:
				case eSVCServiceType.VectorTileServer:
					{
						if (Project.Current == null)
							return null;
						MapViewInternal mv = SharingModule.MappingInternal.ActiveMapView;
						if (mv == null)
							return null;

						sharingItemName = mv.Map.Name;
					}
					break;

				default:
					break;
			}

			return sharingItemName;
		}

		/// <summary>
		/// Null when no project is open, otherwise the project's URI.
		/// </summary>
		public static string GetOnPremisePath()
		{
			Project prj = Project.Current;
			if (prj == null)
				return null;

			return prj.URI;
		}

		/// <summary>
		/// When a file already exists, ' ({0})' is inserted before the extension and
		/// GetNextFilename picks the index. For C:\out\a.mpkx with a.mpkx and a (1).mpkx present,
		/// the pattern is C:\out\a ({0}).mpkx and the result is C:\out\a (2).mpkx.
		/// </summary>
		public static string NextAvailableFilename(string path)
		{
			// Short-cut if already available
			if (!File.Exists(path))
				return path;

			// If path has extension then insert the number pattern just before the extension and return next filename
			if (Path.HasExtension(path))
				return GetNextFilename(path.Insert(path.LastIndexOf(Path.GetExtension(path)), SharingUtilities.numberPattern));

			// Otherwise just append the pattern to the path and return next filename
			return GetNextFilename(path + SharingUtilities.numberPattern);
		}

		#endregion

		#region public methods

		#region check for valid file name/folder path

		/// <summary>
		/// Method   : IsValidFileName
		/// Purpose  : Check if a given file name containing a given set of special invalid characters
		/// </summary>

		bool ISharingUtilities.IsValidFileName(string fileName, bool isServiceName, bool isOverwriteFolder, bool forPackaging, bool isServerFolder, bool isMapServiceName, bool isWebMap)
		{
			// The interface form uses isPortalProject = false; the portal-project variant below
			// differs only in also rejecting commas and periods.
			return SharingUtilities.IsValidFileName(fileName, isServiceName, isOverwriteFolder, forPackaging, isServerFolder, isMapServiceName, isWebMap);
		}

		bool ISharingUtilities.IsValidFileNameForPortalProjects(string fileName, bool isServiceName, bool isOverwriteFolder, bool forPackaging, bool isServerFolder, bool isMapServiceName, bool isWebMap)
		{
			return SharingUtilities.IsValidFileName(fileName, isServiceName, isOverwriteFolder, forPackaging, isServerFolder, isMapServiceName, isWebMap, true);
		}

		/// <summary>
		/// Checks run in a fixed order. The OS invalid file-name characters always apply, then one
		/// extra set chosen by priority (server folder, then service name, then packaging), then
		/// the portal-project set. With isWebMap, the WebMapNameSpecialValidChars are exempt from
		/// the OS, service and package sets but not from the server-folder or portal-project sets.
		/// Null is invalid, and an empty string passes.
		/// </summary>
		public static bool IsValidFileName(string fileName, bool isServiceName = false, bool isOverwriteFolder = false, bool forPackaging = true, bool isServerFolder = false, bool isMapServiceName = false, bool isWebMap = false, bool isPortalProject = false)
		{
			if (fileName == null)
				return false;

			// Check for invalid character
			foreach (char invalidChar in Path.GetInvalidFileNameChars())
			{
				if (isWebMap && WebMapNameSpecialValidChars.Contains(invalidChar))
					continue;

				if (fileName.Contains(invalidChar))
					return false;
			}

			// Returns before the extra sets and before the portal-project check, so an overwrite
			// folder name is judged only against the OS set.
			if (isOverwriteFolder)	// Name given as "Base(static) folder\Create(private) folder"
				return true;

			if (isServerFolder)
			{
				foreach (char specialInvalidChar in ServerFolderNameSpecialInvalidChars)
				{
					if (fileName.Contains(specialInvalidChar))
						return false;
				}
			}
			else if (isServiceName)
			{
				// Map service names also reject the space character; other service names allow it.
				foreach (char specialInvalidChar in isMapServiceName ? MapServiceNameSpecialInvalidChars : ServiceNameSpecialInvalidChars)
				{
					if (isWebMap && WebMapNameSpecialValidChars.Contains(specialInvalidChar))
						continue;

					if (fileName.Contains(specialInvalidChar))
						return false;
				}
			}
			else if (forPackaging)
			{
				foreach (char specialInvalidChar in PackageNameSpecialInvalidChars)
				{
					if (isWebMap && WebMapNameSpecialValidChars.Contains(specialInvalidChar))
						continue;

					if (fileName.Contains(specialInvalidChar))
						return false;
				}
			}

			if (isPortalProject)
			{
				foreach (char specialInvalidChar in PortalProjectSpecialInValidChars)
				{
					if (fileName.Contains(specialInvalidChar))
						return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Method   : UpdateFileName
		/// Purpose  : Build a valid file name or full file path replacing invalid characters with default replace char.
		/// </summary>
		public static string UpdateFileName(string fileName, bool isServiceName = false, bool isWebMap = false)
		{
			// Returns the name untouched when IsValidFileName accepts it under service or package
			// rules. That early check ignores isWebMap, so a web map name holding an exempt
			// character such as ':' still goes through replacement, where the exempt characters
			// are then skipped. Each offending character becomes DefaultReplaceChar, and the name
			// is trimmed after the OS pass, so edge spaces go. For service name 'roads?2' the
			// result is 'roads_2'. Null gives an empty string.
			if (fileName == null)
				return "";

			string validFileName = fileName;
			if (IsValidFileName(validFileName, isServiceName))
				return validFileName;

			// Check for invalid characters
			foreach (char invalidChar in Path.GetInvalidFileNameChars())
			{
				if (isWebMap && WebMapNameSpecialValidChars.Contains(invalidChar))
					continue;

				if (validFileName.Contains(invalidChar))
					validFileName = validFileName.Replace(invalidChar, SharingUtilities.DefaultReplaceChar);
			}
			// Service names are cleaned with the general service set, which keeps spaces; the
			// map-service set that bans spaces is not used here.
			if (isServiceName)
			{
				validFileName = validFileName.Trim();
				foreach (char specialInvalidChar in ServiceNameSpecialInvalidChars)
				{
					if (isWebMap && WebMapNameSpecialValidChars.Contains(specialInvalidChar))
						continue;

					if (validFileName.Contains(specialInvalidChar))
						validFileName = validFileName.Replace(specialInvalidChar, SharingUtilities.DefaultReplaceChar);
				}
			}
			else
			{
				validFileName = validFileName.Trim();
				foreach (char specialInvalidChar in PackageNameSpecialInvalidChars)
				{
					if (isWebMap && WebMapNameSpecialValidChars.Contains(specialInvalidChar))
						continue;

					if (validFileName.Contains(specialInvalidChar))
						validFileName = validFileName.Replace(specialInvalidChar, SharingUtilities.DefaultReplaceChar);
				}
			}
			return validFileName;
		}

		/// <summary>
		/// Method   : GetInvalidCharsInName
		/// Purpose  : Get a list of invalid name charatcers in a given file name.
		/// </summary>
		string ISharingUtilities.GetInvalidCharsInName(string fileName, bool isServiceName, bool isServerFolder, bool isMapServiceName, bool isWebMap)
		{
			return SharingUtilities.GetInvalidCharsInName(fileName, isServiceName, isServerFolder, isMapServiceName, isWebMap);
		}

		string ISharingUtilities.GetInvalidCharsInNameForPortalProjects(string fileName, bool isServiceName, bool isServerFolder, bool isMapServiceName, bool isWebMap)
		{
			return SharingUtilities.GetInvalidCharsInName(fileName, isServiceName, isServerFolder, isMapServiceName, isWebMap, true);
		}
		/// <summary>
		/// Lists each distinct offending character once, in order of first appearance, separated by
		/// commas. The checked set is the OS set, plus the server-folder set when asked, plus
		/// either the service set (map-service when isMapServiceName) or the package set, plus the
		/// portal-project set. Unlike IsValidFileName, the server-folder and service sets add up
		/// here. The name is trimmed first. For 'a?b*?' the result is '?,*'.
		/// </summary>
		public static string GetInvalidCharsInName(string fileName, bool isServiceName = false, bool isServerFolder = false, bool isMapServiceName = false, bool isWebMap = false, bool isPortalProject = false)
		{
			if (fileName == null)
				return "";

			string invalid = "";
			string invalidChars = new string(Path.GetInvalidFileNameChars());

			if (isServerFolder)
				invalidChars += new string(ServerFolderNameSpecialInvalidChars);
			if (isServiceName)
				invalidChars += new string(isMapServiceName ? MapServiceNameSpecialInvalidChars : ServiceNameSpecialInvalidChars);
			else
				invalidChars += new string(PackageNameSpecialInvalidChars);

			if (isPortalProject)
				invalidChars += new string(PortalProjectSpecialInValidChars);

			foreach (char invalidChar in fileName.Trim().ToCharArray())
			{
				if (isWebMap && WebMapNameSpecialValidChars.Contains(invalidChar))
					continue;

				if (invalidChars.Contains(invalidChar))
				{
					// A comma is searched for as ',,' because single commas already appear in the
					// result as separators.
					if (!invalid.Contains(invalidChar == ',' ? ",," : invalidChar.ToString()))
					{
						if (invalid.Length > 0)
							invalid += ",";
						invalid += invalidChar;
					}
				}
			}
			return invalid;
		}

		/// <summary>
		/// Same listing as GetInvalidCharsInName but against the OS file-name set only, with no
		/// trimming; a null path throws.
		/// </summary>
		public static string GetInvalidCharsInPath(string path)
		{
			string invalid = "";
			string invalidChars = new string(Path.GetInvalidFileNameChars());

			foreach (char invalidChar in path.ToCharArray())
			{
				if (invalidChars.Contains(invalidChar))
				{
					if (!invalid.Contains(invalidChar == ',' ? ",," : invalidChar.ToString()))
					{
						if (invalid.Length > 0)
							invalid += ",";
						invalid += invalidChar;
					}
				}
			}
			return invalid;
		}

		/// <summary>
		/// Check weather a given path is valid or not
		/// </summary>
		///<param name="path">Path to be validated</param>
		///<param name="isOnlineName">Path refers to ArcGIS Online or not. Default value is true</param>
		///<param name="isOverwrite">A list is used in case of Portal, has this folder been used to overwrite an existing service or not</param>
		/// <returns>True/False</returns>
		public static bool IsValidFilePath(string path, bool isOnlineName = true, bool isServiceName = false, bool isOverwrite = false, bool forPackaging = true, bool allowUNC = true, bool isMapServiceName = false, bool isWebMap = false)
		{
			if (path == null)  //check for null path
				return false;

			// Online names are validated as names, not paths: they must pass IsValidFileName and,
			// unless for a web map, must not be rooted. A local path must be rooted, lie in an
			// existing writable folder and not name an existing folder, and its file name must
			// pass the package rules. Any exception, for example from FileInfo on a malformed
			// path, gives false.
			string validatePath = path.Trim();
			try
			{
				if (validatePath.Length == 0) //check for empty string
					return false;

				if (isOnlineName)
				{
					if (!IsValidFileName(validatePath, isServiceName, isOverwrite, forPackaging, false, isMapServiceName, isWebMap, false))
						return false;

					if (!isWebMap && Path.IsPathRooted(validatePath))
						return false;

				}
				else
				{
					// new Uri runs only when UNC paths are disallowed; for a relative path it
					// throws and the catch returns false.
					if (!allowUNC && new Uri(validatePath).IsUnc) //check if valid UNC, if not fail
						return false;

					FileInfo fi = new FileInfo(validatePath);
					if (!Path.IsPathRooted(validatePath))
						return false;

					if (!Directory.Exists(fi.DirectoryName))
						return false;

					// showError is false, so validation never raises a dialog; the folder exists
					// at this point, so the check only creates and deletes a temporary file.
					if (!IsFolderWritable(fi.DirectoryName, false))
						return false;

					// Rejects a path that names an existing folder rather than a file.
					if (Directory.Exists(fi.FullName))
						return false;

					// The file name is checked as a package name, never as a service name.
					return IsValidFileName(fi.Name, false, false, forPackaging, false, isMapServiceName);
				}
			}
			catch
			{
				return false;
			}

			// Reached only from the online branch; the local branch always returns inside the try.
			return true;
		}

		/// <summary>
		/// Method   : IsValidFolderPath
		/// Purpose  : Check given folder is valid
		/// </summary>
		public static bool IsValidFolderPath(string folderPath)
		{
			// GetFullPath resolves a relative path against the process's current directory, so
			// 'out' is tested as a subfolder of it; null, empty or malformed input throws there
			// and gives false.
			string fullPath = "";
			try
			{
				fullPath = Path.GetFullPath(folderPath);
			}
			catch
			{
				return false;
			}

			try
			{
				if (!Directory.Exists(fullPath))
					return false;
				else
					return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Finds a folder ID by name in the server's folder list, a string of name&gt;id entries
		/// separated by '&lt;'. For '&lt;Maps&gt;a1&lt;Data&gt;b2', splitting gives '',
		/// 'Maps&gt;a1' and 'Data&gt;b2', so 'Data' returns 'b2'. Portal connections compare names
		/// case-sensitively, and other connections ignore case. An empty name, a failed or null
		/// query, or no match gives an empty string.
		/// </summary>
		public static async Task<string> GetOnlineFolderIDAsync(string folderName, SharingPaneViewModel DockPaneVM, int connectionID = -1, Progressor progressor = null)
		{
			if (string.IsNullOrEmpty(folderName))
				return string.Empty;

			// Since every server type has the same user folders, just query folders for Geodata server.
			if (connectionID == -1)
				connectionID = SharingModule.GetServerConnectionID();

			object vsa;
			try
			{
				// Project.Current is dereferenced inside the try, so a missing project also ends
				// in the empty result.
				vsa = await SharingModule.GetServerValueAsync(Project.Current.GetID(), connectionID.ToString(), "foldersAndIDs", "userContent", false, progressor);
			}
			catch
			{
				return "";
			}
			if (vsa == null)
				return "";

			string[] foldersAndIDs = vsa.ToString().Split('<');
			foreach (string folder in foldersAndIDs)
			{
				string[] nameAndID = folder.Split('>');
				if (DockPaneVM.IsPortal)
				{
					// nameAndID[1] is read only after a name match, and folderName is non-empty,
					// so the leading empty entry never matches.
					if (folderName == nameAndID[0])
						return nameAndID[1];
				}
				else
				{
					if (folderName.ToLower() == nameAndID[0].ToLower())
						return nameAndID[1];
				}
			}

			return "";
		}

		/// <summary>
		/// Reverse of GetOnlineFolderIDAsync: matches the ID case-insensitively on any connection
		/// type and returns the folder name, skipping entries without a '&gt;' and returning an
		/// empty string when nothing matches.
		/// </summary>
		public static async Task<string> GetOnlineFolderNameAsync(string folderID, int connectionID = -1)
		{
			// Since every server type has the same user folders, just query folders for Geodata server.
			if (connectionID == -1)
				connectionID = SharingModule.GetServerConnectionID();

			object vsa;
			try
			{
				vsa = await SharingModule.GetServerValueAsync(Project.Current.GetID(), connectionID.ToString(), "foldersAndIDs", "userContent", false);
			}
			catch
			{
				return "";
			}
			if (vsa == null || String.IsNullOrEmpty(vsa.ToString()))
				return "";

			string[] foldersAndIDs = vsa.ToString().Split('<');
			foreach (string folder in foldersAndIDs)
			{
				string[] nameAndID = folder.Split('>');
				// Only entries that split into two or more parts are compared here, so an entry
				// with no '>' is skipped.
				if (nameAndID.Count() >= 2)
				{
					if (folderID.ToLower() == nameAndID[1].ToLower())
						return nameAndID[0];
				}
			}

			return "";
		}

		/// <summary>
		/// Runs the blocking service call on the thread pool and turns any exception into an empty
		/// string.
		/// </summary>
		public static async Task<string> GetPortalFolderNameAsync(string portalUrl, string ownerName, string folderID)
		{
			return await Task.Run(() =>
			{
				try
				{
					return SharingModule.SharingService.GetFolderNameFromID(portalUrl, ownerName, folderID);
				}
				catch
				{
					return string.Empty;
				}
			});
		}
		#endregion

		#region xslt helpers

		/// <summary>
		/// Created on first use by GetResString and kept for the life of the process.
		/// </summary>
		private static ResourceManager _resourceManager;

		/// <summary>
		/// Looks up XsltResources by key; ResourceManager returns null for a missing key, which
		/// SubstituteXsltResourceStrings turns into empty text.
		/// </summary>
		public static string GetResString(string key)
		{
			if (_resourceManager == null)
				_resourceManager = new ResourceManager("ArcGIS.Desktop.Sharing.XsltResources", Assembly.GetExecutingAssembly());

			return _resourceManager.GetString(key);
		}

		// Method   : SubstituteXsltResourceStrings
		// Desc		: Method to substitute resource keys for their string values
		// Note		: The given XmlDocument instance gets modified
		// Usage	: SubstituteXsltResourceStrings(XmlResource) [For GP metadata purpose]

		public static void SubstituteXsltResourceStrings(XmlDocument document)
		{
			// Every element in the res namespace, at any depth, is replaced in place by a text
			// node holding the resource string named by its local name, so <res:Title/> becomes
			// the text of resource Title. The text is inserted after the node before the node is
			// removed, so it keeps the node's position among its siblings.
			XmlNamespaceManager setNameSpaceManager = new XmlNamespaceManager(document.NameTable);
			setNameSpaceManager.AddNamespace("res", "http://www.esri.com/metadata/res/");

			// Resource nodes will have the namespace http://www.esri.com/metadata/res/

			XmlNodeList resourceNodes = document.SelectNodes("//res:*", setNameSpaceManager);

			foreach (XmlNode resNode in resourceNodes)
			{
				string resourceValue = GetResString(resNode.LocalName);
				if (resourceValue == null) resourceValue = string.Empty;

				XmlNode replacementNode = document.CreateTextNode(resourceValue);

				resNode.ParentNode.InsertAfter(replacementNode, resNode);
				resNode.ParentNode.RemoveChild(resNode);
			}
		}
		#endregion

		/// <summary>
		/// Appends one 'ImageServerURL | url' manifest entry for each existing elevation service to
		/// the active session, and only for web scenes. Nothing changes when there are no services,
		/// the target is not a web scene or no session is active.
		/// </summary>
		public static void UpdateElevationShareInfoForWebScene(string Folder, string Name, bool IsWebScene, bool IsBasemap, bool IsLocalView, string[] _existingElevationServices)
		{
			// Add ElevationServices to the existing sharing info manifest paths for the Web Scene
			if (_existingElevationServices == null || _existingElevationServices.Count() == 0)
				return;
			if (!IsWebScene)
				return;

			SharingSession sharingSession = SharingModule.GetActiveSharingSession();
			if (sharingSession == null)
				return;

			SharingInfo sharingInfo = sharingSession.SharingInfo;
			List<string> manifestPathList = sharingInfo.manifestPaths.ToList();

			foreach (string elevationSvc in _existingElevationServices)
				manifestPathList.Add(string.Format("ImageServerURL | {0}", elevationSvc));

			sharingInfo.manifestPaths = manifestPathList.ToArray();
			// Written back through the SharingInfo setter, as UpdateShareInforForWebMap also does
			// after its changes.
			sharingSession.SharingInfo = sharingInfo;
		}

		/// <summary>
		/// Prepares the active session for a web map, scene, link chart or basemap. It chooses the
		/// operation, names the item, records the connection and project, marks the existing
		/// manifest entries as NewDraft, adds entries for the active map's layers and sets the
		/// staging folder. Returns false when there is no session, no active map view or no staging
		/// location, and true once the info is written back.
		/// </summary>
		public static bool UpdateShareInforForWebMap(string Folder, string Name, bool IsWebScene, bool IsBasemap, bool IsLinkChart, bool IsLocalView)
		{
			SharingSession sharingSession = SharingModule.GetActiveSharingSession();
			if (sharingSession == null)
				return false;

			SharingInfo sharingInfo = sharingSession.SharingInfo;

			// Scene takes precedence over link chart, and link chart over basemap, when several
			// flags are set; IsLocalView matters only for scenes.
			if (IsWebScene)
				sharingInfo.sharingOperation = IsLocalView ? eSharingOperation.StageAndUploadLocalWebScene : eSharingOperation.StageAndUploadWebScene;
			else if (IsLinkChart)
				sharingInfo.sharingOperation = eSharingOperation.StageAndUploadWebLinkChart;
			else
				sharingInfo.sharingOperation = IsBasemap ? eSharingOperation.StageAndUploadBasemap : eSharingOperation.StageAndUploadWebMap;
			// The name is cleaned with the package rules and placed under Folder with a backslash,
			// so folder 'Team' and name 'My map?' give 'Team\My map_'.
			string validName = UpdateFileName(Name);
			if (Folder.Length > 0)
				sharingInfo.webItemName = Folder + "\\" + validName;
			else
				sharingInfo.webItemName = validName;

			int iValue = SharingModule.GetServerConnectionID();
			sharingInfo.connectionID = iValue.ToString();
			sharingInfo.originalAPRX = Project.Current.PhysicalPath;
			int i = 0;
			if (sharingInfo.manifestPaths != null)
			{
				// Each existing entry is rewritten in place, so 'ServiceURL | x' becomes 'NewDraft
				// | ServiceURL | x'; the entries added below get no prefix.
				foreach (string path in sharingInfo.manifestPaths)
				{
					string newPath = "NewDraft | " + path;
					sharingInfo.manifestPaths.SetValue(newPath, i++);
				}
			}

			// set the Map mxd Path and TOC mxd Path
			MapViewInternal mv = SharingModule.MappingInternal.ActiveMapView;
			if (mv == null)
				return false;

			sharingInfo.map20CIMPath = mv.MapURI;
			string[] pathList = sharingInfo.manifestPaths;
			// manifestPathList starts empty when the session has no manifest paths.
			List<string> manifestPathList = pathList?.ToList() ?? new List<string>();
			// Composite layers are expanded through GetLayersAsFlattenedList, except service
			// layers, which go in as a single entry; plain layers are added directly.
			foreach (var layer in mv.Map.Layers)
			{
				string layerURI = layer.URI;

				CompositeLayer parentLayer = layer as CompositeLayer;
				if (parentLayer != null)
				{
					// Either new mpk/lpk layer or nested layer
					if (layer is ServiceLayer)
					{
						SharingUtilities.AddLayerToList(manifestPathList, layer);
						continue;
					}

					foreach (Layer subLayer in parentLayer.GetLayersAsFlattenedList())
					{
						SharingUtilities.AddLayerToList(manifestPathList, subLayer);
					}
				}
				else
				{
					SharingUtilities.AddLayerToList(manifestPathList, layer);
				}
			}

			bool is2d = mv.Is2D;

			sharingInfo.manifestPaths = manifestPathList?.ToArray();

			// GetStagingLocation fills stagingFolder through ref, and a false result aborts before
			// the info is written back.
			if (!LocationOptionsManager.GetStagingLocation(ref sharingInfo.stagingFolder, true, true)) // create(dirc or UUID)
			{
				return false;
			}

			sharingSession.SharingInfo = sharingInfo; // force update

			return true;
		}

		/// <summary>
		/// Adds classified entries for a layer. Basemap roles are tested first, so a basemap
		/// service layer is tagged by its role. Service layers come next, then layers whose
		/// standard data connection starts with 'URL=', classified by workspace factory, where
		/// other factories add nothing. A vector tile connection with an absolute http or https URI
		/// adds the connection URI rather than the layer URI. Layers with local data add nothing.
		/// </summary>
		private static void AddLayerToList(List<string> manifestPathList, Layer layer)
		{
			if (layer.MapLayerType == MapLayerType.BasemapTopReference)
				manifestPathList.Add("BasemapTopReference | " + layer.URI);
			else if (layer.MapLayerType == MapLayerType.BasemapBackground)
				manifestPathList.Add("BasemapBackground | " + layer.URI);
			else if (layer is ServiceLayer)
				manifestPathList.Add("ServiceURL | " + layer.URI);
			else
			{
				CIMStandardDataConnection shpDataConn = ((IInternalMapMember)layer).DataConnection as CIMStandardDataConnection;
				if (shpDataConn != null && !string.IsNullOrWhiteSpace(shpDataConn.WorkspaceConnectionString) && shpDataConn.WorkspaceConnectionString.StartsWith("URL="))
				{
					if (shpDataConn.WorkspaceFactory == WorkspaceFactory.FeatureService)
						manifestPathList.Add("FeatureServiceURL | " + layer.URI);
					else if (shpDataConn.WorkspaceFactory == WorkspaceFactory.RasterService)
						manifestPathList.Add("RasterServiceURL | " + layer.URI);
					else if (shpDataConn.WorkspaceFactory == WorkspaceFactory.StreamService)
						manifestPathList.Add("StreamServiceURL | " + layer.URI);
					else if (shpDataConn.WorkspaceFactory == WorkspaceFactory.WFS)
						manifestPathList.Add("WFSServiceURL | " + layer.URI);
				}

				CIMVectorTileDataConnection vtDataConn = ((IInternalMapMember)layer).DataConnection as CIMVectorTileDataConnection;
				if (vtDataConn != null && !string.IsNullOrWhiteSpace(vtDataConn.URI))
				{
					Uri httpUri;
					// Check if vector tile service URL is valid "http" URL
					if (Uri.TryCreate(vtDataConn.URI, UriKind.Absolute, out httpUri) && (httpUri.Scheme == Uri.UriSchemeHttp || httpUri.Scheme == Uri.UriSchemeHttps))
						manifestPathList.Add("VectorTileServiceURL | " + vtDataConn.URI);
				}
			}
		}

		/// <summary>
		/// True only when the file exists, parses as XML and has a TileCacheInfo element anywhere;
		/// read or parse errors give false.
		/// </summary>
		public static bool IsTilingSchemeFile(string filePath)
		{
			if (!File.Exists(filePath))
				return false;

			try
			{
				XmlDocument xDoc = new XmlDocument();
				xDoc.Load(filePath);
				if (xDoc.SelectSingleNode("//TileCacheInfo") == null)
					return false;
			}
			catch
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Treats two URLs as the same portal when their hosts match, ignoring case. Scheme, port
		/// and path play no part, so URLs that differ only in those still match. Empty or
		/// unparsable input gives false.
		/// </summary>
		public static bool IsSamePortal(string url1, string url2)
		{
			if (string.IsNullOrEmpty(url1) || string.IsNullOrEmpty(url2))
				return false;

			try
			{
				Uri u1 = new Uri(url1);
				Uri u2 = new Uri(url2);
				if (u1.Host.Equals(u2.Host, StringComparison.OrdinalIgnoreCase))
					return true;
			}
			catch (System.Exception)
			{
				return false;
			}
			return false;
		}

		/// <summary>
		/// Only CIMFeatureLayer layers qualify, except those whose parent is a NetworkAnalystLayer.
		/// </summary>
		public static bool IsFeatureServiceSupportedLayer(int repositoryID, string mapPath, Layer layer)
		{
			ILayerContainer parent = layer.Parent;
			if ((((IInternalLayer)layer).LayerType == "CIMFeatureLayer")
				&& !(parent is NetworkAnalystLayer)
				)
				return true;

			return false;
		}

		/// <summary>
		/// Method   : OpenSharingPane
		/// Purpose  : General public method to open sharing pane from other components, such as GP local execution, visualization, etc
		/// </summary>
		public static async Task OpenSharingPane(SharingType sharingType, string dataPath = "", string targetServer = "", string targetServerUrl = "",
			ESRI.ArcGIS.ItemIndex.ItemInfoValue? overwriteServiceIvv = null, string serviceDefinitionSaveLocation = "", string externalSessionID = "", bool skipDialog = false)
		{
			// Entry point for opening the sharing pane with a request. When the pane is not
			// active, it opens the tab for the request and creates the view model. When the pane
			// is already showing, it checks whether the current view model has unsaved changes or
			// already holds this request, asks before discarding work, then either just
			// reactivates the pane or resets the session and starts over. Without the pane the
			// call ends at once.
			SharingPaneViewModel sharingDocPane = FrameworkApplication.DockPaneManager.Find("esri_sharing_sharingPane") as SharingPaneViewModel;

			if (sharingDocPane == null)
				return;

			// FeatureServer is only the default. Locator and geodata requests switch it and store
			// dataPath in the static fields that GetSharingItemID reads.
			eSVCServiceType esvcps = eSVCServiceType.FeatureServer; // default value for other sharing types

			if (sharingType == SharingType.ePackageLocatorAGS || sharingType == SharingType.ePackageLocatorAGOL
				|| sharingType == SharingType.ePublishLocatorAGS || sharingType == SharingType.ePublishLocatorAGOL)
			{
				esvcps = eSVCServiceType.GeocodeServer;
				_locatorPath = dataPath;
			}

			if (sharingType == SharingType.ePackageGeodataAGOL || sharingType == SharingType.ePackageGeodataAGS
				|| sharingType == SharingType.ePublishGeodataAGOL || sharingType == SharingType.ePublishGeodataAGS)
			{
				esvcps = eSVCServiceType.GeoDataServer;
				_geodataPath = dataPath;
			}

			// Check whether packaging type
			bool bPackageType = false;
			// Package requests open the package tab and all others the publishing tab.
			if (sharingType == SharingType.ePackageToolAGS || sharingType == SharingType.ePackageMapAGS
					|| sharingType == SharingType.ePackageLayerAGOL || sharingType == SharingType.ePackageMapAGOL
					|| sharingType == SharingType.ePackageScene || sharingType == SharingType.ePackageStyle
					|| sharingType == SharingType.ePackageMMPKAGOL || sharingType == SharingType.ePackageLayerAGS
					|| sharingType == SharingType.ePackageDeepLearning
					)
				bPackageType = true;

			// The pane counts as closed when its state is inactive or it is hidden while unpinned;
			// in that case nothing is reused.
			if (!FrameworkApplication.State.Contains("esri_sharing_sharingDocPaneState")
					|| (!sharingDocPane.IsVisible && sharingDocPane.DockState == DockPaneState.Unpinned)
				)
			{
				// Offline SD and geodata publishing share the save-offline tab, and map and image
				// services have their own tabs.
				if (sharingType == SharingType.ePublishLocatorAGOL || sharingType == SharingType.ePublishLocatorOfflineSDAGOL
					|| sharingType == SharingType.ePublishLocatorOfflineSD || sharingType == SharingType.ePublishLocatorAGS
					|| sharingType == SharingType.ePublishLocatorOfflineSDAGS
					|| sharingType == SharingType.ePublishGeodataAGOL || sharingType == SharingType.ePublishGeodataAGS)
				{
					// Geodata
					if (!SharingModule.OpenSaveOfflineSDTab(sharingType))
						return;
				}
				else if (sharingType == SharingType.ePublishTaldaFenService)
				{
					if (!SharingModule.OpenMapServiceTab(sharingType))
						return;
				}
				else if (sharingType == SharingType.ePublishImageService)
				{
					if (!SharingModule.OpenImageServiceTab(sharingType))
						return;
				}
				else
				{
					// bPackageType picks one of the two tab calls, and a false result from it
					// stops the call.
					if (bPackageType && !await SharingModule.OpenPackageTabAsync(esvcps, eSharingOperation.Unknown))
						return;
					if (!bPackageType && !await SharingModule.OpenPublishingTabAsync(esvcps))
						return;
				}

				sharingDocPane.CurrentSharingType = SharingType.Unknown;
				sharingDocPane.Caption = Properties.Resources.SharingTitle;

				// Call Add-In to initialize sharing process
				FrameworkApplication.State.Activate("esri_sharing_sharingDocPaneState");
				sharingDocPane.Activate();

				// If the view model cannot be set up, the pane is closed rather than left empty.
				if (!await sharingDocPane.SetCurrentViewModel(sharingType, dataPath, targetServer, targetServerUrl, overwriteServiceIvv, serviceDefinitionSaveLocation, externalSessionID))
				{
					sharingDocPane.CloseDockPane();
					return;
				}

				sharingDocPane.Activate();
				return;
			}

			// Reuse existing sharing view model
			bool isModified = false;
			string confirmMessage = "";

			// Group workflow and individual workflow
			MapPackageViewModel mapPackageVM = sharingDocPane.CurrentViewModel as MapPackageViewModel;
			LayerPackageViewModel layerPackageVM = sharingDocPane.CurrentViewModel as LayerPackageViewModel;
			WebMapViewModel webMapVM = sharingDocPane.CurrentViewModel as WebMapViewModel;
			WebLayerViewModel webLayerVM = sharingDocPane.CurrentViewModel as WebLayerViewModel;
			WebImageLayerViewModel webImageLayerVM = sharingDocPane.CurrentViewModel as WebImageLayerViewModel;
			ProjectPackageViewModel projectPackageVM = sharingDocPane.CurrentViewModel as ProjectPackageViewModel;
			GPPackageViewModel gpPackageVM = sharingDocPane.CurrentViewModel as GPPackageViewModel;
			GPSharingWebToolViewModel gpToolPackageVM = sharingDocPane.CurrentViewModel as GPSharingWebToolViewModel;
			WebStyleViewModel webStyleVM = sharingDocPane.CurrentViewModel as WebStyleViewModel;
			MobileMapPackageViewModel mmpkPackageVM = sharingDocPane.CurrentViewModel as MobileMapPackageViewModel;
			TaskItemPackageViewModel taskPackageVM = sharingDocPane.CurrentViewModel as TaskItemPackageViewModel;
			MapServiceViewModel mapServiceVM = sharingDocPane.CurrentViewModel as MapServiceViewModel;
			GPServiceViewModel gpServiceVM = sharingDocPane.CurrentViewModel as GPServiceViewModel;
			SDCXViewModel sdcxPackageVM = sharingDocPane.CurrentViewModel as SDCXViewModel;
			DeepLearningPackageViewModel deepLearningPackageVM = sharingDocPane.CurrentViewModel as DeepLearningPackageViewModel;
			TableServiceViewModel tableServiceVM = sharingDocPane.CurrentViewModel as TableServiceViewModel;
			HostedMapServiceViewModel portalMapServiceVM = sharingDocPane.CurrentViewModel as HostedMapServiceViewModel;
			GeodataItemViewModel geodataItemVM = sharingDocPane.CurrentViewModel as GeodataItemViewModel;
			SaveWebLayerViewModel saveWebLayerVM = sharingDocPane.CurrentViewModel as SaveWebLayerViewModel;
			SaveKnowledgeGraphLayerViewModel saveKGLayerVM = sharingDocPane.CurrentViewModel as SaveKnowledgeGraphLayerViewModel;
			PublishVideoServiceViewModel videoLayerVM = sharingDocPane.CurrentViewModel as PublishVideoServiceViewModel;

			// alreadyPublished means the pane already shows this same request, so restarting would
			// only repeat it.
			bool alreadyPublished = false;
			if (mapServiceVM != null)
			{
				isModified = mapServiceVM.IsModified;
				confirmMessage = Properties.Resources.ChangeConfirmMapServiceMessage;

				if (sharingType == SharingType.ePublishTaldaFenService && !mapServiceVM.Overwrite && targetServer.Equals(mapServiceVM.TargetServer) && dataPath.Equals(mapServiceVM.MapPath))
				{
					alreadyPublished = true;
				}
			}

			// This if starts a new chain. The map-service check above stands apart, so the chain
			// below still runs when mapServiceVM is set and gpServiceVM is null. Each branch takes
			// the first matching type, so the order decides which message a view model that also
			// matches a later type gets.
			if (gpServiceVM != null)
			{
				isModified = gpServiceVM.IsModified;
				confirmMessage = Properties.Resources.ChangeConfirmGPServiceMessage;

				if (sharingType == SharingType.ePublishGPService && targetServer.Equals(gpServiceVM.TargetServer))
				{
					alreadyPublished = true;
				}

			}
			else if (mapPackageVM != null)
			{
				isModified = mapPackageVM.IsModified;
				confirmMessage = Properties.Resources.ChangeConfirmPackageMessage;
			}
			else if (mmpkPackageVM != null)
			{
				isModified = mmpkPackageVM.IsModified;
				confirmMessage = string.Format(Properties.Resources.ChangeConfirmPackageMessage, Properties.Resources.PackageLower);
			}
			else if (layerPackageVM != null)
			{
				isModified = layerPackageVM.IsModified;
				confirmMessage = Properties.Resources.ChangeConfirmPackageMessage;
			}
			else if (sdcxPackageVM != null)
			{
				isModified = sdcxPackageVM.IsModified;
				confirmMessage = Properties.Resources.ChangeConfirmSdcxMessage;
			}
			else if (webMapVM != null)
			{
				isModified = webMapVM.IsModified;
				confirmMessage = webMapVM.IsScene ? Properties.Resources.ChangeConfirmWebSceneMessage
								: webMapVM.IsLinkChart ? Properties.Resources.ChangeConfirmWebLinkChartMessage : Properties.Resources.ChangeConfirmWebMapMessage;
			}
			else if (webImageLayerVM != null)
			{
				isModified = webImageLayerVM.IsModified;
				confirmMessage = webImageLayerVM.PublishToStandaloneServer ? Properties.Resources.ChangeConfirmImageServiceMessage : Properties.Resources.ChangeConfirmWebLayerMessage;
			}
			else if (tableServiceVM != null)
			{
				isModified = tableServiceVM.IsModified;
				confirmMessage = Properties.Resources.ChangeConfirmWebTableMessage;
			}
			else if (portalMapServiceVM != null)
			{
				isModified = portalMapServiceVM.IsModified;
				confirmMessage = Properties.Resources.ChangeConfirmWebLayerMessage;
			}
			else if (saveKGLayerVM != null)
			{
				isModified = saveKGLayerVM.IsModified;
				confirmMessage = Properties.Resources.ChangeConfirmKnowledgeGraphLayerMessage;
			}
			else if (videoLayerVM != null)
			{
				isModified = videoLayerVM.IsModified;
				confirmMessage = Properties.Resources.ChangeConfirmVideoLayerMessage;
			}
			else if (webLayerVM != null)
			{
				isModified = webLayerVM.IsModified;
				confirmMessage = Properties.Resources.ChangeConfirmWebLayerMessage;
			}
			else if (projectPackageVM != null)
			{
				isModified = projectPackageVM.IsModified;
				confirmMessage = (sharingDocPane.CurrentSharingType == SharingType.ePackageStyle) ?
								Properties.Resources.ChangeConfirmTemplateMessage : Properties.Resources.ChangeConfirmPackageMessage;
			}
			else if (gpPackageVM != null)
			{
				isModified = gpPackageVM.IsModified;
				confirmMessage = Properties.Resources.ChangeConfirmPackageMessage;
			}
			else if (gpToolPackageVM != null)
			{
				isModified = gpToolPackageVM.IsModified;
				confirmMessage = Properties.Resources.ChangeConfirmWebToolMessage;
			}
			else if (webStyleVM != null)
			{
				isModified = webStyleVM.IsModified;
				confirmMessage = Properties.Resources.ChangeConfirmWebStyleMessage;
			}
			else if (taskPackageVM != null)
			{
				isModified = taskPackageVM.IsModified;
				confirmMessage = Properties.Resources.ChangeConfirmTaskItemMessage;
			}
			else if (deepLearningPackageVM != null)
			{
				isModified = deepLearningPackageVM.IsModified;
				confirmMessage = Properties.Resources.ChangeConfirmPackageMessage;
			}
			else if (geodataItemVM != null)
			{
				isModified = geodataItemVM.IsModified;
				confirmMessage = Properties.Resources.ChangeConfirmGeodataMessage;
			}
			else if (saveWebLayerVM != null)
			{
				isModified = saveWebLayerVM.IsModified;
				confirmMessage = Properties.Resources.ChangeConfirmWebLayerMessage;
			}

			// Selection-based requests count as already shown only when the sharing pane's map is
			// the active map and the current sharing type matches.
			if (SharingModule.MappingInternal.ActiveMapView == sharingDocPane.CurrentMapView)
			{
				if (sharingType == SharingType.ePublishContent
					&& (sharingDocPane.CurrentSharingType == SharingType.ePublishContent || sharingDocPane.CurrentSharingType == SharingType.ePublishContentSelected || sharingDocPane.CurrentSharingType == SharingType.ePublishGraphicContent))
				{
					// The same selection means equal counts and every layer and table held by the
					// view model still selected; the loops read view model items by index, which
					// the count check keeps in range.
					if (webLayerVM != null && SharingModule.MappingInternal.ActiveTOC.SelectedLayers.Count == webLayerVM.LayerItems.Count && SharingModule.MappingInternal.ActiveTOC.SelectedStandaloneTables.Count == webLayerVM.TableItems.Count)
					{
						alreadyPublished = true;
						for (int index = 0; index < SharingModule.MappingInternal.ActiveTOC.SelectedLayers.Count; index++)
						{
							if (!SharingModule.MappingInternal.ActiveTOC.SelectedLayers.Contains(webLayerVM.LayerItems[index].Layer))
							{
								alreadyPublished = false;
								break;
							}
						}
						if (alreadyPublished)
						{
							for (int index = 0; index < SharingModule.MappingInternal.ActiveTOC.SelectedStandaloneTables.Count; index++)
							{
								if (!SharingModule.MappingInternal.ActiveTOC.SelectedStandaloneTables.Contains(webLayerVM.TableItems[index].Table))
								{
									alreadyPublished = false;
									break;
								}
							}
						}
					}
				}
				else if (sharingType == SharingType.ePublishTableContent && sharingDocPane.CurrentSharingType == SharingType.ePublishTableContent)
				{
					// Table requests compare only the selected standalone tables.
					if (tableServiceVM != null && SharingModule.MappingInternal.ActiveTOC.SelectedStandaloneTables.Count == tableServiceVM.TableItems.Count)
					{
						alreadyPublished = true;
						for (int index = 0; index < SharingModule.MappingInternal.ActiveTOC.SelectedStandaloneTables.Count; index++)
						{
							if (!SharingModule.MappingInternal.ActiveTOC.SelectedStandaloneTables.Contains(tableServiceVM.TableItems[index].Table))
							{
								alreadyPublished = false;
								break;
							}
						}
					}
				}
				else if (sharingType == SharingType.ePublishFeutreServiceContent
						&& (sharingDocPane.CurrentSharingType == SharingType.ePublishFeutreServiceContent || sharingDocPane.CurrentSharingType == SharingType.ePublishMapServiceContent))
				{
					// Feature service content counts as the same request when the pane holds
					// feature or map service content, without comparing the selection.
					alreadyPublished = true;
				}
				else if (sharingType == SharingType.ePublishFeatureServiceByRef && sharingDocPane.CurrentSharingType == sharingType)
				{
					alreadyPublished = true;
				}
				else if ((sharingType == SharingType.ePackageMapAGOL || sharingType == SharingType.ePackageMapAGS) && mapPackageVM != null)
				{
					alreadyPublished = true;
				}
				else if (sharingType == SharingType.ePackageMMPKAGOL && mmpkPackageVM != null)
				{
					alreadyPublished = true;
				}
				else if (sharingType == SharingType.ePackageLayerAGOL && sharingDocPane.CurrentSharingType == sharingType)
				{
					if (layerPackageVM != null && SharingModule.MappingInternal.ActiveTOC.SelectedLayers.Count == layerPackageVM.LayerItems.Count)
					{
						alreadyPublished = true;
						for (int index = 0; index < SharingModule.MappingInternal.ActiveTOC.SelectedLayers.Count; index++)
						{
							if (!SharingModule.MappingInternal.ActiveTOC.SelectedLayers.Contains(layerPackageVM.LayerItems[index].Layer))
							{
								alreadyPublished = false;
								break;
							}
						}
					}
				}
				else if ((sharingType == SharingType.ePackageScene || sharingType == SharingType.ePackageStyle)
						&& sharingDocPane.CurrentSharingType == sharingType)
				{
					alreadyPublished = true;
				}
				else if (sharingType == SharingType.ePublishVideoLayer && sharingDocPane.CurrentSharingType == sharingType)
				{
					if (videoLayerVM != null && SharingModule.MappingInternal.ActiveTOC.SelectedStandaloneVideos.Count == videoLayerVM.VideoItems.Count)
					{
						alreadyPublished = true;
						for (int index = 0; index < SharingModule.MappingInternal.ActiveTOC.SelectedStandaloneVideos.Count; index++)
						{
							if (!SharingModule.MappingInternal.ActiveTOC.SelectedStandaloneVideos.Contains(videoLayerVM.VideoItems[index]))
							{
								alreadyPublished = false;
								break;
							}
						}
					}
				}
			}

			// Raster-based service requests match when the raster path is the same, whichever map
			// is active.
			if ((sharingType == SharingType.ePublishPresentationService && sharingDocPane.CurrentSharingType == SharingType.ePublishPresentationService)
					|| (sharingType == SharingType.ePublishWMSService && sharingDocPane.CurrentSharingType == SharingType.ePublishWMSService)
					|| (sharingType == SharingType.ePublishWMTSService && sharingDocPane.CurrentSharingType == SharingType.ePublishWMTSService))
			{
				if (webLayerVM != null && webLayerVM.RasterDataPath == dataPath)
					alreadyPublished = true;
			}

			// A style request matches when dataPath names the style already loaded.
			if (sharingType == SharingType.ePackageToolAGOL && webStyleVM != null)
			{
				if (!string.IsNullOrWhiteSpace(dataPath) && dataPath.Equals(webStyleVM.StylePath))
					alreadyPublished = true;
			}

			if (sharingType == SharingType.ePublishSDCXAGOL && sdcxPackageVM != null)
			{
				if (!string.IsNullOrWhiteSpace(dataPath) && dataPath.Equals(sdcxPackageVM.SDCXPath))
					alreadyPublished = true;
			}

			bool bRestartSharing = true;
			string previousSessionID = string.Empty;
			// Only package view models carry an external session ID; a non-empty ID forces the
			// prompt and the restart, even for a request already shown.
			PackageViewModelBase pckViewModel = sharingDocPane.CurrentViewModel as PackageViewModelBase;
			if (pckViewModel != null)
			{
				previousSessionID = pckViewModel.ExternalSessionID;
			}
			bool hasExternalSession = !string.IsNullOrWhiteSpace(previousSessionID);

			// Unless skipDialog is set, the prompt appears for unsaved changes to a different
			// request or for an external session. Answering No cancels the restart and only
			// reactivates the pane. A modified view model holding the same request gets no prompt
			// and is not reset.
			if (!skipDialog 
				&& ((!alreadyPublished && isModified) || hasExternalSession)
				&& MessageBoxResult.Yes != DialogManager.ShowMessageBox(confirmMessage, Properties.Resources.ConfirmChangingTitle, MessageBoxButton.YesNo, MessageBoxImage.Question))
			{
				bRestartSharing = false;
			}

			// The order matters: the type is cleared, the session reset and the view model dropped
			// before the tab is reopened, and a failed reopen restores the saved type.
			if ((!alreadyPublished || hasExternalSession) && bRestartSharing)
			{
				// backup original sharing type
				SharingType originalSharingType = sharingDocPane.CurrentSharingType;

				// force SharingWorthFlowPaneViewModel::SetCurrentSharingTypeValue() to be called by WPF UI
				sharingDocPane.CurrentSharingType = SharingType.Unknown;

				// clear old session state
				SharingModule.ResetActiveSession();

				sharingDocPane.CurrentViewModel = null;
				if (bPackageType)
				{
					if (!await SharingModule.OpenPackageTabAsync(eSVCServiceType.FeatureServer, eSharingOperation.Unknown))
					{
						sharingDocPane.CurrentSharingType = originalSharingType;
						return;
					}
				}
				if (!bPackageType)
				{
					if (!await SharingModule.OpenPublishingTabAsync(esvcps))
					{
						sharingDocPane.CurrentSharingType = originalSharingType;
						return;
					}
				}

				// The event carries the ID of the session being replaced, not externalSessionID.
				if (hasExternalSession)
				{
					// Rasie an event for a user case that customers want to know when the session id gets generated. And when targetHosting
					// is spceified, customers like our GP team likely use this info write to a Python script and let user know the webmap
					// information after the Sharing publishing is done. Note that SetCurrentViewModel() is an async  call, and a better
					// place may be needed to raise this event after target hosting is done.
					SharingPaneStatusEvent.Publish(new SharingPaneStatusEventArgs(previousSessionID, SharingPaneStatus.Initialized));
				}

				// Call Add-In to initialize sharing process
				sharingDocPane.CurrentSharingType = SharingType.Unknown;
				sharingDocPane.Caption = Properties.Resources.SharingTitle;
				FrameworkApplication.State.Activate("esri_sharing_sharingDocPaneState");
				sharingDocPane.Activate();
				if (!await sharingDocPane.SetCurrentViewModel(sharingType, dataPath, targetServer, targetServerUrl, overwriteServiceIvv, serviceDefinitionSaveLocation, externalSessionID))
				{
					sharingDocPane.CloseDockPane();
					return;
				}
			}

			// Activate the pane
			sharingDocPane.Activate();
			return;
		}

		/// <summary>
		/// Method	 : Trace Console
		/// Purpose	 : Method to log error details for debugging
		/// Usage	 : TraceConsole(string)
		/// </summary>
		internal static void TestModeConsoleLog(string message)
		{
			// Writes only in test mode, ignores empty messages, and puts a blank line before each
			// message.
			if (string.IsNullOrEmpty(message))
				return;
			if (!FrameworkApplication.TestMode)
				return;

			Console.WriteLine(Environment.NewLine + message);
		}

		/// <summary>
		/// Method   : GetImage
		/// Purpose  : Returns a image resource for use in converters
		/// </summary>
		/// <param name="key">uri key</param>
		/// <returns>image resource for WPF UI</returns>
		public static ImageSource GetImage(string key)
		{
			// Null when the key is not in the application resources or the resource is not an
			// ImageSource.
			return Application.Current.Resources[key] as ImageSource;
		}

		/// <summary>
		/// Reads SharingTargetURLOverwrite from the current user's Sharing subkey; a missing key or
		/// value, a blank value or a read error gives an empty string.
		/// </summary>
		public static string GetOverwritePortalURLFromRegistry()
		{
			string overwriteTargetURL = "";

			RegistryKey regKey = Registry.CurrentUser.OpenSubKey(@"Software\ESRI\" + ArcGIS.Desktop.Internal.Framework.FrameworkApplication.ProductID + @"\Sharing");
			if (regKey != null)
			{
				try
				{
					object value = regKey.GetValue("SharingTargetURLOverwrite");
					if (value != null && !string.IsNullOrWhiteSpace(value.ToString()))
						overwriteTargetURL = value.ToString();
				}
				catch
				{
				}
			}

			return overwriteTargetURL;
		}

		string ISharingUtilities.CompactWhitespaces(string s, bool fullCompact)
		{
			return SharingUtilities.CompactWhitespaces(s, fullCompact);
		}

		/// <summary>
		/// Splits on the space character only, so tabs and newlines stay, and rejoins the pieces
		/// with one space, or with nothing when fullCompact is set. '  a   b ' gives 'a b', or 'ab'
		/// fully compacted. Null and empty input come back as given.
		/// </summary>
		public static string CompactWhitespaces(string s, bool fullCompact = false)
		{
			if (String.IsNullOrEmpty(s))
				return s;

			String compactedString = String.Empty;
			try
			{
				compactedString = String.Join(fullCompact ? String.Empty : " ", s.Split(new String[] { " " }, StringSplitOptions.RemoveEmptyEntries));
			}
			catch
			{
				compactedString = s;
			}
			return compactedString;
		}

		// Note: method for public users
		public static String GetPropertyValue(FacadeManifest manifest, String extension, String propertyName, ePropertySet propSet = ePropertySet.ePropertySetProps)
		{
			// A null manifest or blank property name gives an empty string, as does a property
			// that is not found.
			if (manifest == null || string.IsNullOrWhiteSpace(propertyName))
				return "";

			object va = manifest.GetProperty(propertyName, propSet, extension);
			if (va != null)
				return va.ToString();
			else
				return "";
		}

		public static Boolean SetPropertyValue(FacadeManifest manifest, String extension, String propertyName, String value)
		{
			// Returns the manifest's own result; a null manifest or blank name gives false without
			// calling it.
			if (manifest == null || string.IsNullOrWhiteSpace(propertyName))
				return false;

			return manifest.SetProperty(propertyName, ePropertySet.ePropertySetProps, value, extension);
		}

		public static Boolean ApplyEscapeSequenceToInvalidCharacters(FacadeManifest manifest, String extension)
		{
			if (manifest == null)
				return false;

			// False when the manifest or the extension's property set is missing. Otherwise every
			// value in the set is replaced by its escaped string form, so non-string values are
			// stored back as strings.
			GISClient.PropertySet PS = manifest.GetExtension(extension)?.Props;

			if (PS == null)
				return false;

			foreach (GISClient.PropertySetProperty PSP in PS.PropertyArray)
			{
				PSP.Value = ApplyEscapeSequence(PSP.Value.ToString());
			}

			return true;
		}

		public static Boolean ApplyEscapeSequenceToInvalidCharacters(WebLayerViewModel webLayerVM, String extension)
		{
			if (webLayerVM == null)
				return false;

			// A null view model gives false; otherwise the result of ReplaceOGCInvalidCharacters
			// is returned.
			return webLayerVM.ReplaceOGCInvalidCharacters(extension);
		}

		public static String ApplyEscapeSequence(String input)
		{
			// Entities that are already escaped are first swapped for placeholder tokens so the
			// bare '&' pass does not double-escape them; they are restored at the end. For example
			// "a &amp; b & c" becomes "a &amp; b &amp; c". Input that already holds one of the
			// placeholder tokens would come out changed.
			return input.Replace("&amp;", "|--|--|")
								.Replace("&lt;", "|xx|xx|")
								.Replace("&gt;", "|**|**|")
								.Replace("&quot;", "|~~|~~|")
								.Replace("&apos;", "|##|##|")
								.Replace("&", "&amp;")
								.Replace("<", "&lt;")
								.Replace(">", "&gt;")
								.Replace("\"", "&quot;")
								.Replace("'", "&apos;")
								.Replace("|--|--|", "&amp;")
								.Replace("|xx|xx|", "&lt;")
								.Replace("|**|**|", "&gt;")
								.Replace("|~~|~~|", "&quot;")
								.Replace("|##|##|", "&apos;");
		}

		/// <summary>
		/// Open map panel with given path and wait for it to be initialized based on the argument
		/// </summary>
		/// <param name="mapPath"></param>
		/// <param name="wait">wait for Map view to be initialized or not</param>
		/// <returns></returns>
		internal static async Task<bool> OpenMap(string mapPath, bool wait = false)
		{
			// Looks first for an open map pane whose ContentID equals mapPath and activates it;
			// with wait it polls every 300 ms until the pane is initialized, with no time limit.
			// Otherwise it loads the map and either creates a pane and waits for it, returning
			// true, or opens a view without waiting and returns false, as it also does when no map
			// is found.
			var panes = FrameworkApplication.Panes;
			foreach (Pane p in panes)
			{
				if (p is IMapPane)
				{
					MapView mapView = ((IMapPane)p).MapView;
					if (mapView != null && p.ContentID == mapPath)
					{
						p.Activate();
						if (wait)
							while (!p.Initialized)
								await Task.Delay(300);
						return true;
					}
				}
			}

			// if not opened, try open it via framework
			Map map = await SharingModule.MappingInternal.GetMapAsync(mapPath);
			if (map != null)
			{
				if (wait)
				{
					await MapFrameworkExtender.CreateMapPaneAsync(FrameworkApplication.Panes, map);
					return true;
				}
				else
				{
					Pane pane = SharingModule.MappingInternal.OpenMapView(mapPath, map.DefaultViewingMode) as Pane;
					if (pane != null)
					{
						pane.Activate();
						return false;
					}
				}
			}

			return false;
		}

		// This method is used for internal Patches PACKAGE
		internal static string GetUserCacheLocation()
		{
			// Starts from the staging location and lets a non-blank LocalCacheLocation value in
			// the Sharing subkey override it; a read error keeps the staging location.
			string cacheLocation = null;

			// Get _UTScratchGDB
			LocationOptionsManager.GetStagingLocation(ref cacheLocation, false, true);

			RegistryKey regKey = Registry.CurrentUser.OpenSubKey(@"Software\ESRI\" + ArcGIS.Desktop.Internal.Framework.FrameworkApplication.ProductID + @"\Sharing");
			if (regKey != null)
			{
				try
				{
					object value = regKey.GetValue("LocalCacheLocation");
					if (value != null && !string.IsNullOrWhiteSpace(value.ToString()))
						cacheLocation = value.ToString();
				}
				catch
				{
				}
			}

			return cacheLocation;
		}

		// This method is used for internal Patches PACKAGE
		internal static string CheckCacheLocation(string cacheLocation)
		{
			string scratchGDB = null;
			LocationOptionsManager.GetStagingLocation(ref scratchGDB, false, true);
			if (scratchGDB == cacheLocation)
				return "";			// return "" if the cacheLocation is the default scratchGDB
			else
				return cacheLocation;
		}

		/// <summary>
		/// False when there is no active map view or map; otherwise the map's own pending-edit
		/// check decides.
		/// </summary>
		internal async static Task<bool> HasUnsavedEditsInActiveMap()
		{
			MapViewInternal mv = SharingModule.MappingInternal.ActiveMapView;
			if (mv != null)
			{
				if (mv.Map != null)
				{
					return await ((IInternalMap)mv.Map).HasEditsAsync();
				}
			}

			return false;
		}

		/// <summary>
		/// Downloads a portal item into the unpacking folder under its item name, behind a progress
		/// dialog, and returns {path, existedBefore}. existedBefore is taken before the download,
		/// so ShowProperties and PerfomInference delete only files this call created. A null item,
		/// no unpacking folder or any download failure gives null.
		/// </summary>
		internal static async Task<object[]> DownloadPackage(Item item, string message = "")
		{
			if (item == null)
				return null;

			string msg = Properties.Resources.Downloading;
			if (!string.IsNullOrEmpty(message))
				msg = message;

			string unpackingFolder = string.Empty;
			LocationOptionsManager.GetUnpackingLocation(ref unpackingFolder, true, false, true);
			if (string.IsNullOrEmpty(unpackingFolder))
				return null;

			string itemPath = unpackingFolder + "\\" + item.Name;
			bool bPreExisting = File.Exists(itemPath);
			try
			{
				using (ProgressorSource progSource = new ProgressorSource(new ProgressDialog(msg, false)))
				{
					// The download runs on the queued task thread and reports through the dialog's
					// progressor.
					await QueuedTask.Run(() => { return SharingModule.SharingService.Download(item.Url, itemPath); }, progSource.Progressor);
				}
			}
			catch
			{
				return null;
			}

			object[] results = new object[] { itemPath, bPreExisting };
			return results;
		}

		internal async static void ShowProperties(Item item)
		{
			if (item == null)
				return;

			// Only local and portal deep learning packages get a property sheet. Portal ones are
			// downloaded first, and the downloaded copy is removed after the sheet when it did not
			// exist before.
			if (item.TypeID == "file_dlpk" || item.TypeID == "portal_dlpk")
			{
				bool bPreExisting = false;
				string dataPath = item.Path;
				if (item.TypeID == "portal_dlpk")
				{
					try
					{
						object[] results = await DownloadPackage(item, Properties.Resources.DLGettingPackageProperties);
						if (results != null)
						{
							// If the download fails, results is null and dataPath stays item.Path.
							dataPath = results[0] as string;
							bPreExisting = (bool)results[1];
						}
					}
					catch
					{
						return;
					}
				}

				var values = new List<object>();
				values.Add(item);
				values.Add(dataPath);

				string strCaption = string.Format(Properties.Resources.DeepLearningPropertiesCaption, Path.GetFileNameWithoutExtension(item.Name));
				PropertySheet.ShowDialog("esri_sharing_dlpkproperties_PropertySheet", strCaption, "", values.ToArray());
				if (item.TypeID == "portal_dlpk" && File.Exists(dataPath) && !bPreExisting)
					File.Delete(dataPath);
			}
		}

		/// <summary>
		/// Only portal_dlpk items run. The package is downloaded, inference runs on the local copy,
		/// and a newly created copy is deleted afterwards.
		/// </summary>
		internal async static void PerfomInference(Item item)
		{
			if (item == null || item.TypeID != "portal_dlpk")
				return;

			bool bPreExisting = false;
			string dataPath = item.Path;
			object[] results = await DownloadPackage(item, string.Empty);
			if (results != null)
			{
				dataPath = results[0] as string;
				bPreExisting = (bool)results[1];
			}

			DeepLearningPackageViewModel deepLearningPackageVM = new DeepLearningPackageViewModel();
			await deepLearningPackageVM.PerformInference(dataPath);
			if (item.TypeID == "portal_dlpk" && File.Exists(dataPath) && !bPreExisting)
				File.Delete(dataPath);
		}

		/// <summary>
		/// Reads one value from a list of name|^|value pairs separated by ';'. For 'a|^|1;b|^|2'
		/// and name 'b', the value is '2' and the result true. Names match exactly and the first
		/// match wins; values cannot hold ';' because the list is split on it first. No match or an
		/// empty list gives an empty value and false.
		/// </summary>
		internal static Boolean GetParameterFromList(string parameterList, string parameterName, out string parameterValue)
		{
			if (string.IsNullOrEmpty(parameterList))
			{
				parameterValue = string.Empty;
				return false;
			}
			string[] nameValuePair = parameterList.Split(';');
			foreach (string pair in nameValuePair)
			{
				string[] nameValue = pair.Split(new string[] { "|^|" }, StringSplitOptions.None);
				if (nameValue.Count() >= 2 && nameValue[0] == parameterName)
				{
					parameterValue = nameValue[1];
					return true;
				}
			}
			parameterValue = "";
			return false;
		}

		internal static Tuple<bool, long> IsSLPKLayer(Layer layer)
		{
			if (((IInternalLayer)layer).LayerType != typeof(CIMIndexedSceneLayer).Name
				&& ((IInternalLayer)layer).LayerType != typeof(CIMBuildingSceneLayer).Name
				&& ((IInternalLayer)layer).LayerType != typeof(CIMPointCloudLayer).Name
				&& ((IInternalLayer)layer).LayerType != typeof(CIMVoxelLayer).Name)
				return new Tuple<bool, long>(false, 0);

			string dataURI = "";
			if (((IInternalMapMember)layer).DataConnection is CIMSceneDataConnection)
			{
				CIMSceneDataConnection sceneDC = ((IInternalMapMember)layer).DataConnection as CIMSceneDataConnection;
				dataURI = sceneDC?.URI;
			}
			else if (((IInternalMapMember)layer).DataConnection is CIMAGSServiceConnection)
			{
				CIMAGSServiceConnection sceneDC = ((IInternalMapMember)layer).DataConnection as CIMAGSServiceConnection;
				dataURI = sceneDC?.URL;
			}
			else if (((IInternalMapMember)layer).DataConnection is CIMVoxelDataConnection)
			{
				CIMVoxelDataConnection voxelDC = ((IInternalMapMember)layer).DataConnection as CIMVoxelDataConnection;
				dataURI = voxelDC?.URI;
			}

			if (dataURI.Contains("file://"))
			{
				if (dataURI.Contains(".slpk") || dataURI.Contains(".spk"))
				{
					#region Local SLPK file size check
					return new Tuple<bool, long>(true, GetSLPKFileSize(dataURI));
					#endregion Local SLPK file size check
				}
			}

			return new Tuple<bool, long>(false, 0);
		}

		private static long GetSLPKFileSize(string dataURI)
		{
			try
			{
				string slpkExtension = ".slpk";        // SLPK 
				string fileHeader = "file://";

				int slpkStart = dataURI.IndexOf(slpkExtension);
				if (slpkStart <= 0)
					return 0;

				dataURI = dataURI.Substring(0, slpkStart + slpkExtension.Length);
				if (dataURI.StartsWith(fileHeader))
					dataURI = dataURI.Substring(fileHeader.Length);

				FileInfo fileInfo = new FileInfo(dataURI);
				return fileInfo.Length;
			}
			catch
			{
				return 0;
			}
		}

		/// <summary>
		/// Default threshold in bytes, used when the registry holds no positive value.
		/// </summary>
		private static readonly long SLPKPPublishingFileThresholdBytes = 107374127424;
		/// <summary>
		/// Cache for ReadSLPKPPublishingFileThresholdBytes, where -1 means not read yet; once set,
		/// later registry changes are not seen in this process.
		/// </summary>
		private static long SLPKPPublishingFileThresholdBytesValue = -1;

		internal static long ReadSLPKPPublishingFileThresholdBytes()
		{
			if (SLPKPPublishingFileThresholdBytesValue != -1)
			{
				return SLPKPPublishingFileThresholdBytesValue;
			}

			RegistryKey regKey = Registry.CurrentUser.OpenSubKey(@"Software\ESRI\" + ArcGIS.Desktop.Internal.Framework.FrameworkApplication.ProductID + @"\Sharing");
			//if key does not exist, set default values and exit
			if (regKey == null)
			{
				SLPKPPublishingFileThresholdBytesValue = SLPKPPublishingFileThresholdBytes;
				return SLPKPPublishingFileThresholdBytes;
			}

			//get values
			try
			{
				// The registry value is in megabytes, and a missing value converts to 0 and falls
				// back to the default. For 2048 the threshold is 2048 × 1048576 = 2147483648
				// bytes.
				Int64 MBytes = System.Convert.ToInt64(regKey.GetValue("SLPKPPublishingFileThresholdMegabytes")?.ToString());
				if (MBytes > 0)
				{
					SLPKPPublishingFileThresholdBytesValue = MBytes * (1024 * 1024);
					return SLPKPPublishingFileThresholdBytesValue;
				}
			}
			catch
			{
				SLPKPPublishingFileThresholdBytesValue = SLPKPPublishingFileThresholdBytes;
				return SLPKPPublishingFileThresholdBytes;
			}

			SLPKPPublishingFileThresholdBytesValue = SLPKPPublishingFileThresholdBytes;
			return SLPKPPublishingFileThresholdBytes;
		}

		/// <summary>
		/// Maps a layer to the sublayer type name used for scene publishing, and the first matching
		/// check wins. The order is point cloud, building, integrated mesh, feature scene (point,
		/// or else multipatch), voxel, Gaussian splat, then feature layers by shape, then 3D tiles
		/// (textured as integrated mesh, else 3DObject). Feature layers with other shapes and every
		/// remaining layer give an empty string.
		/// </summary>
		internal static string Get3DSubLayerType(Layer layer)
		{
			mitaDorType shapeType = mitaDorType.mitaDorAny;
			if (((IInternalLayer)layer).LayerType == typeof(CIMLASDatasetLayer).Name || layer is PointCloudSceneLayer)
				return "SceneServicePointCloud";

			if (((IInternalLayer)layer).LayerType == "CIMBuildingLayer" || layer is BuildingSceneLayer || layer is BuildingDisciplineSceneLayer)
				return "Building";

			if (layer is IntegratedMeshSceneLayer)
				return "IntegratedMesh";

			if (layer is FeatureSceneLayer)
			{
				FeatureSceneLayer featureSceneLayer = layer as FeatureSceneLayer;
				if (featureSceneLayer.FeatureSceneLayerType == FeatureSceneLayerType.Point)
				{
					return "3DPoint";
				}
				else
				{
					return "3DMultiPatch";
				}
			}

			if (layer is VoxelLayer)
				return "3DVoxel";

			if (layer is GaussianSplatLayer)
				return "GaussianSplat";

			if (layer is BasicFeatureLayer)
			{
				#region check shapetype for BasicFeatureLayer
				shapeType = (layer as BasicFeatureLayer).ShapeType;
				if (shapeType == mitaDorType.mitaDorMultiPatch)
				{
					return "3DMultiPatch";
				}
				else if ((shapeType == mitaDorType.mitaDorMultipoint) || (shapeType == mitaDorType.mitaDorPoint))
				{
					return "3DPoint";
				}
				else if ((shapeType == mitaDorType.mitaDorLine) || (shapeType == mitaDorType.mitaDorPolyline))
				{
					return "3DLine";
				}
				else if (shapeType == mitaDorType.mitaDorPolygon)
				{
					return "3DPolygon";
				}
				#endregion
			}
			else if (layer is Tiles3DLayer)
			{
				if ((layer as Tiles3DLayer).Tiles3DLayerType == Tiles3DLayerType.Textured)
					return "IntegratedMesh";

				return "3DObject";
			}


			return "";
		}

		/// <summary>
		/// Parses the subscription JSON and returns true when any entry of its orgCapabilities
		/// array has an id equal to capability. For '{"orgCapabilities":[{"id":"x"}]}' and 'x' the
		/// result is true. Missing fields and bad JSON are swallowed and give false.
		/// </summary>
		internal static bool IsPortalLicensedFor(string subscription, string capability)
		{
			if (string.IsNullOrEmpty(subscription) || string.IsNullOrEmpty(capability))
				return false;
			try
			{
				JObject jSubscription = JsonConvert.DeserializeObject<JObject>(subscription);
				JArray jOrgCapabilities = (JArray)(jSubscription.GetValue("orgCapabilities"));
				foreach (var item in jOrgCapabilities)
				{
					JObject jService = JsonConvert.DeserializeObject<JObject>(item.ToString());
					if (jService.GetValue("id").ToString() == capability)
						return true;
				}
			}
			catch
			{
			}

			return false;
		}

		internal static Boolean IsStagingFolderAccesible()
		{
			// Tests the stored staging folder with the error dialog enabled.
			return IsFolderWritable(SharingModule.SharingService.GetStoredStagingFolder());
		}

		/// <summary>
		/// A missing folder is created and counts as writable if creation succeeds, without a test
		/// file being written. An existing folder is tested by creating a randomly named file
		/// opened with DeleteOnClose, so the file is removed when the stream is disposed. A failure
		/// shows an error dialog unless in test mode or showError is false. Blank input gives false
		/// without a dialog.
		/// </summary>
		internal static Boolean IsFolderWritable(string folderPath, bool showError = true)
		{
			if (string.IsNullOrWhiteSpace(folderPath))
				return false;
			try
			{
				if (!Directory.Exists(folderPath))
					Directory.CreateDirectory(folderPath);
				else
				{
					using (FileStream fs = System.IO.File.Create(Path.Combine(folderPath, Path.GetRandomFileName()), 1, FileOptions.DeleteOnClose))
					{ }
				}
			}
			catch
			{
				if (!FrameworkApplication.TestMode && showError)
				{
					DialogManager.ShowMessageBox(string.Format(Properties.Resources.NoPermissionWriteStageFolderMessage, folderPath),
						Properties.Resources.StagingFolderError, MessageBoxButton.OK, MessageBoxImage.Error);
				}
				return false;
			}

			return true;
		}

		internal static Boolean IsFileLocationWritable(string filePath, bool showError = true)
		{
			// The file need not exist; only its directory is tested.
			FileInfo file = new FileInfo(filePath);
			// Passes showError on to IsFolderWritable.
			return IsFolderWritable(file.Directory.FullName, showError);
		}

		/// <summary>
		/// Splits a service URL on '/', taking the last segment as the type and the one before it
		/// as the name. The segment before those is the folder only when the segment ahead of it is
		/// 'services', ignoring case. For .../rest/services/Maps/Roads/MapServer the result is
		/// Roads, Maps, MapServer, while .../rest/services/Roads/MapServer gives an empty folder. A
		/// trailing slash makes the type empty.
		/// </summary>
		internal static bool ExtractServiceNameFromURL(string serviceURL, out string serviceName, out string serviceFolder, out string serviceType)
		{
			serviceName = serviceFolder = serviceType = string.Empty;
			if (string.IsNullOrWhiteSpace(serviceURL))
				return false;

			string[] items = serviceURL.Split(new char[] { '/' });
			int ilen = items.Count();
			if (ilen < 3)
				return false;
			serviceType = items[ilen - 1];
			serviceName = items[ilen - 2];
			serviceFolder = ilen > 3 && items[ilen - 4].ToLower() == "services" ? items[ilen - 3] : "";
			return true;
		}

		/// <summary>
		/// Queries the federated server once per ServerInfo. IsServerChecked is set even when the
		/// service call throws, in which case the flags stay false, the version stays -1 and later
		/// calls return at once. Returns false only for a null serverInfo.
		/// </summary>
		internal static async Task<Boolean> CheckFedratedServerInfo(ServerInfo serverInfo, string serverTypes = "")
		{
			if (serverInfo == null)
				return false;

			if (serverInfo.IsServerChecked)
				return true;

			bool isReadOnly = false;
			bool allowGPServer = false;
			bool isServerAccessible = false;
			bool isEndeavour = false;
			double dServerVersion = -1;
			string serverJson = string.Empty;
			await QueuedTask.Run(() =>
			{
				try
				{
					// In this call, the server info of the ServerInfo instance are also updates
					serverJson = SharingModule.SharingService.UpdateFederateServerInfo(Project.Current.GetID(), serverInfo.Index.ToString(), serverTypes, out isServerAccessible, out isReadOnly, out allowGPServer, out isEndeavour, out dServerVersion);
				}
				catch
				{ }
				return;
			});

			serverInfo.IsServerChecked = true;
			serverInfo.IsServerAccessible = isServerAccessible;
			serverInfo.IsReadOnly = isReadOnly;
			serverInfo.IsAllowGPService = allowGPServer;
			serverInfo.IsEndeavour = isEndeavour;
			serverInfo.ServerVersion = dServerVersion;

			return true;
		}

		/// <summary>
		/// Collects standalone tables from a group layer and all nested groups, depth first, so
		/// sublayers' tables come before the group's own; a layer that is not a group adds nothing.
		/// </summary>
		internal static void CheckTablesFromGroupLayer(Layer layer, ref List<StandaloneTable> tables)
		{
			if (layer is GroupLayer groupLayer)
			{
				foreach (Layer subLayer in groupLayer.Layers)
				{
					CheckTablesFromGroupLayer(subLayer, ref tables);
				}

				foreach (StandaloneTable table in groupLayer?.StandaloneTables)
				{
					tables.Add(table);
				}
			}
		}

		/// <summary>
		/// True only when the AllowVoxelSceneLayerForPortal value under the current user's Sharing
		/// subkey reads 'true', ignoring case.
		/// </summary>
		internal static bool AllowVoxelSceneLayerForPortal()
		{
			// Check if voxel scene layer is allowd
			RegistryKey regKey = Registry.CurrentUser.OpenSubKey(@"Software\ESRI\" + ArcGIS.Desktop.Internal.Framework.FrameworkApplication.ProductID + @"\Sharing");
			if (regKey != null)
			{
				if (regKey.GetValue("AllowVoxelSceneLayerForPortal")?.ToString().ToLower() == "true")
					return true;
			}
			return false;
		}

		/// <summary>
		/// Same rule as AllowVoxelSceneLayerForPortal, applied to the Allow3DTilesForPortal value.
		/// </summary>
		internal static bool Allow3DTilesForPortal()
		{
			// Check if 3D Tiles is allowed
			RegistryKey regKey = Registry.CurrentUser.OpenSubKey(@"Software\ESRI\" + ArcGIS.Desktop.Internal.Framework.FrameworkApplication.ProductID + @"\Sharing");
			if (regKey != null)
			{
				if (regKey.GetValue("Allow3DTilesForPortal")?.ToString().ToLower() == "true")
					return true;
			}
			return false;
		}

		/// <summary>
		/// -1 for a null layer or definition; otherwise the definition's ServiceLayerID.
		/// </summary>
		internal async static Task<int> GetServiceLayerID(Layer layer)
		{
			if (layer == null)
				return -1;

			CIMBaseLayer layerDef = await ((IInternalLayer)layer).QueryCIMDefinitionAsync();
			if (layerDef == null)
				return -1;

			return layerDef.ServiceLayerID;
		}

		/// <summary>
		/// The table definition is read on the queued task thread; a null table or definition gives
		/// -1.
		/// </summary>
		internal async static Task<int> GetServiceTableID(StandaloneTable table)
		{
			if (table == null)
				return -1;

			CIMStandaloneTable layerDef = await QueuedTask.Run(() => { return table.GetDefinition(); });
			if (layerDef == null)
				return -1;

			return layerDef.ServiceTableID;
		}

		internal static async Task ShowLayerServiceID(object sender)
		{
			// The sender must be a Hyperlink whose DataContext is a ServiceLayerItemViewModel, and
			// anything else returns at once.
			ServiceLayerItemViewModel svm = ((sender as Hyperlink)?.DataContext as ServiceLayerItemViewModel);
			if (svm == null)
				return;

			try
			{
				SharingPaneViewModel sharingDocPane = FrameworkApplication.DockPaneManager.Find("esri_sharing_sharingPane") as SharingPaneViewModel;
				if (sharingDocPane == null)
					return;
				string activeMapPath = sharingDocPane.CurrentMapView.MapURI;

				// When another map is active, the sharing pane's map is opened first. OpenMap
				// returns false when it had to open a new view without waiting, and the properties
				// are then not shown.
				if (SharingModule.MappingInternal.ActiveMapView != null && SharingModule.MappingInternal.ActiveMapView.MapURI != activeMapPath)
				{
					if (!await SharingUtilities.OpenMap(activeMapPath))
						return;
				}

				IInternalMappingModule mapModule = FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule;
				// A layer takes precedence over a table, and errors anywhere in the sequence are
				// swallowed.
				if (svm?.layer != null)
					await mapModule.ShowLayerProperties(new List<Layer>() { svm.layer }, null, "esri_mapping_generalLayerPropertyPage", true);
				else if (svm?.table != null)
					await mapModule.ShowStandaloneTableProperties(new List<StandaloneTable>() { svm.table }, null, "esri_mapping_generalStandaloneTablePropertyPage");
			}
			catch (Exception)
			{
			}
		}

		internal async static Task ShowMapUseServiceLayerIDs()
		{
			try
			{
				SharingPaneViewModel sharingDocPane = FrameworkApplication.DockPaneManager.Find("esri_sharing_sharingPane") as SharingPaneViewModel;
				if (sharingDocPane == null)
					return;
				string activeMapPath = sharingDocPane.CurrentMapView?.MapURI;

				if (SharingModule.MappingInternal.ActiveMapView != null && SharingModule.MappingInternal.ActiveMapView.MapURI != activeMapPath)
				{
					if (!await OpenMap(activeMapPath))
						return;
				}

				IInternalMappingModule mapModule = FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule;
				if (mapModule == null)
					return;

				// Shows properties of whichever map is active after the optional switch.
				await mapModule.ShowMapProperties(new List<Map>() { SharingModule.MappingInternal.ActiveMapView.Map }, null, "esri_mapping_generalMapPropertyPage", false);
			}
			catch (Exception)
			{
			}
		}

		internal static async Task<bool> IsPKIServer(string serverUrl)
		{
			if (string.IsNullOrEmpty(serverUrl))
				return false;

			string server = await Task.Run(() =>
			{
				try
				{
					return SharingModule.SharingService.ReadFromSharedMemory("PKIServerList", false);
				}
				catch (Exception)
				{
					return "";
				}
			});

			if (string.IsNullOrEmpty(server))
				return false;

			serverUrl = serverUrl.Replace("http://", "");
			serverUrl = serverUrl.Replace("https://", "");
			int trailerPosition = serverUrl.IndexOf('/');
			if (trailerPosition > 0)
				serverUrl = serverUrl.Substring(0, trailerPosition);
			if (server.Contains(serverUrl, StringComparison.OrdinalIgnoreCase))
				return true;

			return false;
		}

		/// <summary>
		/// Recurses through composite layers and returns true as soon as any leaf layer's standard
		/// or feature dataset connection uses the InMemory workspace factory.
		/// </summary>
		internal static bool HasInMemoryDB(Layer layer)
		{
			if ((layer as CompositeLayer) == null)
			{
				WorkspaceFactory workspaceFactory = WorkspaceFactory.Unknown;
				CIMStandardDataConnection standardConn = ((IInternalMapMember)layer).DataConnection as CIMStandardDataConnection;
				if (standardConn != null)
				{
					workspaceFactory = standardConn.WorkspaceFactory;
				}
				else
				{
					CIMFeatureDatasetDataConnection FDConnection = ((IInternalMapMember)layer).DataConnection as CIMFeatureDatasetDataConnection;
					if (FDConnection != null)
						workspaceFactory = FDConnection.WorkspaceFactory;
				}

				if (workspaceFactory == WorkspaceFactory.InMemory)
					return true;
			}
			else
			{
				foreach (Layer subLayer in (layer as CompositeLayer).Layers)
				{
					if (HasInMemoryDB(subLayer))
						return true;
				}
			}

			return false;
		}

		/// <summary>
		/// True when the layer type is CIMTiles3DLayer. isServiceLayer is then set true for a
		/// CIMAGSServiceConnection or an http or https data URI, and false otherwise. For any other
		/// layer type the result is false and isServiceLayer is left unchanged.
		/// </summary>
		internal static bool IsTiles3DLayer(Layer layer, ref bool isServiceLayer)
		{
			if (((IInternalLayer)layer).LayerType != typeof(CIMTiles3DLayer).Name)
				return false;

			if (((IInternalMapMember)layer).DataConnection is CIMAGSServiceConnection)
			{
				isServiceLayer = true;
			}
			else
			{
				CIMTiles3DDataConnection dataConn = ((IInternalMapMember)layer).DataConnection as CIMTiles3DDataConnection;
				if (dataConn != null)
				{
					if (dataConn.URI.ToLower().StartsWith("https://") || dataConn.URI.ToLower().StartsWith("http://"))
					{
						isServiceLayer = true;
						return true;
					}
				}
				isServiceLayer = false;
			}
			return true;
		}

		/// <summary>
		/// Same rules as IsTiles3DLayer for CIMGaussianSplatLayer layers, also reading the URI from
		/// a CIMTiles3DDataConnection.
		/// </summary>
		internal static bool IsGaussianSplatLayer(Layer layer, ref bool isServiceLayer)
		{
			if (((IInternalLayer)layer).LayerType != typeof(CIMGaussianSplatLayer).Name)
				return false;

			if (((IInternalMapMember)layer).DataConnection is CIMAGSServiceConnection)
			{
				isServiceLayer = true;
			}
			else
			{
				CIMTiles3DDataConnection dataConn = ((IInternalMapMember)layer).DataConnection as CIMTiles3DDataConnection;
				if (dataConn != null)
				{
					if (dataConn.URI.ToLower().StartsWith("https://") || dataConn.URI.ToLower().StartsWith("http://"))
					{
						isServiceLayer = true;
						return true;
					}
				}
				isServiceLayer = false;
			}
			return true;
		}

		private const string CategoriesPrefix = "/Categories/";
		/// <summary>
		/// Drops blank entries and strips a leading '/Categories/', so '/Categories/Water/Rivers'
		/// becomes 'Water/Rivers'. Other entries pass through unchanged, and null input gives an
		/// empty collection.
		/// </summary>
		internal static ObservableCollection<string> SanitizeCategories(string[] selectedCategories)
		{
			ObservableCollection<string> sanitizedCategories = new ObservableCollection<string>();

			if (selectedCategories == null)
				return sanitizedCategories;

			foreach (string selectedCategory in selectedCategories)
			{
				if (!string.IsNullOrWhiteSpace(selectedCategory))
				{
					string category = selectedCategory;
					if (selectedCategory.StartsWith(CategoriesPrefix))
					{
						category = selectedCategory.Substring(CategoriesPrefix.Length);
					}
					sanitizedCategories.Add(category);
				}
			}

			return sanitizedCategories;
		}

		/// <summary>
		/// Turns a category schema JSON array into a tree of expanded TagItems. Input is parsed
		/// only when it starts with '[' or ends with ']'. Parse errors, empty lists and empty
		/// results give an empty collection. When the first entry is titled Categories, only its
		/// children become the roots.
		/// </summary>
		public static ObservableCollection<TagItem> GetCategorySchemaItems(string categorySchemaJson)
		{
			ObservableCollection<TagItem> categoryTagItems = new ObservableCollection<TagItem>();

			if (string.IsNullOrEmpty(categorySchemaJson))
				return categoryTagItems;

			if (!categorySchemaJson.StartsWith("[") && !categorySchemaJson.EndsWith("]"))
			{
				return categoryTagItems;
			}

			List<CategoryDeserializeObject> categorySchemaList;
			try
			{
				categorySchemaList = JsonConvert.DeserializeObject<List<CategoryDeserializeObject>>(categorySchemaJson);
			}
			catch (Exception)
			{
				return categoryTagItems;
			}

			if (categorySchemaList == null || categorySchemaList.Count == 0)
				return categoryTagItems;

			// Check if the first item is Categories and remove it
			if ("Categories".Equals(categorySchemaList.ElementAt(0).Title))
				categorySchemaList = categorySchemaList.ElementAt(0).Categories;

			if (categorySchemaList == null || categorySchemaList.Count == 0)
				return categoryTagItems;

			foreach (CategoryDeserializeObject category in categorySchemaList)
			{
				categoryTagItems.Add(ConvertToTagItem(category, null));
			}

			return categoryTagItems;
		}

		/// <summary>
		/// Builds the item and its children recursively, passing each new item as the parent of its
		/// children.
		/// </summary>
		private static TagItem ConvertToTagItem(CategoryDeserializeObject category, TagItem parent)
		{
			TagItem tagItem = new TagItem(category.Title, parent);
			tagItem.IsExpanded = true;

			if (category.Categories == null)
				return tagItem;

			foreach (CategoryDeserializeObject subCategory in category.Categories)
			{
				tagItem.Children.Add(ConvertToTagItem(subCategory, tagItem));
			}

			return tagItem;
		}

		/// <summary>
		/// True only when the SupportNoDocDbForSharing value under the Sharing subkey reads 'true',
		/// ignoring case.
		/// </summary>
		internal static bool SupportDocDBForSharing()
		{
			RegistryKey regKey = Registry.CurrentUser.OpenSubKey(@"Software\ESRI\" + ArcGIS.Desktop.Internal.Framework.FrameworkApplication.ProductID + @"\Sharing");
			if (regKey != null)
			{
				if (regKey.GetValue("SupportNoDocDbForSharing")?.ToString().ToLower() == "true")
					return true;
			}
			return false;
		}

		/// <summary>
		/// Matches names returned by Get3DSubLayerType; every other value, including an empty
		/// string, gives false.
		/// </summary>
		internal static bool IsByRefSupportedSceneServiceType(string subType)
		{
			//Q4_2019 SharingUI: Support publishing to Portal for "3DObject" sublayer type
			if (subType == "Building" || subType == "3DMultiPatch" || subType == "3DObject" || subType == "3DPoint")		// support by ref publishing
				return true;
			return false;
		}

		/// <summary>
		/// Builds a raster path from the layer's standard data connection, which is read on the
		/// queued task thread. File workspaces give 'dataset|connection'. A connection string with
		/// embedded &lt;DataConnections&gt; XML uses its first WorkspaceConnectionString and
		/// Dataset elements, with DATABASE= removed and a backslash between them, so DATABASE=C:\r
		/// and img.tif give C:\r\img.tif. Any other connection string has DATABASE= removed and the
		/// dataset appended after a backslash. A missing layer or connection gives an empty string.
		/// </summary>
		internal static async Task<string> GetRasterDataPath(Layer layer)
		{
			if (layer == null)
				return string.Empty;

			CIMStandardDataConnection cimConnection = await QueuedTask.Run(() => { return layer.GetDataConnection() as CIMStandardDataConnection; });
			if (cimConnection == null)
				return string.Empty;

			string dataPath = string.Empty;
			if (cimConnection.WorkspaceFactory == WorkspaceFactory.File)
			{
				dataPath = cimConnection.Dataset;
				dataPath += "|";
				dataPath += cimConnection.WorkspaceConnectionString;
			}
			else if (cimConnection.WorkspaceConnectionString.StartsWith("<DataConnections"))
			{
				// Embed multiple connections
				Match matchWorkspaceConnectionString = Regex.Match(cimConnection.WorkspaceConnectionString, "<WorkspaceConnectionString>(.*?)</WorkspaceConnectionString>");
				Match matchDataset = Regex.Match(cimConnection.WorkspaceConnectionString, "<Dataset>(.*?)</Dataset>");

				// Either element missing gives an empty string.
				if (!matchWorkspaceConnectionString.Success || !matchDataset.Success)
					return "";

				dataPath = matchWorkspaceConnectionString.Value.Replace("<WorkspaceConnectionString>DATABASE=", "").Replace("</WorkspaceConnectionString>", "");
				// Adds the separator only when the folder part does not already end with one.
				if (!dataPath.EndsWith(@"\"))
					dataPath += @"\";

				string datasetName = matchDataset.Value.Replace("<Dataset>", "");
				dataPath += datasetName.Replace("</Dataset>", "");
			}
			else
			{
				dataPath = cimConnection.WorkspaceConnectionString.Replace("DATABASE=", "");
				dataPath += @"\";
				dataPath += cimConnection.Dataset;
			}

			return dataPath;
		}

		internal static void BringSelectedTOCItemIntoView()
		{
			// Queued at ContextIdle on the UI dispatcher so it runs after higher-priority work
			// such as layout and rendering; each missing piece ends it silently.
			System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
			{
				var contentsView = SharingModule.MappingInternal.ActiveMapView?.Contents?.ContentsView;
				if (contentsView == null)
					return;
				var TOCView = contentsView.FindName("TOC") as System.Windows.Controls.TreeView;
				if (TOCView == null)
					return;
				var myTOC = SharingModule.MappingInternal.ActiveTOC;
				if (myTOC == null)
					return;
				var myInternalTOC = myTOC as IInternalMapTOC;
				if (myInternalTOC == null || myInternalTOC.TOC.ItemSelection == null)
					return;
				myInternalTOC.TOC.ItemSelection.BringSelectedItemIntoView(TOCView);
			}));
		}
		#endregion

		#region private fields

		#region For File Validation
		/// <summary>
		/// Used by UpdateFileName for every replaced character; as a public mutable static,
		/// changing it alters all later cleanups.
		/// </summary>
		public static char DefaultReplaceChar = '_';

		#endregion

		/// <summary>
		/// Method   : GetNextFilename
		/// Purpose  : Generate the next available filename for given pattern.
		/// </summary>
		private static string GetNextFilename(string pattern)
		{
			// Finds a free index for a pattern holding {0}. It doubles the upper bound until a
			// free name appears, then halves the gap between the last taken and first free index.
			// With indices 1 to 3 taken, 2 is taken so the range becomes 2..4, 4 is free, and
			// pivot 3 is taken, so the result uses 4. This assumes the taken indices form an
			// unbroken run from 1; with gaps it returns a free index next to a taken one, not
			// always the lowest free one.
			String tmp = String.Format(pattern, 1);
			// A pattern without {0} formats to itself and is rejected.
			if (tmp == pattern)
				throw new System.ArgumentException("The pattern must include an index place-holder", "pattern");

			if (File.Exists(tmp) == false)
				return tmp; // short-circuit if no matches

			int min = 1, max = 2;
			while (File.Exists(String.Format(pattern, max)))
			{
				min = max;
				max *= 2;
			}

			while (max != min + 1)
			{
				int pivot = (max + min) / 2;
				if (File.Exists(String.Format(pattern, pivot)))
					min = pivot;
				else
					max = pivot;
			}

			return String.Format(pattern, max);
		}

		/// <summary>
		/// Set by OpenSharingPane for locator and geodata requests and read by GetSharingItemID;
		/// each keeps its last value until the next such request.
		/// </summary>
		private static string _locatorPath = String.Empty;
		private static string _geodataPath = String.Empty;

		/// <summary>
		/// Characters rejected in service names on top of the OS set; the space is allowed here.
		/// </summary>
		private static char[] ServiceNameSpecialInvalidChars = new char[]{  '~', '!', '@', '#', '$'
																				, '%', '^', '&', '*', '('
																				, ')', '+', '-', '='
																				, '`', '{', '}', '[', ']'
																				, '|', ':', '"', ';', '\''
																				, '<', '>', ',', '.', '?', '/'};

		/// <summary>
		/// Same as ServiceNameSpecialInvalidChars plus the space, for map service names.
		/// </summary>
		private static char[] MapServiceNameSpecialInvalidChars = new char[]{ ' ', '~', '!', '@', '#', '$'
																				, '%', '^', '&', '*', '('
																				, ')', '+', '-', '='
																				, '`', '{', '}', '[', ']'
																				, '|', ':', '"', ';', '\''
																				, '<', '>', ',', '.', '?', '/'};

		/// <summary>
		/// Empty, so package names are checked against the OS set alone.
		/// </summary>
		private static char[] PackageNameSpecialInvalidChars = new char[] { };

		/// <summary>
		/// Server folder names reject the space but, unlike service names, allow '-'.
		/// </summary>
		private static char[] ServerFolderNameSpecialInvalidChars = new char[]{ ' ', '~', '!', '@', '#', '$'
																				, '%', '^', '&', '*', '('
																				, ')', '+', '='
																				, '`', '{', '}', '[', ']'
																				, '|', ':', '"', ';', '\''
																				, '<', '>', ',', '.', '?', '/'};

		/// <summary>
		/// With isWebMap these characters are skipped in the OS, service and package checks, so a
		/// web map name may contain them.
		/// </summary>
		private static char[] WebMapNameSpecialValidChars = new char[] { ':', '*', '"', '?', '\\', '/' };

		/// <summary>
		/// Extra characters rejected when isPortalProject is set.
		/// </summary>
		private static char[] PortalProjectSpecialInValidChars = new char[] { ',', '.' };

		#endregion

		/// <summary>
		/// Index pattern inserted by NextAvailableFilename, whose {0} GetNextFilename fills.
		/// </summary>
		private static String numberPattern = " ({0})";
	}
}
