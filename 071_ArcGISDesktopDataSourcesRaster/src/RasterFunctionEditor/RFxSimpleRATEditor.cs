/*
 * Edits a SimpleRAT raster function argument through three nested child editors: a boolean type
 * picker, a table picker bound to the external table, and a grid of values, class names and
 * colors. InitializeAsync runs the base initialization, then builds the type picker, the table
 * picker and the grid in that order. The grid is filled from the current argument only when it is
 * a record set proxy that has all six key fields. Grid edits return through OnSimpleRATUpdated,
 * which rebuilds the argument as a new proxy with a synthesized schema, while table picker edits
 * replace the argument directly.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterFunctionEditor;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
	/// <summary>
	/// Editor for SimpleRat parameters.
	/// It contains the raw parameters of the SimpleRAT function: RATType and ExternalTable.
	/// </summary>
	internal class RFxSimpleRATEditor : RFxUniValueEditorBase
	{
		/// <summary>
		/// Schema is built on the first valid grid update and reused for every later update.
		/// </summary>
		private List<Field> _keyRATFields = null;
		private readonly string[] _keyRATFieldNames = null;

		/// <summary>
		/// Editor for the SimpleRAT's Type property.
		/// </summary>
		public RFxArgTypeEnumEditor RATTypes { get; private set; }

		/// <summary>
		/// Editor for the raw representation of the SimpleRAT.
		/// </summary>
		public SimpleRATEditor SimpleRATEditor { get; private set; }

		/// <summary>
		/// Editor for the SimpleRAT's external table argument.
		/// </summary>
		public RFxArgTypeTableEditor ExternalTablePicker { get; private set; }

		public RFxSimpleRATEditor()
		{
			// The order matters: index 1 is the only string field and the rest are integers, and
			// the code below relies on this order.
			_keyRATFieldNames = new string[] { "Value", "ClassName", "Red", "Green", "Blue", "Alpha" };
		}

		#region Overrides

		public override async Task InitializeAsync(IRFxArgumentsEditor host, RFxArgumentInfo argInfo)
		{
			await base.InitializeAsync(host, argInfo);

			// init type picker (Type is not included among the function arguments so is not explicitly in the editor tree)
			RFxArgTypeEnumEditor ratTypePicker = new RFxArgTypeEnumEditor() { IsNestedChild = true };

			var items = Host.GetEnumeration("rfxEnum_attributeTableTypes");
			// Normalizes every key to "True" or "False" so the items match the boolean picker
			// value; the lambda returns true so All visits every item.
			items.All(i => { i.Key = i.Key.ToLower() == "true" ? "True" : "False"; return true; });
			RFxArgumentInfo typePickerArgInfo = RasterFunctionsRegistry.CreateArgInfo("RATTypes", argInfo.DisplayName, new RFxArgumentDataType() { TypeID = "boolean" }, (object)true,
				new RFxArgumentDomain() { Type = "list", Items = items.ToArray() },
				false);
			await ratTypePicker.InitializeAsync(Host, typePickerArgInfo);
			// True when the argument is an input table; any other value, including null, gives
			// false.
			ratTypePicker.ArgumentValue = ArgumentValue is IRasterFunctionInputTable;
			// Type changes only mark the editor modified and leave ArgumentValue unchanged.
			ratTypePicker.SetValueChangedHandler((n, v) => { IsModified = true; });

			RATTypes = ratTypePicker;



			// init table picker (connected to ExternalTable)
			RFxArgTypeTableEditor extTablePicker = new RFxArgTypeTableEditor() { IsNestedChild = true };

			await extTablePicker.InitializeAsync(Host, argInfo.CloneX()); // the type arg is null, but it's an input table
			extTablePicker.ArgumentValue = ArgumentValue as IRasterFunctionInputTable;
			// A table chosen here becomes the argument itself.
			extTablePicker.SetValueChangedHandler((n, v) => { ArgumentValue = v; IsModified = true; });

			ExternalTablePicker = extTablePicker;

			// init the simple RAT editor
			InitSimpleRATEditor();
		}

		public override void Uninitialize()
		{
			if (RATTypes != null)
				RATTypes.Uninitialize();
			if (SimpleRATEditor != null)
				SimpleRATEditor.Uninitialize();
			if (ExternalTablePicker != null)
				ExternalTablePicker.Uninitialize();

			base.Uninitialize();
		}

		#endregion Overrides

		#region Helper methods

		private void InitSimpleRATEditor()
		{
			List<int> values = new List<int>();
			List<string> names = new List<string>();
			List<int> colorValues = new List<int>();

			IRasterFunctionInputRecordSet rsWrapper = ArgumentValue as IRasterFunctionInputRecordSet;
			if (rsWrapper != null)
			{
				List<int> keyFieldIndices = GetKeyFieldIndices(rsWrapper);

				// If any key field is missing, the grid starts with empty arrays.
				if (keyFieldIndices != null && keyFieldIndices.Count == _keyRATFieldNames.Count())
				{
					IList<Record> records = rsWrapper.GetRecords();
					for (int i = 0, count = records.Count(); i < count; i++)
					{
						var item = records[i].Values;

						// column order: Value, Name, Red, Green, Blue, Alpha
						values.Add((int)item[keyFieldIndices[0]]);
						names.Add((item[keyFieldIndices[1]] as string));

						// Colors are flattened four per record, so two records give
						// R,G,B,A,R,G,B,A.
						for (int j = 2; j < keyFieldIndices.Count; j++)
							colorValues.Add((int)item[keyFieldIndices[j]]);
					}
				}
			}

			SimpleRATEditor = new SimpleRATEditor();
			SimpleRATEditor.Initialize(
				values.ToArray(),
				names.ToArray(),
				colorValues.ToArray(),
				new string[]
				{
						Host.GetResourceString("{rfx_Value}"),
						Host.GetResourceString("{rfx_ClassName}"),
						Host.GetResourceString("{rfx_Color}")
				},
				Host.GetResourceString("{rfx_Slope}"),
				OnSimpleRATUpdated);
		}

		private void OnSimpleRATUpdated(int[] values, string[] names, int[] colors)
		{
			// Null arrays count as zero. The update is ignored unless there is at least one value,
			// one name per value and four color components per value; for example, 3 values need 3
			// names and 12 colors.
			int valueCount = (values == null) ? 0 : values.Count();
			int nameCount = (names == null) ? 0 : names.Count();
			int colorValueCount = (colors == null) ? 0 : colors.Count();

			// validate size
			if (valueCount <= 0 || valueCount != nameCount || (valueCount * 4) != colorValueCount)
				return;

			if (_keyRATFields == null)
			{
				_keyRATFields = new List<Field>();

				// synthesize the known columns: [ObjectID, Value, ClassName, Red, Green, Blue, Alpha]
				var ff = new Field();
				ff.Name = "ObjectID";
				ff.AliasName = "OID";
				ff.Type = esriFieldType.esriFieldTypeOID;
				_keyRATFields.Add(ff);

				for (int i = 0, count = _keyRATFieldNames.Count(); i < count; i++)
				{
					var f = new Field();
					f.Name = _keyRATFieldNames[i];
					// ClassName gets a 256-length string field, and the other fields get 32-length
					// integer fields.
					f.Length = (i == 1) ? 256 : 32;
					f.Type = (i == 1) ? esriFieldType.esriFieldTypeString : esriFieldType.esriFieldTypeInteger;
					_keyRATFields.Add(f);
				}
			}

			List<Record> records = new List<Record>();
			// j advances four per row, so row i reads colors[4i] to colors[4i+3]. The object ID is
			// the row index starting at 0.
			for (int i = 0, j = 0; i < valueCount; i++)
			{
				records.Add(new Record() { Values = new object[] { i, values[i], names[i], colors[j++], colors[j++], colors[j++], colors[j++] } });
			}

			// The new proxy is the type GetKeyFieldIndices accepts, so the grid can reload it.
			ArgumentValue = new RFxInputRecordSetProxy(_keyRATFields, records);
		}

		private List<int> GetKeyFieldIndices(IRasterFunctionInputRecordSet rsWrapper)
		{
			// Record sets that are not this proxy type yield null and leave the grid empty.
			RFxInputRecordSetProxy v = rsWrapper as RFxInputRecordSetProxy;
			if (v == null)
				return null;

			List<int> indices = new List<int>();
			for (int i = 0, count = _keyRATFieldNames.Count(); i < count; i++)
			{
				indices.Add(v.GetFieldIndex(_keyRATFieldNames[i], (i == 1) ? esriFieldType.esriFieldTypeString : esriFieldType.esriFieldTypeInteger));
				// A single missing field returns null, so a partial mapping never reaches
				// InitSimpleRATEditor.
				if (indices[i] < 0)
					return null;
			}

			return indices;
		}

		#endregion Helper methods
	}
}
