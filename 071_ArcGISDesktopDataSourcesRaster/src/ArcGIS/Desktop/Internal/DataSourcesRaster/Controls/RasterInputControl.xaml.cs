using System;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.DataSourcesRaster.Controls
{
	/// <summary>
	/// Interaction logic for RasterInputControl.xaml
	/// </summary>
	public partial class RasterInputControl : UserControl
	{
		RasterInputControlViewModel _rasterIPCtrlVM = null;

		public RasterInputControl()
		{
			_rasterIPCtrlVM = new RasterInputControlViewModel();
			// The view model is set before InitializeComponent so bindings made by the XAML find
			// it on first load.
			RasterInputViewModel = _rasterIPCtrlVM;

			InitializeComponent();
		}

		~RasterInputControl()
		{
			// The finalizer is the only place the view model is disposed here; no Dispose is
			// called when the control unloads.
			if (_rasterIPCtrlVM != null)
				_rasterIPCtrlVM.Dispose();
		}

		#region Dependency Properties

		/// <summary>
		/// RasterTypeDataSourceInfo Dependency Property
		/// </summary>
		
		public static readonly DependencyProperty RasterTypeDataSourceInfoProperty =
			DependencyProperty.Register("RasterTypeDataSourceInfo", typeof(RasterTypeDataSourceInfo), 
				typeof(RasterInputControl), new FrameworkPropertyMetadata(null,
					FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
					new PropertyChangedCallback(OnRasterTypeDataSourceInfoChanged)));

		/// <summary>
		/// Gets or sets the Raster Type DataSource Information.
		/// </summary>
		/// <remarks>This holds the Raster Format Info</remarks>
		public RasterTypeDataSourceInfo RasterTypeDataSourceInfo
		{
			get { return (RasterTypeDataSourceInfo)GetValue(RasterTypeDataSourceInfoProperty); }
			set { SetValue(RasterTypeDataSourceInfoProperty, value); }
		}

		/// <summary>
		/// Handles changes to the RasterTypeDataSourceInfo property.
		/// </summary>
		private static void OnRasterTypeDataSourceInfoChanged(DependencyObject d,
			DependencyPropertyChangedEventArgs e)
		{
			RasterInputControl ctrl = d as RasterInputControl;
			RasterTypeDataSourceInfo rasterTypeDSInfo = e.NewValue as RasterTypeDataSourceInfo;
			// A null new value, or a sender that is not this control, is ignored and the view
			// model keeps its last format.
			if (ctrl != null && rasterTypeDSInfo != null)
			{
				// The view model is recreated here only when the field is null.
				if (ctrl._rasterIPCtrlVM == null)
					ctrl._rasterIPCtrlVM = new RasterInputControlViewModel();
				// Initialize runs again on every non-null new value, so switching formats resets
				// the view model's state on the same instance rather than replacing it.
				ctrl._rasterIPCtrlVM.Initialize(rasterTypeDSInfo);
			}
		}

		/// <summary>
		/// Gets or sets the  the Input control ViewModel.
		/// </summary>
		internal RasterInputControlViewModel RasterInputViewModel
		{
			get { return (RasterInputControlViewModel)GetValue(RasterInputViewModelProperty); }
			set { SetValue(RasterInputViewModelProperty, value); }
		}

		/// <summary>
		/// RasterInputViewModel Dependency Property
		/// </summary>
		internal static readonly DependencyProperty RasterInputViewModelProperty =
			DependencyProperty.Register("RasterInputViewModel", typeof(RasterInputControlViewModel),
				typeof(RasterInputControl));

		#endregion Dependency Properties

		/// <summary>
		/// Updates the Raster Product Information's Selected Input files
		/// </summary>
		private void inputPaths_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			ListBox lb = sender as ListBox;
			if (lb == null)
				return;
			if (_rasterIPCtrlVM == null)
				return;
			// The list box's live SelectedItems collection is handed over, so later selections
			// show up without reassigning.
			_rasterIPCtrlVM.SelectedPathInfos = lb.SelectedItems;
		}
	}
}
