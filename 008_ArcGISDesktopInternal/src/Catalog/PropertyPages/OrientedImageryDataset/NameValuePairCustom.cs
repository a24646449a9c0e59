/*
 * A view model for one editable property row of an oriented imagery dataset, shown either as text
 * or as a number. WPF calls the IDataErrorInfo indexer to validate the row. Each call compares the
 * current value with the dataset's stored value, read from
 * OrientedImageryViewModel.DatasetProperties by PropertyKey, and numeric rows are also
 * range-checked for their key. Validation writes the shared tooltip and error fields, which the UI
 * reads through TooltipMessage and HasInputError. The reset command either restores the stored
 * value or, when nothing differs, puts focus on the editing control.
 */
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Framework;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.OrientedImageryDataset
{
	internal sealed class NameValuePairCustom : NameValuePairViewModel, IDataErrorInfo
	{
		public NameValuePairCustom() { }

		public NameValuePairCustom(string name, string value, string key, bool isNumeric, bool isValueDifferentFromSource = false, bool isValid = true) : base(name, value, isValid)
		{
			_isNumeric = isNumeric;
			_propertyKey = key;
			_isValueDifferentFromSource = isValueDifferentFromSource;
		}

		/// <summary>
		/// The base class gets an empty string, so a numeric row keeps its value only in
		/// PropertyNumericValue.
		/// </summary>
		public NameValuePairCustom(string name, double value, string key, bool isNumeric, bool isValueDifferentFromSource = false, bool isValid = true) : base(name, "", isValid)
		{
			_isNumeric = isNumeric;
			_propertyKey = key;
			_propertyNumericValue = value;
			_isValueDifferentFromSource = isValueDifferentFromSource;
		}

		/// <summary>
		/// NaN stands for "no value", which the indexer reports as an empty-value error; the string
		/// constructor leaves it at NaN.
		/// </summary>
		private double _propertyNumericValue = double.NaN;

		public double PropertyNumericValue 
		{
			get { return _propertyNumericValue; }
			set 
			{
				// HasEdits is only raised when SetProperty reports a real change, and nothing here
				// clears it.
				if (SetProperty(ref _propertyNumericValue, value, () => PropertyNumericValue) && !HasEdits)
					HasEdits = true;
			} 
		}

		private string _propertyKey;
		public string PropertyKey { get { return _propertyKey; } }

		private string _tooltipMessage;
		public string TooltipMessage { get { return _tooltipMessage; } }

		private bool _isNumeric;
		public bool IsNumeric { get { return _isNumeric; } }

		private bool _hasInputError;
		public bool HasInputError { get { return _hasInputError; } }

		private bool _isValueDifferentFromSource;
		public bool IsValueDifferentFromSource
		{
			get { return _isValueDifferentFromSource; }
			set { SetProperty(ref _isValueDifferentFromSource, value); }
		}

		ICommand _resetToSourceValueCmd;
		public ICommand ResetToSourceValueCmd
		{
			get
			{
				if (_resetToSourceValueCmd == null)
				{
					// The command parameter is the editing control, which is passed through to
					// SetPropertyToSource.
					_resetToSourceValueCmd = new RelayCommand((textBox) => { SetPropertyToSource(textBox); }, () => { return true; }, true);
				}
				return _resetToSourceValueCmd;
			}
		}

		/// <summary>
		/// The checks run in order, and the first range the key breaks sets the tooltip and error
		/// flag and returns the message. Keys with no rule always pass and clear both fields. For
		/// example, CameraHeadingKey lets -999 through as an exception, while -1 or 361 fails with
		/// the 0–360 message.
		/// </summary>
		private string NumericValueChecker(double value)
		{
			if (_propertyKey == OrientedImageryUtil.MaximumDistanceKey || _propertyKey == OrientedImageryUtil.VerticalSearchRangeKey || _propertyKey == OrientedImageryUtil.CameraHeightKey || _propertyKey == OrientedImageryUtil.FarDistanceKey)
			{
				if (value < 0)
				{
					_tooltipMessage = LocalResources.OrientedImageryLayerRes.OutOfRangeLowerBound;			
					_hasInputError = true;
					return TooltipMessage;
				}
			}
			if(_propertyKey == OrientedImageryUtil.CoveragePercentKey)
			{
				if (value < -50 || value > 50)
				{
					_tooltipMessage = string.Format(LocalResources.OrientedImageryLayerRes.OutOfRange2Bounds, -50, 50);
					_hasInputError = true;
					return TooltipMessage;
				}		
			}
			if (_propertyKey == OrientedImageryUtil.CameraHeadingKey)
			{
				if ((value < 0 && value != -999) || value > 360)
				{
					_tooltipMessage = string.Format(LocalResources.OrientedImageryLayerRes.OutOfRange2Bounds, 0, 360);
					_hasInputError = true;
					return TooltipMessage;
				}
			}
			if(_propertyKey == OrientedImageryUtil.CameraRollKey)
			{
				if (value < -90 || value > 90)
				{
					_tooltipMessage = string.Format(LocalResources.OrientedImageryLayerRes.OutOfRange2Bounds, -90, 90);
					_hasInputError = true;
					return TooltipMessage;
				}
			}
			if(_propertyKey == OrientedImageryUtil.CameraPitchKey || _propertyKey == OrientedImageryUtil.VFOVKey)
			{
				if (value < 0 || value > 180)
				{
					_tooltipMessage = string.Format(LocalResources.OrientedImageryLayerRes.OutOfRange2Bounds, 0, 180);
					_hasInputError = true;
					return TooltipMessage;
				}
			}
			if (_propertyKey == OrientedImageryUtil.HFOVKey)
			{
				if (value < 0 || value > 360)
				{
					_tooltipMessage = string.Format(LocalResources.OrientedImageryLayerRes.OutOfRange2Bounds, 0, 360);
					_hasInputError = true;
					return TooltipMessage;
				}
			}
			if (_propertyKey == OrientedImageryUtil.ImageRotationKey)
			{
				if (value < -360 || value > 360)
				{
					_tooltipMessage = string.Format(LocalResources.OrientedImageryLayerRes.OutOfRange2Bounds, -360, 360);
					_hasInputError = true;
					return TooltipMessage;
				}
			}

			_tooltipMessage = null;
			_hasInputError = false;
			return TooltipMessage;
		}
		
		/// <summary>
		/// The stored value is written back through the public setters, so change notifications
		/// fire; for a numeric row, a changed value also sets HasEdits.
		/// </summary>
		private void SetPropertyToSource(object element)
		{
			if(IsValueDifferentFromSource)
			{
				if (IsNumeric)
				{
					PropertyNumericValue = Convert.ToDouble(OrientedImageryViewModel.DatasetProperties.GetValue(PropertyKey));
				}
				else
				{
					PropertyValue = Convert.ToString(OrientedImageryViewModel.DatasetProperties.GetValue(PropertyKey));
				}

				IsValueDifferentFromSource = false;
			}
			else
			{
				(element as UIElement).Focus();

				// If the values already match, the button acts as a shortcut into the editor, and
				// a combo box also opens its list.
				if(element is ComboBox)
				{
					(element as ComboBox).IsDropDownOpen = true;
				}
			}
		}

		#region IDataErrorInfo
		public string Error { get { return null; } }

		/// <summary>
		/// columnName is ignored, so every bound column gets the same result. Re-evaluating keeps
		/// IsValueDifferentFromSource current for the reset command.
		/// </summary>
		public string this[string columnName]
		{
			get
			{
				if (_isNumeric)
				{
					if (double.IsNaN(PropertyNumericValue))
					{
						// This writes the backing field directly, so no change notification is
						// raised for this flag here.
						_isValueDifferentFromSource = true;
						_tooltipMessage = LocalResources.OrientedImageryLayerRes.EmptyValueError;
						_hasInputError = true;
						return TooltipMessage;
					}

					double numericValue = PropertyNumericValue;
					double sourceValue = Convert.ToDouble(OrientedImageryViewModel.DatasetProperties.GetValue(PropertyKey));

					// This uses exact double equality, so any tiny difference from the stored
					// value counts as different.
					IsValueDifferentFromSource = numericValue == sourceValue ? false : true;

					return NumericValueChecker(numericValue);
				}
				else
				{
					string currValue = PropertyValue;
					string sourceValue = OrientedImageryViewModel.DatasetProperties.GetValue(PropertyKey).ToString();

					// Text rows only track whether they differ from the source. They return no
					// error and leave the tooltip and error flag as they were.
					IsValueDifferentFromSource = sourceValue.Equals(currValue) ? false : true;
				}
				return null;
			}
		}
		#endregion IDataErrorInfo
	}
}
