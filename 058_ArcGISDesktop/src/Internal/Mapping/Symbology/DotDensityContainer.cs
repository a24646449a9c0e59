/*
 * View model for one row of a dot density symbol list. It holds the row's symbol image, label and
 * field picker state, plus an optional Arcade expression, and a patch shape for exclusion rows.
 * The constructor stores its inputs, creates the expression command for rows that are not
 * exclusion rows, and builds a FieldsPickerProperties for the layer. When the picker's selected
 * field changes or a new expression is applied, the row tells its parent callback: FieldAdded when
 * an empty row is first filled, SelectedFieldUpdated otherwise. Patch shape and pie threshold
 * changes also go to the parent without being awaited, and Dispose(false) releases the picker and
 * command.
 */
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.Controls.TextExpressionBuilder;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
	internal class DotDensityChartItemContainer : ViewModelBase, IEditableObject
	{
		private bool _selected = false;
		private bool _editing;
		private ImageSource _symbolImage;
		private FieldsPickerProperties _fieldPickerProps;
		private FeatureLayer _selectedLayer = null;
		private string _label = string.Empty;
		/// <summary>
		/// Single-slot list; slot 0 holds the label that the field picker shows as an extra entry
		/// while the row is driven by an expression instead of a real field.
		/// </summary>
		private List<String> _additionalDisplayValues = new List<String>() { string.Empty };
		private IDotDensityChartItemContainerCallback _parentViewModel = null;
		private DotDensityChartItemType _containerType = DotDensityChartItemType.DefaultContainer;
		private CIMExpressionInfo _dotDensityExpression = null;
		private RelayCommand _editDotDensityExpressionCmd;
		private bool _fieldPickerInitialized = false;
		/// <summary>
		/// Numeric field types only; the same list filters the picker and decides in SetExpression
		/// whether a parsed expression can fall back to a plain field.
		/// </summary>
		private List<esriFieldType> _allowedFieldTypes = new List<esriFieldType>() { esriFieldType.esriFieldTypeDouble, esriFieldType.esriFieldTypeSingle, esriFieldType.esriFieldTypeInteger, esriFieldType.esriFieldTypeSmallInteger };
		private string _formatSymbolAutomationTooltip = SymbolizerRes.FormatDotDensitySymbol;
		private PatchShapeViewModel _selectedPatchShape;
		private bool _isPatchShapePopupOpen = false;
		/// <summary>
		/// Stays false while the constructor runs, so that setting SelectedPatchShape there does
		/// not call back into the parent.
		/// </summary>
		private bool _initialized = false;
		private bool _canChangePatchShape = false;

		public DotDensityChartItemContainer(FeatureLayer selectedLayer, string fieldName, string label, CIMExpressionInfo expression,
			string symbolRefXml, ImageSource symbolImage, IDotDensityChartItemContainerCallback parent, List<string> fieldNamesToIgnore = null,
			DotDensityChartItemType containerType = DotDensityChartItemType.DefaultContainer, PatchShapeViewModel patchShape = null)
		{
			_initialized = false;
			_parentViewModel = parent;
			this.SymbolImage = symbolImage;
			this.Label = label;
			this.SymbolReferenceXml = symbolRefXml;
			_selectedLayer = selectedLayer;
			_dotDensityExpression = expression;
			CanChangePatchShape = false;
			ContainerType = containerType;

			// Assigned while _initialized is still false, so no ExclusionPatchShapeChanged call is
			// made for the starting shape.
			SelectedPatchShape = patchShape;

			if (containerType != DotDensityChartItemType.ExclusionContainer)
			{
				// The command can run only once the field picker is built; exclusion rows get no
				// command, so EditDotDensityExpressionCmd returns null for them.
				_editDotDensityExpressionCmd = new RelayCommand(async (object sender) => await OnDotDensityExpression(sender), () => _fieldPickerInitialized, true, true);
			}
			else
			{
				FormatSymbolAutomationTooltip = SymbolizerRes.FormatExclusionSymbol;
				CanChangePatchShape = true;
			}

			// Must come after Label and the expression are stored, because InitializeFieldPicker
			// reads _label and _dotDensityExpression to decide what the picker displays.
			InitializeFieldPicker(selectedLayer, fieldName, fieldNamesToIgnore);
			_initialized = true;
		}

		public void Dispose(bool garbageCollector)
		{
			// Only the explicit path releases the picker and command; clearing FieldPickerProps
			// through its setter also unhooks this row's PropertyChanged handler from the old
			// props.
			if (!garbageCollector)
			{
				//Need to cleanup the FieldPickerProps object which has a binding on the collection of fields in the layer
				//NOTE: If we don't do this then we will have a memory leak when switching to a new renderer in the UI
				this.FieldPickerProps = null;

				//Cleanup Command object (avoid memory leaks)
				_editDotDensityExpressionCmd?.Disconnect();
				_editDotDensityExpressionCmd = null;
			}
		}

		/// <summary>
		/// Builds a new picker for the layer each time it is called; when an expression is present,
		/// the label is shown as the selected entry through AdditionalValues instead of a real
		/// field name.
		/// </summary>
		private void InitializeFieldPicker(FeatureLayer selectedLayer, string fieldName, List<string> fieldNamesToIgnore)
		{
			_fieldPickerInitialized = false;

			FieldsPickerProperties props = new FieldsPickerProperties(selectedLayer);
			props.TargetToQueryFields = _parentViewModel.SelectedRendererTarget;
			props.SelectedFieldName = fieldName;
			props.AdditionalValues = null;

			if (HasNonEmptyExpression)
			{
				// The default text is written to _label directly, so no Label change notification
				// is raised here.
				if (String.IsNullOrEmpty(_label))
					_label = SymbolizerRes.SymbolizerAdvancedExpression;

				props.SelectedFieldName = _label;
				_additionalDisplayValues[0] = _label;
				props.AdditionalValues = _additionalDisplayValues;
			}

			props.UseFieldAliases = true;
			props.FieldTypesToDisplay = _allowedFieldTypes;
			props.FieldNamesToIgnore = fieldNamesToIgnore;
			this.FieldPickerProps = props;
			_fieldPickerInitialized = true;
		}

		public bool CanChangePatchShape
		{
			get { return _canChangePatchShape; }
			set { SetProperty(ref _canChangePatchShape, value, () => CanChangePatchShape); }
		}

		public PatchShapeViewModel SelectedPatchShape
		{
			get
			{
				return _selectedPatchShape;
			}
			set
			{
				// The popup is closed on every assignment, even when the value is unchanged.
				IsPatchShapePopupOpen = false;

				// The old shape is captured before SetProperty overwrites it, so the parent
				// receives both the old and the new shape.
				var origPatchShape = _selectedPatchShape;

				if (SetProperty(ref _selectedPatchShape, value, () => SelectedPatchShape))
				{
					//Updating in TestMode will result in native code crashing, so we need to skip over this update in TestMode
					if (!FrameworkApplication.TestMode)
					{
						// Clearing the shape to null, or setting it during construction, does not
						// notify the parent.
						if (SelectedPatchShape != null && _initialized)
						{
							var updatedPatchShape = SelectedPatchShape;
							var dotDensityVM = this._parentViewModel;
							// A setter cannot await, so the parent call goes through
							// Util.NonAwaitCall.
							if (dotDensityVM != null)
								Util.NonAwaitCall(()=> dotDensityVM.ExclusionPatchShapeChanged(this, origPatchShape, updatedPatchShape));
						}
					}
				}
			}
		}

		public bool IsPatchShapePopupOpen
		{
			get { return _isPatchShapePopupOpen; }
			set { SetProperty(ref _isPatchShapePopupOpen, value, () => IsPatchShapePopupOpen); }
		}

		public DotDensityChartItemType ContainerType
		{
			get { return _containerType; }
			set
			{
				// IsEnabled and IsExcluded are derived from ContainerType, so their bindings are
				// refreshed whenever it really changes.
				if (SetProperty(ref _containerType, value, () => ContainerType))
				{
					this.NotifyPropertyChanged(() => IsEnabled);
					this.NotifyPropertyChanged(() => IsExcluded);
				}
			}
		}

		public String FormatSymbolAutomationTooltip
		{
			get { return _formatSymbolAutomationTooltip; }
			set { SetProperty(ref _formatSymbolAutomationTooltip, value, () => FormatSymbolAutomationTooltip); }
		}

		public bool IsExcluded
		{
			get
			{
				return (_containerType == DotDensityChartItemType.ExclusionContainer);
			}
		}

		public bool IsEnabled
		{
			get
			{
				// An empty container is a placeholder row; NotifyUpdatedFieldValueToParent turns
				// it into a default container once a field or expression fills it.
				return (ContainerType != DotDensityChartItemType.EmptyContainer);
			}
		}

		public bool IsSymbolSelected
		{
			get; set;
		}

		public ImageSource SymbolImage
		{
			get
			{
				return _symbolImage;
			}
			set
			{
				SetProperty(ref _symbolImage, value, () => SymbolImage);
			}
		}
		public string SymbolReferenceXml { get; set; }
		private double _pieThreshold;
		/// <summary>The pie slice threshold row's fraction: slices below it are gathered; a change is told to the owner.</summary>
		public double PieThreshold
		{
			get => _pieThreshold;
			set
			{
				// The parent is told only when SetProperty reports a real change in value.
				if (SetProperty(ref _pieThreshold, value, () => PieThreshold))
					Util.NonAwaitCall(() => _parentViewModel.PieAggregateThresholdUpdated(this), nameof(PieThreshold));
			}
		}
		public string Label
		{
			get
			{
				return _label;
			}
			set
			{
				SetProperty(ref _label, value, () => Label);
			}
		}

		public FieldsPickerProperties FieldPickerProps
		{
			get
			{
				return _fieldPickerProps;
			}
			set
			{
				// The old props are unhooked before the swap; the new ones are hooked only when
				// SetProperty reports a change.
				if (_fieldPickerProps != null)
					_fieldPickerProps.PropertyChanged -= FieldPickerProps_PropertyChanged;

				if (SetProperty(ref _fieldPickerProps, value, () => FieldPickerProps))
				{
					if (_fieldPickerProps != null)
						_fieldPickerProps.PropertyChanged += FieldPickerProps_PropertyChanged;
				}
			}
		}
		private async void FieldPickerProps_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			FieldsPickerProperties fieldPicker = sender as FieldsPickerProperties;
			if (fieldPicker == null || e == null || String.IsNullOrEmpty(e.PropertyName) || this._parentViewModel == null)
				return;

			// Only a change of the selected field matters; picking a field drops any stored
			// expression, so later reads treat the row as field based.
			if (e.PropertyName == "SelectedFieldName")
			{
				if (_dotDensityExpression != null)
				{
					//since we're resetting the UI view for this symbolizer because we're using a field instead of a manual expression,
					//we want to nullify this expression so subsequent operations using the expression won't read this expression and present it in the UI in updates
					_dotDensityExpression = null;
				}
				await NotifyUpdatedFieldValueToParent(fieldPicker);
			}
		}
		/// <summary>
		/// Does nothing when there is neither a field name nor a non-empty expression. For example,
		/// an empty row that gets the field POP becomes a default container and the parent gets
		/// FieldAdded; a row already filled gets SelectedFieldUpdated.
		/// </summary>
		private async Task NotifyUpdatedFieldValueToParent(FieldsPickerProperties props)
		{
			if (props == null)
				return;

			if (!String.IsNullOrEmpty(props.SelectedFieldName) || this.HasNonEmptyExpression)
			{
				if (ContainerType == DotDensityChartItemType.EmptyContainer)
				{
					ContainerType = DotDensityChartItemType.DefaultContainer;
					await _parentViewModel.FieldAdded(this);
				}
				else
					await _parentViewModel.SelectedFieldUpdated(this);
			}
		}

		public bool IsSelected
		{
			get
			{
				return _selected;
			}
			set
			{
				if (SetProperty(ref _selected, value, () => IsSelected))
				{
					// Re-raises the derived state properties so bindings read them again when the
					// selection toggles.
					this.NotifyPropertyChanged(() => IsEnabled);
					this.NotifyPropertyChanged(() => IsExcluded);
				}
			}
		}

		/// <summary>
		/// True only when an expression object exists and its text is non-empty; a title alone does
		/// not count.
		/// </summary>
		public bool HasNonEmptyExpression
		{
			get
			{
				if (_dotDensityExpression == null)
					return false;

				if (String.IsNullOrEmpty(_dotDensityExpression.Expression))
					return false;

				return true;
			}
		}

		public CIMExpressionInfo DotDensityExpression
		{
			get { return _dotDensityExpression; }
			set
			{
				// Always raises a change, with no equality check, and does not rebuild the field
				// picker.
				_dotDensityExpression = value;
				this.NotifyPropertyChanged(() => DotDensityExpression);
			}
		}

		public bool IsEditing
		{
			get
			{
				return _editing;
			}
			set
			{
				SetProperty(ref _editing, value, () => IsEditing);
			}
		}

		void IEditableObject.BeginEdit()
		{
			this.IsEditing = true;
		}

		void IEditableObject.CancelEdit()
		{
			// No value is restored; re-raising Label makes the view read the stored label again
			// after an edit is abandoned.
			this.IsEditing = false;
			this.NotifyPropertyChanged(() => Label);
		}

		void IEditableObject.EndEdit()
		{
			this.IsEditing = false;
		}

		public DotDensityChartItemContainer Copy()
		{
			// The copy gets no ignore list, so its picker offers every allowed field; it shares
			// the same layer, parent, patch shape and expression object, since the constructor
			// stores the expression as given.
			return new DotDensityChartItemContainer(_selectedLayer, this.FieldPickerProps.SelectedFieldName, this.Label,
				this.DotDensityExpression, this.SymbolReferenceXml, this.SymbolImage, this._parentViewModel, null,
				this.ContainerType, this.SelectedPatchShape);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			// Text comes from the DotDensityRow resource format, filled with the label.
			return String.Format(SymbolizerRes.DotDensityRow, this.Label);
		}

		public ICommand EditDotDensityExpressionCmd
		{
			get
			{
				return _editDotDensityExpressionCmd;
			}
		}
		/// <summary>
		/// Seeds the editor with the stored expression and title, or else with an Arcade expression
		/// built from the selected field, or else with empty text. It then shows the builder dialog
		/// modally and applies the result only on OK with a changed expression.
		/// </summary>
		private async Task OnDotDensityExpression(object sender)
		{
			string expressionToEdit = String.Empty;
			string title = null;

			if (this._dotDensityExpression != null)
			{
				expressionToEdit = _dotDensityExpression.Expression;
				title = _dotDensityExpression.Title;
			}
			else if (!String.IsNullOrEmpty(this.FieldPickerProps.SelectedFieldName))
			{
				// The layer's data connection is read on the QueuedTask; a relationship query
				// table connection changes how the field reference is built.
				CIMDataConnection conn = await QueuedTask.Run(() => _selectedLayer.GetDataConnection());

				expressionToEdit = SymbolizerUtils.MakeArcadeExpressionFromFieldName(this.FieldPickerProps.SelectedFieldName, conn is CIMRelQueryTableDataConnection);
			}

			var expressionViewModel = new BasicExpressionViewModel(_selectedLayer,
				expressionToEdit, title, new List<LabelExpressionEngine> { LabelExpressionEngine.Arcade },
				LabelExpressionEngine.Arcade, false, false);
			var popupViewModel = new ExpressionBuilderPopupViewModel(expressionViewModel);
			DialogManager.ShowDialog(popupViewModel, null);

			//if the user cancels, then just return
			if (!popupViewModel.DialogResult.HasValue || !popupViewModel.DialogResult.Value)
				return;

			// An OK with unchanged text leaves the row as it was.
			if (!expressionViewModel.ExpressionChanged)
				return;

			await SetExpression(expressionViewModel.Title, expressionViewModel.Expression);
		}

		internal async Task SetExpression(string newTitle, string newExpression)
		{
			if (this.ContainerType == DotDensityChartItemType.ExclusionContainer)
				return;

			Tuple<string, esriFieldType> parsedExpr = await SymbolizerUtils.GetFieldNameFromArcadeExpression(_selectedLayer, newExpression, _parentViewModel.SelectedRendererTarget);
			bool bIsSimpleField = false;
			// For example, if parsing gives a Double field that is not in FieldNamesToIgnore, the
			// row becomes a simple field; a text field, or a field already used by another row,
			// keeps the expression form.
			if (parsedExpr != null && !String.IsNullOrEmpty(parsedExpr.Item1) && _allowedFieldTypes.Contains(parsedExpr.Item2))
			{
				bIsSimpleField = true;
				//the parsed expression succeeded with a valid field name.
				//now make sure the field isn't being used in another symbol.
				if (_fieldPickerProps.FieldNamesToIgnore != null && _fieldPickerProps.FieldNamesToIgnore.Contains(parsedExpr.Item1))
					bIsSimpleField = false;		//the field is already being represented in another symbol so don't allow it
			}

			if (bIsSimpleField)
			{
				this._dotDensityExpression = null;			//stop representing the expression as an expression
				this._fieldPickerProps.AdditionalValues = null;		//remove temporary name
				// When the parsed field is already selected the parent is notified directly;
				// otherwise the new name is assigned and the parent hears of it through
				// FieldPickerProps_PropertyChanged.
				if (String.Equals(this._fieldPickerProps.SelectedFieldName, parsedExpr.Item1))
					await NotifyUpdatedFieldValueToParent(_fieldPickerProps);
				else
					_fieldPickerProps.SelectedFieldName = parsedExpr.Item1;
			}
			else
			{
				//the expression will be representd as a temporary field, so update the display value with the capturedExpression's title
				if (_dotDensityExpression == null)
					this._dotDensityExpression = new CIMExpressionInfo();

				// An empty title falls back to the default advanced expression text, which then
				// also becomes the label.
				this._dotDensityExpression.Title = String.IsNullOrEmpty(newTitle) ? SymbolizerRes.SymbolizerAdvancedExpression : newTitle;
				this._dotDensityExpression.Expression = newExpression;
				this.Label = _dotDensityExpression.Title;
				// Slot 0 is updated before the picker is rebuilt, so the new picker shows the new
				// title.
				_additionalDisplayValues[0] = _label;

				//reset the field picker props
				InitializeFieldPicker(_selectedLayer, _label, _fieldPickerProps.FieldNamesToIgnore);

				// The rebuilt picker gets its selected name before this row subscribes to it, so
				// no change event arrives; the parent must be notified explicitly.
				await NotifyUpdatedFieldValueToParent(_fieldPickerProps);
			}
		}
	}
}
