namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Views.Ribbon
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Data;
	using System.Windows.Input;
	using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon;

	/// <summary>
	/// Interaction logic for DropDownOfReferenceTimeZone.xaml
	/// </summary>
	public sealed partial class DropDownOfReferenceTimeZone : UserControl
	{
		public DropDownOfReferenceTimeZone()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Filter for the timeReferenceUsageItems view. Items that are not
		/// TimeReferenceUsageItemViewModel, or are unsupported, are hidden from the options list.
		/// </summary>
		private void TimeReferenceUsageItems_Filter(object sender, FilterEventArgs e)
		{
			e.Accepted = e.Item is TimeReferenceUsageItemViewModel item && item.Supported;
		}

		/// <summary>
		/// The XAML refers to this handler by this exact name, so a rename must change both. Focus
		/// moves only on becoming visible.
		/// </summary>
		private void DropDownOfClusterOptions_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if ((bool) e.NewValue)
			{
				// Set keyboard focus onto the root element of this control as soon as the control becomes visible
				var userControl = sender as UserControl;
				if (userControl != null)
					Keyboard.Focus(userControl);
			}
		}
	}
}
