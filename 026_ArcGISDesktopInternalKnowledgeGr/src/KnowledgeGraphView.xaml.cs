using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Search;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.KnowledgeGraph;
using ArcGIS.Core.Data.Knowledge;
using quaraRel;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// Interaction logic for KnowledgeGraphView.xaml
    /// </summary>
    public partial class KnowledgeGraphView : UserControl
    {
        public KnowledgeGraphView()
        {
            InitializeComponent();

            // Needed to create a conitnuous divider between the three result panes and the details pane
            MainSplitter.SetTargetComponents(0, 2, 0.0, 10.0, false); // asking for top 0 rows and bottom 2 rows, 0.0 is minimum desired height for the view region, 10.0 is min for the details.
            // Same row split as the main splitter, with 5.0 as the minimum height for both
            // regions.
            ResultSplitter.SetTargetComponents(0, 2, 5.0, 5.0, false);
        }

        /// <summary>
        /// Acts only on Enter when the DataContext implements IAddNewEntityViewModel. e.Handled is
        /// never set, so the key still goes on to other handlers.
        /// </summary>
        private void ContentControl_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            var pane = ((ContentControl)sender).DataContext as IAddNewEntityViewModel;
            if (pane != null)
            {
                if (e.Key == Key.Enter)
                {
                    // A selected addition item takes priority. Only when nothing is selected does
                    // the typed search text create a new entity type. If both are empty, nothing
                    // happens.
                    if (!string.IsNullOrEmpty(pane.SelectedAdditionItem))
                        pane.AddNewEntityCommand.Execute(pane.SelectedAdditionItem);
                    else
                    {
                        if (!string.IsNullOrEmpty(pane.SearchText))
                            pane.AddNewEntityTypeCommand.Execute(pane.SearchText);
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors the control's visibility into the view model. This is skipped when the
        /// DataContext is not a KnowledgeGraphViewVM.
        /// </summary>
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender is KnowledgeGraphView kgView)
            {
                if (kgView.DataContext is KnowledgeGraphViewVM viewModel)
                {
                    viewModel.IsVisible = (bool)e.NewValue;
                }
            }
        }
    }
}
