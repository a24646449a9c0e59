/*
 * Parses an XML description of a rule file through SAX callbacks into ordered lists of attribute
 * and rule entries, file-level annotations, and a per-style grouping of attributes. startElement
 * and endElement act as a small state machine: element names map to State values, _istate records
 * whether entries belong to attributes or rules, and the entry, parameter list and annotation data
 * being built live in fields until the matching end tag. getImports later reads the IMPORTS
 * annotation, orders imports by nesting depth, and builds one child RuleFileInfo per import. Each
 * child moves the entries directly under its prefix out of the importing file. Type maps between
 * one-character codes, CGA type names and array forms used by entries and parameters.
 */
using System;

using com.esri.tool.@internal.cga;

using ikvm.extensions;

using java.util;

using org.renleza.collections;
using org.renleza.util;

namespace com.esri.tool {

    /// <summary>
    /// Represents rule file information. 
    /// </summary> 
    public class RuleFileInfo : Handler {
	/// <summary>
	/// Section being parsed, set only by attributes or rules start tags; endElement uses it to
	/// decide which list a finished entry joins.
	/// </summary>
	private State _istate = State.none;    // parse state
	/// <summary>
	/// Entry and parameter list under construction; both are reset to null once the entry end tag
	/// is handled.
	/// </summary>
	private CGAEntry _entry;
	private List _params;
	/// <summary>
	/// Created at its start tag and added to _params at its end tag, so its index is the number of
	/// parameters added before it.
	/// </summary>
	private CGAParameter _param;
	/// <summary>
	/// Collects annotation elements; its contents are taken with getAndClear by the next entry end
	/// tag or by the rulefileinfo end tag.
	/// </summary>
	private AnnotationInfo annots = new AnnotationInfo();

	/// <summary>
	/// These three lists stay null until a rulefileinfo start tag is seen, so an instance built
	/// from null XML returns null from their getters.
	/// </summary>
	protected internal List attributes;
	protected internal List rules;
	protected internal List annotations;
	/// <summary>
	/// Maps a style name to the attribute entries of that style, in declaration order.
	/// </summary>
	protected internal Map style2attrs = new HashMap();
	/// <summary>
	/// Non-empty style names from an import declaration; filled only by the import constructor.
	/// </summary>
	private readonly List importedStyles = new ArrayList();
	private readonly string rpkURL;
	/// <summary>
	/// Built lazily by getImports; keys are full dotted import names and values their RuleFileInfo,
	/// kept in creation order by the LinkedHashMap.
	/// </summary>
	internal Map imports;

        // -- attribute names:
	public const string RULE = "_$RULE";
	public const string ATTR = "_$ATTR";
	public const string LOCAL = "_$LOCAL";
	public const string STYLE_HIERARCHY = "_$STYLE_HIERARCHY";
	public const string DECLARED_STYLES = "_$DECLARED_STYLES";
	public const string IMPORTS = "_$IMPORTS";

	// -- annotations:
	public const string HAS_LABEL = "@_HAS_LABEL";

	public const string HAS_OCCLUSION_QUERY = "@_HAS_OCCLUSION_QUERY";
	public const string HAS_OCCLUSION_QUERY_ATTR = "@_HAS_OCCLUSION_QUERY_ATTRS";
	public const string HAS_OCCLUSION_QUERY_RULE = "@_HAS_OCCLUSION_QUERY_RULES";

	public const string HAS_LABELED_OCCLUSION_QUERY = "@_HAS_LABELED_OCCLUSION_QUERY";
	public const string HAS_LABELED_OCCLUSION_QUERY_ATTR = "@_HAS_LABELED_OCCLUSION_QUERY_ATTR";
	public const string HAS_LABELED_CONTEXT_QUERY = "@_HAS_LABELED_CONTEXT_QUERY";
	public const string HAS_LABELED_CONTEXT_QUERY_ATTR = "@_HAS_LABELED_CONTEXT_QUERY_ATTR";
	public const string HAS_PRINT = "@_HAS_PRINT";
	public const string HAS_REPORT = "@_HAS_REPORT";

	// -- root rule rule (FQN)
	public const string ROOT_RULE = "@_ROOT_RULE";

	public const string VERSION = "@_VERSION";

