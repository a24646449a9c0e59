/*
 * Describes a trace barrier as a function, a comparison operator and a numeric limit. The
 * constructor validates all three before anything is stored, and they cannot change afterwards.
 * UseLocalValues is the only mutable setting. ToString builds display text once and caches it.
 */
using System;
using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork.Trace
{
	public class FunctionBarrier
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly Function _function;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly Operator _operator;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly double _value;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private string _toString = string.Empty;

		/// <summary>
		/// Public entry point that always sets UseLocalValues to true.
		/// </summary>
		public FunctionBarrier(Function function, Operator comparisonOperator, double value)
			: this(function, comparisonOperator, value, useLocalValues: true)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal FunctionBarrier(Function function, Operator comparisonOperator, double value, bool useLocalValues)
		{
			// The function is handed to GeodatabaseUtil.ThrowIfArgumentIsNull before any field is
			// assigned.
			GeodatabaseUtil.ThrowIfArgumentIsNull(function, "function");
			// Only operator codes 1 through 10 pass, so a cast such as (Operator)0 or (Operator)11
			// is rejected here.
			if ((int)comparisonOperator < 1 || (int)comparisonOperator > 10)
			{
				throw new ArgumentOutOfRangeException("comparisonOperator");
			}
			// NaN and positive or negative infinity are rejected, so Value is always a finite
			// double.
			if (double.IsNaN(value) || double.IsInfinity(value))
			{
				throw new ArgumentException("The 'value' argument is invalid.");
			}
			_function = function;
			_operator = comparisonOperator;
			_value = value;
			UseLocalValues = useLocalValues;
		}

		public Function Function => _function;

		public Operator Operator => _operator;

		public double Value => _value;

		public bool UseLocalValues { get; set; }

		public override string ToString()
		{
			// An empty string marks "not built yet". If building the text throws, the exception is
			// swallowed and the cache stays empty, so the next call tries again. The cached text
			// stays correct because it uses only the readonly fields, not UseLocalValues.
			if (_toString == string.Empty)
			{
				try
				{
					// The text is the function's own text, the operator's entry in the lookup
					// table and the value, separated by spaces.
					string value = $"{Function.ToString()} {TraceUtil.ComparisonOperatorToStringLookupTable[Operator]} {Value}";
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
