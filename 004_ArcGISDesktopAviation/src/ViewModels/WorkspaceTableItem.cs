/*
 * A table entry in the preferences pane that keeps the selected change reporter's table list in
 * step with its check box. Checking adds the table through SelectedChangeReporterPreference when
 * TableFieldsPairs lacks it. Unchecking removes the table's field list, unless Resetting is set.
 */
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Aviation.ViewModels.Preferences;
using System.ComponentModel;

namespace ArcGIS.Desktop.Aviation.ViewModels
{
  internal class WorkspaceTableItem : SelectableItem
  {
    private PreferencesPaneVM _parentPane;

    public WorkspaceTableItem(PreferencesPaneVM parent)
    {
      _parentPane = parent;
      this.PropertyChanged += WorkspaceTableItem_PropertyChanged;
    }

    private void WorkspaceTableItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "IsChecked" )
      {
        if (this.IsChecked)
        {
          // Assumes the pane's SelectedItem is a ChangeReporterVM; any other type makes the cast
          // throw.
          if (!((ChangeReporterVM)_parentPane.SelectedItem).TableFieldsPairs.ContainsKey(Name))
          {
            Status = StatusEnum.Selected;
            _parentPane.SelectedChangeReporterPreference.AddTable(Name);
          }
          else
          {
            Status = StatusEnum.Selected;
          }
        }
        else
        {
            // During a reset only Status changes, so the stored table and field pairs stay intact.
            if (Resetting)
            {
                Status = StatusEnum.Unselected;
                return;
            }
            Status = StatusEnum.Unselected;
          if (((ChangeReporterVM)_parentPane.SelectedItem).TableFieldsPairs.ContainsKey(Name))
          {
            ((ChangeReporterVM)_parentPane.SelectedItem).TableFieldsPairs[this.Name].Clear();
            ((ChangeReporterVM)_parentPane.SelectedItem).TableFieldsPairs.Remove(Name);
          }
        }
      }
    }
    
  }
}
