using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Mapping.Ribbon;
using ArcGIS.Desktop.TerritoryDesign.Utils;

namespace ArcGIS.Desktop.TerritoryDesign
{
	/// <summary>
	/// The Rectangle tool (esri_territorydesign_selectTerritoryByRectangleTool) that selects territories on the map;
	/// the polygon, circle, lasso and line tools derive from it with their own cursor and sketch type. Selection is
	/// the map's select tool's; the tool is enabled, like the territory design select features tool, only with the
	/// extension's licence, a territory design layer selected and an active solution with an active level, and shows
	/// the part's context menu.
	/// </summary>
	public class SelectTerritoryTool : SelectTool
	{
		public SelectTerritoryTool() : base()
		{
			InitContextMenu(TerritoryDesignModule.Constants.TDMapToolMenuID, "");
			TerritoryDesignModule.Model.ActiveSolutionChanged += ActiveSolutionChangedHandlerAsync;
		}

		~SelectTerritoryTool()
		{
			TerritoryDesignModule.Model.ActiveSolutionChanged -= ActiveSolutionChangedHandlerAsync;
		}

		protected override void OnUpdate()
		{
			var activeSolution = TerritoryDesignModule.Model.ActiveSolution;
			Enabled = LicensingUtils.HasTerritoryDesignExtensionLicense() && TerritoryDesignModel.IsTerritoryDesignLayerSelectedInTOC &&
				activeSolution != null && activeSolution.ActiveLevel >= 0;
		}

		// With no solution left, a current territory selection tool gives way to the map's explore tool.
		private async void ActiveSolutionChangedHandlerAsync(TerritoryDesignSolution newSolution)
		{
			if (newSolution == null && FrameworkApplication.ActiveTool == this)
				await DeactivateTool();
		}
	}
}
