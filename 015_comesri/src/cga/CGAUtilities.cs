/*
 * Defines the attribute-path keys used around CGA rule evaluation and builds an in-memory view of
 * a rule file from its XML description. RuleFileInfo acts as a SAX handler: StartElement and
 * EndElement track the open section and entry, so each finished entry lands in the attribute list
 * or the rule list. Each entry carries its parameters, the annotations gathered since the previous
 * entry, and its position as sort key. Imports are derived lazily from the _$IMPORTS annotation:
 * import triples are arranged in a tree by dot depth and walked parent first. Each import takes
 * over from the compilation unit the attributes and rules named directly under its prefix, and
 * ImportedRuleFile performs the same hand-over through a shared name test.
 */
namespace com.esri.cga {
  using System;
  using System.Collections.Generic;
  using System.Numerics;
  using System.Runtime.InteropServices;
  
  using ArcGIS.Desktop.Internal.Editing.PushPull;
  
  using System.Collections.Concurrent;
  
  using com.esri.collections;
  using com.esri.lib3d;
  using com.esri.prt;
  using com.esri.shape;
  using com.esri.tool;
  using com.esri.util;
  
  sealed class CGAUtilities
  {
    /// <summary>
    /// These static initializers can use the constants declared further down because those are
    /// compile-time constants. For example, STYLE_PREFIX is "/ce/style/", AS_BASE_STYLE is
    /// "/ce/style/." and AF_RANDOM_SEED is "/ce/rule/randomSeed".
    /// </summary>
    internal static readonly string STYLE_PREFIX = CE_PREFIX + STYLES;
    internal static readonly string AS_BASE_STYLE = STYLE_PREFIX + ".";

    internal static readonly string RULE_PREFIX = CE_PREFIX + RULE_ATTRS;
    internal static readonly string AF_RANDOM_SEED = RULE_PREFIX + BASE_NAME_RANDOM_SEED;
    internal static readonly string AS_RULE_FILE   = RULE_PREFIX + BASE_NAME_RULE_FILE;
    internal static readonly string AS_START_RULE  = RULE_PREFIX + BASE_NAME_START_RULE;
    internal static readonly string AS_SHAPE_NAME  = RULE_PREFIX + BASE_NAME_SHAPE_NAME;

    /// <summary>
    /// Resolves to "/shapeTree/localEdits/".
    /// </summary>
    internal static readonly string LOCAL_EDIT = SHAPETREE_PREFIX + "localEdits/";

    /// <summary>
    /// Before the spatial query, adds the two points that lie distance outside the min and max
    /// corners. For example, min (0,0,0), max (10,10,10) and distance 1 add (-1,-1,-1) and
    /// (11,11,11). Only candidates that are ToolShape instances are returned.
    /// </summary>
    internal static ISet<ToolShape> FindDerivablesInBoundingbox(Editor3DState est, C3DBoundingBox bb, float distance) {
      ISet<ToolShape> shapes = new IdentityHashSet<ToolShape>();
      bb.Add(bb.MinX - distance, bb.MinY - distance, bb.MinZ - distance);
      bb.Add(bb.MaxX + distance, bb.MaxY + distance, bb.MaxZ + distance);
      foreach (IC3DIntersectableObject ico in est.ObjectSet.GetPotentialIntersection(bb)) {
        if (ico is ToolShape) {
          shapes.Add((ToolShape) ico);
        }
      }
      return shapes;
    }
      
    /// <summary>
    /// Result i is the mesh of prtResult[i], in the same order.
    /// </summary>
    internal static MeshWrapper[] GetGeometry(PRTResult[] prtResult) {
      MeshWrapper[] meshes = new MeshWrapper[prtResult.Length];
      for (int i = 0; i < prtResult.Length; i++) {
        meshes[i] = prtResult[i].mesh;
      }
      return meshes;
    }

