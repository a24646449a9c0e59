/*
 * Holds the geoprocessing user options in one value struct, exposes them as change-notifying
 * properties, and copies them to and from the application settings by reflection over three
 * attributes. SettingsName links a property to a settings property, AdminSettingsName links it to
 * an administrator setting that can override or lock it, and IsSynchronizeWithEngine marks
 * properties whose change raises the IsSynchronizeWithEngine flag. LoadFromProfile reads the
 * stored values and then applies the admin values. SaveToProfile and SaveOptionToProfile write the
 * values back and save them. The three message-level options are bits of one enum field, stored
 * together as one uint. EditorCmd and the static helpers choose the program and arguments for
 * opening a script: the user's editor option, then the file association and registry shell verbs,
 * then notepad.
 */
namespace ArcGIS.Desktop.Internal.GeoProcessing
{
	using ArcGIS.Desktop.Framework.Contracts;
	using ArcGIS.Desktop.GeoProcessing;
	using Microsoft.Win32;
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Reflection;
	using System.Resources;
	using System.Text;
	using System.Text.RegularExpressions;
	using System.Windows;
	public sealed class GPOptions : PropertyChangedBase
	{
		/// <summary>
		/// The bits combine, so CommandSyntax together with Diagnostics is 6, and Normal (0) means
		/// no extra message kinds.
		/// </summary>
		[Flags]
		private enum GPMessageLevel
		{
			Normal = 0,
			ProjectionTransformation = 1,
			CommandSyntax = 2,
			Diagnostics = 4,
		}
		/// <summary>
		/// SetProperty and SaveOptionToProfile only test whether this attribute is present on a
		/// property.
		/// </summary>
		[AttributeUsage(AttributeTargets.Property, Inherited = false, AllowMultiple = false)]
		public sealed class IsSynchronizeWithEngineAttribute : Attribute
		{
			public string propName;
			public IsSynchronizeWithEngineAttribute(string name)
			{
				propName = name;
			}
		}
		/// <summary>
		/// LoadFromProfile and SaveToProfile skip any public property without this attribute;
		/// propName must match a property name on the Settings class.
		/// </summary>
		[AttributeUsage(AttributeTargets.Property, Inherited = false, AllowMultiple = false)]
		public sealed class SettingsNameAttribute : Attribute
		{
			public string propName;
			public SettingsNameAttribute(string name)
			{
				propName = name;
			}
		}
		/// <summary>
		/// propName names a public static property of GeoprocessingSettings, which
		/// get_adminsetting_value reads by reflection.
		/// </summary>
		[AttributeUsage(AttributeTargets.Property, Inherited = false, AllowMultiple = false)]
		public sealed class AdminSettingsNameAttribute : Attribute
		{
			public string propName;
			public AdminSettingsNameAttribute(string name)
			{
				propName = name;
			}
		}
		/// <summary>
		/// The admin property's value is expected to expose an IsLocked property and a
		/// parameterless GetValue method; the result is what GetValue returns. Any exception, such
		/// as an unknown propName, gives null with locked left false.
		/// </summary>
		private static object get_adminsetting_value(string propName, out bool locked)
		{
			locked = false;
			try
			{
				var prop = typeof(ArcGIS.Desktop.Internal.Framework.GeoprocessingSettings).GetProperty(propName, BindingFlags.Public | BindingFlags.Static);
				var admin_setting = prop.GetValue(null);
				if (admin_setting != null)
				{
					// IsLocked is read before GetValue, so locked is already set if GetValue then
					// throws.
					var r = prop.PropertyType.GetProperty("IsLocked").GetValue(admin_setting);
					if (r is bool isLocked)
						locked = isLocked;
					return prop.PropertyType.GetMethod("GetValue").Invoke(admin_setting, null);
				}
				return admin_setting;
			}
			catch
			{
			}
			return null;
		}
		private static bool get_admin_setting_lock(string propName)
		{
			get_adminsetting_value(propName, out var lck);
			return lck;
		}
		/// <summary>
		/// These static initializers run once when the type is initialized, so the lock flags
		/// reflect the admin settings at that moment only.
		/// </summary>
		public static bool LogLineageLocked { get; private set; } = get_admin_setting_lock("RecordGPHistoryInMetadata");
		public static bool RemoveOverwrittenLayersLocked { get; private set; } = get_admin_setting_lock("RemoveOverwrittenLayers");
		public static bool EnableUndoLocked { get; private set; } = get_admin_setting_lock("EnableUndo");
		public static bool AddHistoryItemLocked { get; private set; } = get_admin_setting_lock("AddHistoryItem");
		public static bool AddOutputsToMapLocked { get; private set; } = get_admin_setting_lock("AddOutputsToMap");
		public static bool ShowToggleToAddOutputsToMapLocked { get; private set; } = get_admin_setting_lock("ShowToggleToAddOutputs");
		public static bool MessageLevel_ProjectionTransformationLocked { get; private set; } = get_admin_setting_lock("MessageLevelProjectionTransformation");
		public static bool MessageLevel_CommandSyntaxLocked { get; private set; } = get_admin_setting_lock("MessageLevelCommandSyntax");
		public static bool MessageLevel_DiagnosticsLocked { get; private set; } = get_admin_setting_lock("MessageLevelDiagnostics");

