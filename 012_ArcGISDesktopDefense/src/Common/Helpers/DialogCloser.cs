/*
 * An attached property that lets a binding close a window: a new value set on a Window is copied
 * to Window.DialogResult.
 */
using System.Windows;

namespace ArcGIS.Desktop.Defense.Common.Helpers;

public static class DialogCloser
{
    /// <summary>
    /// The callback runs only when the value changes, so setting the same value again does nothing.
    /// </summary>
    public static readonly DependencyProperty DialogResultProperty =
        DependencyProperty.RegisterAttached(
            "DialogResult",
            typeof(bool?),
            typeof(DialogCloser),
            new PropertyMetadata(DialogResultChanged));

    private static void DialogResultChanged(
        DependencyObject d,
        DependencyPropertyChangedEventArgs e)
    {
        // Elements that are not a Window are ignored.
        if (d is Window window)
            window.DialogResult = e.NewValue as bool?;
    }
    public static void SetDialogResult(Window target, bool? value)
    {
        target.SetValue(DialogResultProperty, value);
    }
}
