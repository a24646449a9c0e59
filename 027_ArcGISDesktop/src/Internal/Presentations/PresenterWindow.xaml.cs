/*
 * Runs the presenter's own window during a presentation. It holds a duplicate of the presented map
 * view sized to the screen, a grid fitted to the presentation's aspect ratio, speaker notes,
 * playback controls and an overlay with a tiled page view. AttachView builds the duplicate view
 * and registers the focus scopes. DetachView removes slider overlays, drops the view's event
 * handler and destroys the duplicate. Time and range sliders raised by the view are copied into
 * the overlay grid, one of each at most, and view-model changes switch focus between the tiled
 * view and the main layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.ComponentModel;
using System.Windows.Forms;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Mapping.Controls.TimeSlider;
using ArcGIS.Desktop.Internal.Mapping.Controls.RangeSlider;

namespace ArcGIS.Desktop.Internal.Presentations
{
	/// <summary>
	/// Presenter window
	/// </summary>
	internal partial class PresenterWindow : PresentingWindowBase
	{
		#region Private variables

		/// <summary>
		/// Copy of the view's time slider placed in the overlay grid. It is null while none is
		/// shown, so a second add is ignored until a remove clears it.
		/// </summary>
		private TimeSliderControl _timeSliderControl;
		private RangeSliderControl _rangeSliderControl;

		#endregion

		internal PresenterWindow(
			Screen screen, Screen presentingScreen,
			PresenterWindowViewModel vm,
			ViewerControl presentationViewControl,
			bool autoFocus)
			: base(screen, vm, presentationViewControl, autoFocus)
		{
			// Kept apart from the window's own screen; NextPagePreviewGrid_Loaded reads its bounds
			// for the screen aspect ratio.
			this.PresentingScreen = presentingScreen;

			// Grid sizes are read on Loaded because ActualWidth and ActualHeight stay zero until
			// layout has run.
			this.Loaded += this.NextPagePreviewGrid_Loaded;

			InitializeComponent();

			// Both subscriptions are skipped when the view model is null; DetachView removes the
			// view handler again.
			if (vm?.VM?.View != null)
				vm.VM.View.OverlayControlChanged += View_OverlayControlChanged;
			if (vm != null)
				vm.PropertyChanged += ViewModel_PropertyChanged;
		}

		private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Reads the window's DataContext rather than the sender, so nothing happens until the
			// data context is a PresenterWindowViewModel.
			if (!(this.DataContext is PresenterWindowViewModel vm)) return;

			if (e.PropertyName == "ShowTiledPageView")
			{
				// The main layout's focus scopes are active only while the tiled page view is
				// hidden; hiding it also returns focus to the playback controls.
				_focusScopeManager.Activate(!vm.ShowTiledPageView);
				if (!vm.ShowTiledPageView)
				{
					this.SetInitialFocus();
				}
			}
			else if (e.PropertyName == "SpeakerNotesDocument")
			{
				RTB.Document = vm.SpeakerNotesDocument;
			}
		}

		private void SetInitialFocus()
		{
			// Focus must be on an element in one of the registered focus scopes;
			// otherwise keyboard navigation in that scope won't work
			this.PlayBackControls.Focus();
			// MoveFocus returns false when PlayBackControls holds no focusable element; the window
			// then moves focus to its own first focusable element.
			if (!this.PlayBackControls.MoveFocus(
				new TraversalRequest(FocusNavigationDirection.First)))
			{
				this.Focus();
				this.MoveFocus(
					new TraversalRequest(FocusNavigationDirection.First));
			}
		}

		private void View_OverlayControlChanged(object sender, EventArgs e)
		{
			if (!(e is OverlayControlEventArgs args))
				return;

			var timeSlider = args.Control as TimeSliderControl;
			var rangeSlider = args.Control as RangeSliderControl;

			if (timeSlider != null)
			{
				// The grid gets a new control built from the view's slider, not the slider itself.
				// A repeated add while one exists is ignored.
				if (args.Add)
				{
					if (_timeSliderControl != null)
						return;

					_timeSliderControl = PresentationUtils.CreateTimeSliderControl(timeSlider);
					this.OverlayWindowGrid.Children.Add(_timeSliderControl);
				}
				else
				{
					if (_timeSliderControl != null)
					{
						if (this.OverlayWindowGrid.Children.Contains(_timeSliderControl))
							this.OverlayWindowGrid.Children.Remove(_timeSliderControl);

						// Cleared even if the grid no longer held it, so the next add creates a
						// fresh control.
						_timeSliderControl = null;
					}
				}
			}
			else if (rangeSlider != null)
			{
				if (args.Add)
				{
					if (_rangeSliderControl != null)
						return;

					_rangeSliderControl = PresentationUtils.CreateRangeSliderControl(rangeSlider);
					this.OverlayWindowGrid.Children.Add(_rangeSliderControl);
				}
				else
				{
					// With no range slider shown the field is null and Contains is false, so
					// removal is skipped and the field stays null.
					if (this.OverlayWindowGrid.Children.Contains(_rangeSliderControl))
						this.OverlayWindowGrid.Children.Remove(_rangeSliderControl);

					_rangeSliderControl = null;
				}
			}
		}

		private DuplicateViewControl DuplicateViewControl { get; set; }

		private Grid DuplicateViewControlGrid { get; set; }

		private Screen PresentingScreen { get; set; }

		/// <summary>
		/// Both grids come from the overlay that CreateOverlayControl builds.
		/// </summary>
		protected override Grid OverlayViewGrid => (this.OverlayControl as PresenterWindowOverlay).DuplicateViewGrid;

		protected override System.Windows.Controls.Grid OverlayPauseTextGrid =>
			(this.OverlayControl as PresenterWindowOverlay).PauseTextGrid;

		protected override System.Windows.Controls.UserControl CreateOverlayControl()
		{
			return new PresenterWindowOverlay();
		}

		protected override void AfterActivated()
		{
			// The redraw runs on the QueuedTask worker rather than the UI thread. A null view
			// model or map view, or a viewer that isn't an IMapViewer, skips it.
			QueuedTask.Run(() =>
			{
				(this.PresentationViewModel?.MapView?.PresentationViewer as IMapViewer)?.Redraw(false, true);
			});
		}

		protected override System.Windows.Controls.Panel PanelGetMainGrid()
		{
			return DuplicateViewGrid;
		}

		protected override void OnActivated(EventArgs e)
		{
			// The duplicate view is notified before base activation. Focus is reset afterwards so
			// keyboard navigation starts in a registered scope.
			this.DuplicateViewControl?.OnActivated();
			base.OnActivated(e);

			SetInitialFocus();
		}

		protected override void OnDeactivated(EventArgs e)
		{
			this.DuplicateViewControl?.OnDeactivated();
			base.OnDeactivated(e);
		}

		/// <summary>
		/// Centres a box of the given aspect ratio in a 3x3 star grid. The middle cell gets the
		/// fitted size as a percentage of the maximum, and the outer cells split the rest evenly.
		/// </summary>
		private static void SetGridDefinitions(
			Grid grid, double width, double height, double maxWidth, double maxHeight, double aspectRatio)
		{
			// Normalize dimensions to keep aspect ratio
			if (aspectRatio > width / height)
				height = width / aspectRatio;
			else
				width = height * aspectRatio;

			// Normalize dimensions to fit in available space
			double widthRatio = width / maxWidth * 100;
			double heightRatio = height / maxHeight * 100;

			// Update grid so views aren't stretched
			grid.ColumnDefinitions[0].Width = new GridLength((100 - widthRatio) * 0.5, GridUnitType.Star);
			// Example: width 400, height 400 and ratio 16/9 shrink the height to 225. With
			// maxWidth 400 and maxHeight 300, the columns become 0, 100 and 0 stars and the rows
			// 12.5, 75 and 12.5.
			grid.ColumnDefinitions[1].Width = new GridLength(widthRatio, GridUnitType.Star);
			grid.ColumnDefinitions[2].Width = new GridLength((100 - widthRatio) * 0.5, GridUnitType.Star);

			grid.RowDefinitions[0].Height = new GridLength((100 - heightRatio) * 0.5, GridUnitType.Star);
			grid.RowDefinitions[1].Height = new GridLength(heightRatio, GridUnitType.Star);
			grid.RowDefinitions[2].Height = new GridLength((100 - heightRatio) * 0.5, GridUnitType.Star);
		}

		private void NextPagePreviewGrid_Loaded(object sender, RoutedEventArgs e)
		{
			if (!(this.OverlayControl is PresenterWindowOverlay))
				return;

			// Column 0 and row 1 of MainGrid give the area measured against the screen, and column
			// 1 gives the width the next page grid may use.
			double gridWidth = this.MainGrid.ColumnDefinitions[0].ActualWidth;
			double nextPageWidth = this.MainGrid.ColumnDefinitions[1].ActualWidth;
			double gridHeight = this.MainGrid.RowDefinitions[1].ActualHeight;

			double screenAspectRatio =
				(double)PresentingScreen.Bounds.Width / (double)PresentingScreen.Bounds.Height;

			double gridAspectRatio = gridWidth / gridHeight;

			// Determine normalized height
			double normGridHeight = gridHeight;
			// When the screen is wider than that area, the height shrinks to what a screen-shaped
			// box of the area's width needs. Example: an 800 by 600 area on a 16:9 screen gives
			// 450.
			if (screenAspectRatio > gridAspectRatio)
			{
				normGridHeight = gridWidth / screenAspectRatio;
			}

			// The presentation's aspect ratio defaults to 1.0 when the view model or its ratio is
			// missing.
			SetGridDefinitions(
				this.NextPageGrid, nextPageWidth, normGridHeight, nextPageWidth, gridHeight, this.PresentationViewModel?.AspectRatio?.Ratio ?? 1.0d);
		}

		/// <remarks>Assumes elements are all within a canvas</remarks>
		private void LockToElement(FrameworkElement source, FrameworkElement target)
		{
			// The target's margin serves as the canvas position, so alignment holds only while the
			// target is placed by its margin.
			source.Width = target.ActualWidth;
			source.Height = target.ActualHeight;
			Canvas.SetLeft(source, target.Margin.Left);
			Canvas.SetTop(source, target.Margin.Top);
		}

		private void DuplicateViewGrid_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
		{
			var overlayControl = this.OverlayControl as PresenterWindowOverlay;
			if (overlayControl == null)
			{
				return;
			}

			// Realigns the overlay's duplicate view grid and tiled page view with their
			// counterparts in the window each time the duplicate view grid resizes.
			LockToElement(overlayControl.DuplicateViewGrid, this.DuplicateViewGrid);
			LockToElement(overlayControl.TiledPageView, this.MainGrid);
		}

		private void ShowTiledPageViewButton_PreviewMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			(this.DataContext as PresentingWindowViewModel)?.ShowTiledPageViewCmd.Execute(null);
			// Marked handled after the command runs, so the mouse-up goes no further.
			e.Handled = true;
		}

		protected override void PresentingWindow_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
		{
			// Leave editing and caret keys to the speaker notes while they have focus
			if (this.RTB.IsFocused)
			{
				// Returning before the base call lets Tab, Enter and the arrow keys reach the text
				// box instead of the base window handler.
				var toBlock = new[] { Key.Tab, Key.Enter };
				if (toBlock.Contains(e.Key))
					return;

				var arrowKeys = new[] { Key.Left, Key.Right, Key.Up, Key.Down };
				if (arrowKeys.Contains(e.Key))
					return;
			}

			base.PresentingWindow_PreviewKeyDown(sender, e);
		}

		#region Implementation

		public override void AttachView()
		{
			// Does nothing when already attached or when there is no view to duplicate, so
			// repeated calls add no second copy.
			if ((this.DuplicateViewControl != null) || (PresentationViewModel?.View == null))
				return;

			// Create duplicate view of the main map view
			this.DuplicateViewControl = new DuplicateViewControl(PresentationViewModel.View);
			this.DuplicateViewControl.ViewerControl = PresentationViewControl;

			// Embed the duplicated view within the presenter window
			PanelGetMainGrid();
			double dpiScaling = PresentationUtils.GetDPIScaling();
			// The width is 65% of the screen in device-independent units, less 30. The height is
			// the screen height less MainGrid's top and bottom rows. Example: 1920x1080 at scaling
			// 1 with rows of 100 and 80 gives 1218 by 900.
			double maxViewWidth = Screen.Bounds.Width / dpiScaling * 0.65 - 30;
			double maxViewHeight = Screen.Bounds.Height / dpiScaling
				- this.MainGrid.RowDefinitions[0].ActualHeight
				- this.MainGrid.RowDefinitions[2].ActualHeight;
			double aspectRatio = PresentationViewModel?.AspectRatio?.Ratio ?? 1.0d;
			double viewWidth = maxViewWidth;
			double viewHeight = maxViewHeight;
			// Normalize dimensions to keep aspect ratio
			if (maxViewWidth / maxViewHeight < aspectRatio)
				viewHeight = maxViewWidth / aspectRatio;
			else
				viewWidth = maxViewHeight * aspectRatio;
			// Continuing the example with ratio 16/9: 1218/900 is about 1.35, which is below 1.78,
			// so the height shrinks to about 685 and the width stays 1218.
			this.DuplicateViewControl.Width = viewWidth;
			this.DuplicateViewControl.Height = viewHeight;
			this.DuplicateViewGrid.Children.Add(this.DuplicateViewControl);

			// List in tab order
			List<UIElement> focusableElements =
				new List<UIElement>()
			{
				this.DuplicateViewGrid,
				this.PlayBackControls,
				this.SpeakerNotesGrid
			};

			// Scopes are registered only once the duplicate view exists, and are activated at
			// once; ViewModel_PropertyChanged turns them off while the tiled page view shows.
			_focusScopeManager.SetFocusScopes(focusableElements);
			_focusScopeManager.Activate(true);
		}

		public override void DetachView()
		{
			// Synthetic remove events reuse the overlay handler. When a field is null, the event
			// carries no control and the call does nothing.
			View_OverlayControlChanged(null,
				new OverlayControlEventArgs(_timeSliderControl, false, false));
			View_OverlayControlChanged(null,
				new OverlayControlEventArgs(_rangeSliderControl, false, false));
			// The view outlives this window; the handler added in the constructor goes with it.
			if (PresentationViewModel?.View != null)
				PresentationViewModel.View.OverlayControlChanged -= View_OverlayControlChanged;

			// Slider cleanup and unsubscribing still run when no duplicate view was attached.
			if (this.DuplicateViewControl == null)
				return;
			PanelGetMainGrid();
			if (this.DuplicateViewGrid.Children.Contains(this.DuplicateViewControl))
				this.DuplicateViewGrid.Children.Remove(this.DuplicateViewControl);
			// Destroyed after removal from the grid, and the reference is cleared so a later
			// AttachView builds a new one.
			this.DuplicateViewControl.Destroy();
			this.DuplicateViewControl = null;
		}

		#endregion
	}
}
