using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork.Trace
{
	/// <summary>
	/// <para>A <see cref="NetworkAttributeComparison"/> serves as a conditional expression to compare a network attribute to a specified value or the value of another network attribute.</para>
	/// </summary>
	public sealed class NetworkAttributeComparison : ConditionalExpression
	{
		/// <summary>
		/// Exactly one of _value and _otherNetworkAttribute is used. When the other attribute is
		/// null, the comparison is against _value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly NetworkAttribute _networkAttribute;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly Operator _operator;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly object _value;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly NetworkAttribute _otherNetworkAttribute;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private string _toString = String.Empty;

		/// <summary>
		/// Initializes an instance of <see cref="NetworkAttributeComparison"/> class that will compare an instance of <see cref="NetworkAttribute"/> and a value.
		/// </summary>
		/// <param name="networkAttribute"><see cref="NetworkAttribute"/> instance</param>
		/// <param name="comparisonOperator"><see cref="Operator"/> enum value</param>
		/// <param name="value">The value to compare with the network attribute value. The value can be of type byte, short, int, double, bool, string, or null. If it is a string, enclose it in single quotes ('').</param>
		public NetworkAttributeComparison(NetworkAttribute networkAttribute, Operator comparisonOperator, object value)
		{
			// The value is converted to match the attribute's type before the operator range
			// check, so conversion errors are raised first.
			object convertedValue = UtilityNetworkUtil.ConvertValueToCorrectType(networkAttribute, value);

			// Only operators from Equal through DoesNotIncludeAny in enum order are accepted.
			if (comparisonOperator < Operator.Equal || comparisonOperator > Operator.DoesNotIncludeAny)
				throw new ArgumentOutOfRangeException("comparisonOperator");

			_networkAttribute = networkAttribute;
			_operator = comparisonOperator;
			// _otherNetworkAttribute stays null, which marks this as a value comparison.
			_value = convertedValue;
		}

		/// <summary>
		/// Initializes an instance of <see cref="NetworkAttributeComparison"/> class that will compare two instances of <see cref="NetworkAttribute"/>.
		/// </summary>
		/// <param name="networkAttribute"><see cref="NetworkAttribute"/> instance</param>
		/// <param name="comparisonOperator"><see cref="Operator"/> enum value</param>
		/// <param name="otherNetworkAttribute"><see cref="NetworkAttribute"/> instance to be compared with</param>
		public NetworkAttributeComparison(NetworkAttribute networkAttribute, Operator comparisonOperator, NetworkAttribute otherNetworkAttribute)
		{
			GeodatabaseUtil.ThrowIfArgumentIsNull(networkAttribute, "networkAttribute");
			GeodatabaseUtil.ThrowIfArgumentIsNull(otherNetworkAttribute, "otherNetworkAttribute");

			if (comparisonOperator < Operator.Equal || comparisonOperator > Operator.DoesNotIncludeAny)
				throw new ArgumentOutOfRangeException("comparisonOperator");

			_networkAttribute = networkAttribute;
			_operator = comparisonOperator;
			// _value stays null. The other attribute's name takes its place in ToString and
			// ConfigureCore.
			_otherNetworkAttribute = otherNetworkAttribute;
		}

		/// <summary>
		/// The network attribute to compare.
		/// </summary>
		public NetworkAttribute NetworkAttribute
			=> _networkAttribute;

		/// <summary>
		/// The boolean comparison operator that compares the network attribute to the specified value.
		/// </summary>
		public Operator Operator
			=> _operator;

		/// <summary>
		/// The value to evaluate against.
		/// </summary>
		public object Value
			=> _value;

		/// <summary>
		/// The other network attribute to evaluate against.
		/// </summary>
		/// <remarks>This may be null.</remarks>
		public NetworkAttribute OtherNetworkAttribute
			=> _otherNetworkAttribute;

		/// <summary>Returns a string that represents the Condition in ANSI SQL syntax.</summary>
		/// <returns>A string that represents the Condition in ANSI SQL syntax.</returns>
		public override string ToString()
		{
			if (_toString == String.Empty)
			{
				try
				{
					// The other attribute's name is quoted like the left-hand name, but a plain
					// value is written without quotes. For example, Voltage with IsEqual and 5
					// gives 'Voltage' followed by the operator text and 5.
					object value = OtherNetworkAttribute == null ? Value : String.Format("'{0}'", OtherNetworkAttribute.Name);
					_toString = String.Format("'{0}' {1} {2}", NetworkAttribute.Name, TraceUtil.ComparisonOperatorToStringLookupTable[Operator], value);
				}
				catch (Exception)
				{
				}
			}

			return _toString;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ConfigureCore(IList<InternalConditionalExpression> listOfInternalConditionalExpressions)
		{
			// isValue tells the internal condition whether the last argument is a literal or
			// another attribute's name.
			bool isValue = OtherNetworkAttribute == null;
			var value = isValue ? Value : OtherNetworkAttribute.Name;
			// The new entry is appended at the end of the list, which And/Or rely on when they set
			// the combine flag.
			listOfInternalConditionalExpressions.Add(new InternalConditionalExpression(NetworkAttribute.Name, ConditionType.NetworkAttribute, Operator, isValue, value ));
		}
	}
}
