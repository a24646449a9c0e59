using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Mapping;
using System.ComponentModel;
using System.Diagnostics;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Mapping.Ribbon;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Mapping.Views;
using ArcGIS.Desktop.Mapping.Controls;
using Microsoft.Win32;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Windows;
using System.Windows.Media;
using System.Windows.Documents;
using ACT = ArcGIS.Core.CIM;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using SpatialReference = ArcGIS.Core.Geometry.SpatialReference;

namespace ArcGIS.Desktop.Internal.Mapping
{
	public partial class MapViewControls : INotifyPropertyChanged
	{
		internal enum SimCreateType
		{
			Empty,
			Rain,
			WaterSource
		}

		private async Task PlaySimulationCore(bool waitForDrawing)
		{
			if (_viewer is IMapViewer mv)
			{
				int id = ActiveSimulationLayerId;
				if (id >= 0)
				{
					SimPlaying = true;
					_delayedSimPosition = -1;

					while (waitForDrawing && SimPlaying && _mapView.Map != null && (_mapView.IsDrawing || !_mapView.IsReady))
					{
						await Task.Delay(200); // wait for drawing to finish
						// Each pass waits 200 ms, so a slow draw keeps this loop going until the
						// view is ready, playing is stopped, or the map goes away; a cancel from
						// the progress dialog stops the drawing and ends playing.
						if (_progDlg?.HasUserCancelled == true)
						{
							_mapView.CancelDrawing();
							SimPlaying = false;
						}
					}

					// Drawing may have been paused or the active layer swapped during the wait, so
					// playing only starts if the layer id read on entry is still the active one.
					if (SimPlaying && !_mapView.PauseDrawing && id == ActiveSimulationLayerId)
					{
						// A zero duration is skipped so that an empty simulation is not treated as
						// finished and rewound on every play.
						if (_simPlayDuration != TimeSpan.Zero && _simPlayPosition.Ticks >= _simPlayDuration.Ticks)
						{
							// replay from beginning
							try
							{
								// Without cached frames the start is reached by seeking to time
								// zero; with saved frames the viewer is asked to jump to the start
								// of its own sequence.
								if (ActiveSimulationLayer?.DisplayCacheType == DisplayCacheType.None || _savedFrames == null || _savedFrames.Length == 0)
								{
									GoToSimulationTime(0); // reset to beginning
								}
								else
								{
									mv.GoToSimulationStart(id);
								}
							}
							catch (Exception) { }
						}

						mv.PlaySimulation(id);
					}
				}
			}
		}

		private async void OnMapViewActiveMapChanged(object sender, MapViewEventArgs args)
		{
			if (_mapView.SupportsSimulation)
			{
				// Only the first visible simulation layer in the flattened list becomes active;
				// hidden simulation layers are ignored.
				var simLayer = _mapView.Map?.GetLayersAsFlattenedList().Where(l => l is SimulationLayer && l.IsVisible).FirstOrDefault();

				// Comparing URIs treats two null layers as equal, so a map without simulation
				// layers takes this path and only refreshes distance, step size and the area
				// polygon.
				if (simLayer?.URI == ActiveSimulationLayer?.URI)
				{					
					// same layer or no layer
					await UpdateSimLayerMaxDistance(ActiveSimulationLayer);		// #8568
					UpdateSimStepSize();

					SetSimAreaPolygon(null);
				}
				else
				{
					// get saved frames for current map / new simlayer, before below async call destroys ActiveSimulationLayer.URI
					if (simLayer != null && simLayer != ActiveSimulationLayer)
					{
						// Saved frames have to be read before the active layer is replaced below,
						// while the old URI is still in place.
						_savedFrames = GetSavedFrames(_mapView.Map.URI, simLayer.URI, ((IInternalMapMember)simLayer).ID);
					}

					// reset simulation to start
					if (ActiveSimulationLayer != null)
					{
						// force pause active simulation
						if (SimPlaying)
						{
							PauseSimulation();
							BlockSimPlayPositionUpdates();
						}
						// Pausing and blocking position updates come before storing, so the stored
						// position is the one reached at pause time and is not overwritten by a
						// late update.
						StoreSimPlayPosition();
					}

					ActiveSimulationLayer = simLayer;
					// reset to start
					SimPlayPosition = TimeSpan.Zero;
					// reset to default
					ActiveFrameRate = Properties.Settings.Default.SimulationFrameRate;

					await UpdateSimLayerMaxDistance(ActiveSimulationLayer);			// #8568

					// Loading runs after the new layer is set and its max distance is updated, so
					// saved position and rain override apply to the new layer rather than the
					// reset defaults.
					LoadSimPlayPosition();
					LoadSimRainOverride();
					SetSimAreaPolygon(null);
				}
			}
		}