	/// <summary>
	/// Each constant carries a one-character code and the CGA type name that toString returns.
	/// </summary>
	public sealed class Type : java.lang.Enum {
	    public static readonly Type HANDLE = new Type("HANDLE", 0, 'h', "handle");
	    public static readonly Type BOOL = new Type("BOOL", 1, 'b', "bool");
	    public static readonly Type FLOAT = new Type("FLOAT", 2, 'f', "float");
	    public static readonly Type STR = new Type("STR", 3, 's', "str");
	    public static readonly Type FORWARD = new Type("FORWARD", 4, '>', ">");
	    public static readonly Type UNKNOWN = new Type("UNKNOWN", 5, '?', "?");
	    public static readonly Type SHAPE = new Type("SHAPE", 6, 'S', "shape");

	    public static readonly Type BOOLA = new Type("BOOLA", 7, 'B', "bool_array");
	    public static readonly Type FLOATA = new Type("FLOATA", 8, 'F', "float_array");
	    public static readonly Type STRA = new Type("STRA", 9, 'A', "str_array");

	    private static readonly Type[] allValues = { HANDLE, BOOL, FLOAT, STR, FORWARD, UNKNOWN, SHAPE, BOOLA, FLOATA, STRA };

	    private char typeChar;

	    // toString
	    private string toString2;

	    public static Type[] values() {
		// Returns a copy so callers cannot alter the shared array.
		return (Type[])allValues.Clone();
	    }

	    public static Type valueOf(string name) {
		return (Type)java.lang.Enum.valueOf(ikvm.@internal.ClassLiteral<RuleFileInfo.Type>.Value, name);
	    }

	    /// <summary>
	    /// Linear match on the CGA type name, e.g. "float_array" gives FLOATA; any other string,
	    /// including null, yields UNKNOWN.
	    /// </summary>
	    public static Type valueOfcgaType(string s) {
		foreach (Type b in values()) {
		    if (b.toString2.Equals(s)) return b;
		}
		return UNKNOWN;
	    }

	    private Type(string name, int ordinal, char typeChar, string toString) : base(name, ordinal) {
		this.typeChar = typeChar;
		this.toString2 = toString;
	    }

	    public bool isArray() {
		return this == BOOLA || this == FLOATA || this == STRA;
	    }

	    /// <summary>
	    /// Returns the array type form of this type or itself if no such
	    /// type is available.
	    /// </summary>
	    public Type toArrayType() {
		// Only FLOAT, BOOL and STR have array forms; HANDLE, SHAPE, FORWARD and UNKNOWN map to
		// themselves.
		if (this == FLOAT)
		    return FLOATA;
		if (this == BOOL)
		    return BOOLA;
		if (this == STR)
		    return STRA;
		return this;
	    }

	    /// <summary>
	    /// Returns the non array array type form of this type or itself if no such
	    /// type is available.
	    /// </summary>
	    public Type toNonArrayType() {
		// Inverse of toArrayType; scalar and non-array types map to themselves.
		if (this == FLOATA)
		    return FLOAT;
		if (this == BOOLA)
		    return BOOL;
		if (this == STRA)
		    return STR;
		return this;
	    }

	    public char getChar() {
		return typeChar;
	    }

	    public static Type valueOf(char typeChar) {
		// Unlike valueOfcgaType, an unknown character throws instead of falling back to UNKNOWN.
		switch (typeChar) {
                case 'h':
                    return HANDLE;
                case 'b':
                    return BOOL;
                case 'f':
                    return FLOAT;
                case 's':
                    return STR;
                case '>':
                    return FORWARD;
                case '?':
                    return UNKNOWN;
                case 'S':
                    return SHAPE;
                case 'B':
                    return BOOLA;
                case 'F':
                    return FLOATA;
                case 'A':
                    return STRA;
                default:
                    throw new java.lang.IllegalArgumentException("Unknown type char:" + typeChar);
                }
	    }

	    public override string toString() {
		return toString2;
	    }
	}


	public RuleFileInfo(string rpkURL, byte[] xml) {
	    this.rpkURL = rpkURL;
	    if (xml != null) {
                try{
                    // Parsing runs inside the constructor with this object as the SAX handler; any
                    // exception, including one from an unknown element name, is printed and the
                    // object keeps whatever was parsed before it.
                    XML.getSAXParser(false).parse(xml, this);
                }catch(Exception x){
                    x.printStackTrace();
                }
            }
        }

	public RuleFileInfo(string rpkURL, string xml) {
	    this.rpkURL = rpkURL;
	    if (xml != null) {
                try{
                    // Same parse as the byte-array constructor, for a string argument.
                    XML.getSAXParser(false).parse(xml, this);
                }catch(Exception x){
                    x.printStackTrace();
                }
            }
        }
 