    internal const string CE_PREFIX = "/ce/";
    internal const string BASE_NAME_RANDOM_SEED = "randomSeed";
    private const string RULE_ATTRS  = "rule/";
    internal const string BASE_NAME_RULE_FILE   = "ruleFile";
    internal const string BASE_NAME_START_RULE  = "_startRule";
    internal const string BASE_NAME_SHAPE_NAME = "name";
    internal const string STYLES = "style/";

    internal const string CACHE_KEY = "/cache/key";
    internal const string SHAPETREE_PREFIX = "/shapeTree/";

    internal const string LIST_DELIM = ";";
    
    internal const string RULE_SETBACK_SAME = "SETBACK_SAME";
    internal const string RULE_SETBACK_PER_EDGE = "SETBACK_PER_EDGE";
    internal const string RULE_CLEANUP = "Cleanup";
    internal const string RULE_CONVEXIFY = "Convexify";
    internal const string AF_SETBACK_SAME = "SETBACK_SAME_ATTR";
    internal const string AI_SETBACK_REMAINDER = "SETBACK_REMAINDER";
    internal const string AI_SETBACK_FACE = "SETBACK_FACE";
    internal const string AF_CLEANUP_VERTICES = "cleanupVertices";
    internal const string AF_CLEANUP_EDGES = "cleanupEdges";
    internal const string AF_CLEANUP_FACES = "cleanupFaces";
    internal const string AB_CLEANUP_UNIFY = "cleanupUnify";
    internal const string AF_CLEANUP_ALL = "cleanupAll";

  }
  
  /// <summary>
  /// Parsing state lives in fields between callbacks. With the XML constructor, attributes, rules
  /// and annotations are created only when a rulefileinfo element starts.
  /// </summary>
  internal class RuleFileInfo : com.esri.util.Handler {

    internal enum State {
      none, rulefileinfo, attributes, rules, annotations, entry, parameters, parameter, annotation, arguments, argument
    }
    
    /// <summary>
    /// Class-based enumeration of CGA value types. Each value has a one-character code and a type
    /// name that ParseCGAType matches against the XML type attributes.
    /// </summary>
    internal sealed class Type {
      
      static internal readonly Type HANDLE  = new Type(InnerEnum.HANDLE                , 'h', "handle");
      static internal readonly Type BOOL    = new Type(InnerEnum.BOOL                  , 'b', "bool");
      static internal readonly Type FLOAT   = new Type(InnerEnum.FLOAT                 , 'f', "float");
      static internal readonly Type STR     = new Type(InnerEnum.STR                   , 's', "str");
      static internal readonly Type FORWARD = new Type(InnerEnum.FORWARD               , '>', ">");
      static internal readonly Type UNKNOWN = new Type(InnerEnum.UNKNOWN               , '?', "?");
      static internal readonly Type SHAPE   = new Type(InnerEnum.SHAPE                 , 'S', "shape");
      static internal readonly Type BOOLA   = new Type(InnerEnum.BOOLA                 , 'B', "bool_array");
      static internal readonly Type FLOATA  = new Type(InnerEnum.FLOATA                , 'F', "float_array");
      static internal readonly Type STRA    = new Type(InnerEnum.STRA                  , 'A', "str_array");

      private static readonly List<Type> valueList = new List<Type>();

      /// <summary>
      /// Runs after the static field initializers, so the list holds the ten created instances in
      /// declaration order, which ParseCGAType scans.
      /// </summary>
      static Type() {
        valueList.Add(HANDLE);
        valueList.Add(BOOL);
        valueList.Add(FLOAT);
        valueList.Add(STR);
        valueList.Add(FORWARD);
        valueList.Add(UNKNOWN);
        valueList.Add(SHAPE);
        valueList.Add(BOOLA);
        valueList.Add(FLOATA);
        valueList.Add(STRA);
      }
        
      internal enum InnerEnum {
        HANDLE, BOOL, FLOAT, STR, FORWARD, UNKNOWN, SHAPE, BOOLA, FLOATA, STRA
      }
        
