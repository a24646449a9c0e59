/*
 * An empty tab pane view model whose constructor does nothing.
 */
using System.Windows;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    internal class EvaluateItemsViewModel : TabPaneBase
    {
        // Constructor
        public EvaluateItemsViewModel()
        {

        }
    }
}
