/*
 * Ranks geoprocessing tools against a search query. doSearch strips an optional prefix (title:,
 * key: or #, tool:, attr:, ai:) and normalizes the text. It then scores cached tools by matching
 * query tokens to title tokens through an edit-distance cost matrix reduced by hungarian.cost, and
 * merges in tools whose keyword tokens equal a query token. With ai: and a valid embeddings
 * configuration, title prefix matches come first and searchSBert cosine-similarity results follow.
 * The tokenizer is chosen once from the UI culture; keyword lookups are cached per collection
 * instance and cleared, along with two caches, when project tool items change.
 */
using System.Collections.Generic;
using System.IO;

namespace ArcGIS.Desktop.Internal.GeoProcessing {
  using ArcGIS.Desktop.Core.Geoprocessing;
  using ArcGIS.Desktop.Framework.Threading.Tasks;
  using ArcGIS.Desktop.GeoProcessing;
  using ArcGIS.Desktop.Internal.Framework;
  using ArcGIS.Desktop.Mapping;
  using System;
  using System.Collections.Concurrent;
  using System.Diagnostics;
  using System.Diagnostics.CodeAnalysis;
  using System.Globalization;
  using System.IO.Compression;
  using System.Linq;
  using System.Linq.Expressions;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;
  using System.Text;
  using System.Threading.Tasks;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Media;
  using System.Xml.Linq;
  using System.Xml.XPath;
  using Path = System.IO.Path;

  public static partial class SearchTools {
    private sealed record InputTextRequest(string inputText, int max_len);
    private record struct embd_item(string key, float[] embd);
    /// <summary>
    /// _cache and _cacheMB are reset to null by the project-items-changed handler; the two system
    /// caches are not touched there.
    /// </summary>
    private static Dictionary<string, cache_item> _cache = null;
    private static Dictionary<string, cache_item> _cacheMB = null;
    private static Dictionary<string, cache_item> _cacheSystem = null;
    private static Dictionary<string, cache_item> _cacheSystemMB = null;
    private static object _lock_lookups = new object();
    /// <summary>
    /// ConditionalWeakTable compares keys by reference, so each distinct collection instance gets
    /// its own lookup, and an entry goes away once its collection is collected.
    /// </summary>
    private static ConditionalWeakTable<IEnumerable<cache_item>, Dictionary<string, HashSet<cache_item>>> _lookups_keys = new();
    private static bool _check_empty_embeddings = false;
    private static readonly object locks = new object();

    /// <summary>
    /// Decomposes to FormD, drops every NonSpacingMark character and recomposes to FormC, so "é"
    /// becomes "e" plus a combining accent and then plain "e". Null or empty input is returned as
    /// is, and any exception returns the input unchanged.
    /// </summary>
    public static string remove_diacritics(string text) {
      try {
        if(string.IsNullOrEmpty(text))
          return text;
        var normalizedString = text.Normalize(NormalizationForm.FormD);
        var stringBuilder = new string(normalizedString.ToCharArray().Where(it => CharUnicodeInfo.GetUnicodeCategory(it) != UnicodeCategory.NonSpacingMark).ToArray());

        return stringBuilder.Normalize(NormalizationForm.FormC);
      } catch {
        return text;
      }
    }

    /// <summary>
    /// Key is the segmenting function and Value marks CJK mode (true for zh and ja). In that mode
    /// single-character tokens are kept and no space-joined variants are added.
    /// </summary>
    static readonly Lazy<KeyValuePair<Func<string, bool, IEnumerable<string>>, bool>> _symbol_split = new(() => {
      return System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName switch {
        "zh" => new(Tokenizers.ZH.segments, true),
        "ja" => new(Tokenizers.JA.segments, true),
        _ => new(Tokenizers.EN.segments, false),
      };
    });

    /// <summary>
    /// Reads one unsigned number per line from the exclusions file, and a line that fails to parse
    /// becomes 0. A missing file or any error yields an empty set, so is_sensitive_content then
    /// returns false.
    /// </summary>
    static readonly Lazy<HashSet<uint>> sensitive_content = new(() => {
      try {
        var fn = Path.Combine(SysToolsUtil.InstallPath, "Resources\\ArcToolBox\\Data\\exclusions.data");
        create_sensitive_content_file();
        if(File.Exists(fn))
          return File.ReadAllLines(fn).Select(txt => uint.TryParse(txt, out var n) ? n : 0).ToHashSet();
      } catch { }
      return new();
    });

