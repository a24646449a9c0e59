/*
 * A user control that creates its own view model as its data context and passes each new
 * Properties value, whether set directly or through a binding, to that view model asynchronously.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.CommonControls
{
	/// <summary>
	/// Interaction logic for TransformationPicker.xaml
	/// </summary>
	public partial class TransformationPicker : UserControl
	{
		private TransformationPickerViewModel _viewModel;

		public TransformationPicker()
		{
			// The view model is assigned before InitializeComponent, so the elements built from
			// the XAML inherit it as their data context when they are created.
			_viewModel = new TransformationPickerViewModel();

			DataContext = _viewModel;

			InitializeComponent();
		}

		#region Dependency Properties

		/// <summary>
		/// Registered as two-way by default, so bindings to Properties write changes back to their
		/// source without an explicit Mode.
		/// </summary>
		public static readonly DependencyProperty PropertiesProperty = DependencyProperty.Register("Properties",
		typeof(TransformationPickerProperties), typeof(TransformationPicker),
		 new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
		PropertiesChanged));

		public TransformationPickerProperties Properties
		{
			get { return (TransformationPickerProperties)GetValue(PropertiesProperty); }
			set { SetValue(PropertiesProperty, value); }
		}

		private static async void PropertiesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			TransformationPicker tp = d as TransformationPicker;
			if (tp == null) return;

			// A cleared value, or one of another type, reaches the view model as null.
			var tppEx = e.NewValue as TransformationPickerProperties;
			await tp._viewModel.UpdateTransformationPickerProperties(tppEx);
		}

		#endregion Dependency Properties
	}
}
