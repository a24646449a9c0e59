using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using static ArcGIS.Desktop.GeoProcessing.Properties.Settings;

namespace ArcGIS.Desktop.GeoProcessing
{
  #region GPOptions
  /// <summary>
  /// Holds every option in one value struct, so copying, comparing and hashing treat all options
  /// together.
  /// </summary>
  internal sealed class GPOptions : PropertyChangedBase
  {
    #region variables
    private values _v;
    #endregion

    #region functions
    /// <summary>
    /// The struct is assigned by value, so later changes to either instance do not show up in the
    /// other.
    /// </summary>
    internal void copy(GPOptions from)
    {
      _v = from._v;
    }
    #endregion

    #region Confirmations Options

    public bool GpProgressCloseOnCompletion
    {
      get { return _v.gpProgressCloseOnCompletion; }
      set
      {
        SetProperty(ref _v.gpProgressCloseOnCompletion, value, () => GpProgressCloseOnCompletion);
        // Options that the engine also reads set this flag so the change gets pushed to it. Thread
        // count, editor and statistics options do not set it.
        IsSynchronizeWithEngine = true;
      }
    }

    #endregion Confirmations Options

    #region Geoprocessing History

    public bool LogOperations
    {
      get { return _v.logOperations; }
      set
      {
        SetProperty(ref _v.logOperations, value, () => LogOperations);
        IsSynchronizeWithEngine = true;
      }
    }

    public bool LogLineage
    {
      get { return _v.logLineage; }
      set
      {
        SetProperty(ref _v.logLineage, value, () => LogLineage);
        IsSynchronizeWithEngine = true;
      }
    }
    public bool LogLineageEnabled
    {
      get
      {
        return _v.logLineageEnabled;
      }

      set
      {
        SetProperty(ref _v.logLineageEnabled, value, () => LogLineageEnabled);
      }
    }
    public bool LogLineageLocked
    {
      get
      {
        return _v.logLineageLocked;
      }

      set
      {
        SetProperty(ref _v.logLineageLocked, value, () => LogLineageLocked);
      }
    }

    /// <summary>
    /// Help text shown next to options an administrator has locked.
    /// </summary>
    public string AdminLock
    {
      get
      {
        return AdministratorSettings.AdminHelp;
      }
    }

    #endregion

    #region General

    public bool RemoveOverwrittenLayers
    {
      get { return _v.removeOverwrittenLayers; }
      set
      {
        SetProperty(ref _v.removeOverwrittenLayers, value, () => RemoveOverwrittenLayers);
        IsSynchronizeWithEngine = true;
      }
    }

    public bool OverWriteOutput
    {
      get { return _v.overwriteOutput; }
      set
      {
        SetProperty(ref _v.overwriteOutput, value, () => OverWriteOutput);
        IsSynchronizeWithEngine = true;
      }
    }

    public bool ShortenedDataPath
    {
      get { return _v.shortenedDataPath; }
      set
      {
        SetProperty(ref _v.shortenedDataPath, value, () => ShortenedDataPath);
        IsSynchronizeWithEngine = true;
      }
    }

    public bool AutoOpenDetails
    {
      get { return _v.autoOpenDetails; }
      set
      {
        SetProperty(ref _v.autoOpenDetails, value, () => AutoOpenDetails);
        IsSynchronizeWithEngine = true;
      }
    }

    public bool EnableUndo
    {
      get { return _v.enableUndo; }
      set
      {
        SetProperty(ref _v.enableUndo, value, () => EnableUndo);
        IsSynchronizeWithEngine = true;
      }
    }

    public bool AddHistoryItem
    {
      get { return _v.addHistoryItem; }
      set
      {
        SetProperty(ref _v.addHistoryItem, value, () => AddHistoryItem);
        IsSynchronizeWithEngine = true;
      }
    }

    public bool DisplayDisabledParams
    {
      get { return _v.displayDisabledParams; }
      set
      {
        SetProperty(ref _v.displayDisabledParams, value, () => DisplayDisabledParams);
        IsSynchronizeWithEngine = true;
      }
    }

    public bool AnalysisForPro
    {
      get { return _v.analysisForPro; }
      set
      {
        SetProperty(ref _v.analysisForPro, value, () => AnalysisForPro);
        IsSynchronizeWithEngine = true;
      }
    }

