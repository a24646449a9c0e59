/*
 * Holds the editable properties of one geoprocessing tool and writes back only what the user
 * changed. Each editable value sits in a prop<T> that remembers its loaded value.
 * InitializeParametersAsync fills those baselines either from an existing tool through a property
 * editor or with defaults for a new script tool. Parameters are loaded lazily, and a SHA-256 hash
 * of their XML serves as their baseline. UpdateAsync then builds one "tool" XML element from the
 * changed values and sends it to the editor, with a cloud-drive check-out and check-in around the
 * call.
 */
using ArcGIS.Core.Internal;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.GeoProcessing;
using ArcGIS.Desktop.Internal.GeoProcessing.LocalResources;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using System.Xml.Linq;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.GeoProcessing;

internal sealed class ToolProperties : IDisposable
{
    /// <summary>
    /// Pairs the value loaded from the tool with the value being edited. changed is true while they
    /// differ under the default equality comparer. For example, after init("a") and val = "b",
    /// changed is true, and setting val back to "a" makes it false again. A null origin and an
    /// empty string count as different, so setting Description from null to "" counts as a change.
    /// </summary>
    internal sealed class prop<T>
    {
        public prop(T origin)
        {
            init(origin);
        }

        /// <summary>
        /// Resets both the origin and the current value, which makes the new value the baseline
        /// that changed compares against.
        /// </summary>
        public void init(T origin)
        {
            _origin = origin;
            val = origin;
        }

        public T val { get; set; }
        public bool changed => !EqualityComparer<T>.Default.Equals(_origin, val);

        private T _origin;
    }
    
    private prop<string> _name = new(string.Empty);
    public string Name
    {
        get { return _name.val; }
        set { _name.val = value; }
    }

    private prop<string> _displayName = new(string.Empty);
    public string DisplayName
    {
        get { return _displayName.val; }
        set { _displayName.val = value; }
    }

    private prop<string> _description = new(null);
    public string Description
    {
        get { return _description.val; }
        set { _description.val = value; }
    }

    private prop<string> _summary = new(null);
    public string Summary
    {
        get { return _summary.val; }
        set { _summary.val = value; }
    }

    private prop<bool> _useRelativePath = new(false);
    public bool UseRelativePath
    {
        get { return _useRelativePath.val; }
        set { _useRelativePath.val = value; }
    }

    private prop<bool> _hasPassword = new(false);
    public bool HasPassword
    {
        get { return _hasPassword.val; }
        set { _hasPassword.val = value; }
    }

    private SecureString _password;
    /// <summary>
    /// Disposes any earlier copy and keeps a copy of its own, so the caller can dispose its
    /// instance independently.
    /// </summary>
    public void CopyPassword(SecureString s)
    {
        _password?.Dispose();
        _password = s.Copy();
    }

    private prop<bool> _hasEmbeddedScript = new(false);
    public bool HasEmbeddedScript
    {
        get { return _hasEmbeddedScript.val; }
        set { _hasEmbeddedScript.val = value; }
    }

    private prop<string> _scriptFile = new(null);
    public string ScriptFile
    {
        get { return _scriptFile.val; }
        set { _scriptFile.val = value; }
    }

    private prop<string> _codeBlock = new(string.Empty);
    public string CodeBlock
    {
        get { return _codeBlock.val; }
        set { _codeBlock.val = value; }
    }

    public bool IsFailed { get; private set; }
    public string FailedMessage { get; private set; }

    private prop<string> _category = new(string.Empty);
    public string Category => _category.val;
    public string ToolboxPath { get; private set; }

    private prop<string> _scriptCode = new(null);
    public string ScriptCode
    {
        get { return _scriptCode.val; }
        set { _scriptCode.val = value; }
    }

    public bool IsScriptTool { get; private set; }

    private prop<string> _iconImagePath = new(null);
    public string IconImagePath
    {
        get { return _iconImagePath.val; }
        set { _iconImagePath.val = value; }
    }
    private prop<string> _illustrationPath = new(null);
    public string IllustrationPath
    {
        get { return _illustrationPath.val; }
        set { _illustrationPath.val = value; }
    }

