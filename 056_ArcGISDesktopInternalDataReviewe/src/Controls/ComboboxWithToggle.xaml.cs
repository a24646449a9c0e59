/*
 * Exposes a combo box's items and selection together with a toggle's text, checked state, show
 * flag and automation id as dependency properties on one user control, so a host can set or bind
 * all of them in one place. Apart from loading its XAML layout, the class has no logic of its own.
 */
using ArcGIS.Desktop.Framework.Controls;
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.DataReviewer.Controls
{
	/// <summary>
	/// Interaction logic for ComboboxWithToggle.xaml
	/// </summary>
	internal partial class ComboboxWithToggle : UserControl
	{
		public string ToggleText
		{
			get { return (string)GetValue(ToggleTextProperty); }
			set { SetValue(ToggleTextProperty, value); }
		}
		/// <summary>
		/// No metadata is given, so the text defaults to null.
		/// </summary>
		public static readonly DependencyProperty ToggleTextProperty =
		DependencyProperty.Register("ToggleText", typeof(string), typeof(ComboboxWithToggle));

		public bool? IsChecked
		{
			get { return (bool?)GetValue(IsCheckedProperty); }
			set { SetValue(IsCheckedProperty, value); }
		}
		/// <summary>
		/// Defaults to false and binds two-way by default, so a binding on IsChecked writes changes
		/// made inside the control back to its source without stating Mode=TwoWay. Being nullable,
		/// it also accepts null.
		/// </summary>
		public static readonly DependencyProperty IsCheckedProperty =
			DependencyProperty.Register("IsChecked", typeof(bool?), typeof(ComboboxWithToggle), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

		public bool ShowToggle
		{
			get { return (bool)GetValue(ShowToggleProperty); }
			set { SetValue(ShowToggleProperty, value); }
		}
		public static readonly DependencyProperty ShowToggleProperty =
			DependencyProperty.Register("ShowToggle", typeof(bool), typeof(ComboboxWithToggle), new PropertyMetadata(false));

		public object SelectedItem
		{
			get { return GetValue(SelectedItemProperty); }
			set { SetValue(SelectedItemProperty, value); }
		}
		/// <summary>
		/// Like IsChecked, this binds two-way by default so the host's bound property follows the
		/// selection. Its default is null.
		/// </summary>
		public static readonly DependencyProperty SelectedItemProperty =
			DependencyProperty.Register("SelectedItem", typeof(object), typeof(ComboboxWithToggle), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

		public IEnumerable ItemsSource
		{
			get { return (IEnumerable)GetValue(ItemsSourceProperty); }
			set { SetValue(ItemsSourceProperty, value); }
		}
		public static readonly DependencyProperty ItemsSourceProperty = 
			DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(ComboboxWithToggle));

		public string ToggleAutomationId
		{
			get { return (string)GetValue(ToggleAutomationIdProperty); }
			set { SetValue(ToggleAutomationIdProperty, value); }
		}
		public static readonly DependencyProperty ToggleAutomationIdProperty =
			DependencyProperty.Register("ToggleAutomationId", typeof(string), typeof(ComboboxWithToggle));

		public ComboboxWithToggle()
		{
			// Loads the XAML layout, and the control's named elements exist only after this call.
			InitializeComponent();
		}
	}
}
