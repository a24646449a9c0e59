using ArcGIS.Desktop.BusinessAnalyst.StatisticalDataCollection.Common;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework.Metro;
using System.Windows;

namespace ArcGIS.Desktop.BusinessAnalyst.StatisticalDataCollection.Views
{
	/// <summary>
	/// Window to show the notification message when the layer is changing.
	/// </summary>
	public partial class AreYouSureToChangeApportionmentLayerDialog : MetroWindow
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="AreYouSureToChangeApportionmentLayerDialog"/> class.
		/// </summary>
		public AreYouSureToChangeApportionmentLayerDialog()
		{
			// There is no description text here; the prompt comes only from the XAML.
			InitializeComponent();
		}

		#region Apply button

		public void Apply(object sender, RoutedEventArgs e)
		{
			// Returns true from ShowDialog; closing by any other means yields false or null, which
			// callers treat as not confirmed.
			DialogResult = true;
		}
		#endregion

		#region Learn More...
		public void LearnMore(object sender, RoutedEventArgs e)
		{
			// Uses the same help topic as the notification dialog.
			FrameworkApplication.ShowHelpTopic(HelpTopicsIDs.ApportionmentLayerHelpID);
		}
		#endregion
	}
}