    /// <summary>
    /// The event handler makes the next search rebuild lookups and the user caches. The dispatcher
    /// call only touches mb_icons so its static constructor runs on the UI thread; this needs
    /// Application.Current to exist when the type initializes.
    /// </summary>
    static SearchTools() {
      commonEvent<GPToolProjectItemsChangedEvent, EventArgs>.Subscribe(e => {
        _lookups_keys = new();
        _cache = null;
        _cacheMB = null;
      });

      System.Windows.Application.Current.Dispatcher.BeginInvoke(() => mb_icons.icon_it);
    }

    /// <summary>
    /// Each icon is the small image of a plugin wrapper, read once; it is null if the plugin is
    /// absent or the image is not a DrawingImage.
    /// </summary>
    private readonly struct mb_icons {
      public readonly static DrawingImage icon_it;
      public readonly static DrawingImage icon_stop;
      public readonly static DrawingImage icon_util;
      public readonly static DrawingImage icon_if;
      public readonly static DrawingImage icon_merge;
      static mb_icons() {
        icon_it = FrameworkApplication.GetPlugInWrapper("esri_modelbuilder_iterateCountButton", true)?.SmallImage as DrawingImage;
        icon_stop = FrameworkApplication.GetPlugInWrapper("esri_modelbuilder_stopButton", true)?.SmallImage as DrawingImage;
        icon_util = FrameworkApplication.GetPlugInWrapper("esri_modelbuilder_calculateValueButton", true)?.SmallImage as DrawingImage;
        icon_if = FrameworkApplication.GetPlugInWrapper("esri_modelbuilder_IfDataExistsButton", true)?.SmallImage as DrawingImage;
        icon_merge = FrameworkApplication.GetPlugInWrapper("esri_modelbuilder_mergeBranchButton", true)?.SmallImage as DrawingImage;
      }
    }

    internal sealed partial class cache_item {
      private readonly ToolInfo _t;
      private string _tool_name;
      private string[] _tool_name_parts;
      private string _toolset_name;

      public cache_item(in ToolInfo t) {
        _t = t;
      }

      /// <summary>
      /// Computed once and returned by reference: the title with diacritics removed, trimmed and
      /// lowercased, or the raw title if normalization throws. An empty result is recomputed on
      /// every call.
      /// </summary>
      public ref string tool_name() {
        if(string.IsNullOrEmpty(_tool_name))
          try {
            _tool_name = SearchTools.remove_diacritics(_t.Title).Trim().ToLower();
          } catch {
            _tool_name = _t.Title;
          }
        return ref _tool_name;
      }

      /// <summary>
      /// Splits the normalized title with the culture tokenizer and caches the array; if that
      /// throws, the whole title becomes the only part.
      /// </summary>
      public ref string[] tool_name_parts() {
        if(_tool_name_parts is null)
          try {
            _tool_name_parts = _symbol_split.Value.Key(tool_name(), true).ToArray();
          } catch {
            _tool_name_parts = [tool_name()];
          }
        return ref _tool_name_parts;
      }

      /// <summary>
      /// System tools have no toolset name. Others use the parent node's displayname, else the last
      /// backslash segment of the category, so "a\b" gives "b". An empty result is not cached, so
      /// it is looked up again next time.
      /// </summary>
      private string toolset() {
        if(_t.IsSystem)
          return string.Empty;
        if(!string.IsNullOrEmpty(_toolset_name))
          return _toolset_name;
        try {
          var xname = _t.Node.Parent?.Element("displayname")?.Value;
          _toolset_name = xname?.ToLower();
          if(string.IsNullOrEmpty(_toolset_name))
            _toolset_name = _t.getCategory()?.ToLower().Split('\\').LastOrDefault();
          return _toolset_name;
        } catch { }
        return string.Empty;
      }

