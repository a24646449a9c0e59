/*
 * Code-behind for the criterion control shown on the weighting tab of the Suitability pane; its
 * only code is the constructor, which loads the layout from its markup.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.BusinessAnalyst.Suitability.ViewModels;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Framework.Dialogs;
using System.Diagnostics.CodeAnalysis;
using ArcGIS.Desktop.BusinessAnalyst.Common.Tools;
using System.Windows.Threading;

namespace ArcGIS.Desktop.BusinessAnalyst.Suitability.Views.Pane;

/// <summary>
/// Interaction logic for WeightingTabCriterionView.xaml
/// </summary>
internal partial class WeightingTabCriterionView : Control
{
    public WeightingTabCriterionView()
    {
        // Builds the element tree declared in WeightingTabCriterionView.xaml.
        InitializeComponent();
    }
}