      internal readonly InnerEnum innerEnumValue;

      internal char typeChar;
      internal string toString;
      
      internal Type(InnerEnum innerEnum, char typeChar, string toString) {
        this.typeChar = typeChar;
        this.toString = toString;
        innerEnumValue = innerEnum;
      }

      internal bool IsArray { 
        get {
          return this == BOOLA || this == FLOATA || this == STRA;
        }
      }
      
      /// <summary>
      /// Maps a scalar type to its array type (FLOAT to FLOATA, BOOL to BOOLA, STR to STRA). Every
      /// other type, arrays included, maps to itself. BasicType below performs the inverse mapping.
      /// </summary>
      internal Type ArrayType {
        get {
          switch (innerEnumValue) {
          case InnerEnum.FLOAT : return FLOATA;
          case InnerEnum.BOOL  : return BOOLA;
          case InnerEnum.STR   : return STRA;
          default              : return this;
          }
        }
      }
      
      internal Type BasicType {
        get {
          switch (innerEnumValue) {
          case InnerEnum.FLOATA : return FLOAT;
          case InnerEnum.BOOLA  : return BOOL;
          case InnerEnum.STRA   : return STR;
          default               : return this;
          }
        }
      }
        
      internal char TypeChar {
        get { return typeChar; }
      }
      
      /// <summary>
      /// Decodes a type code, for example 'F' gives FLOATA. Any code not listed raises
      /// ArgumentException, so 'x' throws.
      /// </summary>
      internal static Type ValueOf(char typeChar) {
        switch (typeChar) {
        case 'h' : return HANDLE;
        case 'b' : return BOOL;
        case 'f' : return FLOAT;
        case 's' : return STR;
        case '>' : return FORWARD;
        case '?' : return UNKNOWN;
        case 'S' : return SHAPE;
        case 'B' : return BOOLA;
        case 'F' : return FLOATA;
        case 'A' : return STRA;
        default  :
          throw new System.ArgumentException("Unknown type char:" + typeChar);
        }
      }
      
      public override string ToString() {
        return toString;
      }
      
      /// <summary>
      /// Looks a type up by name with an ordinal comparison and, unlike ValueOf, never throws. For
      /// example, "float_array" gives FLOATA, and an unrecognized name gives UNKNOWN.
      /// </summary>
      internal static Type ParseCGAType(string s) {
        foreach (Type type in valueList) {
          if (type.toString.Equals(s, StringComparison.Ordinal)) {
            return type;
          }
        }
        return Type.UNKNOWN;
      }        
    }

    /// <summary>
    /// Tree node used to order imports. Its field an holds the triple [URI, alias, styles] of one
    /// import, or null for the root.
    /// </summary>
    internal sealed class ImportNode {
      
      internal ImportNode[] children;
      internal readonly string[] an;
      
      internal ImportNode(string[] an) {
        this.an = an;
      }

      internal void Add(ImportNode itemInfo) {
        if (children == null) {
          children = new ImportNode[] {itemInfo};
        } else {
          children = ArrayUtilities.Append(children, itemInfo);
        }
      }
      
      /// <summary>
      /// Compares each child's first element, its URI, against path[idx] and descends on a match.
      /// It returns once idx reaches the last segment or no child matches. For example, from the
      /// root, path ["a","b"] returns the child whose URI is "a".
      /// </summary>
      internal ImportNode FindNode(string[] path, int idx) {
        if (idx == path.Length - 1) {
          return this; // path == ""
        }
        foreach (ImportNode child in children) {
          if (child.an[0].Equals(path[idx], StringComparison.Ordinal)) {
            return child.FindNode(path, idx + 1);
          }
        }
        return this;
      }
        
      public override string ToString() {
        return an[0];
      }      
    }