      /// <summary>
      /// Returns the name as given plus a lowercase form without a trailing " tools", so "Analysis
      /// Tools" yields ["Analysis Tools", "analysis"].
      /// </summary>
      private string[] toolbox_name() {
        var s = _t.ToolBoxName.ToLower().Trim();
        if(s.EndsWith(" tools"))
          s = s.Remove(s.Length - 6);
        return [_t.ToolBoxName, s];
      }

      /// <summary>
      /// Both forms include the bare alias and "arcpy." plus the alias; system tools also add the
      /// display name mapped from the alias.
      /// </summary>
      private string[] alias() {
        if(_t.IsSystem) {
          var a = _t.toolboxalias;
          return [$"arcpy.{_t.toolboxalias}", SysToolsUtil.AliasToDisplayName(in a), _t.toolboxalias];
        }
        return [$"arcpy.{_t.toolboxalias}", _t.toolboxalias];
      }

      /// <summary>
      /// Item1 holds title tokens: the normalized title, its space-joined parts (non-CJK only) and
      /// each part. Item2 holds keyword tokens: tool name, toolset, toolbox names, aliases, item id
      /// and keys; make_lookups indexes only Item2. If an exception occurs, the partly filled lists
      /// come back unfiltered.
      /// </summary>
      public static System.Tuple<IEnumerable<string>, IEnumerable<string>> makeTokens(in cache_item item) {
        List<string> s0 = [];
        List<string> s1 = [];
        try {
          // The field is null until tool_name() has run, which happens only on the next lines; the
          // empty-string filter below drops such a null.
          s0.Add(item._tool_name);
          if(!_symbol_split.Value.Value) {
            var xf = string.Join(" ", item.tool_name_parts());
            s0.Add(xf);
          }

          s0.AddRange(item.tool_name_parts());
          {
            var n0 = item._t.toolName;
            s1.Add(n0.ToLower());
          }

          {
            var n0 = item.toolset();
            if(!string.IsNullOrEmpty(n0))
              s1.Add(n0);
          }

          s1.AddRange(item.toolbox_name());
          s1.AddRange(item.alias());
          s1.Add(item._t.ItemID.ToLower());
          s1.AddRange(item._t.keys);
          // In CJK mode one-character tokens are meaningful, so only empty and skip-listed tokens
          // are removed; otherwise tokens shorter than two characters are dropped as well.
          if(_symbol_split.Value.Value)
            return new(s0.Where(it => !string.IsNullOrEmpty(it) && !StringDistance._skip.Value.Contains(it)).Distinct(),
                  s1.Where(it => !string.IsNullOrEmpty(it) && !StringDistance._skip.Value.Contains(it)).Distinct());
          return new(s0.Where(it => !string.IsNullOrEmpty(it) && it.Length > 1 && !StringDistance._skip.Value.Contains(it)).Distinct(),
                  s1.Where(it => !string.IsNullOrEmpty(it) && it.Length > 1 && !StringDistance._skip.Value.Contains(it)).Distinct());
        } catch { }
        return new(s0, s1);
      }

      /// <summary>
      /// One or more vectors per tool for semantic search; null means the tool takes no part in
      /// searchSBert.
      /// </summary>
      public float[][] embeddings { get; set; }
    }

    /// <summary>
    /// A null source makes doSearch use the default user cache.
    /// </summary>
    internal static IEnumerable<IGPItemInfo> Search(string search_text, Func<IEnumerable<cache_item>> source) {
      return doSearch(search_text, source).Cast<IGPItemInfo>();
    }

    public static Task<IEnumerable<IGPItemInfo>> SearchAsync(string search_text) {
      // Runs on the QueuedTask worker rather than the caller's thread.
      return QueuedTask.Run(() => Search(search_text, null));
    }

    /// <summary>
    /// Only tools with alias "mb" get an icon: Stop, MergeBranch, names starting with Iterate,
    /// names containing IfThen, and a utility icon for all others. The same reference is returned.
    /// </summary>
    private static ref ToolInfo setup_tool_icon(ref ToolInfo ti) {
      if(ti.toolboxalias == "mb")
        ti.TypeIcon = ti.toolName switch {
          "Stop" => mb_icons.icon_stop,
          "MergeBranch" => mb_icons.icon_merge,
          string s when s.StartsWith("Iterate") => mb_icons.icon_it,
          string s when s.Contains("IfThen") => mb_icons.icon_if,
          _ => mb_icons.icon_util,
        };
      return ref ti;
    }

