using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using ArcGIS.Desktop.Internal.Mapping.Controls.TextExpressionBuilder;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;

using System.Xml.Linq;

namespace Geoprocessing.Controls
{
	[ValueControlBase.gpControl("component/gpFieldCalculator.xaml")]
	internal class gpFieldCalculator : ValueControlBase
	{
		private TextExpressionViewModel _textExpressionVM;

		private string _updatedValue;
		private string _updatedCodeBlockValue;

		public TextExpressionViewModel ExpressionVM => _textExpressionVM;

		public bool IsReady => (_textExpressionVM != null);

		private ValueControlBase CodeBlock { get; set; }

		#region ValueControlBase overrides
		/// <summary>
		/// Called by the system to bind this UI element to the tool parameters.
		/// </summary>
		/// <param name="manager">An interface object with a standard set of function for interacting
		/// with the tool parameter object</param>
		public override void bind(IValueEdit manager)
		{
			base.bind(manager);

			// The view model is built only on the first bind, so a later bind keeps its
			// subscriptions and state.
			if (_textExpressionVM == null)
			{
				// figure out what type of expressions we're dealing with
				var exprType = ExpressionType.TEXT_EXPRESSION;

				// This part is here purely to identify if this the calc Field
				// in either AttributeRuleExpression, GeoAnalyticsRuleExpression or ModelBuilderExpression
				if (manager is IValueEditProperty editProperty)
				{
					if (editProperty.hasToolAttribute("AttributeRuleExpression"))
					{
						exprType = ExpressionType.ATTRIBUTE_RULE_EXPRESSION;
					}
					else if (editProperty.hasToolAttribute("GeoAnalyticsRuleExpression"))
					{
						exprType = ExpressionType.GEOANALYTICS_RULE_EXPRESSION;
					}
					else if (editProperty.hasToolAttribute("ModelBuilderExpression"))
					{
						exprType = ExpressionType.MODELBUILDER;
					}
				}

				// The tool attributes are checked in order, so when several are present the first
				// match decides the expression type.
				if (exprType == ExpressionType.MODELBUILDER)
				{
					_textExpressionVM = new ModelBuilderExpressionViewModel(String.Empty, String.Empty)
					{
						LabelExpressionEngine = LabelExpressionEngine.Python,
						UseCodeBlock = true
					};
					_textExpressionVM.PropertyChanged += expressionChanged;
					_textExpressionVM.IsGeoprocessingPane = true;
				}
				else if (exprType == ExpressionType.ATTRIBUTE_RULE_EXPRESSION)
				{
					_textExpressionVM = new AttributeRuleExpressionViewModel();
					_textExpressionVM.PropertyChanged += expressionChanged;
					_textExpressionVM.IsGeoprocessingPane = true;
				}
				else
				{
					_textExpressionVM = new TextExpressionViewModel("CalcField")
					{
						LabelExpressionEngine = LabelExpressionEngine.Python,
						UseCodeBlock = false
					};
					// Used to retrieve updated Expression from TextExpressionView
					_textExpressionVM.PropertyChanged += expressionChanged;
					_textExpressionVM.IsGeoprocessingPane = true;
					_textExpressionVM.ExpressionType = exprType;

					if (exprType == ExpressionType.TEXT_EXPRESSION)
					{
						// A single space is the placeholder for "no target field" in a plain field
						// calculation.
						_textExpressionVM.FieldToCalc = " ";
					}
				}
			}
		}

		private void SetAttributeRuleType(string dependencyValue)
		{
			if (_textExpressionVM is not AttributeRuleExpressionViewModel viewModel)
				return;

			var ruleType = AttributeRuleType.Calculation;
			// A missing or unknown subtype value gives a Calculation rule.
			switch (dependencyValue)
			{
				case "CONSTRAINT":
					ruleType = AttributeRuleType.Constraint;
					break;
				case "VALIDATION":
					ruleType = AttributeRuleType.Validation;
					break;
				default:
					ruleType = AttributeRuleType.Calculation;
					break;
			}
			viewModel.RuleType = ruleType;
		}

