/*
 * Finds 64-bit R installations, remembers the chosen R home in a per-user config file, and
 * installs or version-checks the R bridge package by running R.exe as a child process. Discovery
 * (get_R_engines, browse_R_engines) turns each found R.exe into a path/version pair through
 * make_r_engine_pair. All R code goes through eval_r_expression, which writes an expression to R's
 * stdin and returns output and error text, with the error text null on exit code 0. cmd_install
 * runs install_package on a queued task and turns R's output and marker strings into dialog
 * messages through an on_msg callback. repo_uri caches the repository address, and
 * cmd_check_version stores the latest available version in the shared git_info object.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using ArcGIS.Desktop.Mapping;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Threading;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.GeoProcessing.R;

namespace ArcGIS.Desktop.GeoProcessing.R
{
    internal static class support
    {
        /// <summary>
        /// Older config file name, still read by get_config_file and deleted by store_settings once
        /// the new file is written.
        /// </summary>
        private static readonly string config_file_name_old = "RIntergation.conf";
        private static readonly string config_file_name_new = "RIntegration.conf";
        /// <summary>
        /// Returns the full path of the first config file that exists in the per-user
        /// LocalApplicationData subfolder, trying the new name before the old one. Returns an empty
        /// string when neither exists or the folder lookup throws.
        /// </summary>
        private static string get_config_file()
        {
            try
            {
                string local_appdata = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Vendor");
                foreach (var name in new string[] { config_file_name_new, config_file_name_old })
                {
                    var path = Path.Combine(local_appdata, name);
                    if (File.Exists(path)) return path;
                }
            }
            catch { }
            // An empty path makes File.ReadAllText in load_settings throw, and load_settings
            // catches that and reports no settings.
            return string.Empty;
        }
        /// <summary>
        /// Reads the R64 InstallPath value from HKCU first and falls back to HKLM.
        /// Registry.CurrentUser.ToString() gives the hive name that Registry.GetValue needs as the
        /// key prefix. GetValue returns the string.Empty default when the value is missing but null
        /// when the key itself is missing, so the result can be null when HKLM has no such key.
        /// </summary>
        public static string try_default_home()
        {
            try
            {
                string home = Registry.GetValue(Registry.CurrentUser?.ToString() + "\\SOFTWARE\\R-core\\R64", "InstallPath", string.Empty) as string;
                if (string.IsNullOrEmpty(home))
                    home = Registry.GetValue(Registry.LocalMachine?.ToString() + "\\SOFTWARE\\R-core\\R64", "InstallPath", string.Empty) as string;
                return home;
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Set by the first check_once call so that later calls leave R_HOME alone.
        /// </summary>
        private static bool _once = false;
        /// <summary>
        /// Clears R_HOME from this process's environment on the first call only. is_engine_inuse
        /// reads that variable, so after this runs it reports false until something sets R_HOME
        /// again.
        /// </summary>
        public static void check_once()
        {
            // ignore env more than once
            if (!_once)
            {
                _once = true;
                Environment.SetEnvironmentVariable("R_HOME", null); // discard env
            }
        }
        /// <summary>
        /// Writes a single "R_HOME=&lt;path&gt;" line in UTF-8, after turning forward slashes into
        /// backslashes. File.WriteAllText does not create the folder, so a missing folder or any
        /// write error returns false. A failure to delete the old file is ignored and still returns
        /// true.
        /// </summary>
        public static bool store_settings(string r_home)
        {
            try
            {
                r_home = r_home.Replace('/', '\\');
                string local_appdata = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Vendor");
                File.WriteAllText(Path.Combine(local_appdata, config_file_name_new), "R_HOME=" + r_home, Encoding.UTF8);
                // shed old version file
                var path = Path.Combine(local_appdata, config_file_name_old);
                try { if (File.Exists(path)) File.Delete(path); }
                catch { }
                return true;
            }
            catch { }
            return false;
        }
        /// <summary>
        /// Reads the config file as key=value lines and returns the R_HOME value. On any failure
        /// r_home is set to empty and the result is false.
        /// </summary>
        public static bool load_settings(out string r_home)
        {
            try
            {
                // Splitting on both '\r' and '\n' leaves empty entries between CRLF pairs, and the
                // Where drops them. Only the text before and after the first '=' is kept. A line
                // without '=' throws on it[1], and a repeated key makes ToDictionary throw, so
                // both cases land in the catch. Example: "R_HOME= C:\R\R-4.1.2 " gives
                // kvs["R_HOME"] = "C:\R\R-4.1.2".
                var kvs = File.ReadAllText(get_config_file(), Encoding.UTF8)
                              .Split(new char[] { '\r', '\n' })
                              .Where(it => !string.IsNullOrEmpty(it))
                              .Select(it => it.Split(new char[] { '=' }))
                              .ToDictionary(it => it[0].Trim(), it => it[1].Trim());
                // A file without an R_HOME key throws KeyNotFoundException and returns false.
                r_home = kvs["R_HOME"];
                return true;
            }
            catch { }
            r_home = string.Empty;
            return false;
        }
        /// <summary>
        /// Makes a value fit inside a single-quoted R string literal. Backslashes are doubled first
        /// so the backslash added before each quote is not doubled again. Example: C:\a'b becomes
        /// C:\\a\'b. A null input stays null.
        /// </summary>
        private static string r_escape(string s)
        {
            return s?.Replace("\\", "\\\\").Replace("'", "\\'");
        }
        /// <summary>
        /// Runs r_home\bin\x64\R.exe with --vanilla --slave and sends the expression on stdin. The
        /// result is a two-element array: [0] holds stdout and stderr lines concatenated without
        /// separators, and [1] holds the stderr text, or null when the exit code is 0. on_msg
        /// receives "#process.Start#" plus the expression, then each line, then
        /// "#process.ExitCode#&lt;n&gt;". If anything throws, the result is [null, message].
        /// </summary>
        private static string[] eval_r_expression(string r_home,
                                                    string expression,
                                                    Action<string> on_msg = null,
                                                    CancellationTokenSource cancel = null)
        {
            StringBuilder output, errors;

            using (Process process = new Process())
            {
                try
                {
                    // Keeps the child from inheriting R_HOME and R_LIBS_USER from this process,
                    // which could point at another installation or library.
                    process.StartInfo.EnvironmentVariables.Remove("R_HOME");
                    process.StartInfo.EnvironmentVariables.Remove("R_LIBS_USER");
                    process.StartInfo.FileName = r_home + "\\bin\\x64\\R.exe";
                    process.StartInfo.Arguments = "--encoding=utf8 --vanilla --slave -q";
                    process.StartInfo.RedirectStandardOutput = true;
                    process.StartInfo.RedirectStandardError = true;
                    process.StartInfo.RedirectStandardInput = true;
                    process.StartInfo.UseShellExecute = false;
                    process.StartInfo.CreateNoWindow = true;
                    // A home ending in Lib\R is the conda layout that get_R_engines builds. The
                    // env root's Library bin folders go ahead of the existing PATH so R can load
                    // the DLLs the env provides. Example: C:\env\Lib\R gives the root C:\env and
                    // puts C:\env\Library\bin first.
                    if (r_home.EndsWith(@"Lib\R"))
                    {
                        string path = Path.GetFullPath(Path.Combine(r_home, @"..\\.."));
                        string win_path = process.StartInfo.EnvironmentVariables["PATH"];
                        string[] new_path = new[] {
                            path + @"\Library\bin",
                            path + @"\Library\mingw-w64\bin",
                            path + @"\Library\usr\bin",
                            win_path
                        };
                        process.StartInfo.EnvironmentVariables["PATH"] = string.Join(";", new_path);
                    }

                    output = new StringBuilder();
                    errors = new StringBuilder();

                    // The handlers run on reader threads for the two streams. Locking on output
                    // stops concurrent appends from the stdout and stderr handlers from
                    // interleaving. a.Data is null at the end of a stream, and appending null adds
                    // nothing. on_msg is called outside the lock, so it can run concurrently.
                    process.OutputDataReceived += (s, a) =>
                    {
                        lock (output) output?.Append(a.Data);
                        on_msg?.Invoke(a.Data);
                    };
                    process.ErrorDataReceived += (s, a) =>
                    {
                        // stderr lines go into both builders, so [0] holds the full transcript
                        // while [1] holds only the error text.
                        lock (output)
                        {
                            output?.Append(a.Data);
                            errors?.Append(a.Data);
                        }
                        on_msg?.Invoke(a.Data);
                    };

                    // cmd_install's on_msg recognises this marker and resets the dialog to its
                    // running state.
                    on_msg?.Invoke("#process.Start#" + expression);
                    process.Start();
                    process.BeginOutputReadLine();
                    process.BeginErrorReadLine();

                    // Closing stdin sends end-of-input, so R exits after evaluating the expression
                    // instead of waiting for more commands.
                    process.StandardInput.WriteLine(expression);
                    process.StandardInput.Close();

                    // With a cancel source, the wait polls in 60 ms steps. When cancellation is
                    // requested, R is killed and a termination note goes to both on_msg and
                    // errors.
                    if (cancel != null)
                    {
                        while (!process.WaitForExit(60))
                        {
                            if (cancel.IsCancellationRequested)
                            {
                                process.Kill();
                                process.WaitForExit();
                                const string msg = "\nThe process has been terminated.";
                                on_msg?.Invoke(msg);
                                errors.Append(msg);
                                break;
                            }
                        }
                        // The parameterless WaitForExit also waits for the asynchronous output
                        // handlers to finish, so the builders are complete before they are read.
                        process.WaitForExit();
                    }
                    else
                        process.WaitForExit();
                    int exit_code = process.ExitCode;
                    // Exit code 0 is the only success test. Warnings R wrote to stderr are then
                    // dropped from [1] but stay in [0].
                    if (process.ExitCode == 0) errors = null;
                    process.Close();
                    on_msg?.Invoke(string.Format("#process.ExitCode#{0}", exit_code));
                    return new[] { output.ToString(), errors?.ToString() };
                }
                catch (Exception ex)
                {
                    on_msg?.Invoke("ERROR: " + ex.Message);
                    on_msg?.Invoke("#process.ExitCode#1");
                    return new[] { null, ex.Message };
                }
            }
        }
        /// <summary>
        /// Looks up the package row in installed.packages() and prints its Version and LibPath
        /// joined by ';'. "1.0.1;C:/R/library" with no error text gives ver 1.0.1 and path
        /// C:/R/library. Output without exactly one ';' gives only a path. If the package is
        /// missing, R errors and exits nonzero, so both [0] and [1] hold text and an empty pair is
        /// returned. If R could not start, [0] is null and path carries the exception message.
        /// </summary>
        public static path_ver_pair get_package_info(string r_home, string package_name = BRIDGE_PACKAGE)
        {
            var expr = "cat(paste0(installed.packages()['" + r_escape(package_name) + "',c('Version','LibPath')],collapse=';'))";
            var ts = eval_r_expression(r_home, expr);
            try
            {
                if (!string.IsNullOrEmpty(ts[0]))
                {
                    if (!string.IsNullOrEmpty(ts[1])) return new path_ver_pair(); // no info
                    var comps = ts[0].Split(new char[] { ';' });
                    if (comps.Length == 2) return new path_ver_pair { ver = str2ver(comps[0]), path = comps[1] };
                    return new path_ver_pair { path = ts[0] }; // no version
                }
                return new path_ver_pair { path = ts[1] }; // failed
            }
            catch { }
            return new path_ver_pair(); // no info
        }
        /// <summary>
        /// Lists files matching patternMatch under rootPath, recursing into every subdirectory when
        /// AllDirectories is given. Files from subdirectories come before the root's own files. A
        /// missing rootPath gives an empty sequence. The result is built from lazy Concat calls,
        /// and every caller iterates it inside its own try block.
        /// </summary>
        public static IEnumerable<string> GetDirectoryFiles(string rootPath, string patternMatch, SearchOption searchOption)
        {
            IEnumerable<string> tFiles = Enumerable.Empty<string>();
            if (!Directory.Exists(rootPath)) return tFiles;
            if (searchOption == SearchOption.AllDirectories)
            {
                string[] dirs = null;
                try
                {
                    dirs = Directory.EnumerateDirectories(rootPath).ToArray();
                }
                catch (UnauthorizedAccessException)
                {

                }
                catch (PathTooLongException)
                {

                }
                if (dirs.Count() > 0)
                {
                    foreach (string dir in dirs)
                    {
                        try
                        {
                            // Recursion passes the same searchOption, so the whole tree below
                            // rootPath is searched.
                            tFiles = tFiles.Concat(GetDirectoryFiles(dir, patternMatch, searchOption));
                        }
                        catch (UnauthorizedAccessException) { }
                        catch (ArgumentNullException) { }
                        catch (PathTooLongException) { }
                    }

                }
            }
            try
            {
                tFiles = tFiles.Concat(Directory.EnumerateFiles(rootPath, patternMatch));
            }
            catch (UnauthorizedAccessException) { }
            return tFiles;
        }
        /// <summary>
        /// Collects candidate R.exe paths from five sources, each in its own try so one failure
        /// does not stop the others: the saved R home tree, the Program Files tree, desktop
        /// shortcuts, Start Menu shortcuts in the R folder, and conda environments. The list is
        /// de-duplicated without regard to case, each file's version is read, and the results are
        /// sorted newest first. current_r_home returns the saved setting, or empty when there is
        /// none.
        /// </summary>
        public static List<path_ver_pair> get_R_engines(out string current_r_home)
        {
            var list_path = new List<string>();

            current_r_home = string.Empty;
            try
            {
                // load_settings sets the value to empty on failure, so the first source is skipped
                // when there is no config.
                load_settings(out current_r_home);
                if (!string.IsNullOrEmpty(current_r_home))
                {
                    var dirs = GetDirectoryFiles(current_r_home, "R.exe", SearchOption.AllDirectories);
                    // Only executables under an x64 folder are kept, so 32-bit builds in other bin
                    // subfolders are ignored.
                    list_path.AddRange(dirs.Select(it => it)
                                            .Where(it => it.EndsWith(@"x64\R.exe", StringComparison.CurrentCultureIgnoreCase)));
                }
            }
            catch { }

            try
            {
                var dirs = GetDirectoryFiles(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "R.exe", SearchOption.AllDirectories);
                list_path.AddRange(dirs.Select(it => it)
                                        .Where(it => it.EndsWith(@"x64\R.exe", StringComparison.CurrentCultureIgnoreCase)));
            }
            catch { }

            try
            {
                // find shortcuts
                var lnk_files = GetDirectoryFiles(Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory), "*.lnk", SearchOption.TopDirectoryOnly)
                                .Concat(GetDirectoryFiles(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), "*.lnk", SearchOption.TopDirectoryOnly));
                // Shortcuts whose target cannot be read return "", which fails the EndsWith test
                // and drops out.
                var gui_path = lnk_files.Select(it => getTargetFromShortcut(it)).Where(it => it.EndsWith(@"x64\Rgui.exe", StringComparison.CurrentCultureIgnoreCase));
                // R.exe is assumed to sit beside Rgui.exe. If it is not there, GetVersionInfo at
                // the final step throws, returns null for that path, and the path is dropped.
                var paths = gui_path.Select(it => Path.Combine(Path.GetDirectoryName(it), "R.exe"));
                list_path.AddRange(paths);
            }
            catch { }

            try
            {
                var start_menu = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonStartMenu), "Programs", "R");
                var lnk_files = GetDirectoryFiles(start_menu, "*.lnk", SearchOption.TopDirectoryOnly);
                var gui_path = lnk_files.Select(it => getTargetFromShortcut(it)).Where(it => it.EndsWith(@"x64\Rgui.exe", StringComparison.CurrentCultureIgnoreCase));
                var paths = gui_path.Select(it => Path.Combine(Path.GetDirectoryName(it), "R.exe"));
                list_path.AddRange(paths);
            }
            catch { }

            try
            {
                var home_dir = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                var envs_txt = Path.Combine(home_dir, ".conda", "environments.txt");
                // environments.txt lists one environment folder per line. Repeated lines and
                // folders that no longer exist are skipped. If the file is missing, ReadLines
                // throws and the whole conda source is skipped.
                var many_dirs = File.ReadLines(envs_txt).Distinct().Where(it => Directory.Exists(it));
                foreach (var d in many_dirs)
                {
                    // The conda layout is <env>\Lib\R\bin\x64, so the R home derived from it ends
                    // in Lib\R, which eval_r_expression detects to extend PATH.
                    var bindir = Path.Combine(d, "Lib", "R", "bin", "x64");
                    var dirs = GetDirectoryFiles(bindir, "R.exe", SearchOption.TopDirectoryOnly);
                    var paths = dirs.Select(it => it).Where(it => it.EndsWith(@"x64\R.exe", StringComparison.CurrentCultureIgnoreCase))
                                    .Select(it => Path.Combine(Path.GetDirectoryName(it), "R.exe"));
                    list_path.AddRange(paths);
                }
            }
            catch { }

            try
            {
                // The sort key is major*1000+minor, so 4.1 (4001) comes before 3.6 (3006). Builds
                // that differ only in patch level keep their discovery order, because
                // OrderByDescending is stable.
                return list_path.Distinct(StringComparer.CurrentCultureIgnoreCase)
                                .Select(it => {
                                                try { return FileVersionInfo.GetVersionInfo(it); }
                                                catch { return null; }
                                               })
                                .Where(it => it != null)
                                .OrderByDescending(it => it.FileMajorPart * 1000 + it.FileMinorPart)
                                .Select(it => make_r_engine_pair(it))
                                .ToList();
            }
            catch { }
            return new List<path_ver_pair>();
        }

        /// <summary>
        /// Turns an R.exe version record into an engine pair by climbing three directory levels to
        /// the R home. Example: C:\R\R-4.1.2\bin\x64\R.exe gives path C:\R\R-4.1.2. The version
        /// comes from the first space-separated token of FileVersion, and an unparsable token gives
        /// 0.0. A null FileVersion throws and returns an empty pair.
        /// </summary>
        private static path_ver_pair make_r_engine_pair(FileVersionInfo fvi)
        {
            try
            {
                // file name: <r_home>\bin\x64\R.exe
                var r_dir = Path.GetDirectoryName(fvi.FileName); // -> <r_home>\bin\x64\
                r_dir = Path.GetDirectoryName(r_dir); // -> <r_home>\bin\
                r_dir = Path.GetDirectoryName(r_dir); // -> <r_home>\
                return new path_ver_pair { path = r_dir, ver = str2ver(fvi.FileVersion.Split(' ')[0]) };
            }
            catch { }
            return new path_ver_pair();
        }

        /// <summary>
        /// Reads a shell link file's binary header to get its local target path, following the
        /// offsets given in the inline comments. Disposing the BinaryReader also closes the
        /// FileStream. Any read or format error returns "", which the callers filter out.
        /// </summary>
        private static string getTargetFromShortcut(string lnk_file)
        {
            try
            {
                FileStream fileStream = File.Open(lnk_file, FileMode.Open, FileAccess.Read);
                using (BinaryReader fileReader = new BinaryReader(fileStream))
                {
                    fileStream.Seek(0x14, SeekOrigin.Begin);     // Seek to flags
                    uint flags = fileReader.ReadUInt32();        // Read flags
                    if ((flags & 1) == 1)
                    {                      // Bit 1 set means we have to
                                           // skip the shell item ID list
                        fileStream.Seek(0x4c, SeekOrigin.Begin); // Seek to the end of the header
                        ushort offset = fileReader.ReadUInt16(); // Read the length of the Shell item ID list
                        fileStream.Seek(offset, SeekOrigin.Current); // Seek past it (to the file locator info)
                    }
                    long fileInfoStartsAt = fileStream.Position; // Store the offset where the file info
                                                                 // structure begins
                    uint totalStructLength = fileReader.ReadUInt32(); // read the length of the whole struct
                    fileStream.Seek(0xc, SeekOrigin.Current); // seek to offset to base pathname
                    uint fileOffset = fileReader.ReadUInt32(); // read offset to base pathname
                                                               // the offset is from the beginning of the file info struct (fileInfoStartsAt)
                    fileStream.Seek((fileInfoStartsAt + fileOffset), SeekOrigin.Begin); // Seek to beginning of
                                                                                        // base pathname (target)
                    long pathLength = (totalStructLength + fileInfoStartsAt) - fileStream.Position - 2; // read
                                                                                                        // the base
                                                                                                        // pathname.
                                                                                                        // I
                                                                                                        // don't
                                                                                                        // need
                                                                                                        // the 2
                                                                                                        // terminal
                                                                                                        // nulls.
                    return new string(fileReader.ReadChars((int)pathLength));       // Read the target path
                }
            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// One shared instance that cmd_check_version overwrites in place. git_info always returns
        /// this same object, so holders see its latest ver and info.
        /// </summary>
        private static readonly path_ver_pair _git_info = new path_ver_pair();
        public static path_ver_pair git_info { get { return _git_info; } }
        /// <summary>
        /// Shows a folder browser and returns engine pairs for every x64\r.exe under the chosen
        /// folder. The match ignores case, so R.exe is found. Returns null on cancel or an empty
        /// selection. Unlike get_R_engines, the result is neither sorted nor de-duplicated, and one
        /// unreadable subfolder makes EnumerateFiles throw, so the whole call returns null.
        /// </summary>
        public static List<path_ver_pair> browse_R_engines()
        {
            var bd = new BrowseEnvironment("esri_browseDialogFilters_folders");
            var ok = BrowseDialog.ShowDialog(bd);
            if (ok != true) return null;
            try
            {
                var target_dir = bd.SelectedItems.FirstOrDefault()?.Path;
                if (string.IsNullOrEmpty(target_dir)) return null;
                var rfiles = Directory.EnumerateFiles(target_dir, "r.exe", SearchOption.AllDirectories)
                                    .Where(it => it.EndsWith(@"x64\r.exe", StringComparison.CurrentCultureIgnoreCase));
                return rfiles.Select(it => FileVersionInfo.GetVersionInfo(it)).Select(it => make_r_engine_pair(it)).ToList();
            }
            catch { }
            return null;
        }

        private const string BRIDGE_PACKAGE = "arcgisbinding";
        private static readonly Regex rx_ver_from_zip = new Regex(@"arcgisbinding_([0-9\.]+)\.zip");
        /// <summary>
        /// Gathers package zips from the given folders, skipping empty paths and unreadable
        /// folders, and sorts them oldest to newest so the last entry is the newest. A file name
        /// the regex does not match gives an empty group, and str2ver turns it into 0.0, so such
        /// files sort first.
        /// </summary>
        private static List<path_ver_pair> search_package_zips(params string[] path)
        {
            var package_zip_paths = new List<path_ver_pair>();
            foreach (var p in path)
            {
                if (string.IsNullOrEmpty(p)) continue;
                try
                {
                    package_zip_paths.AddRange(Directory.EnumerateFiles(p, "arcgisbinding_*.zip", SearchOption.TopDirectoryOnly)
                        .Select(f => new path_ver_pair { ver = str2ver(rx_ver_from_zip.Match(Path.GetFileName(f)).Groups[1].Value), path = f }));
                }
                catch { }
            }
            try
            {
                package_zip_paths = package_zip_paths.OrderBy(it => it.ver).ToList();
            }
            catch { }
            return package_zip_paths;
        }

        /// <summary>
        /// The first expression is TRUE when any library path accepts a created-then-removed '.a'
        /// file. The second creates the first directory listed in R_LIBS_USER. The third stops with
        /// an error, and so a nonzero exit, when the bridge package has no installed version.
        /// </summary>
        const string cmd_check_access = @"any(unlist(lapply(paste0(.libPaths(),'/.a'),function(x)local(if(file.create(x,showWarnings=F))file.remove(x)else(F)))))";
        const string cmd_create_user_lib = @"dir.create(unlist(strsplit(Sys.getenv('R_LIBS_USER'),.Platform$path.sep))[1L],recursive=T)";
        const string package_info_cmd = @"stopifnot(is.na(utils::packageDescription('arcgisbinding', fields='Version'))==FALSE)";
        /// <summary>
        /// Installs the bridge package. A local zip is installed from the file with repos=NULL. Any
        /// other source is treated as a repository URL and installed as a Windows binary. When no
        /// library path is writable, the user library is created first. After a successful install
        /// the package is checked again, and "#install.failed#" is sent if that check fails.
        /// Returns the last evaluation's [output, errors] pair, or [null, message] on an exception.
        /// </summary>
        static string[] install_package(string r_home, string source_uri, Action<string> on_msg, CancellationTokenSource cancel)
        {
            try
            {
                // accept: URI, path from file browser, shortcut from file browser
                bool is_zip = source_uri.EndsWith(".zip", StringComparison.InvariantCultureIgnoreCase);
                string ddir = "NULL";
                string expr;
                // URL and repository sources download an archive, so destdir points at the user's
                // Downloads folder with forward slashes. It stays R's NULL when that folder is
                // missing or the check throws. A local zip needs no download folder.
                if (is_zip == false || source_uri.StartsWith("http://") || source_uri.StartsWith("https://"))
                {
                    var ud = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads");
                    if (string.IsNullOrEmpty(ud))
                        ud = Path.GetTempPath();
                    try
                    {
                        if (Directory.Exists(ud))
                            ddir = "'" + r_escape(ud.Replace('\\', '/')) + "'";
                    }
                    catch { ddir = "NULL"; }
                }
                else
                {
                    // R accepts forward slashes in Windows paths, and they need no escaping inside
                    // the R literal.
                    source_uri = source_uri.Replace('\\', '/');
                }
                if (is_zip)
                    expr = "install.packages(pkgs='" + r_escape(source_uri) + "',repos=NULL,destdir=" + ddir + ")";
                else
                    expr = "install.packages('arcgisbinding', repos='" + r_escape(source_uri) + "', type='win.binary', destdir=" + ddir + ")";

                // issue: installer would create the user lib silently, there is no way to capture this event -> make sure user_lib not exists before calling installer
                // check_access
                eval_r_expression(r_home, "if(!" + cmd_check_access + ")" + cmd_create_user_lib);

                // Only this run gets on_msg and the cancel source. The access check before it and
                // the verification after it send nothing to the dialog and cannot be cancelled.
                var result = eval_r_expression(r_home, expr, on_msg, cancel);
                // A null [1] means exit code 0, and only then is the install verified.
                if (result[1] == null)
                {
                    // double check
                    result = eval_r_expression(r_home, package_info_cmd);
                    if (result[1] != null)
                    {
                        on_msg?.Invoke("#install.failed#");
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                return new[] { null, ex.Message };
            }
        }
        /// <summary>
        /// Normalises a path through Uri.LocalPath and GetFullPath, drops trailing separators, and
        /// can upper-case the result for comparison. Example: "C:\R\R-4.1.2\" with toupper gives
        /// "C:\R\R-4.1.2" in upper case. A relative path makes the Uri constructor throw, which
        /// returns an empty string.
        /// </summary>
        public static string normalize_path(string path, bool toupper = false)
        {
            try
            {
                var norm = Path.GetFullPath(new Uri(path).LocalPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                return toupper ? norm.ToUpperInvariant() : norm;
            }
            catch { }
            return string.Empty;
        }
        /// <summary>
        /// An engine counts as in use when the process's R_HOME names the same folder, compared
        /// after normalisation and upper-casing. When R_HOME is unset or empty, the result is
        /// false.
        /// </summary>
        public static bool is_engine_inuse(string r_home)
        {
            var r_home_envs = Environment.GetEnvironmentVariable("R_HOME");
            if (string.IsNullOrEmpty(r_home_envs)) return false;
            return normalize_path(r_home_envs, true) == normalize_path(r_home, true);
        }
        /// <summary>
        /// Returns the newest package zip found in the user's Downloads folder or the temp folder,
        /// or null when there is none.
        /// </summary>
        public static path_ver_pair find_existing_package()
        {
            try
            {
                var default_tmp = Path.GetTempPath();
                var home_download = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads");
                return search_package_zips(home_download, default_tmp).LastOrDefault();
            }
            catch { }
            return null;
        }
        /// <summary>
        /// Refuses to install while the engine is in use. Otherwise it builds a message dialog and
        /// starts install_package on a queued task, resolving the repository first when no source
        /// is given. It then shows the dialog, whose close callback cancels the install, and awaits
        /// the task. R's output reaches the dialog only through on_msg.
        /// </summary>
        public static async void cmd_install(string r_home, string from_path)
        {
            if (is_engine_inuse(r_home))
            {
                DialogManager.ShowMessageBox(GeoProcessing.LocalResources.GpResources.R_PackageInUse, "",
                    MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            ObservableCollection<IGPMessage> messages = new ObservableCollection<IGPMessage>();
            object _lock = new object();
            // Lets WPF bindings read the collection while items are added from the queued task and
            // the process reader threads.
            System.Windows.Data.BindingOperations.EnableCollectionSynchronization(messages, _lock);
            GPMessageBoxViewModel vm = GPMessageBoxViewModel.Create(messages,
                GeoProcessing.LocalResources.GpResources.R_PackageInstall,
                GPMessageBoxStyle.Informative,
                GeoProcessing.LocalResources.GpResources.R_Options,
                "pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/GenericInformation32.png");
            vm.CloseButtonCaption = GeoProcessing.LocalResources.GpResources.Cancel;
            vm.Busy = true;

            var progressor_source = new CancelableProgressorSource();

            // Turns each line from eval_r_expression into dialog state. The start marker restarts
            // the busy view, and the exit marker ends it. A nonzero exit code switches the dialog
            // to Error. A "completed" line is added only if no warning or error was seen. The
            // verification step runs after the exit marker, so "#install.failed#" can switch a
            // completed dialog to Error afterwards.
            Action<string> on_msg = (s) =>
            {
                try
                {
                    // Null and empty lines, such as the end-of-stream signal, are ignored.
                    if (string.IsNullOrEmpty(s)) return;
                    if (s.StartsWith("#process.Start#"))
                    {
                        vm.Busy = true;

                        vm.IconSource = "pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/GenericRun32.png";
                        vm.ContentHeader = GeoProcessing.LocalResources.GpResources.R_PackageInstall;
                        vm.CloseButtonCaption = GeoProcessing.LocalResources.GpResources.Cancel;

                        var im = new execute_helper.tool_message(GPMessageType.Start);
                        im.node.SetValue("> " + s.Substring("#process.Start#".Length));
                        messages.Add(im);
                    }
                    else
                    if (s.StartsWith("#process.ExitCode#"))
                    {
                        vm.Busy = false;

                        if (s != "#process.ExitCode#0")
                            vm.DialogStyle = GPMessageBoxStyle.Error;
                        switch (vm.DialogStyle)
                        {
                            case GPMessageBoxStyle.Informative: vm.IconSource = "pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/GenericInformation32.png"; break;
                            case GPMessageBoxStyle.Error: vm.IconSource = "pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/GenericError32.png"; break;
                            case GPMessageBoxStyle.Warning: vm.IconSource = "pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/GenericWarning32.png"; break;
                        }

                        vm.CloseButtonCaption = GeoProcessing.LocalResources.GpResources.button_close;
                        vm.ContentHeader = GeoProcessing.LocalResources.GpResources.R_OutputMsg;
                        if (vm.DialogStyle == GPMessageBoxStyle.Informative)
                        {
                            var im = new execute_helper.tool_message(GPMessageType.Start);
                            im.node.SetValue(GeoProcessing.LocalResources.GpResources.progress_status_completed + ".");
                            messages.Add(im);
                        }
                    }
                    else if (s == "#install.failed#")
                    {
                        vm.DialogStyle = GPMessageBoxStyle.Error;
                        vm.ContentHeader = GeoProcessing.LocalResources.GpResources.progress_status_failed;
                        vm.IconSource = "pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/GenericError32.png";
                    }
                    else
                    {
                        // Lines containing "Warning" raise an Informative dialog to Warning, and
                        // lines containing "Error" always set Error, so Error is never lowered.
                        // Select is lazy, so these style changes happen as the foreach below
                        // enumerates.
                        var msgs = s.Split(new char[] { '\n' }).Select(it =>
                         {
                             var type = GPMessageType.Informative;
                             if (it.Contains("Warning"))
                             {
                                 if (vm.DialogStyle == GPMessageBoxStyle.Informative) vm.DialogStyle = GPMessageBoxStyle.Warning;
                                 type = GPMessageType.Warning;
                             }
                             else if (it.Contains("Error"))
                             {
                                 type = GPMessageType.Error;
                                 vm.DialogStyle = GPMessageBoxStyle.Error;
                             }
                             var m = new execute_helper.tool_message(type);
                             m.node.SetValue(it);
                             return m;
                         });
                        foreach (var m in msgs) messages.Add(m);
                    }
                }
                catch { }
            };

            // Without a source path the repository URL is used, which install_package treats as a
            // non-zip repository source.
            if (string.IsNullOrEmpty(from_path))
            {
                from_path = await repo_uri();
            }

            // run within QT
            var task = QueuedTask.Run(() =>
            {
                return support.install_package(r_home, from_path, on_msg, progressor_source.CancellationTokenSource);
            }, progressor_source.Progressor);

            // Closing the dialog cancels the token that eval_r_expression polls during the install
            // run, which kills R.exe if it is still running.
            DialogManager.ShowDialog(vm, null, (o, args) => { progressor_source.CancellationTokenSource.Cancel(); });
            await task;
        }

        /// <summary>
        /// Returns 0.0 instead of throwing for null or unparsable text, so version comparisons and
        /// sorts always get a value.
        /// </summary>
        public static Version str2ver(string str)
        {
            try { return Version.Parse(str); }
            catch { }
            return new Version();
        }

        const string base_url = "https://r.package-repo.example/";
        /// <summary>
        /// Holds the resolved repository address once the first repo_uri call has finished,
        /// including the fallback to base_url.
        /// </summary>
        private static string _repo_url = null;
        public static string web_url = "https://r.package-repo.example/";

        /// <summary>
        /// Resolves the package repository in this order: the cached value, the R_BRIDGE_REPO_URI
        /// environment variable, a versioned folder under base_url when its index.html answers with
        /// a success status, and finally base_url itself. Network errors fall through to base_url.
        /// Every path that returns stores a non-empty value, so later calls return the cache
        /// without probing.
        /// </summary>
        private static async Task<string> repo_uri()
        {
            if (!string.IsNullOrEmpty(_repo_url)) return _repo_url;

            // try env
            _repo_url = Environment.GetEnvironmentVariable("R_BRIDGE_REPO_URI");
            if (!string.IsNullOrEmpty(_repo_url)) return _repo_url;

            try
            {
                using (var client = new System.Net.Http.HttpClient())
                {
                    // this should be same minor versions
                    var ver = Assembly.GetExecutingAssembly().GetName().Version;
                    // Example: assembly version 13.2 gives base_url + "3.2", and that folder's
                    // index.html is then probed.
                    var url = string.Format("{0}{1}.{2}", base_url, ver.Major - 10, ver.Minor);

                    var request = new System.Net.Http.HttpRequestMessage(System.Net.Http.HttpMethod.Get, url + "/index.html");
                    using (var response = await client.SendAsync(request))
                    {
                        try
                        {
                            if (response.IsSuccessStatusCode)
                                _repo_url = url;
                        }
                        catch { }
                    }
                }
            }
            catch { }
            if (string.IsNullOrEmpty(_repo_url))
                _repo_url = base_url;
            return _repo_url;
        }
        public static async Task cmd_check_version(string r_home, string package_name = BRIDGE_PACKAGE)
        {
            var bridge_repo_uri = await repo_uri();

            // When several rows match, the filter leaves a matrix and its last row is taken.
            // encodeString escapes newlines in msg, and the Replace below turns them back into
            // real newlines.
            string expr = "p<-available.packages(repos='" + r_escape(bridge_repo_uri) + "',type='win.binary',fields='msg');" +
                          "if(nrow(p)==0){invisible()}else{" +
                          "p<-p[p[,'Package']=='" + r_escape(package_name) + "',];" +
                          "if(is.matrix(p))p<-p[nrow(p),];" +
                          "cat(p['Version'],encodeString(p['msg']),sep=';')}";

            _git_info.ver = new Version();
            var result = eval_r_expression(r_home, expr);
            if (!string.IsNullOrEmpty(result[1]))
            {
                DialogManager.ShowMessageBox(result[1], "", MessageBoxButton.OK, MessageBoxImage.Question);
            }
            else
            {
                if (result[0].StartsWith("1."))
                {
                    int i = result[0].IndexOf(';');
                    if (i > 0)
                    {
                        _git_info.ver = str2ver(result[0].Substring(0, i));
                        _git_info.info = result[0].Substring(i + 1).Replace("\\n", "\n");
                        if (_git_info.info == "<NA>")
                            _git_info.info = string.Empty;
                        else
                            _git_info.info += "\n";
                    }
                }
                else
                {
                    DialogManager.ShowMessageBox(result[0], "", MessageBoxButton.OK, MessageBoxImage.Question);
                }
            }
        }
    }
}
