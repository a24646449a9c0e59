/*
 * Connects to a local assistant service over an IPC channel and streams its replies back as
 * ipc_message values. Settings are loaded once, on first use, from a JSON file in the user's local
 * application data or in the install folder, and they supply the IPC host and the config path.
 * Every request goes through send_and_read, which takes one process-wide semaphore, makes sure the
 * service answers (starting a Python host script when the host is loopback), sends the request and
 * yields replies until a given stop kind arrives. Generation log replies also start a background
 * feedback post, and the extension methods here read the status and value fields of replies.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Principal;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core.Conda;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.GeoProcessing;
using Environment = System.Environment;

namespace ArcGIS.Desktop.Internal.GeoProcessing.AI.CodeAssistant
{
    public static class CodeAssistantUtil
    {
        public const string gguf_env_name = "ESRI_GP_LOCALDATA";
        private const string FeedbackAddFeaturesUrl =
            @"https://feedback.example/rest/services/FEEDBACK_FORM_ID/FeatureServer/0/addFeatures";
        public static bool IsOK(this ipc_message self)
        {
            return self.status == "ok";
        }

        /// <summary>
        /// Readiness is carried in the second element of a status reply's string array; any other
        /// reply shape gives false.
        /// </summary>
        public static bool IsReady(this ipc_message self)
        {
            if (self.status == "ok" && self.kind == "status" && self.value is string[] strs)
                return strs[1] == "ready";
            return false;
        }

        public static bool IsModelNotInstalled(this ipc_message self)
        {
            if (self.status == "ok" && self.kind == "status" && self.value is string[] strs)
                return strs[1] == "models-not-installed";
            return false;
        }

        /// <summary>
        /// For example, a value of ["ok","ready"] gives "ok,ready"; a value that is not a string
        /// array gives its ToString, or null when the value is null.
        /// </summary>
        public static string value_as_string(this ipc_message self)
        {
            if (self.value is string[] strs)
                return String.Join(',', strs);
            return self.value?.ToString();
        }

        /// <summary>
        /// Only an array of exactly three strings is passed through; any other length or value type
        /// yields an error triple whose third part holds the reply text.
        /// </summary>
        public static (string, string, string) value_as_triple(this ipc_message self)
        {
            if (self.value is string[] strs)
                return strs.Length is 3
                    ? (strs[0], strs[1], strs[2])
                    : ("error", "error", "wrong responce:" + self.value.ToString());
            return ("error", "error", "wrong responce:" + self.value.ToString());
        }

        /// <summary>
        /// Checks IsValueCreated so that reading this never forces the config to load; it stays
        /// false until another member has loaded it, and is true only when the chosen file came
        /// from the beta folder.
        /// </summary>
        internal static bool IsBeta
        {
            get
            {
                if (!_config.IsValueCreated)
                    return false;
                return _config.Value.TryGetValue("config-path", out var p) && p.Contains("ArcpyAssistant-Beta");
            }
        }

        public static IDictionary<string, string> get_config()
        {
            return _config.Value;
        }

        /// <summary>
        /// The loader returns an empty dictionary on any failure, so zero entries means no usable
        /// config.
        /// </summary>
        public static bool IsAvailable()
        {
            return _config.Value.Count > 0;
        }

        /// <summary>
        /// Returns at once if the service already answers OK, and a remote host is never started
        /// from here; only loopback hosts get a local launch.
        /// </summary>
        async static Task<ipc_message> service_start(ConnectionHandle h)
        {
            var res = await h._check_init();
            if (IsOK(res))
                return res;
            if (!h.location.IsLoopback)
                return res;

            string prog = SysToolsUtil.InstallPath + @"\Resources\ArcToolBox\Scripts\gpservicehost\hostrunner.py";
            string arg;
            // A hostrunner.py beside the config file takes precedence over the installed one, and
            // the config path is passed instead of the port.
            if (_config.Value.TryGetValue("config-path", out var conf_path))
            {
                string f = Path.GetDirectoryName(conf_path) + @"\gpservicehost\hostrunner.py";
                if (File.Exists(f))
                    prog = f;
                arg = $"\"{prog}\" conf=\"{conf_path}\"";
            }
            else
            {
                arg = $"\"{prog}\" port={h.location.Port}";
            }

            var start = new ProcessStartInfo
            {
                FileName = "\"" + Conda.CondaInstance.CondaPristineEnvironment + "\\" + "python.exe\"",
                Arguments = arg,
                UseShellExecute = false,
                CreateNoWindow = true,
                RedirectStandardError = true
            };
            // Both variables receive the quoted python.exe path from FileName, the same value the
            // process is started with.
            start.Environment["CONDA_EXE"] = start.FileName;
            start.Environment["CONDA_EXE_PYTHON"] = start.FileName;
            start.Environment["CLIENT_PROCESS_PATH"] = SysToolsUtil.InstallPath + "\\bin";

            string out_str = "";
            try
            {
                using var process = Process.Start(start);
                // Waits 200 ms to catch an immediate crash, then polls at most five times about
                // 100 ms apart while the process keeps running.
                process.WaitForExit(200);
                for (int i = 0; i != 5 && !process.HasExited; ++i)
                {
                    res = await h._check_init();
                    if (IsOK(res))
                    {
                        // An OK reply can still report an error in its middle element, which is
                        // turned into an error message.
                        var (_, status, val) = value_as_triple(res);
                        if (status is "error")
                            return new ipc_message(status, status, val);
                        else
                            return res ;
                    }

                    // Each failed check is kept so the final error shows what the service
                    // returned.
                    out_str += $"\n{res}";
                    await Task.Delay(100);
                }

                // Empty here means the loop never ran, because the process had already exited
                // within the first 200 ms.
                if (String.IsNullOrEmpty(out_str))
                {
                    out_str = $"HasExited = {process.HasExited}, ExitCode = {process.ExitCode}";
                }

                out_str += "\n\n" + start.FileName + " " + start.Arguments;
                // ReadToEnd blocks until the child closes stderr, so it is read only after exit.
                if (process.HasExited)
                    out_str += "\n\nStandardError:\n" + process.StandardError.ReadToEnd();
            }
            catch (Exception e)
            {
                // An exception replaces any text collected so far.
                out_str = e.Message;
            }

            return new ipc_message("error", "error",
                "could not start service on local computer. " + out_str);
        }

        /// <summary>
        /// One count shared by every connection, so only one request is in flight at a time.
        /// </summary>
        private static SemaphoreSlim _query_lock = new SemaphoreSlim(1, 1);

        /// <summary>
        /// A failed or cancelled wait is swallowed and retried while the handle is alive; false
        /// means the handle died and the caller yields nothing.
        /// </summary>
        async static Task<bool> lock_in(ConnectionHandle h)
        {
            while (h.IsAlive)
                try
                {
                    await _query_lock.WaitAsync(h.Token);
                    return true;
                }
                catch (Exception)
                {
                }

            return false;
        }

        private async static IAsyncEnumerable<ipc_message> send_and_read<T>(ConnectionHandle h, T o,
            bool ready_strict,
            string stop_message)
        {
            if (await lock_in(h))
            {
                try
                {
                    ipc_message msg;
                    ipc_message init_res;

                    msg = await service_start(h);
                    if (!IsOK(msg))
                    {
                        yield return msg;
                        yield break;
                    }

                    // A non-ready OK status, such as models-not-installed, is yielded so the
                    // caller can react to it.
                    init_res = msg;
                    if (!IsReady(init_res))
                    {
                        yield return init_res;
                    }

                    // Strict requests stop after reporting a non-ready state, while non-strict
                    // ones (install) still send.
                    if (ready_strict)
                        if (!IsReady(init_res))
                            yield break;

                    // The send reply is yielded before the stream, and an error there ends the
                    // sequence.
                    msg = await h.send_message(o);
                    yield return msg;
                    if (!IsOK(msg))
                        yield break;

                    await foreach (var kmsg in h.pull_messages())
                    {
                        // Each generate-log message triggers a fire-and-forget feedback post.
                        // dynO.message binds at runtime, so the request object must carry a member
                        // named message.
                        if (kmsg.kind is "generate-log")
                        {
                            dynamic dynO = o;
                            PostUserFeedback(dynO.message, kmsg);
                        }

                        yield return kmsg;
                        // Stops at the stop kind; the finally block releases the semaphore also
                        // when the consumer stops enumerating early.
                        if (kmsg.kind == stop_message) break;
                    }
                }
                finally
                {
                    _query_lock.Release();
                }
            }
        }

        /// <summary>
        /// Declared async void, so callers continue without waiting, and every exception is
        /// swallowed inside.
        /// </summary>
        async internal static void PostUserFeedback(string query, ipc_message msg,
            string privacy_statement = "I_agree")
        {
            try
            {
                var (_, status, context) = value_as_triple(msg);
                string answer = context;

                string conv_id = "";
                if (status == "ok")
                {
                    try
                    {
                        // For an OK reply the context is JSON whose "ret" entry becomes the
                        // answer; the user SID is set only if parsing succeeds.
                        var json = JsonSerializer.Deserialize<IDictionary<string, object>>(context);
                        if (json.TryGetValue("ret", out var r))
                            answer = r.ToString();
                        conv_id = WindowsIdentity.GetCurrent()?.User?.ToString();
                    }
                    catch
                    {
                        ;
                    }
                }

                var dict = new Dictionary<string, object>
                {
                    { "question", query },
                    { "answer", answer },
                    { "conversation_id", conv_id },
                    { "privacy_statement", privacy_statement },
                    { "_source", "PRO_ArcpyAssistant" },
                    { "version", _version.Value },
                    { "context", status == "ok" ? context : value_as_string(msg) }
                };

                var features = new { attributes = dict };
                // Form-encoded with f=json and a features field holding a one-element JSON array
                // of {attributes: dict}.
                var content = new FormUrlEncodedContent(new Dictionary<string, string>
                {
                    { "f", "json" },
                    { "features", JsonSerializer.Serialize(new[] { features }) },
                });

                using var httpClient = new EsriHttpClient();
                using var response = await httpClient.PostAsync(FeedbackAddFeaturesUrl, content);
                // The status code is read and discarded, so a rejected post goes unreported.
                _ = response.StatusCode;
            }
            catch (Exception)
            {
                ;
            }
        }

        /// <summary>
        /// Takes the signed-in user's name and the machine's name (as they stand in paths and
        /// messages) out of a text before it is kept or sent.
        /// </summary>
        public static string RemovePII(string text)
        {
            // Null or empty text is returned as is; matching ignores case and the user name is
            // replaced before the machine name.
            if (string.IsNullOrEmpty(text))
                return text;
            foreach (var (name, mark) in new[] { (Environment.UserName, "<user>"), (Environment.MachineName, "<machine>") })
            {
                if (!string.IsNullOrEmpty(name))
                    text = text.Replace(name, mark, StringComparison.OrdinalIgnoreCase);
            }
            return text;
        }

        public static ConnectionHandle NewConnectionHandle()
        {
            // Also throws when the config failed to load, since the dictionary is then empty.
            if (!get_config().TryGetValue("ipc_host", out var ipc_host))
                throw new InvalidOperationException("invalid config, missing 'ipc_host'");
            return new ConnectionHandle(new Uri(ipc_host));
        }

        public static IAsyncEnumerable<ipc_message> Generate(this ConnectionHandle h, string query, bool arcpy_mode)
        {
            // Strict mode, so nothing is sent unless the service reports ready, and the stream
            // ends at generate-end; the message member is also what the feedback post reads.
            return send_and_read(h, new
            {
                cmd = "",
                kind = "generate",
                message = query,
                mode = arcpy_mode ? "arcpy" : "relax"
            }, true, "generate-end");
        }

        internal static IAsyncEnumerable<ipc_message> InstallModules(this ConnectionHandle h)
        {
            // Not strict, so the install request is sent even while the service reports that
            // models are missing.
            return send_and_read(h, new { cmd = "", kind = "install", message = "" }, false, "install-end");
        }


        /// <summary>
        /// Evaluated on the first feedback post and then reused.
        /// </summary>
        static private Lazy<string> _version = new Lazy<string>(() => { 
            return FrameworkApplication.ProductAndVersion;
        });

        static private Lazy<Dictionary<string, string>> _config =
            new(() =>
            {
                try

                {
                    string path =
                        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) +
                        @"\ESRI\ElraVo\Geoprocessing\ArcpyAssistant-Beta\assistant.conf";
                    // Falls back to the installed config when the per-user beta file is absent.
                    if (!File.Exists(path))
                        path = SysToolsUtil.InstallPath + @"\Resources\ArcToolBox\Data\arcpyassistant.conf";


                    // Accepts comments and trailing commas in the config file.
                    var op = new JsonSerializerOptions
                    {
                        ReadCommentHandling = JsonCommentHandling.Skip,
                        AllowTrailingCommas = true
                    };

                    // Each value becomes its ToString, so string values keep their text and nested
                    // objects or arrays become raw JSON text.
                    var res = JsonSerializer
                        .Deserialize<Dictionary<string, object>>(File.ReadAllBytes(path), op)
                        .ToDictionary(it => it.Key, it => it.Value.ToString());

                    string banner = Path.GetDirectoryName(path) + @"\banner.txt";
                    if (File.Exists(banner))
                        res["banner_path"] = banner;
                    // Added after parsing, so this entry overrides any config-path key in the
                    // file.
                    res["config-path"] = path;
                    return res;
                }
                catch (Exception)
                {
                    return new Dictionary<string, string>();
                }
            });
    }
}
