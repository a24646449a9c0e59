/*
 * Code-behind for the Suitability pane view, which implements IRootView. SetViewModel makes the
 * view model the DataContext for all bindings, and RunInUiThreadAsync passes work to this
 * control's Dispatcher. Clicking the open button opens the popup named "_popup", which a recursive
 * search of the visual tree finds.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.View;
using ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.ViewModels;
using ArcGIS.Desktop.BusinessAnalyst.Common.Tools;
using ArcGIS.Desktop.GeoProcessing;

namespace ArcGIS.Desktop.BusinessAnalyst.Suitability.Views.Pane;

/// <summary>
/// Business Analyst Suitability pane
/// </summary>
internal partial class SuitabilityAnalysisPaneView : Control, IRootView
{
    public SuitabilityAnalysisPaneView()
    {
        //hook geoprocessing load up event
        var x = GeoprocessingModule.Current;

        InitializeComponent();
    }

    public void SetViewModel(IViewModel viewModel)
    {
        // Bindings in the pane's markup resolve against whatever is set here.
        DataContext = viewModel;
    }

    public void ShowMessage(MessageParameters messageParams)
    {
        // Just to work with MainWindow.SetWaitFreezeDialog().
    }

    public System.Threading.Tasks.Task RunInUiThreadAsync(Action action)
    {
        // The action runs against the Dispatcher that owns this view, so code on other threads can
        // safely change the UI through this method.
        return DispatcherTools.CheckInvokeAsync(Dispatcher, action);
    }

    private void OpenPopup_Click(object sender, RoutedEventArgs e)
    {
        // The search starts at this control, so the popup must be inside this view's visual tree
        // and carry the name "_popup".
        var popup = FindControl<Popup>(this, typeof(Popup), "_popup");
        popup.IsOpen = true;
    }

    private T FindControl<T>(UIElement parent, Type targetType, string ControlName)
        where T : FrameworkElement
    {
        if (parent == null)
        {
            return null;
        }

        // Only an exact runtime type match counts, so a subclass of targetType is skipped; the
        // cast is valid because targetType is T here.
        if (parent.GetType() == targetType && ((T)parent).Name == ControlName)
        {
            return (T)parent;
        }

        T result = null;
        var count = VisualTreeHelper.GetChildrenCount(parent);
        // Children are searched depth-first in index order, so the first match found wins and the
        // loop stops; with no match the result stays null.
        for (int i = 0; i < count; i++)
        {
            var child = (UIElement)VisualTreeHelper.GetChild(parent, i);

            if (FindControl<T>(child, targetType, ControlName) != null)
            {
                result = FindControl<T>(child, targetType, ControlName);
                break;
            }
        }
        return result;
    }
}
