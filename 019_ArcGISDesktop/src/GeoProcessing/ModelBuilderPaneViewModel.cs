/*
 * Backs the Model Builder pane: fields hold the diagram, style defaults, edit state and the tool
 * processor that does the geoprocessing work. The methods here fill in one tool's parameters from
 * a name-to-value dictionary, and export the model as an SVG or PDF image, a Python script file,
 * text in the Python window, or an HTML report. Every export method first checks isPaneLoaded and
 * most ask for a target through BrowseDialog. Processor calls run inside QueuedTask.Run, and
 * failures end in an error message box or an empty result. PopulateToolWithAI opens the element
 * with StartEditingElement and closes it with CommitEditingElement inside the same queued task, so
 * the element is not left half edited across threads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Linq;
using System.Xml.Serialization;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.DragDrop;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.GeoProcessing;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using ArcGIS.Desktop.Internal.GeoProcessing.LocalResources;
using ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.Grouping;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using MindFusion.Diagramming.Wpf;
using MindFusion.Diagramming.Wpf.Export;
using MindFusion.Diagramming.Wpf.Layout;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

#pragma warning disable 1591

namespace ArcGIS.Desktop.GeoProcessing
{
    /// <summary>
    /// Model Builder provides a simple visual programming language for building workflows
    /// that you can run as is, export to a Python script that can then be used as a script tool
    /// </summary>
    internal partial class ModelBuilderPaneViewModel : TOCActiveMapViewProviderPane, IDropTarget, IDisposable
    {
        #region private variables and constants

        //To convert colors to brushes
        internal static SolidColorBrush _defaultGroupBoxColor;
        private static SolidColorBrush highlightBrush;
        private static SolidColorBrush lightBlueBrush;
        private static SolidColorBrush blueBrush;
        private const double DELTA = 12;
        private bool isHistoryModelLoading = false;
        private DiagramLink _connectionLink = null;
        private string _elementTag;
        private string _elementId;
        private int _elementType;
        private Point _LastLeftClickDiagramPos;
        private Point _LastRightClickDiagramPos;
        private double _x;
        private double _y = 0.0;
        private bool _refreshCatalog;
        private string _toolPath;
        private string _toolPathCurrent;
        private bool _textInEdit = false;
        private bool _selected;
        private bool _closing_by_app = false;
        private MultipleGraphsPlacement _GroupMultipleGrapsPlacement = MultipleGraphsPlacement.LeftToRightNoEmptyLines;
        private const int MAX_ZOOM = 400;
        private const double DEFAULT_VARIABLE_WIDTH = 99;
        private const double ITERATOR_VARIABLE_OFFSET = 2.5;
        private const double ITERATOR_VALUE_OFFSET = 10;
        /// <summary>
        /// BrushConverter can turn '#AARRGGBB' strings, such as those in the color lists below,
        /// into brushes; one static instance serves every pane.
        /// </summary>
        private static BrushConverter Convertor = new BrushConverter();
        private ModelProgressor m_progressor = null;
        /// <summary>
        /// Checked inside queued tasks and after awaits, so work that began before the pane was
        /// disposed returns early instead of using it.
        /// </summary>
        internal bool _disposed = false;
        private MBGroupNode _SelectedGroupNode;
        private bool _containsIterator = false;
        private ExtentManager extentManager;
        private static Version _fastUpgradeMinVersion;
        private static Version _NewDesignMinVersion;
        private static readonly string[] rm_tags = { "tool", "param", "environment" };

        /// <summary>
        /// Nine entries: five base class names, then four of them again with a ';copy' suffix;
        /// GPModelBuilderInlineIfVariable has no ';copy' form.
        /// </summary>
        private static readonly string[] MBLinkclasslist = {
                "GPModelBuilderParameter",
                "GPModelBuilderVariable",
                "GPModelBuilderToolOrModel",
                "GPModelBuilderPrecondition",
                "GPModelBuilderInlineIfVariable",
                "GPModelBuilderParameter;copy",
                "GPModelBuilderVariable;copy",
                "GPModelBuilderToolOrModel;copy",
                "GPModelBuilderPrecondition;copy"
            };

        /// <summary>
        /// Ten '#AARRGGBB' strings, all with alpha FF (fully opaque); the trailing comment on each
        /// names the element state it is for.
        /// </summary>
        private static List<string> defaultElementColors = new List<string> {
                "#FFE3E3E3",	//Value
                "#FFFFD4B3",	//Output
                "#FFABDAB3",	//Constant
                "#FF868686",	//References
                "#FF75BAF5",	//Tools
                "#FF3E9AF0",	//Tools in use
                "#FF676D5E",	//Stopped
                "#FFDD9796",	//Critical
                "#FF9CE3B4",	//Finished
                "#FFbf9c5e",    //Inline If
            };

        // Default text block colors.
        private static List<string> defaultLabelColors = new List<string> {
                "#00FFFFFF"
            };

        // Default group colors.
        private static List<string> defaultGroupColors = new List<string> {

                "#00FFFFFF",
                "#08000000",
                "#10000000",
                "#18000000"
            };

        /// <summary>
        /// Four sizes that pair by position with the four names in defaultFontNames, both labelled
        /// Value, Output, Constant and References.
        /// </summary>
        private static List<double> defaultFontSizes = new List<double> {
                8,		//Value
                12,		//Output
                16,		//Constant
                20		//References
            };

        private static List<string> defaultFontNames = new List<string> {
                "Segoe UI",		//Value
                "Segoe UI",		//Output
                "Segoe UI",		//Constant
                "Segoe UI"		//References
            };

        private static string _paneTypeId;
        /// <summary>
        /// Volatile because the reference is read both on the UI thread and inside QueuedTask.Run
        /// lambdas, so each read sees the latest assignment.
        /// </summary>
        internal volatile IGPModelToolProcessor _processor;
        internal Rect _adjustedElement = new Rect();
        internal List<string> _parameterLabels = new List<string>();
        internal List<string> _parameterNames = new List<string>();
        internal List<string> _parameterDatatypes = new List<string>();
        internal Dictionary<string, string> _environmentLabels = new Dictionary<string, string>();
        internal Dictionary<string, string> _environmentDatatypes = new Dictionary<string, string>();
        internal bool _dirty;

        private ModelBuilderReportViewModel _reportPane;

        /// <summary>
        /// Built once and kept static, since XmlSerializer construction is costly; ClipboardItem is
        /// passed as an extra known type so instances of it inside the entity list can be
        /// serialized.
        /// </summary>
        private static readonly XmlSerializer ClipboardItemsSerializer = new(typeof(
            List<MindFusion.Common.ClipboardData.EntityData<MindFusion.Diagramming.IDiagramItem>>),
            new[] { typeof(ClipboardItem) });

        internal CommandBinding copyCommand;
        internal CommandBinding pasteCommand;
        internal CommandBinding cutCommand;
        internal CommandBinding deleteCommand;

        private SubscriptionToken _ProjectClosingToken = null;
        private SubscriptionToken _ProjectCloseCancelledToken = null;
        private SubscriptionToken _ProjectSaveToken = null;
        private SubscriptionToken _ProjectClosedToken = null;

        private bool isShiftPressed = false;
        private Point mousePosition;

        private Behavior _mode;
        private bool? _zoomToSelection;
        private DiagramView _DiagramView;
        private bool _forcedRoute;
        private Operation _SelectionModifyOperation;
        private Operation _NodeModifyOperation;
        private bool _diagramPanningMovement;
        private bool _setDiagramPanning;
        private XElement _ConnectionMenus;
        private bool _autoSave;
        private bool _isNewModel;
        internal PerfLogSession _PerfLog;
        internal bool _isDiagramLoading;
        internal bool _isDiagramLoaded;
        internal EventWaitHandle _DragDropConnect;
        private ToolPasswordViewModel _pw_vm;
        private bool _isPasswordCtrlOn;
        private Operation _LinkModifyop;
        private bool startmodify;
        private bool _ShowGrid;
        private LinkShape _linkShape;
        private bool _ShowSettingsPanel;
        private bool IsSettingsDirty;
        internal MBOptions _MBCurrentSettings;
        private string _loadingTime;
        private ICommand _ResetToDefaults;
        internal bool _olderVersionPopup;
        private static string _VersionString;
        private static double sizeFactor;
        private static double flip;
        private bool _ForceRedraw;
        private static Brush _TransparentBrush;
        private int _autosave_pending;
        private DiagramNode SourceNode;
        internal int _DelayArrange;
        private IEnumerable<Layer> all_layers;
        private static readonly HashSet<string> hsAdvTypes;
        private static readonly Hashtable hashTable;
        private bool _canPrev;
        private bool _canNext;

        #endregion private variables and constants


        #region commands

        /// <summary>
        /// Writes the dictionary's values into the parameters of the tool element named by
        /// elementTag and returns what CommitEditingElement returns. It returns null when the tool
        /// reports no parameter info or a license error, and an empty string when the pane is
        /// disposed, the dictionary is empty, or any step throws.
        /// </summary>
        internal async Task<string> PopulateToolWithAI(String elementTag, Dictionary<string, object> values)
        {
            // Remove changes the caller's dictionary, so the toolPath entry is gone for the caller
            // as well.
            values.Remove("toolPath");  //toolPath is a modelbuilder specific parameter

            // With nothing left to apply, no element is opened for editing and an empty string
            // comes back.
            if (values.Count > 0)
            {
                return await QueuedTask.Run<String>(() =>
                {
                    try
                    {
                        if (this._disposed)
                            return String.Empty;

                        // When _processor is null, uo is null as well; the next call then throws
                        // inside the try and the result is an empty string.
                        IGPToolProcessor uo = _processor?.StartEditingElement(elementTag, out _);

                        string infoData = string.Empty;
                        try
                        {
                            // The info is XML whose root holds a tool element and one param
                            // element per parameter; null or empty info yields null, which is not
                            // the same as the empty string a failure yields.
                            infoData = uo.QueryParametersInfo(false);
                            if (string.IsNullOrEmpty(infoData))
                                return null;
                        }
                        catch
                        {
                            return string.Empty;
                        }
                        XDocument info = null;
                        try
                        {
                            info = XDocument.Parse(infoData);
                        }
                        catch (Exception e)
                        {
                            return string.Empty;
                        }

                        if (info == null)
                            return null;

                        if (info.Root.Attribute("LicenseError")?.Value == "true")
                            return null;

                        string[] toolAttr = (info.Root.Element("tool").Attribute("attr")?.Value ?? "").Split(',');

                        // Each parameter takes its value from the dictionary if its name is a key;
                        // otherwise the value it already holds is kept. A parameter with no value
                        // either way is left as it is.
                        foreach (var it in info.Root.Elements("param"))
                        {
                            String paramName = it.Attribute("name").Value;
                            string value = string.Empty;
                            try
                            {                                
                                // The current value may not be XML; when parsing fails paramValue
                                // stays null and the fallback on the else branch becomes an empty
                                // string.
                                value = uo.QueryParameterValue(paramName);
                            }
                            catch
                            {
                                value = string.Empty;
                            }
                            XDocument paramValue = null;
                            try
                            {
                                paramValue = XDocument.Parse(value);
                            }
                            catch (Exception)
                            {
                            }
                            String newValue = string.Empty;
                            if (values.TryGetValue(paramName, out object valueObj))
                            {
                                newValue = paramObjectToString(valueObj, it);
                            }
                            else
                                newValue = paramValue?.Root?.Element("value")?.Value ?? string.Empty;

                            String valueId = string.Empty;
                            // A key of '<<' plus the parameter name carries an identifier for the
                            // value. For example, with newValue 'roads' and valueId 'out1', 'out1'
                            // replaces newValue only if aiToolCache holds 'out1'; with newValue
                            // empty, 'out1' is used directly. Without such a key, valueId simply
                            // mirrors newValue.
                            if (values.TryGetValue("<<" + paramName, out object idValueObj))
                            {
                                valueId = paramObjectToString(idValueObj, it);
                                if (String.IsNullOrEmpty(newValue) && !String.IsNullOrEmpty(valueId))
                                {
                                    newValue = valueId;
                                }
                                else if (!String.IsNullOrEmpty(valueId))
                                {
                                    if (ModelBuilderAssistantExtension.aiToolCache.TryGetValue(valueId, out _))
                                    {
                                        newValue = valueId;
                                    }
                                }
                            }
                            else
                                valueId = newValue;

                            // A direction of 'out' marks an output parameter; outputs skip the
                            // cache branch below, so a non-empty value is always written with
                            // SetParameterValue.
                            bool isOutput = it.Attribute("direction").Value == "out";
                            string datatype = it.Element("datatype").Attribute("name").Value;
                            bool isRmArg = isOutput
                                && (AssistantExtensionUtilities.CheckTool.IsToolDataTypeSupportedForMem(it, datatype)
                                    || datatype.Equals("DEFile"));
                            var check = isRmArg || AssistantExtensionUtilities.CheckTool.IsToolDataTypeValidatedFirst(it, datatype);
                            if (!String.IsNullOrEmpty(newValue))
                            {
                                // For an input whose value or identifier is a cache key, the cache
                                // entry records which parameter it feeds and the parameter itself
                                // is not set here, so continue skips SetParameterValue.
                                if (!String.IsNullOrEmpty(valueId) && !isOutput)   //update current tool parameter name
                                {
                                    if (ModelBuilderAssistantExtension.aiToolCache.TryGetValue(valueId, out var cacheItem)
                                        || ModelBuilderAssistantExtension.aiToolCache.TryGetValue(newValue, out cacheItem))
                                    {
                                        cacheItem.ToolParameterName = paramName;
                                        continue;
                                    }
                                }
                                uo.SetParameterValue(paramName, newValue);
                            }
                        }

                        // Commits every value set above in one step; a throw here is caught below
                        // and turns into an empty string.
                        return _processor.CommitEditingElement(uo);
                    }
                    catch
                    {
                        return string.Empty;
                    }
                });
            }
            return await Task.FromResult(string.Empty);
        }

        /// <summary>
        /// Converts one dictionary value to the string SetParameterValue expects. Only text that
        /// begins exactly with '[{', a JSON array of objects, is converted; '[ {' with a space, or
        /// any other text, comes back from ToString unchanged.
        /// </summary>
        static string paramObjectToString(object valueObj, XElement it)
        {
            string newValue = valueObj.ToString();
            if (newValue.StartsWith('[') && newValue.Substring(1).StartsWith('{'))
            {
                // The parameter's XML picks a value type; its public static method marked with
                // gpParseValueTableSchemaAttribute turns one table row into text.
                var convert = ValueControlBase.createType(it).Item1;
                if (convert != null)
                {
                    var cMethod = convert.GetMethods(BindingFlags.Static | BindingFlags.Public)
                        ?.FirstOrDefault(c => c.IsDefined(typeof(ValueControlBase.gpParseValueTableSchemaAttribute), false));
                    if (cMethod != null
                                && cMethod.IsDefined(typeof(ValueControlBase.gpParseValueTableSchemaAttribute), false))
                    {
                        // Each JSON object is one row and its values, in the order they appear,
                        // are passed as the method's single string-array argument. For example
                        // '[{"a":"1","b":"2"},{"a":"3","b":"4"}]' gives two calls, with ["1","2"]
                        // and ["3","4"].
                        var t = JsonSerializer.Deserialize<Dictionary<string, string>[]>(newValue).Select(r =>
                            cMethod.Invoke(null, new[] { r.Values.ToArray() }).ToString()).ToArray();
                        // The per-row strings are joined into one multivalue string by the
                        // geoprocessing helper.
                        return ArcGIS.Desktop.Core.Geoprocessing.Geoprocessing.MakeValueString(t);
                    }
                }
            }
            return newValue;
        }

        #endregion commands

        internal void ExportModelImage()
        {
            // Exporting before the pane has loaded its diagram does nothing.
            if (!isPaneLoaded)
                return;

            var filter = new BrowseProjectFilter()
            {
                Excludes = { "esri_browsePlaces_Online" },
                Includes = { "FolderConnection" }
            };

            var filterSvg = new BrowseProjectFilter("esri_browseDialogFilters_svgFiles");
            filterSvg.FileExtension = ".svg";

            var filterPdf = new BrowseProjectFilter("esri_browseDialogFilters_pdf_files");
            filterPdf.FileExtension = ".pdf";

            filter.AddFilter(filterSvg);
            filter.AddFilter(filterPdf);

            // The suggested name is the caption with its extension replaced, so 'Model' becomes
            // 'Model.svg' and 'My.Model' becomes 'My.svg'.
            var env = new BrowseEnvironment(filter)
            {
                IsSaveMode = true,
                SelectedText = Path.ChangeExtension(Caption, "svg"),
                InitialLocation = Path.GetDirectoryName(Project.Current.PhysicalPath),
                Title = GpResources.ModelExportImage,
                OverwritePrompt = true
            };

            var result = BrowseDialog.ShowDialog(env);

            if (result != true)
                return;

            var fileName = env.SelectedText;
            if (string.IsNullOrEmpty(fileName))
                return;

            // create an exporter to the required format
            dynamic exporter = null;

            // Only the ".svg" and ".pdf" extensions, in any letter case, choose an exporter.
            string extension = Path.GetExtension(fileName);
            // For any other extension, exporter stays null and the dynamic Export call throws
            // inside the try below, so the user sees the error message and the bounds are still
            // restored.
            switch (extension.ToLowerInvariant())
            {
                case ".svg":
                    exporter = new SvgExporter();
                    break;
                case ".pdf":
                    exporter = new PdfExporter();
                    // assure support for cyrillic character set (and others)
                    exporter.AutoDetectEncoding = false;
                    exporter.DefaultEncoding = Encoding.Unicode;
                    break;
            }

            // Bounds are kept so the edit canvas returns to its former size after the export.
            var bounds = diagram.Bounds; // save diagram bounds so they can be set back after export
            try
            {
                // Shrinks the canvas to the items plus a margin of 5 so the exported image is not
                // padded with empty diagram space; the finally block undoes this even when the
                // export fails.
                diagram.ResizeToFitItems(5, false);
                // export the diagram to the chosen format
                exporter.Export(diagram, fileName);
            }
            catch (Exception e)
            {
                Debug.Print(e.ToString());
                DialogManager.ShowMessageBox(e.Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                diagram.Bounds = bounds; // restore diagram bounds
            }
        }

        internal async void ExportModelScriptAsync()
        {
            if (!isPaneLoaded)
                return;

            // Characters not allowed in file names are dropped; for example 'Model: A/B' splits
            // into 'Model', ' A' and 'B' and joins back as 'Model AB'.
            string fileName = string.Join(string.Empty, Caption.Split(Path.GetInvalidFileNameChars(), StringSplitOptions.RemoveEmptyEntries));

            var env = new BrowseEnvironment("esri_browseDialogFilters_py_files")
            {
                IsSaveMode = true,
                IsMultipleSelect = false,
                OverwritePrompt = true,
                SaveLocation = true,
                InitialLocation = Path.GetDirectoryName(Project.Current.PhysicalPath),
                SelectedText = fileName += ".py",
                Title = GpResources.ModelExportScript
            };

            if (BrowseDialog.ShowDialog(env) != true)
                return;

            if (env.SelectedParent == null)
                return;

            var FullPathName = env.SelectedText;
            var deliverableName = Path.GetFileName(FullPathName);
            // A name that is empty or holds invalid characters is reported and nothing is
            // exported.
            if (string.IsNullOrEmpty(deliverableName) || deliverableName.IndexOfAny(Path.GetInvalidFileNameChars()) != -1)
            {
                DialogManager.ShowMessageBox(string.Format(GpResources.generalNameErrorCaption, deliverableName), GpResources.Georeferencing_FailedToSave, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // '.py' is added only when the chosen name has no extension; a name that already ends
            // in '.txt' keeps it.
            if (Path.HasExtension(FullPathName) == false)
                FullPathName = Path.ChangeExtension(FullPathName, "py");
            
            try
            {
                // The script is exported on the queued task thread; any failure is reported to
                // the user.
                await QueuedTask.Run(() =>
                {
                    _processor?.ExportToScript(FullPathName);
                });
            }
            catch (Exception e)
            {
                DialogManager.ShowMessageBox(e.Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        internal async void SendModelToPythonWindowAsync()
        {
            if (!isPaneLoaded)
                return;
            try
            {
                // The trailing backslash is trimmed because a Python raw string cannot end in a
                // single backslash, which would break the r"..." literal in the prefix below.
                var dockPaneDir = Path.GetTempPath().TrimEnd('\\');
                string AppendPathCommand = $"#Required only when there are SubModel(s)\nimport sys \nsys.path.append(r\"{dockPaneDir}\")\n";

                string newfileName;
                do
                {
                    // The dot of the random name is replaced, so 'ab12cd34.xyz' becomes
                    // 'ab12cd34_xyz.py', a name with one extension; the loop repeats until the
                    // name is not already taken in the temp folder.
                    newfileName = Path.Combine(Path.GetTempPath(), $"{Path.GetRandomFileName().Replace('.', '_')}.py");
                } while (File.Exists(newfileName));
                try
                {
                    await QueuedTask.Run(() =>
                    {
                        // Failures here are ignored. If the file was never written, ReadAllText
                        // below throws and the outer catch reports it.
                        _processor?.ExportToScript(newfileName);
                    });
                }
                catch (Exception e)
                { }
                string script;
                try
                {
                    // The pane can close while the script is being written; returning here still
                    // runs the finally block that deletes the temp file.
                    if (_disposed)
                        return;

                    script = File.ReadAllText(newfileName);
                }
                finally
                {
                    // The temp file is removed whether or not reading worked; delete errors are
                    // ignored so they do not hide the read result or its exception.
                    try { File.Delete(newfileName); } catch (IOException) { } catch (UnauthorizedAccessException) { }
                }
                // An empty script sends nothing to the Python window.
                if (string.IsNullOrEmpty(script))
                    return;

                var pane = FrameworkApplication.DockPaneManager.Find("esri_geoprocessing_pythonWindow");
                if (pane != null)
                {
                    pane.Activate();
                    // The Python window is activated first; the text is then set from a
                    // thread-pool thread, with the sys.path prefix placed before the exported
                    // script.
                    ThreadPool.QueueUserWorkItem(_ =>
                    {
                        (pane as PythonWindowDockPaneViewModel).SetCmdText(AppendPathCommand + script);
                    });
                }
            }
            catch (Exception e)
            {
                DialogManager.ShowMessageBox(e.Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        internal async void ExportModelReportAsync()
        {
            if (!isPaneLoaded)
                return;
            
            // The caption is used unchanged as the base of the suggested name, and '.html' is
            // appended.
            string fileName = Caption;
            var env = new BrowseEnvironment("esri_browseDialogFilters_html_file")
            {
                IsSaveMode = true,
                IsMultipleSelect = false,
                OverwritePrompt = true,
                SaveLocation = true,
                SelectedText = fileName += ".html",
                InitialLocation = Path.GetDirectoryName(Project.Current.PhysicalPath)
            };

            if (BrowseDialog.ShowDialog(env) != true)
                return;

            if (env.SelectedParent == null)
                return;

            fileName = env.SelectedText;
            if (string.IsNullOrEmpty(fileName))
                return;

            // '.html' is added only when the chosen name has no extension of its own.
            if (Path.HasExtension(fileName) == false)
                fileName = Path.ChangeExtension(fileName, "html");

            try
            {
                // The report file is written on the queued task thread; any failure is reported
                // to the user.
                await QueuedTask.Run(() =>
                {
                    // The processor writes the report to the chosen path on the queued task
                    // thread; when _processor is null nothing is written and no error is shown.
                    _processor?.GenerateReportFile(fileName);
                });
            }
            catch (Exception e)
            {
                DialogManager.ShowMessageBox(e.Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
