/*
 * Shows a magnified sub-view over a parent map view and keeps that sub-view's camera and screen
 * rectangle in step with the parent. OnLoaded registers the sub-view with the parent, passing
 * along the current time, range and floor filters. UpdateCameraFromParent then recomputes the
 * camera and the rectangle whenever an option, a size, the visibility or the parent camera
 * changes. Percent, scale and field of view are three exclusive magnification modes: turning one
 * on turns the others off, and turning off the last one puts it back on. Dispose unsubscribes the
 * events and removes the sub-view.
 */
using System;
using System.CodeDom.Compiler;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.Win32;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using Point = System.Windows.Point;

namespace ArcGIS.Desktop.Internal.Mapping.Controls
{
	internal partial class MagnifierControl : UserControl, IDisposable
	{
		/// <summary>
		/// Holds the parent map view. Only the constructor sets it.
		/// </summary>
		internal static readonly DependencyProperty ViewProperty = DependencyProperty.Register("View", typeof(MapViewInternal), typeof(MagnifierControl));

		/// <summary>
		/// Defaults to expanded. The change callback tells the parent's controls and switches the
		/// minimum size between 105 by 80 and zero.
		/// </summary>
		internal static readonly DependencyProperty ExpandedProperty = DependencyProperty.Register("Expanded", typeof(bool), typeof(MagnifierControl), new PropertyMetadata(true, OnExpandedChanged));

		/// <summary>
		/// When true, a copy of the parent camera is kept, and the magnifier stops following the
		/// parent.
		/// </summary>
		internal static readonly DependencyProperty PinCameraProperty = DependencyProperty.Register("PinCamera", typeof(bool), typeof(MagnifierControl), new PropertyMetadata(false, OnPinCameraChanged));

		internal static readonly DependencyProperty UsePercentProperty = DependencyProperty.Register("UsePercent", typeof(bool), typeof(MagnifierControl), new PropertyMetadata(true, OnUsePercentChanged));
		/// <summary>
		/// The default of 500 means five times magnification, because UpdateCameraFromParent
		/// divides the value by 100.
		/// </summary>
		internal static readonly DependencyProperty PercentProperty = DependencyProperty.Register("Percent", typeof(double), typeof(MagnifierControl), new PropertyMetadata(500D, OnPercentChanged));

		internal static readonly DependencyProperty UseScaleProperty = DependencyProperty.Register("UseScale", typeof(bool), typeof(MagnifierControl), new PropertyMetadata(false, OnUseScaleChanged));
		/// <summary>
		/// Starts as null. The first time scale mode is switched on, OnUseScaleChanged seeds it
		/// from the current camera.
		/// </summary>
		internal static readonly DependencyProperty ScaleProperty = DependencyProperty.Register("Scale", typeof(Scale), typeof(MagnifierControl), new PropertyMetadata(null, OnScaleChanged));

		internal static readonly DependencyProperty UseFOVProperty = DependencyProperty.Register("UseFOV", typeof(bool), typeof(MagnifierControl), new PropertyMetadata(false, OnUseFOVChanged));
		/// <summary>
		/// The default is 5 degrees. The getter clamps every read to the range 0.1 to 179.9.
		/// </summary>
		internal static readonly DependencyProperty FOVProperty = DependencyProperty.Register("FOV", typeof(double), typeof(MagnifierControl), new PropertyMetadata(5.0, OnFOVChanged));

		private MapViewInternal _parentMapView;
		private CameraInfo _latestCamera;
		/// <summary>
		/// A negative value means no sub-view is registered, so UpdateCameraFromParent and the
		/// filter handlers do nothing. OnLoaded assigns the id, and Dispose removes the sub-view
		/// and sets it back to -1.
		/// </summary>
		private int _subViewId = -1;

		/// <summary>
		/// Stays true until a rectangle with a non-negative XMax is sent. OnCameraChanged passes it
		/// as updateViewPosition, so the rectangle keeps being sent until placement succeeds.
		/// </summary>
		private bool _initialPositionNeedsSet = true;
		/// <summary>
		/// True when the last rectangle sent lay offscreen (XMax below zero).
		/// </summary>
		private bool _viewHidden = true;
		/// <summary>
		/// Set while this code writes an option property itself, so that the change callbacks skip
		/// the nested notification.
		/// </summary>
		private bool _resettingOption;
		/// <summary>
		/// A one-shot flag set just before a camera is pushed. It makes the next debounced
		/// camera-changed callback do nothing.
		/// </summary>
		private bool _skipCameraChanged;
		private bool _disposed;

		/// <summary>
		/// Makes the next update send a field-of-view value instead of -1. It also forces the
		/// sub-view update to go ahead even when no valid location was found.
		/// </summary>
		private bool _fovChanged;
		private bool _hideView;
		private bool _refreshLookAtPt;

