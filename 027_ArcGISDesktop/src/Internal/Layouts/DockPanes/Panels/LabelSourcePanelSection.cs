/*
 * Backs a layout property-panel section that chooses which field or Arcade expression labels the
 * line components of a selected custom grid. InitAsync resolves the selected map frame's map and
 * the grid's layer URI to a map member. It reads the current label expression from the selected
 * grid line, falling back to the layer's display field, which it writes back to the grid. It then
 * builds a field picker and an Arcade expression view model. The reset, per-component and finalize
 * methods share _labelExpressionVal and _firstComponent, so the code expects ResetSectionValues
 * first, then SetComponentValuesAsync for each component, then FinalizeSectionValues;
 * _settingFieldName makes all three, and the picker's change handler, do nothing while a field
 * change is being written.
 */
using System.Threading.Tasks;
using System;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Mapping.Controls.TextExpressionBuilder;
using ArcGIS.Desktop.Framework;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using WPF = System.Windows.Controls;
using FieldType = ArcGIS.Core.Data.FieldType;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
	internal class LabelSourcePanelSection : PanelSection
	{
		#region Private Variables
		private Map _map = null;
		public MapMember MapMember;
		private string _mapMemberUri;
		/// <summary>
		/// Expression merged across the selected components: it is null after a reset and also when
		/// components carry different expressions.
		/// </summary>
		private string _labelExpressionVal = null;
		/// <summary>
		/// Last plain field chosen in the picker; it is null once an expression is chosen instead,
		/// and is used to restore the picker after a cancelled builder and to build "$feature."
		/// expressions.
		/// </summary>
		private string _lastFieldName = null;
		private bool _settingFieldName = false;
		private FieldType _selectedFieldType;

		private ObservableCollection<string> _fieldNames = new ObservableCollection<string>();
		private string _labelExpression = "";
		/// <summary>
		/// True from a reset until the first component has been read, so that component seeds
		/// _labelExpressionVal instead of being compared with it.
		/// </summary>
		private bool _firstComponent = true;
		#endregion
		#region Constructor
		public LabelSourcePanelSection(GridPanelVMBase vm)
		  : base(Properties.Resources.Appearance, vm)
		{
			ShowExpressionBuilderCmd = new RelayCommand(() => ShowExpressionBuilder(), true);
		}

		/// <summary>
		/// Any early return leaves Map, MapMember and the picker as they were; because the method
		/// is async void, exceptions other than the caught lookup failure are not returned to the
		/// caller.
		/// </summary>
		internal async void InitAsync()
		{
			if (_vm.Layout == null) return;
			// A null or empty SelectedElementParts ends initialization here, before the
			// FirstOrDefault below.
			if (_vm.Layout.SelectedElementParts == null || _vm.Layout.SelectedElementParts.Count() == 0) return;

			// Null when the first selected part is not a custom grid, which makes _mapMemberUri
			// null below.
			var customGrid = _vm.Layout.SelectedElementParts.FirstOrDefault() as CIMCustomGrid;

			var mapFrame = _vm.Layout.SelectedElements.FirstOrDefault() as MapFrame;
			if (mapFrame == null) return;

			Map = mapFrame?.Map;

			// Assigned to the field rather than the MapMemberURI property, so
			// SetMapMemberURIAsync's map search is skipped and the notification is raised by hand
			// after the lookup.
			_mapMemberUri = customGrid?.LayerURI;

			MapMember mapaMember = null;
			// A failed lookup is treated the same as a member that is not found.
			try
			{
				mapaMember = await LayoutsModule.MappingInternal.GetMapMemberAsync(_mapMemberUri);
			}
			catch (Exception)
			{
				mapaMember = null;
			}

			MapMember = mapaMember;
			NotifyPropertyChanged("MapMemberURI");
			if (mapaMember == null) return;

			//see if we have a definition and use that first
			var definitionFieldName = GetFieldName();
			// GetFieldName returns "" when there is no grid, manager or eligible line, and null
			// only when an eligible line has no expression, so only that null case falls back to
			// the display field.
			if (definitionFieldName == null)
			{
				// get default display field
				definitionFieldName = await GetDefaultFieldName(_map, _mapMemberUri);

				// update the grid with this field
				await UpdateFieldNameAsync(definitionFieldName);
			}

			// Not awaited, so the picker is rebuilt while the expression view model below is being
			// set up.
			RefreshFieldPropertiesAsync(definitionFieldName);

			//now set up the label expression builder also.
			ExpressionVM = new BasicExpressionViewModel(
				await TableUtil.GetMapMemberOrTransientAsync(mapaMember?.URI),
				_labelExpression, Properties.Resources.Expression,
				new List<LabelExpressionEngine>() { LabelExpressionEngine.Arcade },
				LabelExpressionEngine.Arcade, false, false, false);
			ExpressionVM.ExpressionType = ServiceContracts.ExpressionType.Expression;
			NotifyPropertyChanged("ShowExpressionBuilderCmd");
		}
		#endregion
		#region Properties

		public Map Map
		{
			get { return _map; }
			set
			{
				SetProperty(ref _map, value, () => Map);
			}
		}

		/// <summary>
		/// The setter starts a fire-and-forget lookup; _mapMemberUri changes at once, but MapMember
		/// is set only later on the queued task.
		/// </summary>
		public string MapMemberURI
		{
			get { return _mapMemberUri; }
			set
			{
				SetMapMemberURIAsync(value);
			}
		}

		#endregion
		#region Helper Functions

		internal async void SetMapMemberURIAsync(string mapMemberUri)
		{
			// SetProperty returns false for an unchanged URI, which skips the search.
			if (!SetProperty(ref _mapMemberUri, mapMemberUri, () => MapMemberURI))
				return;
			await QueuedTask.Run(() =>
			{
				MapMember = Map?.FindLayer(mapMemberUri, true);
				// A URI that matches no layer is tried as a standalone table.
				if (MapMember == null)
					MapMember = Map?.FindStandaloneTable(mapMemberUri);

				if (MapMember == null)
				{
					// Clearing the URI makes the next ResetSectionValues see it as empty and run
					// InitAsync again.
					_mapMemberUri = null;
					return;
				}

				if (FieldProperties != null)
					FieldProperties.LayerOrTable = MapMember;
			});
		}

		public string LabelExpression
		{
			get
			{
				return _labelExpression;
			}
			set
			{
				SetProperty(ref _labelExpression, value, () => LabelExpression);
			}
		}

		public ObservableCollection<string> FieldNames
		{
			get { return _fieldNames; }
		}

		internal override async void ResetSectionValues(GridComponentManager mgr)
		{
			if (_settingFieldName) return;
			//work our what the selected component is / field name is
			if (_vm?.Layout?.SelectedElementParts?.Count() > 0)
			{
				var customGrid = _vm.Layout.SelectedElementParts.FirstOrDefault() as CIMCustomGrid;

				var mapFrame = _vm?.Layout?.SelectedElements?.FirstOrDefault() as MapFrame;

				Map = mapFrame?.Map;
				MapMemberURI = customGrid?.LayerURI;
			}

			// A missing URI or expression forces a full init; otherwise the URI is only checked to
			// still resolve.
			if (string.IsNullOrEmpty(_mapMemberUri) || string.IsNullOrEmpty(_labelExpression))
			{
				InitAsync();
			}
			else
			{
				MapMember mapaMember = null;
				try
				{
					mapaMember = await LayoutsModule.MappingInternal.GetMapMemberAsync(_mapMemberUri);
				}
				catch (Exception)
				{
					mapaMember = null;
				}
				if (mapaMember == null)
				{
					InitAsync();
				}
			}

			//Hide this section if the selected component is  not line component.
			Visible = mgr.GetSelectedComponentTypes().Contains(GridElementType.LineComponent) && mgr.GetSelectedComponentTypes().Count == 1;
			//Now check if it's a tab line component , then also hide it.
			bool hasOnlyTabGrid = true;
			// hasOnlyTabGrid starts true, so an empty line selection also hides the section; for
			// example, selected tab and regular lines give false and leave the visibility as set
			// above.
			var lines = mgr.GridLines.ToArray();
			foreach (int selectedIdx in mgr.SelectedGridLines())
			{
				hasOnlyTabGrid = hasOnlyTabGrid && (lines[selectedIdx] is CIMTabGridLine);
			}
			if (hasOnlyTabGrid)
				Visible = false;

			// Clears the merge state for the SetComponentValuesAsync calls that follow.
			_labelExpressionVal = null;
			_firstComponent = true;
			NotifyPropertyChanged("CanShowExpressionBuilder");
		}

		internal override void SetComponentValuesAsync(CIMGridLine northing, CIMGridLine easting, GridElementType elementType)
		{
			if (_settingFieldName) return;
			if (!Visible) return;
			//Continue for line components only now
			if (elementType != GridElementType.LineComponent) return;

			// Only the northing line's from-tick endpoint supplies the label expression.
			string newExpression = null;
			if (northing.FromTick?.GridEndpoint != null)
			{
				newExpression = (northing.FromTick?.GridEndpoint?.GridLabelTemplate as CIMCustomGridLabelTemplate)?.LabelExpressionInfo?.Expression;
			}

			if (_firstComponent == true || _vm?.SingleComponentSelected == true)
			{
				_labelExpressionVal = newExpression;
				_firstComponent = false;
				return;
			}

			// Merging example: "A" then "A" keeps "A"; "A" then "B" gives null; "A" then null
			// keeps "A"; once null, any later non-null value keeps it null.
			if (newExpression != null && !newExpression.Equals(_labelExpressionVal))
			{
				_labelExpressionVal = null;
			}
		}

		internal override void FinalizeSectionValues()
		{
			if (_settingFieldName) return;
			if (!Visible) return;
			// A null merged value makes RefreshFieldPropertiesAsync keep the picker's previous
			// selection.
			_labelExpression = _labelExpressionVal;
			//Update Field Props, and ExpressionVM and hence property grid.
			RefreshFieldPropertiesAsync(_labelExpression);
			if (ExpressionVM != null)
				ExpressionVM.Expression = _labelExpression;
		}

		/// <summary>
		/// Text containing "$" or "(" counts as an expression, so "$feature.NAME" and "Upper(x)"
		/// return true, while "NAME", null and "" return false.
		/// </summary>
		private bool IsArcade(string expression)
		{
			if (string.IsNullOrEmpty(expression))
				return false;
			if (expression.Contains("$"))
				return true;
			if (expression.Contains("("))
				return true;

			return false;
		}

		/// <summary>
		/// Builds a new picker each call; the old one is unsubscribed first so its later changes no
		/// longer reach SetFieldNameAsync.
		/// </summary>
		private async void RefreshFieldPropertiesAsync(string fieldName = null)
		{
			if (FieldProperties != null)
				FieldProperties.PropertyChanged -= OnFieldChanged;

			var fieldProps = new FieldsPickerProperties(MapMember, true, false);
			fieldProps.AdditionalValues = new List<string>() { Properties.Resources.ExpressionOption };
			fieldProps.FieldTypesToDisplay = SpatialMapSeries.ToCIM(new List<FieldType>(s_allFieldTypes));
			fieldProps.FieldTypesToDisplay.Add(esriFieldType.esriFieldTypeOID);
			if (IsArcade(fieldName))
			{
				fieldProps.SelectedFieldName = Properties.Resources.ExpressionOption;
				_lastFieldName = null;
			}
			else
			{
				// An empty or null name keeps whatever the previous picker had selected.
				fieldProps.SelectedFieldName = string.IsNullOrEmpty(fieldName) ? FieldProperties?.SelectedFieldName : fieldName;
				_lastFieldName = fieldProps.SelectedFieldName;
			}

			_selectedFieldType = await TableUtil.GetFieldTypeAsync(MapMember, fieldProps.SelectedFieldName);
			fieldProps.SelectedFieldType = (ArcGIS.Core.CIM.esriFieldType)_selectedFieldType;
			// Subscribed only after the selection and type are set, so building the picker does
			// not raise a field change.
			fieldProps.PropertyChanged += OnFieldChanged;
			fieldProps.LayerOrTable = MapMember; // This will load the field names

			FieldProperties = fieldProps;
			NotifyPropertyChanged("FieldProperties");
		}

		public FieldsPickerProperties FieldProperties { get; set; }
		/// <summary>
		/// Reacts only to selection changes, and ignores those raised while SetFieldNameAsync is
		/// writing the selection itself.
		/// </summary>
		private void OnFieldChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "SelectedFieldName")
			{
				if (_settingFieldName) return;
				SetFieldNameAsync(FieldProperties?.SelectedFieldName);
			}
		}

		internal async void SetFieldNameAsync(string fieldName)
		{
			// Set while the picker selection is written, because that write raises OnFieldChanged
			// again.
			_settingFieldName = true;

			if (FieldProperties != null)
				FieldProperties.SelectedFieldName = fieldName;

			//update the dropdown for widgets here
			if (fieldName != null)
			{
				_selectedFieldType = await TableUtil.GetFieldTypeAsync(FieldProperties.LayerOrTable, fieldName);

				// Remember last field name
				_lastFieldName = fieldName;

				//clear expression in BuilderVM if we changed fields.
				if (ExpressionVM != null)
					ExpressionVM.Expression = null;
			}
			_settingFieldName = false;

			// Choosing the expression entry is not written to the grid as a field name; the
			// expression reaches the grid only through ShowExpressionBuilder.
			if (fieldName != Properties.Resources.ExpressionOption)
				await UpdateFieldNameAsync(fieldName);
		}

		internal async Task UpdateFieldNameAsync(string fieldName)
		{
			await (_vm as CustomGridPanelVM).UpdateFieldNameAsync(fieldName);
		}

		/// <summary>
		/// Returns "" when the map is null or the URI is not a feature layer; the definition is
		/// read on the queued task because ArcGIS Pro requires GetDefinition to run on its main CIM
		/// thread.
		/// </summary>
		internal async Task<string> GetDefaultFieldName(Map map, string layerURI)
		{
			if (map == null) return "";
			string defaultFieldName = "";
			var mapMember = map.FindLayer(layerURI, true);
			if (mapMember is FeatureLayer flayer)
			{
				string result = await QueuedTask.Run(() =>
				{
					var flayerDef = flayer.GetDefinition() as CIMFeatureLayer;
					defaultFieldName = ((CIMBasicFeatureLayer)flayerDef).FeatureTable.DisplayField;
					return defaultFieldName;
				});
				defaultFieldName = result;
			}
			return defaultFieldName;
		}

		/// <summary>
		/// Returns the expression of the first selected line that is neither a tab line nor a
		/// non-line component; "" for missing data, no such line or any exception.
		/// </summary>
		internal string GetFieldName()
		{
			try
			{
				if ((_vm?.Layout?.SelectedElementParts?.FirstOrDefault() as CIMCustomGrid)?.GridLines == null)
					return "";

				var mgr = _vm?.ComponentsPanelModel?.ComponentManager;
				if (mgr?.GridLines == null)
					return "";

				//assume only 1 line component component is selected for now.
				var lines = mgr.GridLines.ToArray();
				foreach (int selectedIdx in mgr.SelectedGridLines())
				{
					CIMGridLine line = lines[selectedIdx];
					if (line is CIMTabGridLine || line.ElementType != GridElementType.LineComponent)
						continue;
					return (((line.FromTick)?.GridEndpoint?.GridLabelTemplate as CIMCustomGridLabelTemplate)?.LabelExpressionInfo?.Expression);
				}
			}
			catch (Exception)
			{ }

			return "";
		}

		internal BasicExpressionViewModel ExpressionVM { get; set; }

		/// <summary>
		/// Requires a built expression view model, a layer URI on the options panel and a grid that
		/// is not a style.
		/// </summary>
		public bool CanShowExpressionBuilder
		{
			get
			{
				if (ExpressionVM != null)
				{
					return ((_vm?.OptionsPanelModel as CustomGridOptionsPanelVM)?.LayerURI != null)
						&& _vm?.IsStyle == false;
				}
				return false;
			}
		}

		public RelayCommand ShowExpressionBuilderCmd { get; private set; }
		internal async void ShowExpressionBuilder()
		{
			if (ExpressionVM == null) return;
			// A bare field name is turned into Arcade before opening, for example "POP" becomes
			// "$feature.POP".
			if (!string.IsNullOrEmpty(ExpressionVM.Expression) && ExpressionVM.Expression == _lastFieldName
				&& ExpressionVM.Expression != Properties.Resources.ExpressionOption)
			{
				ExpressionVM.Expression = "$feature." + _lastFieldName;
			}

			// update the builder's mapmember
			ExpressionVM.MapMember = await TableUtil.GetMapMemberOrTransientAsync(MapMember?.URI);

			// hold onto current expression in case an SQLExpression is cancelled
			string currentExpression = ExpressionVM.Expression;

			var dialog = new ExpressionBuilderPopupViewModel(ExpressionVM );

			// The result is read right after ShowDialog, which shows the builder as a modal
			// dialog.
			DialogManager.ShowDialog(dialog,_vm, null);

			if (dialog.DialogResult == true && !String.IsNullOrEmpty(dialog.Properties.Expression))
			{
				// Switching the picker to the expression entry goes through OnFieldChanged, which
				// does not write a field name to the grid for that entry; the expression text is
				// written below instead.
				FieldProperties.SelectedFieldName = Properties.Resources.ExpressionOption;
				NotifyPropertyChanged("FieldProperties");

				await UpdateFieldNameAsync(dialog.Properties.Expression);
			}
			else
			{
				// if we cancelled the builder and are still set to use the expression popoup, go back to the field name
				if (FieldProperties.SelectedFieldName == Properties.Resources.ExpressionOption)
				{
					// Rebuilds the picker on the last plain field so that a cancel does not leave
					// the expression entry selected.
					RefreshFieldPropertiesAsync(_lastFieldName);
				}

				// restore the previous expression
				ExpressionVM.Expression = currentExpression;
			}
		}

		public RelayCommand LabelExpressionCmd { get; private set; }
		/// <summary>
		/// Opens the same expression builder as ShowExpressionBuilderCmd.
		/// </summary>
		internal void OnLabelExpression()
		{
			ShowExpressionBuilder();
		}

		/// <summary>
		/// Field types the picker lists; RefreshFieldPropertiesAsync converts them to CIM types and
		/// adds the object ID type.
		/// </summary>
		internal static FieldType[] s_allFieldTypes = new[]{
			FieldType.String,
			FieldType.SmallInteger,
			FieldType.Integer,
			FieldType.BigInteger,
			FieldType.Single,
			FieldType.Double,
			FieldType.Date,
			FieldType.OID,
			FieldType.GUID,
			FieldType.GlobalID,
			FieldType.XML
		   };

		#endregion
	}


}
