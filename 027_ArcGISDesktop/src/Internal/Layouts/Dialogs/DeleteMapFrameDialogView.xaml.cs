using System;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Internal.Layouts.Dialogs
{
  /// <summary>
  /// Interaction logic for DeleteMapFrameDialogView.xaml
  /// </summary>
  internal partial class DeleteMapFrameDialogView : MetroWindow
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="DeleteMapFrameDialogView"/> class.
    /// </summary>
    public DeleteMapFrameDialogView()
    {
      InitializeComponent();
      Closed += OnClosed;
    }

    private void OnClosed(object sender, EventArgs e)
    {
      Closed -= OnClosed;
      // Closing the window without a button leaves DialogResult null, and that is recorded as
      // Cancel.
      if (this.DataContext is DeleteMapFrameDialogViewModel vm)
      {
        if (!vm.DialogResult.HasValue)
          vm.OnCancel();
      }
    }
  }
}
