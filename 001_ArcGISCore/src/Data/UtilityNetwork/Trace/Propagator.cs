/*
 * A propagator compares a network attribute, through a propagator function and an operator,
 * against a value that may be numeric or a string. The public constructors accept only doubles.
 * The internal constructor also accepts strings and a persisted field. ToString builds its text
 * from the raw stored value and caches it.
 */
using System;
using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork.Trace
{
	public class Propagator
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly NetworkAttribute _networkAttribute;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly PropagatorFunction _propagatorFunction;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly Operator _operator;

		/// <summary>
		/// Kept as object so that string values can be stored unchanged.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly object _value;

		/// <summary>
		/// Not readonly, since the property setter can replace it after construction. It is not
		/// part of the ToString text.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private NetworkAttribute _substitutionAttribute;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly Field _persistedField;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private string _toString = string.Empty;

		public NetworkAttribute NetworkAttribute => _networkAttribute;

		public NetworkAttribute SubstitutionAttribute
		{
			get
			{
				return _substitutionAttribute;
			}
			set
			{
				_substitutionAttribute = value;
			}
		}

		public PropagatorFunction PropagatorFunction => _propagatorFunction;

		public Operator Operator => _operator;

		public double Value
		{
			get
			{
				// A string value cannot be read as a number, so -1.0 is returned in its place. For
				// example, a stored 12.5 returns 12.5, while a stored string returns -1.0.
				if (_value is string)
				{
					return -1.0;
				}
				return Convert.ToDouble(_value);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal object ValueInternal => _value;

		public Field PersistedField => _persistedField;

		/// <summary>
		/// Both public constructors box the double and pass a null persisted field.
		/// </summary>
		public Propagator(NetworkAttribute networkAttribute, PropagatorFunction propagatorFunction, Operator comparisonOperator, double value)
			: this(networkAttribute, propagatorFunction, comparisonOperator, value, null, null)
		{
		}

		public Propagator(NetworkAttribute networkAttribute, PropagatorFunction propagatorFunction, Operator comparisonOperator, double value, NetworkAttribute substitutionAttribute)
			: this(networkAttribute, propagatorFunction, comparisonOperator, value, substitutionAttribute, null)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal Propagator(NetworkAttribute networkAttribute, PropagatorFunction propagatorFunction, Operator comparisonOperator, object value, NetworkAttribute substitutionAttribute, Field persistedField)
		{
			GeodatabaseUtil.ThrowIfArgumentIsNull(networkAttribute, "networkAttribute");
			// Only function codes 1 through 3 and operator codes 1 through 10 pass.
			if ((int)propagatorFunction < 1 || (int)propagatorFunction > 3)
			{
				throw new ArgumentOutOfRangeException("propagatorFunction");
			}
			if ((int)comparisonOperator < 1 || (int)comparisonOperator > 10)
			{
				throw new ArgumentOutOfRangeException("comparisonOperator");
			}
			if (!(value is string))
			{
				double numericValue = Convert.ToDouble(value);
				if (double.IsNaN(numericValue) || double.IsInfinity(numericValue))
				{
					throw new ArgumentException("The 'value' argument is invalid.");
				}
			}
			_networkAttribute = networkAttribute;
			_propagatorFunction = propagatorFunction;
			_operator = comparisonOperator;
			_value = value;
			_substitutionAttribute = substitutionAttribute;
			_persistedField = persistedField;
		}

		public override string ToString()
		{
			// Same caching rule as elsewhere: an empty string means not built, and a failure
			// leaves it empty so the next call retries. The text takes the form
			// function('attribute name') operator value.
			if (_toString == string.Empty)
			{
				try
				{
					string value = string.Format("{0}('{1}') {2} {3}", TraceUtil.PropagatorFunctionToStringLookupTable[PropagatorFunction], NetworkAttribute.Name, TraceUtil.ComparisonOperatorToStringLookupTable[Operator], ValueInternal);
					_toString = value;
				}
				catch (Exception)
				{
				}
			}
			return _toString;
		}
	}
}
