/*
 * Holds one property row of a field, as a name and a value shown through a display template, along
 * with the choice lists and integer bounds that template may use. Setting the display template
 * also resets the value to that template's default. For this reason the constructor assigns the
 * template first and the supplied value second, so the caller's value is the one that stays.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Core;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Editing.Attributes;

namespace ArcGIS.Desktop.Internal.Catalog.Wizards
{
	public class FieldProperty : PropertyChangedBase, ICloneable
	{
		private string _propertyName;
		private object _propertyValue;
		private int _displayTrigger;
		private fieldPropertyType _fieldPropertyType;
		private ObservableCollection<KeyValuePair<string, bool>> _yesNoList;
		private ObservableCollection<string> _comboBoxValues;
		private ObservableDictionary<string, object> _comboBoxDictionaryValues;
		private int _minimumValue;
		private int _maximumValue;

		/// <summary>
		/// The value passed here overrides the default that the DisplayTrigger assignment just
		/// wrote. Dictionary entries are copied one by one into a new observable dictionary, and a
		/// null list or dictionary gives an empty collection.
		/// </summary>
		public FieldProperty(string name, 
			                  object value,
			                  propertyDisplayType displayType,
			                  fieldPropertyType type, 
			                  List<string> comboBoxValues = null,
			                  Dictionary<string, object> comboBoxDictionaryValues = null)
		{
			DisplayTrigger = (int)displayType;
			PropertyName = name;
			PropertyValue = value;
			FieldPropertyType = type;
			if (comboBoxValues == null)
			{
				ComboBoxValues = new ObservableCollection<string>();
			}
			else
			{
				ComboBoxValues = comboBoxValues.ToObservableCollection();
			}
			ComboBoxDictionaryValues = new ObservableDictionary<string, object>();
			if (comboBoxDictionaryValues != null)
			{
				foreach (KeyValuePair<string, object> pair in comboBoxDictionaryValues)
				{
					this.ComboBoxDictionaryValues.Add(pair.Key, pair.Value);
				}
			}
			InitializeYesNoList();
		}

		/// <summary>
		/// Unlike PropertyValue, this setter raises no change notification, so a bound view won't
		/// refresh if the name changes after binding.
		/// </summary>
		public string PropertyName
		{
			get { return _propertyName; }
			set
			{
				_propertyName = value;
			}
		}

		/// <summary>
		/// This only works while the value is a boxed bool, such as the true that the Yes/No
		/// template sets. false maps to the localized No, and anything else that casts maps to Yes.
		/// </summary>
		public string BooleanPropertyValue
		{
			get
			{
				return ((bool)(_propertyValue)) == false
						   ? LocalResources.CreateFeatureClassWizardRes.No
						   : LocalResources.CreateFeatureClassWizardRes.Yes;
			}
		}

		public object PropertyValue
		{
			get { return _propertyValue; }
			set
			{
				SetProperty(ref _propertyValue, value, "PropertyValue");
			}
		}

		/// <summary>
		/// The switch runs on every assignment, even when the value hasn't changed. Setting
		/// BooleanYesNoComboTemplate gives true, the date picker and Int32 templates keep the
		/// current value, and every other template clears the value to an empty string.
		/// </summary>
		public int DisplayTrigger
		{
			get { return _displayTrigger; }
			set
			{
				SetProperty(ref _displayTrigger, value, "DisplayTrigger");
				switch ((propertyDisplayType)value)
				{
					case propertyDisplayType.EditablePropertyNameTemplate:
						PropertyValue = string.Empty;
						break;
					case propertyDisplayType.BooleanYesNoComboTemplate:
						PropertyValue = true;
						break;
					case propertyDisplayType.ReadOnlyPropertyNameTemplate:
						PropertyValue = string.Empty;
						break;
					case propertyDisplayType.ComboBoxTemplate:
						PropertyValue = string.Empty;
						break;
					case propertyDisplayType.ComboBoxDictionaryTemplate:
						PropertyValue = string.Empty;
						break;
					case propertyDisplayType.EditableDatePickerTemplate:
					case propertyDisplayType.EditableInt32EditBoxTemplate:
						break;
					default:
						PropertyValue = string.Empty;
						break;
				}
			}
		}

		public ObservableCollection<KeyValuePair<string, bool>> YesNoList
		{
			get { return _yesNoList; }
			set { _yesNoList = value; }
		}

		public ObservableCollection<string> ComboBoxValues
		{
			get { return _comboBoxValues; }
			set { _comboBoxValues = value; }
		}

		public ObservableDictionary<string, object> ComboBoxDictionaryValues
		{
			get { return _comboBoxDictionaryValues; }
			set { _comboBoxDictionaryValues = value; }
		}

		internal fieldPropertyType FieldPropertyType
		{
			get { return _fieldPropertyType; }
			set { _fieldPropertyType = value; }
		}

		/// <summary>
		/// Each entry pairs a localized label with the bool stored in PropertyValue, so a combo box
		/// can show the text and bind the flag.
		/// </summary>
		private void InitializeYesNoList()
		{
			YesNoList = new ObservableCollection<KeyValuePair<string, bool>>();
			YesNoList.Add(new KeyValuePair<string, bool>(LocalResources.CreateFeatureClassWizardRes.Yes, true));
			YesNoList.Add(new KeyValuePair<string, bool>(LocalResources.CreateFeatureClassWizardRes.No, false));
		}

		public int MinimumValue
		{
			get { return _minimumValue; }
			set { SetProperty(ref _minimumValue, value, "MinimumValue"); }
		}

		public int MaximumValue
		{
			get { return _maximumValue; }
			set { SetProperty(ref _maximumValue, value, "MaximumValue"); }
		}

		public override string ToString()
		{
			return LocalResources.CreateFeatureClassWizardRes.FieldProperty;
		}

		/// <summary>
		/// MemberwiseClone is shallow, so the clone and the original share the same YesNoList,
		/// ComboBoxValues and ComboBoxDictionaryValues instances.
		/// </summary>
		public object Clone()
		{
			return this.MemberwiseClone();
		}
	}

}