    private HashSet<string> _attrs;
    /// <summary>
    /// A null argument leaves the current set untouched. Any other set is copied, so later edits to
    /// the caller's set are not seen here.
    /// </summary>
    public void SetAttributes(HashSet<string> attrs)
    {
        if (attrs == null)
            return;
        this._attrs = new HashSet<string>(attrs);
    }
    /// <summary>
    /// Loads the attribute set lazily from ToolInfo and falls back to an empty set. The live set is
    /// returned, so callers who change it change the value that UpdateAsync compares with
    /// ToolInfo's attributes.
    /// </summary>
    public ISet<string> GetAttributes()
    {
        if (_attrs != null)
            return _attrs;
        if (ToolInfo != null)
        {
            _attrs = ToolInfo?.all_attribute();
        }

        if (_attrs == null)
            _attrs = new HashSet<string>();
        return _attrs;
    }

    private HashSet<string> _envs;
    private bool _envs_changed;
    /// <summary>
    /// Marks a change whenever the stored set differs from env. Passing null before any set is
    /// stored does nothing, and passing a set equal to the stored one does nothing. Setting null
    /// after a set was stored flags a change, and UpdateAsync then writes "*". A non-null set is
    /// stored by reference, not copied.
    /// </summary>
    public void SetEnviroments(HashSet<string> env)
    {
        if (_envs == null)
        {
            if (env != null)
            {
                _envs = env;
                _envs_changed = true;
            }
        }
        else
        {
            if (env != null && _envs.SetEquals(env))
                return;
            _envs = env;
            _envs_changed = true;
        }
    }

    /// <summary>
    /// Returns the cached set, or reads the environment names from the editor on the QueuedTask
    /// thread. The loaded set does not set _envs_changed, so it acts as the baseline. If the read
    /// fails, _envs stays null and null is returned, so the next call tries again.
    /// </summary>
    public Task<HashSet<string>> QueryEnviromentsAsync()
    {
        if (_envs != null)
        {
            return Task.FromResult(_envs);
        }

        return QueuedTask.Run<HashSet<string>>(() => {
            try
            {
                var xmlstr = Editor.QueryEnvironmentsInfo();
                _envs = XDocument.Parse(xmlstr).Root
                        .Elements("environment")
                        .Select(it => it.Attribute("name").Value).ToHashSet();
            }
            catch
            {
                // pass
            }


            return _envs;
        });
    }

    private string _parameters_origin_hash;
    private ObservableCollection<ToolParameter> _parameters;

    public Task<ObservableCollection<ToolParameter>> Parameters
    {
        get
        {
            if (_parameters != null)
                return Task.FromResult(_parameters);
            // The second null check covers calls that were queued before an earlier load finished,
            // so they reuse the first collection.
            return QueuedTask.Run(() => {
                try
                {
                    if (_parameters != null)
                        return _parameters;

                    // Each "param" element becomes a ToolParameter that is given its position in
                    // the element list.
                    _parameters = new(XDocument.Parse(Editor.QueryParametersInfo()).Root.Elements("param")
                        .Select((it, idx) => new ToolParameter(it, idx)));
                    // The hash of the parameters as loaded is the baseline UpdateAsync compares
                    // against. When the read fails, the empty list's hash is stored, so the empty
                    // list does not count as a change.
                    _parameters_origin_hash = compute_params_hash(_parameters);
                }
                catch
                {
                    _parameters = new();
                    _parameters_origin_hash = compute_params_hash(_parameters);
                }

                return _parameters;
            });
        }
    }

    /// <summary>
    /// Stores only the path. Loading happens later in InitializeParametersAsync.
    /// </summary>
    public static ToolProperties CreateFromFullPath(string tool_path)
    {
        return new ToolProperties(tool_path);
    }

    /// <summary>
    /// Uses an empty tool path. Because Editor is set, InitializeParametersAsync still reads from
    /// the editor. For example, a model_path of "folder\tb.atbx\Model" gives a ToolboxPath of
    /// "folder\tb.atbx" and a source_toolName of "Model".
    /// </summary>
    public static ToolProperties CreateFromEditor(IGPToolPropertyEditor editor, string model_path)
    {
        return new ToolProperties(string.Empty)
        {
            Editor = editor,
            ToolboxPath = Path.GetDirectoryName(model_path),
            source_toolName = Path.GetFileName(model_path)
        };
    }

