using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Aviation.Models
{
	/// <summary>
	/// Key value pair where the value(s) is a list of strings.
	/// </summary>
	internal class KeyListPair
	{
		private string _Key;
		private List<string> _OriginalValues;
		private List<string> _Values;
		private bool _Modified;

		public KeyListPair(string key, List<string> values)
		{
			_Key = key;
			_OriginalValues = new List<string>(values.AsEnumerable());
			_Values = new List<string>(values.AsEnumerable());
		}

		public string Key
		{
			get
			{
				return _Key;
			}
		}

		public bool ValuesModified
		{
			get
			{
				return _Modified;
			}
		}

		/// <summary>
		/// Check if values were modified.
		/// </summary>
		private void CheckIfValuesModified()
		{
			bool bModified = false;

			// Equal counts alone do not mean unchanged, so each current value is looked up in the
			// originals; AddValue blocks duplicates, so this membership test covers the values
			// added through it.
			if (_Values.Count == _OriginalValues.Count)
			{
				foreach (string sValue in _Values)
				{
					if (!_OriginalValues.Contains(sValue))
					{
						bModified = true;
						break;
					}
				}
			}
			else
			{
				// Any count difference counts as modified without comparing contents.
				bModified = true;
			}

			_Modified = bModified;

		}

		/// <summary>
		/// Get the values of this key.
		/// </summary>
		/// <returns>Values of this key.</returns>
		public List<string> GetValues()
		{
			// Returns a copy so callers cannot change the list behind the modified flag.
			List<string> lstValue = new List<string>();
			foreach (string sValue in _Values)
			{
				lstValue.Add(sValue);
			}
			return lstValue;
		}

		/// <summary>
		/// Add a value to this key.
		/// </summary>
		/// <param name="value">Value to add.</param>
		public void AddValue(string value)
		{
			// Duplicates are ignored, so adding an existing value changes nothing and leaves the
			// flag as is.
			if (!_Values.Contains(value))
			{
				_Values.Add(value);
				CheckIfValuesModified();
			}
		}

		/// <summary>
		/// Remove a value to this key.
		/// </summary>
		/// <param name="value">Value to remove.</param>
		public void RemoveValue(string value)
		{
			if (_Values.Contains(value))
			{
				_Values.Remove(value);
				CheckIfValuesModified();
			}
		}

		/// <summary>
		/// Reset the value changes back to the original values.
		/// </summary>
		public void UndoValueChanges()
		{
			if (_Modified)
			{
				_Values.Clear();
				_Values = null;
				// A fresh copy keeps the originals from being altered by later edits; the recheck
				// then clears the flag.
				_Values = new List<string>(_OriginalValues);
				CheckIfValuesModified();
			}
		}
	}
}
