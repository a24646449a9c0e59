/*
 * Value table that can be edited as a matrix in a popup. Opening fills the matrix view model from
 * the table's rows, with column headings from the first column's choices and row headings from the
 * second's. Closing the popup after the matrix changed writes the matrix raw data back through
 * setValueRaw and tells the host.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace Geoprocessing.Controls
{
	[gpControl("component/gpValueTable.xaml")]
	internal sealed class gpValueTableMatrix : gpValueTable
	{
		/// <summary>
		/// SS Matrix methied
		/// </summary>
		public ICommand OnLoadMatrix
		{
			get
			{
				return new ArcGIS.Desktop.Framework.RelayCommand(() => UpdateValuesOpen(), () => CanOnOpenImpl());
			}
		}
		public ICommand OnCloseMatrix
		{
			get
			{
				return new ArcGIS.Desktop.Framework.RelayCommand(() => UpdateValuesClose(), () => CanOnOpenImpl());
			}
		}
		private bool _isPopOpen     = false;
		public bool IsPopOpen
		{
			get
			{
				return _isPopOpen;
			}
			set
			{
				_isPopOpen = value;
				notify(() => IsPopOpen);
				if (_isPopOpen == false && _ssMatrixVM.HasChangedMatrix == true)
				{
					UpdateValuesClose();
					_ssMatrixVM.HasChangedMatrix = false;
				}
			}
		}
		public string AutomationId =>
			_typeXml.Attribute("name")?.Value;

		/// <summary>
		/// Opening needs exactly three columns, with choice lists on the first two; any exception
		/// also disables it.
		/// </summary>
		private bool CanOnOpenImpl()
		{
			try
			{
				if (Columns.Count == 3)
				{
					if (Columns[0].ChoiceList == null || Columns[1].ChoiceList == null)
					{
						return false;
					}
					else
					{
						return true;
					}
				}
				else
				{
					return false;
				}

			}
			catch {
				return false;
			}
		}

		/// <summary>
		/// SsMatrix property handle
		/// </summary>
		public ssMatrixViewModel ssMatrixVM
		{
			get
			{
				return this._ssMatrixVM;
			}
			set
			{
				this._ssMatrixVM = value;

				notify(() => ssMatrixVM);
			}
		}
		private ssMatrixViewModel _ssMatrixVM = new ssMatrixViewModel();

		/// <summary>
		/// Does not clear HasChangedMatrix; only the IsPopOpen setter resets it after writing back.
		/// </summary>
		private void UpdateValuesClose()
		{
			if (_ssMatrixVM.HasChangedMatrix == true)
			{
				var newValue = _ssMatrixVM.GetRawData();
				setValueRaw(newValue);
				_host.UpdateValue(this);
			}
		}
		private void UpdateValuesOpen()
		{
			// Any failure is swallowed, leaving the popup closed.
			try
			{
				var inputValues = new Dictionary<string, double>();
				var inputColumns = Columns[0].ChoiceList.Select(x => x.Text).ToList();
				if (_ssMatrixVM.CreateColumns(inputColumns) == true)
				{
					var inputRows = Columns[1].ChoiceList.Select(x => x.Text).ToList();

					// Each row whose first two values are known headings and whose third parses as
					// a double becomes an entry keyed "column;row": A, B, 0.5 gives "A;B" = 0.5.
					// Other rows are skipped.
					foreach (var row in Items)
					{
						var rowName = row.Items[0].Value + ";" + row.Items[1].Value;
						double res = 0;
						if (inputColumns.Contains(row.Items[0].Value) && inputRows.Contains(row.Items[1].Value) && double.TryParse(row.Items[2].Value, out res))
						{
							inputValues[rowName] = res;
						}
					}
					_ssMatrixVM.SetValuesInMatrix(inputRows, inputValues);

					notify(() => ssMatrixVM);
					this.IsPopOpen = true;
				}
			}
			catch
			{

			}
		}
		protected override void update_layout(int column)
		{
			this.ControlLayout = "VALUETABLE-MATRIX";
		}
	}
}
