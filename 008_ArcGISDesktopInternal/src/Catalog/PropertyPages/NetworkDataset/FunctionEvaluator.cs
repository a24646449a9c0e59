/*
 * Keeps a function evaluator's settings in the base class's data under three keys: the first
 * argument, the operator and the second argument. ResetData clears both arguments and picks the
 * operator from the attribute's data type. IsEquivalent runs the base comparison first, then the
 * operator check, then each argument through AreArgumentsEquivalent.
 */
using System;
using System.Collections.Generic;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// Evaluator that combines an attribute value (or a constant) with a parameter value (or a
	/// constant) through an operator.
	/// </summary>
	public sealed class FunctionEvaluator : EvaluatorBase
	{
		/// <summary>
		/// The base receives the GUID that the schema properties report as supported for the
		/// Function evaluator type.
		/// </summary>
		internal FunctionEvaluator()
			: base(NetworkDatasetSchemaProps.QuerySupportedGuidValue(EvaluatorType.Function))
		{
		}

		internal static short DefaultVersion => 1;

		protected override short CurrentVersion => DefaultVersion;

		internal static Dictionary<string, object> CreateDefaultData(esriNetworkAttributeDataType dataType)
		{
			// The data type argument is not read here; the data is only the common data stamped
			// with DefaultVersion.
			return EvaluatorBase.CreateCommonData(DefaultVersion);
		}

		public override bool IsEquivalent(esriNetworkAttributeDataType dataType, EvaluatorBase other)
		{
			// A failed base check ends the comparison before the reference and type checks run.
			if (!base.IsEquivalent(dataType, other))
				return false;
			if (ReferenceEquals(this, other))
				return true;
			if (!(other is FunctionEvaluator otherFunction))
				return false;

			// Blank operators match each other; a blank and a non-blank operator never match.
			string operator1 = Operator;
			string operator2 = otherFunction.Operator;
			bool operatorMatch = false;
			if (string.IsNullOrWhiteSpace(operator1) && string.IsNullOrWhiteSpace(operator2))
				operatorMatch = true;
			else if (string.IsNullOrWhiteSpace(operator1) == string.IsNullOrWhiteSpace(operator2))
				operatorMatch = string.CompareOrdinal(operator1, operator2) == 0;
			if (!operatorMatch)
				return false;

			// Arguments pair by position: attribute argument with attribute argument, parameter
			// argument with parameter argument.
			return AreArgumentsEquivalent(Arg1AttributeNameOrConstantValue, otherFunction.Arg1AttributeNameOrConstantValue)
				&& AreArgumentsEquivalent(Arg2ParameterNameOrConstantValue, otherFunction.Arg2ParameterNameOrConstantValue);
		}

		/// <summary>
		/// Names compare ordinally with blank names equal; constants compare by value.
		/// </summary>
		private static bool AreArgumentsEquivalent(object argA, object argB)
		{
			if (argA == null && argB == null)
				return true;
			// If either side is a string, both compare as text: a number is formatted, so 5 and
			// "5" match, and a null becomes an empty string, so it matches a blank name but not
			// "5".
			if (argA is string || argB is string)
			{
				var argAStr = argA as string ?? $"{argA}";
				var argBStr = argB as string ?? $"{argB}";
				if (string.IsNullOrWhiteSpace(argAStr) && string.IsNullOrWhiteSpace(argBStr))
					return true;
				return string.IsNullOrWhiteSpace(argAStr) == string.IsNullOrWhiteSpace(argBStr) && string.CompareOrdinal(argAStr, argBStr) == 0;
			}
			// Both-null returned true earlier, so here exactly one side may be null, and it never
			// equals a constant.
			if (argA == null || argB == null)
				return false;
			// Numbers of different types compare as doubles: int 3 and double 3.0 fail Equals but
			// both convert to 3.0 and match.
			return Equals(argA, argB) || (argA is IConvertible && argB is IConvertible && Convert.ToDouble(argA) == Convert.ToDouble(argB));
		}

		/// <summary>
		/// Restrictions compare ("&lt;") and the other attributes scale ("*") by default.
		/// </summary>
		public override void ResetData(esriNetworkAttributeDataType dataType)
		{
			base.ResetData(dataType);
			SetDataValue("Arg1AttributeNameOrConstantValue", null);
			SetDataValue("Arg2ParameterNameOrConstantValue", null);
			SetDataValue("Operator", dataType == esriNetworkAttributeDataType.esriNADTBoolean ? "<" : "*");
		}

		public object Arg1AttributeNameOrConstantValue
		{
			get { return GetDataValue("Arg1AttributeNameOrConstantValue"); }
			set { SetDataValue("Arg1AttributeNameOrConstantValue", value); }
		}

		public string Operator
		{
			// A stored value that is not a string reads as null, which IsEquivalent treats as a
			// blank operator.
			get { return GetDataValue("Operator") as string; }
			set { SetDataValue("Operator", value); }
		}

		public object Arg2ParameterNameOrConstantValue
		{
			get { return GetDataValue("Arg2ParameterNameOrConstantValue"); }
			set { SetDataValue("Arg2ParameterNameOrConstantValue", value); }
		}
	}
}
