/*
 * Provides a saved-query-definition node in the knowledge graph table of contents, with inline
 * renaming. Starting a rename copies DisplayName into TempDisplayName and turns on edit mode.
 * Completing it leaves edit mode and runs RenameCommand, which passes TempDisplayName to Rename on
 * a QueuedTask. Rename asks KnowledgeGraphModule to rename the stored query. On success it updates
 * DisplayName, publishes a Renamed event carrying the old and new names, and marks the project
 * dirty. Cancelling only leaves edit mode.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public class KnowledgeGraphTreeQueryDefinitionViewModel : KnowledgeGraphTreeTypeViewModel, ITocRenameHelper
  {
    #region Constructor
    public KnowledgeGraphTreeQueryDefinitionViewModel(TOCControlViewModel tocVM, ITreeViewRootNode root, KnowledgeGraphTreeNodeViewModel parent, bool lazyLoadChildren = true) : base(tocVM, root, parent, lazyLoadChildren)
    {
      this.Dataset = KnowledgeGraphItemType.QueryDefinition;
      this.IsExpanded = false;
      this.IsVisible = !this.ParentTocVM.TocBlocked;
      this.Count = 0;
      // Starts out in the counting state with a count of zero.
      this.IsCounting = true;
      this.InDataModel = true;
      this.TypeImageSource = Utilities.GetImage("KnowledgeGraphOpenCypher16");
    }
    #endregion
    internal override void UpdateVisibilityAndIsBlocked()
    {
      this.IsVisible = !this.ParentTocVM.TocBlocked;
      this.IsBroken = this.ParentTocVM.TocBlocked;
    }
    internal override void TocVM_TocChanged(object sender, System.EventArgs e)
    {
      this.UpdateVisibilityAndIsBlocked();
    }
    protected override ContextMenu GetContextMenu()
    {
      return FrameworkApplication.CreateContextMenu(KnowledgeGraphConstants.KnowledgeGraphQueryDefinitionItemIvTocItemMenuID);
    }
    internal override void DoStartRenameCommand()
    {
      this.TempDisplayName = this.DisplayName;
      this.IsEditingName = true;
    }
    internal override bool CanDoStartRenameCommand()
    {
      // True only when exactly one item is selected in the table of contents and it is this node;
      // any null along the chain gives false.
      return ParentTocVM?.KnowledgeGraphViewVM?.SelectedItemInTOC?.Count == 1 && base.IsSelected;
    }
    public override bool CanRename => ParentTocVM?.KnowledgeGraphViewVM?.SelectedItemInTOC?.Count == 1 && base.IsSelected;
    internal override bool CanDoCancelRenameCommand()
    {
      return true;
    }
    internal override void DoCancelRenameCommand()
    {
      this.IsEditingName = false;
    }
    internal override bool CanDoCompleteRenameCommand()
    {
      return true;
    }
    internal override void DoCompleteRenameCommand()
    {
      this.IsEditingName = false;
      // Edit mode is cleared first; the rename then reads TempDisplayName, which this method
      // leaves untouched.
      this.RenameCommand.Execute(this);
    }
    #region ITocRenameHelper
    private bool _isEditingName = false;
    private string _tempDisplayName;
    public override bool IsEditingName
    {
      get
      {
        return this._isEditingName;
      }
      set
      {
        this.SetProperty<bool>(ref this._isEditingName, value, "IsEditingName");
      }
    }
    public override string TempDisplayName
    {
      get
      {
        return this._tempDisplayName;
      }
      set
      {
        this.SetProperty<string>(ref this._tempDisplayName, value, "TempDisplayName");
      }
    }
    private ICommand _renameCommand;
    public ICommand RenameCommand
    {
      get
      {
        // Created once on first access, and it can always execute.
        if (this._renameCommand == null)
          this._renameCommand = new RelayCommand(async () =>
          {
            await DoRenameCommand();
          }, () =>
          {
            return true;
          });
        return this._renameCommand;
      }
    }
    private async Task DoRenameCommand()
    {
      try
      {
        // Rename runs on a QueuedTask; any exception from it is written to the trace log instead
        // of reaching the caller.
        await QueuedTask.Run(() =>
        {
          this.Rename(this.TempDisplayName);
        });
      }
      catch (Exception ex)
      {
        Trace.TraceError("DoRenameCommand - " + ex.Message);
      }
    }
    #endregion
    #region Rename
    public void Rename(string newName)
    {
      var currentProject = Project.Current;
      if (currentProject != null)
      {
        // Index 0 holds the old name and index 1 the new name, in the order the change event
        // receives them.
        var names = new CIMKnowledgeGraphQueryDefinition[]
        {
          new CIMKnowledgeGraphQueryDefinition { Name = this.Name },
          new CIMKnowledgeGraphQueryDefinition { Name = newName },
        };
        var oldName = this.Name;
        var success = true;
        QueuedTask.Run(() =>
        {
          // success stays true unless RenameQuery sets it; Wait blocks until the result is known.
          success = KnowledgeGraphModule.RenameQuery(currentProject.ID, newName, oldName, ParentTocVM.KnowledgeGraphViewVM.InvestigationCimPath);
        }).Wait();
        if (success)
        {
          // Only DisplayName changes here; Name keeps its old value in this method.
          this.DisplayName = TempDisplayName;
          var queryChangedEventArgs = new QueryDefinitionChangedEventArgs(
            ParentTocVM.KnowledgeGraphViewVM.InvestigationCimPath,
            CRUDOperation.Renamed,
            names);
          QueryDefinitionChangedEvent.Publish(queryChangedEventArgs);
          // Marks the project dirty so the renamed query is saved with it.
          Project.Current?.SetDirty(true);
        }
      }
    }
    #endregion
    public CIMKnowledgeGraphQueryDefinition QueryDef { get; internal set; }
  }
}
