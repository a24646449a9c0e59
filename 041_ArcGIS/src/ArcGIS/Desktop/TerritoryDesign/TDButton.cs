/*
 * Base button for territory design commands: subclasses assign Implementation, the async click
 * work, and optionally Predicate, an extra enable test. OnUpdate refreshes the cached active
 * solution and enables the button only with a solution and an extension license, then defers to
 * Predicate. OnClick awaits Implementation and shows any non-cancellation exception in a message
 * box.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Extensions;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.TerritoryDesign.Utils;

namespace ArcGIS.Desktop.TerritoryDesign
{
	internal class TDButton : ArcGIS.Desktop.Framework.Contracts.Button
	{
		internal static class Constants
		{
			internal static class GP
			{
				public const string AddTerritoryLevel = "AddTerritoryLevel_td";
				public const string AddLevelVariables = "AddLevelVariables_td";
				public const string BalanceVariables = "SetBalanceVariables_td";
				public const string LoadTerritoryRecords = "LoadTerritoryRecords_td";
				public const string SolveTerritories = "SolveTerritories_td";
				public const string SolveTerritoriesGPHistoryName = "SolveTerritories";
				/// <summary>
				/// Solve history entries with fewer parameters are ignored, since SolveButton reads
				/// parameter index 9.
				/// </summary>
				public const int SolveTerritoriesGPHistoryMinParametersCount = 10;
				public const string ValidateTerritories = "ValidateTerritories_td";
				public const string SetAttributeConstraints = "SetTerritoryAttributeConstraints_td";
				public const string SetDistanceParameters = "SetTerritoryDistanceParameters_td";
				public const string SetLevelOptions = "SetTerritoryLevelOptions_td";
				public const string CreateClass = "CreateTerritoryLevelFeatureClasses_td";
				public const string ExportSolution = "ExportTerritorySolution_td";
				public const string AddBarriers = "AddTerritoryBarriers_td";
				public const string CreateReport = "GenerateTerritoryReport_td";
				public const string AddSeedPoints = "AddTerritorySeedPoints_td";
				public const string SelectByAttribute = "management.SelectLayerByAttribute";
				public const string SelectByLocation = "management.SelectLayerByLocation";
				public const string OnEndExecute = "OnEndExecute";
				public const string OnClose = "OnClose";

				public const string TDLevelValueFormat = "{0}[{1}]";
				public const string BarrierTypeImpedanceDomainValue = "IMPEDANCE";
				public const string BarrierTypeRestrictedAreaDomainValue = "RESTRICTED_AREA";
				public const string GPHistoryResultProperty = "GPResult";
			}
		}
		#region Fields

		/// <summary>
		/// Refreshed on each OnUpdate, so Predicate and Implementation see the solution found at
		/// the latest update.
		/// </summary>
		protected TerritoryDesignSolution _activeSolution;

		#endregion

		#region Constructors

		internal TDButton()
		{
			// This default Implementation only shows a placeholder message; subclasses replace it.
			Implementation = NotImplementedAsync;
			Predicate = null;
		}

		#endregion

		#region Operations
		/// <summary>
		/// Runs the same update logic the framework uses, so callers get the enable state OnUpdate
		/// computes.
		/// </summary>
		public bool CanExecute()
		{
			OnUpdate();
			return Enabled;
		}

		public void Execute()
		{
			OnClick();
		}
		#endregion

		#region Misc
		protected Func<Task> Implementation { get; set; }
		protected Func<bool> Predicate { get; set; }
		#endregion

		#region Static methods

		/// <summary>
		/// For level name Zones and index 2 this yields "Zones[2]".
		/// </summary>
		public static string ComposeGPTDLevelParameterValue(string levelName, int levelIndex)
		{
			return String.Format(Constants.GP.TDLevelValueFormat, levelName, levelIndex);
		}

		#endregion

		#region Overridden
		protected override void OnUpdate()
		{
			// Enabled is reset to true first so an earlier false does not persist; if the base
			// update clears it, the remaining checks are skipped.
			Enabled = true;
			base.OnUpdate();

			if (!Enabled)
				return;

			_activeSolution = TerritoryDesignModule.Model.ActiveSolution;

			if ((_activeSolution == null) ||
				(!ArcGIS.Desktop.TerritoryDesign.Utils.LicensingUtils.HasTerritoryDesignExtensionLicense()))
			{
				Enabled = false;
				return;
			}

			// A null Predicate leaves the button enabled whenever the solution and license checks
			// pass.
			if (Predicate != null)
				Enabled = Predicate();
		}

		/// <summary>
		/// Because the method is async void, exceptions are caught here; nothing awaits OnClick.
		/// </summary>
		protected override async void OnClick()
		{
			if (Implementation == null)
				return;
			try
			{
				// if we get here we can perform the operation

				await Implementation();
			}
			catch (Exception ex)
			{
				// Cancellation ends silently, and other errors show their message under the title
				// Territory Design.
				if (ex is OperationCanceledException)
					return;
				MessageBox.Show(ex.Message, "Territory Design");
			}
		}
		#endregion

		private Task NotImplementedAsync()
		{
			MessageBox.Show("It has to be implemented");
			return Task.CompletedTask;
		}

	}
}