       /// <summary>
       /// Gets annotation attributes.
       /// </summary>
       /// <returns> annotation attributes </returns> 
       public virtual List getAnnotations() {
           return annotations;
       }

       /// <summary>
       /// Gets attributes in declaration order.
       /// </summary>
       /// <returns> attributes </returns> 
       public virtual List getAttributes() {
           return attributes;
       }

       /// <summary>
       /// Gets attributes for the given style.
       /// </summary>
       /// <param name="style"> the style name </param>
       /// <returns> the corrresponding style attributes </returns> 
       public virtual List getAttributes(string style) {
           List attrs = (List)style2attrs.get(style);
           // A style with no attributes gets an immutable empty list rather than null.
           return attrs != null ? attrs : Collections.emptyList();
       }

       /// <summary>
       /// Gets rules.
       /// </summary>
       /// <returns> rules </returns> 
       public virtual List getRules() {
           return rules;
       }

       /// <summary>
       /// Builds the info for one import by moving the entries that sit directly under fullPrefix
       /// out of compilationUnit, so getAttributes and getRules on the importing file no longer
       /// return them.
       /// </summary>
       public RuleFileInfo(RuleFileInfo compilationUnit, RuleFileInfo parentInfo, string uri, string fullPrefix, string[] styles) {
           rpkURL = uri;
           attributes = new ArrayList();
           rules = new ArrayList();
           // The annotation list is shared by reference with the parent import, or with the
           // importing file for a top-level import.
           annotations = parentInfo.getAnnotations();
           var pre = "$" + fullPrefix + ".";
           Iterator it = compilationUnit.getAttributes().iterator();
           while (it.hasNext()) {
               var e = (CGAEntry)it.next();
               var fqn = e.getFQName();
               // The name is cut to start at its first '$'; e.g. with fullPrefix "a.b", pre is
               // "$a.b.", "x$a.b.height" becomes "$a.b.height" and matches, while "$a.b.c.height"
               // fails because "c.height" still holds a dot and belongs to the deeper import.
               fqn = fqn.Substring(fqn.IndexOf('$'));
               if (fqn.StartsWith(pre, StringComparison.Ordinal) && fqn.Substring(pre.Length).IndexOf('.') < 0) {
                   // Removal through the iterator leaves the entry in only one file; its index
                   // becomes its position here, it is marked local, and it is also dropped, by
                   // identity, from the importing file's per-style list.
                   it.remove();
                   e.setIndex(attributes.size());
                   attributes.add(e);
                   e.setIsLocal();
                   CollectionUtilities.removeIdentity(compilationUnit.getAttributes(e.getStyle()), e);
                   var style = (List)style2attrs.get(e.getStyle());
                   if (style == null) {
                       style = new ArrayList();
                       style2attrs.put(e.getStyle(), style);
                   }
                   style.add(e);
               }
           }
           // Rules get the same prefix test, move and reindexing, without any style grouping.
           it = compilationUnit.getRules().iterator();
           while (it.hasNext()) {
               var e = (CGAEntry)it.next();
               var fqn = e.getFQName();
               fqn = fqn.Substring(fqn.IndexOf('$'));
               if (fqn.StartsWith(pre, StringComparison.Ordinal) && fqn.Substring(pre.Length).IndexOf('.') < 0) {
                   it.remove();
                   e.setIndex(rules.size());
                   rules.add(e);
                   e.setIsLocal();
               }
           }
           // Empty style names are skipped.
           foreach (string s in styles) {
               if (s.Length > 0)
                   importedStyles.add(s);
           }
       }

       /// <summary>
       /// Collects and inserts CGA import annotations into a separate
       /// file information file hierarchy, matching the package hierarchy.
       /// </summary>
       /// <param name="node"> the import node to collect information from </param>
       private void collectImports(ImportNode node) {
           // Any exception while building this import is swallowed, and the node's children are
           // still visited afterwards.
           try {
               // The tree root has no annotation data and only leads to its children.
               if (node.an != null) {
                   var an = node.an[0];
                   var uri = node.an[1];
                   var styles = TextUtilities.split(node.an[2], ';');
                   int i = an.LastIndexOf('.');
                   // The parent is the import named by the part before the last dot, e.g. "a.b"
                   // for "a.b.c", or this file for a name without a dot; because children are
                   // visited after their parent is put into imports, a declared parent is already
                   // there.
                   imports.put(an, new RuleFileInfo(this, i >= 0 ? (RuleFileInfo)imports.get(an.Substring(0, i)) : this, uri != null ? uri : null, an, styles));
               }
           } catch (Exception) {
           }

           if (node.children != null)
               foreach (var ii in node.children)
                   collectImports(ii);
       }

