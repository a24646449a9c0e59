namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Views.Ribbon
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;

	/// <summary>
	/// Interaction logic for DropDownOfAccumulateAttributes.xaml
	/// </summary>
	public sealed partial class DropDownOfAccumulateAttributes : UserControl
	{
		public DropDownOfAccumulateAttributes()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The XAML wires this to the root's IsVisibleChanged, so the sender is this control and
		/// NewValue is always a bool.
		/// </summary>
		private void DropDownOfAccumulateAttributes_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// Focus moves only on becoming visible; hiding the drop-down leaves focus alone.
			if ((bool)e.NewValue)
			{
				// Set keyboard focus onto the root element of this control as soon as the control becomes visible
				var userControl = sender as UserControl;
				if (userControl != null)
					Keyboard.Focus(userControl);
			}
		}
	}
}
