/*
 * Exposes geoprocessing operations to an AI assistant as callable functions: creating a toolbox
 * file, suggesting likely next tools from a given tool id, opening a tool dialog with prefilled
 * parameters, and searching tools. Suggestions flow from SuggestNextTool through predictAsync,
 * which queries the suggestion model, then elevateToolList, which swaps in replacement tools, then
 * formatedToolInfo, which renders each tool as text. InvokeGeoprocessingTool returns as soon as
 * the dialog is opened. The tool's real outcome arrives later through the delayed-result context,
 * fed by the dialog's event callback.
 */
using ArcGIS.Desktop.GeoProcessing;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.Assistant;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Mapping;
using System;
using System.IO;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Linq;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Text.Json;
using JsonSerializer = System.Text.Json.JsonSerializer;

namespace ArcGIS.Desktop.Internal.GeoProcessing
{
    [Description("Used for data processing tasks and for opening/running geoprocessing (GP) tools.\n" +
    "Capabilities of this tool include the following:\n")]
    internal class GeoProcessingAssistantExtension : AIAssistantExtension, IAIExecuteGPFunction
    {
        /// <summary>
        /// Constant so it can be used as the attribute description of SuggestNextTool's id
        /// parameter.
        /// </summary>
        private const string toolId = "Tool Id if a system toolbox, sometimes it will be a path";

        /// <summary>
        /// Returned through ModelInstructions, so the model passes an empty values object and still
        /// runs the tool when the user gives no parameters.
        /// </summary>
        private static string gpAssistantSystemInformation = "If the request is to OPEN or USE a GP tool that EXISTS and there are NO parameters provided:\r\n  " +
            "- Pass in \"\"{}\"\" for the \"\"values\"\" argument.\r\n  - You MUST RUN the tool function after the above step.";

        /// <summary>
        /// The model instructions for the assistant extension.
        /// </summary>
        public override string ModelInstructions => gpAssistantSystemInformation;

        /// <summary>
        /// Refuses to overwrite an existing file and otherwise creates a new toolbox file without a
        /// dialog and without adding it to the project.
        /// </summary>
        [AIAssistantFunction()]
        [Description("Use this method to create a toolbox.  A toolbox is used to store geoprocessing script and model tools for later use.  Scripts and model tools are automated processes.")]
        public static async Task<AIFunctionResult> CreateToolBox(
            [Description("A path to create a toolbox at with an .atbx file extension.")] string toolboxName,
            [Description("A short alias of ASCII characters to help quickly reference these tools.")] string aliasName)
        {
            //Check if file exists and if not create a toolbox
            if (File.Exists(toolboxName))
            {
                string message = $"Toolbox: '{toolboxName}' already exists.  Nothing was done.";
                // An existing toolbox is not reported as an AIFunctionError but as a normal result
                // carrying false.
                return new AIFunctionResult(message, false);
            }

            // FindModule loads the geoprocessing module if needed, so GeoprocessingModule is
            // available before CreateToolboxAsync is called.
            FrameworkApplication.FindModule("esri_geoprocessing_module");
            string created_toolbox = await GeoprocessingModule.CreateToolboxAsync(toolboxName, showDialog: false, includeInProject: false, createNewToolboxFile: true, aliasName: aliasName);
            // A null or empty returned path is the only failure signal checked here; otherwise the
            // returned path becomes the result text.
            if (string.IsNullOrEmpty(created_toolbox))
            {
                return new AIFunctionError("Failed to create a new toolbox.");
            }
            else
            {
                return new AIFunctionResult(created_toolbox);
            }
        }

