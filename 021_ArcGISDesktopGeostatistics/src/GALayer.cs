/*
 * Geostatistical layer that stages renderer and method property changes in a string dictionary and
 * pushes them to a layer service in one commit. Several getters query the layer's CIM definition,
 * read a value from the first renderer and call their setter with update_only true, which
 * refreshes a key only if it is already staged. Plain setter calls add or replace keys and raise a
 * renderer or method commit flag. CommitAsync, on the QueuedTask, writes every staged key plus
 * commit markers and the active map URI, then clears the staging and raises GALayerChanged with
 * the sent values.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace ArcGIS.Desktop.Geostatistics
{
  internal class GALayerChangedEventArgs : EventArgs
  {
    private Dictionary<string, string> _newProps;
    public GALayerChangedEventArgs(Dictionary<string, string> newProps)
    {
      // The dictionary is copied so that later changes to the caller's dictionary, such as
      // CommitAsync clearing its staging, do not reach listeners.
      _newProps = new Dictionary<string, string>(newProps);
    }

    public Dictionary<string, string> NewProps { get { return _newProps; } }
  }

  internal delegate void GALayerChangedEventHandler(object sender, GALayerChangedEventArgs e);

  internal class GALayer : Layer, IDisposable
  {
    #region private members
    /// <summary>
    /// R: keys hold renderer settings and M: keys hold method settings; the matching flag decides
    /// which marker key CommitAsync adds.
    /// </summary>
    internal static readonly string _key_IsoQuality = "R:IsoQuality";
    static readonly string _key_IsContours = "R:IsoType";
    static readonly string _key_BreaksType = "R:Breaks:Type";
    static readonly string _key_BreaksCount = "R:Breaks:Count";
    static readonly string _key_ColorRamp = "R:ColorRamp";
    static readonly string _key_NodataSymbol = "R:NodataSymbol";
    static readonly string _key_ClassBreaksInfo = "R:ClassBreaksInfo";
    static readonly string _key_RendererCommit = "R:Commit";

    static readonly string _key_OutputType = "M:OutputType";
    static readonly string _key_UpdateDataConnection = "M:UpdateDataConnection";
    static readonly string _key_MethodCommit = "M:Commit";

    static readonly string _key_ActiveMap = "ActiveMap";

    /// <summary>
    /// Staged values waiting for CommitAsync; each setter encodes its booleans, enums or objects as
    /// strings.
    /// </summary>
    private Dictionary<string, string> _settings = new Dictionary<string, string>();

    private IGALayerService _service;

    /// <summary>
    /// Raised by renderer or method setters when they stage a value; CommitAsync reads and then
    /// resets both.
    /// </summary>
    private bool _RCommit, _MCommit;

    public event GALayerChangedEventHandler GALayerChanged;
    #endregion
    public GALayer()
    {
    }

    public virtual void Dispose()
    {
      _service = null;
      _settings = null;
    }

    /// <summary>
    /// With update_only true an absent key stays absent and false is returned, so a getter's
    /// refresh never stages a change on its own; for example, getIsoQualityAsync on a fresh layer
    /// stages nothing, but after setIsoQuality(true) it overwrites that staged value with the CIM
    /// value.
    /// </summary>
    private bool setValue(string key, string value, bool update_only)
    {
      if (update_only && !_settings.ContainsKey(key))
        return false;  // notihing to update
      _settings[key] = value;
      return true;
    }
    internal Task<CIMGALayer> getCIMAsync()
    {
      // The as cast gives a null result for a definition of another type instead of throwing.
      return ((IInternalLayer)this).QueryCIMDefinitionAsync().ContinueWith(r => r.Result as CIMGALayer);
    }
    internal Task<bool> getIsoQualityAsync()
    {
      return ((IInternalLayer)this).QueryCIMDefinitionAsync().ContinueWith(r =>
      {
        // Only the first renderer is read and it must be an iso renderer; any other layout throws
        // inside the continuation and faults the task, because there is no catch here.
        var isoQual = ((r.Result as CIMGALayer).Renderers[0] as CIMGAIsoRenderer).IsoQuality == 1;
        setIsoQuality(isoQual, true);
        return isoQual;
      });
    }
    internal void setIsoQuality(bool val, bool update_only = false)
    {
      if (setValue(_key_IsoQuality, val ? "1" : "0", update_only))
        _RCommit = true;
    }

    internal Task<bool[]> getShow3DBoxAsync()
    {
      return ((IInternalLayer)this).QueryCIMDefinitionAsync().ContinueWith(r =>
      {
        var cim = r.Result as CIMGALayer;
        try
        {
          // bool[0] == no 3D, for flattened mds; bool[1] == value
          if (cim.IsFlattened) return new bool[] { false, false };
          if (string.IsNullOrEmpty(cim.ActiveRangeName)) return new bool[] { false, false };
          // MetaData is parsed as XML and the show3Dbox attribute of the root's renderer element
          // is read; a missing attribute counts as shown, so absent gives {true, true} and "false"
          // gives {true, false}.
          var val = XDocument.Parse((cim.Method.DataConnection as CIMGADataConnection).MetaData)
                          .Root.Element("renderer")?.Attribute("show3Dbox")?.Value;
          return new bool[] { true, string.IsNullOrEmpty(val) || (val == "true" || val == "-1") };
        }
        catch { return new bool[] { false, false }; }
      });
    }
    internal void setShow3DBox(bool val, bool update_only = false)
    {
      // Uses a literal key instead of a named constant, and still raises the renderer flag.
      if (setValue("R:show3Dbox", val ? "true" : "false", update_only))
        _RCommit = true;
    }

    internal Task<bool> getIsContoursAsync()
    {
      return ((IInternalLayer)this).QueryCIMDefinitionAsync().ContinueWith(r =>
      {
        return getIsContours(r.Result as CIMGALayer);
      });
    }
    internal bool getIsContours(CIMGALayer cim)
    {
      try
      {
        // Any value other than exactly Filled Contours, including null, counts as contour lines.
        var isContours = (cim.Renderers[0] as CIMGAIsoRenderer).IsoType != "Filled Contours";
        setIsContours(isContours, true);
        return isContours;
      }
      catch { return false; }
    }
    internal void setIsContours(bool val, bool update_only = false)    // contours
    {
      // Encoded as C for contour lines and F for filled contours.
      if (setValue(_key_IsContours, val ? "C" : "F", update_only))
        _RCommit = true;
    }

    internal Task<int> getBreaksCountAsync()
    {
      return ((IInternalLayer)this).QueryCIMDefinitionAsync().ContinueWith(r =>
      {
        return getBreaksCount(r.Result as CIMGALayer);
      });
    }

    internal int getBreaksCount(CIMGALayer cim)
    {
      try
      {
        // A null Breaks list or an unreadable renderer lands in the catch and yields 0.
        var breakCount = (cim.Renderers[0] as CIMGAIsoRenderer).Breaks.Count();
        setBreaksCount(breakCount, true);
        return breakCount;
      }
      catch { return 0; }
    }
    internal void setBreaksCount(int val, bool update_only = false)
    {
      if (setValue(_key_BreaksCount, val.ToString(), update_only))
        _RCommit = true;
    }

    internal Task<ClassificationMethod> getClassificationMethodAsync()
    {
      return ((IInternalLayer)this).QueryCIMDefinitionAsync().ContinueWith(r =>
      {
        return getClassificationMethod(r.Result as CIMGALayer);
      });
    }
    internal ClassificationMethod getClassificationMethod(CIMGALayer cim)
    {
      try
      {
        var classType = (cim.Renderers[0] as CIMGAIsoRenderer).ClassificationMethod;
        setClassificationMethod(classType, true);
        return classType;
      }
      catch { return ClassificationMethod.DefinedInterval; }
    }
    internal void setClassificationMethod(ClassificationMethod val, bool update_only = false)
    {
      // Stored as the enum's integer value in text form.
      if (setValue(_key_BreaksType, ((int)val).ToString(), update_only))
        _RCommit = true;
    }

    internal Task<CIMSymbol> getNoDataSymbolAsync()
    {
      return ((IInternalLayer)this).QueryCIMDefinitionAsync().ContinueWith(r =>
      {
        return getNoDataSymbol(r.Result as CIMGALayer);
      });
    }
    internal CIMSymbol getNoDataSymbol(CIMGALayer cim)
    {
      // There is no catch, so a missing or non-iso first renderer throws; a renderer without a
      // no-result symbol returns null.
      var csr = (cim.Renderers[0] as CIMGAIsoRenderer).NoResultSymbol;
      if (csr != null)
        return csr.Symbol;
      return null;
    }
    internal Task setNoDataSymbolAsync(CIMSymbol val, bool update_only = false)
    {
      return QueuedTask.Run(() =>
      {
        // Serialization runs inside the QueuedTask, and the staged value is the serialized text.
        var symbol = XmlUtil.SerializeCartoXObject(val);
        if (setValue(_key_NodataSymbol, symbol, update_only))
          _RCommit = true;
      });
    }

    internal Task<CIMColorRamp> getColorRampAsync()
    {
      return ((IInternalLayer)this).QueryCIMDefinitionAsync().ContinueWith(r =>
      {
        return getColorRamp(r.Result as CIMGALayer);
      });
    }
    internal CIMColorRamp getColorRamp(CIMGALayer cim)
    {
      return (cim.Renderers[0] as CIMGAIsoRenderer).ColorRamp;
    }
    internal Task setColorRampAsync(CIMColorRamp val, bool update_only = false)
    {
      return QueuedTask.Run(() =>
      {
        var colorRamp = XmlUtil.SerializeCartoXObject(val);
        if (setValue(_key_ColorRamp, colorRamp, update_only))
          _RCommit = true;
      });
    }
    internal void setOutputType(string val, bool update_only = false)
    {
      if (setValue(_key_OutputType, val, update_only))
        _MCommit = true;
    }
    internal Task updateDataConnectionAsync(CIMGADataConnection val, bool update_only = false)
    {
      return QueuedTask.Run(() =>
      {
        var text = XmlUtil.SerializeCartoXObject(val);
        // Staging a data connection also stages M:Commit as 0 without raising the method flag;
        // with update_only, both writes require keys that already exist.
        if (setValue(_key_UpdateDataConnection, text, update_only))
          setValue(_key_MethodCommit, "0", update_only);
      });
    }
    internal CIMClassBreaksRendererBase getClassBreaksInfo(CIMGALayer cim)
    {
      try
      {
        // A renderer that is not class-breaks yields null through the as cast; the catch covers a
        // null or empty renderer list.
        var rb = cim.Renderers[0] as CIMClassBreaksRendererBase;
        return rb;
      }
      catch { return null; }
    }
    internal Task setClassBreaksInfoAsync(CIMClassBreaksRendererBase val, bool update_only = false)
    {
      return QueuedTask.Run(() =>
      {
        var classbreakInfo = XmlUtil.SerializeCartoXObject(val);
        if (setValue(_key_ClassBreaksInfo, classbreakInfo, update_only))
          _RCommit = true;
      });
    }

    internal void NotifyLayerChanged(GALayerChangedEventArgs arg = null)
    {
      if (GALayerChanged == null)
        return;
      // Reached only when someone is subscribed, so no event object is built otherwise.
      if (arg == null)
        arg = new GALayerChangedEventArgs(new Dictionary<string, string>());
      GALayerChanged(this, arg);
    }
    internal async Task CommitAsync()
    {
      // With nothing staged there is no service call, no dirty flag and no event.
      if (_settings.Count == 0)
        return;
      // Created before the clear below; the copy in the constructor keeps the sent values for
      // listeners.
      var args = new GALayerChangedEventArgs(_settings);
      await QueuedTask.Run(() =>
      {
        if (_service == null)
          _service = GAModule.GetModule().Service.LayerService(Project.Current.GetID(), URI);
        foreach (var key in _settings.Keys)
          _service.SetProp(key, _settings[key]);
        // Markers are written after the staged keys, so for M:Commit a 1 here follows any staged
        // 0.
        if (_MCommit)
          _service.SetProp(_key_MethodCommit, "1");
        if (_RCommit)
          _service.SetProp(_key_RendererCommit, "");
        // Needs an active map view; the active map URI is sent with every commit.
        _service.SetProp(_key_ActiveMap, MapView.Active.Map.URI);
        // Flags and staging are reset before CommitChanges, so an exception from it still discards
        // the staged values.
        _MCommit = _RCommit = false;
        _settings.Clear();
        _service.CommitChanges();
        Project.Current.SetDirty(true);
      });
      // Raised after the queued work finishes, with the values captured before clearing.
      NotifyLayerChanged(args);
    }

    /// <summary>
    /// Each value is a distinct power of two so output types can be combined, for example
    /// Prediction | StandardError = 9.
    /// </summary>
    [Flags]
    internal enum eOutputType : uint
    {
      eOutputTypeInvalid = 0,
      eOutputTypePrediction = 1,
      eOutputTypeProbability = 2,
      eOutputTypeQuantile = 4,
      eOutputTypeStandardError = 8,
      eOutputTypeConditionNumber = 16,
      eOutputTypeStandardErrorOfIndicators = 32
    };
  }
}
