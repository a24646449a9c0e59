using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Media;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using ItemType = ArcGIS.Core.CIM.KGPathFilterItemType;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	/// <summary>
	/// Binding object that contains information about a properties that make up a time event.
	/// </summary>
	public class TimeEventInfoModel : PropertyChangedBase, ISupportTypeUpdate
	{
		private ItemType _itemType;
		/// <summary>
		/// The type is kept by name so it can be bound and compared without holding a data model
		/// object.
		/// </summary>
		private string _type; // can't use entity/relationship, used to bind by name
		private string _startTimePropertyName;
		private string _endTimePropertyName;
		private TimeEventCategory _category;
		private bool _isSelected = false;
		private bool _isTypeEditing;
		private bool _isStartTimeEditing;
		private bool _isEndTimeEditing;
		private bool _isInSearchMode;
		// both the field properties should be selected from these values
		private List<string> _validProperties = new List<string> (); // must alway be sorted
		private ObservableCollection<string> _availableProperties = new ObservableCollection<string> ();
		/// <summary>
		/// The warning starts on, which matches the starting state where neither time property is
		/// set and the model is not in search mode.
		/// </summary>
		private bool _showWarning = true;

		/// <summary>
		/// Constructor.
		/// </summary>
		public TimeEventInfoModel()
		{ }

		/// <summary>
		/// The type of the item.
		/// </summary>
		public ItemType ItemType
		{
			get { return _itemType; }
			set { _itemType = value; NotifyPropertyChanged("ItemType"); }
		}

		/// <summary>
		/// The type.
		/// </summary>
		public string Type
		{
			get { return _type; }
			set { _type = value; NotifyPropertyChanged("Type"); }
		}

		/// <summary>
		/// The property name of the start time. Must have a value if EndTimePropertyName
		/// does not.
		/// </summary>
		public string StartTimePropertyName
		{
			get { return _startTimePropertyName; }
			// The category and the warning are both recomputed from the start and end names
			// together, so setting either name updates them.
			set { _startTimePropertyName = value; NotifyPropertyChanged("StartTimePropertyName"); CheckCategory(); CheckWarning(); }
		}

		/// <summary>
		/// The property name of the end time. Must have a value if StartTimePropertyName
		/// does not.
		/// </summary>
		public string EndTimePropertyName
		{
			get { return _endTimePropertyName; }
			set { _endTimePropertyName = value; NotifyPropertyChanged("EndTimePropertyName"); CheckCategory(); CheckWarning(); }
		}

		/// <summary>
		/// The category of the time event.
		/// </summary>
		public TimeEventCategory Category
		{
			get { return _category; }
			set { _category = value; NotifyPropertyChanged("Category"); }
		}

		/// <summary>
		/// Indicates whether the object is selected.
		/// </summary>
		public bool IsSelected
		{
			get { return _isSelected; }
			set { _isSelected = value; NotifyPropertyChanged("IsSelected"); }
		}

		/// <summary>
		/// Indicates whether the control that determines the type is in editing mode.
		/// </summary>
		public bool IsTypeEditing
		{
			get { return _isTypeEditing; }
			set { _isTypeEditing = value; NotifyPropertyChanged("IsTypeEditing"); }
		}

		/// <summary>
		/// Indicates whether the configuration for start time is in editing mode.
		/// </summary>
		public bool IsStartTimeEditing
		{
			get { return _isStartTimeEditing; }
			set
			{
				_isStartTimeEditing = value;
				NotifyPropertyChanged("IsStartTimeEditing");
				// when in editing mode, ensure that the available properties are appropriate and will not conflict with other
				// configuration values
				if (_isStartTimeEditing)
				{
					// The list is only rebuilt when editing starts. It leaves out the property
					// chosen for end time, so start and end can never be given the same property.
					_availableProperties.Clear();
					foreach (string property in _validProperties)
					{
						// A null end name excludes nothing, so every valid property is offered.
						if (property != _endTimePropertyName)
						{
							_availableProperties.Add(property);
						}
					}
				}
			}
		}

		/// <summary>
		/// Indicates whether the configuration for end time is in editing mode.
		/// </summary>
		public bool IsEndTimeEditing
		{
			get { return _isEndTimeEditing; }
			set {
				_isEndTimeEditing = value;
				NotifyPropertyChanged("IsEndTimeEditing");
				// when in editing mode, ensure that the available properties are appropriate and will not conflict with other
				// configuration values
				if (_isEndTimeEditing)
				{
					_availableProperties.Clear();
					foreach (string property in _validProperties)
					{
						if (property != _startTimePropertyName)
						{
							_availableProperties.Add(property);
						}
					}
				}
			}
		}

		/// <summary>
		/// Indicates whether the property event is the object used in Search mode. Note that in this
		/// mode the "types" will be Entity and Relationship and not actual data model types. For that
		/// reason the warning that the type has no time configuration is suppressed.
		/// </summary>
		public bool IsInSearchMode
		{
			get { return _isInSearchMode; }
			set { _isInSearchMode = value; NotifyPropertyChanged("IsInSearchMode"); CheckWarning(); }
		}

		/// <summary>
		/// The display icon based on the item type.
		/// </summary>
		public ImageSource DisplayIcon
		{
			get
			{
				if (_itemType == ItemType.Entity)
				{
					return Utilities.GetImage("Entity16");
				}
				else
				{
					return Utilities.GetImage("Relationship16");
				}
			}
		}

		/// <summary>
		/// Indicates whether the object has a configuration warning.
		/// </summary>
		public bool ShowWarning
		{
			get { return _showWarning; }
			set { _showWarning = value; NotifyPropertyChanged("ShowWarning"); NotifyPropertyChanged("WarningSummary"); }
		}

		/// <summary>
		/// A concise summary of the configuration warning present in the object.
		/// </summary>
		public string WarningSummary
		{
			// The placeholder is filled with the type name whether or not a warning is shown.
			get { return string.Format(Resources.Ffp_TimeEventPropertiesNotSetWarning, _type); }
		}

		/// <summary>
		/// The valid properties that can be chosen from. Must be sorted.
		/// </summary>
		public List<string> ValidProperties
		{
			get { return _validProperties; }
			// The new list replaces the old one without being sorted or checked.
			// AvailableProperties is only rebuilt when an editing flag next becomes true.
			set { _validProperties = value; NotifyPropertyChanged("ValidProperties"); }
		}

		/// <summary>
		/// The properties that are currently available for selection.
		/// </summary>
		public ObservableCollection<string> AvailableProperties
		{
			get { return _availableProperties; }
		}

		// sets the category based on the current settings (general warning, not error)
		private void CheckCategory()
		{
			if (string.IsNullOrEmpty(_startTimePropertyName) && string.IsNullOrEmpty(_endTimePropertyName))
			{
				// For example, with only the start time set, the category is Punctual; with both
				// set, it is Durative.
				Category = TimeEventCategory.None;
			}
			else if (!string.IsNullOrEmpty(_startTimePropertyName) && !string.IsNullOrEmpty(_endTimePropertyName))
			{
				Category = TimeEventCategory.Durative;
			}
			else
			{
				Category = TimeEventCategory.Punctual;
			}
		}

		// checks whether the type is in warning state
		private void CheckWarning()
		{
			// in some cases the end user will not want to configure time, this is a warning, not an error
			ShowWarning = !_isInSearchMode && string.IsNullOrEmpty(_startTimePropertyName) && string.IsNullOrEmpty(_endTimePropertyName);
		}
	}
}