		/// <summary>
		/// Set to true by SetProperty for marked properties and by the message-level setters;
		/// nothing in this class sets it back to false.
		/// </summary>
		public bool IsSynchronizeWithEngine;
		/// <summary>
		/// This hides the base SetProperty. The base call returns true only when the value changed
		/// and the change was announced. The caller's member name is then looked up as a public
		/// property of this type, so this must be called from a property setter.
		/// </summary>
		private bool SetProperty<T>(ref T backingField, T value, [System.Runtime.CompilerServices.CallerMemberName] string name = "")
		{
			if (base.SetProperty(ref backingField, value, name))
			{
				var prop = this.GetType().GetProperty(name);
				if (Attribute.IsDefined(prop, typeof(IsSynchronizeWithEngineAttribute)))
					IsSynchronizeWithEngine = true;

				return true;
			}

			return false;
		}
		/// <summary>
		/// Keeping every option in one struct lets copy transfer all of them in one assignment and
		/// lets Equals compare them field by field.
		/// </summary>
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
			public bool removeOverwrittenLayers;
			public string scriptEditor;
			public int maxConcurrentThreads;
			public int maxStatsItems;
			public bool bMostUsed;
			public bool analysisForPro;
			public bool gpProgressCloseOnCompletion;
			public bool addOutputsToMap;
			public int fieldsSorting;
			public bool fieldsShowAlias;
			public GPMessageLevel messageLevel;
			public int maxSuggestions;
			public bool useSemanticSearch;
			public bool addToTopOfMapContents;
			public bool showToastNotification;
			public bool showToggleToAddOutputs;
			public bool browseToParameterValue;
			public bool browseToParameterType;
		}
		private values _v;
		/// <summary>
		/// The struct assignment replaces every option at once, but raises no PropertyChanged and
		/// leaves IsSynchronizeWithEngine as it is.
		/// </summary>
		internal void copy(GPOptions from)
		{ _v = from._v; }

		[SettingsName(nameof(GpProgressCloseOnCompletion))]
		public bool GpProgressCloseOnCompletion
		{
			get { return _v.gpProgressCloseOnCompletion; }
			set { SetProperty(ref _v.gpProgressCloseOnCompletion, value); }
		}

		/// <summary>
		/// Because of IsSynchronizeWithEngine, an actual change here also sets the
		/// IsSynchronizeWithEngine field.
		/// </summary>
		[SettingsName("LogOperations")]
		[IsSynchronizeWithEngine("LogOperations")]
		public bool LogOperations
		{
			get { return _v.logOperations; }
			set { SetProperty(ref _v.logOperations, value); }
		}

