/*
 * Builds the field-or-expression choice for one attribute of a feature layer's symbol: a field
 * picker lists fields of the types that suit the attribute, and the chosen field is turned into a
 * VBScript or Arcade expression. InitializeAsync must be awaited first; it reads the layer's data
 * connection, fixes the allowed field types and expression engines, and maps the stored expression
 * back to a field or to an extra picker entry. Picker changes reach SelectedField through the
 * PropertyChanged handler on FieldPickerProps, and each change rebuilds the expression.
 * EditExpression opens the expression builder and stores either an Arcade CIMExpressionInfo or a
 * VBScript string, never both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.Controls.TextExpressionBuilder;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Controls;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
	public class AttributeDrivenVM : ViewModelBase
	{
		private FeatureLayer _featureLayer;
		/// <summary>
		/// Both lists are refilled by InitializeAsync from the attribute type; they filter the
		/// picker, feed the expression builder, and decide whether a field detected in an
		/// expression is accepted.
		/// </summary>
		private List<LabelExpressionEngine> _supportExpressionEngines = new List<LabelExpressionEngine>();
		private List<esriFieldType> _supportedFieldTypes = new List<esriFieldType>();
		private AttributeType _attrType;

		private string _expression;
		private CIMExpressionInfo _expressionInfo;

		/// <summary>
		/// Starts with NONE; EXPRESSION or an expression title is appended when an expression maps
		/// to no field, and EditExpression removes those entries before adding the current one.
		/// </summary>
		private List<string> _additionalDisplayValues = new List<string> { SymbolizerAttributeDrivenViewModel.NONE };
		private FieldsPickerViewModel _vm;
		private string _selectedField;
		private RendererTarget _rendererTarget;
		/// <summary>
		/// True when the layer's data connection is a relational query table; it removes Raster
		/// from the image field types and is passed on when an Arcade field expression is built.
		/// </summary>
		private bool _layerHasJoins;
		private FieldsPickerProperties _fieldPickerProps;

		public AttributeDrivenVM(FeatureLayer featureLayer, AttributeType attrType, string expression,
			CIMExpressionInfo expressionInfo, RendererTarget target)
		{
			_featureLayer = featureLayer;
			_attrType = attrType;
			_expression = expression;
			_expressionInfo = expressionInfo;
			_rendererTarget = target;

			_vm = new FieldsPickerViewModel();

			// The command is enabled only while SupportsExpressions is true.
			EditExpressionCmd = new RelayCommand(async () => await EditExpression(), CanEditExpression, true, true);
		}

		internal async Task InitializeAsync()
		{
			// The data connection is read on the QueuedTask thread, and the await returns before
			// the switch uses _layerHasJoins.
			var conn = await QueuedTask.Run<CIMDataConnection>(() => { return _featureLayer.GetDataConnection(); });
			if (conn is CIMRelQueryTableDataConnection)
			{
				_layerHasJoins = true;
			}

			_supportedFieldTypes.Clear();
			_supportExpressionEngines.Clear();
			// For example, Size allows Double, Single, Integer and SmallInteger fields with both
			// Arcade and VBScript, while Enum allows only Integer and SmallInteger with Arcade
			// alone.
			switch (_attrType)
			{
				case AttributeType.Float:
				case AttributeType.Double:
				case AttributeType.Size:
					{
						_supportedFieldTypes.Add(esriFieldType.Double);
						_supportedFieldTypes.Add(esriFieldType.Single);
						_supportedFieldTypes.Add(esriFieldType.Integer);
						_supportedFieldTypes.Add(esriFieldType.SmallInteger);

						_supportExpressionEngines.Add(LabelExpressionEngine.Arcade);
						_supportExpressionEngines.Add(LabelExpressionEngine.VBScript);
					}
					break;
				case AttributeType.String:
				// Any attribute type without its own case, such as Template or Unknown, falls into
				// this branch and gets String fields and Arcade.
				default:
					{
						_supportedFieldTypes.Add(esriFieldType.String);

						_supportExpressionEngines.Add(LabelExpressionEngine.Arcade);
					}
					break;
				case AttributeType.Integer:
				case AttributeType.Boolean:
				case AttributeType.Enum:
					{
						_supportedFieldTypes.Add(esriFieldType.Integer);
						_supportedFieldTypes.Add(esriFieldType.SmallInteger);

						_supportExpressionEngines.Add(LabelExpressionEngine.Arcade);
						// Boolean and Enum share the Integer field types but are offered only the
						// Arcade engine.
						if (_attrType == AttributeType.Integer)
						{
							_supportExpressionEngines.Add(LabelExpressionEngine.VBScript);
						}
					}
					break;
				case AttributeType.Image:
					{
						_supportedFieldTypes.Add(esriFieldType.Blob);
						// Raster fields are offered only when the layer has no joins.
						if (!_layerHasJoins)
						{
							_supportedFieldTypes.Add(esriFieldType.Raster);
						}

						_supportExpressionEngines.Add(LabelExpressionEngine.Arcade);
						_supportExpressionEngines.Add(LabelExpressionEngine.VBScript);
					}
					break;
			}

			var args = new FieldsPickerProperties(_featureLayer)
			{
				TargetToQueryFields = _rendererTarget,
				AdditionalValues = _additionalDisplayValues,
				FieldTypesToDisplay = _supportedFieldTypes,
				UseFieldAliases = true
			};
			// A stored Arcade expression takes precedence over a VBScript one; with neither, the
			// picker shows none.
			if (!string.IsNullOrEmpty(_expressionInfo?.Expression))
			{
				var checkData = await SymbolizerUtils.GetFieldNameFromArcadeExpression(_featureLayer, _expressionInfo.Expression, _rendererTarget);

				// Setting the SelectedField property here runs SelectedFieldChanged, which
				// replaces the stored expression with one generated from that field name.
				if (null != checkData && !string.IsNullOrEmpty(checkData.Item1) && _supportedFieldTypes.Contains(checkData.Item2))
				{
					SelectedField = checkData.Item1;
				}
				else
				{
					//Is it invalid?
					var matchString = SymbolizerUtils.CheckForInvalidFieldNameInArcadeExpression(ExpressionInfo.Expression);
					// A nonempty match is used as the selection even though it names no supported
					// field.
					if (!string.IsNullOrEmpty(matchString))
						SelectedField = matchString;
					else
					{
						// The backing field is assigned directly so the custom Arcade expression
						// is kept; the title, or FormatCustom when it is empty, becomes an extra
						// picker entry.
						var titleString = string.IsNullOrEmpty(ExpressionInfo.Title) ? SymbolizerRes.FormatCustom : ExpressionInfo.Title;
						_additionalDisplayValues.Add(titleString);
						_selectedField = titleString;
					}
				}
			}
			else if (!string.IsNullOrEmpty(_expression))
			{
				var checkData = await SymbolizerUtils.GetFieldNameFromVBExpression(_featureLayer, _expression, _rendererTarget);
				if (null != checkData && !string.IsNullOrEmpty(checkData.Item1) && _supportedFieldTypes.Contains(checkData.Item2))
				{
					SelectedField = checkData.Item1;
				}
				else
				{
					//Is it invalid?
					var matchString = SymbolizerUtils.CheckForInvalidFieldNameInVBExpression(this.Expression);
					if (!string.IsNullOrEmpty(matchString))
						SelectedField = matchString;
					else
					{
						// As with Arcade, the VBScript expression is kept unchanged and shown as
						// the EXPRESSION entry.
						_additionalDisplayValues.Add(SymbolizerAttributeDrivenViewModel.EXPRESSION);
						_selectedField = SymbolizerAttributeDrivenViewModel.EXPRESSION;
					}
				}
			}
			else
			{
				SelectedField = SymbolRes.FieldCombo_None;
			}

			// The picker is told the selection only after the expression has been resolved.
			args.SelectedFieldName = SelectedField;

			await _vm.InitializeAsync(args);

			// Assigning last subscribes to the finished properties object, so picker changes from
			// here on reach SelectedField.
			FieldPickerProps = args;
		}

		public FieldsPickerProperties FieldPickerProps
		{
			get { return _fieldPickerProps; }
			set
			{
				// The handler comes off the old object before the swap so a replaced object can no
				// longer change the selection.
				if (FieldPickerProps != null)
					FieldPickerProps.PropertyChanged -= FieldPickerProps_PropertyChanged;

				if (SetProperty(ref _fieldPickerProps, value, () => FieldPickerProps))
					if (FieldPickerProps != null)
						FieldPickerProps.PropertyChanged += FieldPickerProps_PropertyChanged;
			}
		}

		private void FieldPickerProps_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			var props = sender as FieldsPickerProperties;
			if ((props == null) || e == null || string.IsNullOrEmpty(e.PropertyName))
				return;

			// Only SelectedFieldName changes are passed on; all other picker properties are
			// ignored.
			if (e.PropertyName == nameof(FieldsPickerProperties.SelectedFieldName))
				SelectedField = props.SelectedFieldName;
		}

		public string SelectedField
		{
			get { return _selectedField; }
			set
			{
				// SetProperty returns false for an equal value, so re-sending the same name from
				// the new picker object does not loop back here.
				if (SetProperty(ref _selectedField, value, () => SelectedField))
				{
					SelectedFieldChanged();
				}
			}
		}
		internal void SelectedFieldChanged()
		{
			// A fresh properties object is built on each change and assigned through
			// FieldPickerProps, which moves the subscription to it.
			var props = new FieldsPickerProperties(_featureLayer);
			props.TargetToQueryFields = _rendererTarget;
			props.FieldTypesToDisplay = _supportedFieldTypes;
			props.UseFieldAliases = true;
			props.SelectedFieldName = SelectedField;
			props.AdditionalValues = _additionalDisplayValues;
			FieldPickerProps = props;

			//NOTE: For "none" we clear out the expression properties since we want to symbolize all features -
			//and then we return.
			if (string.Compare(SelectedField, SymbolizerAttributeDrivenViewModel.NONE) == 0)
			{
				// Clearing both values makes the symbol apply to all features.
				_expressionInfo = null;
				_expression = String.Empty;
				return;
			}

			// The engine follows what was already stored: with no CIMExpressionInfo a VBScript
			// expression is built, otherwise an Arcade one.
			if (null == _expressionInfo)
			{
				//Use VB
				_expression = SymbolizerUtils.MakeVBExpressionFromFieldName(SelectedField);
			}
			else
			{
				var expr = SymbolizerUtils.MakeArcadeExpressionFromFieldName(SelectedField, _layerHasJoins);
				_expressionInfo = new CIMExpressionInfo()
				{
					Expression = expr,
					Title = SymbolizerRes.FormatCustom
				};
				// The VBScript string is cleared so only the Arcade expression is stored.
				_expression = String.Empty;
			}
		}

		public string Expression
		{
			get { return _expression; }
		}

		public CIMExpressionInfo ExpressionInfo
		{
			get { return _expressionInfo; }
		}

		public bool HasUnits
		{
			// Units apply only to Size and Template attributes, and only when a layer is present.
			get { return (_featureLayer != null) && ((_attrType == AttributeType.Size) || (_attrType == AttributeType.Template)); }
		}

		public string UnitAbbreviation
		{
			get
			{
				if (HasUnits)
				{
					// Real-world symbol sizes report meters; otherwise the default 2D symbol
					// display unit's abbreviation is used, falling back to "pt" when no
					// environment or unit is available.
					if (_featureLayer.UsesRealWorldSymbolSizes)
						return SymbolizerRes.Meters;
					else
					{
						if (DisplayUnitEnvironment.GetEnvironment != null)
						{
							LinearDisplayUnit du = DisplayUnitEnvironment.GetEnvironment.DefaultSymbol2DUnit;
							if (du != null)
								return du.AbbreviationName;
						}
						return "pt";
					}
				}
				return string.Empty;
			}
		}

		public System.Windows.Input.ICommand EditExpressionCmd { get; private set; }

		public bool SupportsExpressions
		{
			// Unknown and Image attributes cannot be edited as expressions, which also disables
			// EditExpressionCmd.
			get { return (_attrType != AttributeType.Unknown) && (_attrType != AttributeType.Image); }
		}

		private bool CanEditExpression()
		{
			return SupportsExpressions;
		}

		private async Task EditExpression()
		{
			ContextRestorer contextRestorer = null;

			// For a binning layer the context matching the renderer target is set for the builder,
			// and the finally block restores the earlier context.
			BinningLayer binningLayer = _featureLayer as BinningLayer;
			if (binningLayer != null)
			{
				contextRestorer = new ContextRestorer(
					new BinningLayer[] { binningLayer },
					BinningLayer.RendererTargetToContext(_rendererTarget));

				await binningLayer.SetContextAsync(_rendererTarget);
			}

			try
			{
				//Which engine did we used last? -Default to Arcade
				LabelExpressionEngine exprType = LabelExpressionEngine.Arcade;
				string previousExpression = string.Empty;
				string previousTitle = string.Empty;
				// The previous engine is inferred from what is stored: a CIMExpressionInfo means
				// Arcade with its title, a VBScript string alone means VBScript, and nothing
				// stored starts an empty Arcade expression.
				if (null != _expressionInfo)
				{
					previousExpression = _expressionInfo.Expression;
					previousTitle = _expressionInfo.Title;
				}
				else if (!string.IsNullOrEmpty(_expression))
				{
					exprType = LabelExpressionEngine.VBScript;
					previousExpression = _expression;
				}

				BasicExpressionViewModel viewModel = new BasicExpressionViewModel(_featureLayer, previousExpression, previousTitle,
					_supportExpressionEngines, exprType, false, false);

				var pop = new ExpressionBuilderPopupViewModel(viewModel);
				DialogManager.ShowDialog(pop);

				//Do nothing on Cancel
				if (!pop.DialogResult.HasValue)
				{
					// The method returns only when DialogResult has no value, before any stored
					// state is touched.
					return;
				}

				// Entries from the previous expression are removed before the new result may add
				// its own.
				_additionalDisplayValues.Remove(SymbolizerAttributeDrivenViewModel.EXPRESSION);

				if (!string.IsNullOrEmpty(ExpressionInfo?.Title))
					_additionalDisplayValues.Remove(ExpressionInfo.Title);

				_expression = string.Empty;
				_expressionInfo = null;
				string convertedFieldName = null;
				string expressionTitle = null;
				string modifiedExpression;

				//Use Arcade - User approved
				if (viewModel.LabelExpressionEngine == LabelExpressionEngine.Arcade)
				{
					// Arcade text is trimmed before storing; the VBScript text below is stored as
					// entered.
					modifiedExpression = viewModel.Expression.Trim();
					expressionTitle = viewModel.Title;
					_expressionInfo = new CIMExpressionInfo()
					{
						Title = expressionTitle,
						Expression = modifiedExpression
					};

					//Check for a field...if fields we will try to substitute
					var checkData = await SymbolizerUtils.GetFieldNameFromArcadeExpression(_featureLayer, _expressionInfo.Expression, _rendererTarget);
					if (null != checkData && !string.IsNullOrEmpty(checkData.Item1) && _supportedFieldTypes.Contains(checkData.Item2))
					{
						convertedFieldName = checkData.Item1;
					}
				}
				//Using VBscript we nuke the ExpressionInfo so the drawing engine uses VBScript since that is what it did last time. User approved.
				else
				{
					modifiedExpression = viewModel.Expression;
					_expression = modifiedExpression;
					var checkData = await SymbolizerUtils.GetFieldNameFromVBExpression(_featureLayer, _expression, _rendererTarget);
					if (null != checkData && !string.IsNullOrEmpty(checkData.Item1) && _supportedFieldTypes.Contains(checkData.Item2))
					{
						convertedFieldName = checkData.Item1;
					}
				}

				// Selection rules: a detected supported field wins; else an empty expression
				// selects NONE, an untitled one EXPRESSION, and a titled one its title.
				if (string.IsNullOrWhiteSpace(convertedFieldName))
				{
					//If there's no field and no expression then select "none"
					if (string.IsNullOrWhiteSpace(modifiedExpression))
					{
						// The backing field is set directly here so SelectedFieldChanged does not
						// overwrite the expression just stored.
						_selectedField = SymbolizerAttributeDrivenViewModel.NONE;
					}
					//If they cleared the title AND the expression then select "Expression"
					else if (string.IsNullOrEmpty(expressionTitle))
					{
						if (!_additionalDisplayValues.Contains(SymbolizerAttributeDrivenViewModel.EXPRESSION))
							_additionalDisplayValues.Add(SymbolizerAttributeDrivenViewModel.EXPRESSION);

						_selectedField = SymbolizerAttributeDrivenViewModel.EXPRESSION;
					}
					//Otherwise select the title
					else
					{
						if (!_additionalDisplayValues.Contains(expressionTitle))
							_additionalDisplayValues.Add(expressionTitle);

						_selectedField = expressionTitle;
					}
				}
				else
				{
					_selectedField = convertedFieldName;
				}

				// The picker is rebuilt with the updated extra entries so a new title or
				// EXPRESSION entry appears.
				var args = new FieldsPickerProperties(_featureLayer)
				{
					TargetToQueryFields = _rendererTarget,
					AdditionalValues = _additionalDisplayValues,
					FieldTypesToDisplay = _supportedFieldTypes,
					UseFieldAliases = true,
					SelectedFieldName = SelectedField
				};

				FieldPickerProps = args;
			}
			catch { }
			finally
			{
				// Runs on every path, including an early return from the dialog or an exception.
				if (contextRestorer != null)
				{
					await contextRestorer.RestoreAsync();
				}
			}
		}
	}
}