    internal const string ANNO_RULE                              = "_$RULE";
    internal const string ANNO_ATTR                              = "_$ATTR";
    internal const string ANNO_LOCAL                             = "_$LOCAL";
    internal const string ANNO_DESCRIPTION                       = "@Description";
    internal const string STYLE_HIERARCHY                        = "_$STYLE_HIERARCHY";
    internal const string DECLARED_STYLES                        = "_$DECLARED_STYLES";
    internal const string IMPORTS                                = "_$IMPORTS";
    internal const string HAS_LABEL                              = "@_HAS_LABEL";
    internal const string HAS_OCCLUSION_QUERY                    = "@_HAS_OCCLUSION_QUERY"; // deprecated
    internal const string HAS_OCCLUSION_QUERY_ATTR               = "@_HAS_OCCLUSION_QUERY_ATTRS";
    internal const string HAS_OCCLUSION_QUERY_RULE               = "@_HAS_OCCLUSION_QUERY_RULES";
    internal const string HAS_LABELED_OCCLUSION_QUERY            = "@_HAS_LABELED_OCCLUSION_QUERY";    // deprecated
    internal const string HAS_LABELED_OCCLUSION_QUERY_ATTR       = "@_HAS_LABELED_OCCLUSION_QUERY_ATTR";
    internal const string HAS_LABELED_CONTEXT_QUERY              = "@_HAS_LABELED_CONTEXT_QUERY";      // deprecated
    internal const string HAS_LABELED_CONTEXT_QUERY_ATTR         = "@_HAS_LABELED_CONTEXT_QUERY_ATTR";
    internal const string ANNO_HAS_PRINT                         = "@_HAS_PRINT";
    internal const string ANNO_HAS_REPORT                        = "@_HAS_REPORT";
    internal const string ANNO_ROOT_RULE                         = "@_ROOT_RULE";
    internal const string ANNO_VERSION                           = "@_VERSION";

    /// <summary>
    /// Parse state: _istate is the enclosing section (attributes or rules), and _entry, _params and
    /// _param are the elements currently being built.
    /// </summary>
    private State _istate;
    private CGAEntry _entry;
    private List<CGAParameter> _params;
    private CGAParameter _param;
    private readonly AnnotationInfo annots = new AnnotationInfo();
    protected internal List<CGAEntry> attributes;
    protected internal List<CGAEntry> rules;
    protected internal List<CGAAnnot> annotations;
    private readonly string rpkURL;

    /// <summary>
    /// Built on the first read of Imports and null until then.
    /// </summary>
    internal IDictionary<string, RuleFileInfo> imports;

    /// <summary>
    /// Groups attribute entries by their Style, each list keeping encounter order.
    /// </summary>
    protected internal Dictionary<string, List<CGAEntry>> style2attrs =
      new Dictionary<string, List<CGAEntry>>();

    private readonly List<string> importedStyles = new List<string>();

    /// <summary>
    /// XML errors are written to the tool output and not rethrown, including element names that are
    /// not State values, so the instance may hold partial lists. With null or empty xml nothing is
    /// parsed and the lists remain null.
    /// </summary>
    internal RuleFileInfo(string rpkURL, string xml) {
      this.rpkURL = rpkURL;
      if (xml != null && xml.Length > 0) {
        try {
          new com.esri.util.SAXParser().Parse(xml, this);
        } catch (Exception e) {
          ToolSupport.WriteLine(e.ToString());
          ToolSupport.Write(e.StackTrace);
        }
      }
    }
    