		/// <summary>
		/// A NaN X means no world point lies under the magnifier center. In that case the
		/// magnification math is skipped and the location is marked invalid.
		/// </summary>
		private WKSPointZ _lookAtPoint = new WKSPointZ() { X = Double.NaN, Y = Double.NaN, Z = 0 };

		private CameraInfo _pinnedCamera;
		/// <summary>
		/// The roll computed during the last unpinned 3D update. It is reused while the camera is
		/// pinned.
		/// </summary>
		private double _pinnedRollAdjustment;

		/// <summary>
		/// Camera-change notifications go through this invoker instead of being handled at once.
		/// </summary>
		private DelayedInvoker _invokerCameraChanged = new DelayedInvoker(200);

		public MagnifierControl(MapViewInternal mapView)
		{
			InitializeComponent();

			// Without a map or a map pane, the control stays empty. Because _parentMapView remains
			// null, every later handler returns early.
			if (mapView?.Map == null || mapView.ViewerPane is not MapPaneViewModel)
				return;

			MinHeight = 105;
			MinWidth = 80;
			View = mapView;

			var viewDefinition = new CIMMapView { InstanceID = -1 };
			mapView.QueryDefinition(viewDefinition);

			_parentMapView = mapView;

			var parentView = _parentMapView.ToMapView();
			if (parentView != null)
				parentView.ViewSizeChanged += MapView_ViewSizeChanged;

			// The scale button is shown only in 2D. The height and field-of-view buttons are shown
			// only in 3D.
			_scaleBtn.Visibility = mapView.Is2D ? Visibility.Visible : Visibility.Collapsed;
			_heightBtn.Visibility = mapView.Is2D ? Visibility.Collapsed : Visibility.Visible;
			_fovBtn.Visibility = mapView.Is2D ? Visibility.Collapsed : Visibility.Visible;

			// Each subscription here must have a matching Unsubscribe in Dispose.
			MapViewCameraChangedEvent.Subscribe(OnCameraChanged);
			MapViewRangeChangedEvent.Subscribe(OnRangeChanged);
			MapViewTimeChangedEvent.Subscribe(OnTimeChanged);
			MapViewFloorChangedEvent.Subscribe(OnFloorChanged);
			FieldOfViewChangedEvent.Subscribe(OnFOVChanged);
		}

		/// <summary>
		/// Calls Dispose. Because of the _disposed flag, a second call returns at once.
		/// </summary>
		~MagnifierControl()
		{
			Dispose();
		}

		public void Dispose()
		{
			if (_disposed)
				return;
			_disposed = true;

			MapViewCameraChangedEvent.Unsubscribe(OnCameraChanged);
			MapViewRangeChangedEvent.Unsubscribe(OnRangeChanged);
			MapViewTimeChangedEvent.Unsubscribe(OnTimeChanged);
			MapViewFloorChangedEvent.Unsubscribe(OnFloorChanged);
			FieldOfViewChangedEvent.Unsubscribe(OnFOVChanged);

			if (_parentMapView != null)
			{
				var mapView = _parentMapView.ToMapView();
				if (mapView != null)
					mapView.ViewSizeChanged -= MapView_ViewSizeChanged;

				// Removes the sub-view only if OnLoaded registered one.
				if (_subViewId >= 0)
					_parentMapView.RemoveSubView(_subViewId);
			}

			_subViewId = -1;
		}

#region InternalProperties

		internal MapViewInternal View
		{
			get { return (MapViewInternal)GetValue(ViewProperty); }
			set { SetValue(ViewProperty, value); }
		}

		internal bool Expanded
		{
			get { return (bool)GetValue(ExpandedProperty); }
			set { SetValue(ExpandedProperty, value); }
		}

		private static void OnExpandedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is not MagnifierControl magnifierControl)
				return;

			magnifierControl._parentMapView?.Controls.OnMagnifierExpandedChanged((bool)e.NewValue);