		/// <summary>
		/// The admin setting has a different name from the user setting, RecordGPHistoryInMetadata,
		/// which is also the name LogLineageLocked reads.
		/// </summary>
		[SettingsName("LogLineage")]
		[AdminSettingsName("RecordGPHistoryInMetadata")]
		[IsSynchronizeWithEngine("LogLineage")]
		public bool LogLineage
		{
			get { return _v.logLineage; }
			set { SetProperty(ref _v.logLineage, value); }
		}

		[SettingsName("RemoveOverwrittenLayers")]
		[IsSynchronizeWithEngine("RemoveOverwrittenLayers")]
		public bool RemoveOverwrittenLayers
		{
			get { return _v.removeOverwrittenLayers; }
			set { SetProperty(ref _v.removeOverwrittenLayers, value); }
		}

		/// <summary>
		/// The property is spelled OverWriteOutput, but the attribute string OverwriteOutput is
		/// what links it to the settings.
		/// </summary>
		[SettingsName("OverwriteOutput")]
		[IsSynchronizeWithEngine("OverwriteOutput")]
		public bool OverWriteOutput
		{
			get { return _v.overwriteOutput; }
			set { SetProperty(ref _v.overwriteOutput, value); }
		}

		[SettingsName("ShortenedDataPath")]
		public bool ShortenedDataPath
		{
			get { return _v.shortenedDataPath; }
			set { SetProperty(ref _v.shortenedDataPath, value); }
		}

		[SettingsName("BrowseToParameterValue")]
		public bool BrowseToParameterValue
		{
			get { return _v.browseToParameterValue; }
			set { SetProperty(ref _v.browseToParameterValue, value); }
		}

		[SettingsName("BrowseToParameterType")]
		public bool BrowseToParameterType
		{
			get { return _v.browseToParameterType; }
			set { SetProperty(ref _v.browseToParameterType, value); }
		}

		[SettingsName("FieldsSorting")]
		public int FieldsSorting
		{
			get { return _v.fieldsSorting; }
			set { SetProperty(ref _v.fieldsSorting, value); }
		}

		[SettingsName("FieldsShowAlias")]
		public bool FieldsShowAlias
		{
			get { return _v.fieldsShowAlias; }
			set { SetProperty(ref _v.fieldsShowAlias, value); }
		}

		[SettingsName("AutoOpenDetails")]
		public bool AutoOpenDetails
		{
			get { return _v.autoOpenDetails; }
			set { SetProperty(ref _v.autoOpenDetails, value); }
		}

		[SettingsName("EnableUndo")]
		[AdminSettingsName("EnableUndo")]
		public bool EnableUndo
		{
			get { return _v.enableUndo; }
			set { SetProperty(ref _v.enableUndo, value); }
		}

		[SettingsName("AddHistoryItem")]
		[AdminSettingsName("AddHistoryItem")]
		public bool AddHistoryItem
		{
			get { return _v.addHistoryItem; }
			set { SetProperty(ref _v.addHistoryItem, value); }
		}

		[SettingsName("DisplayDisabledParams")]
		public bool DisplayDisabledParams
		{
			get { return _v.displayDisabledParams; }
			set { SetProperty(ref _v.displayDisabledParams, value); }
		}

		[SettingsName("ShowToastNotification")]
		public bool ShowToastNotification
		{
			get { return _v.showToastNotification; }
			set { SetProperty(ref _v.showToastNotification, value); }
		}

		[SettingsName("AnalysisForPro")]
		[IsSynchronizeWithEngine("AnalysisForPro")]
		public bool AnalysisForPro
		{
			get { return _v.analysisForPro; }
			set { SetProperty(ref _v.analysisForPro, value); }
		}

		/// <summary>
		/// No range check is applied here; any int is stored.
		/// </summary>
		[SettingsName("MaxConcurrentThreads")]
		public int MaxConcurrentThreads
		{
			get { return _v.maxConcurrentThreads; }
			set { SetProperty(ref _v.maxConcurrentThreads, value); }
		}

