/*
 * Backs the dialog for importing reviewer rules. It exposes the rule tree items, the rules the
 * user has checked, text for the title, source and OK tool tip, and a flag for an empty-rules
 * message. The import command only sets DialogResult to true, and it is enabled only while
 * CheckedRules holds at least one entry. In selection-only mode the tree selection is cleared and
 * made read-only.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DataReviewer.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using System.Windows;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
  [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Pre-existing condition.")]
  internal class ImportRulesDialogViewModel : ViewModelBase, IMultiSelectTreeViewModel
  {
    public ImportRulesDialogViewModel(bool selectionOnly = false)
    {
      // Executing only sets DialogResult to true; whether the command can run is decided by
      // CanExecuteDefaultButtonCommand.
      _importCommand = new RelayCommand(() => { DialogResult = true; }, () => { return CanExecuteDefaultButtonCommand(); }, true, true);

      SelectionOnly = selectionOnly;
      // ItemSelection must exist before ShowSelection is set, because the ShowSelection setter
      // changes the selection object.
      ItemSelection = new TreeViewSelection();
      // Setting true first makes the later false a real change. SetProperty reports an unchanged
      // value and the setter then exits early, so with selectionOnly the sequence false, true,
      // false runs the clearing branch.
      ShowSelection = true;
      if (selectionOnly)
        ShowSelection = false;
    }

    ~ImportRulesDialogViewModel()
    {
      Dispose();
    }

    public bool SelectionOnly { get; private set; }

    /// <summary>
    /// Only stops the finalizer from running; no other resources are released here.
    /// </summary>
    public void Dispose()
    {
      GC.SuppressFinalize(this);
    }

    #region Properties

    /// <summary>
    /// Gets the selection management class for the item table.
    /// </summary>
    public TreeViewSelection ItemSelection { get; private set; }

    private bool _showSelection = false;
    public bool ShowSelection
    {
      get { return _showSelection; }
      set
      {
        // Exits early when the value is unchanged. Hiding the selection clears it, locks it
        // read-only and drops focus; showing it makes it editable again but does not restore the
        // earlier selection.
        if (!SetProperty(ref _showSelection, value, () => ShowSelection))
          return;
        if (!ShowSelection)
        {
          ItemSelection.ClearSelection();
          ItemSelection.ReadOnly = true;
          ItemSelection.HasFocus = false;
        }
        else
        {
          ItemSelection.ReadOnly = false;
          ItemSelection.HasFocus = false;
        }
      }
    }

    /// <summary>
    /// Gets or sets the title.
    /// </summary>
    /// <value>The title.</value>
    public String Title { get; set; }

    /// <summary>
    /// Gets or sets the source title.
    /// </summary>
    /// <value>The source title.</value>
    public String SourceTitle { get; set; }

    /// <summary>
    /// Gets or sets the tool tip that appears when the 'OK' button is hovered over.
    /// </summary>
    /// <value>The tool tip for the 'OK' button.</value>
    public String ToolTip { get; set; }
    #endregion

    private ArcGIS.Desktop.Framework.RelayCommand _importCommand;
    private bool? _dialogResult;

    public bool? DialogResult
    {
      get { return _dialogResult; }
      set
      {
        SetProperty(ref _dialogResult, value, () => DialogResult);
      }
    }

    public ICommand ImportCommand
    {
      get { return _importCommand; }
    }

    private bool CanExecuteDefaultButtonCommand()
    {
      // A null or empty CheckedRules disables import. For example, nothing checked gives false,
      // and one checked rule gives true.
      return (CheckedRules != null && CheckedRules.Count > 0);
    }

    private ObservableCollection<ReviewerRulesTreeViewItemViewModel> _ruleItems;
    public ObservableCollection<ReviewerRulesTreeViewItemViewModel> RuleItems
    {
      get { return _ruleItems; }
      set
      {
        SetProperty(ref _ruleItems, value, () => RuleItems);
      }
    }

    private bool _showNoRulesMessage;

    public bool ShowNoRulesMessage
    {
      get { return _showNoRulesMessage; }
      set
      {
        SetProperty(ref _showNoRulesMessage, value, () => ShowNoRulesMessage);
      }
    }

    private ReadOnlyCollection<ReviewerRulesTreeViewItemViewModel> _checkedRules;

    public ReadOnlyCollection<ReviewerRulesTreeViewItemViewModel> CheckedRules
    {
      get { return _checkedRules; }
      set
      {
        SetProperty(ref _checkedRules, value, () => CheckedRules);
      }
    }
  }
}
