/*
 * A toggle button for the active diagram's AllLayersMode. QueryAsync reports unchecked when no
 * diagram is active. Turning the mode on activates the all-layers-mode state, and turning it off
 * also sets Dynamic to false and deactivates that state. The diagram's sub-layers are then
 * replaced according to the new mode.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Core.CommonControls.Ribbon;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams.Ribbon
{
	internal sealed class EnableAllLayersModeButton : ToggleButtonBase
	{
		public override Task InitializeAsync() {
			return base.InitializeAsync();
		}

		public override Task<bool?> QueryAsync() {
			Diagram diagram = ActiveDiagram;
			return Task.FromResult(new bool?(diagram != null && diagram.AllLayersMode));
		}

		public override Task ApplyAsync(bool allLayersMode) {
			Diagram diagram = ActiveDiagram;
			if (diagram != null) {
				diagram.AllLayersMode = allLayersMode;
				IsChecked = allLayersMode;
				if (IsChecked == true) {
					FrameworkApplication.State.Activate("esri_networkdiagrams_allLayersModeState");
				}
				else {
					diagram.Dynamic = false;
					FrameworkApplication.State.Deactivate("esri_networkdiagrams_allLayersModeState");
				}
				try {
					// The call is not awaited. Exceptions are traced and not shown to the user.
					NetworkDiagramsModule.ReplaceDiagramSubLayersAsync(NetworkDiagramsModule.NetworkDiagramContext?.ActiveDiagramLayer, string.Empty, diagram.IsStored, IsChecked == true);
				}
				catch (Exception ex) {
					System.Diagnostics.Trace.WriteLine("--- EnableAllLayersModeButton.ApplyAsync() failed ---");
					System.Diagnostics.Trace.WriteLine(ex.Message);
					System.Diagnostics.Trace.WriteLine("--- EnableAllLayersModeButton.ApplyAsync() failed ---");
				}
			}
			return Task.CompletedTask;
		}

		private static Diagram ActiveDiagram {
			get {
				return NetworkDiagramsModule.NetworkDiagramContext?.ActiveDiagram;
			}
		}
	}
}
