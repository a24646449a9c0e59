/*
 * Code-behind for the criterion control used in the Suitability pane; its only code is the
 * constructor, which builds the control's content from CriterionView.xaml.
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
/// Interaction logic for CriterionView.xaml
/// </summary>
internal partial class CriterionView : Control
{
    public CriterionView()
    {
        // InitializeComponent must run before any element declared in the markup can be used.
        InitializeComponent();
    }
}