    /// <summary>
    /// Builds the view of one import by moving entries out of compilationUnit. The prefix is "$" +
    /// fullPrefix + ".", and only names with no further dot after it move, so an entry of a nested
    /// import stays behind for that import's own pass. The annotations list is the same object as
    /// parentInfo's.
    /// </summary>
    internal RuleFileInfo(RuleFileInfo compilationUnit,
      RuleFileInfo parentInfo, string uri, string fullPrefix,
      string[] styles) {
      
      this.rpkURL = uri;
      this.attributes = new List<CGAEntry>();
      this.rules = new List<CGAEntry>();
      this.annotations = parentInfo.Annotations;
      string prefix = "$" + fullPrefix + ".";
      compilationUnit.Attributes.ForEachWithRemoveEnumerator(delegate(CollectionUtilities.Remover<CGAEntry> r) {
        CGAEntry a = r.Current;
        string careName = a.FQName;
        // $Facade$.foo.bar -> $Facade$.foo ,$Facade$.foo.bar -> foo.bar, $$Facade.foo -> $$Facade$.foo
        careName = careName.Substring(careName.IndexOf('$'));
        if (careName.StartsWith(prefix, StringComparison.Ordinal)) {
          // $$Facade$.foo.bar -> bar
          careName = careName[prefix.Length..];
          if (careName.IndexOf('.') < 0) {
            r.Remove();
            // The sort key becomes the entry's index in this file's list. The entry is also
            // dropped from the compilation unit's per-style list and regrouped here, so only this
            // file lists it afterwards.
            a.SortKey = attributes.Count;
            attributes.Add(a);
            a.IsLocal = true;
            compilationUnit.GetAttributes(a.Style).RemoveIdentity(a);
            List<CGAEntry> l = style2attrs.GetValueOrNull(a.Style);
            if (l == null) {
              l = new List<CGAEntry>();
              style2attrs[a.Style] = l;
            }
            l.Add(a);
          }
        }
      });

      compilationUnit.Rules.ForEachWithRemoveEnumerator(delegate(CollectionUtilities.Remover<CGAEntry> r) {
        CGAEntry a = r.Current;
        string careName = a.FQName;
        // $Facade$.foo.bar -> $Facade$.foo ,$Facade$.foo.bar -> foo.bar, $$Facade.foo -> $$Facade$.foo
        careName = careName.Substring(careName.IndexOf('$'));
        if (careName.StartsWith(prefix, StringComparison.Ordinal)) {
          // $$Facade$.foo.bar -> bar
          careName = careName[prefix.Length..];
          if (careName.IndexOf('.') < 0) {
            r.Remove();
            a.SortKey = rules.Count;
            rules.Add(a);
            a.IsLocal = true;
          }
        }
      });
      // Empty strings produced by splitting the style list are skipped.
      foreach (string style in styles) {
        if (style.Length > 0) {
          importedStyles.Add(style);
        }
      }
    }
                      
    /// <summary>
    /// Enum.Parse on the element name throws for names that are not State members, which ends the
    /// parse. Annotation-related elements are forwarded to annots, which accumulates them until the
    /// next GetAndClear.
    /// </summary>
    public virtual void StartElement(string uri, string localName, string qName, Attributes attributes) {

      State istate = (State) Enum.Parse(typeof(State), qName);
      switch (istate) {
      case State.attributes :
      case State.rules :
        // Remembers which section is open, so EndElement knows whether a finished entry is an
        // attribute or a rule.
        _istate = istate;
        break;
      case State.entry :
        // An unrecognized returntype becomes UNKNOWN.
        _entry = new CGAEntry(this, Type.ParseCGAType(attributes["returntype"]), attributes["name"]);
        break;
      case State.rulefileinfo :
        // The three lists are created only here, at the document's root element.
        this.attributes = new List<CGAEntry>();
        this.rules = new List<CGAEntry>();
        this.annotations = new List<CGAAnnot>();
        break;
      case State.parameters :
        _params = new List<CGAParameter>();
        break;
      case State.parameter :
        _param = new CGAParameter(Type.ParseCGAType(attributes["type"]), attributes["name"]);
        break;
      case State.annotations :
      case State.annotation  :
      case State.arguments   :
      case State.argument    :
        annots.StartElement(qName, attributes);
        break;
      default :
        ToolSupport.WriteLine(istate);
        break;
      }
    }
    
