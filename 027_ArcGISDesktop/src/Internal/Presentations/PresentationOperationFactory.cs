using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Presentations;
using CIMPresentationPage = ArcGIS.Core.CIM.CIMPresentationPage;

namespace ArcGIS.Desktop.Internal.Presentations
{
  /// <summary>
  /// Makes the undoable page operations of a presentation as one step each (a composite, so that the
  /// callers can join more operations to them).
  /// </summary>
  internal static partial class PresentationOperationFactory
  {
    /// <summary>
    /// Inserts the pages at the index given (past the end: appended). Once the first Do has inserted them,
    /// onPagesInserted is told the new pages' URIs.
    /// </summary>
    internal static CompositeOperation CreateInsertPagesOperation(int projectID, Presentation presentation, string operationName,
      CIMPresentationPage[] pageDefinitions, int insertIndex, Action<Presentation, string[]> onPagesInserted = null)
    {
      var insert = new InsertPagesWithCallbackOperation(operationName, presentation, pageDefinitions, insertIndex, onPagesInserted);
      return new CompositeOperation(new Operation[] { insert }, operationName);
    }

    /// <summary>Takes the pages out of the presentation (undo puts them back in their places).</summary>
    internal static CompositeOperation CreateRemovePagesOperation(string presentationURI, ArcGIS.Desktop.Mapping.Map pageGraphicsMap,
      string operationName, IEnumerable<PresentationPage> pages)
    {
      var remove = new RemovePresentationPagesOperation(operationName, presentationURI, pages.Select(page => page.URI).ToArray());
      return new CompositeOperation(new Operation[] { remove }, operationName);
    }

    private class InsertPagesWithCallbackOperation : InsertPresentationPagesOperation
    {
      private readonly Presentation _presentation;
      private readonly Action<Presentation, string[]> _onPagesInserted;

      internal InsertPagesWithCallbackOperation(string operationName, Presentation presentation, CIMPresentationPage[] pageDefinitions,
        int insertIndex, Action<Presentation, string[]> onPagesInserted)
        : base(operationName, presentation.URI, pageDefinitions, insertIndex, presentation.PageGraphicsMap?.URI ?? string.Empty)
      {
        _presentation = presentation;
        _onPagesInserted = onPagesInserted;
      }

      protected override bool DoOrUndo(bool isDo)
      {
        bool firstDo = isDo && !_isInitialized;
        bool done = base.DoOrUndo(isDo);
        if (done && firstDo && _onPagesInserted != null)
          _onPagesInserted(_presentation, (_newPageURIs ?? new string[0]).Except(_oldPageURIs ?? new string[0]).ToArray());
        return done;
      }
    }
  }

  /// <summary>Renames a presentation (undo gives the old name back).</summary>
  internal class RenamePresentationOperation : PresentationOperation
  {
    private readonly string _oldName, _newName;

    internal RenamePresentationOperation(string operationName, string presentationURI, string oldName, string newName)
      : base(operationName, presentationURI)
    {
      _oldName = oldName;
      _newName = newName;
    }

    protected override bool DoOrUndo(bool isDo)
    {
      return PresentationServiceCall.Run(service =>
        service.RenamePresentation(ArcGIS.Desktop.Core.Project.Current.GetID(), _presentationURI, isDo ? _newName : _oldName, true));
    }
  }

  /// <summary>Writes a presentation's whole definition (undo writes the old one back).</summary>
  internal class SetDefinitionOperation : PresentationOperation
  {
    private readonly string _graphicsMapURI, _oldXml, _newXml;

    internal SetDefinitionOperation(string operationName, string presentationURI, string graphicsMapURI, string oldXml, string newXml)
      : base(operationName, presentationURI)
    {
      _graphicsMapURI = graphicsMapURI;
      _oldXml = oldXml;
      _newXml = newXml;
    }

    protected override bool DoOrUndo(bool isDo)
    {
      return PresentationServiceCall.Run(service =>
        service.SetDefinition(ArcGIS.Desktop.Core.Project.Current.GetID(), _presentationURI, _graphicsMapURI, isDo ? _newXml : _oldXml));
    }
  }

  /// <summary>
  /// Changes a presentation's page settings and aspect ratio, both given as CIM XML (undo sets the old
  /// ones back); the short side kept is the page's short edge, NaN to take it from the page settings.
  /// </summary>
  internal class ChangePageSettingsOperation : PresentationOperation
  {
    private readonly string _graphicsMapURI, _oldPageXml, _newPageXml, _oldAspectRatioXml, _newAspectRatioXml;
    private readonly double _shortSide;

    internal ChangePageSettingsOperation(string operationName, string presentationURI, string graphicsMapURI, string oldPageXml,
      string newPageXml, string oldAspectRatioXml, string newAspectRatioXml, double shortSide)
      : base(operationName, presentationURI)
    {
      _graphicsMapURI = graphicsMapURI;
      _oldPageXml = oldPageXml;
      _newPageXml = newPageXml;
      _oldAspectRatioXml = oldAspectRatioXml;
      _newAspectRatioXml = newAspectRatioXml;
      _shortSide = shortSide;
    }

