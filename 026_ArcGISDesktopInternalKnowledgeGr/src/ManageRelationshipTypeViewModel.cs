/*
 * Backs a dialog for creating or updating a knowledge graph relationship type. The constructor
 * fills the sorted origin, destination and name lists and picks starting values. The name and
 * entity setters each re-run ValidateUserInput, which stores messages per property in a dictionary
 * exposed through INotifyDataErrorInfo. HasErrors, ErrorTooltip and the OK command's CanDoOk all
 * read that dictionary. Confirming sets DialogResult to true, after which the caller reads the
 * chosen name and entities from the properties.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;
using QuaneniaSoftware.Windows.Extensions;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	internal class ManageRelationshipTypeViewModel : ViewModelBase, INotifyDataErrorInfo
	{
		private string					_title;
		private bool?					_dialogResult					= null;
		private ICommand				_okCommand						= null;
		private EntityTypeInfo			_originEntity					= null;
		private EntityTypeInfo			_destinationEntity				= null;

		private ObservableCollection<EntityTypeInfo> _originEntities	= new ObservableCollection<EntityTypeInfo>();
		private ObservableCollection<EntityTypeInfo> _destinationEntities = new ObservableCollection<EntityTypeInfo>();

		private string					_relationshipTypeName			= string.Empty;
		private string					_selectedRelationshipTypeName	= string.Empty;
		private ObservableCollection<string> _relationshipTypeNames		= new ObservableCollection<string>();
		/// <summary>
		/// Names of all available entity types, used only for the case-insensitive clash test in
		/// ValidateUserInput.
		/// </summary>
		private List<string>			_existingEntityTypeNames		= new List<string>();
		/// <summary>
		/// Entity type name that ValidateUserInput requires as destination and forbids as origin
		/// when the relationship name equals _hasDocumentTypeName.
		/// </summary>
		private string					_documentTypeName;
		private string					_hasDocumentTypeName;

		/// <summary>
		/// Cleared by the constructor for each fixed value; when both entity flags are false,
		/// document-rule errors are reported on the name instead of on the entity fields.
		/// </summary>
		private bool					_isOriginEnabled					= true;
		private bool					_isDestinationEnabled				= true;
		private bool					_isRelationshipTypeEnabled			= true;

		#region Constructors

		/// <summary>
		/// A non-null relationship selects update mode, where origin and destination are looked up
		/// by id and stay null if no entity matches. A null relationship selects create mode, which
		/// fills defaults, prefers fixed values and disables the controls whose values were fixed.
		/// The entity setters validate, so each assignment here re-runs ValidateUserInput against
		/// the name held at that moment.
		/// </summary>
		public ManageRelationshipTypeViewModel(RelationshipTypeInfo relationship, List<EntityTypeInfo> availableEntities, List<string> availableRelationshipTypeNames, string documentTypeName, string hasDocumentTypeName, EntityTypeInfo fixedOriginEntity = null, EntityTypeInfo fixedDestinationEntity = null, string fixedRelationshipType=null)
		{
			_originEntities.AddRange(
				availableEntities.OrderBy((EntityTypeInfo ent) => ent.Name)
				);

			_destinationEntities.AddRange(
				availableEntities.OrderBy((EntityTypeInfo ent) => ent.Name)
			);

			// Kept unsorted because it is only searched.
			_existingEntityTypeNames.AddRange(
				availableEntities.Select((EntityTypeInfo ent) => ent.Name));

			_relationshipTypeNames.AddRange( availableRelationshipTypeNames.OrderBy((string tn) => tn) );

			_documentTypeName = documentTypeName;
			_hasDocumentTypeName = hasDocumentTypeName;

			if (relationship != null)
			{
				Title										= Resources.DataModel_UpdateRelationshipType;
				SelectedRelationshipTypeName				= relationship.Name;

				EntityTypeInfo originEntity					= _originEntities.FirstOrDefault((EntityTypeInfo ent) => ent.Id == relationship.OriginEntityTypeId);
				EntityTypeInfo destinationEntity			= _destinationEntities.FirstOrDefault((EntityTypeInfo ent) => ent.Id == relationship.DestinationEntityTypeId);

				OriginEntity								= originEntity;
				DestinationEntity							= destinationEntity;
			}
			else
			{
				Title					= Resources.DataModel_CreateNewRelationshipType;

				// Selection order is the fixed type, else the alphabetically first existing name,
				// else a default name assigned to RelationshipTypeName.
				if (!string.IsNullOrEmpty(fixedRelationshipType))
				{
					SelectedRelationshipTypeName = fixedRelationshipType;
				}
				else if (_relationshipTypeNames.Count>0)
				{
					SelectedRelationshipTypeName = _relationshipTypeNames[0];
				}
				else
				{
					RelationshipTypeName = Resources.DataModel_RelationshipTypeDefaultName;
				}

				if (_originEntities.Count > 0)
				{
					OriginEntity = (fixedOriginEntity) ?? _originEntities[0];
				}

				if (_destinationEntities.Count > 0)
				{
					DestinationEntity = (fixedDestinationEntity) ?? _destinationEntities[0];
				}

				IsOriginEnabled = (fixedOriginEntity == null);
				IsDestinationEnabled = (fixedDestinationEntity == null);
				IsRelationshipTypeEnabled = (fixedRelationshipType == null);
			}
		}

		#endregion Constructors

		#region Public Properties

		public string Title
		{
			get { return _title; }
			set { SetProperty(ref _title, value, () => Title); }
		}

		public ICommand OkCommand
		{
			get
			{
				// Created on first access and reused afterwards, so every binding shares one
				// command.
				if (_okCommand == null)
					_okCommand = new RelayCommand(this.DoOk, this.CanDoOk);
				return _okCommand;
			}
		}

		public bool? DialogResult
		{
			get { return _dialogResult; }
			set { SetProperty(ref _dialogResult, value, () => DialogResult); }
		}

		public string RelationshipTypeName
		{
			get
			{
				return _relationshipTypeName;
			}
			set
			{
				_relationshipTypeName = value;

				ValidateUserInput();

				// Only an error-free name that matches an existing type is replaced by the stored
				// spelling: with names Knows and WorksFor, typing "knows" stores "Knows", while
				// "Visits" is kept as typed. HasErrors here reflects only the checks finished
				// before ValidateUserInput's first await, so a keyword error can arrive later.
				if (!HasErrors && !IsNewRelationshipType)
				{
					_relationshipTypeName = _relationshipTypeNames.FirstOrDefault((string rtn)=> string.Equals(rtn, _relationshipTypeName, StringComparison.OrdinalIgnoreCase));
				}

				NotifyPropertyChanged("RelationshipTypeName");
			}
		}

		public string SelectedRelationshipTypeName
		{
			get
			{
				return _selectedRelationshipTypeName;
			}
			set
			{
				_selectedRelationshipTypeName = value;

				NotifyPropertyChanged("SelectedRelationshipTypeName");
			}
		}

		public ObservableCollection<string> RelationshipTypeNames
		{
			get
			{
				return _relationshipTypeNames;
			}
		}

		public ObservableCollection<EntityTypeInfo> OriginEntities
		{
			get
			{
				return _originEntities;
			}
		}

		public ObservableCollection<EntityTypeInfo> DestinationEntities
		{
			get
			{
				return _destinationEntities;
			}
		}

		public EntityTypeInfo OriginEntity
		{
			get
			{
				return _originEntity;
			}
			set
			{
				_originEntity = value;
				NotifyPropertyChanged("OriginEntity");
				ValidateUserInput();
			}
		}

		public EntityTypeInfo DestinationEntity
		{
			get
			{
				return _destinationEntity;
			}
			set
			{
				_destinationEntity = value;
				NotifyPropertyChanged("DestinationEntity");
				ValidateUserInput();
			}
		}

		public bool IsOriginEnabled
		{
			get
			{
				return _isOriginEnabled;
			}
			set
			{
				_isOriginEnabled = value;
				NotifyPropertyChanged("IsOriginEnabled");
			}
		}


		public bool IsDestinationEnabled
		{
			get
			{
				return _isDestinationEnabled;
			}
			set
			{
				_isDestinationEnabled = value;
				NotifyPropertyChanged("IsDestinationEnabled");
			}
		}

		public bool IsRelationshipTypeEnabled
		{
			get
			{
				return _isRelationshipTypeEnabled;
			}

			set
			{
				_isRelationshipTypeEnabled = value;
				NotifyPropertyChanged("IsRelationshipTypeEnabled");
			}
		}

		/// <summary>
		/// True when no listed name equals the current name ignoring case; it compares the typed
		/// text, not the selection.
		/// </summary>
		public bool IsNewRelationshipType
		{
			get
			{
				return (!_relationshipTypeNames.Any((string rtn) => string.Equals(rtn, _relationshipTypeName, StringComparison.OrdinalIgnoreCase)));
			}
		}


		/// <summary>
		/// All three properties are cleared first, then at most one branch adds errors, so each run
		/// reflects only the current name and entities. Because the method is async void, callers
		/// regain control at the keyword await, and any resulting error is added afterwards.
		/// </summary>
		private async void ValidateUserInput()
		{
			try
			{
				ClearErrors("OriginEntity");
				ClearErrors("RelationshipTypeName");
				ClearErrors("DestinationEntity");
				string checkedName = _relationshipTypeName;

				// Name cannot be empty
				if (String.IsNullOrWhiteSpace(_relationshipTypeName))
				{
					AddError("RelationshipTypeName", Resources.DataModel_TypeNameEmptyError);
				}
				else
				{
					// The document relationship type has fixed origin and destination rules
					if (String.Equals(_relationshipTypeName, _hasDocumentTypeName, StringComparison.CurrentCultureIgnoreCase))
					{
						// Ensure origin entity is not "Document"

						if (_originEntity != null && String.Equals(_originEntity.Name, _documentTypeName, StringComparison.CurrentCultureIgnoreCase))
						{
							// With both entity pickers locked, only the name can be changed, so
							// the error is shown on the name.
							if (!_isOriginEnabled && !_isDestinationEnabled)
							{
								AddError("RelationshipTypeName", Resources.RelationshipTypeError);
							}
							else
							{
								AddError("OriginEntity", Resources.Validation_EntityInvalid);
							}
						}

						// Ensure destination entity is "Document"
						if (_destinationEntity == null || String.Equals(_destinationEntity.Name, _documentTypeName, StringComparison.CurrentCultureIgnoreCase))
						{
							// OK
						}
						else if (!_isOriginEnabled && !_isDestinationEnabled)
						{
							AddError("RelationshipTypeName", Resources.RelationshipTypeError);
						}
						else
						{
							AddError("DestinationEntity", Resources.Validation_EntityInvalid);
						}
					}
					// RelationshipName cannot match an existing entity type name
					else if (_existingEntityTypeNames.Contains(_relationshipTypeName, StringComparer.CurrentCultureIgnoreCase))
					{
						AddError("RelationshipTypeName", Resources.DataModel_TypeNameExistsError);
					}
					// RelationshipName cannot be a SQL keyword; a result for an older name is dropped
					else if (await Utilities.ValidateIsSqlKeywordAsync(checkedName) && string.Equals(checkedName, _relationshipTypeName, StringComparison.OrdinalIgnoreCase))
					{
						AddError("RelationshipTypeName", Resources.DataModel_NameKeywordWarning);
					}
				}
			}
			catch (Exception e)
			{
				// Any exception from the checks, including the keyword lookup, becomes a name
				// error.
				AddError("RelationshipTypeName", e.Message);
			}
		}

		/// <summary>
		/// Returns the first message of whichever entry the dictionary enumerates first, or null
		/// when there are no errors; AddError and ClearErrors raise its change notice.
		/// </summary>
		public string ErrorTooltip
		{
			get
			{
				if (!_validationErrors.Any()) return null;
				var first = _validationErrors.FirstOrDefault();
				if (first.Value == null) return null;
				return first.Value.FirstOrDefault();

			}
		}

		#endregion Public Properties

		#region Command

		private void DoOk()
		{
			DialogResult = true;
		}

		private bool CanDoOk()
		{
			// Requires both entities, because the document rule accepts a null destination, and no
			// recorded error on any property.
			return (_originEntity!=null && _destinationEntity!=null && !HasErrors);
		}

		#endregion Command

		#region INotifyDataErrorInfo implementation

		/// <summary>
		/// Maps a property name to its messages; a key exists only while it holds at least one
		/// message, so HasErrors can simply count keys.
		/// </summary>
		private readonly Dictionary<string, ICollection<string>> _validationErrors = new Dictionary<string, ICollection<string>>();

		public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

		private void OnErrorsChanged(string propertyName)
		{
			ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
			// HasErrors is computed, so its change is announced alongside every ErrorsChanged.
			NotifyPropertyChanged("HasErrors");
		}

		public bool HasErrors
		{
			get { return (_validationErrors.Count > 0); }
		}

		internal void AddError(string propertyName, string error)
		{
			if (!_validationErrors.TryGetValue(propertyName, out ICollection<string> errors))
			{
				errors = new List<string>();
				_validationErrors[propertyName] = errors;
			}

			// A duplicate message is ignored and raises no ErrorsChanged.
			if (!errors.Contains(error)) 
			{
				errors.Add(error);
				OnErrorsChanged(propertyName);
			}

			NotifyPropertyChanged("ErrorTooltip");
		}

		internal void ClearErrors(string propertyName)
		{
			// Removes every message for the property at once; a null or empty name does nothing.
			if (!string.IsNullOrEmpty(propertyName) && _validationErrors.Remove(propertyName))
			{
				OnErrorsChanged(propertyName);
			}
			NotifyPropertyChanged("ErrorTooltip");
		}

		public IEnumerable GetErrors(string propertyName)
		{
			// Only per-property errors are stored, so a null or empty name, meaning object-level
			// errors, yields null, as does a property with no errors.
			if (String.IsNullOrEmpty(propertyName)) return null;

			if (_validationErrors.TryGetValue(propertyName, out ICollection<string> errors))
			{
				return errors;
			}
			return null;
		}

		#endregion INotifyDataErrorInfo implementation

	}
}
