using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows;

using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.GeoProcessing;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;


namespace ArcGIS.Desktop.Internal.GeoProcessing
{
    public static partial class embeddings
    {
        static string _embdings_loaded = null;

        static Dictionary<string, float[][]> load_from_file(string file_path, string validat_ai_arch, string lng_iso)
        {
            try
            {
                var rawBytes = File.ReadAllBytes(file_path);
                var embeddings = JsonSerializer.Deserialize<Dictionary<string, string[]>>(rawBytes);
                return load_from_dic(in embeddings, in validat_ai_arch, in lng_iso);
            }
            catch { }
            return new Dictionary<string, float[][]>();
        }

        static int fill_from_system_prebuild(string lang_iso, string model_info)
        {
            int filled_count = 0;
            if (string.IsNullOrEmpty(model_info))
            {
                return 0;
            }
            string base_dir = Path.Combine(SysToolsUtil.InstallPath, "Resources\\ArcToolBox\\Toolboxes");
            if (lang_iso != "en")
            {
                if (lang_iso == System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    base_dir = Path.Combine(SysToolsUtil.gpHelpPath, "Toolboxes");
                }
                else
                {
                    base_dir = Path.Combine(SysToolsUtil.InstallPath, "Resources\\Help\\" + lang_iso + "\\gp\\Toolboxes");
                }
            }


            var id_2_toolcache = SearchTools.get_cache(false, true);
            foreach (string dir in Directory.EnumerateDirectories(base_dir))
            {
                string file_path = Path.Combine(dir, "toolbox.embeddings.rc");
                if (Path.Exists(file_path))
                {
                    var cache = load_from_file(file_path, model_info, lang_iso);
                    foreach (var it in cache)
                    {
                        if (id_2_toolcache.TryGetValue(it.Key, out var item))
                        {
                            item.embeddings = it.Value;
                            ++filled_count;
                        }
                    }
                }
            }
            return filled_count;
        }

        static int fill_from_cache(string file_path_g3, string lang_iso, string model_info)
        {
            var cache = load_from_file(file_path_g3, model_info, lang_iso);
            if (cache.Count == 0)
            {
                return -1;
            }
            var id_2_toolcache = SearchTools.get_cache(false, true);
            int not_found_count = 0;
            foreach (var pair in id_2_toolcache)
            {
                if (cache.TryGetValue(pair.Key, out var embeddings))
                {
                    pair.Value.embeddings = embeddings;
                }
                else
                {
                    ++not_found_count;
                }
            }
            return not_found_count;
        }

        public static bool is_initialized()
        {
            return _embdings_loaded is not null;
        }