        #region Suggest Tool without delayed result
        /// <summary>
        /// Works only when the suggestion model reports support and knows the normalized tool path;
        /// each failure case returns its own message.
        /// </summary>
        [AIAssistantFunction()]
        [Description("Suggest relevant geoprocessing tools from a tool **Id** provided. It utilizes the geoprocessing history of the current project to suggest the next steps in the workflow.")]
        public static async Task<AIFunctionResult> SuggestNextTool(
            [Description(toolId)] string id)
        {
            // The work runs inside QueuedTask.Run, on ArcGIS Pro's worker thread.
            return await QueuedTask.Run(async () =>
            {
                if (suggestions.is_supported())
                {
                    // Normalizes the id to toolbox.ToolName. "analysis.Buffer" is kept as is,
                    // "Buffer_analysis" becomes "analysis.Buffer", "a_b_c" becomes "c.a" because
                    // only the first and last parts are used, and "Buffer" becomes an empty
                    // string.
                    string toolPath = id.Contains('.') ? id : 
                        id.Contains('_') ? id.Split('_').Last() + "." + id.Split('_').First() :
                            string.Empty;
                    if (suggestions.name2token(toolPath) > 0)
                    {
                        // A null result means predictAsync caught an exception. An empty array
                        // still goes through formatting and produces only the header text.
                        var items = await predictAsync(toolPath);
                        if (items == null)
                        {
                            return new AIFunctionResult($"There is no good suggestion for the tool id '{id}'.");
                        }
                        string res_text = $"Given {toolPath} was useful here are the next 8 most common tools to consider.";
                        res_text += string.Join("\n", items.Select(ti => formatedToolInfo(ti)));
                        res_text += "\n";
                        // The header and tool list are built first, then wrapped with the leading
                        // instruction line.
                        res_text = $"Choose one of these tools:\n{res_text}";
                        return new AIFunctionResult(res_text);
                    }
                    else
                    {
                        return new AIFunctionResult($"There is no good suggestion because the tool id does not exist in our model '{id}'. Expected format will be toolbox.ToolName.");
                    }
                }
                else
                {
                    return new AIFunctionError($"The tool is not supported. {id}");
                }
            });
        }


        /// <summary>
        /// Replaces suggested tools that appear in the elevated-tools map with the tool info looked
        /// up from the mapped value. It edits the caller's array in place through ref. The loop
        /// covers as many leading positions as the array has distinct ItemIDs.
        /// </summary>
        private static void elevateToolList(ref IGPItemInfo[] suggestion)
        {
            var it = suggestion.Select(it => it.ItemID).ToHashSet();
            for (int i = 0; i < it.Count(); i++)
            {
                if (ArcGIS.Desktop.GeoProcessing.ToolDialogPageViewModel._elevated_tools.Value.TryGetValue(suggestion[i].ItemID, out string val))
                    suggestion[i] = SearchTools.getToolInfo(val);
            }
        }

        /// <summary>
        /// Renders one tool as a bold-labelled markdown block with id, name, description and
        /// comma-joined keywords.
        /// </summary>
        private static string formatedToolInfo(IGPItemInfo tool)
        {
            var id = tool.ItemID;
            var name = tool.ItemName;
            var desc = tool.Description;
            var keywords = string.Join(", ", toolInfoExt.getKeys(tool));
            return $"**Id**: {id}\n**Name**: {name}\n**Description**: {desc}\n**Keywords**: {keywords}";
        }
        #endregion

        #region predict next tool
        /// <summary>
        /// Predict the next best tools
        /// </summary>
        private static async Task<IGPItemInfo[]> predictAsync(string toolId)
        {
            // Asks for eight tools, which is where the "next 8" wording in SuggestNextTool comes
            // from.
            int topk = 8; //kind of the default in pro as well for now
            float threshold = 0.9f;
            float graph_training_threshhold = 0.9f;

            try
            {
                // The history passed to the model is a single-item list holding only the given
                // tool, so predictions depend on that one tool.
                var items = await suggestions.predict_next_async(
                                        new List<IGPItemInfo>() { SearchTools.getToolInfo(toolId) },
                                        graph_training_threshhold,
                                        threshold,
                                        topk,
                                        null,
                                        null);



                // Duplicates are removed before elevation, so elevateToolList works on distinct
                // entries.
                var ti = items?.Distinct()?.ToArray();

                // handle any elevated gp tools
                elevateToolList(ref ti);

                return ti;
            }
            catch (Exception)
            {
                // Any exception from lookup, prediction or elevation is swallowed and turned into
                // null, which the caller reports as no good suggestion.
                return null;
            }
        }
        #endregion

