/*
 * Backs a dialog that collects a name and a geometry choice for a new entity type. The constructor
 * builds the geometry list, starting with a non-spatial entry and adding only those requested
 * types that the module's valid-geometry list knows, then preselects one. Each change to
 * NewEntityTypeName runs validation: it clears old errors, then checks for a blank name, a
 * case-insensitive clash with existing or pending entity type names, an SQL keyword (asked on the
 * queued task thread) and a clash with relationship type names. Errors sit in a per-property
 * dictionary exposed through INotifyDataErrorInfo, and AddCommand is enabled only while none exist
 * and the save-edits message is hidden; running it sets DialogResult to true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
   internal class AddNewEntityTypeViewModel : ViewModelBase, INotifyDataErrorInfo
   {
      private ICollectionView _filteredGeometry;
      /// <summary>
      /// Seeded with the non-spatial entry so that it comes first; the constructor appends further
      /// types after it.
      /// </summary>
      List<GeometryWithTextName> _availableGeometry = new()
      {
         new GeometryWithTextName
         {
            GeometryName = Resources.Nonspatial,
            GeometryType = mitaDorType.mitaDorNull
         }
      };
      private bool? _dialogResult;
      /// <summary>
      /// Replacing the list after construction does not change FilteredGeometry, whose view was
      /// built over the list held at that time.
      /// </summary>
      public List<GeometryWithTextName> AvailableGeometry
      {
         get => _availableGeometry;
         set => _availableGeometry = value;
      }
      private string _newEntityTypeName;
      private string _errorToolTip;
      private ICommand _addCommand;
      private IKnowledgeGraphViewVM _parent;
      private List<string> _tempEntityTypeNames;
      private string _title;

      /// <summary>
      /// Maps a property name to its distinct error messages; an entry exists only while that
      /// property has at least one message, so the entry count drives HasErrors.
      /// </summary>
      private readonly Dictionary<string, ICollection<string>> _validationErrors = new();

      public SaveEditsMessageControlManager SaveEditsControlMgr { get; } = new SaveEditsMessageControlManager();

      /// <summary>
      /// mitaDorTypes limits the choices to entries also found in
      /// KnowledgeGraphModule.ValidGeometry; other types are dropped. A null tempEntityTypeNames
      /// means no pending names are checked.
      /// </summary>
      public AddNewEntityTypeViewModel(IKnowledgeGraphViewVM knowledgeGraphViewVM, List<mitaDorType> mitaDorTypes, List<string> tempEntityTypeNames = null)
      {
         _parent = knowledgeGraphViewVM;
         _tempEntityTypeNames = tempEntityTypeNames;
         Title = Resources.NewEntityType;

         SaveEditsControlMgr.ExplanatoryMessage = Resources.SaveEditsExplanatoryMessage;

         // A type not found in ValidGeometry is skipped silently, and a type listed twice adds the
         // same entry twice.
         foreach (var geometryType in mitaDorTypes)
         {
            var geometry = KnowledgeGraphModule.ValidGeometry.Find(p => p.GeometryType == geometryType);
            if (geometry != null)
            {
               _availableGeometry.Add(geometry);
            }
         }
         // Point is preselected when offered; otherwise the non-spatial entry of the shown list
         // is used.
         var selectedGeom = _availableGeometry.Find(p => p.GeometryType == mitaDorType.mitaDorPoint);
         if (selectedGeom == null)
         {
            selectedGeom = _availableGeometry.Find(p => p.GeometryType == mitaDorType.mitaDorNull);
         }
         SelectedGeometry = selectedGeom;
         // GetDefaultView gives the shared default view of this list instance, so every control
         // bound to it sees the same current item, sort and filter.
         _filteredGeometry = CollectionViewSource.GetDefaultView(_availableGeometry);
      }

      public ICollectionView FilteredGeometry
      {
         get => _filteredGeometry;
      }

      public string ErrorToolTip
      {
         get => _errorToolTip;
         set
         {
            _errorToolTip = value;
         }
      }

      public ICommand AddCommand
      {
         get
         {
            if (_addCommand == null)
               _addCommand = new RelayCommand(() => DoAdd(), () => CanDoAdd());
            return _addCommand;
         }
      }

      private bool CanDoAdd()
      {
         return !HasErrors && !SaveEditsControlMgr.Visible;
      }

      private void DoAdd()
      {
         // Nothing is added here; the dialog result is only set, and SetProperty raises its change
         // notice.
         DialogResult = true;
      }

      public string NewEntityTypeName
      {
         get => _newEntityTypeName;
         set
         {
            // Validation runs only when SetProperty reports a real change, so setting the same
            // text again does not revalidate.
            if (SetProperty(ref _newEntityTypeName, value, () => NewEntityTypeName))
            {
               ValidateNewEntityTypeName();
            }
         }
      }

      /// <summary>
      /// Because this is async void, the setter does not wait: the blank and duplicate checks
      /// finish before it returns, and the keyword check completes later. Exceptions are caught
      /// inside.
      /// </summary>
      private async void ValidateNewEntityTypeName()
      {
         try
         {
            ClearErrors(nameof(NewEntityTypeName));

            if (string.IsNullOrWhiteSpace(NewEntityTypeName))
            {
               AddError(nameof(NewEntityTypeName), Resources.EntityTypeEmptyError);
               return;
            }

            // Example: with an existing entity type "Person", the name "person" is rejected, since
            // both lists compare with OrdinalIgnoreCase; a null count dictionary or null pending
            // list counts as no clash.
            if (_parent.TocContent.EntitiesCount?.Keys?.Any(x => string.Equals(x, NewEntityTypeName, StringComparison.OrdinalIgnoreCase)) == true ||
                _tempEntityTypeNames?.Any(x => string.Equals(x, NewEntityTypeName, StringComparison.OrdinalIgnoreCase)) == true)
            {
               AddError(nameof(NewEntityTypeName), Resources.EntityTypeExistsError);
               return;
            }

            // The name is captured before the await so that a result for an older value can be
            // told apart once the user has typed on.
            var checkedName = NewEntityTypeName;
            // Runs on the queued task thread, passing the project ID and the investigation CIM
            // path along with the name.
            var isKeyword = await QueuedTask.Run(() => KnowledgeGraphModule.KGService_IsSQLKeyword(Project.Current.ID, _parent.InvestigationCimPath, checkedName));
            // If the text changed during the query, a newer validation owns the error state, so
            // this result is dropped.
            if (checkedName != NewEntityTypeName)
               return;
            if (isKeyword)
            {
               AddError(nameof(NewEntityTypeName), Resources.EntityTypeError);
            }
            else
            {
               // A match with an existing relationship type name gets the same message as a
               // keyword.
               if (_parent.TocContent.RelationshipsCount?.Keys?.Any(x => string.Equals(x, NewEntityTypeName, StringComparison.OrdinalIgnoreCase)) == true)
               {
                  AddError(nameof(NewEntityTypeName), Resources.EntityTypeError);
               }
            }
         }
         catch (Exception e)
         {
            // Any exception, including one from the keyword query, becomes the error text, which
            // also disables AddCommand.
            AddError(nameof(NewEntityTypeName), e.Message);
         }
      }

      public bool? DialogResult
      {
         get => _dialogResult;
         set => SetProperty(ref _dialogResult, value, () => DialogResult);
      }

      public GeometryWithTextName SelectedGeometry
      {
         get;
         set;
      }

      public string Title
      {
         get => _title;
         set => SetProperty(ref _title, value, () => Title);
      }

      public string EntityTypeNameMask
      {
         get
         {
            // The same mask constant is used by the relationship type dialog.
            return KnowledgeGraphConstants.EntityRelationshipTypeNameMask;
         }
      }

      #region Validation
      /// <summary>
      /// Shows a single message: the first one of the first dictionary entry, or null when there
      /// are no errors. Example: if only NewEntityTypeName holds [EntityTypeExistsError], that
      /// message is returned.
      /// </summary>
      public string ErrorTooltip
      {
         get
         {
            if (!_validationErrors.Any())
               return null;
            var messages = _validationErrors.FirstOrDefault().Value;
            if (messages == null)
               return null;

            return messages.FirstOrDefault();
         }
      }

      public bool HasErrors => _validationErrors.Count > 0;

      public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

      /// <summary>
      /// HasErrors is computed rather than stored, so its change notice is raised here whenever a
      /// property's error set changes.
      /// </summary>
      private void OnErrorsChanged(string propertyName)
      {
         ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
         NotifyPropertyChanged(() => HasErrors);
      }

      /// <summary>
      /// A message already present is not added again and raises no ErrorsChanged, but ErrorTooltip
      /// is notified in either case.
      /// </summary>
      internal void AddError(string propertyName, string error)
      {
         if (!_validationErrors.TryGetValue(propertyName, out ICollection<string> messages))
         {
            messages = new List<string>();
            _validationErrors[propertyName] = messages;
         }
         if (!messages.Contains(error))
         {
            messages.Add(error);
            OnErrorsChanged(propertyName);
         }
         NotifyPropertyChanged(() => ErrorTooltip);
      }

      /// <summary>
      /// A null or empty name clears nothing; ErrorsChanged fires only if the property actually had
      /// errors to remove.
      /// </summary>
      internal void ClearErrors(string propertyName)
      {
         if (!string.IsNullOrEmpty(propertyName))
         {
            if (_validationErrors.Remove(propertyName))
               OnErrorsChanged(propertyName);
         }
         NotifyPropertyChanged(() => ErrorTooltip);
      }

      /// <summary>
      /// Returns the live message list; a request for entity-level errors (null or empty name) or
      /// for a property with no errors gets null.
      /// </summary>
      public IEnumerable GetErrors(string propertyName)
      {
         if (String.IsNullOrEmpty(propertyName))
            return null;

         if (_validationErrors.TryGetValue(propertyName, out ICollection<string> messages))
            return messages;
         else
            return null;
      }
      #endregion
   }

   public class GeometryWithTextName
   {
      public string GeometryName { get; set; }
      public mitaDorType GeometryType { get; set; }

      /// <summary>
      /// Returning the display name lets controls that show the item without a template display
      /// GeometryName.
      /// </summary>
      public override string ToString()
      {
         return GeometryName;
      }
   }
}
