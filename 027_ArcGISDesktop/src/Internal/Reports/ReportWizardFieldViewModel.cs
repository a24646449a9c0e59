/*
 * Holds one field row for the report wizard, and each setter raises change notification through
 * SetProperty. DisplayName is built from the name and alias: alias Population with name POP gives
 * Population {POP}, and an empty alias gives {POP}. The localized add and remove entries show
 * their name alone.
 */
using System;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Reports.LocalResources;


namespace ArcGIS.Desktop.Internal.Reports {
	class ReportWizardFieldViewModel : ViewModelBase {
		private string _name;
		private string _alias;
		private FieldType _type;
		private bool _isSelected;

		public string FieldName { 
			get { return this._name; }
			set { SetProperty(ref _name, value, () => FieldName); }
		}
		public string Alias { 
			get { return this._alias; }
			set { SetProperty(ref _alias, value, () => Alias); }
		}
		public string DisplayName {
			get {
				if (this._name == ReportRes.WizardReportAddItem || this._name == ReportRes.WizardReportRemoveItem) {
					return this._name;
				} else {
					if (string.IsNullOrEmpty(this._alias)) {
						return "{" + this._name + "}";
					} else {
						return this._alias + " {" + this._name + "}";
					}
				}
			}
		}
		public FieldType Type {
			get { return this._type; }
			set { SetProperty(ref _type, value, () => Type); }
		}
		public bool IsSelected {
			get { return this._isSelected; }
			set { SetProperty(ref _isSelected, value, () => IsSelected); }
		}
	}
}
