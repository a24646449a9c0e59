/*
 * Finds and runs a Python script that describes the condition toolboxes, and turns its JSON output
 * into a ToolBoxInfo. GetToolBoxInfo picks the script through GetIntelToolboxParametersScript,
 * then on a background task starts propy.bat from the conda root named in the registry, passing
 * the script path and the UI culture. Standard output is read to the end, trimmed so it starts at
 * the JSON object, and deserialized; a missing script, a process that fails to start, empty output
 * or a parse failure is logged and yields null. The registry getters check the machine-wide key
 * before the current user's and return an empty string when neither has a value.
 */
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Intelligence.Configuration.Models;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using EventLog = ArcGIS.Desktop.Framework.Utilities.EventLog;

namespace ArcGIS.Desktop.Intelligence.Configuration.Helpers
{
    internal class PythonHelper
    {

        internal static string GetElraVoInstallFolder()
        {
            // InstallDir is read machine-wide first and then per user; the result is an empty
            // string when neither has it.
            var arcGISinstallFolderPath = Registry.GetValue(Registry.LocalMachine?.ToString() + @"\SOFTWARE\ESRI\ElraVo", "InstallDir", null)?.ToString() ?? "";
            if (string.IsNullOrWhiteSpace(arcGISinstallFolderPath))
                arcGISinstallFolderPath = Registry.GetValue(Registry.CurrentUser?.ToString() + @"\SOFTWARE\ESRI\ElraVo", "InstallDir", null)?.ToString() ?? "";
            return arcGISinstallFolderPath;
        }

        internal static string GetElraVoToolboxScriptsFolder()
        {
            // If the install folder is empty, this is just the relative scripts path, which the
            // File.Exists check in the caller then fails.
            return Path.Combine(GetElraVoInstallFolder(), @"Resources\ArcToolBox\Scripts"); 
        }

        /// <summary>
        /// Search order: the Pro toolbox scripts folder, then the per-user elravointelenv
        /// environment, then the registry-named Pro conda environment. Every miss is logged as an
        /// error, even when a later location succeeds. Returns null only if all three are absent.
        /// </summary>
        private static string GetIntelToolboxParametersScript()
        {
            var scriptPath = Path.Combine(GetElraVoToolboxScriptsFolder(),
                 @"intel\utilities\GetIntelToolboxParameters.py");
            if (File.Exists(scriptPath))
                return scriptPath;
         
            LogErrorToolBoxInfoScriptNotFound(scriptPath);

            scriptPath = GetScriptPathForGetToolboxParameters2();
            if (File.Exists(scriptPath))
                return scriptPath;
            
            LogErrorToolBoxInfoScriptNotFound(scriptPath);

            scriptPath = GetScriptPathForGetToolboxParameters();
            if (File.Exists(scriptPath))
                return scriptPath;

            LogErrorToolBoxInfoScriptNotFound(scriptPath);
            return null;
        }

        private static void LogErrorToolBoxInfoScriptNotFound( string getToolboxInfoScriptPath)
        {

            ModuleICAP.Instance.EventLogger.EventLogWrite(EventLog.EventType.Error, "ToolBoxInfo script was not found at " + getToolboxInfoScriptPath, caller: "LogErrorToolBoxInfoScriptNotFound");

        }
        public static Task<ToolBoxInfo> GetToolBoxInfo()
        {
            // The script is resolved on the calling thread before any background work starts; a
            // null or blank path completes the task at once with a null result.
            string getToolboxInfoScriptPath = GetIntelToolboxParametersScript();
            if (string.IsNullOrWhiteSpace(getToolboxInfoScriptPath))
                return Task.FromResult<ToolBoxInfo>(null);

            ModuleICAP.Instance.EventLogger.EventLogWrite(EventLog.EventType.Debug, "Intel is running tool script " + getToolboxInfoScriptPath , caller: "GetToolBoxInfo");
            //---run python code
           return BackgroundTask.Run<ToolBoxInfo>(() =>
            {

                // This runs inside the background lambda, so it reads that thread's UI culture; it
                // is sent as "Name|TwoLetter", for example "en-US|en".
                var cultureInfo = System.Threading.Thread.CurrentThread.CurrentUICulture;
                var cultureInfoString = cultureInfo.Name + "|" + cultureInfo.TwoLetterISOLanguageName; 
                ProcessStartInfo start = new ProcessStartInfo();
                start.FileName = GetProPyBat();
                // Both arguments are wrapped in double quotes so paths or values with spaces reach
                // the script as single arguments, for example "...\GetIntelToolboxParameters.py"
                // "en-US|en".
                start.Arguments = "\"" + getToolboxInfoScriptPath + "\"" + " " + "\"" + cultureInfoString +"\"";
                start.UseShellExecute = false;
                // Redirecting standard output requires UseShellExecute to be false; CreateNoWindow
                // keeps the console hidden.
                start.RedirectStandardOutput = true;
                start.CreateNoWindow = true;

                using (Process process = Process.Start(start))
                {
                    if (process is null)
                        return null;
                    using (StreamReader reader = new StreamReader(process.StandardOutput.BaseStream))
                    {
                        // Reading all output before WaitForExit keeps the wait from blocking while
                        // the child process is still writing to a full output pipe.
                        string result = process.StandardOutput.ReadToEnd();
                        process.WaitForExit();
                        ModuleICAP.Instance.EventLogger.EventLogWrite(EventLog.EventType.Debug, result, silent: true, caller: "GetToolBoxInfo");

                        if (!string.IsNullOrWhiteSpace(result))
                        {
                            // Drops any text printed before the JSON object; if no JSON start is
                            // found, the result becomes an empty string.
                            result = ScrubGetIntelToolboxInfoOutput(result);
                            try
                            {
                                // An empty scrubbed string deserializes to null, so the ToolsInfo
                                // loop below throws and the catch logs it, giving a null result.
                                var toolboxInfo = JsonConvert.DeserializeObject<ToolBoxInfo>(result);

                                var message = new StringBuilder();
                                message.AppendLine("Condition Tools loaded");
                                foreach (var scriptTool in toolboxInfo.ToolsInfo)
                                {
                                    message.AppendLine("Tool " + scriptTool.ToolName + " loaded.");
                                }

                                ModuleICAP.Instance.EventLogger.EventLogWrite(EventLog.EventType.Debug, message.ToString(), caller: "GetToolBoxInfo");

                                return toolboxInfo;
                            }
                            catch (Exception ex)
                            {
                                ModuleICAP.Instance.EventLogger.EventLogWrite(EventLog.EventType.Error, "Failed to deserialize ToolBoxInfo " + ex.ToString() + " input string " + result   , caller: "GetToolBoxInfo");
                                Console.WriteLine(ex);
                            }
                        }
                        else //result is empty => failure
                        {
                            ModuleICAP.Instance.EventLogger.EventLogWrite(EventLog.EventType.Warning, "output for ToolBoxInfo is empty. ", caller: "GetToolBoxInfo");
                        }
                    }
                }
                // Reached when the process did not start, the output was blank, or deserialization
                // or the tool listing threw.
                return null;
            }, progressor: BackgroundProgressor.None);
        }