    public virtual void EndElement(string uri, string localName, string qName) {

      State istate = (State) Enum.Parse(typeof (State), qName);
      switch (istate) {
      case State.entry :
        // The entry receives every annotation gathered since the previous GetAndClear, plus the
        // parameter list. That list is null when the entry had no parameters element, because
        // _params is reset after each entry.
        _entry.Annotations = annots.GetAndClear();
        _entry.Parameters = _params;
        switch (_istate) {
        case State.attributes :
          // The sort key is the entry's index in its list, so XML order is preserved.
          _entry.SortKey = attributes.Count;
          attributes.Add(_entry);
          List<CGAEntry> style = style2attrs.GetValueOrNull(_entry.Style);
          if (style == null) {
            style = new List<CGAEntry>();
            style2attrs[_entry.Style] = style;
          }
          style.Add(_entry);
          break;
        case State.rules :
          _entry.SortKey = rules.Count;
          rules.Add(_entry);
          break;
        }
        _entry = null;
        _params = null;
        break;
      case State.parameter :
        _params.Add(_param);
        break;
      case State.rulefileinfo :
        // Annotations still pending at the end of the document belong to the file itself.
        annotations.AddRange(annots.GetAndClear());
        break;
      case State.argument    :
      case State.annotation  :
        annots.EndElement(qName);
        break;
      }
    }
    
    internal virtual List<CGAAnnot> Annotations {
      get { return annotations; }
    }

    /// <summary>
    /// Returns the first annotation with exactly this name, or null.
    /// </summary>
    internal virtual CGAAnnot GetAnnotation(string annotation) {
      foreach (CGAAnnot a in Annotations) {
        if (a.Name.Equals(annotation, StringComparison.Ordinal)) {
          return a;
        }
      }
      return null;
    }
    
    internal virtual List<CGAEntry> Attributes {
      get { return attributes; }
    }

    /// <summary>
    /// An unknown style yields a new empty list that is not stored, so adding to it has no effect
    /// on this file.
    /// </summary>
    internal virtual List<CGAEntry> GetAttributes(string style) {
      return style2attrs.GetValueOrNull(style) ?? new List<CGAEntry>();
    }

    internal virtual List<CGAEntry> Rules {
      get { return rules; }
    }
    
    /// <summary>
    /// Walks the import tree depth-first, so a parent import is registered before its children look
    /// it up. The parent of "a.b" is imports["a"], and a top-level import uses this file. A failure
    /// while building one import is swallowed, and its children are still visited.
    /// </summary>
    private void CollectImports(ImportNode node) {
      // a is either null or [URI,ALIAS,STYLES]
      try {
        if (node.an != null) {
          string URI = node.an[0];
          string alias = node.an[1];
          // The third element holds the import's styles separated by ';'.
          string[] styles = TextUtilities.Split(node.an[2], ';');
          int i = URI.LastIndexOf('.');
          imports[URI] = new RuleFileInfo(this, i < 0 ? this : imports.GetValueOrNull(URI.Substring(0, i)), alias == null ? null : alias, URI, styles);
        }
      } catch {
        // imported file not found
      }
      if (node.children != null) {
        foreach (ImportNode child in node.children) {
          CollectImports(child);
        }
      }
    }
    