       /// <summary>
       /// Node of the import tree: an holds the name, uri and style list of one import, and
       /// children holds imports found one dot level deeper under it.
       /// </summary>
       internal class ImportNode {
           internal ImportNode[] children;
           internal readonly string[] an; // the annotation attributes

           internal ImportNode(string[] an) {
               this.an = an;
           }

           /// <summary>
           /// Walks down by prefix and stops one segment short of the path; for "a.b.c" split into
           /// three parts it goes root, "a", "a.b" and returns the "a.b" node, or the deepest
           /// matching node if a prefix is absent.
           /// </summary>
           public virtual ImportNode findNode(string[] path, int idx) {
               if (idx == path.Length - 1) {
                   return this;
               }
               foreach (ImportNode node in children) {
                   if (node.an[0].Equals(string.Join(".", path, 0, idx + 1))) {
                       return node.findNode(path, idx + 1);
                   }
               }
               return this;
           }

           internal virtual void add(ImportNode itemInfo) {
               // The array grows by one element per call; the first child creates it.
               if (children == null) {
                   children = new ImportNode[] { itemInfo };
               } else {
                   children = (ImportNode[])ArrayUtilities.append((object[])children, itemInfo);
               }
           }   

           public override string ToString() {
               return an[0];
           }    
       }

       /// <summary>
       /// Gets CGA imports for this rule file.
       /// </summary>
       /// <returns> CGA import map </returns> 
       public virtual Map getImports() {
           // Built once; later calls return the same map.
           if (imports == null) {
               imports = new LinkedHashMap();
               var ii = getAnnotation(IMPORTS);
               if (ii != null) {
                   // IMPORTS parameters come in triples of name, uri and ';'-separated styles, so
                   // six parameters give two imports; a triple whose evaluation throws leaves its
                   // slot null.
                   string[][] impParams = new string[ii.getParamCount() / 3][];
                   for (int i = 0 ; i < ii.getParamCount(); i += 3) {
                       try {
                           impParams[i / 3] = new string[] { 
                               ii.getParam(i).evalStr(), ii.getParam(i + 1).evalStr(), ii.getParam(i + 2).evalStr() };
                       } catch (Exception) {
                       }
                   }

                   var importTree = new ImportNode(null);
                   var parray = new ArrayList(Arrays.asList(impParams)); //costly, but imports are rare in real code 

                   // Pass i moves every import with exactly i dots into the tree, so "a" is placed
                   // before "a.b" and findNode can reach the node of each parent prefix; passes
                   // repeat until every import has been placed.
                   for (int i = 0; !parray.isEmpty(); i++) {
                       var it = parray.iterator();
                       while (it.hasNext()) {
                           var p = (string[])it.next();
                           int j = TextUtilities.count(p[0], '.');
                           if (j == i) {
                               var ss = p[0];
                               importTree.findNode(TextUtilities.split(ss, '.'), 0).add(new ImportNode(p));
                               it.remove();
                           }
                       }
                   }
                   // Creates the RuleFileInfo objects in preorder, filling imports.
                   collectImports(importTree);
               }
           }
           return imports;
       }

        /// <summary>
        /// Constant names equal the XML element names, so a tag name converts directly with
        /// valueOf.
        /// </summary>
        internal sealed class State : java.lang.Enum {
            public static readonly State none = new State("none", 0);
            public static readonly State rulefileinfo = new State("rulefileinfo", 1);
            public static readonly State attributes = new State("attributes", 2);
            public static readonly State rules = new State("rules", 3);
            public static readonly State annotations = new State("annotations", 4);
            public static readonly State entry = new State("entry", 5);
            public static readonly State parameters = new State("parameters", 6);
            public static readonly State parameter = new State("parameter", 7);
            public static readonly State annotation = new State("annotation", 8);
            public static readonly State arguments = new State("arguments", 9);
            public static readonly State argument = new State("argument", 10);

            private static readonly State[] allValues = { none, rulefileinfo, attributes, rules, annotations, entry, parameters, parameter, annotation, arguments, argument };

            private State(string str, int i) : base(str, i) {
            }

            public static State[] values() {
                return (State[])allValues.Clone();
            }

            public static State valueOf(string name) {
                return (State)java.lang.Enum.valueOf(ikvm.@internal.ClassLiteral<RuleFileInfo.State>.Value, name);
            }    
	}

