using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Presentations;
using ArcGIS.Desktop.Internal.Core;
using CIMPresentationPage = ArcGIS.Core.CIM.CIMPresentationPage;

namespace ArcGIS.Desktop.Internal.Presentations
{
  /// <summary>
  /// An undoable change of a presentation made through the presentation service on the worker thread:
  /// Do, Redo and Undo all go through DoOrUndo (true to do, false to undo).
  /// </summary>
  internal abstract class PresentationOperation : ArcGIS.Desktop.Framework.Contracts.Operation
  {
    protected string _operationName;
    protected string _presentationURI;
    /// <summary>Set once the first Do has run; later Do calls are redos.</summary>
    protected bool _isInitialized = false;

    protected PresentationOperation(string operationName, string presentationURI)
    {
      _operationName = operationName;
      _presentationURI = presentationURI;
    }

    public override string Name => _operationName;

    protected abstract bool DoOrUndo(bool isDo);

    protected override bool Do()
    {
      return DoOrUndo(true);
    }

    protected override Task DoAsync()
    {
      return QueuedTask.Run(() => DoOrUndo(true));
    }

    protected override Task RedoAsync()
    {
      return QueuedTask.Run(() => DoOrUndo(true));
    }

    protected override Task UndoAsync()
    {
      return QueuedTask.Run(() => DoOrUndo(false));
    }
  }

  /// <summary>
  /// Replaces one page's definition (undo puts the old one back). The service tells the UI of the change on
  /// redo and undo, and on the first Do only when NotifyFirstDo is set (else the caller has updated the UI itself).
  /// </summary>
  internal class UpdatePresentationPageOperation : PresentationOperation
  {
    protected string _pageURI;
    protected CIMPresentationPage _oldPage;
    protected CIMPresentationPage _newPage;
    protected ServiceContracts.PresentationPageUpdateHints[] _hints;
    protected string _elementStorageXML;
    protected bool _setElementStorage;

    public bool NotifyFirstDo { get; set; } = false;

    internal UpdatePresentationPageOperation(string operationName, string presentationURI, string pageURI,
      CIMPresentationPage oldPage, CIMPresentationPage newPage, ServiceContracts.PresentationPageUpdateHints[] hints = null,
      string elementStorageXML = null, bool setElementStorage = false)
      : base(operationName, presentationURI)
    {
      _pageURI = pageURI;
      _oldPage = oldPage;
      _newPage = newPage;
      _hints = hints ?? new ServiceContracts.PresentationPageUpdateHints[0];
      _elementStorageXML = elementStorageXML;
      _setElementStorage = setElementStorage;
    }

    protected override bool DoOrUndo(bool isDo)
    {
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

      if (ArcGIS.Desktop.Core.Project.Current == null)
        return false;

      var presentationService = PresentationsModule.PresentationService;
      if (presentationService == null)
        return false;

      var pageDefinition = isDo ? _newPage : _oldPage;
      if (pageDefinition == null)
        return false;

      bool notifyUI = !isDo || _isInitialized || NotifyFirstDo;
      try
      {
        presentationService.UpdatePresentationPage(ArcGIS.Desktop.Core.Project.Current.GetID(), _presentationURI, _pageURI,
          XmlUtil.SerializeCartoXObject(pageDefinition), isDo ? _elementStorageXML : null, isDo && _setElementStorage,
          _hints.Select(hint => (int)hint).ToArray(), notifyUI);
        _isInitialized = true;
        return true;
      }
      catch (Exception)
      {
      }
      return false;
    }
  }
}
