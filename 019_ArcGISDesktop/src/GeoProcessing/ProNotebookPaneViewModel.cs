using System.IO;
using System.Linq;
using System.Text;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Desktop.GeoProcessing
{
  /// <summary>
  /// The pane of a notebook (esri_geoprocessing_proNotebookPane, its view ProNotebookPaneView): one pane a notebook file,
  /// the notebook's document (nbformat JSON) read when it opens and written back when it is saved, exported as a Python
  /// script or as HTML beside it. The notebook's kernel is the engine's Python.
  /// </summary>
  internal class ProNotebookPaneViewModel : ViewStatePane
  {
    internal const string c_id = "esri_geoprocessing_proNotebookPane";

    string _path;
    JObject _notebook;

    public ProNotebookPaneViewModel(CIMView cimView) : base(cimView)
    {
      SetPath((cimView as CIMGenericView)?.ViewableObjectPath);
      if (File.Exists(_path))
        _notebook = JObject.Parse(File.ReadAllText(_path));
      _notebook ??= new JObject { ["cells"] = new JArray(), ["metadata"] = new JObject(), ["nbformat"] = 4, ["nbformat_minor"] = 2 };
    }

    public override CIMView ViewState => _cimView;

    /// <summary>The notebook's file; null for a notebook not saved yet.</summary>
    internal string Path => _path;

    void SetPath(string path)
    {
      _path = string.IsNullOrEmpty(path) ? null : path;
      if (_cimView is CIMGenericView view)
        view.ViewableObjectPath = _path ?? "";
      Caption = _path == null ? ArcGIS.Desktop.Internal.GeoProcessing.LocalResources.GpResources.NewNotebook : System.IO.Path.GetFileNameWithoutExtension(_path);
    }

    static ProNotebookPaneViewModel Find(string path) =>
      FrameworkApplication.Panes.Find(c_id).OfType<ProNotebookPaneViewModel>()
        .FirstOrDefault(it => it._path != null && string.Equals(it._path, path, System.StringComparison.OrdinalIgnoreCase));

    /// <summary>The pane of the notebook at the path (the open one where it is open already); a new notebook without one.</summary>
    internal static ProNotebookPaneViewModel CreatePane(string path = null)
    {
      var open = string.IsNullOrEmpty(path) ? null : Find(path);
      if (open != null)
        return open;
      var cimView = new CIMGenericView { ViewType = c_id, ViewableObjectPath = path ?? "" };
      return FrameworkApplication.Panes.Create(c_id, new object[] { cimView }) as ProNotebookPaneViewModel;
    }

    /// <summary>The open pane of a notebook renamed in the catalog follows its file.</summary>
    internal static void RenameNotebook(string oldPath, string newPath) => Find(oldPath)?.SetPath(newPath);

    /// <summary>The open pane of the notebook at the path writes it.</summary>
    internal static void SaveData(string path) => Find(path)?.Save();

    internal void Save()
    {
      if (_path != null)
        File.WriteAllText(_path, _notebook.ToString(), new UTF8Encoding(true));
    }

    /// <summary>Stops the cell that the kernel runs (the engine's Python interpreter interrupts it).</summary>
    internal void InterruptKernel() => PythonInterpreter.GetInterpreter().InterruptKernel();

    static string Source(JToken cell) =>
      cell["source"] is JArray lines ? string.Concat(lines.Select(it => (string)it)) : (string)cell["source"] ?? "";

    /// <summary>The code cells, one after another, as a Python script beside the notebook.</summary>
    internal void ExportNotebookToPython()
    {
      if (_path == null)
        return;
      var cells = _notebook["cells"].Where(it => (string)it["cell_type"] == "code").Select(Source);
      File.WriteAllText(System.IO.Path.ChangeExtension(_path, ".py"), string.Join("\n\n", cells) + "\n");
    }

    /// <summary>The cells (code and text, as written) as an HTML page beside the notebook.</summary>
    internal void ExportNotebookToHtml()
    {
      if (_path == null)
        return;
      var html = new StringBuilder("<html><body>\n");
      foreach (var cell in _notebook["cells"])
        html.Append("<pre class=\"").Append((string)cell["cell_type"]).Append("\">")
          .Append(System.Net.WebUtility.HtmlEncode(Source(cell))).Append("</pre>\n");
      File.WriteAllText(System.IO.Path.ChangeExtension(_path, ".html"), html.Append("</body></html>\n").ToString());
    }
  }
}