	/// <summary>
	/// Handles the start of a rule file info element.
	/// </summary>
	/// <param name="qName"> the name </param>
	/// <param name="attributes"> the attributes </param>
        public virtual void startElement(string uri, string localName, string qName, Attributes attributes){
	    // State.valueOf throws for a tag name that is not a State constant, ending the parse.
	    State state = State.valueOf(qName);
	    // These tags only switch the section; entries inside are added at their end tags.
	    if (state == State.attributes || state == State.rules) {
		_istate = state;
	    } else if (state == State.entry) {
		_entry = new CGAEntry(this, Type.valueOfcgaType(attributes.getValue("returntype")),
				      attributes.getValue("name"));
	    } else if (state == State.rulefileinfo) {
		// Fresh lists are made per rulefileinfo element, discarding earlier content.
		this.attributes = new ArrayList();
		rules = new ArrayList();
		annotations = new ArrayList();
	    } else if (state == State.parameters) {
		_params = new ArrayList();
	    } else if (state == State.parameter) {
		// Needs a parameters tag to have created _params first.
		_param = new CGAParameter(Type.valueOfcgaType(attributes.getValue("type")), _params.size(),
					 attributes.getValue("name"));
	    } else if (state == State.annotations || state == State.annotation || state == State.arguments || state == State.argument) {
                // Annotation tags are handed to the annotation collector.
                annots.startElement(uri, localName, qName, attributes);
	    } else {
                // Only State.none reaches here; it is printed to standard output.
                java.lang.System.@out.println(state);
	    }
        }

	/// <summary>
	/// Handles the end of a rule file info element.
	/// </summary>
	/// <param name="qName"> the name </param>
        public virtual void endElement(string uri, string localName, string qName){
	    State state = State.valueOf(qName);
	    if (state == State.entry) {
		// The entry takes every annotation collected since the last getAndClear, then its
		// parameter list, which is null when no parameters tag appeared inside it.
		_entry.setAnnotations(annots.getAndClear());
		_entry.setParameters(_params);
		// Attributes also join their style's list in style2attrs; an entry ending outside both
		// sections gets annotations and parameters but joins no list.
		if (_istate == State.attributes) {
		    _entry.setIndex(attributes.size());
		    attributes.add(_entry);
		    var styleStr = _entry.getStyle();
		    var style = (List)style2attrs.get(styleStr);
		    if (style == null) {
			style = new ArrayList();
			style2attrs.put(styleStr, style);
		    }
		    style.add(_entry);
		} else if (_istate == State.rules) {
                    _entry.setIndex(rules.size());
                    rules.add(_entry);
		}
		_entry = null;
		_params = null;
	    } else if (state == State.parameter) {
		// The parameter joins the list only when complete, fixing the order of parameters.
		_params.add(_param);
	    } else if (state == State.rulefileinfo) {
		// Annotations collected after the last entry are file-level and are appended here.
		CollectionUtilities.addAll(annotations, annots.getAndClear());
	    } else if (state == State.annotation || state == State.argument) {
		// Only annotation and argument end tags are forwarded; the end tags of the annotations and
		// arguments wrappers need no action.
		annots.endElement(uri, localName, qName);
	    }
        }

        /// <summary>
        /// Returns string description of the annotation info.
        /// </summary>
        /// <returns> string description </returns> 
        public override string ToString() {
            return "attrs=" + TextUtilities.toString(attributes) + "\nrules=" + TextUtilities.toString(rules) + "\nannots=" + TextUtilities.toString(annotations);
        }

	/// <summary>
	/// Returns an annotation attribute match for a given annotation.
	/// </summary>
	/// <param name="annotation"> the annotations name </param>
	/// <returns> the annotation match or null if not an annotation </returns> 
	public virtual CGAAnnot getAnnotation(string annotation) {
		// Returns the first annotation whose name equals the argument, or null; for an import this
		// searches the shared parent list.
		Iterator it = getAnnotations().iterator();
		while (it.hasNext()) {
		    CGAAnnot cgaAnnot = (CGAAnnot)it.next();
		    if (cgaAnnot.name().Equals(annotation)) {
				return cgaAnnot;
		    }
		}
		return null;
	    }

        /// <summary>
	    /// Gets CGA imported styles for this rule file.
	    /// </summary>
	    /// <returns> CGA import stlye list </returns> 
    public virtual List getImportedStyles() { return importedStyles; }  

	/// <summary>
	/// Gets the rule package url.
	/// </summary>
	/// <returns> the url </returns> 
	public virtual string getURL() {
		    // For an import this is the uri given in its declaration.
		    return rpkURL;
	    }   
    }
}
