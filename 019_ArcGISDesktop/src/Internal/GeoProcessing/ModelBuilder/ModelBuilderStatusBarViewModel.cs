/*
 * View model for the status bar. It mirrors the pane's mode and zoom into bindable check flags, a
 * slider value and percent text, and exposes commands for modes, zoom steps, auto layout, fit to
 * window and extent history. The status bar control stores the pane in _mbPane and subscribes
 * _mbPane_PropertyChanged, so pane changes arrive through that handler, while user actions leave
 * through commands and setters that call the pane. Zoom factors are percentages kept between
 * ZoomValueMin and ZoomValueMax. Auto layout, fit and extent commands use the active pane instead
 * of _mbPane.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.GeoProcessing;
using MindFusion.Diagramming.Wpf;

namespace ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder
{
	internal class ModelBuilderStatusBarViewModel : PropertyChangedBase
	{
		public static readonly Double ZoomValueMin = 10d;
		public static readonly Double ZoomValueMax = 400d;
		/// <summary>
		/// Step for the zoom buttons, in percentage points; results are also snapped to multiples
		/// of this value.
		/// </summary>
		public static readonly Int32 ZoomStepSize = 10;

		private double _sliderValue;
		private string _zoomValueText;
		private ObservableCollection<string> _zoomList;

		private bool _panModeOn;
		private bool _selectModeOn;

		/// <summary>
		/// Set and replaced by the status bar control's MBPane callback; null until that runs.
		/// </summary>
		internal ModelBuilderPaneViewModel _mbPane;

		public ModelBuilderStatusBarViewModel()
		{
			_sliderValue = 100;
			// Starts at 100, shown as "100 %".
			_zoomValueText = ZoomValueTextFromZoomFactor(_sliderValue);
			NotifyPropertyChanged("SliderValue");
			NotifyPropertyChanged("ZoomValueText");
		}


		internal void _mbPane_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				case "Mode":
					{
						// The two flags are derived from the single pane mode, so at most one is
						// true. Both are notified again after being set.
						SelectModeChecked = (_mbPane.Mode == Behavior.DrawSelectionBox);
						PanModeChecked = (_mbPane.Mode == Behavior.Pan);
						NotifyPropertyChanged("PanModeChecked");
						NotifyPropertyChanged("SelectModeChecked");
					}
					return;
				case "DelayArrange":
					_DbgStatusMsg = $"{_mbPane.DelayArrange}";
					NotifyPropertyChanged("DbgStatusMsg");
					return;
				case "Zoom":
					// The pane's zoom is pulled into the slider and the text.
					OnZoomFactorChanged();
					return;
				default:
					return;
			}
		}

		private void OnZoomFactorChanged()
		{
			if (_mbPane == null)
				return;

			// Backing fields are written directly rather than through SliderValue, whose setter
			// would call SetZoomFactor and push the value back into the pane.
			_sliderValue = _mbPane.DiagramView.ZoomFactor;
			NotifyPropertyChanged("SliderValue");
			_zoomValueText = ZoomValueTextFromZoomFactor(_mbPane.DiagramView.ZoomFactor);
			NotifyPropertyChanged("ZoomValueText");
		}

		private string ZoomValueTextFromZoomFactor(double ZoomFactor)
		{
			// Percent formatting multiplies by 100, so the factor is divided first. For example,
			// 150 becomes 1.5, shown as "150 %".
			return string.Format("{0:p0}", ZoomFactor / 100);
		}

		public ICommand SelectModeCmd
		{
			get
			{
				return new RelayCommand(() =>
				{
					// Entering select or pan mode clears any zoom-to-selection choice, so the zoom
					// toggle bindings are refreshed.
					_mbPane.ZoomToSelection = null;
					_mbPane.SetMode(Behavior.DrawSelectionBox);
					NotifyPropertyChanged("ZoomOutChecked");
					NotifyPropertyChanged("ZoomInChecked");
				}, () => { return true; });
			}
		}

		public ICommand PanModeCmd
		{
			get
			{
				return new RelayCommand(() =>
				{
					_mbPane.ZoomToSelection = null;
					_mbPane.SetMode(Behavior.Pan);
					NotifyPropertyChanged("ZoomOutChecked");
					NotifyPropertyChanged("ZoomInChecked");
				}, () => { return true; });
			}
		}

		public ICommand DefaultModeCmd
		{
			get
			{
				return new RelayCommand(() =>
				{
					_mbPane.SetMode(Behavior.Default);
				}, () => { return true; });
			}
		}
		#region dbgstatus

		private string _DbgStatusMsg;
		public string DbgStatusMsg
		{
			get
			{
				return string.Empty;
			}
			set
			{
				_DbgStatusMsg = value;
			}
		}

		private string _DBounds;
		public string DBounds
		{
			get
			{
				return _DBounds;
			}
			set
			{
				SetProperty(ref _DBounds, value, () => DBounds);
			}
		}

		private string _ViewPort;
		public string ViewPort
		{
			get
			{
				return _ViewPort;
			}
			set
			{
				SetProperty(ref _ViewPort, value, () => ViewPort);
			}
		}

		private string _ScrollX;
		public string ScrollX
		{
			get
			{
				return _ScrollX;
			}
			set
			{
				SetProperty(ref _ScrollX, value, () => ScrollX);
			}
		}

		private string _ScrollY;
		public string ScrollY
		{
			get
			{
				return _ScrollY;
			}
			set
			{
				SetProperty(ref _ScrollY, value, () => ScrollY);
			}
		}

		private string _MousePos;
		public string MousePos
		{
			get
			{
				return _MousePos;
			}
			set
			{
				SetProperty(ref _MousePos, value, () => MousePos);
			}
		}
		#endregion dbgstatus

		public bool SelectModeChecked
		{
			get { return _selectModeOn; }
			set { SetProperty(ref _selectModeOn, value, () => SelectModeChecked); }
		}

		public bool PanModeChecked
		{
			get { return _panModeOn; }
			set { SetProperty(ref _panModeOn, value, () => PanModeChecked); }
		}

		/// <summary>
		/// ZoomToSelection is tri-state: true means zoom in, false means zoom out, and null means
		/// neither. Checking this sets false; unchecking sets null.
		/// </summary>
		public bool ZoomOutChecked
		{
			get
			{ return (_mbPane != null && _mbPane.ZoomToSelection.HasValue) ? !_mbPane.ZoomToSelection.Value : false; }
			set
			{ _mbPane.ZoomToSelection = (value ? false : null); }
		}

		public bool ZoomInChecked
		{
			get
			{ return (_mbPane != null && _mbPane.ZoomToSelection.HasValue) ? _mbPane.ZoomToSelection.Value : false; }
			set
			{ _mbPane.ZoomToSelection = (value ? true : null); }
		}

		public Double SliderValue
		{
			get
			{
				return _sliderValue;
			}
			set
			{
				// The pane is zoomed only when the value actually changed, which avoids redundant
				// SetZoomFactor calls.
				if (SetProperty(ref _sliderValue, value, () => SliderValue))
					_mbPane?.SetZoomFactor(value);
			}
		}

		public string ZoomValueText
		{
			get { return _zoomValueText; }
			set { SetProperty(ref _zoomValueText, value, () => ZoomValueText); }
		}

		public ObservableCollection<string> ZoomList
		{
			get
			{
				// The list is built once, on first read.
				InitializeZoomList();
				return _zoomList;
			}
			set { SetProperty(ref _zoomList, value, () => ZoomList); }
		}

		private RelayCommand _zoomUpCmd;
		public ICommand ZoomUpCmd
		{
			get
			{
				if (_zoomUpCmd == null)
				{
					// Cached, so Uninitialize can disconnect the same instance that bindings hold.
					_zoomUpCmd = new RelayCommand(() =>
					{
						OnZoomStep(ZoomStepSize);
					},
						() => { return CanZoomUp(); }, true);
				}

				return _zoomUpCmd;
			}
		}


		public void OnZoomStep(int step)
		{
			// Steps that go past a limit are ignored, so the buttons do nothing at 400 going up or
			// at 10 going down.
			if ((step > 0 && !CanZoomUp()) || (step < 0 && !CanZoomDown())) return;

			// Adds the step, then rounds to the nearest multiple of 10 using long division. For
			// example, 123.4 + 10 gives 133, then (133 + 5) / 10 * 10 = 130. Likewise 395 + 10
			// gives 410, which is clamped to 400.
			double factor = ((long)Math.Round(_mbPane.DiagramView.ZoomFactor + step, 0, MidpointRounding.ToEven) + ZoomStepSize / 2) / ZoomStepSize * ZoomStepSize;
			if (factor < ZoomValueMin) factor = ZoomValueMin;
			if (factor > ZoomValueMax) factor = ZoomValueMax;

			_mbPane?.SetZoomFactor(factor);
		}

		public Boolean CanZoomUp()
		{
			// The lifted comparison gives false when the pane or its view is null, which disables
			// the command.
			return _mbPane?.DiagramView?.ZoomFactor < ZoomValueMax;
		}

		private RelayCommand _zoomDownCmd;
		public ICommand ZoomDownCmd
		{
			get
			{
				if (_zoomDownCmd == null)
				{
					_zoomDownCmd = new RelayCommand(() =>
					{
						OnZoomStep(-1 * ZoomStepSize);
					},
						() => { return CanZoomDown(); }, true);
				}
				return _zoomDownCmd;
			}
		}

		public Boolean CanZoomDown()
		{
			return _mbPane?.DiagramView?.ZoomFactor > ZoomValueMin;
		}

		public void Uninitialize()
		{
			if (_zoomUpCmd != null)
			{
				_zoomUpCmd.Disconnect();
				_zoomUpCmd = null;
			}

			if (_zoomDownCmd != null)
			{
				_zoomDownCmd.Disconnect();
				_zoomDownCmd = null;
			}
			((PropertyChangedBase)_mbPane).PropertyChanged -= _mbPane_PropertyChanged;
		}

		private void InitializeZoomList()
		{
			if (_zoomList != null)
			{
				return;
			}
			_zoomList = new ObservableCollection<string>();

			// The entries read "50 %" through "400 %", and the control's text parser turns each
			// back into 50 through 400.
			_zoomList.Add(string.Format("{0:p0}", 0.5));
			_zoomList.Add(string.Format("{0:p0}", 0.7));
			_zoomList.Add(string.Format("{0:p0}", 1.0));
			_zoomList.Add(string.Format("{0:p0}", 1.5));
			_zoomList.Add(string.Format("{0:p0}", 2.0));
			_zoomList.Add(string.Format("{0:p0}", 3.0));
			_zoomList.Add(string.Format("{0:p0}", 4.0));
		}

		private ICommand _autoLayoutCommand;
		public ICommand AutoLayout
		{
			get
			{
				if (_autoLayoutCommand == null)
				{
					_autoLayoutCommand = new RelayCommand(() => AutoLayoutModelAsync(), true);
				}

				return _autoLayoutCommand;
			}
		}

		private async void AutoLayoutModelAsync()
		{
			if (FrameworkApplication.Panes.ActivePane is ModelBuilderPaneViewModel mbp)
			{
				// async void because the command takes a plain action; the layout runs on the
				// active pane.
				await mbp.AutoLayoutAsync(true);
			}
		}

		private ICommand _fitToWindowCommand;
		public ICommand FitToWindow
		{
			get
			{
				if (_fitToWindowCommand == null) _fitToWindowCommand = new RelayCommand(() => FitToWindowModel(), true);
				return _fitToWindowCommand;
			}
		}

		private void FitToWindowModel()
		{
			if (FrameworkApplication.Panes.ActivePane is ModelBuilderPaneViewModel mbp)
			{
				mbp.FitToWindow(false);
			}
		}

		private bool _canPreviousExtent;
		public bool CanPreviousExtent
		{
			get { return _canPreviousExtent; }
			set { SetProperty(ref _canPreviousExtent, value, () => CanPreviousExtent); }
		}

		private ICommand _previousExtentCommand;
		public ICommand PreviousExtent
		{
			get
			{
				if (_previousExtentCommand == null)
					_previousExtentCommand = new RelayCommand(() => PreviousExtentModel(), true);
				return _previousExtentCommand;
			}
		}

		private void PreviousExtentModel()
		{
			if (FrameworkApplication.Panes.ActivePane is ModelBuilderPaneViewModel mbp)
			{
				mbp.PreviousExtent();
			}
		}

		private bool _canNextExtent;

		public bool CanNextExtent
		{
			get { return _canNextExtent; }
			set { SetProperty(ref _canNextExtent, value, () => CanNextExtent); }
		}


		private ICommand _nextExtentCommand;
		public ICommand NextExtent
		{
			get
			{
				if (_nextExtentCommand == null) _nextExtentCommand = new RelayCommand(() => NextExtentModel(), true);
				return _nextExtentCommand;
			}
		}

		private void NextExtentModel()
		{
			if (FrameworkApplication.Panes.ActivePane is ModelBuilderPaneViewModel mbp)
			{
				mbp.NextExtent();
			}
		}
	}
}
