using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using System;
using System.Linq;
using ArcGIS.Desktop.Core.Sharing;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.CIM;
using System.Xml.Serialization;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping.Operations;
using ArcGIS.Desktop.Internal.Mapping.Views;
using ArcGIS.Desktop.Mapping.Events;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Internal.Sharing.Models;
using GISClient;
using Microsoft.Win32;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Sharing
{
	/// <summary>
	/// Base class for analyzer error solutions.
	/// </summary>
	abstract class SolutionBase
	{
		/// <summary>
		/// Solution constructor.
		/// </summary>
		/// <param name="resultItem">Analyzer result item associated with solution</param>
		internal SolutionBase(AnalyzeResultItems resultItem)
		{
			// A null result item leaves ResultItem null, so any solution that reads it later will
			// throw.
			if (resultItem != null)
				ResultItem = resultItem.ResultItem;
		}

		/// <summary>
		/// The ResultItem that this solution is associated with.
		/// </summary>
		public AnalyzeResult ResultItem { get; private set; }

		/// <summary>
		/// The name of this solution that will be displayed in the UI.
		/// </summary>
		public string SolutionName { get; set; }

		/// <summary>
		/// Runs the solution.
		/// </summary>
		/// <returns>True of the solution succeeded.</returns>
		public abstract Task<bool> RunSolution();

		/// <summary>
		/// Opens the specified map by name and clears selection.
		/// Returns true we were able to open the map and clear selection properly. Otherwise, returns false.
		/// </summary>
		public async Task<bool> OpenResultMap()
		{
			try
			{
				// Index 1 of types and typeIDs is read below, so fewer than two entries means
				// there is no map to resolve.
				if (ResultItem.objectInfo.types.Count() <= 1)
				{
					return false;
				}

				// Retrieve URI to result map
				// If the result is a map layer, try use the layer's selected map property
				// If the result is standalone table, get the result map uri from the selected map path
				string curMapUri;
				// For a layer result, typeIDs[1] holds the map URI; any other type falls back to
				// the map the sharing pane currently shows.
				if (ResultItem.objectInfo.types[1] == (int)AnalyzeItemObjectType.aoLayer)
				{
					curMapUri = ResultItem.objectInfo.typeIDs[1] as string;
				}
				else
				{
					// Without an open sharing pane there is no current map to fall back to.
					var view = FrameworkApplication.DockPaneManager.Find("esri_sharing_sharingPane") as SharingPaneViewModel;
					if (view == null)
						return false;

					curMapUri = view.CurrentMapView?.MapURI;
				}

				// An empty URI or a map that is already active counts as success, so the map is
				// not reopened.
				if (string.IsNullOrEmpty(curMapUri) ||(SharingModule.MappingInternal.ActiveMapView != null && SharingModule.MappingInternal.ActiveMapView.MapURI == curMapUri))
				{
					return true;
				}

				// Attempt to open the map
				bool openResultMapSuccessfully = await SharingUtilities.OpenMap(curMapUri, false);
				if (openResultMapSuccessfully)
				{
					return true;
				}
			}
			catch
			{
				return false;
			}

			return false;
		}
	}
}
