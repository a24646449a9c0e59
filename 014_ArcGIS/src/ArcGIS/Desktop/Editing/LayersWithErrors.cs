/*
 * Builds a view model for one map layer that explains why it cannot be used for feature creation.
 * The constructor runs CheckForWarnings once. That method first flags an error for an unsupported,
 * disconnected or tiled layer; otherwise it combines the visibility, template and editability
 * checks into one ErrorWarningTypes value. SetWarningMessage maps that value to a resource string
 * in Message. Name gives the display label, prefixing the parent layer's name when the layer sits
 * inside another layer.
 */
using System;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Editing
{
  /// <summary>
  /// List the layers and why a layer is invalid.
  /// </summary>
  internal sealed class LayersWithErrors : ViewModelBase
  {
    private bool _hasWarning;
    private bool _hasError;
    private String _message;
    private readonly Layer _layer;

    private bool _disposed;

    /// <summary>
    /// Each compound member stands for one combination of the three warning checks, so a single
    /// resource message can describe every failure at once. eNotSupported is the error case and eOk
    /// means no warning.
    /// </summary>
    private enum ErrorWarningTypes
    {
      eMarkedNotEditable,
      eLayerNotVisible,
      eNoTemplatesExist,
      eMarkedNotEditableNotVisible,
      eMarkedNotEditableNoTemplatesExist,
      eMarkedNotVisibleNoTemplatesExist,
      eMarkedNotEditableNotVisibleNoTemplatesExist,
      eNotSupported,
      eOk,
    }

    /// <summary>
    /// Set the warning message.
    /// </summary>
    /// <param name="warningID"></param>
    private void SetWarningMessage(ErrorWarningTypes warningID)
    {
      switch (warningID)
      {
        case ErrorWarningTypes.eNotSupported:
          _message = CreateFeaturesRes.LayerTypeNotSupported;
          break;
        case ErrorWarningTypes.eLayerNotVisible:
          _message = CreateFeaturesRes.MarkedNotVisible;
          break;
        case ErrorWarningTypes.eMarkedNotEditable:
          _message = CreateFeaturesRes.MarkedNotEditable;
          break;
        case ErrorWarningTypes.eNoTemplatesExist:
          _message = CreateFeaturesRes.NoTemplates;
          break;
        case ErrorWarningTypes.eMarkedNotEditableNoTemplatesExist:
          _message = CreateFeaturesRes.MarkedNotEditableNoTemplates;
          break;
        case ErrorWarningTypes.eMarkedNotEditableNotVisible:
          _message = CreateFeaturesRes.MarkedNotEditableMarkedNotVisible;
          break;
        case ErrorWarningTypes.eMarkedNotVisibleNoTemplatesExist:
          _message = CreateFeaturesRes.MarkedNotVisibleNoTemplates;
          break;
        case ErrorWarningTypes.eMarkedNotEditableNotVisibleNoTemplatesExist:
          _message = CreateFeaturesRes.MarkedNotEditableMarkedNotVisibleNoTemplates;
          break;
        default:
          // Reached only for eOk, which CheckForWarnings never passes here because it returns
          // before this call.
          _message = "";
          break;
      }

      // _message is written directly rather than through the Message setter, so the change is
      // raised here by hand, even when the text is the same as before.
      NotifyPropertyChanged("Message");
    }

    /// <summary>
    /// Has a warning.
    /// </summary>
    public bool HasWarning
    {
      get { return _hasWarning; }
      set { SetProperty(ref _hasWarning, value, nameof(HasWarning)); }
    }

    /// <summary>
    /// Has an error.
    /// </summary>
    public bool HasError
    {
      get { return _hasError; }
      set { SetProperty(ref _hasError, value, nameof(HasError)); }
    }

    /// <summary>
    /// Error or warning message.
    /// </summary>
    public String Message
    {
      get { return _message; }
      set { SetProperty(ref _message, value, nameof(Message)); }
    }

    /// <summary>
    /// Map layer name.
    /// </summary>
    public string Name
    {
      get
      {
        if (_layer == null)
          return "";

        // Only the immediate parent is used. A parent that is not a Layer gives the plain layer
        // name.
        var parentLayer = _layer.Parent as Layer;
        if (parentLayer == null)
          return _layer.Name;

        var rootLayerName = parentLayer.Name;
        var childLayerName = _layer.Name;
        return String.Format(AttributesRes.LayerDisplayExprFormat, rootLayerName, childLayerName );
      }
    }

    public LayersWithErrors(Layer l)
    {
      _layer = l;
      _disposed = false;
      GC.SuppressFinalize(this);
      // Flags and message are computed once here, so they do not follow later changes to the
      // layer. Their change notifications fire before any binding can be attached.
      CheckForWarnings();
    }

    /// <summary>
    /// This finalizer only reports an instance that was never marked disposed. Nothing disposes an
    /// instance, so the constructor suppresses it.
    /// </summary>
    ~LayersWithErrors()
    {
      if (_disposed == false)
      {
        EditUtil.MessageError("Undisposed LayersWithErrorsViewModel");
        _disposed = true;
        GC.SuppressFinalize(this);
      }
    }

    /// <summary>
    /// Check the layer for errors or warnings.
    /// </summary>
    private void CheckForWarnings()
    {
      // || stops at the first true test, so ConnectionStatus and the tiled check are read only for
      // supported layer types. The error path leaves HasWarning false.
      if (EditUtil.IsLayerTypeSupported(_layer) == false 
          || _layer.ConnectionStatus != ConnectionStatus.Connected
          || EditUtil.IsTiledService(_layer))
      {
        HasError = true;
        SetWarningMessage(ErrorWarningTypes.eNotSupported);
        return;
      }
      else
      {
        // Checks run in the order visibility, templates, editability, and each step widens the
        // value already found. Example: a hidden layer with no templates that is not editable goes
        // from eLayerNotVisible to eMarkedNotVisibleNoTemplatesExist, then to
        // eMarkedNotEditableNotVisibleNoTemplatesExist.
        ErrorWarningTypes warningID = ErrorWarningTypes.eOk;
        //Not Visible?
        if (EditingModule.IsLayerVisible(_layer, false) == false)
          warningID = ErrorWarningTypes.eLayerNotVisible; //set a warning...

        //No templates
        if (EditingModule.TemplateManager.HasAnyTemplatesForMember(_layer) == false)
        {
          if (warningID == ErrorWarningTypes.eLayerNotVisible)
            warningID = ErrorWarningTypes.eMarkedNotVisibleNoTemplatesExist;
          else
            warningID = ErrorWarningTypes.eNoTemplatesExist;
        }

        //Not Editable?
        if (EditingModule.IsEditable(_layer) == false)
        {
          // All four possible earlier states are handled, so each combination of the three checks
          // maps to exactly one member.
          if (warningID == ErrorWarningTypes.eOk)
            warningID = ErrorWarningTypes.eMarkedNotEditable;
          else if (warningID == ErrorWarningTypes.eLayerNotVisible)
            warningID = ErrorWarningTypes.eMarkedNotEditableNotVisible;
          else if (warningID == ErrorWarningTypes.eNoTemplatesExist)
            warningID = ErrorWarningTypes.eMarkedNotEditableNoTemplatesExist;
          else if (warningID == ErrorWarningTypes.eMarkedNotVisibleNoTemplatesExist)
            warningID = ErrorWarningTypes.eMarkedNotEditableNotVisibleNoTemplatesExist;
        }

        if (warningID == ErrorWarningTypes.eOk)
        {
          // Message is not set on this path, so it keeps its null default.
          HasWarning = false;
          return;
        }

        SetWarningMessage(warningID);
        HasWarning = true;
      }
    }
  }
}
