using System.Collections.Generic;
using System.Windows.Media;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using ItemType = ArcGIS.Core.CIM.KGPathFilterItemType;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	/// <summary>
	/// Binding object that contains information about the direction in which a relationship type
	/// can be traversed.
	/// </summary>
	public class TraversalDirectionInfoModel : PropertyChangedBase, ISupportTypeUpdate
	{
		private string _type;
		private TraversalDirectionType _traversalDirectionType;
		/// <summary>
		/// A new traversal direction starts marked as the default value. IsDefault is not changed
		/// when the direction is set.
		/// </summary>
		private bool _isDefault = true;
		private bool _isSelected;
		private bool _isTraversalDirectionEditing;
		private bool _isTypeEditing;
		private bool _isEditingEnabled = true;
		private bool _isTypeEditable;
		private bool _isInSearchMode;
		private bool _isInTypeMode;
		private bool _showError = false;

		/// <summary>
		/// Constructor.
		/// </summary>
		public TraversalDirectionInfoModel()
		{ }

		/// <summary>
		/// The type of the item (always relationship).
		/// </summary>
		public ItemType ItemType
		{
			get { return ItemType.Relationship; }
			// Assignments are ignored, so that binding or type-update code which sets ItemType has
			// no effect.
			set { }
			// doesn't need notification, always relationship
		}

		/// <summary>
		/// The type.
		/// </summary>
		public string Type
		{
			get { return _type; }
			// Changing the type clears the error until ValidateType is called again, so a newly
			// chosen type never shows as invalid before validation.
			set { _type = value; NotifyPropertyChanged("Type"); _showError = false; NotifyPropertyChanged("ShowError"); }
		}

		/// <summary>
		/// The traversal direction.
		/// </summary>
		public TraversalDirectionType TraversalDirectionType
		{
			get { return _traversalDirectionType; }
			set { _traversalDirectionType = value; NotifyPropertyChanged("TraversalDirectionType"); }
		}

		/// <summary>
		/// Indicates whether the traversal direction is the default value.
		/// </summary>
		public bool IsDefault
		{
			get { return _isDefault; }
			set { _isDefault = value; NotifyPropertyChanged("IsDefault"); }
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
		/// Indicates whether the control that determines the traversal direction is in editing mode.
		/// </summary>
		public bool IsTraversalDirectionEditing
		{
			get { return _isTraversalDirectionEditing; }
			set { _isTraversalDirectionEditing = value; NotifyPropertyChanged("IsTraversalDirectionEditing"); }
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
		/// Indicates whether editing the type is permitted.
		/// </summary>
		public bool IsTypeEditable
		{
			get { return _isTypeEditable; }
			set { _isTypeEditable = value; NotifyPropertyChanged("IsTypeEditable"); }
		}

		/// <summary>
		/// Indicates whether the traversal direction is the object used in Search mode. Note that in this
		/// mode the "types" will be Relationship and not a data model types.
		/// </summary>
		public bool IsInSearchMode
		{
			get { return _isInSearchMode; }
			set { _isInSearchMode = value; NotifyPropertyChanged("IsInSearchMode"); }
		}

		/// <summary>
		/// Indicates whether the traversal direction is the object displayed in Data Model Configuration mode.
		/// Note that in this mode the "types" will be actual relationship data model types.
		/// </summary>
		public bool IsInTypeMode
		{
			get { return _isInTypeMode; }
			set { _isInTypeMode = value; NotifyPropertyChanged("IsInTypeMode"); }
		}

		/// <summary>
		/// Indicates whether editing the type and traversal direction is allowed. Editing while
		/// a query operation (FindPaths) is in progress is not allowed.
		/// </summary>
		public bool IsEditingEnabled
		{
			get { return _isEditingEnabled; }
			set { _isEditingEnabled = value; NotifyPropertyChanged("IsEditingEnabled"); }
		}

		/// <summary>
		/// The display icon.
		/// </summary>
		public ImageSource DisplayIcon
		{
			get { return Utilities.GetImage("Relationship16"); }
		}

		/// <summary>
		/// Indicates whether the object has a configuration error.
		/// </summary>
		public bool ShowError
		{
			get { return _showError; }
		}

		/// <summary>
		/// A descriptive message about the configuration error present in the object.
		/// </summary>
		public string ErrorMessage
		{
			// There is only one kind of error here, so the message is always the invalid-type
			// text, even when ShowError is false.
			get { return Resources.Ffp_TypeNotValidMessage; }
		}

		/// <summary>
		/// Validates the type.
		/// </summary>
		/// <param name="existingTypes">The existing types to which this objects type should be compared.</param>
		public void ValidateType(List<string> existingTypes)
		{
			// A null type counts as invalid unless the list contains null.
			_showError = !existingTypes.Contains(_type);
			NotifyPropertyChanged("ShowError");
			NotifyPropertyChanged("ErrorMessage");
		}

		/// <summary>
		/// The String representation of the object.
		/// </summary>
		/// <returns>The String representation.</returns>
		public override string ToString()
		{
			// Search mode is checked before type mode, so if both flags are set the search caption
			// is shown.
			if (IsInSearchMode)
			{
				return Resources.Ffp_SearchCaption + " " + Resources.Ffp_RelationshipsCaption;
			}
			else if (IsInTypeMode)
			{
				return Type + " " + Resources.Ffp_RelationshipCaption;
			}
			return base.ToString();
		}
	}
}
