/*
 * Exposes geoprocessing functions to an AI assistant through SkillFunction attributes: searching
 * for tools that fit a user's described steps, reading a tool's parameter description, and opening
 * a tool dialog with or without preset values. Tool search sends each '|'-separated step to
 * SearchTools and returns the hits as Markdown text. A separate prediction path asks the
 * suggestions engine for tools likely to follow a recent one, swaps in elevated tools, and trims
 * the list by cosine score against the question's embedding. The semantic search service is looked
 * up once and then cached.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.GeoProcessing;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Core.Assistant;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core.Geoprocessing;


namespace ArcGIS.Desktop.Internal.GeoProcessing
{
    internal class GeoProcessingSkills : IAISkills
    {
        string IAISkills.GetFunctionContext(string functionName) => null;
        string IAISkills.GetFunctionContext(string[] functionNames) => null;

        /// <summary>
        /// The first read stores the service in _srv, which the prediction code later reads
        /// directly.
        /// </summary>
        private ISemanticSearchService Service => _srv ?? (_srv = ServiceManager.Find<ISemanticSearchService>());

        private ISemanticSearchService _srv;

        private static string _yamlPrompt;

        private const string toolId = "Tool Id if a system toolbox, sometimes it will be a path";

        [SkillFunctionAttribute]
        [System.ComponentModel.Description("Use this function to retrieve relevant methods for the current user query. It will return tool **Id** that can be used in OpenToolAsync")]
        public async Task<string> SearchToolAsync([System.ComponentModel.Description("User query for processing data")] string ask,
            [System.ComponentModel.Description("Give the a short description of the steps in order for processing the data E.g. Export Features|Add a field|Append my matching fields to my table|Append matching records to my table")] string questions)
        {
            // Search throws when the embedding configuration check fails, before any
            // initialization is attempted.
            if (!EmbeddingsHelper.CheckConfig())
                throw new InvalidOperationException();
            EmbeddingsHelper.Initialize();

            if (!embeddings.is_initialized())
                await embeddings.initialize_embeddings();
            if (suggestions.is_supported())
            {
                // Steps are searched concurrently, and Task.WhenAll keeps the results in step
                // order; "Export Features|Add a field" yields two (question, tools) pairs.
                var toolSets = await Task.WhenAll(questions.Split('|').Select(question => searchAsync(question)));

                var text = string.Empty;
                foreach (var (question, tools) in toolSets)
                {
                    // A step whose search returned null comes back with a null question, so its
                    // heading is empty and no tools follow it.
                    text += $"**Task**: {question}\n";
                    text += string.Join("\n", tools.Select(tool => formatedToolInfo(tool)));
                    text += "\n";
                }
                return "Choose one of these tools:\n" + text;
            }
            // This text is returned when the suggestions engine is unsupported, even though the
            // embeddings were initialized above.
            return "The tool is not supported.";
        }

        [SkillFunctionAttribute]
        [System.ComponentModel.Description("This method will open a tool for the user to help them process their data.")]
        public async void OpenToolAsync([System.ComponentModel.Description("Tool Id if a system toolbox, sometimes it will be a path")] string id)
        {
            // The method is async void, so the caller can't await it, and any failure to open the
            // dialog is swallowed here.
            try
            {
                await Geoprocessing.OpenToolDialogAsync(id);
            }
            catch (Exception)
            {
            }
        }

        [SkillFunctionAttribute]
        [System.ComponentModel.Description("This method will open a tool for the user and assign the tool parameters to help them process their data.")]
        public async void OpenToolWithParametersAsync([System.ComponentModel.Description("Tool Id if a system toolbox, sometimes it will be a path")] string id, [System.ComponentModel.Description("An array of formatted strings that are specific to the datatype. Formated like: \"param1\"|\"param2\"")] string parameters)
        {
            try
            {
                // Values are split on '|' only, so quotes stay part of each value: "a"|"b" gives
                // two arguments, each still quoted.
                var args = parameters.Split('|');
                await Geoprocessing.OpenToolDialogAsync(id, args);
            }
            catch (Exception)
            {
            }
        }

        [SkillFunctionAttribute]
        [System.ComponentModel.Description("This method will return the tool parameters in xml.  These can be used in OpenToolWithParametersAsync to make a string array")]
        public string ToolIdToParameters([System.ComponentModel.Description("Tool Id if a system toolbox, sometimes it will be a path")] string id)
        {
            var srv = ServiceManager.Find<IGPService>();
            if (srv is null) return "No tool parameters are available.";
            var tp = srv.NewToolProcessor(id);
            if (tp is null) return "No tool parameters are available.";
            return tp.QueryParametersInfo(false);
        }

        private async Task<(string, List<ToolInfo>)> searchAsync(string question, int max_search = 8)
        {
            var searchTool = await SearchTools.SearchAsync("ai:" + question);
            // The query gets an "ai:" prefix, and at most max_search hits (8 by default) are kept
            // per step.
            var tools = searchTool?.Cast<ToolInfo>().ToList().Take(max_search).ToList();

            if (tools is null) return (null, Enumerable.Empty<ToolInfo>().ToList());

            return (question, tools);
        }

        private void elevateToolList(ref ToolInfo[] suggestion)
        {

            // Each suggestion's short execute path is compared, ignoring case, with the second
            // comma-separated part of every elevated entry; on a match, slot i is replaced by the
            // tool looked up from the first part. Slot i is paired with the i-th element of this
            // set, and the loop runs only up to the set's count.
            var recommendationEmbedingKey = suggestion.Select(it => it.getExecutePathShort(false)).ToHashSet();

            for (int i = 0; i < recommendationEmbedingKey.Count; i++)
            {
                foreach (var item in ToolDialogPageViewModel._elevated_tools.Value)
                {
                    var key = item.Value.Split(',')[1];
                    var embedingKey = item.Value.Split(',')[0];
                    if (key.ToLower().Equals(recommendationEmbedingKey.ElementAt(i).ToLower()))
                    {
                        suggestion[i] = SearchTools.getToolInfo(embedingKey);
                        break;
                    }
                }
            }
        }

        private string formatedToolInfo(ToolInfo tool)
        {
            string id = tool.getExecutePathShort(false);
            string name = tool.toolName;
            string description = tool.Description;

            string keyword = string.Join(", ", tool.keys);
            string text = $"**Id**: {id}\n**Name**: {name}\n**Description**: {description}\n**Keywords**: {keyword}";

            return text;
        }
        /// <summary>
        /// Computes ln(lamda / middle) / lamda; for lamda 0.8 and middle 0.4 it gives ln 2 / 0.8 ≈
        /// 0.866.
        /// </summary>
        internal static double bcc(double lamda, double middle)
        {
            return Math.Log(lamda / middle) / lamda;
        }
        private async Task<(ToolInfo, ToolInfo[])> predictAsync(ToolInfo recent, string question)
        {
            int max_tool = 4;
            var embeddingQuestion = Service.GenerateEmbeddings(question);
            var predict_next = await predictAsync(new List<ToolInfo>() { recent });

            // Each predicted tool is scored by cosine similarity between the question embedding
            // and the embedding of its source text, then sorted ascending. The keys arrive
            // Distinct from the list overload, so ToDictionary meets no duplicate keys.
            var recommendation = predict_next.ToDictionary(
                it => it,
                it => embeddings.cos_sin(embeddingQuestion, _srv.GenerateEmbeddings(embeddings.embeddings_source(it)))
            ).OrderBy(it => it.Value);
            // The ranking is in ascending order, so Count - 4 is the 4th highest score and Count -
            // 8 the 8th; with fewer results the lowest score is used instead.
            var recommendationCount = recommendation.Count();
            if (recommendationCount == 0) return (recent, Array.Empty<ToolInfo>());
            var topIndex = Math.Max(0, recommendationCount - max_tool);
            var middleCase = bcc(
                recommendation.ElementAt(topIndex).Value,
                recommendation.ElementAt(Math.Max(0, recommendationCount - 2 * max_tool)).Value
                );
            // With eight scores, topIndex is 4 and the lower index is 0; if those scores are 0.8
            // and 0.4, middleCase is 0.866 and the cut is 0.8 − 0.25·√(0.8·0.866) ≈ 0.592. Tools
            // scoring a little below the 4th best can therefore still pass.
            var estimatedExponentialDistributionCutMe = recommendation.ElementAt(topIndex).Value - 0.25 * Math.Sqrt(recommendation.ElementAt(topIndex).Value * middleCase);

            var recommendationTools = recommendation.Where(it => it.Value >= estimatedExponentialDistributionCutMe).Select(elm => elm.Key).ToArray();
            return (recent, recommendationTools);
        }

        private async Task<ToolInfo[]> predictAsync(List<ToolInfo> recent)
        {
            // At most six recent tools are sent, and up to eight predictions are asked for.
            int max_source_tools = 6;
            int max_target_tools = 8;
            float eps = 0.9f;
            float thr = 0.9f;

            try
            {
                // The local named eps is passed as the temperature and the one named thr as top-p;
                // both are 0.9, so swapping them changes nothing today.
                var suggestion = (await suggestions.predict_next_async(recent.Take(max_source_tools).ToList<IGPItemInfo>(), temperature: eps, topp: thr, max_gen: max_target_tools))?.Distinct()?.Cast<ToolInfo>().ToArray();
                elevateToolList(ref suggestion);
                return suggestion;
            }
            catch (Exception)
            {
                // Any failure, including a null prediction reaching elevateToolList, ends in an
                // empty array instead of an exception.
                return Array.Empty<ToolInfo>();
            }
        }
    }

}