    public int MaxConcurrentThreads
    {
      get { return _v.maxConcurrentThreads; }
      set
      {
        SetProperty(ref _v.maxConcurrentThreads, value, () => MaxConcurrentThreads);
      }
    }

    public string ScriptEditor
    {
      get { return _v.scriptEditor; }
      set
      {
        SetProperty(ref _v.scriptEditor, value, () => ScriptEditor);
      }
    }

    public bool AddOutputsToMap
    {
      get { return _v.addOutputsToMap; }
      set
      {
        SetProperty(ref _v.addOutputsToMap, value, () => AddOutputsToMap);
        IsSynchronizeWithEngine = true;
      }
    }

    /// <summary>
    /// Get the full path of the script editor that will be launched.
    /// First value will be the program that will open and the second will be the argument to open the provided file.
    /// Note: If the /edit /launch verb is not set, use notepad as a fallback.
    /// </summary>
    /// <param name="full_path"></param>
    /// <param name="temporary_resource"></param>
    /// <returns></returns>
    public static string[] GetScriptEditorAny(string full_path, bool temporary_resource = false)
    {
      try
      {
        // Setting a command falls back to the system association when the setting is empty, names
        // a file that does not exist, or is not a .exe, .bat or .cmd.
        var user_setting = GeoprocessingModule.GetOptions().ScriptEditor;
        var program_cmd = new EditorCmd(user_setting, full_path);
        string[] cmd_shells = { ".bat", ".cmd" };
        var all_tools_files = new List<string>(cmd_shells) { ".exe" };
        if (string.IsNullOrEmpty(user_setting) || !program_cmd.ProgramExists || !all_tools_files.Contains(program_cmd.ProgramExt))
        {
          program_cmd.UpdateProgram(get_system_open_with(program_cmd.FileExt));
        }

        // A .bat or .cmd wrapper for a temporary resource is swapped for the IDLE command. If IDLE
        // is not found, UpdateProgram leaves the wrapper in place.
        if (temporary_resource && cmd_shells.Contains(program_cmd.ProgramExt))
        {
          program_cmd.UseIdle();
        }

        // Only the first known IDE whose name occurs in the program path gets its new-instance
        // flag, and only for temporary resources or editors listed in always_single.
        if (program_cmd.ProgramExists)
        {
          foreach (var pair in ide_programs)
          {
            if (program_cmd.Program.Contains(pair.Key))
            {
              //Only add the flag if we need to i.e. this is the temporary resources folder otherwise allow any IDE to be launched as instructed
              if (temporary_resource || always_single.Contains(pair.Key))
              {
                program_cmd.PrefixArguments(pair.Value);
                break;
              }
            }
          }
          return new[] { program_cmd.Program, program_cmd.Arguments };
        }
      }
      catch
      {
      }
      // Any failure, or no program found, ends in Notepad with the path quoted, so a caller always
      // gets a program and an argument.
      return new[] { "notepad.exe", "\"" + full_path + "\"" };
    }

    /// <summary>
    /// Automatically select IDLE as the default Python .py editor
    /// Preserves the "Edit with IDLE" rather than recreating the value based upon the current version of python "1" or do you have the bandwidth to change this whenever
    /// a version of python is upgraded
    /// </summary>
    /// <returns></returns>
    public static string IdleCommand()
    {
      // Reads the command of the IDLE verb under Python.File. A missing key gives a null command,
      // and Split then throws, so callers wrap this in try/catch.
      string shell_open_cmd;
      using (var idle_key = Registry.ClassesRoot.OpenSubKey(Path.Combine("Python.File", "shell", IdleKey)))
        shell_open_cmd = Registry.GetValue(Path.Combine(
          idle_key?.Name, "command"), null, null)?.ToString();
      var shell_parts = shell_open_cmd.Split(' ');
      // The first space-separated token, without quotes, is taken as the executable. It is checked
      // on disk before the full command is returned.
      var file_path = shell_parts[0].Trim('"');
      if (File.Exists(file_path))
      {
        return shell_open_cmd;
      }
      return null;
    }

