using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.FieldGroup
{
	//Reflects what the schema contains
	internal class FieldGroupModel
	{
		//CIM fields
		private string _name;//From CIM meta information
		/// <summary>
		/// Starts equal to the name and differs from Name after a rename, until ResetOriginalName
		/// is called.
		/// </summary>
		private string _originalName;//From CIM meta information
		private ObservableCollection<FieldGroupsFieldViewModel> _fields;//New field list between arcObjects and CIM

		//Metadata for figuring out what needs to be done on the database end ie . needs to be moved, renamed, removed, etc
		private bool _isEditingRestrictive = true;

		public FieldGroupModel(string name, ObservableCollection<FieldGroupsFieldViewModel> fields)
		{
			this._name = name;
			this._originalName = name;
			// The caller's collection is stored by reference, so changes made through either side
			// are shared.
			this.Fields = fields;
		}

		public string Name { get { return _name; } set { _name = value; } }

		public string OriginalName { get { return _originalName; } }

		public bool IsEditingRestrictive { get { return _isEditingRestrictive; } set { _isEditingRestrictive = value; } }

		internal ObservableCollection<FieldGroupsFieldViewModel> Fields { get { return _fields; } set { _fields = value; } }

		//Used to keep track of the original base name to allow for proper renaming of the field group

		///<summary>
		/// Reset the name of the field group.
		///</summary>
		public void ResetOriginalName()
		{
			// Once this runs, OriginalName matches Name, so the group no longer reads as renamed.
			_originalName = _name;
		}
	}
}
