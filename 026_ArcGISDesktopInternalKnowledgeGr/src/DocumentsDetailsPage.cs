/*
 * Holds a document sort choice, a dialog view model that collects a document path, and two
 * context-menu buttons for opening and deleting documents. Each button looks up the documents
 * details page and the selected aggregated result instance from the context menu's data context.
 * On click it passes that instance to the page's open or delete command. Its enabled state comes
 * from the page's matching can-do check.
 */
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.KnowledgeGraph;
using ArcGIS.Desktop.Mapping;
using Microsoft.Win32;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  internal class DocumentSortInformation
  {
    public DocumentSortProperty SortProperty { get; internal set; }
    public ListSortDirection SortDirection { get; internal set; }
  }

  internal class AddDocumentFromPathViewModel : ViewModelBase
  {
    string _documentPath = string.Empty;
    private ICommand _addDocumentCommand;
    public ICommand AddDocumentCommand
    {
      get
      {
        if (_addDocumentCommand == null)
        {
          // Created on first access and cached, so every binding gets the same command instance.
          _addDocumentCommand = new RelayCommand(DoAddDocumentCommand, CanDoAddDocumentCommand, true, true);
        }
        return _addDocumentCommand;
      }
    }

    /// <summary>
    /// Always returns true, so the command stays enabled even while DocumentPath is empty.
    /// </summary>
    internal bool CanDoAddDocumentCommand()
    {
      return true;
    }

    internal void DoAddDocumentCommand()
    {
      // Only sets DialogResult, which raises a change notification; DocumentPath is not checked
      // here.
      DialogResult = true;
    }

    public string DocumentPath
    {
      get => _documentPath;
      set => SetProperty(ref _documentPath, value, nameof(DocumentPath));
    }

    private bool? _dialogResult;
    public bool? DialogResult
    {
      get => _dialogResult;
      set => SetProperty(ref _dialogResult, value, () => DialogResult);
    }
  }

  internal class OpenDocument_ContextMenu : ArcGIS.Desktop.Framework.Contracts.Button
  {
    protected override void OnClick()
    {
      KnowledgeGraphModule.GetDocumentsDetailsPageAndARI(FrameworkApplication.ContextMenuDataContextViewModel, out DocumentsDetailsPage dp, out AggregatedResultInstance ari);
      // Both lookups must succeed; if either is null the click does nothing.
      if (dp != null && ari != null)
        dp.OpenDocumentCommand.Execute(ari);
    }

    protected override void OnUpdate()
    {
      KnowledgeGraphModule.GetDocumentsDetailsPageAndARI(FrameworkApplication.ContextMenuDataContextViewModel, out DocumentsDetailsPage dp, out AggregatedResultInstance ari);
      // Depends only on the page, not on the instance, so the button can be enabled while a click
      // still does nothing.
      Enabled = dp?.CanDoOpenDocumentCommand() ?? false;
    }
  }

  internal class DeleteDocument_ContextMenu : ArcGIS.Desktop.Framework.Contracts.Button
  {
    protected override void OnClick()
    {
      KnowledgeGraphModule.GetDocumentsDetailsPageAndARI(FrameworkApplication.ContextMenuDataContextViewModel, out DocumentsDetailsPage dp, out AggregatedResultInstance ari);
      if (dp != null && ari != null)
        dp.DeleteDocumentCommand.Execute(ari);
    }

    protected override void OnUpdate()
    {
      KnowledgeGraphModule.GetDocumentsDetailsPageAndARI(FrameworkApplication.ContextMenuDataContextViewModel, out DocumentsDetailsPage dp, out AggregatedResultInstance ari);
      // Same rule as the open button: no page means disabled.
      Enabled = dp?.CanDoDeleteDocumentCommand() ?? false;
    }
  }
}
