/*
 * Code-behind for a layer-properties view. A checkbox change made while Ctrl is held applies the
 * clicked box's new checked state to every enabled field item of the bound RouteLayerViewModel.
 */
using ArcGIS.Desktop.DataReviewer.LocalResources;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Controls;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CheckBox = System.Windows.Controls.CheckBox;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
	/// <summary>
	/// Interaction logic for RouteLayerPropertiesView.xaml
	/// </summary>
	internal partial class RouteLayerPropertiesView : UserControl
	{
		public RouteLayerPropertiesView()
		{
			InitializeComponent();
		}

		private void CheckBox_Changed(object sender, RoutedEventArgs e)
		{
			if ((Keyboard.Modifiers & ModifierKeys.Control) > 0)
			{
				bool newCheckedState = (sender as CheckBox).IsChecked.Value;

				RouteLayerViewModel layerViewModel = this.DataContext as RouteLayerViewModel;
				// Any other data context leaves the field items untouched.
				if (layerViewModel != null)
				{
					// Disabled items keep their state. Example: with three enabled items and one
					// disabled item, Ctrl-checking a box checks the three enabled ones only.
					IEnumerable<FieldTemplateViewModel> enabledFields = layerViewModel.SourceLayerFieldItems.Where(x => x.IsEnabled);

					foreach (var r in enabledFields)
					{
						r.IsChecked = newCheckedState;
					}
				}
			}
		}
	}
}