    /// <summary>
    /// Built once, on first access, from the IMPORTS annotation, whose parameters come in triples
    /// of URI, alias and styles. For example, six parameters give two imports.
    /// </summary>
    internal virtual IDictionary<string, RuleFileInfo> Imports {
      get {
        if (imports == null) {
          imports = new OrderedDictionary<string, RuleFileInfo>();
          CGAAnnot ia = GetAnnotation(IMPORTS);
          if (ia != null) {
            string[][] imps = new string[ia.ParamCount / 3][];
            for (int i = 0; i < ia.ParamCount; i += 3) {
              try {
                imps[i / 3] = new string[] {ia[i].String, ia[i+1].String, ia[i+2].String};
              } catch {
                // imported file not found
              }
            }
            ImportNode root = new ImportNode(null);
            List<string[]> nyet = new List<string[]>(imps);
            int level = 0;
            // For example, "a" (no dot) is added in pass 0 directly under the root, and "a.b" (one
            // dot) in pass 1 under the node for "a".
            while (nyet.Count != 0) { // insert by depth so that parents always get inserted before children
              nyet.ForEachWithRemoveEnumerator(delegate(CollectionUtilities.Remover<string[]> r) {
                string[] imp = r.Current;
                if (TextUtilities.Count(imp[0], '.') == level) {
                  root.FindNode(TextUtilities.Split(imp[0], '.'), 0).Add(new ImportNode(imp));
                  r.Remove();
                }
              });
              level++;
            }
            CollectImports(root);
          }
        }
        return imports;
      }
    }

    internal virtual List<string> ImportedStyles {
      get { return importedStyles; }
    }
    
    internal virtual string URL {
      get { return rpkURL; }
    }
    
    // debugging
    public override string ToString() {
      return "attrs=" + TextUtilities.ToString(attributes) + "\n" +
        "rules=" + TextUtilities.ToString(rules) + "\n" +
        "annots=" + TextUtilities.ToString(annotations);
    }
  }

  /// <summary>
  /// Performs the same hand-over as RuleFileInfo's import constructor, with the name test moved
  /// into IsDirectMember. The base constructor receives null XML, so nothing is parsed and the
  /// lists are set here.
  /// </summary>
  internal sealed class ImportedRuleFile : RuleFileInfo {

    private readonly List<string> importedStyles = new List<string>();

    internal ImportedRuleFile(RuleFileInfo compilationUnit,
      RuleFileInfo parentInfo, string uri, string fullPrefix,
      string[] styles) : base(uri, null) {

      this.attributes = new List<CGAEntry>();
      this.rules = new List<CGAEntry>();
      this.annotations = parentInfo.Annotations;
      string prefix = "$" + fullPrefix + ".";
      compilationUnit.Attributes.ForEachWithRemoveEnumerator(delegate(CollectionUtilities.Remover<CGAEntry> r) {
        CGAEntry entry = r.Current;
        if (IsDirectMember(entry.FQName, prefix)) {
          r.Remove();
          entry.SortKey = attributes.Count;
          attributes.Add(entry);
          entry.IsLocal = true;
          compilationUnit.GetAttributes(entry.Style).RemoveIdentity(entry);
          List<CGAEntry> styleAttrs = style2attrs.GetValueOrNull(entry.Style);
          if (styleAttrs == null) {
            styleAttrs = new List<CGAEntry>();
            style2attrs[entry.Style] = styleAttrs;
          }
          styleAttrs.Add(entry);
        }
      });

      compilationUnit.Rules.ForEachWithRemoveEnumerator(delegate(CollectionUtilities.Remover<CGAEntry> r) {
        CGAEntry entry = r.Current;
        if (IsDirectMember(entry.FQName, prefix)) {
          r.Remove();
          entry.SortKey = rules.Count;
          rules.Add(entry);
          entry.IsLocal = true;
        }
      });
      foreach (string style in styles) {
        if (style.Length > 0) {
          // Styles are added to the list exposed by the base class's ImportedStyles property.
          base.ImportedStyles.Add(style);
        }
      }
    }

    // true if the name below the first '$' is prefix followed by a name without further dots
    private static bool IsDirectMember(string fqName, string prefix) {
      // For example, with prefix "$a.", "x$a.height" is a direct member, while "$a.b.height" is
      // not, because "b.height" still contains a dot.
      string careName = fqName.Substring(fqName.IndexOf('$'));
      return careName.StartsWith(prefix, StringComparison.Ordinal)
        && careName.Substring(prefix.Length).IndexOf('.') < 0;
    }
  }
}
