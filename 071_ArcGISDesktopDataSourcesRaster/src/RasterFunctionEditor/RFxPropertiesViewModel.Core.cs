using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Controls;
using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterProcessing;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Mapping;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
  /// <summary>
  /// The raster function properties editor's core: the edited function (its container, definition
  /// and edit session), the host side of its argument editors (values, inputs, current values,
  /// change notification), the general info's and output layer choices' changes, and the commit.
  /// </summary>
  internal partial class RFxPropertiesViewModel
  {
    private const string c_DynamicImageLayer = "DynamicImageLayer";
    private const string c_WebTiledImageLayer = "WebTiledImageLayer";
    private const string c_WebImageLayer = "WebImageLayer";

    /// <summary>The output layer type chosen last, offered first the next time.</summary>
    private static string s_PrevOutputLayerType = c_DynamicImageLayer;

    private RFxEditorProxy _editor;
    private RFxContainerProxy _container;
    private RFxDefinition _definition;
    private RasterFunctionItemViewModel _fxItemVM;
    private bool? _isAGOL;
    private bool _showOutputLayerTypeOptions;
    private bool _allowCreditsChk;
    private rstPixelType _rfxOutputPixelType;
    private readonly RFxEnumerationResources _rasterResources = new RFxEnumerationResources();
    private readonly RFxPropsEditorExtension _rftPropsEditorXtn = new RFxPropsEditorExtension();
    private readonly Dictionary<string, object> _currentValues = new Dictionary<string, object>();
    private bool _isBusy;
    private bool _isDirty;

    /// <summary>The function in <paramref name="container"/>, edited in the <paramref name="editor"/>'s session.</summary>
    public RFxPropertiesViewModel(RFxEditorProxy editor, RFxContainerProxy container, bool isDialogMode, bool isTemplateEditMode)
    {
      IsDialogMode = isDialogMode;
      IsTemplateEditMode = isTemplateEditMode;
      Init(editor, container, false);
    }

    /// <summary>The properties of the gallery's <paramref name="fxItemVM"/>; its function is opened when the contents are first asked for.</summary>
    internal RFxPropertiesViewModel(RasterFunctionItemViewModel fxItemVM)
    {
      _fxItemVM = fxItemVM;
    }

    /// <summary>Takes the function to edit; with <paramref name="createSnapshot"/> its state becomes the first undo step.</summary>
    private void Init(RFxEditorProxy editor, RFxContainerProxy container, bool createSnapshot)
    {
      _editor = editor;
      _container = container;
      _definition = container?.Definition;
      _currentValues.Clear();
      dynamic sections = new ObservableDynamicObject();
      if (CanShowVariablesManager && _definition.HasEditableArguments())
      {
        var argNames = _definition.GetEditableArgumentNames().ToArray();
        var publicArgs = _container.GetTemplateArgumentNamesList();
        var variables = _container.GetVariablesList(argNames);
        var vms = new ObservableCollection<object>();
        for (int i = 0; i < variables.Count; i++)
        {
          dynamic vm = new ObservableDynamicObject();
          vm.Name = variables[i]?.Name;
          vm.Argument = argNames[i];
          vm.CanBePublic = variables[i] != null;
          vm.IsPublic = publicArgs.Contains(argNames[i]);
          vms.Add(vm);
        }
        sections.RFxVariables = variables;
        sections.RFxVariableVMs = vms;
      }
      Sections = sections;
      if (createSnapshot)
        _container?.CreateSnapshot();
    }

    #region Properties

    public bool IsDialogMode { get; }

    public bool IsTemplateEditMode { get; }

    /// <summary>The batch editor's form: it lists the properties and arguments to update.</summary>
    internal bool IsBatchEditorMode { get; set; }

    /// <summary>The editor's sections beyond the arguments: the template's variables, the batch editor's lists.</summary>
    internal dynamic Sections { get; private set; }

    /// <summary>Template parameters are edited with the template.</summary>
    internal bool CanShowVariablesManager => IsTemplateEditMode;

    /// <summary>Only a function with multidimensional rules shows them.</summary>
    internal bool CanShowMdimRules => _container != null && _container.GetMultidimensionalRules(out _, out _);

    internal bool CanShowOutputLayerTypeOptions => _showOutputLayerTypeOptions;

    /// <summary>The edited function is a remote job's item of the raster function history (it has the job's portal info).</summary>
    internal bool IsRemoteRFxHistoryItem => _fxItemVM?.RasterFunction?.PortalInfo != null;

    public bool IsBusy
    {
      get => _isBusy;
      private set => SetProperty(ref _isBusy, value, () => IsBusy);
    }

    public bool IsDirty
    {
      get => _isDirty;
      private set => SetProperty(ref _isDirty, value, () => IsDirty);
    }

    #endregion

    #region Commit

    /// <summary>
    /// Writes the argument editors' changed values and the template's variables to the function;
    /// with <paramref name="createSnapshot"/> the result becomes an undo step.
    /// </summary>
    internal async Task CommitAsync(bool createSnapshot)
    {
      foreach (var editor in _rftPropsEditorXtn.ArgumentValueEditors)
        await editor.CommitAsync();
      await QueuedTask.Run(() =>
      {
        CommitVariableEdits();
        if (createSnapshot)
          _container.CreateSnapshot();
      });
      SetDirty(false);
    }

    #endregion

    #region Change handlers

    /// <summary>The general info's name, description, output pixel type and multidimensional rules go to the function.</summary>
    private void OnRFxGeneralInfoChanged(object sender, PropertyChangedEventArgs e)
    {
      dynamic info = sender;
      switch (e.PropertyName)
      {
        case "Name":
          string name = info.Name;
          QueuedTask.Run(() => _container.SetFunctionName(name));
          break;
        case "Description":
          string description = info.Description;
          QueuedTask.Run(() => _container.SetFunctionDescription(description));
          break;
        case "OutputPixelType":
          rstPixelType pixelType = info.OutputPixelType;
          if (pixelType == _rfxOutputPixelType)
            return;
          _rfxOutputPixelType = pixelType;
          QueuedTask.Run(() => _container.SetFunctionOutputPixelType(pixelType));
          break;
        case "MdimMatchVariables":
        case "MdimUnionDimensions":
          bool matchVars = info.MdimMatchVariables, unionDims = info.MdimUnionDimensions;
          QueuedTask.Run(() => _container.SetMultidimensionalRules(matchVars, unionDims));
          break;
        default:
          return;
      }
      SetDirty(true);
    }

    /// <summary>The chosen output layer type is remembered for the next function.</summary>
    private void OnOutputLayerTypeChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName != "SelectedLayerType")
        return;
      dynamic selected = ((dynamic)sender).SelectedLayerType;
      if (selected != null)
        s_PrevOutputLayerType = (string)selected.Choice;
    }

    #endregion

    #region Helpers

    /// <summary>A value of the remote history item's portal info; empty when it has none.</summary>
    private string GetPortalInfoPropertyValue(string name)
    {
      var portalInfo = _fxItemVM?.RasterFunction?.PortalInfo;
      if (portalInfo == null)
        return string.Empty;
      using (var props = portalInfo.MakeObservable(ONPSWSyncMode.Implicit))
        return props[name]?.ToString() ?? string.Empty;
    }

    /// <summary>The chosen portal folder becomes the output item's folder; the item keeps its name.</summary>
    private void OpenWebFolderBrowseDialog(dynamic outputWebItemInfo)
    {
      var folder = RFxEditorUtils.ShowContentBrowser("esri_browseDialogFilters_webFolder", RasterResources.Browse, false)?.FirstOrDefault();
      if (folder == null)
        return;
      RasterAnalysisJob.GetWebFolderAndItemName(outputWebItemInfo, out string _, out string itemName);
      outputWebItemInfo.URI = folder.Name + "/" + itemName;
    }

    /// <summary>Starts the editor's initialization (one or several arguments) and adds its task to <paramref name="tasks"/>.</summary>
    private void EnableEditorInitTasks(object argumentEditorInfo, List<Task> tasks)
    {
      dynamic info = argumentEditorInfo;
      var editor = (IRFxArgumentValueEditor)info.Editor;
      if (editor == null)
        return;
      if ((bool)info.IsCustom)
      {
        RFxArgumentEditorInfo editorInfo = info.EditorInfo;
        List<RFxArgumentInfo> argInfos = info.ArgumentInfos;
        if (editor is IRFxMultiValueEditor multiEditor)
          tasks.Add(multiEditor.InitializeAsync(this, editorInfo, argInfos));
        else if (editor is IRFxUniValueEditor uniEditor)
          tasks.Add(uniEditor.InitializeAsync(this, editorInfo, argInfos[0]));
      }
      else if (editor is IRFxUniValueEditor uniEditor)
        tasks.Add(uniEditor.InitializeAsync(this, (RFxArgumentInfo)info.ArgumentInfo));
    }

    private static int GetEditorPriority(IRFxArgumentValueEditor editor) => editor?.Order ?? 0;

    private static ItemCategory GetEditorCategory(IRFxArgumentValueEditor editor) => editor?.Category ?? ItemCategory.GENERAL;

    #endregion

    #region IRFxArgumentsEditor

    public event RFxArgumentValueChangedEventHandler ArgumentValueChanged;

    public rstPixelType GetFunctionOutputPixelType() => _container.GetFunctionOutputPixelType();

    public void SetFunctionOutputPixelType(rstPixelType pixelType)
    {
      _container.SetFunctionOutputPixelType(pixelType);
      SetDirty(true);
    }

    public object GetArgumentValue(string name) => _container.GetArgumentValue(name);

    public Task<object> GetArgumentValueAsync(string name) => QueuedTask.Run(() => GetArgumentValue(name));

    public void SetArgumentValue(string name, object value)
    {
      _container.SetArgumentValue(name, value);
      SetDirty(true);
    }

    public Task SetArgumentValueAsync(string name, object value) => QueuedTask.Run(() => SetArgumentValue(name, value));

    public void ClearArgumentValue(string name)
    {
      _container.ClearArgumentValue(name);
      SetDirty(true);
    }

    public Task ClearArgumentValueAsync(string name) => QueuedTask.Run(() => ClearArgumentValue(name));

    public void RemoveArgumentValue(string name)
    {
      _container.RemoveArgumentValue(name);
      SetDirty(true);
    }

    public Task RemoveArgumentValueAsync(string name) => QueuedTask.Run(() => RemoveArgumentValue(name));

    public void RemoveArgument(string name)
    {
      _container.RemoveArgument(name);
      SetDirty(true);
    }

    public Task RemoveArgumentAsync(string name) => QueuedTask.Run(() => RemoveArgument(name));

    public void SetBusy(bool busy) => IsBusy = busy;

    public void SetDirty(bool dirty) => IsDirty = dirty;

    /// <summary>An editor's new value is the argument's current value; the other editors hear of it.</summary>
    public void OnArgumentValueChanged(string name, object value)
    {
      SetCurrentValue(name, value);
      ArgumentValueChanged?.Invoke(this, new RFxArgumentValueChangedEventArgs(name, value));
    }

    public IRasterFunctionInputGeometry OpenGeometryInput(ItemInfoValue itemInfo, bool isCollection) => _editor.OpenGeometryInput(itemInfo, isCollection);

    public Task<IRasterFunctionInputGeometry> OpenGeometryInputAsync(ItemInfoValue itemInfo, bool isCollection) =>
      QueuedTask.Run(() => OpenGeometryInput(itemInfo, isCollection));

    public IRasterFunctionInputGeometry GetGeometryFromLayer(Layer layer, bool isCollection) => _editor.GetGeometryFromLayer(layer, isCollection);

    public Task<IRasterFunctionInputGeometry> GetGeometryFromLayerAsync(Layer layer, bool isCollection) =>
      QueuedTask.Run(() => GetGeometryFromLayer(layer, isCollection));

    public IRasterFunctionInputRaster OpenRasterInput(ItemInfoValue itemInfo) => _editor.OpenRasterInput(itemInfo);

    public Task<IRasterFunctionInputRaster> OpenRasterInputAsync(ItemInfoValue itemInfo) => QueuedTask.Run(() => OpenRasterInput(itemInfo));

    public IRasterFunctionInputRaster OpenLayerAsRasterInput(Layer layer) => _editor.OpenLayerAsRasterInput(layer);

    public Task<IRasterFunctionInputRaster> OpenLayerAsRasterInputAsync(Layer layer) => QueuedTask.Run(() => OpenLayerAsRasterInput(layer));

    public IRasterFunctionInputTable OpenLayerAsTableInput(Layer layer) => _editor.OpenLayerAsTableInput(layer);

    public Task<IRasterFunctionInputTable> OpenLayerAsTableInputAsync(Layer layer) => QueuedTask.Run(() => OpenLayerAsTableInput(layer));

    public IRasterFunctionInputScalar CreateScalarInput(double[] values) => _editor.CreateScalarInput(values);

    public Task<IRasterFunctionInputScalar> CreateScalarInputAsync(double[] values) => QueuedTask.Run(() => CreateScalarInput(values));

    public IRasterFunctionInputTable OpenTableInput(ItemInfoValue itemInfo) => _editor.OpenTableInput(itemInfo);

    public Task<IRasterFunctionInputTable> OpenTableInputAsync(ItemInfoValue itemInfo) => QueuedTask.Run(() => OpenTableInput(itemInfo));

    /// <summary>The extent as a polygon geometry input, opened by the edit session's engine.</summary>
    public IRasterFunctionInputGeometry GetExtentAsGeometry(EnvelopeN extent) =>
      (Execute("getExtentAsGeometry", extent) as string).DeserializeJSONObject<RFxGeometryInputInfo>() is RFxGeometryInputInfo info
        ? new RFxInputGeometryProxy(info) : null;

    public Task<IRasterFunctionInputGeometry> GetExtentAsGeometryAsync(EnvelopeN extent) => QueuedTask.Run(() => GetExtentAsGeometry(extent));

    public object Execute(string command, object input) => _editor.Execute(command, input);

    public Task<object> ExecuteAsync(string command, object input) => QueuedTask.Run(() => Execute(command, input));

    public T ExecuteNativeCall<T>(Func<T> function) => function();

    public Task<T> ExecuteNativeCallAsync<T>(Func<T> function) => QueuedTask.Run(function);

    /// <summary>The value an editor last gave the argument; the function's value until one did.</summary>
    public object GetCurrentValue(string name) =>
      _currentValues.TryGetValue(name, out var value) ? value : GetArgumentValue(name);

    public void SetCurrentValue(string name, object value) => _currentValues[name] = value;

    /// <summary>The editors edit the function's arguments under their own names.</summary>
    public string GetCurrentName(IRFxArgumentValueEditor editor, string name) => name;

    public RFxArgumentInfo GetArgumentInfo(IRFxArgumentValueEditor editor, string name) => _definition?.GetArgumentInfo(GetCurrentName(editor, name));

    /// <summary>A value an editor derives goes to the function without counting as the user's change.</summary>
    public void SetSynthesizedArgumentValue(IRFxArgumentValueEditor editor, string name, object value)
    {
      var currentName = GetCurrentName(editor, name);
      _container.SetArgumentValue(currentName, value);
      SetCurrentValue(currentName, value);
    }

    private static readonly System.Resources.ResourceManager s_resources =
      new System.Resources.ResourceManager("ArcGIS.Desktop.DataSourcesRaster.LocalResources.RasterResources", typeof(RasterResources).Assembly);

    /// <summary>The raster resources' text of that ID; the ID itself when they have none.</summary>
    public string GetResourceString(string resourceId) => s_resources.GetString(resourceId) ?? resourceId;

    public IReadOnlyList<RasterEnumItemInfo> GetEnumeration(string resourceId) =>
      _rasterResources.GetEnumeration(resourceId).Items.Select(item => new RasterEnumItemInfo { Key = item.Code.ToString(), Value = item.Value?.ToString() }).ToList();

    #endregion

    #region IRasterFunctionUIContentsProvider

    public string HelpContextID => _definition?.HelpContextID;

    public IRasterFunctionUIContentsProviderHost ContentsProviderParent { get; set; }

    /// <summary>Lets go of the argument editors and ends the edit session.</summary>
    public void Close()
    {
      foreach (var editor in _rftPropsEditorXtn.ArgumentValueEditors)
        editor.Uninitialize();
      _rftPropsEditorXtn.Clear();
      ArgumentValueChanged = null;
      _editor?.Close();
    }

    #endregion
  }

  /// <summary>
  /// The properties editor's hold on the function a host item brings (a raster function template,
  /// such as a history item's) and on the argument editors made for it.
  /// </summary>
  internal class RFxPropsEditorExtension
  {
    private readonly Dictionary<string, IRFxArgumentValueEditor> _argumentValueEditors = new Dictionary<string, IRFxArgumentValueEditor>();
    private RFxContainerProxy _consolidatedFunction;

    /// <summary>The item's template is open in the session; its function is edited in place of a new one.</summary>
    public bool IsActive => _consolidatedFunction != null;

    /// <summary>The item's template could not be opened.</summary>
    public bool IsFaulted { get; private set; }

    /// <summary>The editors, one each, in the order they were registered.</summary>
    public IReadOnlyList<IRFxArgumentValueEditor> ArgumentValueEditors => _argumentValueEditors.Values.Distinct().ToList();

    /// <summary>Opens the item's template (not a system function's definition) in the <paramref name="editor"/>'s session.</summary>
    public void TryInitialize(RFxEditorProxy editor, RasterFunctionItem function)
    {
      _consolidatedFunction = null;
      IsFaulted = false;
      if (function == null || function.FunctionItemType != esriRasterFunctionType.rasterFunctionTemplate)
        return;
      try
      {
        _consolidatedFunction = editor.OpenNewFunction(function.GetURI(), true);
        IsFaulted = _consolidatedFunction == null;
      }
      catch
      {
        IsFaulted = true;
      }
    }

    public RFxContainerProxy GetConsolidatedFunction() => _consolidatedFunction;

    public void RegisterArgumentValueEditor(string argumentName, IRFxArgumentValueEditor editor) => _argumentValueEditors[argumentName] = editor;

    public void Clear() => _argumentValueEditors.Clear();
  }

  /// <summary>
  /// The enumerations the raster function editor shows by resource ID: the function's output pixel
  /// types (U8 to F64 and mixed, the types the function keeps); an ID of no list gives no items.
  /// </summary>
  internal class RFxEnumerationResources
  {
    internal class Item
    {
      public int Code { get; set; }
      public object Value { get; set; }
    }

    internal class Enumeration
    {
      public IReadOnlyList<Item> Items { get; set; }
    }

    public Enumeration GetEnumeration(string resourceId)
    {
      var items = new List<Item>();
      if (resourceId == "rfxEnum_esriRFxOutputPixelTypes")
      {
        for (var pixelType = rstPixelType.U8; pixelType <= rstPixelType.F64; pixelType++)
          items.Add(new Item { Code = (int)pixelType, Value = pixelType.GetPixelDepthString() + " " + pixelType.GetPixelTypeString() });
        items.Add(new Item { Code = (int)rstPixelType.PT_MIXED, Value = RasterResources.Unknown });
      }
      return new Enumeration { Items = items };
    }
  }
}
