/*
 * Pushes analysis colors to the map views and turns or raises the selected exploratory-analysis
 * items: viewsheds, lines of sight, threat domes and slices. Each turn or move reads an item's
 * current geometry from the active map view's Controls with a Get call, changes only the angle or
 * elevation it targets and writes the result back with the matching Update call. LatestToolType,
 * SelectedSliceType, SelectedAllType, SelectedItemId and SelectedTargetId, together with the
 * per-type item id lists, decide which items are touched. Holding either Shift key gives a finer
 * step in RotateAngles, RotateLOS and MoveVertically. ToAzimuth and FromAzimuth convert between
 * the heading convention and a 0 to 360 azimuth.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Mapping
{
	internal partial class InteractiveAnalysisDockPaneViewModel : DockPane
	{
		/// <summary>
		/// Sends the color properties for LatestToolType to the map through _invokerSetColors, and
		/// only when IsValidView holds and there is an active map view. The slice and cut-and-fill
		/// branches set colors for every type in their family at once, not just the latest one.
		/// Elevation profile and steepest path instead refresh every map view in every viewer pane.
		/// UpdateAnimation runs after whichever branch was taken.
		/// </summary>
		private void SetColors()
		{
			_invokerSetColors.Invoke(delegate
			{
				MapViewInternal activeMapViewInternal = MappingModule.ActiveMapViewInternal;
				if (IsValidView && activeMapViewInternal != null)
				{
					if (LatestToolType == ExploratoryAnalysisType.SliceRect || LatestToolType == ExploratoryAnalysisType.SliceBox || LatestToolType == ExploratoryAnalysisType.SliceCylinder || LatestToolType == ExploratoryAnalysisType.SliceSphere)
					{
						activeMapViewInternal.Controls.SetExploratoryAnalysisSliceColors(ExploratoryAnalysisType.SliceRect, SliceWireframeColor, SliceConstructionColor);
						activeMapViewInternal.Controls.SetExploratoryAnalysisSliceColors(ExploratoryAnalysisType.SliceBox, SliceWireframeColor, SliceConstructionColor);
						activeMapViewInternal.Controls.SetExploratoryAnalysisSliceColors(ExploratoryAnalysisType.SliceCylinder, SliceWireframeColor, SliceConstructionColor);
						activeMapViewInternal.Controls.SetExploratoryAnalysisSliceColors(ExploratoryAnalysisType.SliceSphere, SliceWireframeColor, SliceConstructionColor);
						activeMapViewInternal.Controls.SetExploratoryAnalysisSliceCutGeometryColor(SliceCutOutlineColor);
					}
					else if (LatestToolType == ExploratoryAnalysisType.CutAndFillRect || LatestToolType == ExploratoryAnalysisType.CutAndFillPolygon)
					{
						activeMapViewInternal.Controls.SetExploratoryAnalysisCutAndFillColors(ExploratoryAnalysisType.CutAndFillRect, CutFillWireframeColor, CutFillWireframeFillColor);
						activeMapViewInternal.Controls.SetExploratoryAnalysisCutAndFillColors(ExploratoryAnalysisType.CutAndFillPolygon, CutFillWireframeColor, CutFillWireframeFillColor);
						activeMapViewInternal.Controls.SetExploratoryAnalysisCutAndFillVolumeColors(CutFillNotVisibleColor, CutFillVisibleColor);
					}
					else if (LatestToolType == ExploratoryAnalysisType.ElevationProfile)
					{
						// Walks all open panes, not only the active view; panes that aren't viewer
						// panes, or that hold no MapViewInternal views, are skipped, and only
						// views that already have a profile control are refreshed.
						foreach (Pane pane in FrameworkApplication.Panes)
						{
							View[] views;
							if (!(pane is ViewerPaneViewModel viewerPaneViewModel) || (views = viewerPaneViewModel.GetViews(typeof(MapViewInternal))) == null || views.Length == 0)
							{
								continue;
							}
							foreach (View view in views)
							{
								MapViewInternal mapViewInternal = view as MapViewInternal;
								if (mapViewInternal?.Controls.ProfileGraphHlpr.ElevationProfileCtrl != null)
								{
									mapViewInternal.Controls.ProfileGraphHlpr.UpdateProfileChartColors();
									mapViewInternal.Controls.ProfileGraphHlpr.ResetProfileGraphics(false);
								}
							}
						}
					}
					else if (LatestToolType == ExploratoryAnalysisType.SteepestPath)
					{
						// Same walk as for the elevation profile; only views that show a steepest
						// path line have their graphics reset.
						foreach (Pane pane2 in FrameworkApplication.Panes)
						{
							View[] views2;
							if (!(pane2 is ViewerPaneViewModel viewerPaneViewModel2) || (views2 = viewerPaneViewModel2.GetViews(typeof(MapViewInternal))) == null || views2.Length == 0)
							{
								continue;
							}
							foreach (View view2 in views2)
							{
								MapViewInternal mapViewInternal2 = view2 as MapViewInternal;
								if (mapViewInternal2?.Controls.SteepestPathLine != null)
								{
									mapViewInternal2.Controls.ResetSteepestPathGraphics(false);
								}
							}
						}
					}
					else
					{
						// Viewshed colors are the defaults. Line of sight and threat dome replace
						// the visible, not-visible and wireframe colors with their own, while the
						// multi-coverage and out-of-range colors are shared by every tool that
						// reaches this branch.
						CIMColor viewshedVisibleColor = ViewshedVisibleColor;
						CIMColor viewshedNotVisibleColor = ViewshedNotVisibleColor;
						CIMColor viewshedMultiCoverageColor = ViewshedMultiCoverageColor;
						CIMColor viewshedWireframeColor = ViewshedWireframeColor;
						CIMColor lineOfSightOutOfRangeColor = LineOfSightOutOfRangeColor;
						if (LatestToolType == ExploratoryAnalysisType.LineOfSight)
						{
							viewshedVisibleColor = LineOfSightVisibleColor;
							viewshedNotVisibleColor = LineOfSightNotVisibleColor;
							viewshedWireframeColor = LineOfSightWireframeColor;
						}
						else if (LatestToolType == ExploratoryAnalysisType.ThreatDome)
						{
							viewshedVisibleColor = ThreatDomeVisibleColor;
							viewshedNotVisibleColor = ThreatDomeNotVisibleColor;
							viewshedWireframeColor = ThreatDomeWireframeColor;
						}
						activeMapViewInternal.Controls.SetExploratoryAnalysisColors(LatestToolType, viewshedVisibleColor, viewshedNotVisibleColor, lineOfSightOutOfRangeColor, viewshedMultiCoverageColor, viewshedWireframeColor);
						// Line-of-sight width, maximum distance and marker options are sent for
						// every tool type in this branch, viewshed and threat dome included.
						activeMapViewInternal.Controls.SetExploratoryAnalysisLOSLineWidth(LineOfSightLineWidth, LineOfSightMaxDistance);
						activeMapViewInternal.Controls.SetExploratoryAnalysisLOSMarkerOptions(ShowLineOfSightInViewDistance, _maximumRangeUnit);
					}
					UpdateAnimation();
				}
			});
		}

		/// <summary>
		/// Looks up the active map view once before invoking, and the delegate uses that captured
		/// view instead of looking it up again; null is passed to SetEATGlobalProperties only when
		/// the map and its animation view model both exist.
		/// </summary>
		private void UpdateAnimation()
		{
			MapViewInternal mapView = MappingModule.ActiveMapViewInternal;
			if (mapView == null)
			{
				return;
			}
			_invokerUpdateAnimation.Invoke(delegate
			{
				mapView.Map?.AnimationVM?.SetEATGlobalProperties(null);
			});
		}

		/// <summary>
		/// Wraps a heading into [-180, 180], then maps it to an azimuth running the other way.
		/// Positive headings become 360 minus the heading, and zero or negative ones are negated.
		/// For example, 30 gives 330, -90 gives 90, and 200 wraps to -160 and gives 160. NaN comes
		/// back unchanged.
		/// </summary>
		internal double ToAzimuth(double heading)
		{
			double angle = heading;
			if (!double.IsNaN(angle))
			{
				while (angle < -180.0)
				{
					angle += 360.0;
				}
				while (angle > 180.0)
				{
					angle -= 360.0;
				}
				angle = ((!(angle > 0.0)) ? (angle * -1.0) : (360.0 - angle));
			}
			return angle;
		}

		/// <summary>
		/// Undoes ToAzimuth. The azimuth is wrapped into [0, 360], values below 180 are negated and
		/// the rest become 360 minus the value. For example, 330 gives 30 and 90 gives -90,
		/// matching ToAzimuth(30) and ToAzimuth(-90). NaN comes back unchanged.
		/// </summary>
		internal double FromAzimuth(double azimuth)
		{
			if (double.IsNaN(azimuth))
			{
				return azimuth;
			}
			double angle = azimuth;
			while (angle < 0.0)
			{
				angle += 360.0;
			}
			while (angle > 360.0)
			{
				angle -= 360.0;
			}
			angle = ((!(angle < 180.0)) ? (360.0 - angle) : (angle * -1.0));
			return angle;
		}

		/// <summary>
		/// Turns the selected analysis item by one step per call: 5 degrees, or 1 with either Shift
		/// key down. Up and down change pitch or a slice's Y angle. Left adds to heading or a
		/// slice's Z angle, and right subtracts from it. Up wins over down and right wins over left
		/// when both are set. Each changed angle is wrapped once back into [-180, 180]; for
		/// example, 178 plus 5 gives -177.
		/// </summary>
		public void RotateAngles(bool rotateUp, bool rotateDown, bool rotateLeft, bool rotateRight)
		{
			MapViewInternal activeMapViewInternal = MappingModule.ActiveMapViewInternal;
			if (activeMapViewInternal == null)
			{
				return;
			}
			double step = 5.0;
			if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
			{
				step = 1.0;
			}
			if (LatestToolType == ExploratoryAnalysisType.Viewshed)
			{
				// Returns when there are no viewsheds. It also returns when not all viewsheds are
				// selected and SelectedItemId is negative or isn't a viewshed id. Otherwise either
				// every viewshed turns together or only the selected one turns.
				if (_viewshedItemsList.Count == 0 || (SelectedAllType != ExploratoryAnalysisType.Viewshed && (SelectedItemId < 0 || !_viewshedItemsList.Contains(SelectedItemId))))
				{
					return;
				}
				int[] itemIds = ((SelectedAllType == ExploratoryAnalysisType.Viewshed) ? _viewshedItemsList.ToArray() : new int[1] { SelectedItemId });
				CameraInfo cameraInfo = default(CameraInfo);
				WKSPoint wkspoint = default(WKSPoint);
				double minDistance = 0.0;
				double maxDistance = 0.0;
				foreach (int itemId in itemIds)
				{
					activeMapViewInternal.Controls.GetExploratoryAnalysisViewshed(itemId, ref cameraInfo, ref wkspoint, ref minDistance, ref maxDistance);
					// Eye position and target point are overwritten with NaN after the read, and
					// the distances are sent as NaN as well. The update therefore carries numbers
					// only for pitch and heading, and only for an axis whose key is pressed; the
					// other axis is NaN.
					cameraInfo.EyeXYZ.X = double.NaN;
					cameraInfo.EyeXYZ.Y = double.NaN;
					cameraInfo.EyeXYZ.Z = double.NaN;
					wkspoint.X = double.NaN;
					wkspoint.Y = double.NaN;
					if (rotateUp)
					{
						cameraInfo.Pitch += step;
						if (cameraInfo.Pitch > 180.0)
						{
							cameraInfo.Pitch -= 360.0;
						}
					}
					else if (rotateDown)
					{
						cameraInfo.Pitch -= step;
						if (cameraInfo.Pitch < -180.0)
						{
							cameraInfo.Pitch += 360.0;
						}
					}
					else
					{
						cameraInfo.Pitch = double.NaN;
					}
					if (rotateRight)
					{
						cameraInfo.Heading -= step;
						if (cameraInfo.Heading < -180.0)
						{
							cameraInfo.Heading += 360.0;
						}
					}
					else if (rotateLeft)
					{
						cameraInfo.Heading += step;
						if (cameraInfo.Heading > 180.0)
						{
							cameraInfo.Heading -= 360.0;
						}
					}
					else
					{
						cameraInfo.Heading = double.NaN;
					}
					activeMapViewInternal.Controls.UpdateExploratoryAnalysisViewshed(itemId, cameraInfo, wkspoint, double.NaN, double.NaN);
				}
			}
			else if (LatestToolType == ExploratoryAnalysisType.LineOfSight && (rotateLeft || rotateRight))
			{
				// Only left and right turn a line of sight. Up or down with the line-of-sight tool
				// fall through to the slice branch below, which returns when SelectedSliceType is
				// None.
				RotateLOS(rotateRight);
			}
			else
			{
				// Rect and cylinder slices keep their two angles in the Y and Z of targetXYZ. A
				// box uses the value read into length as its Z angle and writes it back in the
				// same position, so a box turns only left or right. For a sphere, or a box with
				// only up or down, both angles stay NaN and no update is sent.
				if (SelectedSliceType == ExploratoryAnalysisType.None)
				{
					return;
				}
				WKSPointZ eyeXYZ = default(WKSPointZ);
				WKSPointZ targetXYZ = default(WKSPointZ);
				WKSPointZ origin = default(WKSPointZ);
				double width = 0.0;
				double height = 0.0;
				double zAngle = double.NaN;
				double yAngle = double.NaN;
				ExploratoryAnalysisCullDirection cullInfo = ExploratoryAnalysisCullDirection.Camera;
				if (SelectedSliceType == ExploratoryAnalysisType.SliceRect)
				{
					activeMapViewInternal.Controls.GetExploratoryAnalysisSliceRect(SelectedItemId, ref eyeXYZ, ref targetXYZ, ref width, ref height, ref cullInfo);
					zAngle = targetXYZ.Z;
					yAngle = targetXYZ.Y;
				}
				else if (SelectedSliceType == ExploratoryAnalysisType.SliceCylinder)
				{
					activeMapViewInternal.Controls.GetExploratoryAnalysisSliceCylinder(SelectedItemId, ref eyeXYZ, ref targetXYZ, ref width, ref height, ref cullInfo);
					zAngle = targetXYZ.Z;
					yAngle = targetXYZ.Y;
				}
				else if (SelectedSliceType == ExploratoryAnalysisType.SliceBox && (rotateLeft || rotateRight))
				{
					double length = 0.0;
					bool isCube = false;
					activeMapViewInternal.Controls.GetExploratoryAnalysisSliceBox(SelectedItemId, ref eyeXYZ, ref origin, ref length, ref cullInfo, ref isCube);
					zAngle = length;
				}
				// An angle that starts as NaN stays NaN here, since NaN plus a step is NaN and
				// every comparison with it is false.
				if (rotateUp)
				{
					yAngle += step;
					if (yAngle > 180.0)
					{
						yAngle -= 360.0;
					}
				}
				else if (rotateDown)
				{
					yAngle -= step;
					if (yAngle < -180.0)
					{
						yAngle += 360.0;
					}
				}
				if (rotateRight)
				{
					zAngle -= step;
					if (zAngle < -180.0)
					{
						zAngle += 360.0;
					}
				}
				else if (rotateLeft)
				{
					zAngle += step;
					if (zAngle > 180.0)
					{
						zAngle -= 360.0;
					}
				}
				// Writes back the same eye, width, height and cull direction that were read, with
				// only the turned angles changed.
				if (SelectedSliceType == ExploratoryAnalysisType.SliceRect)
				{
					targetXYZ.Z = zAngle;
					targetXYZ.Y = yAngle;
					activeMapViewInternal.Controls.UpdateExploratoryAnalysisSliceRect(SelectedItemId, eyeXYZ, targetXYZ, width, height, cullInfo);
				}
				else if (SelectedSliceType == ExploratoryAnalysisType.SliceCylinder)
				{
					targetXYZ.Z = zAngle;
					targetXYZ.Y = yAngle;
					activeMapViewInternal.Controls.UpdateExploratoryAnalysisSliceCylinder(SelectedItemId, eyeXYZ, targetXYZ, width, height, cullInfo);
				}
				else if (SelectedSliceType == ExploratoryAnalysisType.SliceBox && (rotateLeft || rotateRight))
				{
					activeMapViewInternal.Controls.UpdateExploratoryAnalysisSliceBox(SelectedItemId, eyeXYZ, origin, zAngle, cullInfo);
				}
			}
		}

		/// <summary>
		/// Rotates line-of-sight targets about their eye in the XY plane by 0.087266 radians (about
		/// 5 degrees), or by 0.0087266 (about half a degree) with Shift held. A positive angle
		/// turns counterclockwise with the matrix built below, and rotateRight flips the sign.
		/// Either all line-of-sight items or only SelectedItemId are processed.
		/// </summary>
		private void RotateLOS(bool rotateRight)
		{
			MapViewInternal activeMapViewInternal = MappingModule.ActiveMapViewInternal;
			if (activeMapViewInternal == null)
			{
				return;
			}
			int[] itemIds = ((SelectedAllType == ExploratoryAnalysisType.LineOfSight) ? _lineOfSightItemsList.ToArray() : new int[1] { SelectedItemId });
			if (itemIds.Count() == 0)
			{
				return;
			}
			double angle = (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift)) ? 0.0087266 : 0.087266;
			if (rotateRight)
			{
				angle *= -1.0;
			}
			// The rotation matrix [[cos, -sin], [sin, cos]] is built once and reused for every
			// item and every target.
			double m11 = Math.Cos(angle);
			double m12 = Math.Sin(angle) * -1.0;
			double m21 = Math.Sin(angle);
			double m22 = Math.Cos(angle);
			foreach (int itemId in itemIds)
			{
				// Ids that are negative or not in _lineOfSightItemsList are skipped, which covers
				// a SelectedItemId that isn't a line of sight.
				if (itemId < 0 || !_lineOfSightItemsList.Contains(itemId))
				{
					continue;
				}
				WKSPointZ eyeXYZ = default(WKSPointZ);
				// targetsXYZ is read as a flat array of X, Y, Z triples, one per target, so target
				// n starts at index n * 3.
				double[] targetsXYZ = new double[0];
				double lineWidth = 0.0;
				double noVisibilityColour = 0.0;
				activeMapViewInternal.Controls.GetExploratoryAnalysisLineOfSight(itemId, ref eyeXYZ, ref targetsXYZ, ref lineWidth, ref noVisibilityColour);
				if (targetsXYZ != null)
				{
					// Rotates each target about the eye in the XY plane: t' = R(t - eye) + eye,
					// with the eye term folded into offsetX/offsetY. Z is never changed. For example, at
					// 90° an eye at (10,0) and a target at (20,0) give offsetX = 10 and offsetY = -10,
					// and the target moves to (10,10).
					double offsetX = eyeXYZ.X * -1.0 * m11 + eyeXYZ.Y * -1.0 * m12 + eyeXYZ.X;
					double offsetY = eyeXYZ.X * -1.0 * m21 + eyeXYZ.Y * -1.0 * m22 + eyeXYZ.Y;
					// With a SelectedTargetId set, only that target turns. The array must reach
					// the target's Z; for example, target 1 needs at least 6 values, or every
					// target turns instead.
					if (SelectedTargetId >= 0 && targetsXYZ.Length > SelectedTargetId * 3 + 2)
					{
						int targetStart = SelectedTargetId * 3;
						double newX = m11 * targetsXYZ[targetStart] + m12 * targetsXYZ[targetStart + 1] + offsetX;
						double newY = m21 * targetsXYZ[targetStart] + m22 * targetsXYZ[targetStart + 1] + offsetY;
						targetsXYZ[targetStart] = newX;
						targetsXYZ[targetStart + 1] = newY;
					}
					else
					{
						// Turns every complete triple; a trailing partial triple is left alone,
						// since the loop needs j + 2 inside the array.
						for (int j = 0; j + 2 < targetsXYZ.Length; j += 3)
						{
							double newX = m11 * targetsXYZ[j] + m12 * targetsXYZ[j + 1] + offsetX;
							double newY = m21 * targetsXYZ[j] + m22 * targetsXYZ[j + 1] + offsetY;
							targetsXYZ[j] = newX;
							targetsXYZ[j + 1] = newY;
						}
					}
					// The eye, line width and the value read as noVisibilityColour are written
					// back unchanged; only target X and Y differ.
					activeMapViewInternal.Controls.UpdateExploratoryAnalysisLineOfSight(itemId, eyeXYZ, targetsXYZ, lineWidth, noVisibilityColour);
				}
			}
		}

		/// <summary>
		/// Raises or lowers the selected items by distanceFromCamera times 0.02, or times 0.002
		/// with Shift held; at 500 that is a step of 10, or 1. A first pass reads each item's
		/// current elevation and a second pass writes the shifted value back. The items are
		/// SelectedItemId alone when SelectedAllType is None; otherwise they are the ids
		/// GetSelectionItemsList(true) returns, and a null result counts as no ids.
		/// </summary>
		public void MoveVertically(bool moveUp, double distanceFromCamera)
		{
			MapViewInternal activeMapViewInternal = MappingModule.ActiveMapViewInternal;
			if (activeMapViewInternal == null)
			{
				return;
			}

			int[] ii = ((SelectedAllType == ExploratoryAnalysisType.None)
                    ? new int[1] { SelectedItemId }
                    : (GetSelectionItemsList(true)?.ToArray() ?? new int[0]));

            if (ii.Count() == 0)
			{
				return;
			}
			// elevations and movedItemIds stay in step. An id is recorded only when its branch
			// added an elevation, so the k-th moved id owns the k-th elevation in the write pass.
			List<double> elevations = new List<double>();
			List<int> movedItemIds = new List<int>();
			foreach (int itemId in ii)
			{
				if (itemId < 0)
				{
					continue;
				}
				int count = elevations.Count;
				WKSPointZ eyeXYZ = default(WKSPointZ);
				double width = 0.0;
				double height = 0.0;
				WKSPointZ targetXYZ = default(WKSPointZ);
				double minDistance = 0.0;
				double maxDistance = 0.0;
				double zAngle = 0.0;
				ExploratoryAnalysisCullDirection cullInfo = ExploratoryAnalysisCullDirection.Camera;
				// The lists are checked in a fixed order and the first match wins; the write pass
				// checks them in the same order, so each id lands in the same kind of branch both
				// times.
				if (_lineOfSightItemsList.Contains(itemId))
				{
					double[] targetsXYZ = new double[0];
					activeMapViewInternal.Controls.GetExploratoryAnalysisLineOfSight(itemId, ref eyeXYZ, ref targetsXYZ, ref width, ref height);
					// With no target selected, the eye's elevation is used. With a target
					// selected, that target's Z is used; if the target index is out of range
					// nothing is added, and the item is not moved.
					if (SelectedTargetId < 0)
					{
						elevations.Add(eyeXYZ.Z);
					}
					else if (targetsXYZ?.Length > SelectedTargetId * 3 + 2)
					{
						elevations.Add(targetsXYZ[SelectedTargetId * 3 + 2]);
					}
				}
				else if (_threatDomeItemsList.Contains(itemId))
				{
					activeMapViewInternal.Controls.GetExploratoryAnalysisThreatDome(itemId, ref targetXYZ, ref minDistance, ref maxDistance);
					elevations.Add(targetXYZ.Z);
				}
				else if (_viewshedItemsList.Contains(itemId))
				{
					CameraInfo cameraInfo = default(CameraInfo);
					WKSPoint wkspoint = default(WKSPoint);
					activeMapViewInternal.Controls.GetExploratoryAnalysisViewshed(itemId, ref cameraInfo, ref wkspoint, ref minDistance, ref maxDistance);
					elevations.Add(cameraInfo.EyeXYZ.Z);
				}
				else if (_sliceRectItemsList.Contains(itemId))
				{
					WKSPointZ sliceTargetXYZ = default(WKSPointZ);
					activeMapViewInternal.Controls.GetExploratoryAnalysisSliceRect(itemId, ref eyeXYZ, ref sliceTargetXYZ, ref height, ref zAngle, ref cullInfo);
					elevations.Add(eyeXYZ.Z);
				}
				else if (_sliceBoxItemsList.Contains(itemId))
				{
					WKSPointZ origin = default(WKSPointZ);
					double length = 0.0;
					bool isCube = false;
					activeMapViewInternal.Controls.GetExploratoryAnalysisSliceBox(itemId, ref eyeXYZ, ref origin, ref length, ref cullInfo, ref isCube);
					elevations.Add(eyeXYZ.Z);
				}
				else if (_sliceCylinderItemsList.Contains(itemId))
				{
					WKSPointZ sliceTargetXYZ = default(WKSPointZ);
					activeMapViewInternal.Controls.GetExploratoryAnalysisSliceCylinder(itemId, ref eyeXYZ, ref sliceTargetXYZ, ref height, ref zAngle, ref cullInfo);
					elevations.Add(eyeXYZ.Z);
				}
				else if (_sliceSphereItemsList.Contains(itemId))
				{
					double radius = 0.0;
					activeMapViewInternal.Controls.GetExploratoryAnalysisSliceSphere(itemId, ref eyeXYZ, ref radius, ref cullInfo);
					elevations.Add(eyeXYZ.Z);
				}
				if (elevations.Count > count)
				{
					movedItemIds.Add(itemId);
				}
			}
			if (elevations.Count == 0)
			{
				return;
			}
			double stepFraction = ((Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift)) ? 0.002 : 0.02);
			double step = distanceFromCamera * stepFraction;
			for (int j = 0; j < elevations.Count; j++)
			{
				if (moveUp)
				{
					elevations[j] += step;
				}
				else
				{
					elevations[j] -= step;
				}
			}
			// elevationIndex advances once per moved id, whichever branch runs, which keeps it
			// aligned with elevations.
			int elevationIndex = 0;
			foreach (int itemId in movedItemIds)
			{
				if (itemId < 0)
				{
					continue;
				}
				if (_lineOfSightItemsList.Contains(itemId))
				{
					WKSPointZ eyeXYZ = default(WKSPointZ);
					double[] targetsXYZ = new double[0];
					// Moving the eye sends NaN for X and Y, the new Z and an empty target array.
					// Moving a target re-reads the line of sight and changes only that target's Z,
					// so the eye is sent as read.
					if (SelectedTargetId < 0)
					{
						eyeXYZ.X = double.NaN;
						eyeXYZ.Y = double.NaN;
						eyeXYZ.Z = elevations[elevationIndex];
					}
					else
					{
						double minDistance = 0.0;
						double maxDistance = 0.0;
						activeMapViewInternal.Controls.GetExploratoryAnalysisLineOfSight(itemId, ref eyeXYZ, ref targetsXYZ, ref minDistance, ref maxDistance);
                        if (targetsXYZ?.Length > SelectedTargetId * 3 + 2)
						{
							targetsXYZ[SelectedTargetId * 3 + 2] = elevations[elevationIndex];
						}
					}
					activeMapViewInternal.Controls.UpdateExploratoryAnalysisLineOfSight(itemId, eyeXYZ, targetsXYZ, double.NaN, double.NaN);
				}
				else if (_threatDomeItemsList.Contains(itemId))
				{
					// Only Z carries a number; X, Y and both distances are NaN.
					WKSPointZ targetXYZ = default(WKSPointZ);
					targetXYZ.X = double.NaN;
					targetXYZ.Y = double.NaN;
					targetXYZ.Z = elevations[elevationIndex];
					activeMapViewInternal.Controls.UpdateExploratoryAnalysisThreatDome(itemId, targetXYZ, double.NaN, double.NaN);
				}
				else if (_viewshedItemsList.Contains(itemId))
				{
					// Every field except the eye's Z is NaN, heading and pitch included.
					CameraInfo cameraInfo = default(CameraInfo);
					cameraInfo.EyeXYZ.X = double.NaN;
					cameraInfo.EyeXYZ.Y = double.NaN;
					cameraInfo.EyeXYZ.Z = elevations[elevationIndex];
					cameraInfo.Heading = double.NaN;
					cameraInfo.Pitch = double.NaN;
					WKSPoint wkspoint = default(WKSPoint);
					wkspoint.X = double.NaN;
					wkspoint.Y = double.NaN;
					activeMapViewInternal.Controls.UpdateExploratoryAnalysisViewshed(itemId, cameraInfo, wkspoint, double.NaN, double.NaN);
				}
				else if (_sliceRectItemsList.Contains(itemId))
				{
					// This slice branch and the ones after it send the new eye Z with every other
					// coordinate and size as NaN. The cull direction is
					// (ExploratoryAnalysisCullDirection)(-1), not the value read in the first
					// pass.
					WKSPointZ eyeXYZ = default(WKSPointZ);
					eyeXYZ.X = double.NaN;
					eyeXYZ.Y = double.NaN;
					eyeXYZ.Z = elevations[elevationIndex];
					WKSPointZ targetXYZ = default(WKSPointZ);
					targetXYZ.X = double.NaN;
					targetXYZ.Y = double.NaN;
					targetXYZ.Z = double.NaN;
					activeMapViewInternal.Controls.UpdateExploratoryAnalysisSliceRect(itemId, eyeXYZ, targetXYZ, double.NaN, double.NaN, (ExploratoryAnalysisCullDirection)(-1));
				}
				else if (_sliceBoxItemsList.Contains(itemId))
				{
					WKSPointZ eyeXYZ = default(WKSPointZ);
					eyeXYZ.X = double.NaN;
					eyeXYZ.Y = double.NaN;
					eyeXYZ.Z = elevations[elevationIndex];
					WKSPointZ origin = default(WKSPointZ);
					origin.X = double.NaN;
					origin.Y = double.NaN;
					origin.Z = double.NaN;
					activeMapViewInternal.Controls.UpdateExploratoryAnalysisSliceBox(itemId, eyeXYZ, origin, double.NaN, (ExploratoryAnalysisCullDirection)(-1));
				}
				else if (_sliceCylinderItemsList.Contains(itemId))
				{
					WKSPointZ eyeXYZ = default(WKSPointZ);
					eyeXYZ.X = double.NaN;
					eyeXYZ.Y = double.NaN;
					eyeXYZ.Z = elevations[elevationIndex];
					WKSPointZ targetXYZ = default(WKSPointZ);
					targetXYZ.X = double.NaN;
					targetXYZ.Y = double.NaN;
					targetXYZ.Z = double.NaN;
					activeMapViewInternal.Controls.UpdateExploratoryAnalysisSliceCylinder(itemId, eyeXYZ, targetXYZ, double.NaN, double.NaN, (ExploratoryAnalysisCullDirection)(-1));
				}
				else if (_sliceSphereItemsList.Contains(itemId))
				{
					WKSPointZ eyeXYZ = default(WKSPointZ);
					eyeXYZ.X = double.NaN;
					eyeXYZ.Y = double.NaN;
					eyeXYZ.Z = elevations[elevationIndex];
					activeMapViewInternal.Controls.UpdateExploratoryAnalysisSliceSphere(itemId, eyeXYZ, double.NaN, (ExploratoryAnalysisCullDirection)(-1));
				}
				elevationIndex++;
			}
		}
	}

}
