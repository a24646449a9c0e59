/*
 * Keeps a process-wide registry of CGA rule templates, keyed both by id and by start rule, plus a
 * copy sorted by the templates' own ordering for enumeration. AddTemplate registers each id once
 * while holding a lock on the id map, and every reader takes the same lock. Each registration
 * rebuilds the sorted list as a new object. Registration also records the first rule file that
 * offers a rule named Cleanup as a separate template. Name matching and a default context step
 * that fills height and offset complete the helpers.
 */
namespace com.esri.cga {
  using System;
  using System.Collections.Generic;
  using System.Numerics;


  using ArcGIS.Desktop.Framework;
  using ArcGIS.Desktop.Framework.Contracts;

  using com.esri.tool;

  public static class CGARuleTemplates {

    internal const string AF_DISTANCE_TO_GROUND   = "distanceToGround";
    internal const string AB_SHOW_HANDLES         = "showHandles";
    internal const string AI_COMP_INDEX           = "compIndex";
    internal const string AI_COMP_INDEX_POSTFIX   = ".compIndex";
    internal const string AI_NUM_POINTS           = "numPoints";
    internal const string AS_ROOF_COLOR           = "roofColor";
    internal const string AS_AUX_COLOR            = "auxColor";
    internal const string AF_CTX_OFFSET           = "context.offset";
    internal const string AF_CTX_HEIGHT           = "context.height";
    internal const string AF_OFFSET               = "offset";
    internal const string AF_HEIGHT               = "height";
    internal const string AF_OVERHANG             = "overhang";
    internal const string AF_ROOF_THICKNESS       = "roofThickness";
    internal const string AF_STREET_WIDTH         = "streetWidth";
    internal const string AF_DISTANCE_POSTFIX     = ".d";
    
    internal const string RULE_ROOF = "Roof";
    internal const string RULE_FACE = "Face";

    internal const string DESC_SUPPORTS_DISTANCE_TO_GROUND = "supportsDistanceToGround";
    
    internal const string DESC_UNIFY               = "unify";
    internal const string DESC_REMOVE_COPLANAR     = "removeCoplanar";
    internal const string DESC_CLEANUP_VERTICES    = "cleanupVertices";
    internal const string DESC_NO_CLEANUP          = "noCleanup";
    internal const string DESC_KEEP_SHAPE          = "keepShape";
    internal const string DESC_REPLACE_FACE        = "replaceFace";
    internal const string DESC_AS_HANDLE           = "asHandle";

    /// <summary>
    /// Both maps hold the same template objects. For a start rule shared by several ids, the rule
    /// map keeps the template registered last.
    /// </summary>
    static readonly Dictionary<string, CGARuleTemplate> _id2template = new Dictionary<string, CGARuleTemplate>();
    static readonly Dictionary<string, CGARuleTemplate> _rule2template = new Dictionary<string, CGARuleTemplate>();
    // stored sorted by sortKey, so that buttons are generated in a nice order
    static List<CGARuleTemplate> _templatesSorted = new List<CGARuleTemplate>();

    /// <summary>
    /// The ordinal is the number of templates already registered, so templates get 0, 1, 2 in order
    /// of registration. A repeated id is ignored and leaves the first registration untouched.
    /// </summary>
    internal static void AddTemplate(
      Module module, 
      string id, 
      Uri rpkURI,
      string startRule,
      Func<int, object, string, int, Vector3, Vector3[], bool, Dictionary<string, double>, Dictionary<string, List<bool>>, Dictionary<string, List<double>>, Dictionary<string, List<string>>, bool> fireEvent,
      Action<bool> activated) {
      lock (_id2template) {
        if (_id2template.ContainsKey(id)) {
          return; // already contained.
        }
        CGARuleTemplate t = new CGARuleTemplate(_id2template.Count, module, id, rpkURI, startRule, fireEvent, activated);
        _id2template[id] = t;
        _rule2template[startRule] = t;
        // Only the first Cleanup rule found across all registrations is kept. Its template has
        // ordinal -1, no module and an empty id, and it goes into neither map, so the lookups
        // below never return it.
        foreach (CGAEntry rule in t.RuleFileInfo.Rules) {
          if (Cleanup == null && rule.Name.Equals("Cleanup", StringComparison.Ordinal)) {
            Cleanup = new CGARuleTemplate(-1, null, "", rpkURI, rule.Name, null, null);
          }
        }
        // Sorting a new list and then swapping the reference leaves the lists already returned by
        // Templates unchanged.
        List<CGARuleTemplate> newT = new List<CGARuleTemplate>(_id2template.Values);
        newT.Sort();
        _templatesSorted = newT;
      }
    }
    
