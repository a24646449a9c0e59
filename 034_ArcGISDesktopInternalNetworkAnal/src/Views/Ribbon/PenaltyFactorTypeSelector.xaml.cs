/*
 * Code-behind for a user control that only loads its XAML-defined content in the constructor.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Views.Ribbon
{
	/// <summary>
	/// Interaction logic for DropDownOfPenaltyFactorTypes.xaml
	/// </summary>
	public sealed partial class DropDownOfPenaltyFactorTypes : UserControl
	{
		public DropDownOfPenaltyFactorTypes()
		{
			InitializeComponent();
		}
	}
}
