/*
 * Code-behind for a card control whose only logic loads its XAML layout on construction.
 */
using ArcGIS.Desktop.Editing;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Workflow.Client.Controls
{
    /// <summary>
    /// Interaction logic for NormalCard.xaml
    /// </summary>
    internal partial class NormalCard : UserControl
    {
        public NormalCard()
        {
            InitializeComponent();
        }
    }
}
