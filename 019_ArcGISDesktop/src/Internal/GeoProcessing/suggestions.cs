/*
 * Suggests geoprocessing tools a user may run next by turning recent history tools into integer
 * tokens from a vocabulary file and asking the geoprocessing service to generate follow-up tokens.
 * is_supported probes the service once and caches the config path. name2token and predict_next
 * load the vocabulary map from that path on first use, and token2name expects it to be loaded
 * already. predict_next builds token prompts and retries with a shorter context and shifting
 * sampling values until enough distinct tokens come back, then maps them back to tool infos.
 * post_refresh_suggestions gathers history in an idle action, runs the prediction on a queued task
 * and publishes the result through ToolsSuggestionsChangedEvent, with every cache held in static
 * fields shared across calls.
 */
#nullable enable
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.GeoProcessing;
using ArcGIS.Desktop.Internal.Framework;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.GeoProcessing
{
    internal static class suggestions
    {
#pragma warning disable CA1416
        /// <summary>
        /// One dictionary holds both directions: a tool name maps to its int index, and the key
        /// "#index" maps back to the name. Null means not loaded yet; an empty map is cached when
        /// loading found nothing, so it is not retried.
        /// </summary>
        private static Dictionary<string, object>? _vocab_map = null;
        /// <summary>
        /// Lower-cased tool name to its ToolInfo, built from the search cache on the first
        /// prediction and then reused.
        /// </summary>
        internal static Dictionary<string, ToolInfo>? _lowname2ti = null;
        /// <summary>
        /// Null means the service has not been probed, an empty string means unsupported, and any
        /// other value is the config file path.
        /// </summary>
        private static string? _model_config_path = null;

        /// <summary>
        /// Shape of the JSON config; only vocab is read, and each entry's position in the array is
        /// its token value.
        /// </summary>
        private sealed record model_config(
            string model,
            string[] vocab);

        /// <summary>
        /// Lower-cased key mapped to the first comma-separated part of its value, also lower-cased;
        /// any exception, such as ToDictionary meeting duplicate keys after lower-casing, gives an
        /// empty map.
        /// </summary>
        internal static Lazy<Dictionary<string, string>> _elevated_tools = new Lazy<Dictionary<string, string>>(() =>
        {
            try
            {
                return ToolDialogPageViewModel._elevated_tools.Value.ToDictionary(
                    kv => kv.Key.ToLower(),
                    kv => kv.Value.Split(',')[0].ToLower());
            }
            catch
            {
                return new Dictionary<string, string>();
            }
        });

        /// <summary>
        /// Reverse of the map above, used by predict_next to turn a vocabulary name into the key
        /// name before the ToolInfo lookup; duplicate first parts likewise give an empty map.
        /// </summary>
        internal static Lazy<Dictionary<string, string>> _elevated_tools_reverse = new Lazy<Dictionary<string, string>>(() =>
        {
            try
            {
                return ToolDialogPageViewModel._elevated_tools.Value.ToDictionary(
                    kv => kv.Value.Split(',')[0].ToLower(),
                      kv => kv.Key.ToLower());
            }
            catch
            {
                return new Dictionary<string, string>();
            }
        });

        /// <summary>
        /// Only the first call probes the service and the file system; later calls just test the
        /// cached path string.
        /// </summary>
        public static bool is_supported()
        {
            if (_model_config_path is null)
            {
                try
                {
                    var transitional = ArcGIS.Desktop.GeoProcessing.GeoprocessingModule.getIGPService();
                    // The call is made only to see whether it throws: a failure with the HResult
                    // filtered below marks the feature unsupported for good, and any other
                    // exception is ignored so the file check still runs.
                    transitional.GenerateNextSuggestion(null, 0, 0.0f);
                }
                catch (Exception e) when (e.HResult == -2147467263)
                {
                    _model_config_path = string.Empty;
                    return false;
                }
                catch { }

                string p = Path.Combine(SysToolsUtil.InstallPath,
                          @"Resources\ArcToolBox\Data\tool_prediction.conf");

                _model_config_path = File.Exists(p) ? p : string.Empty;
            }

            return !string.IsNullOrEmpty(_model_config_path);
        }

        /// <summary>
        /// Returns 0 when the name is not in the vocabulary, and callers treat 0 as unknown. The
        /// name is lower-cased, so only lower-case vocabulary entries can match.
        /// </summary>
        public static int name2token(string tool_id_name)
        {
            if (_vocab_map is null)
            {
                is_supported();
                // is_supported has just set the path; an empty path fails File.Exists and yields
                // an empty map, which stays cached.
                _vocab_map = load_vocab_from_model(_model_config_path!);
            }

            if (_vocab_map?.TryGetValue(tool_id_name.ToLower(), out var vt) == true && vt is int token)
                return token;

            return 0;
        }

        /// <summary>
        /// Reads the "#token" entry, so the map must already be loaded, as predict_next ensures
        /// before calling it.
        /// </summary>
        public static string? token2name(int token)
        {
            if (_vocab_map!.TryGetValue($"#{token}", out var value) && value is string name)
            {
                return name;
            }

            return null;
        }

        /// <summary>
        /// Never throws: a missing or unparsable file gives an empty map, and a duplicate
        /// vocabulary name makes Add throw partway, leaving the entries added so far. Example:
        /// vocab ["a","b"] gives a→0, #0→"a", b→1, #1→"b".
        /// </summary>
        private static Dictionary<string, object> load_vocab_from_model(string model_path)
        {
            var vocab_map = new Dictionary<string, object>();

            try
            {
                if (!File.Exists(model_path))
                {
                    return vocab_map;
                }

                var content = File.ReadAllBytes(model_path);
                var mc = default(model_config);
                try
                {
                    mc = System.Text.Json.JsonSerializer.Deserialize<model_config>(content);
                    for (int i = 0; i < mc!.vocab.Length; i++)
                    {
                        vocab_map.Add(mc!.vocab[i], i);
                        vocab_map.Add($"#{i}", mc!.vocab[i]);
                    }
                }
                catch
                {
                }
                return vocab_map;
            }
            catch
            {
            }
            return vocab_map;
        }

        /// <summary>
        /// Returns an empty list without queuing work when the prompt is empty, max_gen is below 1
        /// or the vocabulary is known to be empty; a not-yet-loaded vocabulary still goes ahead and
        /// is loaded inside predict_next.
        /// </summary>
        public static Task<List<IGPItemInfo>> predict_next_async(
            ICollection<IGPItemInfo> prompt, float temperature, float topp, int max_gen = 4,
            List<IGPItemInfo>? previousPatternTools = null, HashSet<string>? old_suggestions = null)
        {
            if (prompt.Count < 1 || max_gen < 1)
            {
                return Task.FromResult(new List<IGPItemInfo>());
            }

            if (_vocab_map?.Count() == 0)
            {
                return Task.FromResult(new List<IGPItemInfo>());
            }

            return QueuedTask.Run(() => predict_next(prompt, temperature, topp, max_gen, previousPatternTools, old_suggestions));
        }

        public static List<IGPItemInfo> predict_next(ICollection<IGPItemInfo> prompt,
            float temperature, float topp, int max_gen,
            ICollection<IGPItemInfo>? previousPatternTools = null, HashSet<string>? old_suggestions = null)
        {
            List<IGPItemInfo> ret = new List<IGPItemInfo>();
            if (prompt.Count < 1)
            {
                return ret;
            }

            if (_vocab_map?.Count() == 0)
            {
                return ret;
            }

            if (_lowname2ti is null)
            {
                _lowname2ti = SearchTools.get_cache(false, false).ToDictionary(it => it.Key.ToLower(), it => it.Value.get_tool());
            }

            if (_vocab_map is null)
            {
                is_supported();
                _vocab_map = load_vocab_from_model(_model_config_path!);
                if (_vocab_map.Count() == 0)
                {
                    return ret;
                }
            }
            // Callers pass the newest tool first, so reversing puts it last; a null item becomes 0
            // and aborts the prediction below, as does any unknown tool.
            int[] p = prompt.Reverse().Select(it => it == null ? 0 : name2token(it.ItemID)).ToArray();

            int[]? prev = previousPatternTools == null ? null : previousPatternTools.Select(it => name2token(it.ItemID)).ToArray();
            int[]? old = old_suggestions == null ? null : old_suggestions.Select(name2token).ToArray();

            if (p.Any(it => it == 0))
            {
                return ret;
            }

            if (prev != null && prev.Any(it => it == 0) || old != null && old.Any(it => it == 0))
            {
                return ret;
            }

            // Token of the newest tool. It always follows the -2 marker in each prompt and is
            // never accepted as a suggestion.
            int t0_idx = p[^1];

            HashSet<int> generated_tools = new HashSet<int>();
            int firstOrDefault = -1;
            // Up to 10 outer passes, each trying two prompt variants with up to 10 service calls
            // each, so at most 200 calls; every loop stops once max_gen distinct tokens are found.
            for (int t = 10, pg = 0; generated_tools.Count < max_gen && pg < t; pg++)
            {
                for (int d = 0; generated_tools.Count < max_gen && d < 2; d++)
                {
                    int[] path = p;
                    int pm = p.Count();
                    // The second variant appends the first accepted suggestion, so it can only run
                    // once one exists.
                    if (d > 0 && firstOrDefault > 0)
                    {
                        var l = p.ToList();
                        l.Add(firstOrDefault);
                        path = l.ToArray();
                    }
                    var my_path = path;

                    // plen starts at the original prompt length even when path is one longer, so
                    // in the second variant TakeLast drops the oldest entry: p [5,7,9] with first
                    // suggestion 12 gives [7,9,12].
                    int plen = pm;
                    for (int y = 0; generated_tools.Count < max_gen && y < t; y++)
                    {
                        if (plen < 1)
                            break;

                        try
                        {
                            // Prompt layout: the last plen tokens, then -1 and the pattern tokens
                            // if any, then -2 and the newest tool, then old suggestions. Example:
                            // path [5,7,9], plen 2, prev [4], old [8] gives [7,9,-1,4,-2,9,8].
                            List<int> list = my_path.TakeLast(plen).ToList();
                            if (prev != null && prev.Any())
                            {
                                list.Add(-1);
                                list.AddRange(prev);
                            }

                            list.Add(-2);
                            list.Add(t0_idx);

                            if (old != null && old.Any())
                                list.AddRange(old);

                            var itemId = ArcGIS.Desktop.GeoProcessing.GeoprocessingModule.getIGPService().GenerateNextSuggestion(list.ToArray(), temperature, topp);
                            // A zero result means no suggestion: temperature rises by 0.3 and topp
                            // falls by 0.1, each wrapping at its limit, and the same plen is
                            // retried, still counting toward y's limit.
                            if (itemId == 0)
                            {
                                temperature += 0.3f;
                                topp -= 0.1f;
                                if (temperature >= 20)
                                {
                                    temperature = 0.3f; // reset temperature
                                }
                                if (topp <= 0.1f)
                                {
                                    topp = 0.9f; // reset topp
                                }
                                continue;
                            }

                            // The newest tool and repeats are not kept, but plen still shrinks
                            // after every non-zero reply.
                            if (itemId != t0_idx && generated_tools.Add(itemId))
                            {
                                if (firstOrDefault < 0)
                                    firstOrDefault = itemId;
                            }

                            // Shorten the prompt for the next attempt.
                            plen--;
                        }
                        catch
                        {
                        }
                    }
                }

                // The same drift runs after each outer pass; the parameters are local copies, so
                // the caller's values are unchanged.
                temperature += 0.3f;
                topp -= 0.1f;
                if (temperature >= 20)
                {
                    temperature = 0.3f; // reset temperature
                }
                if (topp <= 0.1f)
                {
                    topp = 0.9f; // reset topp
                }
            }

            try
            {
                // Token to name, then to the elevated-tool key name if one exists, then to
                // ToolInfo; names without a ToolInfo are dropped, and any exception leaves ret as
                // the empty list.
                ret = generated_tools.Select(tk =>
                {
                    var tkname = token2name(tk);
                    if (_elevated_tools_reverse.Value.TryGetValue(tkname!, out var et))
                        tkname = et;
                    return _lowname2ti.TryGetValue(tkname!, out var item) ? item : null;
                }).Where(tk => tk != null).ToList<IGPItemInfo>();
            }
            catch
            {
            }

            return ret;
        }

        /// <summary>
        /// Runs when the application is idle and publishes empty arrays when the feature is
        /// unsupported, MaxSuggestions is below 1 or no history tool is known to the model.
        /// </summary>
        internal static void post_refresh_suggestions(float last_temperature, float last_topp, HashSet<string>? old_suggestions = null)
        {
            FrameworkApplication.QueueIdleAction(async () =>
            {
                if (!suggestions.is_supported())
                {
                    ToolsSuggestionsChangedEvent.Publish(Array.Empty<IGPItemInfo>(), Array.Empty<IGPItemInfo>());
                    return;
                }

                var cnt = GeoprocessingModule.GetOptions().MaxSuggestions;
                if (cnt < 1)
                {
                    ToolsSuggestionsChangedEvent.Publish(Array.Empty<IGPItemInfo>(), Array.Empty<IGPItemInfo>());
                    return;
                }

                var recent = new List<IGPItemInfo>();
                var previousPatternTools = new List<IGPItemInfo>();
                var hsc = GeoprocessingModule.GetHistoryContainer(false);
                if (hsc is not null)
                {
                    // Walk recent system tools (most recent first) that the model knows.
                    var ts = hsc.Select(it => it.HistoryData.ToolInfo).Reverse()
                              .Where(it => it?.IsSystem == true && name2token(it.ItemID) > 0)
                              .ToList();
                    // Collapses consecutive repeats, so newest-first history [A,A,B,A] becomes
                    // [A,B,A].
                    foreach (ToolInfo? hi in ts)
                    {
                        if (recent.Count > 0)
                        {
                            if (recent[^1].ItemID == hi!.ItemID)
                                continue;
                        }

                        recent.Add(hi!);
                    }

                    // For each earlier run of the newest tool, collects the tool run right after
                    // it. Example: recent [A,B,A,C] gives tail [B,A,C]; tail[1] is A, so B is
                    // collected. i is never 0 at a match because repeats were collapsed.
                    if (recent?.Count() > 2)
                    {
                        var tt = recent[0].ItemID;
                        var tail = recent.Skip(1).ToList();
                        for (int i = 0; i < tail.Count; i++)
                        {
                            if (tail[i].ItemID == tt)
                            {
                                // When old_suggestions is null the comparison is false, so no
                                // pattern tools are collected at all.
                                if (old_suggestions?.Contains(tail[i - 1].ItemID) == false)
                                {
                                    previousPatternTools.Add(tail[i - 1]);
                                }
                            }
                        }
                    }
                }

                if (recent!.Count == 0)
                {
                    ToolsSuggestionsChangedEvent.Publish(Array.Empty<IGPItemInfo>(), Array.Empty<IGPItemInfo>());
                    return;
                }

                try
                {
                    // Take the 6 most recent applicable tools.
                    var fcc = await predict_next_async(recent.Take(6).ToList(), last_temperature, last_topp, cnt, previousPatternTools, old_suggestions);
                    // Publishes the predictions minus any tool already in the recent list,
                    // together with the recent tools themselves.
                    ToolsSuggestionsChangedEvent.Publish(fcc?.Except(recent)?.Distinct()?.ToArray(), recent?.ToArray());
                }
                catch
                {
                }
            });
        }
#pragma warning restore CA1416
    }
}
