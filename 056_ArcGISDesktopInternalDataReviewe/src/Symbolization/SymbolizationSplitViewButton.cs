using QuaneniaSoftware.Windows.Controls.Ribbon.Controls;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DataReviewer.Events;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using ArcGIS.Desktop.Internal.DataReviewer.Properties;
using ArcGIS.Desktop.Internal.DataReviewer.Utilities;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Reflection;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Button = System.Windows.Controls.Button;
using DataReviewerModule = ArcGIS.Desktop.DataReviewer.DataReviewerModule;
using Map = ArcGIS.Desktop.Mapping.Map;
using ReviewerRulesUtilities = ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules.ReviewerRulesUtilities;
using UserControl = System.Windows.Controls.UserControl;

namespace ArcGIS.Desktop.Internal.DataReviewer.Symbolization
{
	/// <summary>
	/// Interaction logic for ResultsSymbolizationOptionsSplitView.xaml
	/// </summary>
	internal partial class ResultsSymbolizationOptionsSplitView : UserControl
	{
		public ResultsSymbolizationOptionsSplitView()
		{
			InitializeComponent();
			// The popup is handed over here because the split button has no other way to reach it
			// and open it.
			SymbologyOptionsSplitButton.Initialize(SymbologyOptionsPopUp);
		}
		private ResultsSymbolizationOptionsSplitViewModel ViewModel
		{
			get
			{
				return DataContext as ResultsSymbolizationOptionsSplitViewModel;
			}
		}
		private void OnMouseLeave(object sender, MouseEventArgs e)
		{
			// Leaving the popup saves the options, so changes made while it was open persist even
			// if it is dismissed without a click.
			ViewModel.UpdateSymbolizationOptionPreferences();
			SymbologyOptionsPopUp.IsOpen = false;
		}

		private async void OnSymbologyOptionsSplitButtonClick(object sender, ExecuteRoutedEventArgs e)
		{
			try
			{
				// IsChecked still holds the state from before the click: false means symbology is
				// being turned on now.
				if (SymbologyOptionsSplitButton.IsChecked == false)
				{
					string whereClause = await SymbolizationUtilities.GetQualifiedWhereClauseForViewDefinition(DataReviewerModule.CurrentSessionViewDefinition);
					await SymbolizationUtilities.SymbolizeReviewerResults(whereClause);
				}
				else
				{
					await SymbolizationUtilities.RemoveResultsSymbologyLayer();
				}
				// The checked state is flipped only after the add or remove call has finished, so
				// if that call throws, the button keeps its old state.
				SymbologyOptionsSplitButton.IsChecked = !SymbologyOptionsSplitButton.IsChecked;
			}
			catch (Exception ex)
			{
				ErrorHandlingUtilities.ShowError(DataReviewerRes.DataReviewer, ReviewerResultsSymbolizationRes.ErrorDuringSymbolization + Environment.NewLine + ReviewerResultsSymbolizationRes.MethodName + MethodBase.GetCurrentMethod().Name + Environment.NewLine + ReviewerResultsSymbolizationRes.ErrorDesc + ex.Message);
			}
		}
	}

	//This class is required to programatically trigger opening the popup when the symbology options splitbutton is initialized.
	//Without this we do not have access to the ourPopup control inside the splitbutton class to be able to trigger it.

	/// <summary>
	/// Custom splits button class to enable opening the symbology options popup.
	/// </summary>
	public sealed class SymbologyOptionsSplitViewButton : SplitButton
	{
		/// <summary>
		/// Method to configure the split button to open the popup associated with it.
		/// </summary>
		internal void Initialize(Popup ourPopup)
		{
			PopupCommand = new RelayCommand(() =>
							{
								ourPopup.IsOpen = !ourPopup.IsOpen;
							}, () => true);
		}

		/// <summary>
		/// On popup opening, update the popup transparency
		/// </summary>
		protected override bool OnPopupOpening()
		{
			// The layer's transparency can be changed outside this control, so the view model is
			// brought in line with it each time the popup opens.
			ResultsSymbolizationOptionsSplitViewModel viewModel = this.DataContext as ResultsSymbolizationOptionsSplitViewModel;
			Layer layer = viewModel?.SymbolizationGroupLayer;
			if (layer != null && viewModel != null && layer.Transparency != viewModel.Transparency)
			{
				viewModel.Transparency = layer.Transparency;
			}

			// Returning false leaves opening to the popup command set in Initialize, which toggles
			// the popup itself.
			return false;
		}
	}
}