		private async Task PerformSimConfigUpdate(int layerId)
		{
			// rely on RegenerateSimulation to continue after swapping to new cache file
			try
			{
				if (_viewer is IMapViewer mapViewer)
				{
					// The playing state is captured before waiting, because the update sets it to
					// false and it decides at the end whether playing resumes.
					bool play = SimPlaying;
					using var progDlg = new ProgressDialog(SimulationRes.CapturingElevationValues);
					bool showDialog = false;

					if (!showDialog)
					{
						showDialog = true;
						progDlg.ShowDialog(SimulationRes.CapturingElevationValues);
					}

					// Updates that keep arriving extend the wait; after 300 passes of 200 ms
					// (about one minute) the pending count is forced to zero so the loop cannot
					// run forever.
					for (int i = 0; _simConfigUpdatesInProgress > 0 && !progDlg.HasUserCancelled; i++)
					{
						await Task.Delay(200);		// while waiting for updates to complete while updates continue to arrive

						if (i >= 300) // 1 Minute
						{
							_simConfigUpdatesInProgress = 0;
						}
					}
					SimPlaying = false;


					// we do this to make sure the layer is flushed from graphics cache and overwrite, else it would ref the existing graphic obj
					// which we are trying to remove
					if (_mapView.IsInitialized)
					{
						await QueuedTask.Run(() => mapViewer.LayerUpdated(layerId, eLayerUpdateHint.LayerUpdateHintInvalidate));
					}

					mapViewer.RegenerateSimulation(layerId);

					// wait for drawing to start
					for (int i = 0; !_mapView.IsDrawing && i < 10 && !progDlg.HasUserCancelled; i++)
					{
						await Task.Delay(200);
					}

					if (_mapView.Map != null)
					{
						// Update simulation for all open map views with the same map
						foreach (var viewerPaneViewModel in FrameworkApplication.Panes)
						{
							if (viewerPaneViewModel is ViewerPaneViewModel mapViewerPaneViewModel)
							{
								View[] views = mapViewerPaneViewModel.GetViews(typeof (MapViewInternal));
								if (views != null && views.Length > 0)
								{
									foreach (View viewbase in views)
									{
										MapViewInternal mapViewInternal = viewbase as MapViewInternal;
										// The current view was regenerated above, so only other
										// initialized views showing the same map are refreshed
										// here.
										if (mapViewInternal != _mapView)
										{
											if (mapViewInternal?.Map == _mapView.Map && mapViewInternal.IsInitialized)
											{
												mapViewInternal.Controls.RegenerateSimulation(false, true);
											}
										}
									}
								}
							}
						}
					}

					// If simulation was playing before the update, resume playing
					if (play)
					{
						await PlaySimulation(true);
					}
				}
			}
			catch (Exception ex)
			{
				// Errors are only traced, so a failed update leaves playing stopped instead of
				// throwing out of the caller.
				SimManager.Trace(ex.ToString());
			}
		}

		private async void UpdateProfileBox()
		{
			// A negative profile id means there is no profile, so the box is cleared.
			if (ProfileId < 0)
			{
				ProfileBox = null;
				return;
			}

			UpdateProfileParamControl();

			WKSPointZ position = default(WKSPointZ);
			WKSPointZ dimensions = default(WKSPointZ);
			double heading = 0;
			ExploratoryAnalysisCullDirection cullDirection = ExploratoryAnalysisCullDirection.Camera;
			bool isVisible = false;
			GetExploratoryAnalysisSliceBox(ProfileId, ref position, ref dimensions, ref heading, ref cullDirection, ref isVisible);

			// A slice box with no positive depth is left unchanged instead of being replaced.
			if (dimensions.Y <= 0)
			{
				return;
			}

			var sliceBox = new CIMSliceBoxEADefinition();
			sliceBox.ID = -1;
			sliceBox.Heading = heading;
			sliceBox.Height = dimensions.Z;
			sliceBox.Width = dimensions.X;
			// The slice box reports depth in Y and height in Z, so the axes are mapped across
			// rather than copied by name.
			sliceBox.Depth = dimensions.Y;
			sliceBox.CullDirection = (CullDirection)cullDirection;
			sliceBox.CenterPoint = await QueuedTask.Run(() =>
				ArcGIS.Core.Geometry.MapPointBuilder.CreateMapPoint(position.X, position.Y, position.Z, (SpatialReference)null));

			ProfileBox = sliceBox;
		}

		#region PicklistWindow Profiles

		private async Task CloseSteepestPathProfile(SteepestPathWindow window)
		{
			var line = _lastSteepestPathLine;
			// The other lines are captured before the fields are cleared, since the graphics
			// update below still needs them.
			Polyline[] otherLines = _lastSteepestPathLines == null ? null : _lastSteepestPathLines.Where(p => p != line).ToArray();

			_lastSteepestPathId = -1;
			_lastSteepestPathLine = null;
			_lastSteepestPathLines = null;

			_mapView.SetSketchGeometryAsync(window.LastClosedWindowUpdatedSPInfo?.LastUsedSketchGeometry ?? null);

			// Only a line that is the same object as the profile line can be closed directly; any
			// other line belongs to steepest path graphics and needs cleanup first.
			if (line != null && line == ProfileGraphHlpr.ProfileLine)
			{
				// the profile line is totally independent so just close it 
				ProfileGraphHlpr.CloseProfileChart();
			}
			else
			{
				// this means the steepest path graph supplied a line to us which is tied
				// up in steepest path process graphics and needs special handling and cleanup
				await QueuedTask.Run(() => UpdateSteepestPathGraphics(line, otherLines));
				// display the profile graph - if visible - after that update has happened.
				if (ProfileGraphHlpr.HasProfileLineGraphic)
				{
					ProfileGraphHlpr.CloseProfileChart();
				}
				else if ((_mapView.InteractiveAnalysisPaneVM?.ShowSteepestPathProfile) == true)
				{
					MoveSteepestPathToProfile(_mapView.InteractiveAnalysisPaneVM.SteepestPathSurfaceID ?? string.Empty);
				}
			}
		}
		#endregion

	}
}
