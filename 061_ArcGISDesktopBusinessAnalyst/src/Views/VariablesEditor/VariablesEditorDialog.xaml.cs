using System.Windows;
using System.Windows.Input;
using ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.View.Window;

namespace ArcGIS.Desktop.BusinessAnalyst.Views.VariablesEditor;

/// <summary>
/// Logic of the "Variables Editor" dialog <see cref="VariablesEditorDialog"/>
/// </summary>
internal partial class VariablesEditorDialog : WindowBase
    {
    public VariablesEditorDialog()
        {
        InitializeComponent();

        // PreviewKeyDown is a tunnelling event, so the window sees Escape before the focused
        // control can consume it.
        PreviewKeyDown += Key_OnClick;
        }

    #region Helper Methods
    /// <summary>
    /// Event handler for the dialog cancel function.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="keyArgs"></param>
    private void Key_OnClick(object sender, KeyEventArgs keyArgs)
        {
        // Escape closes the dialog through the same path as Cancel, with DialogResult false.
        // Marking the key handled stops it from reaching child controls.
        if (keyArgs.Key == Key.Escape)
            {
            Cancel_OnClick(sender, keyArgs);
            keyArgs.Handled = true;
            }
        }
    #endregion

    #region UI Event Methods
    private void Ok_OnClick(object sender, RoutedEventArgs e)
        {
        DialogResult = true;
        Close();
        }

    private void Cancel_OnClick(object sender, RoutedEventArgs e)
        {
        DialogResult = false;
        Close();
        }
    #endregion
    }
