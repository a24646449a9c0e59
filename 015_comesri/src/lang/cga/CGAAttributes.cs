/*
 * Collects string constants: attribute keys built by joining path-like prefixes, plus plain names
 * for CGA annotations and attributes.
 */
namespace com.esri.lang.cga
{
	/// <summary>
	/// Collection of default value expressions for CGA attributes.
	/// </summary>
	internal static class CGAAttributes
	{
		internal const string CE_PREFIX = "/ce/";

		internal const string STYLES = "style/";
		/// <summary>
		/// Joined values: STYLE_PREFIX is "/ce/style/", AS_BASE_STYLE is "/ce/style/.", and
		/// RULE_PREFIX is "/ce/rule/". So AF_RANDOM_SEED is "/ce/rule/randomSeed" and LOCAL_EDIT is
		/// "/shapeTree/localEdits/".
		/// </summary>
		internal static readonly string STYLE_PREFIX = CE_PREFIX + STYLES;
		internal static readonly string AS_BASE_STYLE = STYLE_PREFIX + ".";

		private const string RULE_ATTRS = "rule/";

		/// <summary>
		/// Static readonly fields are initialized in textual order, so those built from RULE_PREFIX
		/// must stay below it. Placed above it, they would read null and lose the prefix.
		/// </summary>
		internal static readonly string RULE_PREFIX = CE_PREFIX + RULE_ATTRS;
		internal const string BASE_NAME_RANDOM_SEED = "randomSeed";
		internal static readonly string AF_RANDOM_SEED = RULE_PREFIX + BASE_NAME_RANDOM_SEED;
		internal const string BASE_NAME_RULE_FILE = "ruleFile";
		internal static readonly string AS_RULE_FILE = RULE_PREFIX + BASE_NAME_RULE_FILE;
		internal const string BASE_NAME_START_RULE = "startRule";
		internal static readonly string AS_START_RULE = RULE_PREFIX + BASE_NAME_START_RULE;
		internal const string BASE_NAME_SHAPE_NAME = "name";
		/// <summary>
		/// AS_SHAPE_NAME becomes "/ce/rule/name"; AS_RULE_FILE and AS_START_RULE follow the same
		/// pattern with ruleFile and startRule.
		/// </summary>
		internal static readonly string AS_SHAPE_NAME = RULE_PREFIX + BASE_NAME_SHAPE_NAME;

		internal const string CACHE_KEY = "/cache/key";

		internal const string SHAPETREE_PREFIX = "/shapeTree/";

		internal static readonly string LOCAL_EDIT = SHAPETREE_PREFIX + "localEdits/";

		internal const string LIST_DELIM = ";";

		// CGA annotations
		internal const string RULE_SETBACK_SAME = "SETBACK_SAME";
		internal const string RULE_SETBACK_PER_EDGE = "SETBACK_PER_EDGE";
		internal const string RULE_Cleanup = "Cleanup";
		internal const string RULE_Convexify = "Convexify";

		internal const string ATTR_SETBACK_SAME = "SETBACK_SAME_ATTR";
		internal const string ATTR_SETBACK_PER_EDGE = "SETBACK_PER_EDGE_ATTR";
		internal const string ATTR_SETBACK_REMAINDER = "SETBACK_REMAINDER";
		internal const string ATTR_SETBACK_FACE = "SETBACK_FACE";
		// cleanup
		internal const string ATTR_cleanupVertices = "cleanupVertices";
		internal const string ATTR_cleanupEdges = "cleanupEdges";
		internal const string ATTR_cleanupFaces = "cleanupFaces";
		internal const string ATTR_cleanupAll = "cleanupAll";
	}

}
