/*
 * Edits script evaluators that hold a value expression and an optional pre-logic code block. The
 * base class mirrors each edit into the wrapped ScriptNetworkEvaluatorBase and marks the page
 * modified. From the two texts it builds a short display value and a multi-line description. The
 * language defaults to ScriptNetworkEvaluatorBase.ImplicitLanguage when the model's language is
 * blank. The field-script subclass adds only its localized type name.
 */
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;
using System;
using System.Text;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	public abstract class ScriptNetworkEvaluatorViewModelBase
		: NetworkEvaluatorViewModelBase
	{
		#region fields
		private string _expression;
		private string _preLogic;
		#endregion fields 

		#region construction
		/// <summary>
		/// A null model or a blank language passes ImplicitLanguage to the base.
		/// </summary>
		protected ScriptNetworkEvaluatorViewModelBase(ScriptNetworkEvaluatorBase evaluatorModel, EvaluatorAssignmentViewModel parent)
			: base(evaluatorModel, parent, true, string.IsNullOrWhiteSpace(evaluatorModel?.Language) ? ScriptNetworkEvaluatorBase.ImplicitLanguage : evaluatorModel.Language)
		{
			Expression = evaluatorModel?.Expression;
			PreLogic = evaluatorModel?.PreLogic;

			// From base:
			this.IsInitialized = true;
		}
		#endregion construction

		#region private properties
		private ScriptNetworkEvaluatorBase ScriptEvaluatorBaseModel
		{
			get
			{
				return this.Model as ScriptNetworkEvaluatorBase;
			}
		}
		#endregion private properties

		#region public overrides
		public override void UpdateDisplayValue()
		{
			// For non-evaluator-specific UIs
			string displayValueText = string.IsNullOrEmpty(PreLogic) ? Expression : TravelAttributesPropertyPageViewRes.ScriptNetworkEvaluatorAdvancedExpression;
			this.DisplayValue = displayValueText;

			// For evaluator specific UIs
			StringBuilder descriptionBuilder = new StringBuilder();
			string headerValuePart = string.Empty;
			string headerPart = string.Empty;
			string strNormalizedLineText = Expression?.StripEmptyLines();

			if (strNormalizedLineText == null)
				strNormalizedLineText = string.Empty;

			// 1) Add description for the value assignment
			headerPart = TravelAttributesPropertyPageViewRes.ScriptNetworkEvaluatorValueExpressionHeaderPart;

			// An expression of two or more lines gets a header line followed by the body indented
			// by two. A single line uses the compact "header: value" format.
			if (strNormalizedLineText.CountLines() >= 2)
				headerValuePart = string.Format(TravelAttributesPropertyPageViewRes.MultiLineHeaderValuePairHeaderPartFormat1Arg, headerPart) + Environment.NewLine + strNormalizedLineText.IndentLines(2u);
			else
				headerValuePart = string.Format(TravelAttributesPropertyPageViewRes.SingleLineHeaderValuePairFormat2Arg, headerPart, strNormalizedLineText);

			descriptionBuilder.AppendLine(headerValuePart);

			// 2) Add description for pre-logic, if any
			string strPreLogic = PreLogic?.StripEmptyLines();
			// The code-block section appears only when pre-logic remains non-empty after its empty
			// lines are removed.
			if (!string.IsNullOrEmpty(strPreLogic))
			{
				headerPart = TravelAttributesPropertyPageViewRes.ScriptNetworkEvaluatorCodeBlockHeaderPart;

				if (strPreLogic.CountLines() >= 2)
					headerValuePart = string.Format(TravelAttributesPropertyPageViewRes.MultiLineHeaderValuePairHeaderPartFormat1Arg, headerPart) + Environment.NewLine + strPreLogic.IndentLines(2u);
				else
					headerValuePart = string.Format(TravelAttributesPropertyPageViewRes.SingleLineHeaderValuePairFormat2Arg, headerPart, strPreLogic);

				descriptionBuilder.AppendLine(headerValuePart);
			}

			this.DisplayDescription = descriptionBuilder.ToString().StripEmptyLines();
		}

		public override string GetErrorMessage()
		{
			string errorString = string.Empty;

			// Only the expression is required; pre-logic is optional. Because the check is
			// IsNullOrEmpty, a whitespace-only expression passes.
			if (string.IsNullOrEmpty(Expression))
				errorString = TravelAttributesPropertyPageViewRes.Evaluator_Script_Error_MissingExpressionArgument;

			return errorString;
		}
		#endregion public overrides

		#region public props
		public string Expression
		{
			get
			{
				return _expression;
			}
			set
			{
				// The model and the modified state change only on a real change of value.
				if (SetProperty(ref _expression, value, () => Expression))
				{
					this.ScriptEvaluatorBaseModel.Expression = value;
					SetModified();
				}
			}
		}

		public string PreLogic
		{
			get
			{
				return _preLogic;
			}
			set
			{
				if (SetProperty(ref _preLogic, value, () => PreLogic))
				{
					this.ScriptEvaluatorBaseModel.PreLogic = value;
					SetModified();
				}
			}
		}
		#endregion public props
	}

	public class FieldScriptNetworkEvaluatorViewModel
		: ScriptNetworkEvaluatorViewModelBase
	{
		#region construction
		/// <summary>
		/// The base constructor already set IsInitialized; setting it again here leaves it true.
		/// </summary>
		internal FieldScriptNetworkEvaluatorViewModel(FieldScriptNetworkEvaluator evaluatorModel, EvaluatorAssignmentViewModel parent)
			: base(evaluatorModel, parent)
		{
			// From base:
			this.IsInitialized = true;
		}
		#endregion construction

		#region public overrides
		public override string LocalizedTypeName
		{
			get
			{
				return TravelAttributesPropertyPageViewRes.FieldScriptNetworkEvaluatorTypeName;
			}
		}
		#endregion
	}
}
