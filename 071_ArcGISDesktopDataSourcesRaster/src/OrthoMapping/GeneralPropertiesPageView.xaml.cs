using System.Windows;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
	/// <summary>
	/// General properties page view.
	/// </summary>
	internal partial class GeneralPropertiesPageView
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of <see cref="GeneralPropertiesPageView"/> class.
		/// </summary>
		public GeneralPropertiesPageView()
		{
			// Loads the XAML layout; without this call the page shows no content.
			InitializeComponent();
		}

		#endregion

	}
}
