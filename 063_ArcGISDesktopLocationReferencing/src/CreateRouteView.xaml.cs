/*
 * Code-behind for a route-creation view that works through its base class's ViewModel. The
 * constructor hands the RouteId child control's view model to the main view model, and Loaded runs
 * the view model's Init once. Focus handlers defer focusing to the dispatcher and first fill an
 * empty integer edit box from its attribute view model. Lost-focus handlers on the measure boxes
 * parse the typed text, then store the number and rewrite the text in the measure format, or store
 * NaN when parsing fails.
 */
using QuaneniaSoftware.Windows.Controls.Editors;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Indoors;
using ArcGIS.Desktop.LocationReferencing.Utilities;
using ArcGIS.Desktop.Mapping;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.LocationReferencing
{
	/// <summary>
	/// Interaction logic for CreateRouteView.xaml
	/// </summary>
	internal partial class CreateRouteView : BaseRouteEditView<CreateRouteViewModel>
	{
		private bool isInitialized = false;

		public CreateRouteView()
		{
			InitializeComponent();

			// This must come after InitializeComponent, which creates RouteIdControl. The main
			// view model then holds the same view model object the child control binds to, or null
			// if the DataContext is another type.
			ViewModel.RouteIdViewModel = RouteIdControl.DataContext as RouteIdControlViewModel;
		}

		private void CreateRouteView_Loaded(object sender, RoutedEventArgs e)
		{
			// Loaded can fire again when the view is re-added to the visual tree, so the flag
			// limits Init to the first load.
			if (!isInitialized)
			{
				ViewModel.Init();
				isInitialized = true;
			}
		}

		private void FocusOnLoaded(object sender, RoutedEventArgs e)
		{
			if (!(sender is UIElement))
				return;

			UIElement uiElement = sender as UIElement;

			// Queued on the dispatcher so the value fill and the focus run after the current
			// Loaded handling finishes, not inside it.
			Dispatcher.BeginInvoke(new Action(() =>
			{
				// for int EditBox need to check if the
				// value property is set and if no attempt
				// to set the value property
				if (sender is Int32EditBox)
				{
					var editbox = sender as Int32EditBox;
					var viewModel = editbox.DataContext as AttributeViewModel;
					if (editbox.IsLoaded && viewModel != null)
					{
						if (!editbox.Value.HasValue)
						{
							// Only short or int current values are copied in; a value of any other
							// type leaves the box empty.
							if (viewModel.CurrentValue is short || viewModel.CurrentValue is int)
							{
								editbox.Value = GenericExtensionMethods.ToInt(viewModel.CurrentValue);
							}
						}
					}
				}

				uiElement.SetValue(FocusManager.FocusedElementProperty, uiElement);
			}));
		}

		private double OrigRowHeaderWidth { get; set; }
		private double FractionalWidth { get; set; }

		private void mainGrid_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			double numberFractionalColumns = 7;
			// Passes the first column's current width and a count of seven fractional columns to
			// ResizeChildControls, which resizes mainGrid's children.
			ResourceUtilities.ResizeChildControls(this.mainGrid, this.mainGrid.ColumnDefinitions[0].ActualWidth, numberFractionalColumns);
		}

		private void FromMeasure_LostFocus(object sender, RoutedEventArgs e)
		{
			// The parse depends on whether the selected network layer is a station series network.
			// A null result means the text could not be parsed, and the else branch then stores
			// NaN.
			var parsedDouble = ViewModel.FromMeasureStr.ToNullableDouble(ViewModel.IsStationSeriesNetwork(ViewModel.SelectedNetworkLayer));

			if (parsedDouble != null)
			{
				ViewModel.FromMeasure = parsedDouble.Value;
				// Rewrites the text in MeasureFormat so the box shows the stored value; with a
				// format of "F3", typing 5 would display 5.000.
				ViewModel.FromMeasureStr = parsedDouble.Value.ToString(ViewModel.MeasureFormat);
			}
			else
				ViewModel.FromMeasure = double.NaN;
		}

		private void ToMeasure_LostFocus(object sender, RoutedEventArgs e)
		{
			// This is the same parse-and-normalize step as FromMeasure_LostFocus, applied to the
			// end measure.
			var parsedDouble = ViewModel.ToMeasureStr.ToNullableDouble(ViewModel.IsStationSeriesNetwork(ViewModel.SelectedNetworkLayer));

			if (parsedDouble != null)
			{
				ViewModel.ToMeasure = parsedDouble.Value;
				ViewModel.ToMeasureStr = parsedDouble.Value.ToString(ViewModel.MeasureFormat);
			}
			else
				ViewModel.ToMeasure = double.NaN;
		}
	}
}