		private void InitializeModelBuilder(XElement[] dependency)
		{
			if (dependency.Length > 0)
			{
				// Set the LabelExpressionEngine
				var tools = _host.GetDependency(this);
				var engine = LabelExpressionEngine.Python;
				bool useCodeBlock = true;
				// The engine is read from the first dependent tool only when more than one
				// dependency item is present; otherwise Python with a code block stays in effect.
				if (dependency.Length > 1)
				{
					if (tools[0] is gpString gpStr)
					{
						// Arcade has no code block, so the code block parameter is neither looked
						// up nor wired up for it.
						if (gpStr.getValueRaw() == "ARCADE")
						{
							engine = LabelExpressionEngine.Arcade;
							useCodeBlock = false;
						}
						else if (CodeBlock == null)
						{
							if (tools.Length > 1)
							{
								if (tools[1] is gpCodeBlockEdit)
									CodeBlock = tools[1] as ValueControlBase;
							}
							if (CodeBlock != null)
							{
								useCodeBlock = true;
								CodeBlock.PropertyChanged += codeBlockChanged;
							}
						}
					}
				}
				_textExpressionVM.LabelExpressionEngine = engine;
				_textExpressionVM.UseCodeBlock = useCodeBlock;
			}

			var vars = new List<ModelBuilderExpressionViewModel.MBVariable>();
			var valueVariablesXml = _valueXml.Element("choice");
			if (valueVariablesXml != null)
			{
				// Iterate through the variables
				foreach (var element in valueVariablesXml.Elements("var"))
				{
					// Get the data type of this variable
					var type = element.Attribute("datatype")?.Value;
					// Get the name of the variable
					string name = element.Value;
					// A variable is offered only when it has both a name and a datatype.
					if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(type))
					{
						vars.Add(new ModelBuilderExpressionViewModel.MBVariable { Name = name, Type = type });
					}
				}
			}
			(_textExpressionVM as ModelBuilderExpressionViewModel).ModelBuilderVariables = vars;
		}

		/// <summary>
		/// The dependency items are read in a fixed order: item 0 is the layer or table, item 1 the
		/// field to calculate or the rule subtype, and item 3 the preferred expression type.
		/// </summary>
		public override async void setValueRaw(string val)
		{
			// Get the source layer
			var dependency = _valueXml.Element("source")?.Elements("item")?.Select(it => it)?.ToArray();
			if (dependency?.Length > 0)
			{
				// ModelBuilder setup reads its engine and code block from the dependent tools and
				// returns before the field and expression type defaults below are applied.
				if (_textExpressionVM.ExpressionType == ExpressionType.MODELBUILDER)
				{
					InitializeModelBuilder(dependency);
				}
				else
				{
					string fieldToCalc = " ";
					if (_textExpressionVM.ExpressionType == ExpressionType.ATTRIBUTE_RULE_EXPRESSION)
					{
						var hasErrorMessageSubtype =
							dependency.Length > 1
								? dependency[1].Value
								: string.Empty;
						SetAttributeRuleType(hasErrorMessageSubtype);
					}
					else
					{
						fieldToCalc = dependency.Length > 1 ? dependency[1].Value : string.Empty;
						if (string.IsNullOrEmpty(fieldToCalc))
							fieldToCalc = " ";
					}

					// Try finding the CodeBlock parameter from within the available dependents.
					if (CodeBlock == null && dependency.Length > 2)
					{
						var tools = _host.GetDependency(this);
						if (tools.Length > 2)
							if (tools[2] is gpCodeBlockEdit)
								CodeBlock = tools[2] as ValueControlBase;
						if (CodeBlock != null)
						{
							_textExpressionVM.UseCodeBlock = true;
							CodeBlock.PropertyChanged += codeBlockChanged;
						}
					}

					if (_textExpressionVM.FieldToCalc != fieldToCalc && !string.IsNullOrWhiteSpace(fieldToCalc))
					{
						_textExpressionVM.FieldToCalc = fieldToCalc;
					}


					//Setting Preferred Expression Type defaults
					var preferredType = "";
					if (dependency.Length > 3)
					{
						// Try Get from Element 4
						preferredType = dependency[3]?.Value;
					}
					// An empty or unrecognised preferred type falls through to Arcade with no code
					// block.
					switch (preferredType)
					{
						case "PYTHON3":
							_textExpressionVM.UseCodeBlock = true;
							_textExpressionVM.LabelExpressionEngine = LabelExpressionEngine.Python;
							break;
						case "SQL":
							_textExpressionVM.LabelExpressionEngine = LabelExpressionEngineExt.SQL;
							_textExpressionVM.UseCodeBlock = false;
							break;
						case "VB":
							_textExpressionVM.LabelExpressionEngine = LabelExpressionEngine.VBScript;
							_textExpressionVM.UseCodeBlock = true;
							break;
						default:
							_textExpressionVM.LabelExpressionEngine = LabelExpressionEngine.Arcade;
							_textExpressionVM.UseCodeBlock = false;
							break;
					}
				}


				MapMember mapMember = null;
				// An item marked with an "empty" attribute keeps mapMember null, so the view model
				// is cleared of any earlier layer.
				if (dependency[0].Attribute("empty") == null)
				{
					var layerIDAttr = dependency[0].Attribute("layer_id");
					var layerID = layerIDAttr == null ? -1 : Convert.ToInt32(layerIDAttr.Value);
					// A missing layer_id gives -1; only positive ids are looked up, first as a
					// layer and then as a standalone table.
					if (layerID > 0)
					{
						mapMember = ControlUtilities.MappingInternal.GetLayer(layerID);

						if (mapMember == null)
							mapMember = ControlUtilities.MappingInternal.GetStandaloneTable(layerID);
					}

					if (mapMember == null)
					{
						_textExpressionVM.DataConnection = await ControlUtilities.CreateDataConnection(dependency[0].Value);
					}

					// When neither a map member nor a data connection can be resolved, the field
					// list is taken from the Fields XML carried by the dependency.
					if (_textExpressionVM.DataConnection == null && dependency[0].Element("Fields") != null)
					{
						string fields = dependency[0].Element("Fields").ToString();
						_textExpressionVM.Fields = await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() => XmlUtil.DeserializeXMLEx<ArcGIS.Core.Internal.CIM.Fields>(fields, false));
					}
				}
				// MapMember is assigned only when it changes, so an unchanged source does not
				// raise a change notification.
				if (_textExpressionVM.MapMember != mapMember)
					_textExpressionVM.MapMember = mapMember;
			}