		[SettingsName("ScriptEditor")]
		public string ScriptEditor
		{
			get { return _v.scriptEditor; }
			set { SetProperty(ref _v.scriptEditor, value); }
		}

		/// <summary>
		/// Maps a lower-case editor file name to the argument that opens a new instance or window.
		/// GetScriptEditorAny looks it up with the indexer, so every name in always_single must
		/// also be a key; all four currently are.
		/// </summary>
		public static IReadOnlyDictionary<string, string> ide_programs = new Dictionary<string, string>() { { "atom.exe", "-n" },
			{ "code.exe", "-n -w" }, { "code.cmd", "-n -w" }, { "notepad++.exe", "-multiInst" }, { "pycharm64.exe", "--temp-project" }, { "pyscripter.exe", "--newinstance" }, { "pythonwin.exe", "/new" },
			{ "spyder.exe", "--new-instance" }, { "subl.exe", "-n" }, { "sublime_text.exe", "-n" }, {"wing.exe","--new"}
		};
		/// <summary>
		/// These editors get their new-instance argument even for non-temporary files.
		/// </summary>
		public static IReadOnlyList<string> always_single = new List<string>() { "notepad++.exe", "pycharm64.exe", "subl.exe", "sublime_text.exe" };

		/// <summary>
		/// Splits a shell command line into an existing program path and its remaining arguments,
		/// with the target file put into the command.
		/// </summary>
		public sealed class EditorCmd
		{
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
			/// <summary>
			/// A .pyt file is treated as .py, so it uses the Python file association.
			/// </summary>
			public string FileExt
			{
				get
				{
					string x = Path.GetExtension(FilePath).ToLower();
					if (x == ".pyt") x = ".py";
					return x;
				}
			}
			/// <summary>
			/// Replaces the program with the IDLE shell command and keeps FilePath. If the lookup
			/// throws or finds nothing, the command stays as it was.
			/// </summary>
			public void UseIdle()
			{
				try
				{
					UpdateProgram(GPOptions.IdleCommand());
				}
				catch
				{
				}
			}
			/// <summary>
			/// A null or empty command is ignored, which keeps the current Program and Arguments.
			/// </summary>
			public void UpdateProgram(string updated_program)
			{
				if (!string.IsNullOrEmpty(updated_program))
					Init(updated_program, FilePath);
			}
			/// <summary>
			/// The prefix and a space come before the old arguments, so "-n" with "\"C:\\a.py\""
			/// gives "-n \"C:\\a.py\"".
			/// </summary>
			public void PrefixArguments(string prefix = "")
			{
				string args = prefix + " " + Arguments;
				Arguments = string.Concat(new ReadOnlySpan<string>(in args));
			}
			private void Init(string command, string file_path)
			{
				FilePath = file_path;
				// With %1 the path goes in unquoted, so any quotes around %1 in the command apply.
				// Without %1 the path is appended in quotes.
				CommandString = command.Contains("%1") ? command.Replace("%1", file_path) : command + " \"" + file_path + "\"";
				//If the %1 argument isn’t found in the string, the file path is concatenated at the end of the string
				var args = Regex.Split(CommandString, "(?<=^[^\"]*(?:\"[^\"]*\"[^\"]*)*) (?=(?:[^\"]*\"[^\"]*\")*[^\"]*$)");

				// Tries longer and longer leading token groups as the program path, so unquoted
				// paths with spaces are found. For C:\Program Files\ed.exe "C:\a.py", i=1 tests
				// C:\Program, and i=2 finds C:\Program Files\ed.exe and leaves "C:\a.py" as the
				// arguments. At least one token is always left as arguments.
				for (int i = 1; i < args.Length; i++)
				{
					try
					{
						string test_path = string.Join(" ", args.Take(i)).Trim(' ', '\'', '"');
						if (new FileInfo(test_path).Exists)
						{
							Program = test_path;
							Arguments = string.Join(" ", args.Skip(i));
							return;
						}
					}
					catch { }//ignore no match
				}
				// When no leading group names an existing file, both are null, and ProgramExists
				// is then false.
				Program = null;
				Arguments = null;
			}
		}