    /// <summary>
    /// Compares ordinally. When exact is false, a qualified name also matches by its last segment
    /// after a dot or a dollar sign. For example, Match("Lot.Roof", "Roof", false) and
    /// Match("x$Roof", "Roof", false) are true, while Match("Lot.Roof", "Roof", true) is false.
    /// </summary>
    internal static bool Match(string actual, string expected, bool exact) {
      if (actual.Equals(expected, StringComparison.Ordinal)) {
        return true;
      } else if (exact) {
        return false;
      } else if (actual.EndsWith("." + expected, StringComparison.Ordinal)) {
        return true;
      } else if (actual.EndsWith("$" + expected, StringComparison.Ordinal)) {
        return true;
      } else {
        return false;
      }
    }

    internal static List<CGARuleTemplate> Templates {
      get {
        lock (_id2template) {
          // make defensive copy of _templatesSorted:
          return new List<CGARuleTemplate>(_templatesSorted);
        }
      }
    }
    
    internal static CGARuleTemplate Cleanup { get; private set; }

    /// <summary>
    /// Only the values dictionary is read or written. Example: {context.height: 12} gains height
    /// 12, overhang 0 and roofThickness 0, and the call returns true. Without either context key it
    /// still zeroes overhang and roofThickness but returns false.
    /// </summary>
    internal static bool ApplyStandardContext(int _, string __, int ___, Vector3 ____, Vector3[] _____, bool ______, Dictionary<string, double> values) {
      bool contextDone = false;
      double v;
      if (values.TryGetValue(AF_CTX_HEIGHT, out v)) {
        values[AF_HEIGHT] = v;
        contextDone = true;
      }
      if (values.TryGetValue(AF_CTX_OFFSET, out v)) {
        values[AF_OFFSET] = v;
        contextDone = true;
      }
      values[AF_OVERHANG] = 0;
      values[AF_ROOF_THICKNESS] = 0;
      return contextDone;
    }

    internal static CGARuleTemplate GetTemplateForRule(string rule) {
      if (rule == null) {
        return null;
      }
      lock (_id2template) {
        return _rule2template.TryGetValue(rule, out CGARuleTemplate t) ? t : null;
      }
    }

    internal static CGARuleTemplate GetTemplateForId(string id) {
      if (id == null) {
        return null;
      }
      lock (_id2template) {
        return _id2template.TryGetValue(id, out CGARuleTemplate t) ? t : null;
      }
    }

    /// <summary>
    /// Scans the id map linearly and returns null when no registered template has the ordinal,
    /// which includes -1, the ordinal of the Cleanup template.
    /// </summary>
    internal static CGARuleTemplate GetTemplateForOrdinal(int ordinal) {
      lock (_id2template) {
        foreach (KeyValuePair<string, CGARuleTemplate> kv in _id2template) {
          if (kv.Value.Ordinal == ordinal) {
            return kv.Value;
          }
        }
        return null;
      }
    }

    /// <summary>
    /// Returns false for a null or unregistered id.
    /// </summary>
    internal static bool SupportsExtrudeToGround(string id) {
      CGARuleTemplate t = GetTemplateForId(id);
      return t != null && t.SupportsExtrudeToGround;
    }
  }
}
