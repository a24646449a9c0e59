/*
 * Models network evaluators as a base class that owns a string-keyed data dictionary and a table
 * linking each evaluator type to a GUID, with one subclass per type. Create maps a type to a
 * subclass and hands it the data through InitializeFromData, which shares the dictionary rather
 * than copying it. Typed properties then read and write entries through GetDataValue and
 * SetDataValue. ResetData rebuilds the dictionary from a Version entry plus type-specific
 * defaults. IsEquivalent compares evaluators first by type and then, in subclasses, by their data
 * under a given attribute data type.
 */
using ArcGIS.Core.Internal.CIM;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	// Base class for all EvaluatorTypes

	public abstract class NetworkEvaluatorBase
	{
		// key = EvaluatorType; value = GUID
		private static readonly Dictionary<EvaluatorType, Guid> EvaluatorTypeToGuid = 
			new Dictionary<EvaluatorType, Guid>
			{
				{EvaluatorType.None, Guid.Empty},
				// Custom GUID = {FFFFFFFF-FFFF-FFFF-FFFF-FFFFFFFFFFFF};
				{EvaluatorType.Custom, Guid.Parse("{FFFFFFFF-FFFF-FFFF-FFFF-FFFFFFFFFFFF}")}, 
				{EvaluatorType.Constant, Guid.Parse("{318C4B91-F5D2-467a-996C-0AB51B0D8FF2}")},
				{EvaluatorType.Function, Guid.Parse("{92B433F5-556E-4a39-B674-D02213634CC4}")},
				{
					EvaluatorType.FieldScript,
					Guid.Parse("{68055FC4-37D5-4bd0-81A5-CD177A29759C}")
				},
				{
					EvaluatorType.ElementScript,
					Guid.Parse("{FDF2BB9C-9EA4-4752-BC9C-67A5C6780606}")
				},
				{
					EvaluatorType.TurnCategoryPenalty,
					Guid.Parse("{CE072DE5-8C43-4d4f-945B-5FCEB34A7281}")
				},
				{EvaluatorType.Traffic, Guid.Parse("{848AA108-2899-4830-9405-4B02AD3CD312}")}
			};

		public abstract void ApplyToData(Dictionary<string, object> data);

		/// <summary>
		/// GuidValue falls back to the Custom GUID for a type absent from the table.
		/// </summary>
		protected NetworkEvaluatorBase(EvaluatorType evaluatorType)
		{
			EvaluatorType = evaluatorType;
			GuidValue = GetAssociatedGuid(evaluatorType);
		}

		/// <summary>
		/// ResetData writes this value as the Version entry of freshly reset data.
		/// </summary>
		protected abstract short CurrentVersion { get; }

		/// <summary>
		/// Both data sets are wrapped in fresh models of the same type so that the type-specific
		/// IsEquivalent override decides, with dataType choosing how values such as ConstantValue
		/// are compared.
		/// </summary>
		public static bool AreEquivalent(EvaluatorType evaluatorType, esriNetworkAttributeDataType dataType,
			Dictionary<string, object> data1, Dictionary<string, object> data2)
		{
			if (data1 == null && data2 == null) // no data, same
				return true;
			if (data1 == null || data2 == null) // only one has dat, not same
				return false;
			if (ReferenceEquals(data1, data2)) // same exact
				return true;

			// compare objects:
			// create equivalent models for comparisons
			NetworkEvaluatorBase evaluatorModel1 = Create(evaluatorType, data1);
			NetworkEvaluatorBase evaluatorModel2 = Create(evaluatorType, data2);

			// compare (returns false if model2 is null)
			return evaluatorModel1.IsEquivalent(dataType, evaluatorModel2);
		}

		public virtual bool IsEquivalent(esriNetworkAttributeDataType dataType, NetworkEvaluatorBase other)
		{
			// A null other yields a null nullable type, which never equals this type, so the
			// result is false.
			EvaluatorType? otherEvaluatorTypeModel = other?.EvaluatorType;
			EvaluatorType thisEvaluatorTypeModel = EvaluatorType;
			return otherEvaluatorTypeModel == thisEvaluatorTypeModel; // are equal?
		}

		/// <summary>
		/// Among the subclasses here, only ConstantNetworkEvaluator overrides this.
		/// </summary>
		public virtual void NormalizeData(esriNetworkAttributeDataType dataType)
		{
		}

		public static Guid GetAssociatedGuid(EvaluatorType type)
		{
			if (EvaluatorTypeToGuid.TryGetValue(type, out Guid guid))
				return guid;

			// A type missing from the table maps to the Custom GUID, unlike GetEvaluatorTypeGuid,
			// which falls back to the None entry, Guid.Empty.
			return EvaluatorTypeToGuid[EvaluatorType.Custom];
		}

		public static string GetAssociatedGuidString(EvaluatorType type)
		{
			Guid guid = GetAssociatedGuid(type);
			// Format "B" gives a braced, hyphenated string, the same format ParseGuidFromString
			// expects by default, so the two round-trip.
			string guidStr = guid.ToString("B");
			return guidStr;
		}

		/// <summary>
		/// This is a linear scan for an equal GUID. Guid.Empty maps back to None, and both the
		/// Custom GUID and any GUID not in the table give Custom.
		/// </summary>
		public static EvaluatorType GetAssociatedType(Guid guid)
		{
			foreach (var kvp in EvaluatorTypeToGuid)
			{
				if (guid.CompareTo(kvp.Value) == 0)
					return kvp.Key;
			}
			return EvaluatorType.Custom;
		}

		internal static Guid GetEvaluatorTypeGuid(EvaluatorType evaluatorType)
		{
			if (EvaluatorTypeToGuid.TryGetValue(evaluatorType, out Guid guid))
				return guid;

			// Recurses once with None, which the table contains, so the result ends as Guid.Empty.
			return GetEvaluatorTypeGuid(EvaluatorType.None);
		}

		public static Guid ParseGuidFromString(string guidString, string guidFormat = "B")
		{
			// TryParseExact demands the exact format, so with the default "B" a GUID written
			// without braces also yields Guid.Empty; null and empty strings skip parsing entirely.
			if (!string.IsNullOrEmpty(guidString) && Guid.TryParseExact(guidString, guidFormat, out Guid ret))
				return ret;
			return Guid.Empty;
		}

		public EvaluatorType EvaluatorType { get; }

		protected Guid GuidValue { get; }

		/// <summary>
		/// This is null until InitializeFromData or ResetData assigns it; while it is null, reads
		/// return null and writes are dropped.
		/// </summary>
		internal Dictionary<string, object> EvaluatorDataDictionary { get; set; }

		public string Language
		{
			get { return GetDataValue("Language") as string; }
			set
			{
				// Blank or whitespace values are ignored, so Language cannot be cleared through
				// this setter.
				if (!string.IsNullOrWhiteSpace(value))
					SetDataValue("Language", value);
			}
		}

		internal PropertySet EvaluatorDataPropertySet
		{
			get
			{
				// Each get copies the current entries into a new PropertySet, so edits to the
				// returned array never reach the dictionary.
				if (EvaluatorDataDictionary != null)
				{
					var propertySet = new PropertySet
					{
						PropertyArray = EvaluatorDataDictionary
							.Select(kvp => new PropertySetProperty
							{
								Key = kvp.Key,
								Value = kvp.Value
							})
							.ToArray()
					};
					return propertySet;
				}
				return new PropertySet(); // empty
			}
		}

		/// <summary>
		/// The system default is always a Constant evaluator holding the data type's zero or false
		/// value.
		/// </summary>
		internal static void CreateSystemDefaultData(esriNetworkAttributeDataType dataType, out string evaluatorCLSID,
			out Dictionary<string, object> evaluatorData)
		{
			evaluatorCLSID = GetAssociatedGuidString(EvaluatorType.Constant);
			evaluatorData = ConstantNetworkEvaluator.CreateDefaultData(dataType);
		}

		internal static Dictionary<string, object> CreateDefaultData(esriNetworkAttributeDataType dataType,
			EvaluatorType evaluatorType)
		{
			// None, Custom, Traffic and unlisted types get an empty dictionary with no Version
			// entry, unlike the other cases; both script types share one default.
			switch (evaluatorType)
			{
				case EvaluatorType.None:
					return new Dictionary<string, object>();

				case EvaluatorType.Custom:
					return new Dictionary<string, object>();

				case EvaluatorType.Constant:
					return ConstantNetworkEvaluator.CreateDefaultData(dataType);

				case EvaluatorType.Function:
					return FunctionNetworkEvaluator.CreateDefaultData(dataType);

				case EvaluatorType.FieldScript:
					return ScriptNetworkEvaluatorBase.CreateDefaultData(dataType);

				case EvaluatorType.ElementScript:
					return ScriptNetworkEvaluatorBase.CreateDefaultData(dataType);

				case EvaluatorType.TurnCategoryPenalty:
					return TurnCategoryPenaltyNetworkEvaluator.CreateDefaultData(dataType);

				case EvaluatorType.Traffic:
					return new Dictionary<string, object>();

				default:
					return new Dictionary<string, object>();
			}
		}

		/// <summary>
		/// Version is stored boxed as a short, so GetNumericDataValue&lt;short&gt; finds it but a
		/// request for int returns the default.
		/// </summary>
		internal static Dictionary<string, object> CreateCommonData(short version)
		{
			// in many cases the version is only attribute
			return new Dictionary<string, object> {{"Version", version}};
		}

		public virtual void ResetData(esriNetworkAttributeDataType dataType)
		{
			// This replaces the dictionary rather than clearing it, so a dictionary shared through
			// InitializeFromData is left untouched and the link to it is dropped.
			EvaluatorDataDictionary = CreateCommonData(CurrentVersion);
		}

		internal void SetDataValue(string key, object value, bool ignoreNoData = true)
		{
			// With ignoreNoData false, a whitespace key is stored, and a null key reaches the
			// indexer, which throws ArgumentNullException.
			if (ignoreNoData && string.IsNullOrWhiteSpace(key))
				return;

			Dictionary<string, object> dataDictionary = EvaluatorDataDictionary;
			if (dataDictionary != null)
				dataDictionary[key] = value;
		}

		internal object GetDataValue(string key)
		{
			if (string.IsNullOrWhiteSpace(key))
				return null;

			if (EvaluatorDataDictionary == null)
				return null;

			if (EvaluatorDataDictionary.TryGetValue(key, out object objVal))
				return objVal;

			return null;
		}

		internal N GetNumericDataValue<N>(string key, N defaultValue)
		{
			object objVal = GetDataValue(key);
			var retVal = defaultValue;
			try
			{
				// The pattern needs the boxed value to be exactly N, so a stored int 5 read as
				// double returns defaultValue rather than 5.0.
				if (objVal is N castVal)
					retVal = castVal;
			}
			catch (Exception ex)
			{
				retVal = defaultValue;
				ExceptionLogger.Log(ex);
			}

			return retVal;
		}

		internal string GetStringDataValue(string key)
		{
			object objVal = GetDataValue(key);
			var retVal = string.Empty;
			// A missing key gives an empty string, and a non-string uses ToString, so a stored
			// short 1 reads as "1".
			if (objVal is string)
				retVal = objVal as string;
			else if (objVal != null)
				retVal = objVal.ToString();
			return retVal;
		}

		public virtual void InitializeFromData(Dictionary<string, object> data)
		{
			// The caller's dictionary is kept by reference, so later SetDataValue calls also
			// change the caller's dictionary.
			if (ReferenceEquals(data, EvaluatorDataDictionary))
				return;

			EvaluatorDataDictionary = data;
		}

		internal static NetworkEvaluatorBase Create(EvaluatorType evaluatorTypeEnumValue,
			Dictionary<string, object> data)
		{
			NetworkEvaluatorBase retEvaluatorModel;
			switch (evaluatorTypeEnumValue)
			{
				case EvaluatorType.None:
					retEvaluatorModel = new NoneNetworkEvaluator();
					break;

				case EvaluatorType.Custom:
					retEvaluatorModel = new CustomNetworkEvaluator();
					break;

				case EvaluatorType.Constant:
					retEvaluatorModel = new ConstantNetworkEvaluator();
					break;

				case EvaluatorType.Function:
					retEvaluatorModel = new FunctionNetworkEvaluator();
					break;

				case EvaluatorType.FieldScript:
					retEvaluatorModel = new FieldScriptNetworkEvaluator();
					break;

				case EvaluatorType.ElementScript:
					retEvaluatorModel = new ElementScriptNetworkEvaluator();
					break;

				case EvaluatorType.TurnCategoryPenalty:
					retEvaluatorModel = new TurnCategoryPenaltyNetworkEvaluator();
					break;

				case EvaluatorType.Traffic:
					retEvaluatorModel = new TrafficNetworkEvaluator();
					break;

				default:
					retEvaluatorModel = null;
					break;
			}

			// Values outside the listed cases return null without initialization.
			retEvaluatorModel?.InitializeFromData(data);

			return retEvaluatorModel;
		}
	}

	// None Evaluator Implementation

	public class NoneNetworkEvaluator : NetworkEvaluatorBase
	{
		internal NoneNetworkEvaluator() : base(EvaluatorType.None)
		{
		}

		protected override short CurrentVersion => 1;

		public override void ApplyToData(Dictionary<string, object> data)
		{
		}
	}

	// Custom Evaluator Implementation

	public class CustomNetworkEvaluator : NetworkEvaluatorBase
	{
		internal CustomNetworkEvaluator() : base(EvaluatorType.Custom)
		{
		}

		internal static short DefaultVersion => 1;

		protected override short CurrentVersion => DefaultVersion;


		public override void ApplyToData(Dictionary<string, object> data)
		{
		}
	}

	// Constant Evaluator Implementation
