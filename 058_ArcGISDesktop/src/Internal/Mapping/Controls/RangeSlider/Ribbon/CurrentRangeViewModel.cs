/*
 * Exposes to a ribbon control the RangeSliderViewModel of the viewer pane that shows the active
 * map view. It looks for that pane on construction and, on the UI thread, after each active map
 * view change: first the active pane, then any viewer pane whose map views include the active one.
 * If the pane already has a slider model it is taken at once; otherwise the pane's PropertyChanged
 * is watched until RangeSliderVM appears, and the subscription is then dropped.
 */
using System;
using System.ComponentModel;
using System.Windows.Threading;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.RangeSlider.Ribbon
{
	internal class CurrentRangeViewModel : CustomControl
	{
		#region Private Fields

		private ViewerPaneViewModel _paneVM;
		private RangeSliderViewModel _rangeSliderVM;

		#endregion Private Fields
		#region Constructor

		public CurrentRangeViewModel()
		{
			ActiveMapViewChangedEvent.Subscribe(OnActiveMapViewChanged, false);
			SetVM();
		}

		~CurrentRangeViewModel()
		{
			ActiveMapViewChangedEvent.Unsubscribe(OnActiveMapViewChanged);
		}

		#endregion Constructor

		#region Properties

		public  RangeSliderViewModel RangeSliderViewModel
		{
			get => _rangeSliderVM;
			private set => SetProperty(ref _rangeSliderVM, value, () => RangeSliderViewModel);
		}

      #endregion Properties

		#region Event Handlers

		private void OnActiveMapViewChanged(ActiveMapViewChangedEventArgs e)
		{
			// A null incoming view leaves the current slider model in place.
			if (e.IncomingView == null)
				return;

			Utilities.StartOnUIThread(() =>
			{
				SetVM();
				return;
			}, DispatcherPriority.Normal, true);
		}

		private void SetVM()
		{
			var viewPane = FrameworkApplication.Panes.ActivePane as ViewerPaneViewModel;
			// The pane search runs only when the active pane is not a viewer pane and an active
			// map view exists.
			if (viewPane == null && MappingModule.ActiveMapViewInternal != null)
			{
				foreach (var pane in FrameworkApplication.Panes)
				{
					var viewerPane = pane as ViewerPaneViewModel;
					if (viewerPane != null)
					{
						var viewerPaneViews = viewerPane.GetViews(typeof(MapViewInternal));
						if (viewerPaneViews != null && viewerPaneViews.Length > 0)
						{
							foreach (var view in viewerPaneViews)
							{
								if (view == MappingModule.ActiveMapViewInternal)
								{
									viewPane = viewerPane;
									break;
								}
							}
							if (viewPane != null)
								break;
						}
					}
				}
			}

			if (viewPane != null)
			{
				// Any earlier subscription is dropped first, so at most one pane is watched.
				if (_paneVM != null)
				{
					_paneVM.PropertyChanged -= PaneVM_PropertyChanged;
					_paneVM = null;
				}

				if (viewPane.RangeSliderVM != null)
				{
					RangeSliderViewModel = viewPane.RangeSliderVM;
					return;
				}
				_paneVM = viewPane;
				_paneVM.PropertyChanged += PaneVM_PropertyChanged;
			}
		}
		private void PaneVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Acts once: the handler detaches itself as soon as the watched pane supplies a slider
			// model.
			if (e.PropertyName == "RangeSliderVM" && _paneVM != null && _paneVM.RangeSliderVM != null)
			{
				_paneVM.PropertyChanged -= PaneVM_PropertyChanged;
				RangeSliderViewModel = _paneVM.RangeSliderVM;
				_paneVM = null;
			}
		}
		#endregion
	}
}