        internal static string ScrubGetIntelToolboxInfoOutput(string output)
        {
            // The JSON is located by its first key; for example, "Loading... {\"toolboxPath\":
            // ...}" becomes "{\"toolboxPath\": ...}", and output without that key returns an empty
            // string.
            var sIndex = output.IndexOf("{\"toolboxPath\":");
            if (sIndex < 0)
                return string.Empty;
           
            output = output.Substring(sIndex);

            return output;
        }

       
        private static string GetProCondaRoot()
        {
            // The conda root is the base for both propy.bat and the registry-named environment's
            // script path.
            var condaRootPath = Registry.GetValue(Registry.LocalMachine?.ToString() + @"\SOFTWARE\ESRI\ElraVo", "PythonCondaRoot", null)?.ToString() ?? "";
            if (string.IsNullOrWhiteSpace(condaRootPath))
                condaRootPath = Registry.GetValue(Registry.CurrentUser?.ToString() + @"\SOFTWARE\ESRI\ElraVo", "PythonCondaRoot", null)?.ToString() ?? "";
            return condaRootPath;
        }
        private static string GetProCondaEnv()
        {
            // The environment name becomes the folder under "envs" in
            // GetScriptPathForGetToolboxParameters; an empty name leaves that segment out of the
            // combined path.
            var condaEnvName = Registry.GetValue(Registry.LocalMachine?.ToString() + @"\SOFTWARE\ESRI\ElraVo", "PythonCondaEnv", null)?.ToString() ?? "";
            if (string.IsNullOrWhiteSpace(condaEnvName))
                condaEnvName = Registry.GetValue(Registry.CurrentUser?.ToString() + @"\SOFTWARE\ESRI\ElraVo", "PythonCondaEnv", null)?.ToString() ?? "";
            return condaEnvName;
        }

        private static string GetProPyBat()
        {
            // The file's existence is not checked here; an empty conda root leaves the relative
            // "scripts\propy.bat", which Process.Start then resolves against the working directory
            // or fails on.
            var propybat =  Path.Combine(GetProCondaRoot(), @"scripts\propy.bat");
            ModuleICAP.Instance.EventLogger.EventLogWrite(EventLog.EventType.Debug, $"propy.bat found at {propybat}", caller: "GetProPyBat");
            return propybat;
        }

        private static string GetScriptPathForGetToolboxParameters()
        {
            var condaRootPath = GetProCondaRoot();
            var condaEnvName = GetProCondaEnv();
            // Example: root "C:\Conda" and env "env1" give
            // C:\Conda\envs\env1\Lib\site-packages\elravointel\GetIntelToolboxParameters.py.
            return Path.Combine(condaRootPath, "envs", condaEnvName, @"Lib\site-packages\elravointel\GetIntelToolboxParameters.py");
        }

        private static string GetScriptPathForGetToolboxParameters2()
        {
            // Builds a fixed per-user path into the elravointelenv environment under local
            // application data; whether the file exists is checked by the caller.
            var appdataPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            return Path.Combine(appdataPath, @"ESRI\conda\envs\elravointelenv\Lib\site-packages\elravointel\GetIntelToolboxParameters.py");
        }
    }
}
