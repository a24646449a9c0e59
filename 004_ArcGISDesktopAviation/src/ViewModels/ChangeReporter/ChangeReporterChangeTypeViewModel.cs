/*
 * Represents one change-type level (insert, delete, attribute, geometry or both) in the change
 * reporter tree. Every change of IsExpanded, opening or closing, empties the children and queries
 * them again through the base GetChildren, with the change type text as this node's key value.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Aviation.Models;
using System;
using System.ComponentModel;

namespace ArcGIS.Desktop.Aviation.ViewModels.ChangeReporter
{
  internal sealed class ChangeReporterChangeTypeViewModel : ChangeReporterTreeItemViewModel, IChangeItem
  {
    public CR_ChangeType? ChangeType { get; }
    /// <summary>
    /// Empty when ChangeType is null or unmapped; GetQuery then adds no equality term for change
    /// type.
    /// </summary>
    public string ChangeTypeString
    {
      get
      {
        if (ChangeType != null)
        {
          switch (ChangeType)
          {
            case CR_ChangeType.Insert:
              return "Insert";
            case CR_ChangeType.Delete:
              return "Delete";
            case CR_ChangeType.Attribute:
              return "Attribute";
            case CR_ChangeType.Geometry:
              return "Geometry";
            case CR_ChangeType.Both:
              return "Both";
            default:
              break;
          }
        }
        return "";
      }
    }
    public ChangeReporterChangeTypeViewModel(CR_ChangeType type, IChangeReporterTreeItem parent) : base(parent)
    {
      Type = TreeItemType.ChangeType;
      IsExpandable = true;
      ChangeType = type;

      this.PropertyChanged += ChangeReporterChangeTypeViewModel_PropertyChanged;
    }

    public ChangeReporterChangeTypeViewModel(CR_ChangeType type, IChangeReporterTreeItem parent, long[] oids) : base(parent)
    {
      IsExpandable = true;
      ChangeType = type;
    }

    private async void GetChildren()
    {
      try
      {
        await GetChildren(ChangeTypeString);
      }
      catch (Exception ex)
      {
        // Failures reach the user only as the exception message.
        global::ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(ex.Message);
      }
    }

    private void ChangeReporterChangeTypeViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "IsExpanded")
      {
        // Clear raises a Reset action, not Remove, so the base handler that detaches emptied nodes
        // from their parent does not fire here.
        Children.Clear();

        GetChildren();
      }
    }

    public override string ToString()
    {
      return ChangeTypeString;
    }
  }
}