    /// <summary>
    /// Makes an alterable new script tool whose source is embedded and whose paths are relative,
    /// with the default script code. A non-empty toolset path becomes the Category baseline.
    /// </summary>
    public static ToolProperties CreateNew(string toolbox_path, string toolset_path = null)
    {
        var tpvm = new ToolProperties(null)
        {
            ToolboxPath = toolbox_path,
            CanAlter = true,
            IsNewTool = true,
        };
        if (!string.IsNullOrEmpty(toolset_path))
        {
            tpvm._category.val = toolset_path;
        }

        tpvm.IsScriptTool = true;
        tpvm.UseRelativePath = true;
        tpvm.HasEmbeddedScript = true;
        // These assignments go through the property setters, not init, so each one differs from
        // its origin and is sent by UpdateAsync.
        tpvm.ScriptCode = ScriptToolExecutionViewModel.default_code.Value;

        // IsScriptTool is set to true just above, so this branch activates the extended
        // tool-properties state.
        if (toolbox_path?.Contains(".atbx\\") == true || tpvm.IsScriptTool)
        {
            FrameworkApplication.State.Activate("esri_geoprocessing_ExtToolProps");
        }
        else
        {
            FrameworkApplication.State.Deactivate("esri_geoprocessing_ExtToolProps");
        }

        return tpvm;
    }

    private ToolProperties(string tool_path)
    {
        _tool_path = tool_path;
        // Turns on the extended tool-properties UI state when the path lies inside an ".atbx"
        // toolbox or when its first dot-separated segment is a system alias; otherwise turns it
        // off. For example, "tb.atbx\Tool" activates the state.
        if (tool_path?.Contains(".atbx\\") == true || SysToolsUtil.isSystemAlias(tool_path?.Split('.')?[0]))
        {
            FrameworkApplication.State.Activate("esri_geoprocessing_ExtToolProps");
        }
        else
        {
            FrameworkApplication.State.Deactivate("esri_geoprocessing_ExtToolProps");
        }
    }

    private Task _initialized;

    /// <summary>
    /// The first call's task is cached, so repeated calls share one initialization.
    /// </summary>
    public Task InitializeParametersAsync()
    {
        if (_initialized != null)
            return _initialized;

        // update from existing params
        if (!string.IsNullOrEmpty(_tool_path) || Editor != null)
        {
            _initialized = QueuedTask.Run(initialize_from_tool_path);
        }
        // initialize for a new tool
        else
        {
            // For a new tool, the lowercased display labels of the other tools are merged into
            // their names. The default name then avoids a clash with either.
            _initialized = ToolPropertiesExt.pullAllOtherNamesAndLabels(ToolboxPath, Name).ContinueWith(r => {
                    r.Result.Item1.UnionWith(r.Result.Item2);
                    initialize_as_new(r.Result.Item1);
                },
                TaskContinuationOptions.ExecuteSynchronously);
        }

        return _initialized;
    }

    /// <summary>
    /// Hashes the XML text of each parameter in order and ends with a single zero byte.
    /// BitConverter.ToString renders the digest as hyphen-separated hex pairs, such as "3A-F1-…".
    /// For an empty list, the result is the hash of that one zero byte alone.
    /// </summary>
    private static string compute_params_hash(ObservableCollection<ToolParameter> parameters)
    {
        using (var sha = SHA256.Create())
        {
            sha.Initialize();
            foreach (var str in parameters.Select(p => p.ToXml())
                         .Where(it => it != null)
                         .Select(it => it.ToString()))
            {
                var bs = Encoding.UTF8.GetBytes(str);
                sha.TransformBlock(bs, 0, bs.Length, bs, 0);
            }

            sha.TransformFinalBlock(new byte[] { 0 }, 0, 1);
            return BitConverter.ToString(sha.Hash);
        }
    }

