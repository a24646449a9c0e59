/*
 * Opens the validate-territories geoprocessing dialog for the active level, enabled only from
 * level 1 upward. The level value, such as "Name[1]", is composed on QueuedTask, and the dialog
 * receives the solution layer URI and that value as its two arguments.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.TerritoryDesign.Properties;
using ArcGIS.Desktop.TerritoryDesign.Utils;

namespace ArcGIS.Desktop.TerritoryDesign
{
	internal class ValidateTerritoriesButton : TDButton
	{
		internal ValidateTerritoriesButton() : base()
		{
			Implementation = ValidateTerritoriesAsync;
			Predicate = () => (_activeSolution?.ActiveLevel ?? -1) >= 1;
		}

		public async Task ValidateTerritoriesAsync()
		{
			if (!Predicate())
				return;

			string levelParameter = await QueuedTask.Run<string>(() =>
			{
				// ActiveLevel is read once so the index used for the level name and the index in
				// the composed value agree.
				int activeLevel = _activeSolution.ActiveLevel;
				return TDButton.ComposeGPTDLevelParameterValue(_activeSolution.GetLevelName(_activeSolution.Levels[activeLevel]), activeLevel);
			});
			
			string[] validateTerritoriesArgs = new[]
			{
				_activeSolution.SolutionLayerURI,
				levelParameter
			};
			await Geoprocessing.OpenToolDialogAsync(Constants.GP.ValidateTerritories, validateTerritoriesArgs);
		}
	}
}