public class ConstantNetworkEvaluator : NetworkEvaluatorBase
{
	internal ConstantNetworkEvaluator() : base(EvaluatorType.Constant)
	{
	}

	internal static short DefaultVersion => 1;

	protected override short CurrentVersion => DefaultVersion;

	internal static Dictionary<string, object> CreateDefaultData(esriNetworkAttributeDataType dataType)
		{
			// For esriNADTDouble, for example, the result is Version = (short)1 and ConstantValue
			// = 0.0; unlisted data types get an int 0.
			Dictionary<string, object> retVal = CreateCommonData(DefaultVersion);

			object constantValue;
			switch (dataType)
			{
				case esriNetworkAttributeDataType.esriNADTInteger:
					constantValue = 0;
					break;
				case esriNetworkAttributeDataType.esriNADTFloat:
					constantValue = 0.0f;
					break;
				case esriNetworkAttributeDataType.esriNADTDouble:
					constantValue = 0.0;
					break;
				case esriNetworkAttributeDataType.esriNADTBoolean:
					constantValue = false;
					break;
				default:
					constantValue = 0;
					break;
			}
			retVal["ConstantValue"] = constantValue;
			return retVal;
		}

		public override bool IsEquivalent(esriNetworkAttributeDataType dataType, NetworkEvaluatorBase other)
		{
			if (!base.IsEquivalent(dataType, other))
				return false;

			if (ReferenceEquals(this, other))
				return true;

			if (!(other is ConstantNetworkEvaluator otherNetworkEvaluatorModel))
				return false;

			object objVal1 = ConstantValue;
			object objVal2 = otherNetworkEvaluatorModel.ConstantValue;
			// Two missing values count as equal; one missing value counts as different.
			if (objVal1 == null && objVal2 == null)
				return true;
			if (objVal1 == null || objVal2 == null)
				return false;

			try
			{
				// Each cast unboxes, so the stored value must already have the exact type named by
				// dataType. An int 0 compared under esriNADTDouble throws InvalidCastException,
				// which is logged and gives false.
				switch (dataType)
				{
					case esriNetworkAttributeDataType.esriNADTInteger:
						return (int) objVal1 == (int) objVal2;
					case esriNetworkAttributeDataType.esriNADTFloat:
						return (float) objVal1 == (float) objVal2;
					case esriNetworkAttributeDataType.esriNADTDouble:
						return (double) objVal1 == (double) objVal2;
					case esriNetworkAttributeDataType.esriNADTBoolean:
						return (bool) objVal1 == (bool) objVal2;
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

		public override void NormalizeData(esriNetworkAttributeDataType dataType)
		{
			// convert value
			object newValue = ConverterHelper.ForceConvertObjectValue(ConstantValue, dataType);
			ConstantValue = newValue;
		}

		public override void ResetData(esriNetworkAttributeDataType dataType)
		{
			// After the base reset the dictionary holds only Version. Copying it and appending
			// ConstantValue therefore cannot produce a duplicate key, which ToDictionary would
			// reject.
			base.ResetData(dataType);

			// append new values to existing data
			var propList = new List<PropertySetProperty>();
			if (EvaluatorDataPropertySet.PropertyArray != null
			    && EvaluatorDataPropertySet.PropertyArray.Any())
			{
				propList.AddRange(EvaluatorDataPropertySet.PropertyArray);
			}

			object constantValue;
			switch (dataType)
			{
				case esriNetworkAttributeDataType.esriNADTInteger:
					constantValue = 0;
					break;
				case esriNetworkAttributeDataType.esriNADTFloat:
					constantValue = 0.0f;
					break;
				case esriNetworkAttributeDataType.esriNADTDouble:
					constantValue = 0.0;
					break;
				case esriNetworkAttributeDataType.esriNADTBoolean:
					constantValue = false;
					break;
				default:
					constantValue = 0;
					break;
			}
			var constantValueArgArray = new PropertySetProperty[]
			{
				new PropertySetProperty { Key = "ConstantValue", Value = constantValue },
			};

			if (constantValueArgArray.Any())
			{
				propList.AddRange(constantValueArgArray);
				EvaluatorDataDictionary = propList.ToDictionary(ps => ps.Key, ps => (object)ps.Value);
			}
		}

		public override void ApplyToData(Dictionary<string, object> data)
		{
		}

		public object ConstantValue
		{
			get { return GetDataValue("ConstantValue"); }
			set { SetDataValue("ConstantValue", value); }
		}
	}

	// Function Evaluator Implementation

	public class FunctionNetworkEvaluator : NetworkEvaluatorBase
	{
		internal FunctionNetworkEvaluator() : base(EvaluatorType.Function)
		{
		}

		internal static short DefaultVersion => 1;

		protected override short CurrentVersion => DefaultVersion;

		internal static Dictionary<string, object> CreateDefaultData(esriNetworkAttributeDataType dataType)
		{
			Dictionary<string, object> retVal = CreateCommonData(DefaultVersion);
			return retVal;
		}

		public override bool IsEquivalent(esriNetworkAttributeDataType dataType, NetworkEvaluatorBase other)
		{
			if (!base.IsEquivalent(dataType, other))
				return false;
			if (ReferenceEquals(this, other))
				return true;
			if (!(other is FunctionNetworkEvaluator otherNetworkEvaluatorModel))
				return false;
			// Operator
			string operator1 = Operator;
			string operator2 = otherNetworkEvaluatorModel.Operator;
			bool operatorMatch = false;
			// Two blank operators match, and one blank with one non-blank stay unmatched;
			// otherwise the comparison is ordinal and case-sensitive.
			if (string.IsNullOrWhiteSpace(operator1) && string.IsNullOrWhiteSpace(operator2))
				operatorMatch = true;
			else if (string.IsNullOrWhiteSpace(operator1) == string.IsNullOrWhiteSpace(operator2))
				operatorMatch = string.CompareOrdinal(operator1, operator2) == 0;
			if (!operatorMatch)
				return false;
			// arg1
			if (!CompareArgumentNs(Arg1AttributeNameOrConstantValue, otherNetworkEvaluatorModel.Arg1AttributeNameOrConstantValue))
				return false;
			// arg2
			if (!CompareArgumentNs(Arg2ParameterNameOrConstantValue, otherNetworkEvaluatorModel.Arg2ParameterNameOrConstantValue))
				return false;
			return true;
		}

		/// <summary>
		/// If either argument is a string, both are compared as text, so "5" matches an int 5. Null
		/// formats as an empty string, so null also matches "" or whitespace.
		/// </summary>
		private static bool CompareArgumentNs(object argA, object argB)
		{
			// NOTE: can compare string with object value here...
			try
			{
				bool argANull = argA == null;
				bool argBNull = argB == null;
				var              argAStr  = argA as string ?? $"{argA}";
				var              argBStr  = argB as string ?? $"{argB}";
				bool             argAIsStr = argA is string;
				bool             argBIsStr = argB is string;
				bool isMatch        = false;
				if (argANull && argBNull) // both null, yes match
					isMatch = true;
				if (argAIsStr || argBIsStr) // comparing string, do special case
				{
					if (string.IsNullOrWhiteSpace(argAStr) && string.IsNullOrWhiteSpace(argBStr)) // both are empty
						isMatch = true;
					else if (string.IsNullOrWhiteSpace(argAStr) == string.IsNullOrWhiteSpace(argBStr)) // both are not empty
						isMatch = string.CompareOrdinal(argAStr, argBStr) == 0;
				}
				else if (argANull == argBNull) // both null or both not null
				{
					// With no strings involved, dynamic == applies runtime operators: int 5 equals
					// double 5.0, and two nulls give true. Incompatible types such as int and bool
					// throw a binder exception, which is caught below and returns false.
					isMatch = (dynamic)argA == (dynamic)argB;
				}
				return isMatch;
			}
			catch (Exception)
			{
				return false;
			}
		}

		public override void ResetData(esriNetworkAttributeDataType dataType)
		{
			// As in the Constant override, only Version is present at this point, so appending the
			// three function keys adds no duplicates.
			base.ResetData(dataType);

			// append new values to existing data
			var propList = new List<PropertySetProperty>();
			if (EvaluatorDataPropertySet.PropertyArray != null
			    && EvaluatorDataPropertySet.PropertyArray.Any())
			{
				propList.AddRange(EvaluatorDataPropertySet.PropertyArray);
			}

			// Both arguments start null, and the operator defaults to "<" for Boolean attributes
			// and "*" for every other data type.
			var functionArgArray = new PropertySetProperty[]
			{
				new PropertySetProperty { Key = "Arg1AttributeNameOrConstantValue", Value = null },
				new PropertySetProperty { Key = "Arg2ParameterNameOrConstantValue", Value = null },
				new PropertySetProperty
				{
					Key = "Operator",
					Value = dataType == esriNetworkAttributeDataType.esriNADTBoolean ? "<" : "*"
				},
			};

			if (functionArgArray.Any())
			{
				propList.AddRange(functionArgArray);
				EvaluatorDataDictionary = propList.ToDictionary(ps => ps.Key, ps => (object)ps.Value);
			}
		}

		public override void ApplyToData(Dictionary<string, object> data)
		{
		}

		/// <summary>
		/// These accessors read and write the shared dictionary, so writes are dropped while it is
		/// null.
		/// </summary>
		public object Arg1AttributeNameOrConstantValue
		{
			get { return GetDataValue("Arg1AttributeNameOrConstantValue"); }
			set { SetDataValue("Arg1AttributeNameOrConstantValue", value); }
		}

		public string Operator
		{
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
