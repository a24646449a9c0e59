using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Xml.Linq;
using ArcGIS.Desktop.Core.Licensing;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Core
{
  public abstract class ProBasedApp : LicensedApplication
  {
		internal SignOnRoot _cachedSignOnRoot;

		public abstract string ProjectFileExtension { get; }

		internal abstract Task OpenProjectAsync(string projectUri);

		// Convert CIM 'DocVersion' to whatever user visible project file version string should be displayed
		public virtual string ProjectFileDisplayVersionFromCIMDocumentVersion(string docVersion)
		{
			return docVersion;
		}

		/// <summary>
		/// The projects are C# application specific and the box builder may instantiate classes that are relevant
		/// for Pro but useless for Pro C#. Override this virtual method to remove wasteful exceptions and logging.
		/// </summary>
		internal virtual XElement LoadSystemBrowseFiltersXML(string browseFiltersXmlFullPath)
		{
			// Returns null when the path is empty, the file is missing, or its text cannot be
			// parsed as XML, so callers must handle null.
			if (string.IsNullOrEmpty(browseFiltersXmlFullPath) || !File.Exists(browseFiltersXmlFullPath))
				return null;
			XDocument XBrowseFiltersDoc = null;
			try
			{
				//Read the BrowseFilters.xml
				XBrowseFiltersDoc = XDocument.Parse(File.ReadAllText(browseFiltersXmlFullPath));
			}
			catch (Exception)
			{
				return null;
			}

			if (XBrowseFiltersDoc == null)
				return null;
			return XBrowseFiltersDoc.Root;
		}

		/// <summary>
		/// Returns the browse filter ID. ppkxOnly selects the template filters. Otherwise, when
		/// projects on the portal are enabled and the portal supports them, the proprojects
		/// variants are used. If they are enabled but the portal does not support them, the result
		/// is always the local-and-online filter, whatever the browse target is.
		/// </summary>
		internal virtual string GetBrowseDialogFilterID (bool ppkxOnly, BrowseTarget browseType)
		{
			string id = null;
			if (ppkxOnly)
			{
				if (browseType == BrowseTarget.Online)
					id = "esri_browseDialogFilters_project_templates_allonline";
				else if (browseType == BrowseTarget.All)
					id = "esri_browseDialogFilters_project_templates_computerAndOnline";
				else if (browseType == BrowseTarget.LocalAndOnline)
					id = "esri_browseDialogFilters_projects_localAndOnline";
				else
					id = "esri_browseDialogFilters_project_templates";
			}
			else if (ArcGIS.Desktop.Internal.Models.Utilities.Util.EnableProProjects())
			{
				if (ArcGIS.Desktop.Internal.Models.Utilities.Util.PortalSupportsPortalProjects())
				{
					if (browseType == BrowseTarget.Online)
						id = "esri_browseDialogFilters_projects_online_proprojects";
					else if (browseType == BrowseTarget.All)
						id = "esri_browseDialogFilters_projects_computerAndOnline_proprojects";
					else if (browseType == BrowseTarget.LocalAndOnline)
						id = "esri_browseDialogFilters_projects_localAndOnline_proprojects";
					else
						id = "esri_browseDialogFilters_projects";
				}
				else
					id = "esri_browseDialogFilters_projects_localAndOnline";
			}
			else if (browseType == BrowseTarget.Online)
				id = "esri_browseDialogFilters_projects_online";
			else if (browseType == BrowseTarget.All)
				id = "esri_browseDialogFilters_projects_computerAndOnline";
			else if (browseType == BrowseTarget.LocalAndOnline)
				id = "esri_browseDialogFilters_projects_localAndOnline";
			else
				id = "esri_browseDialogFilters_projects";
			return id;
		}

		protected internal override void InitializeSignOn()
		{
			try
			{
				// Wait for the SignOn Dialog to be initialized before the AppHost can get started. The SignOn UI requires an event loop.
				// so mark the ShutdownMode is set to OnExplicitShutDown until the SignOn Dialog is displayed.
				ShutdownMode = System.Windows.ShutdownMode.OnExplicitShutdown;
				//Set the call back in Sign On for creating the dialog
				SignOn.SetSignOnDlgCallback();
				//make sure the signonmanager is initialized
				SignOn.Init();
			}
			catch
			{
			}
			finally
			{
				ShutdownMode = System.Windows.ShutdownMode.OnLastWindowClose;
			}
		}

		protected internal override UIElement OnUpdateWindowControls()
		{
			// The sign-on root and its view model are built once and reused on later calls.
			if (_cachedSignOnRoot == null)
			{
				var signOnStatusViewModel = new SignOnStatusViewModel(true);
				_cachedSignOnRoot = new SignOnRoot() { DataContext = signOnStatusViewModel };
			}
			return _cachedSignOnRoot;
		}
	}
}
