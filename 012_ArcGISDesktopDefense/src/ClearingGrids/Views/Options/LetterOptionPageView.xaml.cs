using System.Windows.Controls;

namespace ArcGIS.Desktop.Defense.ClearingGrids.Views.Options;

/// <summary>
/// Interaction logic for LetterOptionPageView.xaml
/// </summary>
public partial class LetterOptionPageView : UserControl
{
    public LetterOptionPageView()
    {
        // Only loads the markup holding the omitted letters text box.
        InitializeComponent();
    }
}