    /// <summary>
    /// Checks the table under the lock, builds outside it, then re-checks before inserting. When
    /// two callers race, the first stored dictionary is the one both return. An exception yields
    /// null, and doSearch then skips the keyword merge.
    /// </summary>
    private static Dictionary<string, HashSet<cache_item>> make_lookups(IEnumerable<cache_item> all) {
      Dictionary<string, HashSet<cache_item>> lookup_keys = null;
      lock(_lock_lookups) {
        if(_lookups_keys.TryGetValue(all, out lookup_keys))
          return lookup_keys;
      }

      try {
        // Grouping by token and wrapping each group in a HashSet collapses a tool that produced
        // the same token twice.
        var lookup_keys0 = all.Select(it => new { it, par = cache_item.makeTokens(it) })
          .SelectMany(it => it.par.Item2.Select(k => new { token = k, tool = it.it }))
          .ToLookup(it => it.token, it => it.tool)
          .ToDictionary(it => it.Key, it => new HashSet<cache_item>(it));
        lock(_lock_lookups) {
          var tb = _lookups_keys;
          if(!tb.TryGetValue(all, out lookup_keys)) {
            tb.Add(all, lookup_keys0);
            tb.TryGetValue(all, out lookup_keys);
          }
        }
      } catch { }
      return lookup_keys;
    }

    internal static string[] split(string str, bool b) {
      return _symbol_split.Value.Key(str, b).ToArray();
    }

    static void create_sensitive_content_file() {
    }

    /// <summary>
    /// Equality and hash use the tool's physical path, so Distinct in doSearch treats one tool from
    /// the title and keyword rankings as one entry.
    /// </summary>
    private readonly struct scorred(Int64 s, cache_item t) : IEquatable<scorred> {
      public readonly Int64 score = s;
      public readonly cache_item cache = t;

      public bool Equals(scorred other) {
        return cache.get_tool().GetPhysicalPath() == other.cache.get_tool().GetPhysicalPath();
      }

      public override int GetHashCode() {
        return cache.get_tool().GetPhysicalPath().GetHashCode();
      }
    }

