/*
 * Makes the first display column of dgFields keyboard-toggleable: moving onto it starts edit mode,
 * and Space flips the row's IsSearchable flag.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Desktop.Internal.Indoors;

namespace ArcGIS.Desktop.Indoors
{
  /// <summary>
  /// Interaction logic for CreateCategorySearchFieldsView.xaml
  /// </summary>
  internal partial class CreateCategorySearchFieldsView : UserControl
  {
    public CreateCategorySearchFieldsView()
    {
      InitializeComponent();
    }


    private void dgFields_PreviewKeyDown(object sender, KeyEventArgs e)
    {
      // Space in display column 0 flips IsSearchable directly and marks the key handled so the
      // grid does not process it too; other columns and keys are untouched.
      if (e.Key.Equals(Key.Space))
      {
        DataGridCellInfo cellInfo = dgFields.CurrentCell;
        if (cellInfo.Column != null && cellInfo.Column.DisplayIndex == 0)
        {
          if (cellInfo.Item is SearchableFieldInfo info)
          {
            info.IsSearchable = (!info.IsSearchable);
            e.Handled = true;
          }
        }
      }
    }

    private void dgFields_CurrentCellChanged(object sender, System.EventArgs e)
    {
      DataGridCellInfo cellInfo = dgFields.CurrentCell;
      if (cellInfo.Column != null && cellInfo.Column.DisplayIndex == 0)
      {
        dgFields.BeginEdit();
      }
    }

  }
}