    /// <summary>
    /// Some IDE's record the open with location for example PyCharm 
    ///      "pycharm64.exe\shell\Edit with PyCharm\command" Generically is ("%1") which is an edit operation but
    /// For Atom you get atom.cmd which is a shell which is an open operation 
    /// and .sh which is not a option you would select. 
    /// Additionally there are options for loading the file in a new application instance 
    /// so we need to figure out a way to automatically use more complex options provided by a particular IDE.
    /// 
    /// In this case "Edit with IDLE (ArcGIS Pro)" didn't have the proper edit verb therefore we use this function 
    /// to search through each verb and get its equivalent ole name key:
    /// for example:
    ///     kite.Script\shell
    ///       edit
    ///       install
    ///       Edit with IDLE
    ///       open
    ///       Edit with IDLE (ArcGIS Pro)
    /// </summary>
    /// <param name="ext"></param>
    /// <returns></returns>
    private static string get_system_open_with2(string ext)
    {
      try
      {
        // The default value of the extension key names the class whose shell verbs are searched.
        var ole_name = Registry.GetValue(Path.Combine(Registry.ClassesRoot.Name, ext), null, null)?.ToString();
        if (ole_name == null)
          return null;
        using (var subkey = Registry.ClassesRoot.OpenSubKey(Path.Combine(ole_name, "shell")))
        {
          // The IDLE verb is tried first. After it comes the first verb named "open" or starting
          // with "edit". The first verb whose command points to an existing program is used.
          var names = new List<string>
            {
              IdleKey
            };
          names.Add(subkey?.GetSubKeyNames().FirstOrDefault(it => it == "open" || it.StartsWith("edit", StringComparison.CurrentCultureIgnoreCase)));
          foreach (var name in names)
          {
            var subValue = Registry.GetValue(Path.Combine(subkey?.Name, name, "command"), null, null)?.ToString();
            if (!string.IsNullOrEmpty(subValue) && new EditorCmd(subValue).ProgramExists)
            {
              return subValue;
            }
          }
        }
      }
      catch
      {
      }
      return null;
    }

    /// <summary>
    /// Preferably get the "open with" or "edit" /edit verbs. Fallback to using the SendTo for NPP
    /// </summary>
    /// <param name="file_ext"></param>
    /// <returns></returns>
    public static string get_system_open_with(string file_ext)
    {
      //https://www.pinvoke.net/default.aspx/shlwapi/AssocQueryString.html
      uint pcchOut = pcchOut = 1024;
      var pszOut = new System.Text.StringBuilder((int)pcchOut);
      // ASSOCF_VERIFY makes the lookup fail when the associated program is missing. A zero result
      // means success, and pszOut then holds the command line.
      var result = NativeMethods.AssocQueryString(NativeMethods.AssocF.ASSOCF_VERIFY, NativeMethods.AssocStr.ASSOCSTR_COMMAND, file_ext, null, pszOut, ref pcchOut);
      //varify has the effect of ensure the program pointed to exists
      if (result == 0)
      {
        var progId = pszOut.ToString();
        if (file_ext.Equals(".py", StringComparison.CurrentCultureIgnoreCase))
        {
          // A .py file associated with the interpreter itself would run the script instead of
          // opening it, so an editor verb is searched for instead.
          if (progId.Contains("python.exe") || progId.Contains("pythonw.exe") || progId.Contains("py.exe"))
          {
            //This should be the python.exe as an "open" verb registered by the user. Search IDLE for this.
            //Looking up via NativeMethods gives the user a dialogue box that says Do you want to permanently change the open with IDLE to xx...
            return get_system_open_with2(file_ext);
          }
        }
        return progId;
      }

      //We couldn't look it up using NativeMethods lets try the IDLE command
      if (file_ext.Equals(".py", StringComparison.CurrentCultureIgnoreCase))
      {
        try
        {
          return IdleCommand();
        }
        catch 
        { 
        }
      }
      return null;
    }

    #endregion

    #region Statistics
    public int MaxStatsItems
    {
      get { return _v.maxStatsItems; }
      set
      {
        SetProperty(ref _v.maxStatsItems, value, () => MaxStatsItems);
      }
    }

    public bool ShowMostUsed
    {
      get { return _v.bMostUsed; }
      set
      {
        SetProperty(ref _v.bMostUsed, value, () => ShowMostUsed);
      }
    }
    #endregion