    /// <summary>
    /// Hashes each word with embeddings.get_hcode using seed 0, cast to uint, and returns true if
    /// any hash is in the exclusion set; any exception returns false.
    /// </summary>
    public static bool is_sensitive_content(in string[] words) {
      var check = sensitive_content.Value;
      if(check is not null)
        try {
          return words.Any(it => check.Contains((uint)embeddings.get_hcode(it, 0)));
        }
        catch {
        }
      return false;
    }
    /// <summary>
    /// Only the first matching prefix is applied. "tool:" returns a single tool at once. "ai:" is
    /// stripped in every case, but semantic search is enabled only when the configuration check
    /// passes.
    /// </summary>
    static List<ToolInfo> doSearch(string search_text, Func<IEnumerable<cache_item>> source) {
      if(string.IsNullOrEmpty(search_text))
        return [];
      bool title_only = false;
      bool keywords_only = false;
      bool attributes_only = false;
      bool combined = false;
      if(search_text.StartsWith("title:")) {
        title_only = true;
        search_text = search_text.Substring("title:".Length);
      } else if(search_text.StartsWith("key:")) {
        keywords_only = true;
        search_text = search_text.Substring("key:".Length);
      } else if(search_text.StartsWith("#")) {
        keywords_only = true;
        search_text = search_text.Substring("#".Length);
      } else if(search_text.StartsWith("tool:")) {
        return [getToolInfo(search_text.Substring("tool:".Length))];
      } else if(search_text.StartsWith("attr:")) {
        attributes_only = true;
        search_text = search_text.Substring("attr:".Length);
      } else if(search_text.StartsWith("ai:")) {
        combined = EmbeddingsHelper.CheckConfig();
        search_text = search_text.Substring("ai:".Length);
      }
      // Keeps case and diacritics for the semantic query; attribute queries are never normalized.
      var orig_text = search_text;
      if (!attributes_only)
        search_text = remove_diacritics(search_text).Trim().ToLower();
      if(string.IsNullOrEmpty(search_text))
        return [];
           
      System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
      sw.Start();
      try {
        var all = source?.Invoke() ?? get_cache(true, false).Values;
        // A lone "*" lists every tool sorted by normalized title.
        if(search_text.Length == 1 && search_text[0] == '*') {
          return [.. all.OrderBy(it => it.tool_name()).Select(it => it.get_tool())];
        }
        if(attributes_only) {
          var search_parts = _symbol_split.Value.Key(search_text, true).ToArray();
          // A tool matches only if it has every attribute token in the query.
          return [.. all.Where(it => search_parts.All(attr => it.get_tool().has_attribute(attr)))
            .OrderBy(it => it.tool_name()).Select(it => it.get_tool())];
        }
        // In non-CJK mode a one-character query is just a title prefix filter.
        if(!_symbol_split.Value.Value && search_text.Length < 2) {
          return [.. all.Where(it => it.tool_name().StartsWith(search_text))
            .OrderBy(it => it.tool_name()).Select(it => it.get_tool())];
        }

        try {
          var search_parts = _symbol_split.Value.Key(search_text, true).ToArray();
          // Title-ranked matches whose title starts with the query come first, then semantic
          // results whose tool name is not already listed. Passing 8 keeps every zero-cost match
          // plus the 8 next best.
          if(combined && !is_sensitive_content(search_parts)) {
            var s0 = searchSBert(orig_text.Trim().ToLower(), all, 32);
            var s1 = score_result(search_text, search_parts, all, 8).Where(it=>it.cache.tool_name().StartsWith(search_text)).Select(it => it.cache.get_tool()).ToList();
            var hnames = new HashSet<string>( s1.Select(it=>it.toolName));
            s1.AddRange(s0.Where(it=> !hnames.Contains(it.toolName)));
            s0 = s1;
            return s0;
          }
          var lookup_keys = title_only ? null : make_lookups(all);
          // For "clip layer" in non-CJK mode the set is {"clip", "layer", "clip layer"}, and any
          // token shorter than two characters is removed.
          var hparts = new HashSet<string>(search_parts);
          hparts.Add(search_text);
          if(!_symbol_split.Value.Value) {
            var xf = search_text;
            xf = string.Join(" ", search_parts);
            hparts.Add(xf);
            hparts.RemoveWhere(it => it.Length < 2);
          }
          var scorred = (keywords_only ? Enumerable.Empty<scorred>() : score_result(search_text, search_parts, all));
          if(title_only) 
            scorred = scorred.Where(it => it.cache.tool_name().Contains(search_text)); 
          var result = scorred.AsEnumerable();
          if(lookup_keys is not null) {
            // A quoted keyword query such as key:"clip layer" is reduced to the single exact key
            // clip layer.
            if(keywords_only && hparts.Count > 1 && search_text.StartsWith("\"") && search_text.EndsWith("\""))
              hparts = [search_text.Trim('"')];
            // Collects tools whose keyword token equals any entry in hparts.
            var akeys = hparts
              .SelectMany(part => lookup_keys
                .Where(it => it.Key == part)
                .SelectMany(it => it.Value))
              .Distinct();
            // A return_minimum of -1 keeps every keyword hit, and its score is capped at 1<<33.
            // That is the value of a matrix cost of 2<<16 with zero length, so a keyword match
            // never ranks below that.
            var rank_keywords = score_result(search_text, search_parts, akeys, -1)
              .Select(it => it.score <= (1L << 33) ? it : new scorred((1L << 33), it.cache));
            result = scorred.Concat(rank_keywords);
          }
          // Sorting before Distinct keeps each tool's lowest score, because Distinct yields the
          // first occurrence.
          return result
            .OrderBy(it => it.score)
            .Distinct()
            .Select(it => it.cache.get_tool())
            .ToList();
        } catch { }
        // Reached when any step above throws, giving an empty result.
        return [];
      }
      finally {
        sw.Stop();
        // Only the timing is logged, through Trace, with the mode label.
        var xt = title_only ? " [title only]" : keywords_only ? " [keywords only]" : string.Empty;
        Trace.WriteLine($"---- GP Search:{xt} '{search_text}' takes {sw.Elapsed.TotalSeconds.ToString("N4")} sec");
      }
    }

