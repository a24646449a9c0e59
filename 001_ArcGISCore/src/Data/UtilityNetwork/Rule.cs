/*
 * Holds one rule as an immutable triple of rule type, ID and rule elements, set through the
 * internal constructor. The constructor does no validation, and the list reference is kept exactly
 * as passed, so it may be null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork
{
	public sealed class Rule
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly RuleType _type;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly int _ID;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly IReadOnlyList<RuleElement> _ruleElements;

		public RuleType Type
		{
			get
			{
				return _type;
			}
		}

		public int ID
		{
			get
			{
				return _ID;
			}
		}

		public IReadOnlyList<RuleElement> RuleElements
		{
			get
			{
				return _ruleElements;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal Rule(RuleType type, int ID, IReadOnlyList<RuleElement> ruleElements)
		{
			_type = type;
			_ID = ID;
			_ruleElements = ruleElements;
		}
	}
}
