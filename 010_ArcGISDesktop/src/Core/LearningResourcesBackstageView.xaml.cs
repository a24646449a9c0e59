/*
 * A WPF user control whose constructor builds its content from the paired XAML markup.
 */
namespace ArcGIS.Desktop.Core {

    /// <summary>
    /// LearningResourcesBackstageView
    /// </summary>
    internal partial class LearningResourcesBackstageView : System.Windows.Controls.UserControl {

        public LearningResourcesBackstageView() {
            // Without this call, the elements declared in XAML are never created.
            InitializeComponent();
        }
    }
}