		/// <summary>
		/// Returns {program, arguments}. The user's editor option is used only if its program
		/// exists and is a .bat, .cmd or .exe file; otherwise the system association for the file's
		/// extension is used. Any exception, or no existing program, falls back to notepad with the
		/// quoted path.
		/// </summary>
		public static string[] GetScriptEditorAny(string full_path, bool temporary_resource = false)
		{
			try
			{
				string useroption = GeoprocessingModule.GetOptions().ScriptEditor;
				EditorCmd ecmd = new(useroption, full_path);
				string[] scripts = [".bat", ".cmd"];
				var exes = new List<string>(scripts) { ".exe" };
				//tests requirements.
				if (string.IsNullOrEmpty(useroption) || !ecmd.ProgramExists || !exes.Contains(ecmd.ProgramExt))
				{
					ecmd.UpdateProgram(get_system_open_with(ecmd.FileExt));
				}
				// A batch or cmd launcher is replaced with IDLE for a temporary resource.
				if (temporary_resource && scripts.Contains(ecmd.ProgramExt))
				{
					ecmd.UseIdle();
				}
				if (ecmd.ProgramExists)
				{
					// Only the file name is matched, so the new-instance argument applies to a
					// known editor wherever it is installed. For a temporary resource whose editor
					// is not in ide_programs, the indexer throws and the outer catch returns the
					// notepad fallback.
					string lower_case = Path.GetFileName(ecmd.Program).ToLower();//just checking the filename so we're testing known IDEs. obscure paths that don't have the same IDE name will fail.
					if (temporary_resource || always_single.Contains(lower_case))
						ecmd.PrefixArguments(ide_programs[lower_case]);
					return new string[2] { ecmd.Program, ecmd.Arguments };
				}
			}
			catch { }

			//no method to open file found
			return new string[2] { "notepad.exe", "\"" + full_path + "\"" };
		}