    #region restore/save
    public void SaveToProfile()
    {
      //write options to the file
      ArcGIS.Desktop.GeoProcessing.Properties.Settings.Default.ShortenedDataPath = ShortenedDataPath;
      ArcGIS.Desktop.GeoProcessing.Properties.Settings.Default.AutoOpenDetails = AutoOpenDetails;
      ArcGIS.Desktop.GeoProcessing.Properties.Settings.Default.EnableUndo = EnableUndo;
      ArcGIS.Desktop.GeoProcessing.Properties.Settings.Default.AddHistoryItem = AddHistoryItem;
      ArcGIS.Desktop.GeoProcessing.Properties.Settings.Default.OverwriteOutput = OverWriteOutput;
      ArcGIS.Desktop.GeoProcessing.Properties.Settings.Default.DisplayDisableParams = DisplayDisabledParams;
      ArcGIS.Desktop.GeoProcessing.Properties.Settings.Default.LogOperations = LogOperations;
      ArcGIS.Desktop.GeoProcessing.Properties.Settings.Default.LogLineage = LogLineage;
      ArcGIS.Desktop.GeoProcessing.Properties.Settings.Default.RemoveOverwrittenLayers = RemoveOverwrittenLayers;
      ArcGIS.Desktop.GeoProcessing.Properties.Settings.Default.ScriptEditor = ScriptEditor;
      ArcGIS.Desktop.GeoProcessing.Properties.Settings.Default.MaxConcurrentThreads = MaxConcurrentThreads;
      ArcGIS.Desktop.GeoProcessing.Properties.Settings.Default.StatsDisplayCount = MaxStatsItems;
      ArcGIS.Desktop.GeoProcessing.Properties.Settings.Default.StatsAsMostUsed = ShowMostUsed;
      ArcGIS.Desktop.GeoProcessing.Properties.Settings.Default.AnalysisForPro = AnalysisForPro;
      ArcGIS.Desktop.GeoProcessing.Properties.Settings.Default.GpProgressCloseOnCompletion = GpProgressCloseOnCompletion;
      ArcGIS.Desktop.GeoProcessing.Properties.Settings.Default.AddOutputsToMap = AddOutputsToMap;
      // Marks that the user has saved options at least once. LoadFromProfile reads this flag to
      // decide whether the administrator's lineage value replaces the saved one.
      ArcGIS.Desktop.GeoProcessing.Properties.Settings.Default.OptionSettingsModified = true;
      ArcGIS.Desktop.GeoProcessing.Properties.Settings.Default.Save();
    }

    /// <summary>
    /// Writes only the named option and only when it changed. AddHistoryItem is saved but never
    /// counts as a change in the return value.
    /// </summary>
    internal bool SaveOptionToProfile(string optionName, bool optionValue)
    {
      bool optionsChanged = false;
      if (optionName == "OverwriteOutput")
      {
        if(OverWriteOutput != optionValue)
        {
          OverWriteOutput = optionValue;
          ArcGIS.Desktop.GeoProcessing.Properties.Settings.Default.OverwriteOutput = optionValue;
          ArcGIS.Desktop.GeoProcessing.Properties.Settings.Default.Save();
          optionsChanged = true;
        }
      }
      else if (optionName == "RemoveOverwrittenLayers")
      {
        if(RemoveOverwrittenLayers != optionValue)
        {
          RemoveOverwrittenLayers = optionValue;
          ArcGIS.Desktop.GeoProcessing.Properties.Settings.Default.RemoveOverwrittenLayers = optionValue;
          ArcGIS.Desktop.GeoProcessing.Properties.Settings.Default.Save();
          optionsChanged = true;
        }
      }
      else if (optionName == "AddOutputsToMap")
      {
        if(AddOutputsToMap != optionValue)
        {
          AddOutputsToMap = optionValue;
          ArcGIS.Desktop.GeoProcessing.Properties.Settings.Default.AddOutputsToMap = optionValue;
          ArcGIS.Desktop.GeoProcessing.Properties.Settings.Default.Save();
          optionsChanged = true;
        }
      }
      else if (optionName == "AddHistoryItem")
      {
        if(AddHistoryItem != optionValue)
        {
          AddHistoryItem = optionValue;
          ArcGIS.Desktop.GeoProcessing.Properties.Settings.Default.AddHistoryItem = optionValue;
          ArcGIS.Desktop.GeoProcessing.Properties.Settings.Default.Save();
        }
      }
      return optionsChanged;
    }