    /// <summary>
    /// Must run on the QueuedTask thread. The values are set through init, so loading them never
    /// counts as a change.
    /// </summary>
    private void initialize_from_tool_path()
    {
        Interop.ThrowOnWrongThread();
        try
        {
            if (Editor == null)
            {
                var igpService = GeoprocessingModule.getIGPService();
                if (igpService == null)
                    return;
                // Opens a property editor for the tool path when none was supplied. A missing
                // service leaves every property at its default.
                Editor = igpService.ToolPropertyEditor(_tool_path);
            }

            var xdoc = XDocument.Parse(Editor.QueryGeneralInfo());

            ToolInfo = ToolInfoViewModel.create_VM(xdoc.Root.Element("tool"), null);

            var toolbox = ToolInfo.getToolboxPath();
            if (!string.IsNullOrEmpty(toolbox))
                ToolboxPath = toolbox;

            _category.init(ToolInfo.getCategory());
            _description.init(ToolInfo.Description);

            IsScriptTool = ToolInfo.ToolType == "script";

            _name.init(ToolInfo.toolName);
            _displayName.init(ToolInfo.Name);

            _iconImagePath.init(ToolInfo.ImageSource);

            var element = xdoc.Root.Element("summary");
            if (element != null)
                _summary.init(element.Value);

            var illustrationPathElement = xdoc.Root.Element("illustration_path");
            if (illustrationPathElement != null)
                _illustrationPath.init(illustrationPathElement.Value);

            var relativePathElement = xdoc.Root.Element("relativePath");
            if (relativePathElement != null)
                _useRelativePath.init(relativePathElement.Value == "true");

            var codeBlockElement = xdoc.Root.Element("codeBlock");
            if (codeBlockElement != null)
                _codeBlock.init(codeBlockElement.Value);

            var hasEmbeddedScriptElement = xdoc.Root.Element("hasEmbeddedScript");
            if (hasEmbeddedScriptElement != null)
                _hasEmbeddedScript.init(hasEmbeddedScriptElement.Value == "true");

            // A script file path is read only when the source is not embedded.
            if (!HasEmbeddedScript)
            {
                var scriptFilePathElement = xdoc.Root.Element("scriptFilePath");
                if (scriptFilePathElement != null)
                    _scriptFile.init(scriptFilePathElement.Value);
            }

            var hasPasswordElement = xdoc.Root.Element("hasPassword");
            if (hasPasswordElement != null)
                _hasPassword.init(hasPasswordElement.Value == "true");

            var canAlterToolElement = xdoc.Root.Element("canAlterTool");
            // CanAlter is true only when the element exists and its value is exactly "true".
            CanAlter = canAlterToolElement?.Value == "true";
        }
        catch (Exception ex)
        {
            // After a failed read, the tool is marked as failed and given an empty parameter list.
            // The error is shown synchronously on the UI dispatcher.
            IsFailed = true;
            FailedMessage = ex.Message;
            _parameters = new();

            Application.Current.Dispatcher.Invoke(new System.Action(() => {
                DialogManager.ShowMessageBox(
                    string.Format(GpResources.toolReadError, ToolInfo?.toolName ?? "") + "\n\n" +
                    ex.Message, "", MessageBoxButton.OK, MessageBoxImage.Hand);
            }));
        }
    }

    /// <summary>
    /// Starts a blank, alterable tool. Name and DisplayName get "Script" plus the lowest number
    /// that is not in cached_name, which holds lowercase values. For example, if "script" and
    /// "script1" are taken, the result is "Script2".
    /// </summary>
    private void initialize_as_new(HashSet<string> cached_name)
    {
        Interop.ThrowOnWrongThread();
        _parameters = new ObservableCollection<ToolParameter>();

        CanAlter = true;
        _displayName.init(string.Empty);
        _name.init(string.Empty);
        // padding tool name and display name
        var defaultName = "Script";
        var padding = 0;
        while (cached_name.Contains(defaultName.ToLower()))
        {
            defaultName = $"{"Script"}{++padding}";
        }

        // These go through the setters after the origins were reset to empty, so UpdateAsync sends
        // both names.
        DisplayName = defaultName;
        Name = defaultName;
        // For example, with a ToolboxPath of "tb.atbx" and an empty Category, the result is
        // "tb.atbx\Script".
        _tool_path = Path.Combine(ToolboxPath, Category, Name);

        _attrs = new();

        try
        {
            GeoprocessingModule.getIGPService();
        }
        catch
        {
            // pass
        }
    }

