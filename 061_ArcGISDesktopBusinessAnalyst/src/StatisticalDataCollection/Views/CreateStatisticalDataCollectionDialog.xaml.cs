/*
 * Dialog window whose code-behind only loads its XAML-defined content, so everything it shows and
 * does comes from that markup.
 */
using ArcGIS.Desktop.Internal.Framework.Metro;
using System.Windows;

namespace ArcGIS.Desktop.BusinessAnalyst.StatisticalDataCollection.Views
{
    /// <summary>
    /// Interaction logic for CreateStatisticalDataCollectionDialog.xaml
    /// </summary>
    internal partial class CreateStatisticalDataCollectionDialog : MetroWindow
    {
        public CreateStatisticalDataCollectionDialog()
        {
            InitializeComponent();
        }


    }
}
