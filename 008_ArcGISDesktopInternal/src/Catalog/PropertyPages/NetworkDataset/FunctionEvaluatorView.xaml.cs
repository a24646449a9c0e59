/*
 * Code-behind for a XAML-defined MetroWindow that holds no logic beyond loading its markup.
 */
namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset {

    /// <summary>
    /// EvaluatorsDialog
    /// </summary>
    public sealed partial class FunctionEvaluatorView : ArcGIS.Desktop.Internal.Framework.Metro.MetroWindow {

        public FunctionEvaluatorView() {
            // Loads the XAML content; controls declared in markup are null before this call.
            InitializeComponent();
        }
    }
}
