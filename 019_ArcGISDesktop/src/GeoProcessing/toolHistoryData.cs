/*
 * Wraps one geoprocessing history entry stored as an XML element and exposes its tool, parameters,
 * environments, times and progress to the history UI. FromString parses the XML and builds a
 * gpResultImpl from it. Most views (parameter lists, timestamps, tool info, progress) are read
 * lazily from _dataXML and cached. When a run finishes, commit_result swaps in the result's
 * returned XML, resets those caches and raises change notifications. Edits such as job ID, pin or
 * description write to _dataXML and then call save_project_item, which stores the entry in the
 * current project.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core.History;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.GeoProcessing;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using ArcGIS.Desktop.Internal.GeoProcessing.LocalResources;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Input;
using System.Xml.Linq;

namespace ArcGIS.Desktop.GeoProcessing
{
  internal partial class toolHistoryData : PropertyChangedBase
  {
    /// <summary>
    /// Root element of the entry. Every lazy getter reads from it, and commit_result replaces it,
    /// so cached views must be cleared whenever it changes.
    /// </summary>
    XElement _dataXML;

    internal class param_info
    {
      public bool isEnvironment;
      public string displayname;
      public string value;
      public string type;
      public string subDType;
      public bool isOutput;
      public bool isDerived;
      public string param_name;

      /// <summary>
      /// Builds a param element from p. LINQ to XML skips null content, so subDtype is only written
      /// when it is non-empty. The value becomes the element's text. Environments get no output or
      /// derived attributes.
      /// </summary>
      public static XElement toXML(param_info p)
      {
        var att = new List<object>
        {
          new XAttribute("version", 1),
          new XAttribute("displayname", p.displayname),
          new XAttribute("name", p.param_name),
          new XAttribute("datatype", p.type),
          !string.IsNullOrEmpty(p.subDType)
            ? new XAttribute("subDtype", p.subDType)
            : null,
          p.value
        };

        if (!p.isEnvironment)
        {
          att.Add(new XAttribute("output", p.isOutput));
          att.Add(new XAttribute("derived", p.isDerived));
        }

        return new XElement("param", att.ToArray());
      }
    }

    public IGPResult GPResult => _result;

    private gpResultImpl _result;

    /// <summary>
    /// Reads a param element back into a param_info. Both the subDtype and subDType spellings are
    /// accepted. For environments, output and derived are forced to false without reading those
    /// attributes.
    /// </summary>
    private static param_info make_param_v2(XElement it, bool environment)
    {
      var displayname = it.Attribute("displayname").Value;

      return new param_info
      {
        isEnvironment = environment,
        param_name = it.Attribute("name").Value,
        displayname = it.Attribute("displayname").Value,
        type = it.Attribute("datatype").Value,
        subDType = (it.Attribute("subDtype") ?? it.Attribute("subDType"))?.Value,
        isOutput = !environment && it.Attribute("output").Value == "true",
        isDerived = !environment && it.Attribute("derived").Value == "true",
        value = it.Value
      };
    }

    private param_info[] _params;
    /// <summary>
    /// Parsed once from the params element and then cached. It is empty when that element is
    /// absent, and commit_result clears it by nulling _params.
    /// </summary>
    internal param_info[] ParamList
    {
      get
      {
        if (_params == null)
        {
          var pa = _dataXML.Element("params");
          if (pa == null)
            _params = new param_info[0];
          else
            _params = pa.Elements("param").Select(it => make_param_v2(it, false)).ToArray();
        }
        return _params;
      }
    }

    /// <summary>
    /// Keeps only parameters that have a value, whose value is not "#", and that are not derived.
    /// </summary>
    private  param_info[] ParamList2 => ParamList.Where(it => !string.IsNullOrEmpty(it.value) && it.value != "#" && !it.isDerived).Select(it => it).ToArray();

    private param_info[] _envs;
    public param_info[] EnvList
    {
      get
      {
        if (_envs == null)
        {
          var env = _dataXML?.Element("environments");
          if (env == null)
            _envs = new param_info[0];
          else
            _envs = env.Elements("param").Select(it => make_param_v2(it, true)).ToArray();
        }
        return _envs;
      }
    }

    internal string id => _result.path_id;

    ToolInfo _toolInfo;
    public ToolInfo ToolInfo
    {
      get
      {
        if (_toolInfo == null)
          _toolInfo = new ToolInfo(this._dataXML.Element("tool"));
        return _toolInfo;
      }
    }

    /// <summary>
    /// Three header strings: the tool name, or "unknown" when ToolInfo is invalid, then the start
    /// and end times. timestamp is read before timestamp2, so the fallback in timestamp2 finds
    /// _timestamp already filled.
    /// </summary>
    public string[] HeaderName => new string[] {
      ToolInfo.IsValid ? ToolInfo.Name : "unknown",
      format_date(timestamp),
      format_date(timestamp2)
    };

    DateTime? _timestamp;
    public DateTime timestamp
    {
      get
      {
        if (!_timestamp.HasValue)
        {
          XAttribute ticks = _dataXML.Attribute("ticks");
          // The ticks attribute holds UTC ticks. When it is missing, the current time is used and
          // cached, so the value stays fixed after the first read.
          long dt = ticks != null ? Convert.ToInt64(ticks.Value) : DateTime.UtcNow.Ticks;
          _timestamp = new DateTime(dt, DateTimeKind.Utc).ToLocalTime();
        }
        return _timestamp.Value;
      }
    }

    DateTime? _timestamp2;
    internal DateTime timestamp2
    {
      get
      {
        if (!_timestamp2.HasValue)
        {
          XAttribute ticks = _dataXML.Attribute("ticks2");
          long dt = ticks != null ? Convert.ToInt64(ticks.Value) : 0;
          // A missing or zero ticks2 means no end time was recorded, so the cached start time is
          // reused.
          _timestamp2 = dt == 0 ? _timestamp : new DateTime(dt, DateTimeKind.Utc).ToLocalTime();
        }
        return _timestamp2.Value;
      }
    }

    /// <summary>
    /// CompareTo returns 1 only when dt is later than midnight today. For example, 09:15 today
    /// prints the "today at" resource text plus the time, while any earlier day prints the long
    /// date and the time, with "at" inserted only for English UI cultures.
    /// </summary>
    internal static string format_date(DateTime dt)
    {
      if (dt.CompareTo(DateTime.Today) >= 1)
        return String.Format("{0} {1}", GpResources.common_today_at, dt.ToLongTimeString());
      else if (System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "en")
        return String.Format("{0} at {1}", dt.ToLongDateString(), dt.ToLongTimeString());
      else
        return String.Format("{0} {1}", dt.ToLongDateString(), dt.ToLongTimeString());
    }

    /// <summary>
    /// Keeps the result's path_id and the XML id attribute in step. save_project_item keys the
    /// stored item by id.
    /// </summary>
    internal void correct_id(string new_id)
    {
      _result.path_id = new_id;
      _dataXML.SetAttributeValue("id", new_id);
    }

    private toolHistoryData(string xml)
    {
      var gpX = System.Xml.Linq.XDocument.Parse(xml).Root;

      var a = gpX.Attribute("version");
      var version = 0;
      if (a != null)
        version = int.Parse(a.Value);
      // A missing or zero version attribute is rejected. FromString catches this and substitutes a
      // placeholder entry.
      if (current_ver > version && version == 0)
        throw new Exception("tool history is too old ");

      _dataXML = gpX;
      _result = new gpResultImpl(gpX.Attribute("id").Value);
      gpResultImpl._update_fromXML(_result, gpX);
    }

    /// <summary>
    /// Applies a finished result. With no argument, the entry's own result is used. Every exception
    /// is swallowed, so a failure at any step, including the logging below, leaves the later steps
    /// undone without telling the caller.
    /// </summary>
    internal void commit_result(gpResultImpl result = null)
    {
      try
      {
        var appliedResult = result == null ? _result : result;
        XElement xelt = System.Xml.Linq.XDocument.Parse(appliedResult._return_xml).Root;
        // Records the end time. A "0" start tick in the returned XML is replaced with the start
        // tick already held, so the original start time survives the swap.
        xelt.SetAttributeValue("ticks2", DateTime.UtcNow.Ticks);
        if (xelt.Attribute("ticks").Value == "0")
          xelt.SetAttributeValue("ticks", _dataXML.Attribute("ticks").Value);
        appliedResult._return_xml = xelt.ToString();
        _dataXML = xelt;
        // Clearing both caches makes the next reads of timestamp and timestamp2 come from the new
        // XML.
        _timestamp = null;
        _timestamp2 = null;
        NotifyPropertyChanged("timestamp");
        NotifyPropertyChanged("timestamp2");
        NotifyPropertyChanged("HeaderName");
        Progress.stop(((IGPResult)appliedResult).IsFailed);

        if(((IGPResult)appliedResult).Parameters != null)
        {
          _params = null;
          params_refresh = true;
          NotifyPropertyChanged("params_refresh");
          // The entry is only saved when committing its own result. A result passed in by the
          // caller is applied without saving.
          if(result == null)
            save_project_item(this);
        }

        // Log successful CalculateField expression to recentCalcFieldExpressions.txt
        // List of known error codes when parsing the CalculateField tool for str. If it exists, then it had errors parsing the expression.
        var known_unparseable_expr = new List<int>() { 539, 2717, 3741, 160195, 160142, 2536 };
        // The error code of the second message decides whether the expression is logged. Codes in
        // the list above mark expressions that failed to parse.
        int currErrorCode = (((IGPResult)appliedResult).Messages?.ToList()[1].ErrorCode).Value;

        if (!known_unparseable_expr.Contains(currErrorCode) && this.ToolInfo.toolName == "CalculateField")
        {
          if (!Directory.Exists(localAppPath))
          {
            Directory.CreateDirectory(localAppPath);
          }
          var filePath = Path.Combine(localAppPath, "recentCalcFieldExpressions.txt");
          var timestamp = DateTime.Now.ToString();
          var currParams = _dataXML.Element("params").Elements("param");
          // Relies on the CalculateField parameter order: position 2 is the expression, 3 the
          // expression engine, and 4 the code block.
          var exprValue = currParams.ElementAt(2).Value;
          var exprType = currParams.ElementAt(3).Value;
          var codeBlock = currParams.ElementAt(4).Value;

          bool fileExists = File.Exists(filePath);
          // Appends when the file already exists, and a blank line then separates the new record
          // from earlier ones.
          using (StreamWriter writer = new StreamWriter(filePath, fileExists))
          {
            if (fileExists)
            {
              writer.WriteLine(); // Add new line if file already exists
            }
            writer.WriteLine("-- Timestamp: " + timestamp);
            writer.WriteLine("ExpressionValue: " + exprValue);
            writer.WriteLine("ExpressionEngine: " + exprType);
            // The code block is written only when it has content and the engine is neither ARCADE
            // nor SQL.
            if (!String.IsNullOrWhiteSpace(codeBlock) && exprType != "ARCADE" && exprType != "SQL") 
            {
              writer.WriteLine("CodeBlock:");
              writer.WriteLine(codeBlock ?? "");
            }
            writer.WriteLine("---");
          }

        }
      }
      catch { } // do nothing
    }

    public bool params_refresh { get; private set; }

    progress_type _progress;
    /// <summary>
    /// Created on first read. A stored has_error attribute is passed to stop, so a reloaded entry
    /// shows its finished state.
    /// </summary>
    public progress_type Progress
    {
      get
      {
        if (_progress == null)
        {
          _progress = new progress_type();
          var attr = _dataXML.Attribute("has_error");
          if (attr != null)
          {
            var stopped = Convert.ToBoolean(attr.Value);
            _progress.stop(stopped);
          }
        }
        return _progress;
      }
    }

    internal void set_JobID(string jobID)
    {
      _dataXML.SetAttributeValue("jobID", jobID);
      save_project_item(this);
    }

    internal string jobID => _dataXML?.Attribute("jobID")?.Value;

    internal void set_FavoritePin(bool pinned)
    {
      // Passing null to SetAttributeValue removes the attribute. An unpinned entry therefore
      // carries no favoritePin attribute, and favoritePin reads as false.
      _dataXML.SetAttributeValue("favoritePin", pinned ? pinned : null);
      save_project_item(this);
    }

    internal void set_Description(string desc)
    {
      _dataXML.SetAttributeValue("annotation", desc);
      save_project_item(this);
    }
    internal bool isRemote => _dataXML?.Attribute("remote")?.Value == "true";

    internal string annotation => _dataXML?.Attribute("annotation") == null ? "" : _dataXML?.Attribute("annotation").Value;

    internal bool favoritePin => _dataXML?.Attribute("favoritePin") == null ? false : bool.Parse(_dataXML?.Attribute("favoritePin").Value);

    internal System.Collections.Generic.HashSet<ArcGIS.Desktop.Core.Geoprocessing.GPMessageType> omit_MessageTypes;

    /// <summary>
    /// Returns a new command on each read. It closes the popup before popping the entry out into
    /// its own view.
    /// </summary>
    public ICommand OnPopuot
    {
      get
      {
        return new RelayCommand(
            () =>
            {
              popup_helper.OnClose.Execute(null);
              HistoryItem.PopOutCmd.Execute(new GPHistoryViewModel.hitItem(null, this));
            },
            () => true,
            false,
            false);
      }
    }

    public override string ToString()
    {
      return _dataXML.ToString();
    }

    const int current_ver = 1;
    /// <summary>
    /// Folder under the LocalAppData environment path, scoped by product ID, where commit_result
    /// appends recent CalculateField expressions.
    /// </summary>
    static string localAppPath = Path.Combine([Environment.GetEnvironmentVariable("LocalAppData"), "ESRI", Internal.Framework.FrameworkApplication.ProductID, "Geoprocessing", "RecentCalcFieldExpressions"]);
    /// <summary>
    /// Returns the GpMessages folder under the project home and creates it if needed. Returns an
    /// empty string if any step throws.
    /// </summary>
    internal static string messages_folder()
    {
      try
      {
        var h = Path.Combine(Project.Current.HomeFolderPath, "GpMessages");
        if (!Directory.Exists(h))
          Directory.CreateDirectory(h);
        return h;
      }
      catch { }
      return string.Empty;
    }

    static async void save_project_item(toolHistoryData h)
    {
      Internal.Core.IInternalGISProjectItem prj = Project.Current;
      if (prj != null)
      {
        // A read-only project stores the full XML as it is.
        if (Project.Current.ReadOnly)
          await prj.UpdateProjectItemDataAsync(HistoryContainer.ContainerKey, h.id, h.ToString());
        else
        {
          try
          {
            // Works on a clone so that the stored copy can drop its messages while the live entry
            // keeps them until pruned.
            var clone = new XElement(h._dataXML);

            var mg = clone.Element("messages");
            // Messages not yet offloaded are written to a temp file named by
            // toolHistoryDataExt.message_filename. An existing file is deleted first. The stored
            // clone keeps an empty messages element marked offload=true.
            if (mg.Attribute("offload")?.Value != "true")
            {
              var jf = Path.Combine(Path.GetTempPath(), toolHistoryDataExt.message_filename(h, false));
              if (File.Exists(jf))
                File.Delete(jf);
              mg.Save(jf, SaveOptions.DisableFormatting);
            }
            mg.RemoveAll();
            mg.SetAttributeValue("offload", true);

            await prj.UpdateProjectItemDataAsync(HistoryContainer.ContainerKey, h.id, clone.ToString());
          }
          catch
          {
            // If offloading fails, the full XML is stored instead and the live messages are left
            // unpruned.
            await prj.UpdateProjectItemDataAsync(HistoryContainer.ContainerKey, h.id, h.ToString());
            return;
          }

          h._result?.prune_messages(h._dataXML);
        }
      }
    }

    internal void add_message(IGPMessage msg)
    {
      var res = this._result;
      if(res != null)
      {
        gpResultImplEx.addMessage(res, msg);
        this.NotifyPropertyChanged("Messages");
      }
    }

    public static toolHistoryData FromString(string xml)
    {
      try
      {
        return new toolHistoryData(xml);
      }
      catch
      {
        // Fallback entry for any XML that fails to load: id 0, zero ticks, flagged as an error,
        // with an unknown tool and empty sections. This lets the caller still get an object back.
        xml = @"<process id='0' ticks='0' has_error='true' version='1'>
        <tool name='Tool' type='function'><displayname>unknown</displayname></tool>
        <params/><environments/><messages/>
        </process>";
        return new toolHistoryData(xml);
      }
    }
  }
}
