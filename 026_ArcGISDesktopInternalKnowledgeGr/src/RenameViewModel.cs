/*
 * View model for a rename dialog that edits the name of one entity type or relationship type. A
 * constructor copies any existing type names and sets CurrentTypeName, and each set of
 * CurrentTypeName runs validation at once. Validation checks for an empty name, a duplicate name
 * and an SQL keyword, the last one asynchronously. Errors are stored per property and reported
 * through INotifyDataErrorInfo. The OK command is enabled only while there are no errors, and it
 * writes the name back to the wrapped type and sets DialogResult to true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	internal class RenameViewModel : ViewModelBase, INotifyDataErrorInfo
	{
		private string _title;
		private bool? _dialogResult;
		private ICommand _okCommand;
		private string _currentTypeName;
		private List<string> _existingTypeNames = new List<string>();
		private EntityTypeInfo _entity;
		private RelationshipTypeInfo _relationship;

		public RenameViewModel(EntityTypeInfo entity, List<string> existingTypeNames)
		{
			Title = Resources.DataModel_Rename;
			_existingTypeNames.AddRange(existingTypeNames);
			_entity = entity;
			CurrentTypeName = _entity.Name;
		}

		/// <summary>
		/// This overload leaves the existing-name list empty, so the duplicate check in validation
		/// is skipped for it.
		/// </summary>
		public RenameViewModel(RelationshipTypeInfo relationship)
		{
			Title = Resources.DataModel_Rename;
			_relationship = relationship;
			CurrentTypeName = _relationship.Name;
		}

		public RenameViewModel(RelationshipTypeInfo relationship, List<string> existingTypeNames)
		{
			Title = Resources.DataModel_Rename;
			_existingTypeNames.AddRange(existingTypeNames);
			_relationship = relationship;
			CurrentTypeName = _relationship.Name;
		}

		public string Title
		{
			get => _title;
			set => SetProperty(ref _title, value, nameof(Title));
		}

		public ICommand OkCommand
		{
			get
			{
				return _okCommand ?? (_okCommand = new RelayCommand(() => DoOk(), () => CanDoOk(), true, true));
			}
		}

		/// <summary>
		/// The constructors set only one of the two targets, so only that type is renamed.
		/// </summary>
		private void DoOk()
		{
			if (_entity != null)
				_entity.Name = _currentTypeName;
			if (_relationship != null)
				_relationship.Name = _currentTypeName;
			DialogResult = true;
		}

		private bool CanDoOk()
		{
			return !HasErrors;
		}

		public bool? DialogResult
		{
			get => _dialogResult;
			set => SetProperty(ref _dialogResult, value, () => DialogResult);
		}

		public string CurrentTypeName
		{
			get => _currentTypeName;
			set
			{
				_currentTypeName = value;
				NotifyPropertyChanged(nameof(CurrentTypeName));
				// Validation starts on every set, including the one in the constructor, so the
				// initial name is checked before the dialog is shown.
				ValidateTypeName();
			}
		}

		public string TypeNameMask => KnowledgeGraphConstants.NewPortalInvestigationItemNameMask;

		/// <summary>
		/// The method is async void, so callers do not wait for it. The name is captured first so
		/// that a result arriving after the user has typed again is discarded.
		/// </summary>
		private async void ValidateTypeName()
		{
			var name = _currentTypeName;
			try
			{
				ClearErrors(nameof(CurrentTypeName));
				if (string.IsNullOrWhiteSpace(_currentTypeName))
				{
					AddError(nameof(CurrentTypeName), Resources.DataModel_TypeNameEmptyError);
					return;
				}

				if (_existingTypeNames.Count > 0)
				{
					// List Contains uses ordinal, case-sensitive equality, so "Person" and
					// "person" count as different names.
					if (_existingTypeNames.Contains(_currentTypeName))
					{
						AddError(nameof(CurrentTypeName), Resources.DataModel_TypeNameExistsError);
						return;
					}
				}

				// The equality test after the await drops the keyword warning if CurrentTypeName
				// changed while the lookup ran.
				if (await Utilities.ValidateIsSqlKeywordAsync(name) && name == _currentTypeName)
				{
					AddError(nameof(CurrentTypeName), Resources.DataModel_NameKeywordWarning);
				}
			}
			catch (Exception ex)
			{
				if (name == _currentTypeName)
					AddError(nameof(CurrentTypeName), ex.Message);
			}

			await Task.CompletedTask;
		}

		/// <summary>
		/// Maps a property name to its messages. A property has an entry only while it has at least
		/// one message, so the number of entries drives HasErrors.
		/// </summary>
		private readonly Dictionary<string, ICollection<string>> _validationErrors =
			new Dictionary<string, ICollection<string>>();

		/// <summary>
		/// Returns the first message of the first entry, or null when there are no errors.
		/// </summary>
		public string ErrorTooltip
		{
			get
			{
				if (!_validationErrors.Any())
					return null;
				var property = _validationErrors.FirstOrDefault();
				if (property.Value == null)
					return null;
				return property.Value.FirstOrDefault();
			}
		}

		public bool HasErrors
		{
			get { return _validationErrors.Count > 0; }
		}

		public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

		private void OnErrorsChanged(string propertyName)
		{
			ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));

			NotifyPropertyChanged(nameof(HasErrors));
		}

		/// <summary>
		/// Duplicate messages are ignored, and ErrorsChanged fires only when a new message is
		/// actually added. The tooltip is refreshed every time.
		/// </summary>
		internal void AddError(string propertyName, string error)
		{
			if (!_validationErrors.TryGetValue(propertyName, out var propertyErrors))
			{
				propertyErrors = new List<string>();
				_validationErrors[propertyName] = propertyErrors;
			}

			if (!propertyErrors.Contains(error))
			{
				propertyErrors.Add(error);
				OnErrorsChanged(propertyName);
			}

			NotifyPropertyChanged(nameof(ErrorTooltip));
		}

		/// <summary>
		/// Removes all messages for the property at once. A null or empty name, or a property with
		/// no entry, raises no ErrorsChanged event.
		/// </summary>
		internal void ClearErrors(string propertyName)
		{
			if (!string.IsNullOrEmpty(propertyName) && _validationErrors.Remove(propertyName))
				OnErrorsChanged(propertyName);

			NotifyPropertyChanged(nameof(ErrorTooltip));
		}

		/// <summary>
		/// Returns null for a null or empty property name, so errors for the whole object are never
		/// reported.
		/// </summary>
		public IEnumerable GetErrors(string propertyName)
		{
			if (string.IsNullOrEmpty(propertyName))
				return (null);

			return _validationErrors.TryGetValue(propertyName, out var error) ? error : null;
		}
	}
}
