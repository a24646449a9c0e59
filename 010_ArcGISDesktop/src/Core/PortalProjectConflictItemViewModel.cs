/*
 * Prepares the display state for one item in a portal project conflict resolution dialog. The
 * constructor copies values from a ConflictItem, turns its Unix-seconds modification time into
 * local time and fills the list of selectable directions. It then calls SetDetailTabValues, which
 * picks the change icon, change text, brush, outcome text and time caption from three inputs:
 * whether the item conflicts, which direction applies, and the item's original save action. Every
 * settable property goes through SetProperty, so bound views are notified. A value converter maps
 * a ConflictResolutionDirection to the checked state of three named radio buttons.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core.Properties;
using ArcGIS.Desktop.Internal.Core.Utilities;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace ArcGIS.Desktop.Core
{
	/// <summary>
	/// One row of the conflict dialog. Its detail values depend on fields set in the constructor,
	/// so they are only consistent once construction finishes.
	/// </summary>
	internal class PortalProjectConflictItemViewModel : ViewModelBase
	{
		/// <summary>
		/// Filled once by PopulateSaveActionCategories during construction; replacing it through
		/// the setter notifies bindings of the new collection.
		/// </summary>
		private ObservableCollection<ConflictResolutionDirection> _saveActionCategories = new ObservableCollection<ConflictResolutionDirection>();
		private string _itemTypeID;
		private ImageSource _itemImageSource;
		private string _name;

		/// <summary>
		/// Conflicting items always start with Push as their direction, whatever direction the item
		/// carries; non-conflicting items keep the item's own direction.
		/// </summary>
		public PortalProjectConflictItemViewModel(ConflictItem item)
		{
			_conflictItem = item;
			_path = item.item.Path;
			if (item.hasConflict)
			{
				_conflictResolutionDirection = ConflictResolutionDirection.Push;

			}
			else
			{
				_conflictResolutionDirection = item.conflictResolutionDirection;
			}

			// Zero means no modification time. The field then stays at DateTime.MinValue and
			// IsLastModifiedTimeValid stays false, which BulletContentModifiedTime relies on to
			// return an empty string.
			if (item.lastModifiedTime != 0)
			{
				// The value counts seconds since the Unix epoch in UTC, so 86400 becomes
				// 1970-01-02 00:00 UTC before the local conversion.
				DateTime theTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(item.lastModifiedTime);
				theTime = TimeZoneInfo.ConvertTimeFromUtc(theTime, TimeZoneInfo.Local);
				_lastModifiedDateTime = theTime;
				IsLastModifiedTimeValid = true;
			}
			_lastModifiedBy = item.lastModifiedBy;
			_itemTypeID = item.item.TypeID;
			_projectItemID = item.item.ID;
			_conflictResolutionItemType = item.conflictResolutionItemType;
			_name = item.item.Name;
			_hasConflict = item.hasConflict;
			_hasPullsNoConflicts = item.hasPullsNoConflict;
			_hasPushesNoConflicts = item.hasPushesNoConflict;
			// The icon is chosen only by the item's type ID.
			_itemImageSource = ProjectImage.GetImage(_itemTypeID);

			// These three calls come after all fields are assigned because SetDetailTabValues
			// reads _conflictItem, _hasConflict, the flags and _lastModifiedBy. The diagnostic
			// selection takes the item's raw direction, so for a conflicting item it can differ
			// from ConflictResolutionDirection, which was set to Push.
			PopulateSaveActionCategories();
			SelectedDiagnosticSaveActionCategory = item.conflictResolutionDirection;
			SetDetailTabValues();
		}

		public string Path => _path;

		public string Name => _name;

		public string ProjectItemID
		{
			get => _projectItemID;
			set => SetProperty(ref _projectItemID, value);
		}

		public ConflictResolutionItemType ConflictResolutionItemType
		{
			get => _conflictResolutionItemType;
			set => SetProperty(ref _conflictResolutionItemType, value);
		}

		public ImageSource ItemImageSource
		{
			get => _itemImageSource;
			set => SetProperty(ref _itemImageSource, value);
		}

		/// <summary>
		/// Formatted with the current culture's general pattern. When no time was supplied this
		/// formats DateTime.MinValue rather than an empty string.
		/// </summary>
		public string LastModifiedDateTimeString => _lastModifiedDateTime.ToString("G");

		public string LastModifiedDateTimeDisplayString
		{
			get => _lastModifiedDateTimeDisplayString;
			set => SetProperty(ref _lastModifiedDateTimeDisplayString, value);
		}

		public string BulletContentModifiedTime
		{
			get
			{
				// DateTime.MinValue is the field's default, so this detects the case where the
				// constructor saw a zero time.
				if (_lastModifiedDateTime == DateTime.MinValue)
					return string.Empty;
				return string.Format(Resources.LastModifiedTimeText, LastModifiedDateTimeString);
			}
		}

		public string BulletContentModifiedBy
		{
			get
			{
				// A null or empty user name falls through to the deletion message instead.
				if (!string.IsNullOrEmpty(LastModifiedBy))
					return string.Format(Resources.PortalProjectConflictResolutionDlg_SomeoneModifiedThisItem, LastModifiedBy);
				return Resources.PortalProjectConflictResolutionDlg_AnotherUserDeletedThis;
			}
		}

		public string LastModifiedBy
		{
			get => _lastModifiedBy;
			set => SetProperty(ref _lastModifiedBy, value);
		}

		public bool HasConflict
		{
			get => _hasConflict;
			set => SetProperty(ref _hasConflict, value);
		}

		public bool HasPullsNoConflict
		{
			get => _hasPullsNoConflicts;
			set => SetProperty(ref _hasPullsNoConflicts, value);
		}

		public bool HasPushesNoConflict
		{
			get => _hasPushesNoConflicts;
			set => SetProperty(ref _hasPushesNoConflicts, value);
		}

		public ConflictResolutionDirection ConflictResolutionDirection
		{
			get => _conflictResolutionDirection;
			set => SetProperty(ref _conflictResolutionDirection, value);
		}

		public ObservableCollection<ConflictResolutionDirection> SaveActionCategories
		{
			get => _saveActionCategories;
			set => SetProperty(ref _saveActionCategories, value);
		}

		public ConflictResolutionDirection SelectedDiagnosticSaveActionCategory
		{
			get => _selectedDiagnosticSaveActionCategory;
			set => SetProperty(ref _selectedDiagnosticSaveActionCategory, value);
		}

		public bool UseDiagnosticConflictResolutionValue
		{
			get => _useDiagnosticConflictResolutionValue;
			set => SetProperty(ref _useDiagnosticConflictResolutionValue, value);
		}

		public string PushItemHelpText
		{
			// Each help text is the resource caption followed by a space and the item name.
			get => Resources.PortalProjectConflictResolutionDlgView_PushButtonText + " " + Name;
		}

		public string PullItemHelpText
		{
			get => Resources.PortalProjectConflictResolutionDlgView_PullButtonText + " " + Name;
		}

		public string KeepLocalItemHelpText
		{
			get => Resources.PortalProjectConflictResolutionDlgView_KeepLocalButtonText + " " + Name;
		}

		public string ItemTypeID
		{
			get => _itemTypeID;
			set => SetProperty(ref _itemTypeID, value);
		}

		public ImageSource ChangeImageSource
		{
			get => _changeImageSource;
			set => SetProperty(ref _changeImageSource, value);
		}

		public string ChangeText
		{
			get => _changeText;
			set => SetProperty(ref _changeText, value);
		}

		public Brush ChangeBrush
		{
			get => _changeBrush;
			set => SetProperty(ref _changeBrush, value);
		}

		public string OutcomeText
		{
			get => _outcomeText;
			set => SetProperty(ref _outcomeText, value);
		}

		public ConflictItem ConflictItem
		{
			get => _conflictItem;
			set => SetProperty(ref _conflictItem, value);
		}

		public bool IsLastModifiedTimeValid
		{
			get => _isLastModifiedTimeValid;
			set => SetProperty(ref _isLastModifiedTimeValid, value);
		}

		#region Private Methods
		/// <summary>
		/// Backing fields for the properties above; SetDetailTabValues reads several of them
		/// directly, bypassing the getters.
		/// </summary>
		private string _projectItemID;
		private string _path;
		private DateTime _lastModifiedDateTime;
		private string _lastModifiedDateTimeDisplayString;
		private string _lastModifiedBy;
		private bool _hasConflict;
		private bool _hasPullsNoConflicts;
		private bool _hasPushesNoConflicts;
		private ConflictResolutionDirection _selectedDiagnosticSaveActionCategory;

		private ConflictResolutionItemType _conflictResolutionItemType;
		private ImageSource _changeImageSource;
		private string _changeText;
		private Brush _changeBrush;
		private ConflictResolutionDirection _conflictResolutionDirection;
		private ConflictItem _conflictItem;
		private string _outcomeText;
		private bool _isLastModifiedTimeValid;
		private bool _useDiagnosticConflictResolutionValue;

		/// <summary>
		/// Adds five directions, and their order here is the order in which they are listed.
		/// Because it only appends, calling it twice would duplicate entries.
		/// </summary>
		private void PopulateSaveActionCategories()
		{
			SaveActionCategories.Add(ConflictResolutionDirection.Conflict);
			SaveActionCategories.Add(ConflictResolutionDirection.Pull);
			SaveActionCategories.Add(ConflictResolutionDirection.Push);
			SaveActionCategories.Add(ConflictResolutionDirection.Ignore);
			SaveActionCategories.Add(ConflictResolutionDirection.Undefined);
		}

		/// <summary>
		/// Derives the detail tab values from the current state and can be called again after the
		/// direction changes. The Pull test runs before the Push test, so when both the pull flag
		/// and the push flag are true the Pull branch wins. When neither test matches, for example
		/// with Ignore and both flags false, a non-conflicting item only gets OutcomeText, a
		/// conflicting item gets nothing, and earlier values remain.
		/// </summary>
		internal void SetDetailTabValues()
		{
			if (!HasConflict)
			{
				OutcomeText = Resources.PortalProjectConflictResolutionDlg_NoConflict;
				// Pulling shows the server's modification time and describes the change another
				// user made.
				if (ConflictResolutionDirection == ConflictResolutionDirection.Pull || _hasPullsNoConflicts)
				{
					//Display when the item was last modified on the server
					LastModifiedDateTimeDisplayString = LastModifiedDateTimeString;
					// Each branch sets an icon, a text and a brush together from application
					// resources; `as` yields null if a resource key is missing or of another type.
					if (_conflictItem.OriginalSaveAction == EsriProProjectSaveAction.esriProProjectSaveAction_DeleteFromLocal)
					{
						ChangeImageSource = Application.Current.Resources["TrashRedUI16"] as ImageSource;
						ChangeText = Resources.PortalProjectConflictResolutionDlg_AnotherUserDeletedThis;
						ChangeBrush = Application.Current.Resources["Esri_Red70a_Brush"] as Brush;
					}
					else if (_conflictItem.OriginalSaveAction == EsriProProjectSaveAction.esriProProjectSaveAction_AddToLocal)
					{
						ChangeImageSource = Application.Current.Resources["CircleAddGreenUI16"] as ImageSource;
						ChangeText = Resources.PortalProjectConflictResolutionDlg_AnotherUserAddedThis;
						ChangeBrush = Application.Current.Resources["Esri_Green80b_Brush"] as Brush;
					}
					else if (_conflictItem.OriginalSaveAction == EsriProProjectSaveAction.esriProProjectSaveAction_UpdateLocalFromRemote)
					{
						ChangeImageSource = Application.Current.Resources["EditBlueUI16"] as ImageSource;
						// If _lastModifiedBy is null, string.Format substitutes an empty string,
						// so the message still formats with no name.
						ChangeText = string.Format(Resources.PortalProjectConflictResolutionDlg_SomeoneModifiedThis, _lastModifiedBy);
						ChangeBrush = Application.Current.Resources["Esri_TextStyleEmphasisBrush"] as Brush;
					}
					else
					{
						ChangeImageSource = Application.Current.Resources["EditBlueUI16"] as ImageSource;
						// Without a user name ChangeText is left untouched, keeping any earlier
						// value or null.
						if (!string.IsNullOrEmpty(_lastModifiedBy))
							ChangeText = string.Format(Resources.PortalProjectConflictResolutionDlg_SomeoneModifiedThis, _lastModifiedBy);
						ChangeBrush = Application.Current.Resources["Esri_TextStyleEmphasisBrush"] as Brush;
					}
				}
				else if (ConflictResolutionDirection == ConflictResolutionDirection.Push || _hasPushesNoConflicts)
				{
					//Indicate the change time, that will be recorded is now
					LastModifiedDateTimeDisplayString = Resources.PortalProjectConflictResolutionDlg_ChangeTimeNow;
					// Pushing records the change time as now, so the text describes the local
					// user's own change.
					if (_conflictItem.OriginalSaveAction == EsriProProjectSaveAction.esriProProjectSaveAction_DeleteFromRemote)
					{
						ChangeImageSource = Application.Current.Resources["TrashRedUI16"] as ImageSource;
						ChangeText = Resources.PortalProjectConflictResolutionDlg_YouDeletedThis;
						ChangeBrush = Application.Current.Resources["Esri_Red70a_Brush"] as Brush;
					}
					else if (_conflictItem.OriginalSaveAction == EsriProProjectSaveAction.esriProProjectSaveAction_AddToRemote)
					{
						ChangeImageSource = Application.Current.Resources["CircleAddGreenUI16"] as ImageSource;
						ChangeText = Resources.PortalProjectConflictResolutionDlg_YouAddedThis;
						ChangeBrush = Application.Current.Resources["Esri_Green80b_Brush"] as Brush;
					}
					else
					{
						ChangeImageSource = Application.Current.Resources["EditBlueUI16"] as ImageSource;
						ChangeText = Resources.PortalProjectConflictResolutionDlg_YouModifiedThis;
						ChangeBrush = Application.Current.Resources["Esri_TextStyleEmphasisBrush"] as Brush;
					}
				}
			}
			else
			{
				// For a conflict, pulling replaces local work, so OutcomeText warns that the local
				// changes are lost.
				if (ConflictResolutionDirection == ConflictResolutionDirection.Pull || _hasPullsNoConflicts)
				{
					//Display when the item was last modified on the server
					LastModifiedDateTimeDisplayString = LastModifiedDateTimeString;
					OutcomeText = Resources.PortalProjectConflictResolutionDlg_YourChangesAreLost;
					// Four of the conflict save actions and the plain local delete are handled
					// here. DeletedFromLocalConflict, UpdateConflict and IgnoreConflict all show
					// the same modified-by message.
					if (_conflictItem.OriginalSaveAction == EsriProProjectSaveAction.esriProProjectSaveAction_DeletedFromRemoteConflict)
					{
						ChangeImageSource = Application.Current.Resources["TrashRedUI16"] as ImageSource;
						ChangeText = Resources.PortalProjectConflictResolutionDlg_AnotherUserDeletedThis;
						ChangeBrush = Application.Current.Resources["Esri_Red70a_Brush"] as Brush;
					}
					else if (_conflictItem.OriginalSaveAction == EsriProProjectSaveAction.esriProProjectSaveAction_DeletedFromLocalConflict)
					{
						ChangeImageSource = Application.Current.Resources["EditBlueUI16"] as ImageSource;
						ChangeText = string.Format(Resources.PortalProjectConflictResolutionDlg_SomeoneModifiedThis, _lastModifiedBy);
						ChangeBrush = Application.Current.Resources["Esri_TextStyleEmphasisBrush"] as Brush;
					}
					else if (_conflictItem.OriginalSaveAction == EsriProProjectSaveAction.esriProProjectSaveAction_UpdateConflict)
					{
						ChangeImageSource = Application.Current.Resources["EditBlueUI16"] as ImageSource;
						ChangeText = string.Format(Resources.PortalProjectConflictResolutionDlg_SomeoneModifiedThis, _lastModifiedBy);
						ChangeBrush = Application.Current.Resources["Esri_TextStyleEmphasisBrush"] as Brush;
					}
					else if (_conflictItem.OriginalSaveAction == EsriProProjectSaveAction.esriProProjectSaveAction_IgnoreConflict)
					{
						ChangeImageSource = Application.Current.Resources["EditBlueUI16"] as ImageSource;
						ChangeText = string.Format(Resources.PortalProjectConflictResolutionDlg_SomeoneModifiedThis, _lastModifiedBy);
						ChangeBrush = Application.Current.Resources["Esri_TextStyleEmphasisBrush"] as Brush;
					}
					else if (_conflictItem.OriginalSaveAction == EsriProProjectSaveAction.esriProProjectSaveAction_DeleteFromLocal)
					{
						ChangeImageSource = Application.Current.Resources["TrashRedUI16"] as ImageSource;
						ChangeText = Resources.PortalProjectConflictResolutionDlg_AnotherUserDeletedThis;
						ChangeBrush = Application.Current.Resources["Esri_Red70a_Brush"] as Brush;
					}
					else
					{
						ChangeImageSource = Application.Current.Resources["EditBlueUI16"] as ImageSource;
						if (!string.IsNullOrEmpty(_lastModifiedBy))
							ChangeText = string.Format(Resources.PortalProjectConflictResolutionDlg_SomeoneModifiedThis, _lastModifiedBy);
						ChangeBrush = Application.Current.Resources["Esri_TextStyleEmphasisBrush"] as Brush;
					}
				}
				else if (ConflictResolutionDirection == ConflictResolutionDirection.Push || _hasPushesNoConflicts)
				{
					//Indicate the change time, that will be recorded is now
					LastModifiedDateTimeDisplayString = Resources.PortalProjectConflictResolutionDlg_ChangeTimeNow;
					// Pushing over a conflict discards the other side's changes. The warning names
					// the last modifier when known and otherwise uses a generic message.
					if (!string.IsNullOrEmpty(_lastModifiedBy))
						OutcomeText = string.Format(Resources.PortalProjectConflictResolutionDlg_ChangesMadeByUserAreLost, LastModifiedBy);
					else
						OutcomeText = Resources.PortalProjectConflictResolutionDlg_ChangesMadeByOtherUsersAreLost;
					// For a push, DeletedFromRemoteConflict is shown as the user's own edit, while
					// DeletedFromLocalConflict and DeleteFromRemote are shown as the user's own
					// deletion.
					if (_conflictItem.OriginalSaveAction == EsriProProjectSaveAction.esriProProjectSaveAction_DeletedFromRemoteConflict)
					{
						ChangeImageSource = Application.Current.Resources["EditBlueUI16"] as ImageSource;
						ChangeText = Resources.PortalProjectConflictResolutionDlg_YouModifiedThis;
						ChangeBrush = Application.Current.Resources["Esri_TextStyleEmphasisBrush"] as Brush;
					}
					else if (_conflictItem.OriginalSaveAction == EsriProProjectSaveAction.esriProProjectSaveAction_DeletedFromLocalConflict)
					{
						ChangeImageSource = Application.Current.Resources["TrashRedUI16"] as ImageSource;
						ChangeText = Resources.PortalProjectConflictResolutionDlg_YouDeletedThis;
						ChangeBrush = Application.Current.Resources["Esri_Red70a_Brush"] as Brush;
					}
					else if (_conflictItem.OriginalSaveAction == EsriProProjectSaveAction.esriProProjectSaveAction_UpdateConflict)
					{
						ChangeImageSource = Application.Current.Resources["EditBlueUI16"] as ImageSource;
						ChangeText = Resources.PortalProjectConflictResolutionDlg_YouModifiedThis;
						ChangeBrush = Application.Current.Resources["Esri_TextStyleEmphasisBrush"] as Brush;
					}
					else if (_conflictItem.OriginalSaveAction == EsriProProjectSaveAction.esriProProjectSaveAction_IgnoreConflict)
					{
						ChangeImageSource = Application.Current.Resources["EditBlueUI16"] as ImageSource;
						ChangeText = Resources.PortalProjectConflictResolutionDlg_YouModifiedThis;
						ChangeBrush = Application.Current.Resources["Esri_TextStyleEmphasisBrush"] as Brush;
					}
					else if (_conflictItem.OriginalSaveAction == EsriProProjectSaveAction.esriProProjectSaveAction_DeleteFromRemote)
					{
						ChangeImageSource = Application.Current.Resources["TrashRedUI16"] as ImageSource;
						ChangeText = Resources.PortalProjectConflictResolutionDlg_YouDeletedThis;
						ChangeBrush = Application.Current.Resources["Esri_Red70a_Brush"] as Brush;
					}
					else
					{
						ChangeImageSource = Application.Current.Resources["EditBlueUI16"] as ImageSource;
						ChangeText = Resources.PortalProjectConflictResolutionDlg_YouModifiedThis;
						ChangeBrush = Application.Current.Resources["Esri_TextStyleEmphasisBrush"] as Brush;
					}
				}
			}
			// Explicit return at the end of a void method; it has no effect.
			return;
		}
		#endregion
	}

	/// <summary>
	/// Lets each radio button bind to the same direction property and check itself only for its own
	/// direction, using the converter parameter as the button's name.
	/// </summary>
	internal class ConflictResolutionDirectionRadioButtonConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			bool isChecked = false;
			#region return if null
			// A null value or DependencyProperty.UnsetValue, which WPF passes before a binding
			// resolves, leaves the button unchecked.
			if (value == null || value == DependencyProperty.UnsetValue) return isChecked;

			string name = parameter as string;
			if (string.IsNullOrEmpty(name)) return isChecked;

			#endregion
			// A non-null value that is not a ConflictResolutionDirection makes this cast throw
			// InvalidCastException.
			ConflictResolutionDirection item = (ConflictResolutionDirection)value;
			// Only Pull, Push and Ignore match a button. Conflict and Undefined leave all three
			// unchecked, and so does any other parameter text, since the comparison is exact and
			// case-sensitive.
			if ((item == ConflictResolutionDirection.Pull && name == "PullRadioButton") ||
				(item == ConflictResolutionDirection.Push && name == "PushRadioButton") ||
				(item == ConflictResolutionDirection.Ignore && name == "KeepLocalRadioButton"))
			{ isChecked = true; }
			return isChecked;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Converting back is not supported, so a two-way binding that writes back through this
			// converter throws. Any bound direction change has to arrive some other way.
			throw new NotSupportedException();
		}
	}
}
