/*
 * Represents one filter tag over a knowledge graph: a list of FilterParams combined under one
 * operator (equal or not equal), which it renders as display and tooltip text and turns into
 * Cypher WHERE fragments for each object type. The text is built lazily from the params and
 * grouped into pattern, entity, relationship, property and provenance sections. The provenance
 * type name is fetched on a queued task after construction, which clears the cached text and
 * raises change notifications so bindings read it again. Static helpers work on lists of filters:
 * enabled filters' include clauses are joined with AND, their exclusion clauses with OR, and the
 * object types each valid filter admits are intersected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	public class Filter : PropertyChangedBase, ITagItem
	{
		static private readonly int MAX_DISPLAY_TEXT_LEN = 120; //DisplayText won't be bigger that this, set approximately to the size of the widest ActiveFilter.

		/// <summary>
		/// The params and operator are stored at once, but the provenance type name is set only
		/// when the queued task runs, so any text read before then has no provenance category
		/// label.
		/// </summary>
		public Filter(IReadOnlyList<FilterParams> filterParams, FilterOperator op, CIMWorkspaceConnection dataConn)
		{
			_filterParams = filterParams;
			_op = op;
			QueuedTask.Run(() =>
			{
				_provenanceTypeName = DataModelHelper.GetProvenanceTypeName(dataConn);
				// Clearing both caches makes the next read of DisplayText and ToolTipText rebuild
				// them with the provenance name; ClearButtonName is notified too because it is
				// built from DisplayText.
				_displayText = null;
				_toolTipText = null;
				NotifyPropertyChanged(nameof(DisplayText));
				NotifyPropertyChanged(nameof(ToolTipText));
				NotifyPropertyChanged(nameof(ClearButtonName));
			});
		}

		/// <summary>
		/// Any operator other than NotEqual is rendered as equality.
		/// </summary>
		private string OperatorString =>
			_op switch
			{
				FilterOperator.Equal => " = ",
				FilterOperator.NotEqual => " <> ",
				_ => " = "
			};

		/// <summary>
		/// Replaces newlines with spaces and cuts the text to MAX_DISPLAY_TEXT_LEN characters plus
		/// an ellipsis; for example, 130 characters become the first 120 followed by "...", 123 in
		/// total. Null is returned unchanged.
		/// </summary>
		static private string MakeDisplayText(string input)
		{
			if (input is null) return input;
			input = input.Replace('\n', ' ');

			if (input.Length > MAX_DISPLAY_TEXT_LEN)
				return input.Substring(0, MAX_DISPLAY_TEXT_LEN) + "...";
			return input;
		}

		public string DisplayText
		{
			get
			{
				// Cached on first read; since the filter params never change after construction,
				// the text is rebuilt only once the provenance type name arrives or if it came out empty.
				if (string.IsNullOrEmpty(_displayText))
					_displayText = MakeDisplayText(GetFormattedText("  "));
				return _displayText;
			}

			protected set { }
		}

		public string ToolTipText
		{
			get
			{
				// Uses the same lazy caching as DisplayText, but each section goes on its own line
				// and the text is not truncated.
				if (string.IsNullOrEmpty(_toolTipText))
					_toolTipText = GetFormattedText("\n");
				return _toolTipText;
			}
			protected set { }
		}

		/// <summary>
		/// Builds the sections in a fixed order: patterns, entities, relationships, ordinary
		/// properties, then provenance properties under the provenance type name. Each non-empty
		/// section after the first is preceded by the separator, and empty sections add nothing.
		/// </summary>
		private string GetFormattedText(string seperator)
		{
			StringBuilder sb = new StringBuilder();
			// Writes "category = a, b, c" (or "<>"); an empty collection writes nothing, not even
			// the separator.
			void AppendTypes(IEnumerable<string> types, string categoryName)
			{
				bool isFirstType = true;
				foreach (string type in types)
				{
					if (isFirstType)
					{
						if (0 < sb.Length)
							sb.Append(seperator);
						isFirstType = false;
						sb.Append(categoryName).Append(OperatorString);
					}
					else
						sb.Append(", ");
					sb.Append(type);
				}
			}

			// Writes each property as "name = v1, v2", with the separator before every property
			// after the first; the optional category label and ": " come only before the first
			// one. For example, {Color: {red, blue}, Size: {L}} with "\n" and no category gives
			// "Color = red, blue\nSize = L".
			void AppendProperties(Dictionary<string, HashSet<string>> dict, string categoryName = null)
			{
				bool isFirstName = true;
				bool isFirstValue;
				foreach (KeyValuePair<string, HashSet<string>> kvp in dict)
				{
					if (isFirstName)
					{
						if (0 < sb.Length)
							sb.Append(seperator);
						isFirstName = false;
						if (!string.IsNullOrEmpty(categoryName))
							sb.Append(categoryName).Append(": ");
					}
					else
						sb.Append(seperator);
					sb.Append(kvp.Key).Append(OperatorString);
					isFirstValue = true;
					foreach (string value in kvp.Value)
					{
						if (isFirstValue)
							isFirstValue = false;
						else
							sb.Append(", ");
						sb.Append(value);
					}
				}
			}

			if (_filterParams is not null)
			{
				HashSet<string> entityTypes = new HashSet<string>();
				HashSet<string> relationshipTypes = new HashSet<string>();
				var propDict = new Dictionary<string, HashSet<string>>();
				var provPropDict = new Dictionary<string, HashSet<string>>();
				List<string> patternList = new();

				// The HashSets drop duplicate types and values, and values for the same property
				// name are gathered under one key.
				foreach (FilterParams fp in _filterParams)
				{
					switch (fp)
					{
						case FilterParams_ER er:
							if (FilterParamsType.Entity == er.Type)
								entityTypes.Add(er.Value);
							else if (FilterParamsType.Relationship == er.Type)
								relationshipTypes.Add(er.Value);
							break;
						case FilterParams_Prop prop:
							if (propDict.TryGetValue(prop.Name, out HashSet<string> values))
								values.Add(prop.Value);
							else
								propDict.Add(prop.Name, new HashSet<string>([prop.Value]));
							break;
						case FilterParams_Connected connected:
							if (FilterParamsType.ConnectedEntity == connected.Type)
								entityTypes.Add($"{connected.FromType}{(connected.IsFromType ? "*" : "")} - {connected.RelType} -> {connected.ToType}{(connected.IsFromType ? "" : "*")}");
							else if (FilterParamsType.ConnectedRelationship == connected.Type)
								relationshipTypes.Add($"{connected.FromType} - {connected.RelType}* -> {connected.ToType}");
							break;
						case FilterParams_Connected_Triple connectedTriple:
							patternList.Add($"{connectedTriple.FromType} - {connectedTriple.RelType} -> {connectedTriple.ToType}");
							break;
						case FilterParams_ProvProp provProp:
							if (provPropDict.TryGetValue(provProp.Name, out HashSet<string> propValues))
							{
								// A provenance value is shown by its TagDisplayValue when that is
								// non-empty, otherwise by its raw Value.
								propValues.Add(string.IsNullOrEmpty(provProp.TagDisplayValue) ? provProp.Value : provProp.TagDisplayValue);
							}
							else
								provPropDict.Add(provProp.Name, new HashSet<string>([string.IsNullOrEmpty(provProp.TagDisplayValue) ? provProp.Value : provProp.TagDisplayValue]));
							break;
					}
				}
				AppendTypes(patternList, Resources.Pattern);
				AppendTypes(entityTypes, Resources.Entities);
				AppendTypes(relationshipTypes, Resources.Relationships);
				AppendProperties(propDict);
				AppendProperties(provPropDict, _provenanceTypeName);
			}

			return sb.ToString();
		}

		public bool Enabled
		{
			get { return _enabled; }
			set
			{
				SetProperty(ref _enabled, value);
			}
		}

		public string ClearButtonName => DisplayText + " - " + Resources.Clear;

		public override string ToString() => DisplayText;

		/// <summary>
		/// True only when the param list is non-empty and every param in it can filter.
		/// </summary>
		public bool CanFilter => FilterParams.CanFilterList(_filterParams);

		/// <summary>
		/// A null or empty list cannot filter; otherwise every filter in it must be able to.
		/// </summary>
		public static bool CanFilterList(IReadOnlyList<Filter> filterList)
		{
			if (filterList is null || 0 == filterList.Count) return false;

			foreach (Filter filter in filterList)
			{
				if (false == filter.CanFilter)
					return false;
			}
			return true;
		}

		public bool ContainsType<T>()
		{
			if (_filterParams is null) return false;
			return _filterParams.OfType<T>().Any();
		}

		/// <summary>
		/// Returns a fresh list on each call, so callers cannot change this filter's own list
		/// through it.
		/// </summary>
		public IReadOnlyList<FilterParams> FilterParamsList => _filterParams.ToList();

		/// <summary>
		/// Carries the context of one query: the object kind, the types to consider, and the Cypher
		/// variable names and connection that the params use when they build predicates.
		/// </summary>
		public class WhereExpressionInput
		{
			public WhereExpressionInput(ObjectTypeKind kind, IReadOnlyCollection<string> types, string cypherVariableName, string cypherProvenanceVariableName, CIMWorkspaceConnection dataConnection)
			{
				Kind = kind;
				Types = types;
				CypherVariableName = cypherVariableName;
				CypherProvenanceVariableName = cypherProvenanceVariableName;
				DataConnection = dataConnection;
			}

			public ObjectTypeKind Kind { get; private set; }
			public IReadOnlyCollection<string> Types { get; private set; }
			public string CypherVariableName { get; set; }
			public string CypherProvenanceVariableName { get; set; }
			public CIMWorkspaceConnection DataConnection { get; set; }
		}

		/// <summary>
		/// Returns an empty clause when this filter has a plain entity or relationship param of the
		/// same kind naming exactly this type. Otherwise it collects predicates from the params
		/// whose admitted types include this type, joining them with AND for a NotEqual filter and
		/// with OR for an Equal filter.
		/// </summary>
		private string MakeWhereExpressionForType(string type, WhereExpressionInput wei)
		{
			var fpType = wei.Kind == ObjectTypeKind.Entity ? FilterParamsType.Entity : FilterParamsType.Relationship;
			var fp = _filterParams.Where(fp => fp is FilterParams_ER && fpType == fp.Type && type == fp.Value).FirstOrDefault();
			if (fp is not null)
				return string.Empty;

			return IterateAndAppend(_filterParams,
				fp => fp.GetAllObjectTypes(wei.Kind, wei.Types).Contains(type) &&
				      ((fp is not FilterParams_ProvProp) || (_op == FilterOperator.Equal)), // ProvProps use 'NOT' when building the cypher statement, don't also use exclusion
				fp => fp.MakeWhereExpressionForType(new FilterParams.WhereExpressionInput_FP(wei, type, _op)),
				FilterOperator.NotEqual == _op);
		}

		/// <summary>
		/// Produces a clause only for a NotEqual filter that holds provenance params, ORing their
		/// exclusion expressions; a plain param naming the type short-circuits to empty, as in the
		/// include case.
		/// </summary>
		private string MakeWhereExpressionForExclusion(string type, WhereExpressionInput wei)
		{
			var fpType = wei.Kind == ObjectTypeKind.Entity ? FilterParamsType.Entity : FilterParamsType.Relationship;
			var fp = _filterParams.Where(fp => fp is FilterParams_ER && fpType == fp.Type && type == fp.Value).FirstOrDefault();
			if (fp is not null)
				return string.Empty;
			if (!ContainsProvenanceExclusion())
				return string.Empty;

			return IterateAndAppend(_filterParams,
				fp => fp is FilterParams_ProvProp,
				fp => (fp as FilterParams_ProvProp)?.MakeWhereExpressionForExclusion(new FilterParams.WhereExpressionInput_FP(wei, type, _op)),
				false);
		}

		/// <summary>
		/// Joins the non-blank strings from items that pass canGetString with " AND " or " OR ";
		/// blank results and rejected items add nothing. The result gets parentheses when two or
		/// more pieces were joined, or when the HasOuterParentheses check finds none, and it ends
		/// with a space. No pieces gives an empty string. For example, pieces "x" and "y" with AND
		/// give "(x AND y) ".
		/// </summary>
		private static string IterateAndAppend<T>(IReadOnlyList<T> filterList, Func<T,bool> canGetString, Func<T, string> getString,bool combineWithAnd)
		{
			var seperator = combineWithAnd ? " AND " : " OR ";
			var addedValidString = false;
			var sb = new StringBuilder();
			if (filterList is not null)
			{
				foreach (var filter in filterList)
				{
					var gottenString = string.Empty;
					if ( (canGetString is not null) && canGetString(filter))
					{
						gottenString = getString?.Invoke(filter);
						if (string.IsNullOrWhiteSpace(gottenString))
							continue;
						if (0 < sb.Length)
						{
							sb.Append(seperator);
							addedValidString = true; // We are going to combine filters resulting in some AND/OR predicates, don't wrap each predicate pair in parentheses individually.
						}
					}
					sb.Append(gottenString);
				}
			}

			var whereClause = sb.ToString();
			if (!string.IsNullOrWhiteSpace(whereClause))
			{
				// For multiple filters, add the outer parentheses to bind the AND/OR predicates together.
				// But it is possible that our current whereClause already has these and thus adding them again would cause an error.
				if (!Utilities.HasOuterParentheses(whereClause) || addedValidString)
					return $"({whereClause}) ";
				return $"{whereClause} ";
			}
			return string.Empty;
		}

		/// <summary>
		/// Include clauses are ANDed, so every enabled filter must match, while exclusion clauses
		/// are ORed, so matching any one of them excludes. Disabled filters add to neither.
		/// </summary>
		public static (string includeWhereClause, string excludeWhereClause) MakeWhereExpressionForType(IReadOnlyList<Filter> filterList, string type, WhereExpressionInput whereExpressionInput)
		{
			string includeWhereClause = IterateAndAppend(filterList, f => f.Enabled, f => f.MakeWhereExpressionForType(type, whereExpressionInput), true);
			string excludeWhereClause = IterateAndAppend(filterList, f => f.Enabled, f => f.MakeWhereExpressionForExclusion(type, whereExpressionInput), false);
			return (includeWhereClause, excludeWhereClause);
		}

		/// <summary>
		/// Builds both clauses for each type in wei.Types, keyed by type; a null Types gives empty
		/// dictionaries, and a repeated type name makes Dictionary.Add throw.
		/// </summary>
		public static (IReadOnlyDictionary<string, string> includeWhereClause, IReadOnlyDictionary<string, string> excludeWhereClause) MakeWhereExpressionDictsForTypes(IReadOnlyList<Filter> filterList, WhereExpressionInput wei)
		{
			var includeDict = new Dictionary<string, string>();
			var excludeDict = new Dictionary<string, string>();
			if (wei.Types is not null)
			{
				foreach (var type in wei.Types)
				{
					var whereClause = MakeWhereExpressionForType(filterList, type, wei);
					includeDict.Add(type, whereClause.includeWhereClause);
					excludeDict.Add(type, whereClause.excludeWhereClause);
				}
			}
			return (includeDict, excludeDict);
		}
			
		/// <summary>
		/// True when any enabled filter is an Equal filter holding at least one provenance param; a
		/// null or empty list gives false.
		/// </summary>
		public static bool FilterListContainsProvenanceInclusion(IReadOnlyList<Filter> filterList)
		{
			if (filterList is null || 0 == filterList.Count) return false;

			foreach (var filter in filterList)
			{
				if (filter.Enabled && filter.ContainsProvenanceInclusion())
					return true;
			}
			return false;
		}

		/// <summary>
		/// True when any enabled filter is a NotEqual filter holding a provenance param.
		/// </summary>
		public static bool FilterListContainsProvenanceExclusion(IReadOnlyList<Filter> filterList)
		{
			if (filterList is null || 0 == filterList.Count) return false;

			foreach (var filter in filterList)
			{
				if (filter.Enabled && filter.ContainsProvenanceExclusion())
					return true;
			}
			return false;
		}

		/// <summary>
		/// Once a provenance param is present, only the operator decides between inclusion and
		/// exclusion.
		/// </summary>
		public bool ContainsProvenanceExclusion() => (FilterOperator.NotEqual == _op) && ContainsProvenance();
		public bool ContainsProvenanceInclusion() => (FilterOperator.Equal == _op) && ContainsProvenance();
		public bool ContainsProvenance()
		{
			if (_filterParams is null || 0 == _filterParams.Count) return false;

			foreach (var filterParam in _filterParams)
			{
				if (filterParam is FilterParams_ProvProp)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Starts from the whole type universe and intersects it with the types each valid filter
		/// admits, so a type survives only if every one of them admits it. With no valid filters
		/// the full universe is returned; a null universe or list gives an empty set.
		/// </summary>
		public static HashSet<string> GetAllObjectTypes(ObjectTypeKind kind, IReadOnlyList<Filter> filterList, IReadOnlyCollection<string> typeUniverse)
		{
			var retVal = new HashSet<string>();
			if (typeUniverse is null || filterList is null)
				return retVal;
			retVal.UnionWith(typeUniverse);

			var validFilterList = ValidFilterListFromList(filterList);

			foreach (Filter filter in validFilterList)
			{
				retVal.IntersectWith(filter.GetAllObjectTypes(kind, typeUniverse));
			}

			return retVal;
		}

		private static IReadOnlyList<Filter> ValidFilterListFromList(IReadOnlyList<Filter> filterList)
		{
			// Drops disabled filters and keeps the rest in their original order.
			var retVal = new List<Filter>();
			if (filterList is not null)
			{
				// A triple filter represents all of the results, only one is valid for filtering
				Filter lastTripleFilter = null;
				foreach (Filter filter in filterList)
				{
					if (filter.Enabled)
					{
						retVal.Add(filter);
						if (filter.ContainsType<FilterParams_Connected_Triple>())
						{
							// the newest triple filter overwrites the previous ones.
							if (lastTripleFilter is not null)
								retVal.Remove(lastTripleFilter);
							lastTripleFilter = filter;
						}
					}
				}
			}

			return retVal;
		}


		/// <summary>
		/// For an Equal filter the result starts empty and is the union of the types each param
		/// admits. For a NotEqual filter it starts from the whole universe and removes only the
		/// types of plain entity or relationship params. A null param list admits the whole
		/// universe. For example, universe {A,B,C} with NotEqual, a plain param for A and a
		/// connected param for B gives {B,C}.
		/// </summary>
		public HashSet<string> GetAllObjectTypes(ObjectTypeKind kind, IReadOnlyCollection<string> typeUniverse)
		{
			var retVal = new HashSet<string>();
			if (typeUniverse is null)
			{
				return retVal;
			}
			if (_filterParams is null)
			{
				retVal.UnionWith(typeUniverse);
				return retVal;
			}


			Action<FilterParams, HashSet<string>> setOperationAction = null;
			if (FilterOperator.NotEqual == _op)
			{
				retVal.UnionWith(typeUniverse);
				setOperationAction = (FilterParams fp, HashSet<string> types) =>
				{
					if (fp is FilterParams_ER)
					{
						retVal.ExceptWith(types);
					}
				};
			}
			else
			{
				setOperationAction = (FilterParams fp, HashSet<string> types) =>
				{
					retVal.UnionWith(types);
				};
			}

			foreach (FilterParams fp in _filterParams)
			{
				var fpTypes = fp.GetAllObjectTypes(kind, typeUniverse);
				// A null result, which the base FilterParams returns, is treated as admitting no
				// types.
				fpTypes ??= new HashSet<string>();
				setOperationAction(fp, fpTypes);
			}

			return retVal;
		}
		
		// member variables
		private string _provenanceTypeName;
		/// <summary>
		/// Set once in the constructor, together with _op; all text and clauses are built from
		/// these two.
		/// </summary>
		private IReadOnlyList<FilterParams> _filterParams;
		private FilterOperator _op;
		/// <summary>
		/// New filters start enabled; the static list helpers skip disabled ones.
		/// </summary>
		private bool _enabled = true;
		private string _displayText;
		private string _toolTipText;
	}
}