		/// <summary>
		/// Name of the shell verb under the Python.File class in HKEY_CLASSES_ROOT whose command
		/// value is read.
		/// </summary>
		private const string IdleKey = "Edit with IDLE (ArcGIS Pro)";
		/// <summary>
		/// Reads the default value of Python.File\shell\&lt;IdleKey&gt;\command. The text before
		/// the first space, without quotes, is taken as the program. The full command is returned
		/// only when that file exists, otherwise null.
		/// </summary>
		public static string IdleCommand()
		{
			string z;
			using (var idle_key = Registry.ClassesRoot.OpenSubKey(Path.Combine("Python.File", "shell", IdleKey)))
				z = Registry.GetValue(Path.Combine(
					idle_key?.Name, "command"), null, null)
					?.ToString();
			string test = z.Split(' ')[0].Trim('"');

			//If the program does not exist then it does not return said value.
			if (File.Exists(test))
			{
				return z;
			}
			return null;
		}
		/// <summary>
		/// Finds the ProgID from the default value of HKEY_CLASSES_ROOT\&lt;ext&gt;. It then tries
		/// the IDLE verb first, followed by the first shell subkey named "open" or starting with
		/// "edit". It returns the first command whose program exists, and null when none does or
		/// anything throws.
		/// </summary>
		private static string get_system_open_with2(string ext)
		{
			try
			{
				var prog_id = Registry.GetValue(Path.Combine(Registry.ClassesRoot.Name, ext), null, null);
				if (prog_id == null)
					return null;

				List<string> commands = new List<string>() { IdleKey };
				using (RegistryKey find_key = Registry.ClassesRoot.OpenSubKey(Path.Combine(prog_id.ToString(), "shell")))
				{
					// If no subkey matches, FirstOrDefault adds null as the second candidate.
					commands.Add(find_key?.GetSubKeyNames().FirstOrDefault((it) => it == "open" || it.StartsWith("edit", StringComparison.CurrentCultureIgnoreCase)));
					//return first one available
					foreach (string c in commands)
					{
						string z = Registry.GetValue(Path.Combine(find_key?.Name, c, "command"), null, null)
							?.ToString();
						if (!string.IsNullOrEmpty(z) && new EditorCmd(z).ProgramExists)
						{ return z; }
					}
				}
			}
			catch
			{
			}

			return null;
		}
		/// <summary>
		/// Asks the shell for the verified command associated with the extension, in a buffer of
		/// 1024 characters; zero from AssocQueryString means success.
		/// </summary>
		public static string get_system_open_with(string file_ext)
		{
			uint l;
			const int size = 1024;
			l = l = size;
			StringBuilder sb = new StringBuilder(size);
			if (NativeMethods.AssocQueryString(NativeMethods.AssocF.ASSOCF_VERIFY, NativeMethods.AssocStr.ASSOCSTR_COMMAND, file_ext, null, sb, ref l) == 0)
			{
				string r = sb.ToString();
				// For .py, an association that runs a Python interpreter would execute the script
				// rather than edit it, so an edit verb is searched for instead.
				if (file_ext.Equals(".py", StringComparison.CurrentCultureIgnoreCase)
					&& (r.Contains("python.exe") || r.Contains("pythonw.exe") || r.Contains("py.exe")))
				{
					//do not bother with default editor that executes the script
					return get_system_open_with2(file_ext);
				}
				return r;//This is a registered application to open files with.
			}

			// If there is no association for .py, IDLE is tried; a throw or a missing IDLE gives
			// null.
			if (file_ext.Equals(".py", StringComparison.CurrentCultureIgnoreCase))
			{
				try
				{
					return IdleCommand();
				}
				catch { }
			}
			return null;
		}
		/// <summary>
		/// The property and settings names differ; StatsDisplayCount is the stored name.
		/// </summary>
		[SettingsName("StatsDisplayCount")]
		public int MaxStatsItems
		{
			get { return _v.maxStatsItems; }
			set { SetProperty(ref _v.maxStatsItems, value); }
		}

		[SettingsName("StatsAsMostUsed")]
		public bool ShowMostUsed
		{
			get { return _v.bMostUsed; }
			set { SetProperty(ref _v.bMostUsed, value); }
		}
		[SettingsName("MaxSuggestions")]
		public int MaxSuggestions
		{
			get { return _v.maxSuggestions; }
			// Values outside -4 to 4 are dropped silently with no notification, also during
			// LoadFromProfile, which then keeps the previous value.
			set { if (value >= -4 && value <= 4) SetProperty(ref _v.maxSuggestions, value); }
		}
		[SettingsName("UseSemanticSearch")]
		public bool UseSemanticSearch
		{
			get { return _v.useSemanticSearch; }
			set { SetProperty(ref _v.useSemanticSearch, value); }
		}

		/// <summary>
		/// Returns true only when the bit actually changes. With flags 2, flag 4 and value true,
		/// flags becomes 6 and the result is true; doing it again returns false.
		/// </summary>
		private static bool set_message_flag(ref GPMessageLevel flags, GPMessageLevel flag, bool value)
		{
			if (flags.HasFlag(flag) != value)
			{
				if (value)
					flags |= flag;
				else
					flags &= ~flag;
				return true;
			}
			return false;
		}
		/// <summary>
		/// The message-level setters do not use SetProperty because they change single bits of one
		/// field. They set the sync flag and raise the notification themselves. They have no
		/// SettingsName, so they are saved through GPMessageLevels.
		/// </summary>
		public bool MessageLevel_ProjectionTransformation
		{
			get
			{
				return _v.messageLevel.HasFlag(GPMessageLevel.ProjectionTransformation);
			}
			set
			{
				if (set_message_flag(ref _v.messageLevel, GPMessageLevel.ProjectionTransformation, value))
				{
					IsSynchronizeWithEngine = true;
					NotifyPropertyChanged(nameof(MessageLevel_ProjectionTransformation));
				}
			}
		}