    public void LoadFromProfile()
    {
      //read options from the file, any changed engine option has to be synchronized
      var settings = ArcGIS.Desktop.GeoProcessing.Properties.Settings.Default;

      // Each engine option sets the sync flag only when the stored value differs from the one in
      // memory. Each compare must come before its assignment.
      if (_v.overwriteOutput != settings.OverwriteOutput)
        IsSynchronizeWithEngine = true;
      _v.overwriteOutput = settings.OverwriteOutput;

      if (_v.displayDisabledParams != settings.DisplayDisableParams)
        IsSynchronizeWithEngine = true;
      _v.displayDisabledParams = settings.DisplayDisableParams;

      if (_v.shortenedDataPath != settings.ShortenedDataPath)
        IsSynchronizeWithEngine = true;
      _v.shortenedDataPath = settings.ShortenedDataPath;

      if (_v.autoOpenDetails != settings.AutoOpenDetails)
        IsSynchronizeWithEngine = true;
      _v.autoOpenDetails = settings.AutoOpenDetails;

      if (_v.enableUndo != settings.EnableUndo)
        IsSynchronizeWithEngine = true;
      _v.enableUndo = settings.EnableUndo;

      if (_v.addHistoryItem != settings.AddHistoryItem)
        IsSynchronizeWithEngine = true;
      _v.addHistoryItem = settings.AddHistoryItem;

      if (_v.logOperations != settings.LogOperations)
        IsSynchronizeWithEngine = true;
      _v.logOperations = settings.LogOperations;

      if (_v.logLineage != settings.LogLineage)
        IsSynchronizeWithEngine = true;
      _v.logLineage = settings.LogLineage;

      //the administrator may have set or locked the lineage option
      AdministratorSetting<bool> lineage_setting = GeoprocessingSettings.RecordGPHistoryInMetadata;
      if (!(lineage_setting is null))
      {
        // The administrator value applies until the user has saved options, and always while it is
        // locked. A lock also disables the lineage control.
        if (!settings.OptionSettingsModified || lineage_setting.IsLocked)
          _v.logLineage = lineage_setting.GetValue();

        if (lineage_setting.IsLocked)
        {
          _v.logLineageEnabled = false;
          _v.logLineageLocked = true;
        }
        else
        {
          _v.logLineageEnabled = true;
          _v.logLineageLocked = false;
        }
      }
      else
      {
        _v.logLineageEnabled = true;
        _v.logLineageLocked = false;
      }

      if (_v.removeOverwrittenLayers != settings.RemoveOverwrittenLayers)
        IsSynchronizeWithEngine = true;
      if (_v.addOutputsToMap != settings.AddOutputsToMap)
        IsSynchronizeWithEngine = true;
      _v.removeOverwrittenLayers = settings.RemoveOverwrittenLayers;
      _v.addOutputsToMap = settings.AddOutputsToMap;

      _v.scriptEditor = settings.ScriptEditor;
      _v.maxConcurrentThreads = settings.MaxConcurrentThreads;
      _v.maxStatsItems = settings.StatsDisplayCount;
      _v.bMostUsed = settings.StatsAsMostUsed;
      _v.analysisForPro = settings.AnalysisForPro;
      _v.gpProgressCloseOnCompletion = settings.GpProgressCloseOnCompletion;
    }

    public override bool Equals(object obj)
    {
      return obj is GPOptions other && _v.Equals(other._v);
    }

    public override int GetHashCode()
    {
      return _v.GetHashCode();
    }

