/*
 * WPF code-behind for the Model Builder status bar, which owns a ModelBuilderStatusBarViewModel
 * and feeds it the pane and extent-navigation state it receives through dependency properties.
 * Changes to CanNextExtent and CanPreviousExtent are copied into the view model. A new MBPane
 * value moves the view model's PropertyChanged subscription from the old pane to the new one. Zoom
 * text picked or typed in the combo box is parsed, clamped to the view model's range and sent to
 * the pane's SetZoomFactor.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Desktop.Core;
using System.Text.RegularExpressions;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Framework.Contracts;
using MindFusion.Diagramming.Wpf;
using System.Windows.Controls.Primitives;
using ArcGIS.Desktop.GeoProcessing;

namespace ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder
{
	/// <summary>
	/// Interaction logic for ModelBuilderStatusBar.xaml
	/// </summary>
	internal partial class ModelBuilderStatusBar : UserControl
	{
		public static readonly DependencyProperty CanNextExtentProperty =
			DependencyProperty.Register("CanNextExtent", typeof(bool), typeof(ModelBuilderStatusBar), new PropertyMetadata(OnCanNextExtentChanged));

		public static readonly DependencyProperty CanPreviousExtentProperty =
			DependencyProperty.Register("CanPreviousExtent", typeof(bool), typeof(ModelBuilderStatusBar), new PropertyMetadata(OnCanPreviousExtentChanged));

		public static readonly DependencyProperty ViewModelProperty =
			DependencyProperty.Register("ViewModel", typeof(ModelBuilderStatusBarViewModel), typeof(ModelBuilderStatusBar), new PropertyMetadata(OnViewModelChanged));

		public static readonly DependencyProperty MBPaneProperty =
			DependencyProperty.Register("MBPane", typeof(ModelBuilderPaneViewModel), typeof(ModelBuilderStatusBar), new PropertyMetadata(OnMBPaneChanged));

		public ModelBuilderStatusBar()
		{
			InitializeComponent();
			// ViewModel must exist before any MBPane binding fires OnMBPaneChanged, which
			// dereferences mbsb.ViewModel without a check.
			ViewModel = new ModelBuilderStatusBarViewModel();
			// Bindings inside the main grid resolve against this control, so their paths reach the
			// view model through the ViewModel property.
			ModelBuilderStatusMainGrid.DataContext = this;
		}

		private void cmbItem_PreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			var item = sender as System.Windows.Controls.ComboBoxItem;
			if (item != null)
			{
				var valueText = item.Content.ToString();
				// Item text such as "150 %" from the view model's zoom list becomes 150. This
				// needs the pane to be set already.
				ViewModel._mbPane.SetZoomFactor(ZoomFactorFromText(valueText));
			}
		}

		private void OnComboKeyDown(object sender, KeyEventArgs e)
		{
			var combo = sender as System.Windows.Controls.ComboBox;
			// Typed text is applied only when the user commits it with Enter or Tab, not on every
			// keystroke.
			if (e.Key == Key.Enter || e.Key == Key.Tab)
				ViewModel._mbPane.SetZoomFactor(ZoomFactorFromText(combo.Text));
		}

		private double ZoomFactorFromText(string invalueText)
		{
			double _zoomValue;
			// Every character other than digits and dots is removed before parsing. "150 %" gives
			// 150, and "1,000%" gives 1000, which is clamped to 400. Text that cannot be parsed
			// leaves 0, which is clamped up to 10.
			Double.TryParse(Regex.Replace(invalueText, "[^0-9.]", ""), out _zoomValue);
			_zoomValue = (_zoomValue > ModelBuilderStatusBarViewModel.ZoomValueMax) ? ModelBuilderStatusBarViewModel.ZoomValueMax : _zoomValue;
			_zoomValue = (_zoomValue < ModelBuilderStatusBarViewModel.ZoomValueMin) ? ModelBuilderStatusBarViewModel.ZoomValueMin : _zoomValue;
			return _zoomValue;
		}

		public bool CanNextExtent
		{
			get { return (bool)GetValue(CanNextExtentProperty); }
			set { SetValue(CanNextExtentProperty, value); }
		}

		private static void OnCanNextExtentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var mbsb = d as ModelBuilderStatusBar;
			if (mbsb != null)
				mbsb.ViewModel.CanNextExtent = (bool)e.NewValue;
		}


		public bool CanPreviousExtent
		{
			get { return (bool)GetValue(CanPreviousExtentProperty); }
			set { SetValue(CanPreviousExtentProperty, value); }
		}

		private static void OnCanPreviousExtentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var mbsb = d as ModelBuilderStatusBar;
			if (mbsb != null)
				mbsb.ViewModel.CanPreviousExtent = (bool)e.NewValue;
		}

		public ModelBuilderStatusBarViewModel ViewModel
		{
			get { return (ModelBuilderStatusBarViewModel)GetValue(ViewModelProperty); }
			set { SetValue(ViewModelProperty, value); }
		}

		private static void OnViewModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{

		}

		public ModelBuilderPaneViewModel MBPane
		{
			get { return (ModelBuilderPaneViewModel)GetValue(MBPaneProperty); }
			set { SetValue(MBPaneProperty, value); }
		}

		private static void OnMBPaneChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var mbsb = d as ModelBuilderStatusBar;
			if (mbsb != null)
			{
				var oldPane = e.OldValue as ModelBuilderPaneViewModel;
				if (oldPane != null)
					((PropertyChangedBase)oldPane).PropertyChanged -= mbsb.ViewModel._mbPane_PropertyChanged;
				// Storing the pane in the view model is what lets its commands and setters act on
				// it.
				mbsb.ViewModel._mbPane = e.NewValue as ModelBuilderPaneViewModel;
				if (mbsb.ViewModel._mbPane != null)
					((PropertyChangedBase)(mbsb.ViewModel._mbPane)).PropertyChanged += mbsb.ViewModel._mbPane_PropertyChanged;
			}
		}

		private void ShowSettings(object sender, RoutedEventArgs e)
		{
			// Acts on whichever pane is active, not on MBPane, and does nothing when the active
			// pane is not a Model Builder pane.
			if (FrameworkApplication.Panes.ActivePane is not ModelBuilderPaneViewModel mbp) return;

			mbp.ShowSettingsPanel = !mbp.ShowSettingsPanel;
		}
	}
}