		public bool MessageLevel_CommandSyntax
		{
			get { return _v.messageLevel.HasFlag(GPMessageLevel.CommandSyntax); }
			set
			{
				if (set_message_flag(ref _v.messageLevel, GPMessageLevel.CommandSyntax, value))
				{
					IsSynchronizeWithEngine = true;
					NotifyPropertyChanged(nameof(MessageLevel_CommandSyntax));
				}
			}
		}

		public bool MessageLevel_Diagnostics
		{
			get { return _v.messageLevel.HasFlag(GPMessageLevel.Diagnostics); }
			set
			{
				if (set_message_flag(ref _v.messageLevel, GPMessageLevel.Diagnostics, value))
				{
					IsSynchronizeWithEngine = true;
					NotifyPropertyChanged(nameof(MessageLevel_Diagnostics));
				}
			}
		}

		[SettingsName("AddOutputsToMap")]
		[AdminSettingsName("AddOutputsToMap")]
		[IsSynchronizeWithEngine("AddOutputsToMap")]
		public bool AddOutputsToMap
		{
			get { return _v.addOutputsToMap; }
			set { SetProperty(ref _v.addOutputsToMap, value); }
		}

		[SettingsName("AddToTopOfMapContents")]
		[IsSynchronizeWithEngine("AddToTopOfMapContents")]
		public bool AddToTopOfMapContents
		{
			get { return _v.addToTopOfMapContents; }
			set { SetProperty(ref _v.addToTopOfMapContents, value); }
		}

		[SettingsName("ShowToggleToAddOutputs")]
		[AdminSettingsName("ShowToggleToAddOutputs")]
		public bool ShowToggleToAddOutputs
		{
			get { return _v.showToggleToAddOutputs; }
			set { SetProperty(ref _v.showToggleToAddOutputs, value); }
		}

		public void SaveToProfile()
		{
			// Only public instance properties with SettingsName are written; a missing settings
			// property is skipped by ?., and a failing assignment affects only that property.
			var visible = this.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public).Where((it) => Attribute.IsDefined(it, typeof(SettingsNameAttribute)));

			foreach (var prop in visible)
			{
				try
				{
					string profile_prop = prop.GetCustomAttribute<SettingsNameAttribute>().propName;
					var op = typeof(ArcGIS.Desktop.Internal.GeoProcessing.Properties.Settings).GetProperty(profile_prop);
					op?.SetValue(ArcGIS.Desktop.Internal.GeoProcessing.Properties.Settings.Default, prop.GetValue(this));
				}
				catch { }
			}
			// set these directly as we do not use both bits.
			ArcGIS.Desktop.Internal.GeoProcessing.Properties.Settings.Default.GPMessageLevels = (uint)(GPMessageLevel)(_v.messageLevel);