			// Update TextExpressionViewModel
			base.setValueRaw(val);
			_updatedValue = val;
			// Only Set if the value is different to prevent update call being issued for views updates.
			if (_textExpressionVM.Expression.Replace("\r\n", "\n") != val)
			{
				// ExpressionChanged is cleared before assigning, so the PropertyChanged raised by
				// this assignment is not read back in expressionChanged as a user edit.
				_textExpressionVM.ExpressionChanged = false;
				_textExpressionVM.Expression = val;
			}

			#region Notify UI of IsReady changes
			notify<bool>(() => IsReady);
			#endregion
		}


		/// <summary>
		/// Registered Focus/Unfocus callback.
		/// Used to update changes made in the Atrribute Rule Editor
		/// </summary>
		public void OnFocusUI(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			bool focused = (bool)e.NewValue;
			if (!focused) /// Is now unfocused
			{
				// Pending edits are pushed to Value and to the code block parameter only when
				// focus is lost, which avoids writing the parameter on every keystroke.
				if (_updatedValue != Value)
				{
					Value = _updatedValue;
				}

				if (this.CodeBlock != null && _updatedCodeBlockValue != CodeBlock.Value)
					CodeBlock.Value = _updatedCodeBlockValue;
			}
		}

		/// <summary>
		/// Polled method used when we do a Get. Makes sure the value has been updated before it is forwarded to the value
		/// </summary>
		/// <returns>The expression of the contorl.</returns>
		public override string getValueRaw()
		{
			// A Get can happen while the editor still has focus, so pending edits are committed
			// here before the base value is read.
			if (_updatedValue != Value)
				Value = _updatedValue;

			if (this.CodeBlock != null && _updatedCodeBlockValue != CodeBlock.Value)
				CodeBlock.Value = _updatedCodeBlockValue;

			return base.getValueRaw();
		}
		#endregion

		#region Expression Changed callbacks
		/// <summary>
		/// Callback for Textview Updates. Need to assign it to updatedValue, not straight to Value.
		/// There is no call when the field loses focus, so without this the updated value never gets set
		/// if another item has the focus when parameter will long status.
		/// </summary>
		private void expressionChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Only edits flagged through ExpressionChanged are copied into the pending values;
			// setValueRaw and codeBlockChanged clear the flag before they assign, so their own
			// updates are not echoed back.
			if (_textExpressionVM.ExpressionChanged)
			{
				// GPFieldCalculator will loop through and update multiple times due to being bound to TextExpressionView text changes
				// This will keep returning the same.
				if (_textExpressionVM.Expression.Replace("\r\n", "\n") != _updatedValue)
					_updatedValue = _textExpressionVM.Expression.Replace("\r\n", "\n");

				// The code block is normalised to LF like the expression, so it compares equal to
				// CodeBlock.Value after a round trip and is not written again on every change.
				if (_textExpressionVM.CodeBlock.Replace("\r\n", "\n") != _updatedCodeBlockValue)
					_updatedCodeBlockValue = _textExpressionVM.CodeBlock.Replace("\r\n", "\n");

				//Turns the ExpressionChanged Flag off until next change
				_textExpressionVM.ExpressionChanged = false;
			}
		}
		/// <summary>
		/// Callback for Codeblock Updates. Updates only if different to expression so the value isn't set constantly.
		/// Updates to any changes that aren't from this callback are also handled by this.
		/// </summary>
		private void codeBlockChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "Value")
			{
				_updatedCodeBlockValue = CodeBlock.Value;
				// Update the view to the new codeblock if it doesn't match the view
				if (_textExpressionVM.CodeBlock.Replace("\r\n", "\n") != CodeBlock.Value)
				{
					//  Get the Code block and Set the Expression to the view
					_textExpressionVM.ExpressionChanged = false;
					_textExpressionVM.CodeBlock = CodeBlock.Value;
				}
			}
		}
		#endregion
	}
}
