/*
 * One named setting of a wizard column: a label, a value of any type, a display trigger number and
 * its kind. Only PropertyValue raises change notifications, and Field listens to those on its
 * default and length entries. The label, trigger and kind are plain fields set by the constructor.
 * Each instance also carries its own Yes/No list for boolean editors.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq.Expressions;

using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Catalog.Wizards.CreateFeatureClass
{
	internal class FieldProperty : PropertyChangedBase
	{
        private string _propertyName;
        private object _propertyValue;
        private int _displayTrigger;
        private ObservableCollection<KeyValuePair<string, bool>> _yesNoList;
        private fieldPropertyType _fieldPropertyType;

        public FieldProperty(string name, object value, int displayType, 
            fieldPropertyType type) : base()
        {
            this.PropertyName = name;
            // The value goes through its setter, but no handler can be attached yet during
            // construction.
            this.PropertyValue = value;
            this.DisplayTrigger = displayType;
            this.FieldPropertyType = type;
            this.InitializeYesNoList();
        }

		public string PropertyName
		{
			get
			{
				return this._propertyName;
			}
			set
			{
				this._propertyName = value;
			}
		}

        public string BooleanPropertyValue
        {
            get
            {
                // Meaningful only for entries holding a bool, since any other value fails the
                // cast; false shows the localized No and true shows Yes.
                return ((bool)_propertyValue == false ? LocalResources.CreateFeatureClassWizardRes.No : LocalResources.CreateFeatureClassWizardRes.Yes);
            }
        }

        public object PropertyValue
        {
            get
            {
                return this._propertyValue;
            }
            set
            {
                this.SetProperty(ref this._propertyValue, value, () => PropertyValue);
            }
        }

        public int DisplayTrigger
        {
            get
            {
                return this._displayTrigger;
            }
            set
            {
                this._displayTrigger = value;
            }
        }

        public ObservableCollection<KeyValuePair<string, bool>> YesNoList
        {
            get
            {
                return this._yesNoList;
            }
            set
            {
                this._yesNoList = value;
            }
        }

        internal fieldPropertyType FieldPropertyType
        {
            get
            {
                return this._fieldPropertyType;
            }
            set
            {
                this._fieldPropertyType = value;
            }
        }

        private void InitializeYesNoList()
        {
            // A fresh two-entry list per instance, pairing the localized Yes with true and No with
            // false.
            this.YesNoList = new ObservableCollection<KeyValuePair<string, bool>>();
            this.YesNoList.Add(new KeyValuePair<string, bool>(LocalResources.CreateFeatureClassWizardRes.Yes, true));
            this.YesNoList.Add(new KeyValuePair<string, bool>(LocalResources.CreateFeatureClassWizardRes.No, false));
        }
	}
}