    protected override bool DoOrUndo(bool isDo)
    {
      return PresentationServiceCall.Run(service =>
        service.ChangePageSettings(ArcGIS.Desktop.Core.Project.Current.GetID(), _presentationURI, _graphicsMapURI,
          isDo ? _newPageXml : _oldPageXml, isDo ? _newAspectRatioXml : _oldAspectRatioXml, _shortSide));
    }
  }

  /// <summary>Changes a presentation's aspect ratio keeping its page's short side (undo sets the old ratio back).</summary>
  internal class ChangeAspectRatioOperation : PresentationOperation
  {
    private readonly string _graphicsMapURI;
    private readonly AspectRatio _oldRatio, _newRatio;
    private readonly double _shortSide;

    internal ChangeAspectRatioOperation(string operationName, string presentationURI, string graphicsMapURI, AspectRatio oldRatio,
      AspectRatio newRatio, double shortSide)
      : base(operationName, presentationURI)
    {
      _graphicsMapURI = graphicsMapURI;
      _oldRatio = oldRatio;
      _newRatio = newRatio;
      _shortSide = shortSide;
    }

    protected override bool DoOrUndo(bool isDo)
    {
      var ratio = isDo ? _newRatio : _oldRatio;
      if (ratio == null)
        return false;
      return PresentationServiceCall.Run(service =>
        service.ChangePageSettings(ArcGIS.Desktop.Core.Project.Current.GetID(), _presentationURI, _graphicsMapURI, null,
          ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(ratio.ToCIMAspectRatio()), _shortSide));
    }
  }

  /// <summary>Sets a presentation's color model and profiles (undo sets the old ones back).</summary>
  internal class UpdateColorManagementOperation : PresentationOperation
  {
    private readonly ColorModel _newModel, _oldModel;
    private readonly string _newRgb, _newCmyk, _oldRgb, _oldCmyk;

    internal UpdateColorManagementOperation(string operationName, string presentationURI, ColorModel newModel, string newRgbProfile,
      string newCmykProfile, ColorModel oldModel, string oldRgbProfile, string oldCmykProfile)
      : base(operationName, presentationURI)
    {
      _newModel = newModel;
      _newRgb = newRgbProfile;
      _newCmyk = newCmykProfile;
      _oldModel = oldModel;
      _oldRgb = oldRgbProfile;
      _oldCmyk = oldCmykProfile;
    }

    protected override bool DoOrUndo(bool isDo)
    {
      return PresentationServiceCall.Run(service =>
        service.UpdateColorManagement(ArcGIS.Desktop.Core.Project.Current.GetID(), _presentationURI, isDo ? _newModel : _oldModel,
          isDo ? _newRgb : _oldRgb, isDo ? _newCmyk : _oldCmyk));
    }
  }

  /// <summary>Replaces several pages' definitions at once with the hints given (undo puts the old ones back).</summary>
  internal class UpdatePresentationPagesOperation : PresentationOperation
  {
    private readonly string[] _pageURIs;
    private readonly CIMPresentationPage[] _oldPages, _newPages;
    private readonly ServiceContracts.PresentationPageUpdateHints[] _hints;

    internal UpdatePresentationPagesOperation(string operationName, string presentationURI, string[] pageURIs,
      CIMPresentationPage[] oldPages, CIMPresentationPage[] newPages, ServiceContracts.PresentationPageUpdateHints[] hints)
      : base(operationName, presentationURI)
    {
      _pageURIs = pageURIs;
      _oldPages = oldPages;
      _newPages = newPages;
      _hints = hints ?? new ServiceContracts.PresentationPageUpdateHints[0];
    }

    protected override bool DoOrUndo(bool isDo)
    {
      var pages = isDo ? _newPages : _oldPages;
      return PresentationServiceCall.Run(service =>
        service.UpdatePresentationPages(ArcGIS.Desktop.Core.Project.Current.GetID(), _presentationURI, _pageURIs,
          pages.Select(page => ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(page)).ToArray(),
          _hints.Select(hint => (int)hint).ToArray(), true));
    }
  }

  /// <summary>Puts the presentation's pages in the new order (undo puts back the order they had).</summary>
  internal class ReorderPresentationPageOperation : PresentationOperation
  {
    private readonly string[] _newOrder, _oldOrder;

    internal ReorderPresentationPageOperation(string operationName, string presentationURI, string[] newOrder, string[] oldOrder)
      : base(operationName, presentationURI)
    {
      _newOrder = newOrder;
      _oldOrder = oldOrder;
    }

    protected override bool DoOrUndo(bool isDo)
    {
      return PresentationServiceCall.Run(service =>
        service.SetPresentationPageURIs(ArcGIS.Desktop.Core.Project.Current.GetID(), _presentationURI, isDo ? _newOrder : _oldOrder, true));
    }
  }

  /// <summary>Runs a presentation service call on the worker thread for an open project; false when it could not run or failed.</summary>
  internal static class PresentationServiceCall
  {
    internal static bool Run(Action<ServiceContracts.IPresentationService> call)
    {
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      var service = PresentationsModule.PresentationService;
      if (ArcGIS.Desktop.Core.Project.Current == null || service == null)
        return false;
      try
      {
        call(service);
        return true;
      }
      catch (Exception)
      {
        return false;
      }
    }
  }
}
