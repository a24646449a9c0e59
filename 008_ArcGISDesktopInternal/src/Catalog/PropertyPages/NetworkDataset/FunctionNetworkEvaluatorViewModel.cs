/*
 * Edits a function evaluator that combines a first argument (an attribute name or a numeric
 * constant), an operator and a second argument (a parameter name or a numeric constant) into a
 * binary expression. The view holds all three as strings. Each setter converts its text with
 * ArgNStringToObject into an int, a double or a string, writes it into the wrapped
 * FunctionNetworkEvaluator and marks the page modified. The constructor goes the other way with
 * ArgNObjectToString. Rename substitution, display text, validation and the candidate lists all
 * read these string properties together with the parent assignment's attribute.
 */
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Runtime.InteropServices;

using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	public class FunctionNetworkEvaluatorViewModel
		: NetworkEvaluatorViewModelBase
	{
		#region fields
		private string _arg1AttributeNameOrConstantValue;
		private string _operator;
		private string _arg2ParameterNameOrConstantValue;
		#endregion fields 

		#region construction
		internal FunctionNetworkEvaluatorViewModel(FunctionNetworkEvaluator evaluatorModel, EvaluatorAssignmentViewModel parent)
			: base(evaluatorModel, parent, false, null)
		{
			// Assigning through the property setters, not the fields, also writes each converted
			// value back into the model.
			Arg1AttributeNameOrConstantValue = ArgNObjectToString(evaluatorModel.Arg1AttributeNameOrConstantValue);
			Operator = evaluatorModel.Operator;
			Arg2ParameterNameOrConstantValue = ArgNObjectToString(evaluatorModel.Arg2ParameterNameOrConstantValue);

			// From base:
			HasEvaluatorDialog = true;
			IsInitialized = true;
		}
		#endregion construction

		#region private propeties
		private FunctionNetworkEvaluator FunctionEvaluatorModel
		{
			get
			{
				return this.Model as FunctionNetworkEvaluator;
			}
		}
		#endregion private propeties

		#region public overrides
		public override string LocalizedTypeName
		{
			get
			{
				return TravelAttributesPropertyPageViewRes.FunctionNetworkEvaluatorTypeName;
			}
		}

		public override void SubstituteDependsOnAttributeName(string fromName, string toName)
		{
			// Only the first argument can name an attribute.
			if (string.IsNullOrWhiteSpace(fromName) || string.IsNullOrWhiteSpace(toName))
				return;

			if (fromName == toName)
				return;

			// A numeric constant parses to an int or a double, so "as string" gives null and
			// nothing is renamed. For example, Arg1 "Minutes" renamed Minutes→DriveMinutes becomes
			// "DriveMinutes", while Arg1 "2.5" stays as it is.
			string nameToSubst = this.ArgNStringToObject(this.Arg1AttributeNameOrConstantValue) as string;

			if (string.IsNullOrWhiteSpace(nameToSubst) || nameToSubst != fromName)
				return;

			this.Arg1AttributeNameOrConstantValue = toName;
		}

		/// <summary>
		/// Unlike attribute renaming, equal names are not filtered out here; the value then stays
		/// the same, so SetProperty reports no change.
		/// </summary>
		public override void SubstituteDependsOnGeneralParameterName(string fromName, string toName)
		{
			if (string.IsNullOrWhiteSpace(fromName) || string.IsNullOrWhiteSpace(toName))
				return;

			// The same parse-then-cast test as for attributes, applied to the second argument:
			// only a non-numeric name equal to fromName is replaced.
			string nameToSubst = this.ArgNStringToObject(this.Arg2ParameterNameOrConstantValue) as string;

			if (string.IsNullOrWhiteSpace(nameToSubst) || nameToSubst != fromName)
				return;

			this.Arg2ParameterNameOrConstantValue = toName;
		}

		public override void UpdateDisplayValue()
		{
			string arg1 = Arg1AttributeNameOrConstantValue;
			string op = Operator;
			string arg2 = Arg2ParameterNameOrConstantValue;
			bool hasAnyValue = false;

			// Each missing part shows as "?", but when all three are missing the whole display is
			// a single "?". For example, Arg1 "Minutes", no operator and Arg2 "2" display as
			// "Minutes ? 2".
			if (!HasArgumentNValue(arg1))
				arg1 = "?";
			else
				hasAnyValue = true;

			if (string.IsNullOrEmpty(op))
				op = "?";
			else
				hasAnyValue = true;

			if (!HasArgumentNValue(arg2))
				arg2 = "?";
			else
				hasAnyValue = true;

			this.DisplayValue = hasAnyValue ? string.Format("{0} {1} {2}", arg1, op, arg2) : "?";
			this.DisplayDescription = this.DisplayValue;
		}

		public override string GetErrorMessage()
		{
			string errorString = string.Empty;
			bool missingOp;

			// Any one missing part yields the same single message; an empty string means there is
			// no error.
			bool missingArg1 = !HasArgumentNValue(Arg1AttributeNameOrConstantValue);
			missingOp = string.IsNullOrEmpty(Operator);
			bool missingArg2 = !HasArgumentNValue(Arg2ParameterNameOrConstantValue);

			if (missingArg1 || missingOp || missingArg2)
				errorString = TravelAttributesPropertyPageViewRes.Evaluator_Function_Error_MissingRequiredArguments;

			return errorString;
		}

		public override string GetWarningMessage()
		{
			string warningString = string.Empty;

			// Only warn about argument values are actually argument type constants in the model:
			Type arg1Type = this.FunctionEvaluatorModel?.Arg1AttributeNameOrConstantValue.GetType();
			bool arg1IsConstant = (arg1Type?.IsValueType ?? false) && !arg1Type.IsEnum;

			Type arg2Type = this.FunctionEvaluatorModel?.Arg2ParameterNameOrConstantValue.GetType();
			bool arg2IsConstant = (arg2Type?.IsValueType ?? false) && !arg2Type.IsEnum;

			// Constant expressions are useless and probably a mistake
			if (arg1IsConstant && arg2IsConstant)
				warningString = TravelAttributesPropertyPageViewRes.Evaluator_Function_Warning_ConstantExpression;

			return warningString;
		}
		#endregion public overrides

		#region model props
		public string Arg1AttributeNameOrConstantValue
		{
			get
			{
				return _arg1AttributeNameOrConstantValue;
			}
			set
			{
				// The model and the modified state change only when the value actually differs;
				// the model receives the parsed object, not the raw text.
				if (SetProperty(ref _arg1AttributeNameOrConstantValue, value, () => Arg1AttributeNameOrConstantValue))
				{
					this.FunctionEvaluatorModel.Arg1AttributeNameOrConstantValue = ArgNStringToObject(value);
					SetModified();
				}
			}
		}

		public string Operator
		{
			get
			{
				return _operator;
			}
			set
			{
				if (SetProperty(ref _operator, value, () => Operator))
				{
					this.FunctionEvaluatorModel.Operator = value;
					SetModified();
				}
			}
		}

		public string Arg2ParameterNameOrConstantValue
		{
			get
			{
				return _arg2ParameterNameOrConstantValue;
			}
			set
			{
				if (SetProperty(ref _arg2ParameterNameOrConstantValue, value, () => Arg2ParameterNameOrConstantValue))
				{
					this.FunctionEvaluatorModel.Arg2ParameterNameOrConstantValue = ArgNStringToObject(value);
					SetModified();
				}
			}
		}
		#endregion model props

		#region other public props
		/// <summary>
		/// Each call returns a new array, so callers can't alter the shared lists.
		/// </summary>
		internal static string[] ScaleOperators
		{
			get
			{
				return new string[]
				{
					"*",
					"/"
				};
			}
		}

		internal static string[] RelationalOperators
		{
			get
			{
				return new string[]
				{
					"<",
					"<=",
					">",
					">=",
					"=="
				};
			}
		}

		public IEnumerable<string> OperatorCandidates
		{
			get
			{
				string[] result;

				// A Boolean attribute gets comparison operators, whose results are true or false;
				// every other data type, and a missing parent, gets the scale operators.
				if ((Parent != null) && (Parent.Attribute.DataType == esriNetworkAttributeDataType.esriNADT_Boolean))
					result = RelationalOperators;
				else
					result = ScaleOperators;

				return result;
			}
		}

		public IEnumerable<string> CandidateArg1AttributeNames
		{
			get
			{
				var schemaData = this.Parent?.Attribute?.SchemaProps;

				// With no schema data there are no candidates.
				if (schemaData == null)
					return new string[0];

				string assignmentAttributeName = this.Parent.Attribute.Name ?? string.Empty;
				esriNetworkAttributeUsageType assignmentUsageType = this.Parent.Attribute.UsageType;
				esriNetworkAttributeUsageType? filterUsageType;

				// Allow attributes with same usage and non-Boolean datatypes as candidates
				switch (assignmentUsageType)
				{
					case esriNetworkAttributeUsageType.esriNAUT_Descriptor:
						filterUsageType = esriNetworkAttributeUsageType.esriNAUT_Descriptor;
						break;
					case esriNetworkAttributeUsageType.esriNAUT_Cost:
					case esriNetworkAttributeUsageType.esriNAUT_Objective:
						filterUsageType = esriNetworkAttributeUsageType.esriNAUT_Cost;
						break;
					default:
						filterUsageType = null;
						break;
				}

				// Candidates exclude the attribute being assigned and the time-zone attribute,
				// compared case-insensitively, as well as every Boolean attribute.
				IEnumerable<string> result = (schemaData.NetworkAttributeModels ?? new NetworkAttribute[0]).Where((a) =>
					!string.IsNullOrWhiteSpace(a.Name) &&
					!a.Name.Equals(assignmentAttributeName, StringComparison.OrdinalIgnoreCase) &&
					!a.Name.Equals(schemaData.TimeZoneAttributeName, StringComparison.OrdinalIgnoreCase) &&
					(a.UsageType == filterUsageType) &&
					(a.DataType != esriNetworkAttributeDataType.esriNADT_Boolean)
					)
				.Select(
					(a) => a.Name
				);

				// ToArray evaluates the query now, so later schema changes don't alter the
				// returned list.
				return result.ToArray();
			}
		}

		public IEnumerable<string> CandidateArg2ParameterNames
		{
			get
			{
				// Only numeric input parameters qualify, because the second argument takes part in
				// arithmetic or comparison.
				IEnumerable<string> result = (this.Parent?.AttributeSubModel?.AttributeParameters ?? new NetworkAttributeParameter[0]).Where((p) =>
						// Parameter must be a scalar input and be of numeric type
						(p.ParameterUsageType == esriNetworkAttributeParameterUsageType.esriNAPUT_Input) &&
						ConverterHelper.IsVarEnumNumeric((VarEnum)p.VarType)
					// Result collection items
					).Select(
						(p) => p.Name
					);

				return result.ToArray();
			}
		}

		public override IEnumerable<string> DependsOnAttributeNames
		{
			get
			{
				List<string> result = new List<string>();
				// Yields zero or one name. A numeric constant parses to a number, so the cast
				// fails and nothing is listed.
				string name = ArgNStringToObject(this.Arg1AttributeNameOrConstantValue) as string;

				if (!string.IsNullOrWhiteSpace(name))
					result.Add(name);

				return result.ToArray();
			}
		}

		/// <summary>
		/// All names of General Parameters the evaluator depends on.
		/// </summary>
		public override IEnumerable<string> DependsOnGeneralParameterNames
		{
			get
			{
				List<string> result = new List<string>();
				string name = ArgNStringToObject(this.Arg2ParameterNameOrConstantValue) as string;

				if (!string.IsNullOrWhiteSpace(name))
					result.Add(name);

				return result.ToArray();
			}
		}
		#endregion other public props

		#region private methods
		/// <summary>
		/// Tries int before double, so "-1" stays an int. Text that parses as neither stays a
		/// string (a name). The parent's culture decides separators: with en-US, "1,5" fails
		/// NumberStyles.Float and stays a string, while with de-DE it parses as 1.5.
		/// </summary>
		private object ArgNStringToObject(string argStringValue)
		{
			CultureInfo formatProvider;
			int outIntValue;
			double outDoubleValue;
			object outValue;

			// Uses the same culture as ArgNObjectToString, so text and values convert back and
			// forth alike.
			formatProvider = this.Parent?.FormatProvider ?? CultureInfo.CurrentUICulture;

			// Argument ModelValues may by typed as "-1" and thus the
			//	CIMVariant corresponding to this argument expects the
			//  esriVariantType.esriVarINT34 for correct XML serialization .
			//	This required type int variable must be passed on to the  
			//  underlying CIM property.
			//
			// Argument ModelValues may by typed as "-1.0001" and thus the
			//	CIMVariant corresponding to this argument expects the
			//  esriVariantType.esriVarDOUBLE for correct XML serialization.
			//	This required type double variable must be passed on to the  
			//  underlying CIM property.
			//

			if (string.IsNullOrWhiteSpace(argStringValue))
			{
				// Blank input becomes an empty string, which HasArgumentNValue treats as missing.
				outValue = string.Empty;
			}
			else if (int.TryParse(argStringValue, NumberStyles.Integer, formatProvider, out outIntValue))
			{
				outValue = outIntValue;
			}
			else if (double.TryParse(argStringValue, NumberStyles.Float, formatProvider, out outDoubleValue))
			{
				outValue = outDoubleValue;
			}
			else
			{
				// String.Clone returns the same instance, so the text passes through unchanged.
				outValue = ((ICloneable)argStringValue).Clone();
			}

			return outValue;
		}

		/// <summary>
		/// Null and blank strings become empty text. Names are kept as they are.
		/// </summary>
		private string ArgNObjectToString(object argObjectValue)
		{
			string result = string.Empty;

			if (argObjectValue != null)
			{
				switch (argObjectValue)
				{
					case string memberstring:
						if (!string.IsNullOrWhiteSpace(memberstring))
							result = memberstring;
						break;

					default:
						{
							// The common numeric types are formatted with the parent's culture, so
							// parsing the text back gives the same value; for example 1.5 under
							// de-DE becomes "1,5". Any other type falls back to a plain
							// ToString().
							CultureInfo formatProvider = this.Parent?.FormatProvider ?? CultureInfo.CurrentUICulture;

							switch (argObjectValue)
							{
								case int memberInt32:
									result = memberInt32.ToString(formatProvider);
									break;

								case double memberDouble:
									result = memberDouble.ToString(formatProvider);
									break;

								case short memberInt16:
									result = memberInt16.ToString(formatProvider);
									break;

								case float memberSingle:
									result = memberSingle.ToString(formatProvider);
									break;

								default:
									result = argObjectValue.ToString();
									break;
							}
						}
						break;
				}
			}

			return result;
		}
		#endregion private methods

		#region static public methods
		/// <summary>
		/// Only null and blank strings count as missing; every non-string value, including 0,
		/// counts as present.
		/// </summary>
		internal static bool HasArgumentNValue(object argValue)
		{
			bool result;

			if (argValue == null)
				result = false;
			else
			{
				switch (argValue)
				{
					case string strMember:
						result = !string.IsNullOrWhiteSpace(strMember);
						break;

					default:
						result = true;
						break;
				}
			}

			return result;
		}
		#endregion static public methods
	}
}
