/*
 * Defines the single conditions a Filter is built from: plain entity or relationship types,
 * connected conditions described by a from-type, relationship type and to-type, and triple
 * patterns. Each kind reports which object types it admits for a given kind and type universe, and
 * may emit a Cypher predicate for one type; the base class returns null for both. Copy
 * constructors back Clone, which each subclass overrides to return its own type. Static helpers
 * check whether every param in a list can be used or can filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	public class FilterParams
	{
		/// <summary>
		/// Set by the subclass constructors to Entity, Relationship, ConnectedEntity or
		/// ConnectedRelationship.
		/// </summary>
		internal FilterParamsType Type { get; set; }
		public string Name { get; set; }
		public string Value { get; set; }
		/// <summary>
		/// A total param admits the whole type universe and makes CanFilter false.
		/// </summary>
		public bool IsTotal { get; set; }
		public bool HasSelection { get; set; }


		public FilterParams()
		{
		}

		public FilterParams(FilterParams rhs)
        {
			Name = rhs.Name;
			Type = rhs.Type;
			Value = rhs.Value;
			IsTotal = rhs.IsTotal;
			HasSelection = rhs.HasSelection;
		}

		public virtual FilterParams Clone()
		{
			return new FilterParams(this);
		}

		/// <summary>
		/// Filtering needs a usable kind that is not a total; the base class itself is never
		/// usable.
		/// </summary>
		public bool CanFilter => CanUse && !IsTotal;
		public virtual bool CanUse => false;

		/// <summary>
		/// Holds the context for one param's predicate on one type; the second constructor copies
		/// the variable names and connection from the filter-level input and adds the type and
		/// operator.
		/// </summary>
		public class WhereExpressionInput_FP
		{
			public WhereExpressionInput_FP(string type, string cypherVariableName, FilterOperator op, string cypherProvenanceVariableName, CIMWorkspaceConnection dataConnection)
			{
				Type = type;
				CypherVariableName = cypherVariableName;
				Op = op;
				CypherProvenanceVariableName = cypherProvenanceVariableName;
				DataConnection = dataConnection;
			}

			public WhereExpressionInput_FP(Filter.WhereExpressionInput fwei, string type, FilterOperator op) : this(type, fwei.CypherVariableName, op, fwei.CypherProvenanceVariableName, fwei.DataConnection)
			{ }

			public string Type { get; set; }
			public string CypherVariableName { get; set; }
			public string CypherProvenanceVariableName { get; set; }
			public FilterOperator Op { get; set; }
			public CIMWorkspaceConnection DataConnection { get; set; }
		}

		public virtual string MakeWhereExpressionForType(WhereExpressionInput_FP wei) => null;
		public virtual HashSet<string> GetAllObjectTypes(ObjectTypeKind kind, IReadOnlyCollection<string> typeUniverse) => null;

		/// <summary>
		/// A null or empty list, or any null entry, cannot filter; otherwise every param must be
		/// able to.
		/// </summary>
		static public bool CanFilterList(IReadOnlyList<FilterParams> filterParams)
		{
			if (filterParams is null || 0 == filterParams.Count) return false;

			return filterParams.All(fp => fp?.CanFilter ?? false);
		}

		/// <summary>
		/// Also requires every param to be a plain connected param; triple params derive from the
		/// base class instead, so they do not qualify.
		/// </summary>
		static public bool CanFilterConnectedList(IReadOnlyList<FilterParams> filterParams)
		{
			if (filterParams is null || 0 == filterParams.Count) return false;

			if (CanFilterList(filterParams))
				return filterParams.All(fp => fp is FilterParams_Connected);

			return false;
		}

		/// <summary>
		/// Like CanFilterList but checks only CanUse, so total params still pass.
		/// </summary>
		static public bool CanUseList(IReadOnlyList<FilterParams> filterParams)
		{
			if (filterParams is null || 0 == filterParams.Count) return false;

			foreach (var fp in filterParams)
			{
				if (fp?.CanUse != true) 
					return false;
			}
			return true;
		}

	}


	public class FilterParams_ER : FilterParams
	{
		/// <summary>
		/// Marks the param as Entity or Relationship; Value holds the type name.
		/// </summary>
		public FilterParams_ER(bool isEntity) : base() => Type = isEntity ? FilterParamsType.Entity : FilterParamsType.Relationship;

		public FilterParams_ER(FilterParams_ER rhs) : base(rhs)
		{ }

		public override FilterParams Clone()
		{
			return new FilterParams_ER(this);
		}

		public override bool CanUse => true;

		/// <summary>
		/// Admits nothing when the param's kind differs from the requested kind; otherwise it
		/// admits the whole universe for a total param, or just Value.
		/// </summary>
		public override HashSet<string> GetAllObjectTypes(ObjectTypeKind kind, IReadOnlyCollection<string> typeUniverse)
		{
			var retVal = new HashSet<string>();
			var fpType = kind == ObjectTypeKind.Entity ? FilterParamsType.Entity : FilterParamsType.Relationship;

			if (fpType == Type)
			{
				if (IsTotal)
				{
					retVal.UnionWith(typeUniverse);
				}
				else
				{
					retVal.Add(Value);
				}
			}
			return retVal;
		}
	}



	/// <summary>
	/// Shared shape of connected params: a from-type, a relationship type and a to-type, with
	/// IsFromType telling which end is the filtered entity.
	/// </summary>
	public abstract class FilterParams_Connected_Base : FilterParams
	{
		public enum Position
		{
			From,
			Rel,
			To
		}

		public abstract override bool CanUse { get; }
		public abstract override FilterParams Clone();
		public abstract override HashSet<string> GetAllObjectTypes(ObjectTypeKind kind, IReadOnlyCollection<string> typeUniverse);
		public abstract override string MakeWhereExpressionForType(WhereExpressionInput_FP wei);

		public FilterParams_Connected_Base(bool isEntity) 
           : base() => Type = isEntity ? FilterParamsType.ConnectedEntity : FilterParamsType.ConnectedRelationship;

        public FilterParams_Connected_Base(FilterParams_Connected_Base rhs)
            : base(rhs)
        {
			FromType = rhs.FromType;
			RelType = rhs.RelType;
			ToType = rhs.ToType;
			IsFromType = rhs.IsFromType;
		}

		public string FromType { get; set; }
		public string RelType { get; set; }
		public string ToType { get; set; }
		public bool IsFromType { get; set; }

		/// <summary>
		/// Gives the slot the filtered object fills: a connected entity is the from or to end
		/// depending on IsFromType, and anything else is the relationship.
		/// </summary>
		static public Position GetPosition(FilterParams_Connected_Base fpcb)
		{
			if (FilterParamsType.ConnectedEntity == fpcb.Type)
			{
				if (fpcb.IsFromType)
					return Position.From;
				return Position.To;
			}
			return Position.Rel;
		}
	}


	public class FilterParams_Connected : FilterParams_Connected_Base
	{
		public FilterParams_Connected(bool isEntity) : base(isEntity)
		{
		}

		public FilterParams_Connected(FilterParams_Connected rhs) : base(rhs)
		{

		}

		public override bool CanUse => true;

		public override FilterParams Clone()
		{
			return new FilterParams_Connected(this);
		}

		/// <summary>
		/// Admits, for a matching connected kind only, the single type at the filtered position; a
		/// total param admits the universe.
		/// </summary>
		public override HashSet<string> GetAllObjectTypes(ObjectTypeKind kind, IReadOnlyCollection<string> typeUniverse)
		{
			var retVal = new HashSet<string>();
			var fpType = (kind == ObjectTypeKind.Entity) ? FilterParamsType.ConnectedEntity : FilterParamsType.ConnectedRelationship;
			if (fpType == Type)
			{
				if (IsTotal)
				{
					retVal.UnionWith(typeUniverse);
				}
				else
				{
					var retrievedObjectType = kind switch
					{
						ObjectTypeKind.Entity => IsFromType ? FromType : ToType,
						_ => RelType
					};
					retVal.Add(retrievedObjectType);
				}
			}
			return retVal;
		}

		/// <summary>
		/// Returns null unless Name equals the requested type. Otherwise it emits a Cypher path
		/// that binds the variable at the filtered position; for example, FromType A, RelType R,
		/// ToType B, position To and variable n give "(:`A`)-[:`R`]-&gt;(n:`B`)", wrapped as "(NOT
		/// ...)" for NotEqual.
		/// </summary>
		public override string MakeWhereExpressionForType(WhereExpressionInput_FP wei)
		{
			if (Name != wei.Type)
				return null;

			var position = GetPosition(this);
			StringBuilder sb = new StringBuilder();

			if (FilterOperator.NotEqual == wei.Op)
			{
				sb.Append("(NOT ");
			}

			sb.Append("(");
			if (position == Position.From) sb.Append(wei.CypherVariableName);
			sb.Append(":`").Append(FromType).Append("`)-[");
			if (position == Position.Rel) sb.Append(wei.CypherVariableName);
			sb.Append(":`").Append(RelType).Append("`]->(");
			if (position == Position.To) sb.Append(wei.CypherVariableName);
			sb.Append(":`").Append(ToType).Append("`)");

			if (FilterOperator.NotEqual == wei.Op)
			{
				sb.Append(")");
			}

			return sb.ToString();
		}
	}


	/// <summary>
	/// A pattern param for a whole from, relationship, to triple; it can also be built from a
	/// connected param, copying its types and IsFromType.
	/// </summary>
	public class FilterParams_Connected_Triple : FilterParams_Connected_Base
	{
		public FilterParams_Connected_Triple(bool isEntity) : base(isEntity)
		{
		}

		public FilterParams_Connected_Triple(FilterParams_Connected_Triple rhs) : base(rhs)
		{

		}


		public FilterParams_Connected_Triple(FilterParams_Connected rhs) : base(rhs)
		{
		}

		public override bool CanUse => true;

		public override FilterParams Clone()
		{
			return new FilterParams_Connected_Triple(this);
		}

		/// <summary>
		/// Unlike FilterParams_Connected it ignores Type: entities admit both ends, relationships
		/// admit the relationship type, and a total param admits the universe.
		/// </summary>
		public override HashSet<string> GetAllObjectTypes(ObjectTypeKind kind, IReadOnlyCollection<string> typeUniverse)
		{
			var retVal = new HashSet<string>();
			if (IsTotal)
			{
				retVal.UnionWith(typeUniverse);
			}
			else if (kind == ObjectTypeKind.Entity)
			{
				retVal.Add(FromType);
				retVal.Add(ToType);
			}
			else
			{ 
				retVal.Add(RelType);
			}
			return retVal;
		}

		public override string MakeWhereExpressionForType(WhereExpressionInput_FP whereExpressionInput)
		{
			// This is invalid now, handle this case directly in Filter.
			return null;
		}
	}
}