        static System.Threading.SemaphoreSlim _rebuild_embeddings_lock = new System.Threading.SemaphoreSlim(1, 1);
        public static async Task initialize_embeddings(string lng_name = "CurrentUICulture")
        {
            bool is_CurrentUICulture = lng_name == "CurrentUICulture";
            await _rebuild_embeddings_lock.WaitAsync();

            try
            {
                var lng_iso = lng_name;
                if (is_CurrentUICulture)
                {
                    lng_iso = System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
                }
                if (_embdings_loaded == lng_iso)
                {
                    return;
                }
                _embdings_loaded = "";

                Dictionary<string, SearchTools.cache_item> systools_cache = await Task.Run(() =>
                {
                    if (EmbeddingsHelper.Initialize(lng_iso) == false)//test and check if we can use the semantic search
                    {
                        return null;
                    }
                    _embdings_loaded = lng_iso;
                    return SearchTools.get_cache(false, true);
                });

                if (systools_cache == null)
                {
                    GeoprocessingModule.IsSemanticSearchAvailable = false;
                    return;
                }
                bool is_l10 = lng_iso != "en";
                string file_path_g3 = ToolboxUtil.gen_cache_filename(3, true);
                if (is_CurrentUICulture == false)
                {
                    foreach (var it in systools_cache.Values)
                    {
                        it.embeddings = null; // "unit" test, must not use cached
                    }
                    file_path_g3 = Path.Combine(Path.GetDirectoryName(file_path_g3), "g3-unit-test-" + lng_name + ".cache");
                }


                // try to load g3 cache - best case
                if (File.Exists(file_path_g3))
                {
                    int not_found_count = -1;
                    try //hit http
                    {
                        var sem_srv = ServiceManager.Find<ArcGIS.Desktop.Internal.DesktopService.ISemanticSearchService>();
                        not_found_count = fill_from_cache(file_path_g3, lng_iso, sem_srv.GetModelArch());
                    }
                    catch { }
                    if (not_found_count == 0)
                    {
                        // semantical search is ready, sure the models is up to date
                        GeoprocessingModule.IsSemanticSearchAvailable = EmbeddingsHelper.CheckConfig();
                        return;
                    }
                }

#if !UNIT_TEST
                var app_type = Application.Current.GetType();
                var isclosing = app_type.GetProperty("IsClosing", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
#endif
                await Task.Run(() =>
                {
                    var embeddings = new Dictionary<string, string[]>();
                    try //hit http
                    {
                        var sem_srv = ServiceManager.Find<ArcGIS.Desktop.Internal.DesktopService.ISemanticSearchService>();
                        string model_info = sem_srv?.GetModelArch();

                        embeddings["_model_info"] = [model_info, lng_iso];

                        fill_from_system_prebuild(lng_iso, model_info);
                    }
                    catch
                    {}

                    try
                    {
                        if (File.Exists(file_path_g3))
                        {
                            File.SetAttributes(file_path_g3, FileAttributes.Normal);
                            File.Delete(file_path_g3);
                        }

                        using (FileStream fs = File.Create(file_path_g3))
                        {
                            Stopwatch _timeec = Stopwatch.StartNew();
                            foreach (var pair in systools_cache)
                            {
                                var embeddings_cache = pair.Value.embeddings;
                                var ti = pair.Value.get_tool();
                                bool all_good = false;
                                if (is_l10)
                                {
                                    all_good = embeddings_cache?[0] is not null && embeddings_cache?.ElementAtOrDefault(1) is not null;
                                    if (!all_good)
                                    {
                                        var source_en = embeddings_source_en(ti);
                                        var source_l10 = embeddings_source(ti);
                                        if (string.IsNullOrEmpty(source_en) && string.IsNullOrEmpty(source_l10))
                                        {
                                            continue;
                                        }
                                        if (source_en == source_l10)
                                        {
                                            source_l10 = null;
                                        }

                                        float[] embedding_en = null;
                                        float[] embedding_l10 = null; // ai is en based and will use a lot when query, cache it saves travle time and http
                                        if (!string.IsNullOrEmpty(source_en) && embeddings_cache?[0] is null)
                                        {
                                            embedding_en = EmbeddingsHelper.GenerateEmbeddings(source_en);
                                        }
                                        if (!string.IsNullOrEmpty(source_l10) && embeddings_cache?.ElementAtOrDefault(1) is null)
                                        {
                                            embedding_l10 = EmbeddingsHelper.GenerateEmbeddings(source_l10);
                                        }

                                        embeddings_cache = [embedding_en ?? embeddings_cache?[0], embedding_l10];
                                        pair.Value.embeddings = [.. embeddings_cache.Where(it => it is not null)];
                                    }
                                }
                                else if (embeddings_cache?[0] is null)
                                {
                                    string source = embeddings_source(ti);
                                    if (!string.IsNullOrEmpty(source))
                                    {
                                        pair.Value.embeddings = [EmbeddingsHelper.GenerateEmbeddings(source)];
                                    }
                                }

#if !UNIT_TEST
                                if (!all_good && isclosing?.GetValue(Application.Current) is bool is_closing && is_closing)
                                {
                                    return;
                                }
#endif
                                embeddings_cache = pair.Value.embeddings;
                                var items = embeddings_cache?.Where(e => e is not null).Select(e => Convert.ToBase64String(e.SelectMany(it => BitConverter.GetBytes(it)).ToArray())).ToArray();
                                if (items?.Length > 0)
                                {
                                    embeddings[pair.Key] = items;
                                }
                            }
                            _ = _timeec.ElapsedMilliseconds / 1000.0; //time elapsed

                            using var byte_arry = new Utf8JsonWriter(fs, new JsonWriterOptions
                            {
                                Encoder = JavaScriptEncoder.Create(System.Text.Unicode.UnicodeRanges.All),//can save chinese
                            });
                            JsonSerializer.Serialize(byte_arry, embeddings);
                        }
                        GeoprocessingModule.IsSemanticSearchAvailable = true;
                        File.SetAttributes(file_path_g3, FileAttributes.ReadOnly | FileAttributes.Normal | FileAttributes.NotContentIndexed);
                    }
                    catch
                    {
                        GeoprocessingModule.IsSemanticSearchAvailable = false;
                    }
                    _embdings_loaded = lng_iso;
                });
            }
            finally
            {
                _rebuild_embeddings_lock.Release(1);
            }
        }

        public static double norm(in float[] embeddings)
        {
            return EmbeddingsHelper.norm(in embeddings);
        }

        public static double cos_sin(in float[] embeddingsA, in float[] embeddingsB)
        {
            return EmbeddingsHelper.cos_sin(in embeddingsA, in embeddingsB);
        }

        public static int get_hcode(in string str, int seed)
        {
            if (string.IsNullOrEmpty(str))
            {
                return 0;
            }
            /*
            *-----------------------------
            * seeded string hash, two characters per step
             */
            int hash = 5381 + seed, hash2 = hash;
            int i;
            for (i = 0; i < str.Length && str[i] != 0; i += 2)
            {
                hash = ((hash << 5) + hash) ^ str[i];
                if (i == str.Length - 1 || str[i + 1] == 0)
                {
                    break;
                }

                hash2 = ((hash2 << 5) + hash2) ^ str[i + 1];
            }
            return (hash + (hash2 * 1566083941));
        }
        

        /// <summary>
        /// create embeddings for text in any language.
        /// </summary>
        /// <param name="text">any string that semantical search needs</param>
        /// <returns>vector of floats</returns>
        public static float[] GenerateEmbeddings(string text)
        {
            return EmbeddingsHelper.GenerateEmbeddings(text);
        }


        static Dictionary<string, float[][]> load_from_dic(in Dictionary<string, string[]> embeddings, in string validat_ai_arch, in string lng_iso)
        {
            var embdings_out = new Dictionary<string, float[][]>();
            var model_info = embeddings["_model_info"];
            if (model_info[0] != validat_ai_arch || !model_info[1].StartsWith(lng_iso))
            {
                // model changed or language not compatible
                return embdings_out;
            }
            int i = 0;
            foreach (var it in embeddings)
            {
                if (it.Key == "_model_info" || it.Value.Length == 0)
                {
                    continue;
                }
                ++i;
                var item = new float[it.Value.Length][];
                for (int j = 0; j < it.Value.Length; ++j)
                {
                    var bytes = Convert.FromBase64String(it.Value[j]);
                    item[j] = new float[bytes.Length / 4];
                    Buffer.BlockCopy(bytes, 0, item[j], 0, bytes.Length);
                }
                embdings_out[it.Key] = item;
            }
            return embdings_out;
        }

        internal static string make_source(in IGPItemInfo item)
        {
            var t = item as ToolInfo;
            var path = t.getExecutePathShort(true);
            var title = item.Title;
            var desc = t.description();
            return EmbeddingsHelper.make_source(in path, in title, desc, t.keys);
        }

        internal static string embeddings_source(this IGPItemInfo ti)
        {
            return make_source(in ti);
        }
        internal static string embeddings_source_en(this IGPItemInfo ti)
        {
            return make_source_en(in ti);
        }
    }

}