			// Once this is true, LoadFromProfile applies an admin value only when that value is
			// locked.
			ArcGIS.Desktop.Internal.GeoProcessing.Properties.Settings.Default.OptionSettingsModified = true;
			ArcGIS.Desktop.Internal.GeoProcessing.Properties.Settings.Default.Save();
		}
		/// <summary>
		/// T must equal the property type exactly: ("MaxConcurrentThreads", 4) works, while a long
		/// value returns false without writing. An unchanged value also returns false without
		/// writing. The result tells whether the changed option is marked for engine
		/// synchronization.
		/// </summary>
		internal bool SaveOptionToProfile<T>(string optionName, in T optionValue)
		{
			var prop = GetType().GetProperty(optionName);
			if (prop != null && prop.PropertyType == typeof(T))
			{
				if (prop.GetValue(this) is T v && !v.Equals(optionValue))
				{
					prop.SetValue(this, optionValue);
					// The option is written under its settings name (the message levels together), so that it is saved.
					typeof(ArcGIS.Desktop.Internal.GeoProcessing.Properties.Settings).GetProperty(prop.GetCustomAttribute<SettingsNameAttribute>()?.propName ?? optionName)?.SetValue(ArcGIS.Desktop.Internal.GeoProcessing.Properties.Settings.Default, optionValue);
					ArcGIS.Desktop.Internal.GeoProcessing.Properties.Settings.Default.GPMessageLevels = (uint)_v.messageLevel;
					ArcGIS.Desktop.Internal.GeoProcessing.Properties.Settings.Default.Save();
					return Attribute.IsDefined(prop, typeof(IsSynchronizeWithEngineAttribute));
				}
			}
			return false;
		}
		/// <summary>
		/// Values are assigned through the property setters, so they raise notifications, may set
		/// IsSynchronizeWithEngine, and pass MaxSuggestions' range check. An admin value replaces
		/// the user value when it is non-null and either the options were never saved or the admin
		/// locked it. With OptionSettingsModified true and no lock, the user value stays.
		/// </summary>
		public void LoadFromProfile()
		{
			var order = this.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public).Where((it) => Attribute.IsDefined(it, typeof(SettingsNameAttribute)));

			foreach (var prop in order)
			{
				string profile_prop = prop.GetCustomAttribute<SettingsNameAttribute>().propName;

				var n = typeof(ArcGIS.Desktop.Internal.GeoProcessing.Properties.Settings).GetProperty(profile_prop);
				prop.SetValue(this, n.GetValue(ArcGIS.Desktop.Internal.GeoProcessing.Properties.Settings.Default));

				//now get admin settings
				var admin_setting = prop.GetCustomAttribute<AdminSettingsNameAttribute>();
				if (admin_setting != null)
				{
					var v = get_adminsetting_value(admin_setting.propName, out bool lck);
					if (v != null && (!ArcGIS.Desktop.Internal.GeoProcessing.Properties.Settings.Default.OptionSettingsModified | lck))
						prop.SetValue(this, v);
				}
			}

			// The message level is written straight to the field, so no notification is raised and
			// the sync flag is not set. Each admin bit is then applied by the same rule, and only
			// a bool admin value counts.
			_v.messageLevel = (GPMessageLevel)(uint)(ArcGIS.Desktop.Internal.GeoProcessing.Properties.Settings.Default.GPMessageLevels);

			var r = get_adminsetting_value("MessageLevelProjectionTransformation", out bool locked);
			if (r is bool b2 && (!ArcGIS.Desktop.Internal.GeoProcessing.Properties.Settings.Default.OptionSettingsModified | locked))
				_v.messageLevel = b2 ? _v.messageLevel | GPMessageLevel.ProjectionTransformation : _v.messageLevel & ~GPMessageLevel.ProjectionTransformation;

			r = get_adminsetting_value("MessageLevelCommandSyntax", out locked);
			if (r is bool b1 && (!ArcGIS.Desktop.Internal.GeoProcessing.Properties.Settings.Default.OptionSettingsModified | locked))
				_v.messageLevel = b1 ? _v.messageLevel | GPMessageLevel.CommandSyntax : _v.messageLevel & ~GPMessageLevel.CommandSyntax;

			r = get_adminsetting_value("MessageLevelDiagnostics", out locked);
			if (r is bool b0 && (!ArcGIS.Desktop.Internal.GeoProcessing.Properties.Settings.Default.OptionSettingsModified | locked))
				_v.messageLevel = b0 ? _v.messageLevel | GPMessageLevel.Diagnostics : _v.messageLevel & ~GPMessageLevel.Diagnostics;
		}

		/// <summary>
		/// Equality covers all option values in the struct but not IsSynchronizeWithEngine;
		/// GetHashCode uses the same struct, so the two stay consistent.
		/// </summary>
		public override bool Equals(object obj) { return obj is GPOptions other && _v.Equals(other._v); }
		public override int GetHashCode() { return _v.GetHashCode(); }
	}
}
