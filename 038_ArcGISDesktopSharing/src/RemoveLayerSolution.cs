using System;
using System.Linq;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Mapping.Views;
using ArcGIS.Desktop.Internal.Mapping.Operations;
using ArcGIS.Desktop.Sharing.Properties;
using ArcGIS.Desktop.Internal.Sharing.Models;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Sharing
{
	/// <summary>
	/// Removes layer and its dependencies from the map.
	/// </summary>
	class RemoveLayerSolution : SolutionBase
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="resultItem">The analyzer result item associated with the solution</param>
		public RemoveLayerSolution(AnalyzeResultItems resultItem) : base(resultItem)
		{
			SolutionName = Resources.RemoveLayer;
		}

		/// <summary>
		/// Asynchronously runs the solution.
		/// </summary>
		public override async Task<bool> RunSolution()
		{
			// Unlike SelectInTOCSolution, this does not check that typeIDs is non-empty, and it
			// does not open the result map first.
			string layerPath = ResultItem.objectInfo.typeIDs[0];
			if (layerPath.Length <= 0)
			{
				return false;
			}

			return await RemoveLayer(layerPath);
		}

		private async Task<bool> RemoveLayer(string layerPath)
		{
			// Map operations must be started on the QueuedTask thread.
			return await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
			{
				try
				{
					// Remove the layer
					var activeView = SharingModule.MappingInternal.ActiveMapView;
					// The removal is queued with DoAsync and not awaited, so success means it was
					// submitted, not that it finished.
					activeView.Map.OperationManager.DoAsync(new RemoveMapMemberOperation(activeView.Map, new ArcGIS.Desktop.Mapping.MapMember[] {SharingModule.MappingInternal.GetLayer(layerPath) } ));
				}
				catch (Exception)
				{
					return AnalyzerSolutionErrorDialog.ShowErrorDialog();
				}

				return true;
			});
		}
	}
}