        /// <summary>
        /// Expects a "toolPath" entry and a "&lt;AddDelayedResultSession" entry holding the
        /// executing-function context. Everything else in the dictionary is treated as tool
        /// parameter values.
        /// </summary>
        public async Task<AIFunctionResult> InvokeGeoprocessingTool(Dictionary<string, object> values)
        {
            // A null dictionary or a missing "toolPath" key falls through to the error result at
            // the end rather than throwing.
            if ((values?.TryGetValue("toolPath", out object qt) ?? false))
            {
                IAIExecutingFunctionContext execFucContext;
                string toolPath = qt.ToString();
                bool tool_ran = false;

                // Unlike a missing toolPath, a missing or wrongly typed context throws. Removing
                // the key keeps it out of the parameters sent to the tool.
                if (values?.TryGetValue("<AddDelayedResultSession", out object context) == true &&
                    context is IAIExecutingFunctionContext ctx)
                {
                    execFucContext = ctx;
                    //Remove the context from the function call.
                    values.Remove("<AddDelayedResultSession");
                }
                else
                {
                    throw new Exception($"{nameof(IAIExecutingFunctionContext)} is null.");
                }

                //When onEndExecute being called, set tool_ran = true
                //When onEndExecute being called, return {Result: {Messages,ErrorMessages}} when it's successful or errored.
                //When onClose being called, return {Result: cancelled} //close tool dialog before any tools was ran.
                GPToolExecuteEventHandler dlg_event = (n, o) =>
                {
                    if (n == "OnOpen")
                    {

                    }
                    else if (n == "OnClose")
                    {
                        // tool_ran decides whether closing counts as abandonment. Closing after a
                        // successful or failed run adds nothing. Closing before any run, or after
                        // a canceled run, reports that the tool was closed.
                        if (!tool_ran)
                        {
                            execFucContext.AddDelayedResult(new AIFunctionError($"'{toolPath}' was closed."));
                        }
                    }
                    else if (n == "OnBeginExecute")
                    {
                    }
                    else if (n == "OnEndExecute")
                    {
                        // Set before the result is examined, so any later OnClose stays silent
                        // unless the cancel branch below resets it.
                        tool_ran = true;

                        IGPResult result = (o as IGPResult);
                        // A run with error messages is reported as failed, listing those
                        // messages. Warnings alone do not mark a run as failed.
                        if (result.ErrorMessages?.Count() > 0)
                        {
                            execFucContext.AddDelayedResult(
                                result.ErrorMessages?.Any() == true ?
                                    new AIFunctionResult(
                                        result.ErrorMessages.Select(elm => elm.Text).ToList()
                                        ) : new AIFunctionResult($"'{toolPath}' failed with an error.")
                                );
                        }
                        else if (result.IsCanceled)
                        {
                            // Resetting the flag means a canceled run followed by closing the
                            // dialog yields two delayed results: the cancel messages and then the
                            // closed error.
                            tool_ran = false;
                            execFucContext.AddDelayedResult(
                                result.Messages?.Any() == true ? new AIFunctionResult(
                                        result.Messages.Select(elm => elm.Text).ToList()
                                        ) : new AIFunctionResult($"'{toolPath}' was canceled.")
                                );
                        }
                        else
                        {
                            //Create a Json object of parameters, status, and messages
                            string res = result.Parameters?.Any() != true ?
                                $"'{toolPath}' completed." :
                                "<item>Tuple.Item1 - name</item>\r\n    /// <item>Tuple.Item2 - datatype</item>\r\n" +
                                "    /// <item>Tuple.Item3 - value</item>\r\n    /// <item>Tuple.Item4 - input = true, output = false</item>" +
                                $"{JsonSerializer.Serialize(result.Parameters)} {(result.Messages.Any() ? string.Join("\n", result.Messages.Select(elm => elm.Text)) : string.Empty)}";

                            execFucContext.AddDelayedResult(new AIFunctionResult(res));
                        }
                    }
                };

                // Removed so the tool path is not converted into a tool parameter.
                values.Remove("toolPath");

                // Converts the remaining dictionary entries into the parameter values used to
                // prefill the dialog.
                var paramValues = await AssistantExtensionUtilities.FunctionResultToParameters(toolPath, values);

                // The dialog is opened without awaiting. dlg_event then delivers the outcome
                // through the delayed-result context after this method has returned.
                Util.NonAwaitCall(() => Geoprocessing.OpenToolDialogAsync(toolPath, paramValues, null, dlg_event));

                // Only reports that the dialog opened. MaintainFocus false is set on the result,
                // and the run's result comes later.
                return new AIFunctionResult($"'{toolPath}' tool was opened.") { MaintainFocus = false };
            }
            else
            {
                return new AIFunctionError($"Error toolPath required.");
            }
        }
        /// <summary>
        /// Delegates the search to AssistantExtensionUtilities.SearchTool with its flag set to
        /// false, returning at most topk tools.
        /// </summary>
        public Task<List<IGPItemInfo>> SearchGeoprocessingTool(string searchText, int topk)
        {
            return AssistantExtensionUtilities.SearchTool(searchText, false, topk);
        }
    }
}
