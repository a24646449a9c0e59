/*
 * The sealed user control's constructor loads its XAML layout through InitializeComponent and
 * carries no other code-behind logic.
 */
using System.Windows.Controls;
namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Views.Ribbon
{
    /// <summary>
    /// Interaction logic for SolveTimeOfDayControl.xaml
    /// </summary>
    public sealed partial class SolveTimeOfDayControl : UserControl
    {
        public SolveTimeOfDayControl()
        {
            this.InitializeComponent();
        }
    }
}
