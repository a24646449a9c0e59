/*
 * Holds string constants for attribute keys and rule names, with no state. Path keys are built at
 * compile time by joining shared prefixes with base names, so each full key follows from the
 * prefix constants above it.
 */
using System;

namespace com.esri.lang.cga
{
	public class CGAAttributes : java.lang.Object
	{

		public const string CE_PREFIX = "/ce/";
		public const string STYLES = "style/";
		/// <summary>
		/// Evaluates to "/ce/style/"; changing CE_PREFIX changes every key built on it.
		/// </summary>
		public const string STYLE_PREFIX = CE_PREFIX + STYLES;
		/// <summary>
		/// Evaluates to "/ce/style/.", which is the style prefix followed by a dot.
		/// </summary>
		public const string AS_BASE_STYLE = STYLE_PREFIX + ".";
		private const string RULE_ATTRS = "rule/";
		public const string RULE_PREFIX = CE_PREFIX + RULE_ATTRS;
		public const string BASE_NAME_RANDOM_SEED = "randomSeed";
		public const string BASE_NAME_RULE_FILE = "ruleFile";
		public const string BASE_NAME_START_RULE = "startRule";
		public const string BASE_NAME_SHAPE_NAME = "name";
		/// <summary>
		/// Each full key is the rule prefix plus its base name, for example "/ce/rule/randomSeed".
		/// The base names also stay public on their own.
		/// </summary>
		public const string AF_RANDOM_SEED = RULE_PREFIX + BASE_NAME_RANDOM_SEED;
		public const string AS_RULE_FILE = RULE_PREFIX + BASE_NAME_RULE_FILE;
		public const string AS_START_RULE = RULE_PREFIX + BASE_NAME_START_RULE;
		public const string AS_SHAPE_NAME = RULE_PREFIX + BASE_NAME_SHAPE_NAME;

		/// <summary>
		/// This key does not start with CE_PREFIX.
		/// </summary>
		public const string CACHE_KEY = "/cache/key";

		public const string SHAPETREE_PREFIX = "/shapeTree/";
		/// <summary>
		/// Evaluates to "/shapeTree/localEdits/" and ends in a slash, like the other prefixes.
		/// </summary>
		public const string LOCAL_EDIT = SHAPETREE_PREFIX + "localEdits/";


		/// <summary>
		/// Delimiter used for attributes, which store list (array-based structure), such as <seealso cref="RULE_SETBACK_SAME"/>,
		/// <seealso cref="RULE_SETBACK_PER_EDGE"/> rules.
		/// </summary>
		public const string LIST_DELIM = ";";

		//Rules names that use attributes
		//Setback rules
		public const string RULE_SETBACK_SAME = "SETBACK_SAME";
		public const string RULE_SETBACK_PER_EDGE = "SETBACK_PER_EDGE";
		public const string RULE_Cleanup = "Cleanup";
		public const string RULE_Convexify = "Convexify";

		//Attributes names
		public const string ATTR_SETBACK_SAME = "SETBACK_SAME_ATTR";
		public const string ATTR_SETBACK_PER_EDGE = "SETBACK_PER_EDGE_ATTR";
		public const string ATTR_SETBACK_REMAINDER = "SETBACK_REMAINDER";
		public const string ATTR_SETBACK_FACE = "SETBACK_FACE";
		public const string ATTR_cleanupVertices = "cleanupVertices";
		public const string ATTR_cleanupEdges = "cleanupEdges";
		public const string ATTR_cleanupFaces = "cleanupFaces";
		public const string ATTR_cleanupAll = "cleanupAll";

		/// <summary>
		/// Constructs a new CGAAttributes instance. </summary>
		public CGAAttributes() : base()
		{
		}
	}

}