    /// <summary>
    /// Skips null vectors and yields nothing when the tool has none.
    /// </summary>
    private static IEnumerable<float[]> enumerate_embeddings(cache_item ci) {
      if(ci.embeddings is not null)
        foreach(var it in ci.embeddings)
          if(it is not null)
            yield return it;
    }

    /// <summary>
    /// Returns empty if the first item has no embeddings or the model is not initialized. An empty
    /// item list makes First throw, which the catch also turns into an empty list.
    /// </summary>
    private static List<ToolInfo> searchSBert(string search_text, in IEnumerable<cache_item> items, int max_ret = 32) {
      try {
        if(items.First().embeddings is null)
          return [];
        if(!embeddings.is_initialized())
          return [];
        // A one-shot pass that clears the flag first, then embeds non-system tools with a
        // description but no vectors.
        if(_check_empty_embeddings) {
          _check_empty_embeddings = false;
          foreach(var it in items.Where(it => it.get_tool()?.IsSystem == false && it.embeddings is null))
            try {
              if(it.get_tool().description().Length > 0) {
                var txt = embeddings.embeddings_source(it.get_tool());
                it.embeddings = [embeddings.GenerateEmbeddings(txt)];
              }
            } catch { }
        }
        var embd_search = embeddings.GenerateEmbeddings(search_text.Trim().ToLower());
        // A tool with several vectors appears once per vector, and all rows are sorted by
        // descending similarity.
        var rc = items.SelectMany(it => enumerate_embeddings(it).Select(e => new { item = it, dist = embeddings.cos_sin(in e, in embd_search) }))
          .OrderByDescending(it => it.dist)
          .ToList();
        // With more than 16 rows, the threshold comes from the 9th (s8) and 17th (s16)
        // similarities: rt = ln(s8/s16)/s8 and cutoff = s8 - 0.25*sqrt(s8*rt). For s8=0.6 and
        // s16=0.5, rt≈0.304 and the cutoff ≈0.493. With 16 or fewer rows the cutoff is 0.
        double estimated_exponential_distribution = 0;
        if(rc.Count > 16) {
          var esm = rc.ElementAt(8).dist;
          var rt = (double)(Math.Log(esm / rc.ElementAt(16).dist) / esm);
          estimated_exponential_distribution = esm - 0.25 * Math.Sqrt(esm * rt);
        }
        HashSet<string> uniq = new HashSet<string>();
        // Keeps each tool's best-scoring vector by ItemID and stops at the first row below the
        // cutoff.
        return rc.Where(it => uniq.Add(it.item.get_tool().ItemID))
          .TakeWhile(it => it.dist >= estimated_exponential_distribution)
          .Select(it => it.item.get_tool())
          .ToList();
      } catch {
        return [];
      }
    }