    //Allow a single language pack to reside on different installations of Python with different python IDE extensions
    //This doesn't really affect Adding new languages after initial installation since that is unlikely, however the user
    //may switch to a brand new python installation with a new IDE so this should be able to synchronize itself. 
    public static IReadOnlyDictionary<string, string> ide_programs = new Dictionary<string, string>()
        {
          {"atom.exe", "-n" },      //https://github.com/atom/atom/blob/master/docs/cli.md
          {"code.exe", "-n -w" },   //https://code.visualstudio.com/docs/editor/command-line
          {"code.cmd", "-n -w" },   //ditto
          {"notepad++.exe", "-multiInst" },
          {"pycharm64.exe", "--temp-project" },
          {"pyscripter.exe", "--newinstance" },
          {"pythonwin.exe", "/new" },
          {"spyder.exe", "--new-instance" }, //only newer versions see if the file is open in the existing spyder process yet and fails if it is.
          {"subl.exe", "-n" },      //https://www.sublimetext.com/docs/command_line.html
          {"sublime_text.exe", "-n" }, //I'm not sure which verb will contain the long path. According to Stack Overflow subl is an alias for sublime_text.exe
          {"wing.exe", "--new"} //https://wingware.com/doc/editor/command-line-options and https://wingware.com/doc/get-help/using-wing-from-visual-studio
        };
    /// <summary>
    /// These editors get their flag even for files outside the temporary resources folder.
    /// </summary>
    public static IReadOnlyList<string> always_single = new List<string>() {
      "notepad++.exe",  //Allow the user to keep 1 NPP around only for tools 
      "pycharm64.exe",  //Seems to do nothing
      "subl.exe", //Sublime and LFS
      "sublime_text.exe"
    };

    #region helper classes
    //We need to handle the possibility of an arguments
    public class EditorCmd
    {
      /// <summary>
      /// The command may hold a "%1" placeholder for the file. Without one, the file path is
      /// appended in quotes.
      /// </summary>
      public EditorCmd(string command, string file_path = "")
      {
        Init(command, file_path);
      }
      public string Program { get; set; }
      public bool ProgramExists => File.Exists(Program);
      public string ProgramExt => Path.GetExtension(Program).ToLower();
      public string CommandString { get; set; }
      public string Arguments { get; set; }
      public string FilePath { get; set; }
      public string FileExt
      {
        get
        {
          string ext = Path.GetExtension(FilePath).ToLower();
          // Python toolboxes (.pyt) are looked up with the .py association.
          if (ext == ".pyt")
            ext = ".py";
          return ext;
        }
      }
      public void UseIdle()
      {
        try
        {
          UpdateProgram(IdleCommand());
        }
        catch
        {
        }
      }
      public void UpdateProgram(string updated_program)
      {
        if (!string.IsNullOrEmpty(updated_program))
          Init(updated_program, FilePath);
      }
      public void PrefixArguments(string prefix = "")
      {
        // With an empty prefix, Arguments simply gets a leading space.
        Arguments = $"{prefix} {Arguments}";
      }
      private void Init(string command, string file_path)
      {
        FilePath = file_path;
        CommandString = command.Contains("%1") ? command.Replace("%1", file_path) : command + " \"" + file_path + "\"";
        // Splits on spaces that are outside double quotes. For example, "C:\A B\ed.exe" -n "x.py"
        // gives three parts.
        var args = Regex.Split(CommandString, "(?<=^[^\"]*(?:\"[^\"]*\"[^\"]*)*) (?=(?:[^\"]*\"[^\"]*\")*[^\"]*$)");
        // Leading parts are joined one more at a time until they name an existing file, so
        // unquoted paths with spaces still resolve. The loop stops one short, so the last part is
        // never the program. When nothing matches, Program is null and ProgramExists is false.
        for (var pos = 1; pos < args.Length; pos++)
        {
          try
          {
            var program = string.Join(" ", args.Take(pos)).Trim(' ', '\'', '"');
            if (new FileInfo(program).Exists)
            {
              Program = program;
              Arguments = string.Join(" ", args.Skip(pos));
              return;
            }
          }
          catch { }
        }
        Program = null;
        Arguments = null;
      }
    }
    #endregion
    #endregion

    #region variables
    private struct values
    {
      public bool displayDisabledParams;
      public bool overwriteOutput;
      public bool shortenedDataPath;
      public bool autoOpenDetails;
      public bool enableUndo;
      public bool addHistoryItem;
      public bool logOperations;
      public bool logLineage;
      public bool logLineageEnabled;
      public bool logLineageLocked;
      public bool removeOverwrittenLayers;
      public string scriptEditor;
      public int maxConcurrentThreads;
      public int maxStatsItems;
      public bool bMostUsed;
      public bool analysisForPro;
      public bool gpProgressCloseOnCompletion;
      public bool addOutputsToMap;
    }
    private const string IdleKey = "Edit with IDLE (ArcGIS Pro)";

    #region Bridge to Core
    public bool IsSynchronizeWithEngine = false;
    #endregion
    #endregion

  }
  #endregion
}