    /// <summary>
    /// Builds one "tool" element that always carries the tool type, toolbox and hasEmbeddedScript,
    /// plus only the values that changed. The result string is the editor's reply or an error
    /// message. A non-COM failure returns its exception message.
    /// </summary>
    public Task<string> UpdateAsync()
    {
        return QueuedTask.Run<string>(() => {
                try
                {
                    List<object> elem_list = new()
                    {
                        new XAttribute("tooltype", IsScriptTool ? 3 : 2),
                        new XElement("toolbox", ToolboxPath)
                    };

                    if (_name.changed)
                        elem_list.Add(new XElement("toolname", Name));
                    if (_displayName.changed)
                        elem_list.Add(new XElement("displayName", DisplayName));

                    if (_useRelativePath.changed)
                        elem_list.Add(new XAttribute("relativePath", UseRelativePath));

                    if (_scriptFile.changed)
                        elem_list.Add(new XElement("scriptFilePath", ScriptFile));
                    if (_codeBlock.changed)
                        elem_list.Add(new XElement("codeBlock", CodeBlock));

                    if (_scriptCode.changed)
                        elem_list.Add(new XElement("scriptCode", ScriptCode));

                    if (_category.changed)
                        elem_list.Add(new XElement("category", Category));

                    if (_description.changed)
                        elem_list.Add(new XElement("description", Description));

                    elem_list.Add(new XAttribute("hasEmbeddedScript", HasEmbeddedScript));

                    if (_hasPassword.changed)
                        elem_list.Add(new XAttribute("changed_password", true));
                    // The password is added whenever a copy is held, independent of the
                    // HasPassword change flag.
                    if (_password != null)
                    {
                        elem_list.Add(new XAttribute("password", _password.DecodeSecureString()));
                    }

                    if (_iconImagePath.changed)
                        elem_list.Add(new XAttribute("import_icon_path", IconImagePath));
                    if (_summary.changed)
                        elem_list.Add(new XAttribute("summary", Summary));
                    if (_illustrationPath.changed)
                        elem_list.Add(new XAttribute("import_illustration_path", IllustrationPath));

                    bool parameters_changed = false;

                    // If the parameters were never loaded, they count as unchanged. Otherwise
                    // their current hash is compared with the baseline taken at load time.
                    if (_parameters != null)
                    {
                        var hash = compute_params_hash(_parameters);
                        parameters_changed = hash != _parameters_origin_hash;
                    }

                    elem_list.Add(new XAttribute("parameters_changed", parameters_changed));

                    if (parameters_changed)
                    {
                        elem_list.AddRange(_parameters.Select(p => p.ToXml())
                            .Where(it => it != null));
                    }


                    if (_envs_changed)
                    {
                        // A null environment set that was flagged as changed is written as "*".
                        // Any other set is written as a comma-joined list of names.
                        elem_list.Add((new XAttribute("environments", _envs == null ? "*" : string.Join(",", _envs))));
                    }

                    if (_attrs != null)
                    {
                        // Attributes are written only when the set differs from the one ToolInfo
                        // reports, with a missing ToolInfo treated as an empty set.
                        var old_attrs = ToolInfo?.all_attribute();
                        old_attrs ??= new HashSet<string>();
                        if (!old_attrs.SetEquals(_attrs))
                        {
                            elem_list.Add(new XAttribute("attributes", string.Join(",", _attrs)));
                        }
                    }

                    // A result of 0 stops the update and returns the check-out message. A positive
                    // result is checked in again in the finally block below, after the update.
                    var (result, message) = GeoprocessingModule.TryCloudDriveCheckOut(ToolboxPath);
                    if (result == 0)
                    {
                        return message;
                    }

                    try
                    {
                        // dump
                        var model = new XElement("tool", elem_list);

                        // Without an editor, a fresh one is opened for an empty path so the update
                        // can be sent.
                        return Editor != null
                            ? Editor.UpdateTool(model.ToString())
                            : (GeoprocessingModule.getIGPService().ToolPropertyEditor(string.Empty))
                               .UpdateTool(model.ToString());
                    }
                    finally
                    {
                        if (result > 0)
                        {
                            GeoprocessingModule.TryCloudDriveCheckIn(ToolboxPath);
                        }
                    }
                }
                catch (COMException e)
                {
                    return e.Message;
                }
                catch (Exception e)
                {
                    return e.Message;
                }
            });
    }

    internal string Tool_Path => _tool_path;

    private string _tool_path;

    public string source_toolName { get; private set; }

    public bool IsNewTool { get; private set; }
    public bool CanAlter { get; private set; }
    public IGPToolPropertyEditor Editor { get; private set; }

    public ToolInfo ToolInfo { get; private set; }

    public string InfoText { get; set; }

    #region IDisposable
    private bool disposed;

    /// <summary>
    /// Runs only once. It drops the editor reference and disposes the stored password copy.
    /// </summary>
    private void Dispose(bool disposing)
    {
        if (!disposed)
        {
            disposed = true;
            if (disposing) {
                Editor = null;
                _password?.Dispose();
            }
        }
    }

    public void Dispose()
    {
        Dispose(true);
    }
    #endregion
}
