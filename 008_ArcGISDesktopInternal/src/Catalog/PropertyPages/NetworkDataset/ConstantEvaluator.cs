/*
 * Holds the evaluator that gives every network element one fixed value, kept in its data
 * dictionary under the ConstantValue key. New data starts from the common evaluator data at
 * version 1 plus the zero of the data type. ResetData and NormalizeData keep that value in line
 * with the attribute's data type, and IsEquivalent compares two constants by casting both to that
 * type.
 */
using System;
using System.Collections.Generic;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// Evaluator that gives every element the same value, held under "ConstantValue" in the data.
	/// </summary>
	public sealed class ConstantEvaluator : EvaluatorBase
	{
		internal ConstantEvaluator()
			: base(NetworkDatasetSchemaProps.QuerySupportedGuidValue(EvaluatorType.Constant))
		{
		}

		/// <summary>
		/// The version written into new data; CurrentVersion reports the same number.
		/// </summary>
		internal static short DefaultVersion => 1;

		protected override short CurrentVersion => DefaultVersion;

		/// <summary>
		/// The zero of the data type (false for booleans); the schema, item and element type do
		/// not change it.
		/// </summary>
		internal static Dictionary<string, object> CreateDefaultData(AuxiliaryNetworkAttributesSchemaProps schemaPropsBase, TravelAttributeItemType itemType, esriNetworkElementType elementType, esriNetworkAttributeDataType dataType)
		{
			var data = EvaluatorBase.CreateCommonData(DefaultVersion);
			data["ConstantValue"] = QueryDefaultConstantValue(dataType);
			return data;
		}

		/// <summary>
		/// Integer and any type not listed fall to the default branch and get an int 0, so an
		/// unknown data type still yields a value.
		/// </summary>
		internal static object QueryDefaultConstantValue(esriNetworkAttributeDataType dataType)
		{
			switch (dataType)
			{
				case esriNetworkAttributeDataType.esriNADTFloat:
					return 0.0f;
				case esriNetworkAttributeDataType.esriNADTDouble:
					return 0.0;
				case esriNetworkAttributeDataType.esriNADTBoolean:
					return false;
				case esriNetworkAttributeDataType.esriNADTInteger:
				default:
					return 0;
			}
		}

		public override bool IsEquivalent(esriNetworkAttributeDataType dataType, EvaluatorBase other)
		{
			if (!base.IsEquivalent(dataType, other))
				return false;
			if (ReferenceEquals(this, other))
				return true;
			if (!(other is ConstantEvaluator otherConstant))
				return false;

			object value1 = ConstantValue;
			object value2 = otherConstant.ConstantValue;
			if (value1 == null && value2 == null)
				return true;
			if (value1 == null || value2 == null)
				return false;

			// These are unboxing casts, so a value boxed as another type throws
			// InvalidCastException. For example, a double 0.0 stored under the integer type throws
			// here, is logged, and counts as not equivalent.
			try
			{
				switch (dataType)
				{
					case esriNetworkAttributeDataType.esriNADTInteger:
						return (int)value1 == (int)value2;
					case esriNetworkAttributeDataType.esriNADTFloat:
						return (float)value1 == (float)value2;
					case esriNetworkAttributeDataType.esriNADTDouble:
						return (double)value1 == (double)value2;
					case esriNetworkAttributeDataType.esriNADTBoolean:
						return (bool)value1 == (bool)value2;
					default:
						return false;
				}
			}
			catch (Exception ex)
			{
				ExceptionLogger.Log(ex);
			}
			return false;
		}

		/// <summary>
		/// The constant is converted to the attribute's data type.
		/// </summary>
		public override void NormalizeData(esriNetworkAttributeDataType dataType)
		{
			ConstantValue = ConverterHelper.ForceConvertObjectValue(ConstantValue, dataType);
		}

		public override void ResetData(esriNetworkAttributeDataType dataType)
		{
			// The base reset runs first and the constant is set after it, so the zero written here
			// is the value left.
			base.ResetData(dataType);
			SetDataValue("ConstantValue", QueryDefaultConstantValue(dataType));
		}

		public object ConstantValue
		{
			get { return GetDataValue("ConstantValue"); }
			set { SetDataValue("ConstantValue", value); }
		}
	}
}