			if ((bool)e.NewValue)
			{
				magnifierControl.MinHeight = 105;
				magnifierControl.MinWidth = 80;
			}
			else
			{
				magnifierControl.MinHeight = 0;
				magnifierControl.MinWidth = 0;
			}
		}

		internal bool PinCamera
		{
			get { return (bool)GetValue(PinCameraProperty); }
			set { SetValue(PinCameraProperty, value); }
		}

		private static void OnPinCameraChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is not MagnifierControl magnifierControl || magnifierControl._parentMapView is null)
				return;

			// Pinning stores a copy of the parent camera. Unpinning asks for the look-at point to
			// be recomputed, so the magnifier picks up the current view again.
			if ((bool)e.NewValue)
				magnifierControl._pinnedCamera = new CameraInfo(magnifierControl._parentMapView.Camera);
			else
				magnifierControl._refreshLookAtPt = true;

			magnifierControl.UpdateCameraFromParent(true);
		}

		internal bool UsePercent
		{
			get { return (bool)GetValue(UsePercentProperty); }
			set { SetValue(UsePercentProperty, value); }
		}

		private static void OnUsePercentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is not MagnifierControl magnifierControl || magnifierControl._resettingOption)
				return;

			var usePercent = (bool)e.NewValue;
			// needUpdate is false only when this mode is switched off and no other mode is on. For
			// example, unchecking percent while scale and field of view are both off puts percent
			// back to true.
			var needUpdate = (usePercent || magnifierControl.UseScale || magnifierControl.UseFOV);

			if (usePercent)
			{
				magnifierControl.UseScale = false;
				magnifierControl.UseFOV = false;
			}

			if (needUpdate)
			{
				if (usePercent)
					magnifierControl.UpdateCameraFromParent();
			}
			else
			{
				magnifierControl._resettingOption = true;
				magnifierControl.UsePercent = true;
				magnifierControl._resettingOption = false;
			}
		}

		internal double Percent
		{
			get { return (double)GetValue(PercentProperty); }
			set { SetValue(PercentProperty, value); }
		}

		private static void OnPercentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is not MagnifierControl magnifierControl || magnifierControl._resettingOption)
				return;

			var newPercent = (double)e.NewValue;
			var oldPercent = (double)e.OldValue;

			// Finer steps near and below 100 percent. This applies when either value is under 100
			// and the new value is 0 or differs by 100. For example: 100 to 0 becomes 90, 50 to
			// 150 becomes 60, 5 to 105 becomes 6, and 150 to 50 becomes 90.
			if (newPercent < 100 || oldPercent < 100)
			{
				if (newPercent == 0 || Math.Round(Math.Abs(newPercent - oldPercent)) == 100)
				{
					double newValue;
					if (newPercent > oldPercent)
					{
						if (oldPercent < 10)
							newValue = Math.Max(1, oldPercent + 1);
						else
							newValue = oldPercent + 10;
					}
					else
					{
						if (oldPercent > 100)
							newValue = Math.Max(90, oldPercent - 100);
						else if (oldPercent > 10)
							newValue = Math.Max(9, oldPercent - 10);
						else
							newValue = Math.Max(0, oldPercent - 1);
					}

					// The guard stops the nested change to Percent from running this logic a
					// second time.
					magnifierControl._resettingOption = true;
					magnifierControl.Percent = newValue;
					magnifierControl._resettingOption = false;
				}
			}

			// Runs for every accepted change, with the view position refreshed.
			magnifierControl.UpdateCameraFromParent(true);
		}

		internal bool UseScale
		{
			get { return (bool)GetValue(UseScaleProperty); }
			set { SetValue(UseScaleProperty, value); }
		}

		private static void OnUseScaleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is not MagnifierControl magnifierControl || magnifierControl._resettingOption)
				return;

			if ((bool)e.NewValue)
			{
				magnifierControl.UsePercent = false;
				magnifierControl.UseFOV = false;
				// Seeds Scale on first use. Setting Scale fires OnScaleChanged, which does the
				// update, so this branch needs no direct call.
				if (magnifierControl.Scale == null && magnifierControl._parentMapView != null)
				{
					if (magnifierControl._parentMapView.Is2D)
					{
						// In 2D the seed is one tenth of the camera scale. For example, a camera
						// scale of 50000 gives 5000, which is ten times magnified.
						var scaleMeters = magnifierControl.ViewCamera.Scale / 10;
						magnifierControl.Scale = new Scale(scaleMeters, ScalesHelper.ScaleToString(scaleMeters, ScalesHelper.DefaultMapScaleFormat, true));
					}
					else
					{
						// In 3D the eye height is converted to elevation units and divided by ten.
						// For example, Z 1000 with both factors at 1 gives 100.
						var scaleMeters = (magnifierControl.ViewCamera.EyeXYZ.Z * magnifierControl._parentMapView.GetHeightMetersPerUnit() / (magnifierControl._parentMapView.ElevationUnit?.MetersPerUnit ?? 1) / 10);
						magnifierControl.Scale = new Scale(scaleMeters, ScalesHelper.HeightToString(scaleMeters, magnifierControl._parentMapView.ElevationUnit));
					}
				}
				else
					magnifierControl.UpdateCameraFromParent();
			}
			else if (!magnifierControl.UsePercent && !magnifierControl.UseFOV)
			{
				// Turning off scale when no other mode is on puts scale back to true.
				magnifierControl._resettingOption = true;
				magnifierControl.UseScale = true;
				magnifierControl._resettingOption = false;
			}
		}

		internal Scale Scale
		{
			get { return (Scale)GetValue(ScaleProperty); }
			set { SetValue(ScaleProperty, value); }
		}

		private static void OnScaleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// Every change to Scale, including the first-use seed, updates the camera.
			if (d is MagnifierControl magnifierControl)
				magnifierControl.UpdateCameraFromParent();
		}

		internal bool UseFOV
		{
			get { return (bool)GetValue(UseFOVProperty); }
			set { SetValue(UseFOVProperty, value); }
		}

		private static void OnUseFOVChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is not MagnifierControl magnifierControl || magnifierControl._resettingOption)
				return;

			// This is false only when field of view is unchecked while it is the last mode on;
			// that case reverts below. Turning field of view off while another mode is on leaves
			// it true, so the next update sends the parent's field of view.
			magnifierControl._fovChanged = (bool)e.NewValue || (magnifierControl.UsePercent || magnifierControl.UseScale);
			if ((bool)e.NewValue)
			{
				magnifierControl.UsePercent = false;
				magnifierControl.UseScale = false;

				magnifierControl.UpdateCameraFromParent();
			}

			if (!magnifierControl._fovChanged)
			{
				magnifierControl._resettingOption = true;
				magnifierControl.UseFOV = true;
				magnifierControl._resettingOption = false;
			}
		}

		internal double FOV
		{
			get
			{
				var val = (double)GetValue(FOVProperty);
				if (val < 0.1)
					val = 0.1;
				if (val > 179.9)
					val = 179.9;
				return val;
			}
			set { SetValue(FOVProperty, value); }
		}

		private static void OnFOVChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is not MagnifierControl magnifierControl || magnifierControl._resettingOption)
				return;

			var val = (double)e.NewValue;
			// A stored value below 0 becomes 0, and one above 180 becomes 180. The getter then
			// clamps reads to the range 0.1 to 179.9.
			if (val < 0.1 || val > 180)
			{
				magnifierControl._resettingOption = true;
				if (val < 0)
					magnifierControl.FOV = 0;
				else if (val > 180)
					magnifierControl.FOV = 180;
				magnifierControl._resettingOption = false;
			}

			magnifierControl._fovChanged = true;
			magnifierControl.UpdateCameraFromParent();
		}

		internal bool HideView
		{
			// A pinned, expanded magnifier is never reported as hidden, even when _hideView is
			// set.
			get { return _hideView && (!PinCamera || !Expanded); }
			set
			{
				_hideView = value;
				// Showing the view again asks for the look-at point to be recomputed.
				if (!value)
					_refreshLookAtPt = true;
				UpdateCameraFromParent(true);
			}
		}

		private CameraInfo ViewCamera
		{
			get
			{
				// Follows the live parent camera unless pinned. When pinned, it returns the copy
				// taken when pinning.
				if (!PinCamera && _parentMapView != null)
					return _parentMapView.Camera;
				return _pinnedCamera;
			}
		}

		private bool Interactive
		{
			// True only when the camera is unpinned and the view is 2D. A missing parent counts as
			// 2D.
			get { return !PinCamera && (_parentMapView?.Is2D ?? true); }
		}

		/// <summary>
		/// Builds the sub-view camera from ViewCamera and the world point under the magnifier
		/// center, then pushes it with the rectangle. It is async void and can await, so after each
		/// await it checks _disposed, and where needed the current mode, before continuing.
		/// </summary>
		internal async void UpdateCameraFromParent(bool updateViewPosition = false)
		{
			if (_subViewId < 0 || _parentMapView == null)
				return;

			var lookAtUpdated = false;
			if (!PinCamera)
			{
				// When unpinned, the look-at point is recomputed if the view was hidden or a
				// refresh was requested.
				if (_viewHidden || _refreshLookAtPt)
				{
					var hidden = _viewHidden;
					if (!hidden)
					{
						// A visible sub-view is first moved to an offscreen rectangle, and after
						// 50 ms the point under the magnifier center is picked. The real rectangle
						// is restored afterwards.
						var subViewRect = new WKSEnvelope() { XMin = -10, XMax = -10, YMin = -10, YMax = -10 };
						_parentMapView.UpdateSubView(_subViewId, subViewRect, Interactive, OverlayViewType.ViewMagnifier);
						await Task.Delay(50);
						if (_disposed)
							return;
					}

					_refreshLookAtPt = false;
					lookAtUpdated = true;
					_lookAtPoint = new WKSPointZ() { X = Double.NaN, Y = Double.NaN, Z = 0 };
					try
					{
						var clientPoint = new POINT();
						// The center of SubViewPosition goes through three steps: to screen
						// coordinates, then to parent-window client coordinates, then to a 3D
						// world point.
						var point = SubViewPosition.PointToScreen(new Point(SubViewPosition.ActualWidth / 2, SubViewPosition.ActualHeight / 2));
						clientPoint.X = (int)point.X;
						clientPoint.Y = (int)point.Y;
						Win32Helper.ScreenToClient(_parentMapView.GetWindowHandle(), out clientPoint);
						_parentMapView.ClientToWorld3D(clientPoint.X, clientPoint.Y, false, false, ref _lookAtPoint.X, ref _lookAtPoint.Y, ref _lookAtPoint.Z);
					}
					catch
					{
						// Any failure in the pick leaves X as NaN, which marks the location
						// invalid.
						_lookAtPoint.X = Double.NaN;
					}

					if (!hidden)
					{
						var subViewRect = SubViewRect;
						_parentMapView.UpdateSubView(_subViewId, subViewRect, Interactive, OverlayViewType.ViewMagnifier);
					}
				}
			}

			// Percent 500 gives a factor of 5. Percent 0 gives 0.001, which avoids dividing by
			// zero.
			var percent = Math.Max(Percent / 100.0, 0.001);
			_parentMapView.IsCameraStale = true;

			var updatedCamera = new CameraInfo(ViewCamera);
			// The eye is moved over the look-at point in every case except field-of-view mode with
			// a valid point. A NaN look-at is copied across too, which makes the location invalid.
			if (!UseFOV || Double.IsNaN(_lookAtPoint.X))
			{
				updatedCamera.EyeXYZ.X = _lookAtPoint.X;
				updatedCamera.EyeXYZ.Y = _lookAtPoint.Y;
			}

			if (!Double.IsNaN(_lookAtPoint.X))
			{
				if (_parentMapView.Is2D)
				{
					// In 2D, percent divides the scale; for example, 50000 at 500 percent gives
					// 10000. Scale mode uses Scale.Value as it is.
					if (UsePercent)
						updatedCamera.Scale /= percent;
					else if (UseScale)
						updatedCamera.Scale = Scale.Value;
				}
				else
				{
					var rollAdjustment = PinCamera ? _pinnedRollAdjustment : 0.0;
					double viewSizeRatio = 1.0;
					if (_parentMapView.ToMapView() != null)
					{
						var viewSize = _parentMapView.Controls.GetViewGridSize();
						if (!viewSize.IsEmpty)
						{
							// Compares the size of the parent grid with the sub-view. For example,
							// 1000 by 800 against 200 by 160 gives 1800 / 360 = 5.
							viewSizeRatio = (viewSize.Height + viewSize.Width) / (SubViewPosition.ActualHeight + SubViewPosition.ActualWidth);
						}

						if (!PinCamera)
						{
							if (UsePercent || UseFOV)
							{
								// deltaYRatio is the magnifier's vertical offset from the view
								// center, as a fraction of the view height, with its sign flipped.
								var distYRatio = (ActualHeight - SubViewPosition.ActualHeight) / 2d / _parentMapView.ToMapView().GetViewSize().Height;
								var deltaYRatio = (_parentMapView.Controls.MagnifierYRatio - distYRatio - 0.5) * -1d;

								var rotationYRatio = 0.0;
								if (!viewSize.IsEmpty)
								{
									var lookAtScreenX = 0d;
									var lookAtScreenY = 0d;
									// Projects the parent eye position at ground level onto the
									// screen. If the projection fails, the vertical ratio is
									// estimated from pitch and field of view instead.
									_parentMapView.WorldToClient3D(ViewCamera.EyeXYZ.X, ViewCamera.EyeXYZ.Y, 0, ref lookAtScreenX, ref lookAtScreenY);
									if (Double.IsNaN(lookAtScreenX))
									{
										var magnifierFOV = Math.Sqrt(_parentMapView.FieldOfView * _parentMapView.FieldOfView * (viewSize.Height / (viewSize.Height + viewSize.Width))) * 0.5;
										rotationYRatio = (ViewCamera.Pitch + 90) / magnifierFOV;
									}
									else
									{
										var centerScreenX = 0d;
										var centerScreenY = 0d;
										_parentMapView.WorldToClient3D(_lookAtPoint.X, _lookAtPoint.Y, _lookAtPoint.Z, ref centerScreenX, ref centerScreenY);
										if (Double.IsNaN(centerScreenX))
											rotationYRatio = (lookAtScreenY - viewSize.Height * 0.5) / viewSize.Height;
										else
										{
											// When both points project onto the screen, the
											// vertical term comes only from their screen
											// difference.
											deltaYRatio = 0;
											rotationYRatio = (lookAtScreenY - centerScreenY) / viewSize.Height;
										}
									}
								}

								var rotationXRatio = _parentMapView.Controls.MagnifierXRatio - 0.5;
								var slopeYRatio = deltaYRatio + rotationYRatio;
								// The roll is the angle of the vector (rotationXRatio,
								// slopeYRatio). The zero cases avoid dividing by zero. For
								// example, 0.25 and 0.25 give -45. With slopeYRatio at -0.25, the
								// result is 45 minus 180, which gives -135.
								if (rotationXRatio == 0)
								{
									if (slopeYRatio >= 0)
										rollAdjustment = 0;
									else
										rollAdjustment = 180;
								}
								else if (slopeYRatio == 0)
								{
									if (rotationXRatio > 0)
										rollAdjustment = -90;
									else
										rollAdjustment = 90;
								}
								else
								{
									rollAdjustment = Math.Atan(rotationXRatio / slopeYRatio) * -180 / Math.PI;
									if (slopeYRatio < 0)
										rollAdjustment -= 180;
								}
							}
						}
						// Stored so that a pinned camera keeps the same roll.
						_pinnedRollAdjustment = rollAdjustment;
					}

					if (UsePercent)
					{
						var parentCamera = ViewCamera;
						// For a straight-down camera, either in global mode or low while zooming
						// in, only the height above the look-at point is scaled. For example, eye
						// Z 1100, look-at Z 100 and a factor of 5 give 100 + 1000 / 5 = 300.
						if (parentCamera.Pitch == -90 && (_parentMapView.MapViewingMode == MapViewingMode.SceneGlobal || (parentCamera.EyeXYZ.Z < 1e6 && percent >= 1.0)))
						{
							updatedCamera.EyeXYZ.Z = _lookAtPoint.Z + (updatedCamera.EyeXYZ.Z - _lookAtPoint.Z) / (percent * viewSizeRatio);
						}
						else
						{
							var centerPoint = _lookAtPoint;
							// Otherwise the eye moves toward the look-at point along the viewing
							// line. For example, at 1000 m with a factor of 5, it moves 800 m.
							var angles = MapPositionHelpers.FindHeadingPitch3D(_parentMapView, parentCamera.EyeXYZ, centerPoint);
							var distance = await MapPositionHelpers.CalcDistanceMeters3DAsync(_parentMapView, parentCamera.EyeXYZ, centerPoint);
							var (offsetPoint, offsetHeading, offsetPitch) = MapPositionHelpers.OffsetPoint3D(_parentMapView, distance - distance / (percent * viewSizeRatio), angles.heading, angles.pitch, parentCamera.EyeXYZ);

							// During the await the control may have been disposed or the mode
							// changed, so this stale result is dropped.
							if (_disposed || !UsePercent)
								return;
							updatedCamera.EyeXYZ = offsetPoint;
							updatedCamera.Heading = offsetHeading;
							updatedCamera.Pitch = offsetPitch;
							updatedCamera.Roll = rollAdjustment;
						}
					}
					else if (UseScale)
					{
						// Scale mode in 3D looks straight down. The eye height is Scale.Value
						// times the elevation unit's meters per unit, plus the camera ground
						// elevation divided by the height meters per unit.
						updatedCamera.Pitch = -90;
						updatedCamera.EyeXYZ.Z = (Scale.Value * (_parentMapView.Map?.MapScales.ElevationUnit?.MetersPerUnit ?? 1)) +
							(_parentMapView.GetCameraGroundElevation() / _parentMapView.GetHeightMetersPerUnit());
					}
					else if (UseFOV)
					{
						// The eye stays where it is and turns toward the look-at point. The
						// narrower field of view is applied through scaleFieldOfView further down.
						var angles = MapPositionHelpers.FindHeadingPitch3D(_parentMapView, ViewCamera.EyeXYZ, _lookAtPoint);

						if (_disposed || !UseFOV)
							return;
						updatedCamera.Heading = angles.heading;
						updatedCamera.Pitch = angles.pitch;
						updatedCamera.Roll = rollAdjustment;
					}
				}
			}

			_parentMapView.Controls.UpdateMagnifierRectangle();

			_parentMapView.Controls.ValidMagnifierLocation = !Double.IsNaN(updatedCamera.EyeXYZ.X);
			// If the location is invalid and neither a position nor a field-of-view change is
			// pending, the sub-view is left as it is.
			if (!_parentMapView.Controls.ValidMagnifierLocation && !updateViewPosition && !_fovChanged)
				return;

			// The rest stands in a block of its own: its subViewRect would otherwise clash with the ones of the blocks above.
			{
			var cameraChanged = true;
			WKSEnvelope subViewRect;
			if (_parentMapView.Controls.ValidMagnifierLocation)
			{
				// Compared with the last camera sent. If they are nearly equal and the look-at
				// point was not recomputed, default is passed in place of a camera.
				cameraChanged = !MapPositionHelpers.NearEqualCameras(_latestCamera, updatedCamera, _parentMapView, checkOrientation: true, checkLocation: true);
				_latestCamera = updatedCamera;
				// An all-NaN rectangle is sent when no position update was asked for. An invalid
				// location always sends the offscreen rectangle.
				subViewRect = updateViewPosition ? SubViewRect : new WKSEnvelope { XMin = Double.NaN, XMax = Double.NaN, YMin = Double.NaN, YMax = Double.NaN };
			}
			else
				subViewRect = new WKSEnvelope { XMin = -10, XMax = -10, YMin = -10, YMax = -10 };

			// Sends -1 when the field of view did not change. In field-of-view mode it sends FOV,
			// and in the other modes the parent's field of view.
			var scaleFieldOfView =_fovChanged ? (UseFOV ? FOV : _parentMapView.FieldOfView) : -1;
			_fovChanged = false;
			CameraInfo camera = (cameraChanged || lookAtUpdated) ? updatedCamera : default(CameraInfo);

			// NaN and negative XMax values keep this true. The first rectangle placed on screen
			// clears it for good.
			if (_initialPositionNeedsSet)
				_initialPositionNeedsSet = Double.IsNaN(subViewRect.XMax) || subViewRect.XMax < 0;
			_skipCameraChanged = true;
			_parentMapView.UpdateSubView(_subViewId, subViewRect, Interactive, OverlayViewType.ViewMagnifier, scaleFieldOfView: scaleFieldOfView, camera: camera);
			// A NaN XMax compares as false, so an all-NaN rectangle leaves the view counted as
			// visible.
			_viewHidden = subViewRect.XMax < 0;
			}
		}

		private void OnCameraChanged(MapViewCameraChangedEventArgs args)
		{
			// The invoker runs this work, so it cannot rely on the flag states at the moment of
			// the event.
			_invokerCameraChanged.Invoke(() =>
			{
				if (_skipCameraChanged)
				{
					_skipCameraChanged = false;
					return;
				}

				// Ignores camera changes from other map views.
				if (_parentMapView == null || args?.MapView?.MapViewInternal != _parentMapView)
					return;

				_refreshLookAtPt = true;
				UpdateCameraFromParent(_initialPositionNeedsSet);
			});
		}

		private void OnRangeChanged(MapViewRangeChangedEventArgs args)
		{
			// Reads the ranges here and serializes them on the queued task. Only the range filter
			// is sent; the time and floor arguments are empty.
			var range = _parentMapView?.Controls.Ranges;
			if (range == null || range.Length == 0)
				return;

			if (_subViewId < 0 || args?.MapView?.MapViewInternal != _parentMapView)
				return;

			// Captures the id now, so the queued work uses the sub-view that existed when the
			// event fired.
			var subViewId = _subViewId;

			QueuedTask.Run(() =>
			{
				if (_disposed)
					return;

				var ranges = XmlUtil.SerializeCartoXObject(range);
				_parentMapView.UpdateSubViewFilters(subViewId, String.Empty, esriTimeRelation.esriTimeRelationWithin, ranges, String.Empty);
			});
		}

		private void OnTimeChanged(MapViewTimeChangedEventArgs args)
		{
			// Works like OnRangeChanged, but sends only the serialized time value with the
			// parent's time relation.
			var time = _parentMapView?.Controls.TimeValue;
			if (time == null)
				return;

			if (_subViewId < 0 || args?.MapView?.MapViewInternal != _parentMapView)
				return;

			var subViewId = _subViewId;

			QueuedTask.Run(() =>
			{
				if (_disposed)
					return;

				var timeValue = XmlUtil.SerializeCartoXObject(time);
				_parentMapView.UpdateSubViewFilters(subViewId, timeValue, _parentMapView.Controls.TimeRelation, String.Empty, String.Empty);
			});
		}

		private void OnFloorChanged(MapViewFloorChangedEventArgs args)
		{
			// Works like OnRangeChanged, but sends only the serialized floor filter settings.
			var floor = _parentMapView?.Controls.FloorFilterSettings;
			if (floor == null)
				return;

			if (_subViewId < 0 || args?.MapView?.MapViewInternal != _parentMapView)
				return;

			var subViewId = _subViewId;

			QueuedTask.Run(() =>
			{
				if (_disposed)
					return;

				var floorFilterSettings = XmlUtil.SerializeCartoXObject(floor);
				_parentMapView.UpdateSubViewFilters(subViewId, String.Empty, esriTimeRelation.esriTimeRelationWithin, String.Empty, floorFilterSettings);
			});
		}

		private void OnFOVChanged(MapViewEventArgs args)
		{
			// A field-of-view change on the parent map view re-runs the camera update without
			// repositioning.
			if (_subViewId < 0 || _parentMapView == null || args?.MapView?.MapViewInternal != _parentMapView)
				return;

			UpdateCameraFromParent();
		}

		private void MapView_ViewSizeChanged(object sender, EventArgs e)
		{
			// The update, with repositioning, is queued on the application dispatcher rather than
			// run inline.
			Application.Current?.Dispatcher.BeginInvoke(() => UpdateCameraFromParent(true), null);
		}

		private void SubView_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			UpdateCameraFromParent(true);
		}

		/// <summary>
		/// The magnifier rectangle in device pixels, relative to the map view. While hidden it is
		/// an offscreen rectangle from -10 to -10.
		/// </summary>
		private WKSEnvelope SubViewRect
		{
			get
			{
				var mapView = _parentMapView?.ToMapView();
				if (mapView == null)
					return new WKSEnvelope { YMin = -10, XMin = -10, XMax = -10, YMax = -10 };
				// The DPI transform times the application scale factor. For example, 150 percent
				// DPI with a factor of 1 gives 1.5.
				var dpiInfo = PresentationSource.FromVisual(Application.Current.MainWindow).CompositionTarget.TransformToDevice;
				var scaleX = (dpiInfo.M11 * FrameworkApplication.ScaleFactor);
				var scaleY = (dpiInfo.M22 * FrameworkApplication.ScaleFactor);
				var offsetX = 0d;
				var offsetY = 0d;
				var mapSize = mapView.GetViewSize();
				var viewSize = _parentMapView.Controls.GetViewGridSize();
				// The view grid is centered in the map view, so half of the difference is taken
				// off the magnifier position.
				offsetX = (mapSize.Width - viewSize.Width) / 2;
				offsetY = (mapSize.Height - viewSize.Height) / 2;

				if (!HideView)
				{
					// A magnifier placed more than one pixel left of or above the grid moves the
					// offset by two more.
					if (_parentMapView.Controls.MagnifierXPosition - offsetX < -1)
						offsetX -= 2;
					if (_parentMapView.Controls.MagnifierYPosition - offsetY < -1)
						offsetY -= 2;

				}
				var subViewMinX = HideView ? -10 : (_parentMapView.Controls.MagnifierXPosition - offsetX) * scaleX;
				var subViewMinY = HideView ? -10 : (_parentMapView.Controls.MagnifierYPosition - offsetY) * scaleY;
				// The Max values start out as width and height; the returned envelope adds them to
				// the minimum coordinates.
				var subViewMaxX = HideView ? 0 : SubViewPosition.ActualWidth * scaleX;
				var subViewMaxY = HideView ? 0 : SubViewPosition.ActualHeight * scaleY;

				// For right-to-left layouts, the left edge is mirrored across the map width.
				if (FlowDirection == FlowDirection.RightToLeft && mapView != null)
					subViewMinX = mapSize.Width - (subViewMinX + subViewMaxX);

				return new WKSEnvelope()
				{
					XMin = subViewMinX,
					XMax = subViewMinX + subViewMaxX,
					YMin = subViewMinY,
					YMax = subViewMinY + subViewMaxY
				};
			}
		}

		/// <summary>
		/// Registers the sub-view once. It serializes any current filters on the thread pool, adds
		/// the sub-view offscreen with the current camera and filters, and then positions it.
		/// </summary>
		private async void OnLoaded(object sender, RoutedEventArgs e)
		{
			if (_parentMapView == null || _subViewId >= 0)
				return;

			var xmlTimeValue = String.Empty;
			var xmlRanges = String.Empty;
			var xmlFloor = String.Empty;

			var time = _parentMapView.Controls.TimeValue;
			var range = _parentMapView.Controls.Ranges;
			var floor = _parentMapView.Controls.FloorFilterSettings;
			if (time != null || (range != null && range.Length > 0) || floor != null)
			{
				await Task.Run(() =>
				{
					if (time != null)
						xmlTimeValue = XmlUtil.SerializeCartoXObject(time);

					if (range != null && range.Length > 0)
						xmlRanges = XmlUtil.SerializeCartoXObject(range);

					if (floor != null)
						xmlFloor = XmlUtil.SerializeCartoXObject(floor);
				});

				// The control may have been disposed while the serialization was awaited.
				if (_disposed)
					return;
			}

			_initialPositionNeedsSet = true;
			var subViewRect = new WKSEnvelope { XMin = -10, XMax = -10, YMin = -10, YMax = -10 };
			_subViewId = _parentMapView.AddSubView(subViewRect, Interactive, OverlayViewType.ViewMagnifier, camera: ViewCamera, mapViewingMode: _parentMapView.MapViewingMode,
				xmlTimeValue: xmlTimeValue, esriTimeRelation: _parentMapView.Controls.TimeRelation, xmlRangesLayersString: xmlRanges, xmlFloorFilterSettings: xmlFloor);

			UpdateCameraFromParent(true);
		}

		/// <summary>
		/// Every visibility change updates the camera and rectangle, which picks up the new value
		/// of HideView.
		/// </summary>
		private void OnVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			UpdateCameraFromParent(true);
		}
#endregion
	}
}
