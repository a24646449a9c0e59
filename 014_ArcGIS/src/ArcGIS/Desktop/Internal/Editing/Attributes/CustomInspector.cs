/*
 * Wraps an embeddable control, created from a DAML id, that stands in for the default attribute
 * inspector for a map member. Create builds the control and keeps it only when it also yields a
 * UserControl and implements ICustomAttributesPane; it then hooks PropertyChanged and opens the
 * control. Shutdown reverses this by unhooking, closing and disposing. Most properties forward to
 * ICustomInspector when the pane implements it, otherwise to the pane's own Inspector, and fall
 * back to false or a completed task. Applies decides whether the inspector suits a member and
 * editing mode.
 */
using System;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Mapping;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Editing.Attributes
{
  internal sealed class CustomInspector : ViewModelBase
  {
    private ICustomAttributesPane _customAttributes;
    private EmbeddableControl _embeddableControl = null;
    private string _id;
    private MapMember _mapMember;
    private UserControl _userControl = null;

    private CustomInspector()
    {
      _customAttributes = null;
      _userControl = null;
      _embeddableControl = null;
    }

    public Task Initialize()
    {
      if (_embeddableControl != null)
      {
        _embeddableControl.PropertyChanged += CustomInspector_PropertyChanged;
      }

      return Task.CompletedTask;
    }

    /// <summary>
    /// Unhooks first, then closes and disposes; the field is nulled, so a second call does nothing.
    /// </summary>
    public async Task Shutdown()
    {
      if (_embeddableControl != null)
      {
        _embeddableControl.PropertyChanged -= CustomInspector_PropertyChanged;
      }

      //Removes EmbeddableControl from Pane
      if (_embeddableControl != null)
        await _embeddableControl.CloseAsync();

      //Disposes of the embeddble control if not already disposed
      _embeddableControl?.Dispose();
      _embeddableControl = null;
    }

    public static async Task<CustomInspector> Create(string damlID, MapMember mapMember)
    {
      var i = new CustomInspector();
      var (embeddableControl, userControl) = EmbeddableControl.Create(damlID);
      i._embeddableControl = embeddableControl;
      i._id = damlID;
      i._mapMember = mapMember;
      i._userControl = userControl;
      i._customAttributes = (embeddableControl as ICustomAttributesPane);

      // When any piece is missing, the created control is disposed and null is returned, so
      // callers must check the result.
      if (i._embeddableControl == null || i._userControl == null || i._customAttributes == null)
      {
        embeddableControl?.Dispose();
        return null;
      }

      await i.Initialize();

      //EmbeddableControl won't be opened in create because not all controls need to display their UI at all times
      //Inspector, etc is an example of that
      await i._embeddableControl.OpenAsync();

      return i;
    }

    /// <summary>
    /// Prefers ICustomInspector's own flag, then the pane's Inspector, then false; IsValid, Apply
    /// and Cancel follow the same order.
    /// </summary>
    public bool IsDirty => (_customAttributes as ICustomInspector)?.IsDirty ?? _customAttributes?.Inspector?.IsDirty ?? false;

    public bool IsValid => (_customAttributes as ICustomInspector)?.IsValid ?? _customAttributes?.Inspector?.HasValidEdits ?? false;

    public bool ShowApplyCancel => _customAttributes is ICustomInspector ? true : false;

    public bool SupportsTemplates => (_customAttributes as ICustomInspector)?.SupportsTemplates ?? false;

    public bool SupportsMerge => (_customAttributes as ICustomInspector)?.SupportsMerge ?? false;

    public Task Apply()
    {
      return (_customAttributes as ICustomInspector)?.ApplyAsync() ?? _customAttributes?.Inspector?.ApplyAsync() ?? Task.CompletedTask;
    }

    public Task Cancel()
    {
      return (_customAttributes as ICustomInspector)?.CancelAsync() ?? _customAttributes?.Inspector?.CancelAsync() ?? Task.CompletedTask;
    }

    /// <summary>
    /// Re-raises only IsDirty and IsValid changes from the control, under this object's own
    /// property names.
    /// </summary>
    private void CustomInspector_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      if (e.PropertyName == nameof(IsDirty))
      {
        NotifyPropertyChanged(nameof(IsDirty));
      }

      if (e.PropertyName == nameof(IsValid))
      {
        NotifyPropertyChanged(nameof(IsValid));
      }
    }

    public async Task LoadFromFeatures()
    {
      if (_customAttributes is ICustomInspector cip)
      {
        await cip.LoadFromFeaturesAsync();
      }
    }

    public async Task LoadFromTemplates(bool isPromptInspector)
    {
      // Template and merge loads run only when the pane is an ICustomInspector that supports them;
      // otherwise they complete without doing anything.
      if (_customAttributes is ICustomInspector cip && cip.SupportsTemplates)
      {
        await cip.LoadFromTemplateAsync(isPromptInspector);
      }
    }

    public async Task LoadFromMerge(bool isMergingIntoNewFeature)
    {
      if (_customAttributes is ICustomInspector cip && cip.SupportsMerge)
      {
        await cip.LoadFromMergeAsync(isMergingIntoNewFeature);
      }
    }

    /// <summary>
    /// Each requested mode must be supported before the pane is asked. With isTemplate true and
    /// SupportsTemplates false, the result is false whatever the pane says; a missing pane also
    /// gives false.
    /// </summary>
    public bool Applies(MapMember mapMember, bool isTemplate, bool isPrompt, bool isMerge)
    {
      if (isTemplate && !SupportsTemplates)
      {
        return false;
      }

      if (isPrompt && !SupportsPrompts)
      {
        return false;
      }

      if (isMerge && !SupportsMerge)
      {
        return false;
      }

      return _customAttributes?.Applies(mapMember) ?? false;
    }

    /// <summary>
    /// When the pane gives no title, a plain pane shows the Custom resource and an ICustomInspector
    /// shows the Attributes resource.
    /// </summary>
    public string Title => _customAttributes?.Title ?? (IsCustomInspector == false ? ArcGIS.Desktop.Editing.AttributesRes.Custom : ArcGIS.Desktop.Editing.AttributesRes.Attributes);

    public bool IsDefault => _customAttributes?.IsDefault ?? false;

    public bool SupportMultiples => _customAttributes?.SupportMultiples ?? false;

    public bool SupportsPrompts => (_customAttributes as ICustomInspector)?.SupportsPromptAttributes ?? false;

    public ArcGIS.Desktop.Editing.Attributes.Inspector Inspector
    {
      get { return _customAttributes?.Inspector; }
      // Setting is ignored when there is no pane.
      set
      {
        if (_customAttributes != null)
          _customAttributes.Inspector = value;
      }
    }

    public string ID => _id;

    public MapMember MapMember => _mapMember;

    public UserControl UserControl => _userControl;

    public bool IsCustomInspector => _customAttributes is ICustomInspector ? true : false;
  }
}
