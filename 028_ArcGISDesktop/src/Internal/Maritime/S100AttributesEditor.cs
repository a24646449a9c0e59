/*
 * Shows the attributes of one S-100 feature or information record in a grid view model and writes
 * edits back through the inspector. Loading and cancelling read the feature model from the
 * inspector on the queued task and load it into the grid, and the model's definition decides
 * IsS100Object. Applying writes the grid's inspector and first sets a static flag, so the
 * edit-completed event that follows is skipped instead of reloading. Other edit-completed events
 * that undo, modify or delete the current object cancel the inspector's pending changes and
 * rebuild the model, and the commands act on the row index the grid reports as hovered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Maritime.S100;
using ArcGIS.Desktop.Internal.Maritime.Resources;
using ArcGIS.Desktop.Mapping;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Maritime
{
	internal class S100AttributesEditor : PropertyChangedBase, IMaritimeEditor
	{
		private Inspector _inspector;
		private MapMember _currentMapMember { get; set; }
		/// <summary>
		/// Holds -1 when no single object is loaded; it is reset to -1 when several oids are
		/// passed, and kept unchanged when none are passed.
		/// </summary>
		private long _currentOid = -1;
		private S100AttributesGridVM _attributesGridVM = new S100AttributesGridVM();
		public S100AttributeRowVMCollectionRO S100AttributeRows => _attributesGridVM.S100AttributeRows;
		private FeatureCatalogBase _featureCatalogBase;
		private bool _isS100Object;
		private bool _editorFailedToLoad;
		private string _errorLoadingEditor = "";

		public int AttributesGridHoveredRowIndex { get; set; } = -1;

		/// <summary>
		/// Taken around every write to _applyingChangesFromUI by ApplyChangesAsync and
		/// OnEditCompleteAsync.
		/// </summary>
		private object _applyChangesLock = new object();

		public S100AttributesEditor()
        {
			// The grid raises IsDirty or IsValid under the same names as this editor's properties,
			// and both are re-raised here so bindings on the editor refresh.
			_attributesGridVM.PropertyChanged += _attributesGridVM_PropertyChanged;
			EditCompletedEvent.Subscribe(OnEditCompleteAsync, false);
		}

		private void _attributesGridVM_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
			if (e.PropertyName == nameof(IsDirty) || e.PropertyName == nameof(IsValid))
            {
				NotifyPropertyChanged(nameof(IsDirty));
				NotifyPropertyChanged(nameof(IsValid));
            }
        }

		public string Title => S100AttributeEditorRes.S100AttributeEditor;

		public Inspector Inspector
		{
			get { return _inspector; }
			set { SetProperty(ref _inspector, value); }
		}

		public bool Applies(MapMember mapMember)
		{
			return true;
		}

		public async Task ApplyAsync()
		{
			await ApplyChangesAsync();
		}

		public Task CancelAsync()
		{
			return QueuedTask.Run(async () =>
			{
				_inspector.Cancel();
				// The inspector's pending edits are cancelled first, so the rebuilt model reads
				// the restored values.
				var (model, flatModel) = await GdbDataSource.GetS100FeatureModelAsync(_inspector, Progressor.None);
				_attributesGridVM.Load(model, flatModel);
			});
		}

		public FeatureCatalogBase FeatureCatalogBase
		{
			get { return _featureCatalogBase; }
			set {
				SetProperty(ref _featureCatalogBase, value);
				// A non-null catalog is what marks the current object as S-100.
				IsS100Object = value != null;
			}
		}

		public bool IsS100Object
		{
			get { return _isS100Object; }
			set {
				SetProperty(ref _isS100Object, value);
			}
		}

		public Task LoadAttributesOrTemplateAsync(MapMember mapMember, IEnumerable<long> oids, bool isTemplate)
		{
			return QueuedTask.Run(async () =>
			{
				// Batch selections are refused without loading anything; an empty selection still
				// loads from the inspector and keeps the previous oid.
				if (oids.Count() > 1)
                {
					ErrorLoadingS100Editor = S100AttributeEditorRes.BatchEditingNotSupported;
					S100EditorFailedToLoad = true;
					_currentOid = -1;
					return;
                }
				if (oids.Count() > 0)
                {
					_currentOid = oids.First();
				}

				try
                {
					var (model, flatModel) = await GdbDataSource.GetS100FeatureModelAsync(_inspector, Progressor.None);
					_attributesGridVM.Load(model, flatModel);
					_currentMapMember = mapMember;
					// Falls back to the information definition; when both definitions are null,
					// IsS100Object becomes false.
					FeatureCatalogBase = model.FeatureDefinition;
					if (FeatureCatalogBase == null)
						FeatureCatalogBase = model.InformationDefinition;

					ErrorLoadingS100Editor = "";
					S100EditorFailedToLoad = false;
				}
				catch (Exception ex)
                {
					// Any failure from the model load is shown through its message.
					ErrorLoadingS100Editor = ex.Message;
					S100EditorFailedToLoad = true;
				}
			});
		}

		public bool S100EditorFailedToLoad
		{
			get { return _editorFailedToLoad; }
			set
			{
				SetProperty(ref _editorFailedToLoad, value);
			}
		}

		public string ErrorLoadingS100Editor
		{
			get { return _errorLoadingEditor; }
			set { SetProperty(ref _errorLoadingEditor, value); }
		}
		
		/// <summary>
		/// Dirtiness comes from the grid's own edits, not from the inspector.
		/// </summary>
		public bool IsDirty => _attributesGridVM.IsDirty;

		public bool IsValid => true;

		// Commands
		private RelayCommand _addInstanceCommand;
		public ICommand AddInstanceCommand => _addInstanceCommand ?? (_addInstanceCommand = new RelayCommand(AddInstance, CanAddInstance));
		/// <summary>
		/// Enablement depends on the row passed as the parameter, but AddInstance ignores it and
		/// uses the hovered index.
		/// </summary>
		private bool CanAddInstance(object arg) => arg != null && arg is S100InstanceRowVM && ((S100InstanceRowVM)arg).AddInstanceEnabled;
		private void AddInstance(object arg)
		{
			_attributesGridVM.AddInstanceFromRowAt(AttributesGridHoveredRowIndex);
		}

		private RelayCommand _deleteInstanceCommand;
		public ICommand DeleteInstanceCommand => _deleteInstanceCommand ?? (_deleteInstanceCommand = new RelayCommand(DeleteInstance, CanDeleteInstance));
		private bool CanDeleteInstance(object arg) => arg != null && arg is S100InstanceRowVM && ((S100InstanceRowVM)arg).DeleteInstanceEnabled;
		private void DeleteInstance(object arg)
		{
			// Deletion runs on the queued task and is not awaited.
			QueuedTask.Run(() =>
			{
				_attributesGridVM.DeleteRowAt(AttributesGridHoveredRowIndex);
			});
		}

		private RelayCommand _toggleSiblingsCommand;
		public ICommand ToggleSiblingsCommand => _toggleSiblingsCommand ?? (_toggleSiblingsCommand = new RelayCommand(ToggleSiblings, false));
		private void ToggleSiblings()
        {
			_attributesGridVM.ToggleSiblings(AttributesGridHoveredRowIndex);
        }

		/// <summary>
		/// Static, so it is shared by every instance; it is set before an apply and cleared either
		/// by the next qualifying edit-completed event or when the apply throws.
		/// </summary>
		private static bool _applyingChangesFromUI = false;
		protected async Task OnEditCompleteAsync(EditCompletedEventArgs args)
        {
            await QueuedTask.Run(async () =>
			{
				// Only undo operations or edits touching an S-100 map member are handled.
				if (args.CompletedType == EditCompletedType.Undo ||
					args.Members.Any(member => MaritimeModule.CurrentModule.IsMaritimeS100MapMember(member)))
				{
					// We changed the values in the UI, we don't need to reload the inspector's information
					if (_applyingChangesFromUI)
                    {
						// The first qualifying event after an apply consumes the flag and skips
						// the reload, because the grid already shows the written values.
						lock (_applyChangesLock)
						{
							_applyingChangesFromUI = false;
						}
						return;
					}

					if (_attributesGridVM.IsEditing) return; // don't cancel their changes if they are using attributes view to edit

					if (_attributesGridVM.FeatureModel == null) return; // We should already know the type of object we are editing

					if (args.Deletes is not null)
					{
						var deleted = args.FeatureDeleted(_currentMapMember, _currentOid);
						// Only a definite true returns; false and null go on to the change checks.
						if (deleted == true) return; // deleted is nullable, don't cancel their changes!
					}

					// Returns true when any changed oid in a table with the same name as the
					// current member's equals _currentOid; for example, a current table "Buoy"
					// with oid 12 matches a change {Buoy layer: [5, 12]}.
					Func<IReadOnlyDictionary<MapMember, List<long>>, bool> matchThis = changes =>
					{
						if (changes == null) return false;
						foreach (var change in changes)
                        {
							var changedTableName = ((change.Key as StandaloneTable)?.GetTable() ?? (change.Key as FeatureLayer)?.GetTable())?.GetName();
							var currentTableName = (_currentMapMember as StandaloneTable)?.GetTable()?.GetName();
							// An unresolved current table becomes an empty string, so it never
							// matches a change whose table name is null.
							currentTableName ??= (_currentMapMember as FeatureLayer)?.GetTable()?.GetName() ?? "";
							foreach (long oid in change.Value)
                            {
								if (currentTableName == changedTableName && _currentOid == oid) return true;
							}
                        }
						return false;
					};
					// Undo always reloads, whatever members the change sets list.
					if (args.CompletedType == EditCompletedType.Undo ||
						matchThis(((MapMemberIDSet)args.Modifies).ToDictionary()) ||
						matchThis(((MapMemberIDSet)args.Deletes).ToDictionary()))
					{
						if (_inspector.IsDirty)
						{
							// Unsaved changes would have already been handled during the OnSave, OnUndo, etc.
							_inspector.Cancel();
						}

						// After the cancel occurs, the inspector is going to refresh the map features' attributes to cache,
						//     then we can recreate the model
						var result = await GdbDataSource.GetS100FeatureModelAsync(_inspector, Progressor.None);
						// The grid is reloaded only when a model comes back.
						if (result != null && result.Item1 != null) _attributesGridVM.Load(result.Item1, result.Item2);
					}
				}
			});
        }

        private async Task ApplyChangesAsync()
        {
			await QueuedTask.Run(async () =>
			{
				// Nothing is written when the grid has no edits.
				if (_attributesGridVM.IsDirty)
				{
					lock (_applyChangesLock)
					{
						// The flag is set before the write so the edit-completed event it raises
						// skips the reload.
						_applyingChangesFromUI = true;
					}
					// Null rows are removed before the inspector is written.
					_attributesGridVM.CleanupNullRows();
					try
					{
						await GdbDataSource.UpdateMaritimeAttributes(_attributesGridVM.FeatureModel.Inspector);
					}
					catch
					{
						lock (_applyChangesLock)
						{
							// A failed write clears the flag before rethrowing, so a later edit
							// event still reloads.
							_applyingChangesFromUI = false;
						}
						throw;
					}
					// After a successful write the grid's cached values are updated to the written
					// ones.
					_attributesGridVM.UpdateCachedValues();
				}
			});

		}
	}
}
