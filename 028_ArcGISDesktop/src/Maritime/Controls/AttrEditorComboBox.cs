/*
 * Opens the drop-down when Up or Down is pressed while it is closed, instead of letting those keys
 * change the selection.
 */
using System.Windows.Input;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Maritime.Controls {
  internal class AttrEditorComboBox : ComboBox {
    protected override void OnKeyDown(KeyEventArgs e) {
      if (!this.IsDropDownOpen) {
        if (e.Key == Key.Up || e.Key == Key.Down) {
          this.IsDropDownOpen = true;
          e.Handled = true;
          return;
        }
      }

      base.OnKeyDown(e);
    }
  }
}
