using ArcGIS.Desktop.BusinessAnalyst.StatisticalDataCollection.Common;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework.Metro;
using System.Windows;

namespace ArcGIS.Desktop.BusinessAnalyst.StatisticalDataCollection.Views
{
    /// <summary>
    /// Window to show the notification message when the layer is changing.
    /// </summary>
    internal partial class ApportionmentLayerNotificationDialog : MetroWindow
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ApportionmentLayerNotificationDialog"/> class.
        /// </summary>
        public ApportionmentLayerNotificationDialog(string description)
        {
            InitializeComponent();
            // The text block is only created by InitializeComponent, so the description can be set
            // only after it.
            descriptionTB.Text = description;
        }

        #region Apply button

        public void Apply(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the window and makes ShowDialog return true; OK is the
            // only way to get a true result.
            DialogResult = true;
        }
        #endregion

        #region Learn More...
        public void LearnMore(object sender, RoutedEventArgs e)
        {
            // Opens the shared apportionment layer help topic without closing the dialog.
            FrameworkApplication.ShowHelpTopic(HelpTopicsIDs.ApportionmentLayerHelpID);
        }

        #endregion
    }
}
