/*
 * Wraps the font combo box in a user control and relays events to it: when the bound FontViewModel
 * reports that font previews have loaded, the combo box recomputes its drop-down width, and a
 * clicked tree item is applied as the chosen font. The PropertyChanged subscription follows
 * whichever view model is currently set.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Mapping.CommonControls
{
	/// <summary>
	/// A control for selecting a font.  Setup as a combo box but able to preview the fonts.
	/// </summary>
	public partial class FontControl : UserControl, IDisposable
	{
		#region dp

		public static readonly DependencyProperty ViewModelProperty =
		DependencyProperty.Register("ViewModel",
																typeof(FontViewModel),
																typeof(FontControl),
																new PropertyMetadata(null, new PropertyChangedCallback(OnViewModelPropertyChanged)));

		#endregion

		#region Constructors

		public FontControl()
		{
			if (ViewModel != null)
				ViewModel.PropertyChanged += ViewModel_PropertyChanged;

			InitializeComponent();
		}

		#endregion

		#region IDisposable Methods

		public void Dispose()
		{
			if (ViewModel == null)
				return;

			ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
		}

		#endregion

		#region Properties

		public FontViewModel ViewModel
		{
			get => GetValue(ViewModelProperty) as FontViewModel;
			set => SetValue(ViewModelProperty, value);
		}

		private static void OnViewModelPropertyChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			var control = sender as FontControl;
			if (control == null)
				return;

			// Unhooking the replaced view model first keeps it from still triggering width updates
			// on this control.
			var vm = e.OldValue as FontViewModel;
			if (vm != null)
				vm.PropertyChanged -= control.ViewModel_PropertyChanged;

			vm = e.NewValue as FontViewModel;
			if (vm != null)
				vm.PropertyChanged += control.ViewModel_PropertyChanged;
		}

		private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only a change to HasLoadedFontPreviews triggers a width update; all other property
			// changes are ignored.
			if (e.PropertyName == Utilities.GetPropertyName(() => ViewModel.HasLoadedFontPreviews))
				fontNameComboBox.UpdateControlWidth();
		}

		#endregion

		#region Event Handlers 

		private void TreeViewItemClicked(object sender, MouseButtonEventArgs e)
		{
			var item = sender as TreeViewItem;
			if (item == null)
				return;

			// A null or non-font DataContext makes ApplyItem cancel the edit and close the
			// drop-down.
			fontNameComboBox.ApplyItem(item.DataContext);
		}

		#endregion 
	}
}
