/*
 * Finds, configures and drives a local R installation so the R bridge package can be installed and
 * checked. Settings persist as an "R_HOME=<path>" line in a file under LocalApplicationData\ESRI,
 * and get_R_engines collects candidate R.exe paths from several places and turns them into path
 * and version pairs. Each R query runs as a separate R.exe process through eval_r_expression,
 * which returns combined output and error text plus progress markers. cmd_install and
 * cmd_check_version build on it for the GUI: installing from a repository or a zip, and reading
 * the newest available package version into the shared _git_info.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Data;
using ArcGIS.Core.Data;
using System.Diagnostics;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.GeoProcessing.LocalResources;
using ArcGIS.Desktop.GeoProcessing;
using IO = System.IO;
using IOFile = System.IO.File;
using Version = System.Version;
using System.Text.RegularExpressions;
namespace ArcGIS.Desktop.Internal.GeoProcessing.R
{
    static class support
    {
        /// <summary>
        /// Legacy misspelled file name, still read by get_config_file when the new file is absent
        /// and deleted by store_settings.
        /// </summary>
        static readonly string config_file_name_old = "RIntergation.conf";
        static readonly string config_file_name_new = "RIntegration.conf";
        /// <summary>
        /// Set the first time check_once runs, so R_HOME is cleared at most once per process.
        /// </summary>
        static bool _once = false;
        /// <summary>
        /// Fallback repository root; repo_uri appends a version folder to it.
        /// </summary>
        static readonly string base_url = "https://r.repo.example/";  // repository
        static readonly Regex rx_ver_from_zip = new("arcgisbinding_([0-9\\.]+)\\.zip");
        /// <summary>
        /// Filled by cmd_check_version and exposed through git_info.
        /// </summary>
        static path_ver_pair _git_info = new path_ver_pair();
        #region "methods to access config file localy"
        /// <summary>
        /// Returns the first config file that exists, preferring the new name over the old one, or
        /// an empty string when neither exists or the folder lookup throws.
        /// </summary>
        static string get_config_file()
        {
            try
            {
                var p = IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ESRI");
                foreach (var it in new string[] { config_file_name_new, config_file_name_old })
                {
                    var pp = IO.Path.Combine(p, it);
                    if (IOFile.Exists(pp)) return pp;
                }
            }
            catch { }
            return string.Empty;
        }
        #endregion

        #region "public method"
        public static string try_default_home()
        {
            try
            {
                // Registry.GetValue returns null when the key itself is missing, so r_home can be
                // null as well as empty here; HKCU is checked before HKLM.
                string r_home = Microsoft.Win32.Registry.GetValue(Microsoft.Win32.Registry.CurrentUser?.ToString() + "\\SOFTWARE\\R-core\\R64", "InstallPath", string.Empty) as string;
                if (string.IsNullOrEmpty(r_home)) r_home = Microsoft.Win32.Registry.GetValue(Microsoft.Win32.Registry.LocalMachine?.ToString() + "\\SOFTWARE\\R-core\\R64", "InstallPath", string.Empty) as string;
                return r_home;
            }
            catch { return string.Empty; }
        }
        /// <summary>
        /// Clears R_HOME in this process's environment; afterwards is_engine_inuse reports false
        /// until R_HOME is set again.
        /// </summary>
        public static void check_once()
        {
            if (!_once)  // one-time
            {
                _once = true;
                Environment.SetEnvironmentVariable("R_HOME", null);
            }
        }
        public static bool store_settings(string r_home)
        {
            try
            {
                // Backslashes are stored so that later string tests such as EndsWith("Lib\\R") in
                // eval_r_expression match.
                r_home = r_home.Replace('/', '\\');
                var folder = IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ESRI");
                // Overwrites the whole file with a single key line; any other keys it held are
                // lost.
                IOFile.WriteAllText(IO.Path.Combine(folder, config_file_name_new), "R_HOME=" + r_home, Encoding.UTF8);
                var old_conf = IO.Path.Combine(folder, config_file_name_old);
                // A failure to delete the old file is ignored so that a successful write still
                // returns true.
                try
                {
                    if (IOFile.Exists(old_conf)) IOFile.Delete(old_conf);
                }
                catch { }
                return true;
            }
            catch { return false; }
        }
        public static bool load_settings(out string r_home)
        {
            try
            {
                // Each non-empty line is split on '=' and keyed by its first part. A line without
                // '=' or a repeated key throws, and an empty path from get_config_file makes
                // ReadAllText throw; every such case ends in the catch and returns false. A value
                // holding a second '=' is cut at it.
                var dic = IOFile.ReadAllText(get_config_file(), Encoding.UTF8)
                            .Split(new char[] { '\r', '\n' })
                            .Where(it => !string.IsNullOrEmpty(it))
                            .Select(it => it.Split('=')).ToDictionary(it => it[0].Trim(), it => it[1].Trim());
                r_home = dic["R_HOME"];
                return true;
            }
            catch { }
            r_home = string.Empty;
            return false;
        }
        // escape a value for use inside a single-quoted R string literal
        static string r_escape(string value) => (value ?? string.Empty).Replace("\\", "\\\\").Replace("'", "\\'");
        // eval R expression by invoking R.EXE process
        static string[] eval_r_expression(string r_home, string expression, Action<string> on_msg = null, CancellationTokenSource cancel = null)
        {
            // Returns a two-element array: [0] holds stdout and stderr text joined without line
            // breaks, and [1] holds stderr text, or null when R exits with code 0. If the process
            // cannot be started, [0] is null and [1] is the exception message. on_msg receives
            // each line plus the "#process.Start#" and "#process.ExitCode#" markers that
            // cmd_install parses.
            using (var proc = new Process())
            {
                try
                {
                    // Removed so that the child R picks its own home and user library instead of
                    // values inherited from this process.
                    proc.StartInfo.EnvironmentVariables.Remove("R_HOME");
                    proc.StartInfo.EnvironmentVariables.Remove("R_LIBS_USER");
                    // r_home must be the R root; the executable is expected under bin\x64.
                    proc.StartInfo.FileName = r_home + "\\bin\\x64\\R.exe";
                    // --vanilla skips user profiles and saved workspaces; --slave and -q suppress
                    // banners so the output holds only what the expression prints.
                    proc.StartInfo.Arguments = "--encoding=utf8 --vanilla --slave -q";
                    proc.StartInfo.RedirectStandardOutput = true;
                    proc.StartInfo.RedirectStandardError = true;
                    proc.StartInfo.RedirectStandardInput = true;
                    proc.StartInfo.UseShellExecute = false;
                    proc.StartInfo.CreateNoWindow = true;
                    // R.HOME on conda?
                    if (r_home.EndsWith("Lib\\R"))
                    {
                        // For a conda layout such as X:\env\Lib\R this resolves to X:\env, whose
                        // Library folders are put ahead of the existing PATH so R finds its native
                        // libraries.
                        var dll_root = IO.Path.GetFullPath(IO.Path.Combine(r_home, @"..\\.."));
                        var path_value = proc.StartInfo.EnvironmentVariables["PATH"];
                        var path_items = new string[] { dll_root + "\\Library\\bin", dll_root + "\\Library\\mingw-w64\\bin", dll_root + "\\Library\\usr\\bin", path_value };
                        proc.StartInfo.EnvironmentVariables["PATH"] = string.Join(";", path_items);
                    }
                    var output = new StringBuilder();
                    var errors = new StringBuilder();
                    // Output handlers run on thread-pool threads, so appends share a lock on
                    // output.
                    proc.OutputDataReceived += (object s, DataReceivedEventArgs a) =>
                    {
                        lock (output) output?.Append(a.Data);
                        on_msg?.Invoke(a.Data);
                    };
                    proc.ErrorDataReceived += (object s, DataReceivedEventArgs a) =>
                    {
                        lock (output)
                        {
                            // Stderr text also goes into output, so output is non-empty whenever R
                            // printed anything at all.
                            output?.Append(a.Data);  // *** NOTE ***: some information are output here
                            errors?.Append(a.Data);
                        }
                        on_msg?.Invoke(a.Data);
                    };
                    // *** NOTE ***: It looks there are some issue for R 4.0 that the process always can't exit  
                    on_msg?.Invoke("#process.Start#" + expression);
                    // Reading starts right after Start and before any waiting, so full pipe
                    // buffers cannot block R.
                    proc.Start();
                    proc.BeginOutputReadLine();
                    proc.BeginErrorReadLine();
                    // The expression is fed through stdin; closing stdin gives R end of input so
                    // it exits after evaluating it.
                    proc.StandardInput.WriteLine(expression);
                    proc.StandardInput.Close();
                    if (cancel == null)
                    {
                        proc.WaitForExit();
                    }
                    else
                    {
                        // Polls every 60 ms so a cancellation request is noticed quickly; after a
                        // kill, a fixed termination note is added to errors.
                        while (!proc.WaitForExit(60))
                        {
                            if (cancel.IsCancellationRequested)
                            {
                                proc.Kill();
                                proc.WaitForExit();
                                var ss = "\nThe process has been terminated.";
                                on_msg?.Invoke(ss);
                                lock (output) errors.Append(ss);
                                break;
                            }
                        }
                        // The extra wait without timeout lets the asynchronous output readers
                        // finish before ExitCode and the buffers are read.
                        if (!cancel.IsCancellationRequested) proc.WaitForExit();
                    }
                    var exit_code = proc.ExitCode;
                    // A zero exit code discards stderr text, so callers treat [1] == null as
                    // success.
                    if (proc.ExitCode == 0) errors = null;
                    proc.Close();
                    on_msg?.Invoke($"#process.ExitCode#{exit_code}");
                    return new string[] { output.ToString(), errors?.ToString() };
                }
                catch (Exception e)
                {
                    on_msg?.Invoke("ERROR: " + e.Message);
                    on_msg?.Invoke("#process.ExitCode#1");
                    return new string[] { null, e.Message };
                }
            }
        }
        /// <summary>
        /// The R expression prints "Version;LibPath" for the named package. If R also reports an
        /// error, an empty pair is returned; two fields give version and path; any other output is
        /// kept raw in path; with no output, path holds the error text.
        /// </summary>
        public static path_ver_pair get_package_info(string r_home, string package_name = "arcgisbinding")
        {
            // r_escape keeps a quote in the package name from ending the R string literal.
            var expression = "cat(paste0(installed.packages()['" + r_escape(package_name) + "',c('Version','LibPath')],collapse=';'))";
            var res = eval_r_expression(r_home, expression);
            try
            {
                if (!string.IsNullOrEmpty(res[0]))
                {
                    if (!string.IsNullOrEmpty(res[1])) return new path_ver_pair();
                    var vv = res[0].Split(';');
                    if (vv.Length == 2) return new path_ver_pair { ver = str2ver(vv[0]), path = vv[1] };
                    return new path_ver_pair { path = res[0] };
                } else
                {
                    return new path_ver_pair { path = res[1] };
                }
            }
            catch { }
            return new path_ver_pair();
        }
        /// <summary>
        /// Builds a lazy concatenation, subfolders first and then the root's own files, and skips
        /// folders it may not read. Returns an empty sequence when rootPath does not exist.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<string> GetDirectoryFiles(string rootPath, string patternMatch, System.IO.SearchOption searchOption)
        {
            var foundFiles = Enumerable.Empty<string>();
            if (!IO.Directory.Exists(rootPath)) return foundFiles;
            if (searchOption == System.IO.SearchOption.AllDirectories)
            {
                string[] subDirs = null;
                try
                {
                    // ToArray forces the listing here, so access errors are raised inside this
                    // try.
                    subDirs = System.IO.Directory.EnumerateDirectories(rootPath).ToArray();
                }
                catch (System.UnauthorizedAccessException) { }
                catch (System.IO.PathTooLongException) { }

                if (subDirs.Count() > 0)
                {
                    foreach (string dir in subDirs)
                    {
                        try
                        {
                            foundFiles = foundFiles.Concat(GetDirectoryFiles(dir, patternMatch, searchOption));
                        }
                        catch (System.UnauthorizedAccessException) { }
                        catch (System.ArgumentNullException) { }
                        catch (System.IO.PathTooLongException) { }
                    }
                }
            }

            try
            {
                foundFiles = foundFiles.Concat(System.IO.Directory.EnumerateFiles(rootPath, patternMatch));
            }
            catch (System.UnauthorizedAccessException) { }
            return foundFiles;
        }
        /// <summary>
        /// Gathers R.exe paths from the configured home, Program Files, desktop shortcuts, the
        /// Start menu R folder and conda environments, each source in its own try so one failure
        /// does not stop the rest. current_r_home receives the stored setting or an empty string.
        /// </summary>
        public static System.Collections.Generic.List<path_ver_pair> get_R_engines(out string current_r_home)
        {
            var results = new List<string>();
            current_r_home = string.Empty;
            try
            {
                load_settings(out current_r_home);
                if (!string.IsNullOrEmpty(current_r_home))
                {
                    var founds = GetDirectoryFiles(current_r_home, "R.exe", IO.SearchOption.AllDirectories);
                    // Only 64-bit builds under an x64 folder are kept.
                    results.AddRange(founds.Select(it => it).Where(it => it.EndsWith("x64\\R.exe", StringComparison.CurrentCultureIgnoreCase)));
                }
            }
            catch { }
            try
            {
                var founds = GetDirectoryFiles(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "R.exe", IO.SearchOption.AllDirectories);
                results.AddRange(founds.Select(it => it).Where(it => it.EndsWith("x64\\R.exe", StringComparison.CurrentCultureIgnoreCase)));
            }
            catch { }
            try
            {
                var shortlinks = GetDirectoryFiles(Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory), "*.lnk", IO.SearchOption.TopDirectoryOnly)
                              .Concat(GetDirectoryFiles(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), "*.lnk", IO.SearchOption.TopDirectoryOnly));
                // Shortcuts pointing at x64\Rgui.exe are mapped to the R.exe beside them;
                // unreadable shortcuts give "" and are dropped by the EndsWith filter.
                var founds = shortlinks.Select(it => getTargetFromShortcut(it))
                            .Where(it => it.EndsWith("x64\\Rgui.exe", StringComparison.CurrentCultureIgnoreCase))
                            .Select(it => IO.Path.Combine(IO.Path.GetDirectoryName(it), "R.exe"));
                results.AddRange(founds);
            }
            catch { }
            try
            {
                var shortlinks = GetDirectoryFiles(IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonStartMenu), "Programs", "R"), "*.lnk", IO.SearchOption.TopDirectoryOnly)
                                .Select(it => getTargetFromShortcut(it));
                var founds = shortlinks.Where(it => it.EndsWith("x64\\Rgui.exe", StringComparison.CurrentCultureIgnoreCase))
                                       .Select(it => IO.Path.Combine(IO.Path.GetDirectoryName(it), "R.exe"));
                results.AddRange(founds);
            }
            catch { }
            try
            {
                // Each line of the conda environments list is a folder; duplicates and missing
                // folders are skipped.
                var env_list = IOFile.ReadLines(IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".conda", "environments.txt")).Distinct().Where(it => IO.Directory.Exists(it));
                foreach (var it in env_list)
                {
                    var exe_rs = GetDirectoryFiles(IO.Path.Combine(new string[] { it, "Lib", "R", "bin", "x64" }), "R.exe", IO.SearchOption.TopDirectoryOnly);
                    var founds = exe_rs.Select(it => it).Where(it => it.EndsWith("x64\\R.exe", StringComparison.CurrentCultureIgnoreCase))
                                       .Select(it => IO.Path.Combine(IO.Path.GetDirectoryName(it), "R.exe"));
                    results.AddRange(founds);
                }
            }
            catch { }
            try
            {
                // Duplicates are removed ignoring case; files without readable version info are
                // dropped. Sorting on major*1000+minor puts newest first: 4.3 scores 4003 and
                // comes before 3.6 at 3006.
                return results.Distinct(StringComparer.CurrentCultureIgnoreCase)
                              .Select(it => { try { return FileVersionInfo.GetVersionInfo(it); } catch { } return null; })
                              .Where(it => it != null).OrderByDescending(it => it.FileMajorPart * 1000 + it.FileMinorPart)
                              .Select(it => make_r_engine_pair(it))
                              .ToList();
            }
            catch { }
            return new List<path_ver_pair>();
        }
        /// <summary>
        /// Climbs three folders from R.exe to the R root, for example ...\R-4.3.1\bin\x64\R.exe
        /// gives ...\R-4.3.1, and parses the text before the first space of FileVersion. Returns an
        /// empty pair for null input or any failure.
        /// </summary>
        static path_ver_pair make_r_engine_pair(FileVersionInfo fvi)
        {
            if (fvi != null)
            {
                try
                {
                    var path = IO.Path.GetDirectoryName(fvi.FileName);  // \\bin\\x64
                    path = IO.Path.GetDirectoryName(path);  // \\bin
                    path = IO.Path.GetDirectoryName(path);  // r_home
                    return new path_ver_pair { path = path, ver = str2ver(fvi.FileVersion.Split(' ')[0]) };
                }
                catch { }
            }
            return new path_ver_pair();
        }
        /// <summary>
        /// Reads the shortcut target directly from the link file. It reads the header flags; if the
        /// low bit is set, it skips a block whose length is stored at offset 76. It then reads a
        /// structure size and a string offset relative to the saved position, and reads the
        /// characters in between minus two trailing nulls. Any read error yields "".
        /// </summary>
        static string getTargetFromShortcut(string lnk_file)
        {
            try
            {
                // shell32 COM object is too slow
                var fileStream = IOFile.Open(lnk_file, IO.FileMode.Open, IO.FileAccess.Read);
                // Disposing the BinaryReader also closes fileStream.
                using (var fileReader = new IO.BinaryReader(fileStream))
                {
                    fileStream.Seek(20, IO.SeekOrigin.Begin);    // Seek to flags
                    var flags = fileReader.ReadUInt32();         // Read flags
                    if ((flags & 1) == 1)                        // Bit 1 set means we have to
                    {
                        fileStream.Seek(76, IO.SeekOrigin.Begin); // Seek to string length
                        ushort idlSize = fileReader.ReadUInt16(); // Read the length of the pidlist
                        fileStream.Seek(idlSize, IO.SeekOrigin.Current); // Seek past pidlist
                    }
                    var settingsStartPos = fileStream.Position;  // Save the offset
                    var settingFlags = fileReader.ReadUInt32();     // Read the LinkFlags structure.
                    fileStream.Seek(12, IO.SeekOrigin.Current); // Seek to the end of the header
                    var offsetToString = fileReader.ReadUInt32(); //Read the offset to the file location string
                    fileStream.Seek(settingsStartPos + offsetToString, IO.SeekOrigin.Begin); //Seek to the start of the file location string
                    var stringLength = settingFlags + settingsStartPos - fileStream.Position - 2; //-2 to remove the null chars at the end
                    return new string(fileReader.ReadChars((int)stringLength));
                }
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Reflects the version and notes stored by the latest cmd_check_version call.
        /// </summary>
        public static path_ver_pair git_info => _git_info;
        public static string web_url = base_url;
        #endregion

        #region "GUI interaction"

        // select file by browsing
        public static List<path_ver_pair> browse_R_engines()
        {
            // Folder browse filter; the dialog returns only when the user confirms or cancels.
            var browse_it = new BrowseEnvironment("esri_browseDialogFilters_folders")
            {
                Title = GpResources.common_Browse
            };
            var res = BrowseDialog.ShowDialog(browse_it);
            // Null signals cancel, no selection or a failed search, so callers can keep their
            // current list.
            if (res != true) return null;
            try
            {
                var folder = browse_it.SelectedItems.FirstOrDefault()?.Path;
                if (string.IsNullOrEmpty(folder)) return null;
                // A single inaccessible subfolder makes the recursive enumeration throw, which
                // ends in the catch and returns null.
                return IO.Directory.EnumerateFiles(folder, "r.exe", IO.SearchOption.AllDirectories).Where(it => it.EndsWith("x64\\r.exe", StringComparison.CurrentCultureIgnoreCase))
                                              .Select(it => make_r_engine_pair(FileVersionInfo.GetVersionInfo(it))).ToList();
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Lists bridge package zips in each non-empty folder, ignoring folders that fail. Names
        /// whose version cannot be parsed get version 0.0, and the result is sorted by version,
        /// oldest first.
        /// </summary>
        static List<path_ver_pair> search_package_zips(params string[] path)
        {
            var list = new List<path_ver_pair>();
            foreach (var it in path)
            {
                if (string.IsNullOrEmpty(it)) continue;
                try
                {
                    list.AddRange(IO.Directory.EnumerateFiles(it, "arcgisbinding_*.zip", IO.SearchOption.TopDirectoryOnly).Select(f => new path_ver_pair { ver = str2ver(rx_ver_from_zip.Match(IO.Path.GetFileName(f)).Groups[1].Value), path = f }));
                }
                catch { }
            }
            try
            {
                // OrderBy is stable, so among equal versions the later folder's file stays last.
                list = list.OrderBy(it => it.ver).ToList();
            }
            catch { }
            return list;
        }

        // install package(zip or from repository)
        static string[] install_package(string r_home, string source_uri, Action<string> on_msg, CancellationTokenSource cancel)
        {
            try
            {
                // Any source not ending in .zip is treated as a repository URL for
                // install.packages.
                var use_cran_cmd = !source_uri.EndsWith(".zip", StringComparison.InvariantCultureIgnoreCase);
                // The R literal NULL lets install.packages pick its own download folder.
                var dl_folder = "NULL";
                if (use_cran_cmd || source_uri.StartsWith("http://") || source_uri.StartsWith("https://"))
                {
                    var path = IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads");
                    if (string.IsNullOrEmpty(path)) path = IO.Path.GetTempPath();
                    try
                    {
                        // Forward slashes avoid R escape handling; the path is quoted as an R
                        // string literal.
                        if (IO.Directory.Exists(path)) dl_folder = "'" + r_escape(path.Replace('\\', '/')) + "'";
                    }
                    catch
                    {
                        dl_folder = "NULL";
                    }
                }
                else
                {
                    // A local zip path is given to R with forward slashes as well.
                    source_uri = source_uri.Replace('\\', '/');
                }
                string cmd;
                if (use_cran_cmd)
                {
                    cmd = "install.packages('arcgisbinding', " + $"repos='{r_escape(source_uri)}', type='win.binary', destdir={dl_folder})";
                }
                else
                {
                    cmd = "install.packages(pkgs='" + r_escape(source_uri) + $"',repos=NULL,destdir={dl_folder})";
                }
                // Runs first and without messages: if no library path accepts a test file, the
                // first R_LIBS_USER folder is created, giving install.packages somewhere to write.
                eval_r_expression(r_home, "if(!" + cmd_check_access + ")" + cmd_create_user_lib);
                var res = eval_r_expression(r_home, cmd, on_msg, cancel);
                // After a clean install, package_info_cmd is run to confirm the package loads a
                // version; its result replaces res and a failure is signalled with
                // "#install.failed#".
                if (res[1] == null)
                {
                    res = eval_r_expression(r_home, package_info_cmd);  // double check
                    if (res[1] != null && on_msg != null) on_msg("#install.failed#");
                }
                return res;
            }
            catch (Exception e) { return new string[] { null, e.Message }; }
        }
        /// <summary>
        /// Accepts plain paths or file URIs, resolves to a full local path and trims trailing
        /// separators; toupper makes the result fit for case-insensitive comparison. Returns "" on
        /// any parse failure.
        /// </summary>
        public static string normalize_path(string path, bool toupper = false)
        {
            try
            {
                var dir = IO.Path.GetFullPath(new Uri(path).LocalPath).TrimEnd(IO.Path.DirectorySeparatorChar, IO.Path.AltDirectorySeparatorChar);
                if (toupper) return dir.ToUpperInvariant();
                return dir;
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// An engine counts as in use only when this process has R_HOME set and it resolves to the
        /// same folder as r_home.
        /// </summary>
        public static bool is_engine_inuse(string r_home)
        {
            var runtime_home = Environment.GetEnvironmentVariable("R_HOME");
            if (string.IsNullOrEmpty(runtime_home)) return false;
            return normalize_path(runtime_home, true) == normalize_path(r_home, true);
        }

        /// <summary>
        /// Looks in Downloads and then the temp folder and returns the highest-versioned zip, or
        /// null when none is found or the search throws.
        /// </summary>
        public static path_ver_pair find_existing_package()
        {
            try
            {
                var dl1 = IO.Path.GetTempPath();
                var dl2 = IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads");
                return search_package_zips(dl2, dl1).LastOrDefault();
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Entry point for installation from the GUI; async void, so exceptions after the first
        /// await are not seen by the caller. An engine already loaded in this process is refused.
        /// </summary>
        public static async void cmd_install(string r_home, string from_path)
        {
            if (is_engine_inuse(r_home))
            {
                DialogManager.ShowMessageBox(GpResources.R_PackageInUse, "", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            var messages = new ObservableCollection<IGPMessage>();
            object lock_messages = new object();
            // Messages are added from the background install thread, so the collection is
            // synchronized through lock_messages for WPF binding.
            BindingOperations.EnableCollectionSynchronization(messages, lock_messages);
            var vm = GPMessageBoxViewModel.Create(messages, GpResources.R_PackageInstall, GPMessageBoxStyle.Default, GpResources.R_Options, "GenericInformation32");
            vm.CloseButtonCaption = GpResources.Cancel;
            vm.Busy = true;

            // start progress
            var cps = new CancelableProgressorSource();
            // Turns eval_r_expression callbacks into dialog state: start markers, exit codes and
            // the install-failed marker switch icon, header and caption, and any other text is
            // split into lines and tagged by keyword.
            Action<string> on_msg = (string s) =>
            {
                try
                {
                    if (string.IsNullOrEmpty(s)) return;
                    if (s.StartsWith("#process.Start#"))
                    {
                        vm.Busy = true;
                        vm.IconSource = "GenericRun32";
                        vm.ContentHeader = GpResources.R_PackageInstall;
                        vm.CloseButtonCaption = GpResources.Cancel;
                        var start_msg = new execute_helper.tool_message(GPMessageType.Start);
                        // 15 is the length of the "#process.Start#" marker, so only the expression
                        // is shown.
                        start_msg.node.SetValue("> " + s.Substring(15));
                        messages.Add(start_msg);
                    }
                    else if (s.StartsWith("#process.ExitCode#"))
                    {
                        vm.Busy = false;
                        // Any non-zero exit code forces the error style before the icon is chosen.
                        if (s != "#process.ExitCode#0") vm.DialogStyle = (int)GPMessageBoxStyle.Error;
                        switch (vm.DialogStyle)
                        {
                            case (int)GPMessageBoxStyle.Default: vm.IconSource = "GenericInformation32"; break;
                            case (int)GPMessageBoxStyle.Error: vm.IconSource = "GenericError32"; break;
                            case (int)GPMessageBoxStyle.Warning: vm.IconSource = "GenericWarning32"; break;
                        }
                        vm.CloseButtonCaption = GpResources.button_close;  // finished
                        vm.ContentHeader = GpResources.R_OutputMsg;
                        // The completed line is added only when no warning or error changed the
                        // style.
                        if (vm.DialogStyle == (int)GPMessageBoxStyle.Default)
                        {
                            var done_msg = new execute_helper.tool_message(GPMessageType.Start);
                            done_msg.node.SetValue(GpResources.progress_status_completed + ".");
                            messages.Add(done_msg);
                        }
                    }
                    else if (s == "#install.failed#")
                    {
                        vm.DialogStyle = (int)GPMessageBoxStyle.Error;
                        vm.ContentHeader = GpResources.progress_status_failed;
                        vm.IconSource = "GenericError32";
                    }
                    else
                    {
                        foreach (var it in s.Split('\n').Select(it =>
                        {
                            GPMessageType msg_type = GPMessageType.Informative;  // Tool Error (100); Tool Warning (50); Tool Information (0)
                            if (it.Contains("Warning"))
                            {
                                // A warning raises the style only from Default, so an earlier
                                // error is not downgraded.
                                if (vm.DialogStyle == (int)GPMessageBoxStyle.Default) vm.DialogStyle = (int)GPMessageBoxStyle.Warning;
                                msg_type = GPMessageType.Warning;
                            }
                            else if (it.Contains("Error"))
                            {
                                msg_type = GPMessageType.Error;
                                vm.DialogStyle = (int)GPMessageBoxStyle.Error;
                            }
                            var line_msg = new execute_helper.tool_message(msg_type);
                            line_msg.node.SetValue(it);
                            return line_msg;
                        }))
                        {
                            messages.Add(it);
                        }
                    }
                }
                catch { }
            };

            // search R_BRIDGE_REPO_URI for private repo (for validation purpose only)
            if (string.IsNullOrEmpty(from_path))
            {
                // An empty source means installing from the repository found by repo_uri.
                var repo = await repo_uri();
                from_path = repo;
            }
            // The install starts before the dialog opens; closing the dialog cancels the token,
            // which eval_r_expression polls and answers by killing R.
            var task = QueuedTask.Run(() => install_package(r_home, from_path, on_msg, cps.CancellationTokenSource), cps.Progressor);
            DialogManager.ShowDialog(vm, null, (s, e) => cps.CancellationTokenSource.Cancel());
            await task;
        }
        /// <summary>
        /// Returns Version 0.0 for null, empty or unparsable text instead of throwing.
        /// </summary>
        public static Version str2ver(string str)
        {
            try
            {
                return Version.Parse(str);
            }
            catch
            {
            }
            return new Version();
        }
        static string _repo_url = null;
        /// <summary>
        /// The first non-empty result is cached, so later calls neither read the environment again
        /// nor query the network.
        /// </summary>
        static async System.Threading.Tasks.Task<string> repo_uri()
        {
            if (!string.IsNullOrEmpty(_repo_url)) return _repo_url;
            _repo_url = Environment.GetEnvironmentVariable("R_BRIDGE_REPO_URI");
            if (!string.IsNullOrEmpty(_repo_url)) return _repo_url;
            try
            {
                using (var client = new System.Net.Http.HttpClient())
                {
                    Version ver = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
                    // The repository folder is the assembly major version minus ten plus the
                    // minor, for example 12.1 gives 2.1.
                    var url = $"{base_url}{ver.Major - 10}.{ver.Minor}";  // e.g. v11.0 -> 1.0
                    var request = new System.Net.Http.HttpRequestMessage(System.Net.Http.HttpMethod.Get, url + "/index.html");
                    using (var response = await client.SendAsync(request))
                    {
                        try
                        {
                            if (response.IsSuccessStatusCode)
                            {
                                // The versioned folder is used only when its index page answers
                                // with a success status; otherwise the base root is used.
                                _repo_url = url;
                            }
                        }
                        catch { }
                    }
                }
            }
            catch { }
            // The fallback is cached too, so a failed probe is not retried in this process.
            if (string.IsNullOrEmpty(_repo_url)) _repo_url = base_url;
            return _repo_url;
        }
        /// <summary>
        /// Asks the repository for the package's available versions, takes the last matching row
        /// and prints "Version;msg". The version is stored in _git_info, and the notes are stored
        /// with their escaped line breaks restored.
        /// </summary>
        public static async System.Threading.Tasks.Task cmd_check_version(string r_home, string package_name = "arcgisbinding")
        {
            var repo = await repo_uri();
            var expression = "p<-available.packages(repos='" + r_escape(repo) + "',type='win.binary',fields='msg');if(nrow(p)==0){invisible()}else{p<-p[p[,'Package']=='" + r_escape(package_name) + "',];if(is.matrix(p))p<-p[nrow(p),];cat(p['Version'],encodeString(p['msg']),sep=';')}";
            // Reset first so a failed check leaves version 0.0 rather than an older result.
            _git_info.ver = new Version();  // 0.0.0.0
            var res = eval_r_expression(r_home, expression);
            // An error text from R is shown as a message and _git_info stays at 0.0.
            if (!string.IsNullOrEmpty(res[1])) DialogManager.ShowMessageBox(res[1], "", MessageBoxButton.OK, MessageBoxImage.Question);
            // "1.0.0.0;Initial release of the ArcGIS R-Bridge.\n"
            else if (res[0].StartsWith("1."))
            {
                // Text before the first ';' is the version; the rest is the notes, where "<NA>"
                // means none.
                int pos = res[0].IndexOf(';');
                if (pos > 0)
                {
                    _git_info.ver = str2ver(res[0].Substring(0, pos));
                    _git_info.info = res[0].Substring(pos + 1).Replace("\\n", "\n");
                    if (_git_info.info == "<NA>") _git_info.info = string.Empty;
                    else _git_info.info += "\n";
                }
            }
            else DialogManager.ShowMessageBox(res[0], "", MessageBoxButton.OK, MessageBoxImage.Question);
        }
        #endregion
        /// <summary>
        /// Tries to create and delete a ".a" file in each library path; TRUE when any path is
        /// writable.
        /// </summary>
        static readonly string cmd_check_access = "any(unlist(lapply(paste0(.libPaths(),'/.a'),function(x)local(if(file.create(x,showWarnings=F))file.remove(x)else(F)))))";
        /// <summary>
        /// Takes the first entry of R_LIBS_USER split by the platform path separator and creates it
        /// with its parents.
        /// </summary>
        static readonly string cmd_create_user_lib = "dir.create(unlist(strsplit(Sys.getenv('R_LIBS_USER'),.Platform$path.sep))[1L],recursive=T)";
        /// <summary>
        /// Stops with an error, and a non-zero exit code, when no installed version of the package
        /// is found.
        /// </summary>
        static readonly string package_info_cmd = "stopifnot(is.na(utils::packageDescription('arcgisbinding', fields='Version'))==FALSE)";
    }
}