    /// <summary>
    /// An exact title or item id scores 0. Otherwise cell [i,j] is the DLD2 distance of query part
    /// i to title part j, shifted left 16, plus |i-j|; the last query part is flagged to DLD2. The
    /// assignment cost, plus 0x30000 per query part beyond the title's part count, is shifted left
    /// 16 again and the title length added, so shorter titles win ties.
    /// </summary>
    private static IEnumerable<scorred> score_result(string search_text, string[] search_parts, IEnumerable<cache_item> input, int return_minimum = 16) {
      var scores = input.Select(it => {
        if(it.tool_name() == search_text)
          return new scorred(0, it);
        if(it.get_tool().ItemID.ToLower() == search_text)
          return new scorred(0, it);
        long score;
        // Empty and separator-led parts are dropped so they cannot absorb query parts.
        var names = it.tool_name_parts().Where(e => !string.IsNullOrWhiteSpace(e) && !Char.IsSeparator(e[0])).ToArray();
        var r0 = search_parts.Length;
        var s0 = names.Length;
        var matrix = new int[r0, s0];
        try {
          for(var i = 0; i < r0; i++) {
            var cs0 = search_parts[i];
            for(var j = 0; j < s0; j++) {
              var cs1 = names[j];
              matrix[i, j] = (StringDistance.DLD2(cs0, cs1, i + 1 == r0) << 16) + Math.Abs(i - j);
            }
          }
          // hungarian.solve expects no more rows than columns, so a longer query is transposed
          // instead.
          if(r0 <= s0)
            score = hungarian.cost(matrix);
          else {
            var transpose = new int[s0, r0];
            for(var i = 0; i < s0; i++) {
              for(var j = 0; j < r0; j++) {
                transpose[i, j] = matrix[j, i];
              }
            }
            score = hungarian.cost(transpose);
            score += ((r0 - s0) * 0x30000L);
          }
        } catch {
          // Any failure, such as a title with no usable parts, gets the fixed cost 0x50000.
          score = 0x50000;
        }
        score = (score << 16) + it.tool_name().Length;
        return new scorred(score, it);
      })
        .OrderBy(it => it.score)
        .ToList();
      // A score below 0x10000 means the shifted cost was 0, so all such matches are kept ahead of
      // the return_minimum next best.
      if(return_minimum > 0)
        return [.. scores.Where(it => it.score < 0x10000), .. scores.Where(it => it.score >= 0x10000).Take(return_minimum)];
      return scores;
    }

    /// <summary>
    /// Shortest augmenting path assignment with row potentials u and column potentials v. p[j]
    /// holds the row matched to column j, or -1. The result maps each row to a column, and rows
    /// must not outnumber columns.
    /// </summary>
    static class hungarian {
      public static int[] solve(in int[,] matrix) {
        int rows = matrix.GetLength(0);
        int cols = matrix.GetLength(1);
        var u = (Span<int>)new int[rows];
        var v = (Span<int>)new int[cols];
        var p = (Span<int>)new int[cols];
        u.Fill(0);
        v.Fill(0);
        p.Fill(-1);
        // The stack buffer grows with the column count, i.e. the number of title parts.
        var used = (Span<bool>)stackalloc bool[cols];
        var way = (Span<int>)new int[cols];
        var minv = (Span<int>)new int[cols];
        for(int i = 0; i < rows; i++) {
          used.Fill(false);
          way.Fill(-1);
          minv.Fill(int.MaxValue);
          int j0 = i;
          int prev = -1;
          int j1;
          do {
            j1 = -1;
            for(int j = 0; j < cols; j++) {
              if(!used[j]) {
                if(matrix[j0, j] - u[j0] - v[j] < minv[j]) {
                  minv[j] = matrix[j0, j] - u[j0] - v[j];
                  way[j] = prev;
                }
                if(j1 == -1 || minv[j] < minv[j1]) {
                  j1 = j;
                }
              }
            }
            // delta is the smallest reduced cost among unused columns. Used columns and their rows
            // shift potentials by delta, while the others lower their minima by it.
            int delta = minv[j1];
            for(int j = 0; j < cols; j++) {
              if(used[j]) {
                u[p[j]] += delta;
                v[j] -= delta;
              } else {
                minv[j] -= delta;
              }
            }
            u[i] += delta;
            used[j1] = true;
            prev = j1;
            j0 = p[j1];
          } while(j0 != -1);
          // Walks the way links back from the reached free column, moving each row one column
          // along the path.
          while(way[j1] != -1) {
            p[j1] = p[way[j1]];
            j1 = way[j1];
          }
          p[j1] = i;
        }
        var assignment = new int[rows];
        for(int j = 0; j < cols; j++) {
          if(p[j] != -1) {
            assignment[p[j]] = j;
          }
        }

        return assignment;
      }

      /// <summary>
      /// Adds the chosen cell of each row under the solved assignment.
      /// </summary>
      public static int cost(in int[,] matrix) {
        var c = 0;
        var assignment = solve(in matrix);
        for(var i = 0; i < assignment.Length; i++)
          c += matrix[i, assignment[i]];
        return c;
      }

    }
  }

}
