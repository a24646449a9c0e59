/*
 * Backs a dialog that collects and validates a name for a new relationship type. Each change to
 * NewRelationshipTypeName starts an asynchronous check that clears prior errors. It then rejects a
 * blank name, a case-insensitive match among existing or pending relationship type names, an SQL
 * keyword reported by the knowledge graph service, or a clash with an entity type name. Errors are
 * kept per property and shown through INotifyDataErrorInfo and a single-message tooltip.
 * AddCommand is enabled only when there are no errors and the save-edits message is hidden, and
 * running it sets DialogResult to true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
   internal class AddNewRelationshipTypeViewModel : ViewModelBase, INotifyDataErrorInfo
   {
      #region Constructors
      private IKnowledgeGraphViewVM _parent;
      /// <summary>
      /// Extra names to treat as already taken; null means there are none to check.
      /// </summary>
      private List<string> _tempRelationshiipTypeNames;
      private string _title;
      private string _newRelationshipTypeName;
      private ICommand _addCommand;
      private bool? _dialogResult;

      /// <summary>
      /// Property name to its distinct messages; an entry exists only while it holds at least one
      /// message, so the count gives HasErrors.
      /// </summary>
      private readonly Dictionary<string, ICollection<string>> _validationErrors = new();
      public SaveEditsMessageControlManager SaveEditsControlMgr { get; } = new SaveEditsMessageControlManager();

      public AddNewRelationshipTypeViewModel(IKnowledgeGraphViewVM knowledgeGraphViewVM, List<string> tempRelationshiipTypeNames = null)
      {
         _parent = knowledgeGraphViewVM;
         _tempRelationshiipTypeNames = tempRelationshiipTypeNames;
         Title = Resources.NewRelationshipType;

         SaveEditsControlMgr.ExplanatoryMessage = Resources.SaveEditsExplanatoryMessage;
      }

      #endregion

      #region Properties
      public string Title
      {
         get => _title;
         set => SetProperty(ref _title, value, () => Title);
      }
      public string NewRelationshipTypeName
      {
         get => _newRelationshipTypeName;
         set
         {
            // Validation runs only on a real change to the text.
            if (SetProperty(ref _newRelationshipTypeName, value, () => NewRelationshipTypeName))
            {
               // The returned task is not awaited, so the setter returns after the synchronous
               // checks and the keyword result arrives later; exceptions are caught inside.
               ValidateNewRelationshipTypeNameAsync();
            }
         }
      }

      public string RelationshipTypeNameMask
      {
         get
         {
            return KnowledgeGraphConstants.EntityRelationshipTypeNameMask;
         }
      }

      private async System.Threading.Tasks.Task ValidateNewRelationshipTypeNameAsync()
      {
         // Captured first so that both a keyword result and an exception can be discarded if a
         // newer name was typed meanwhile.
         var name = NewRelationshipTypeName;
         try
         {
            ClearErrors(nameof(NewRelationshipTypeName));

            if (string.IsNullOrWhiteSpace(NewRelationshipTypeName))
            {
               AddError(nameof(NewRelationshipTypeName), Resources.RelationshipTypeEmptyError);
               return;
            }

            // Example: with "Knows" already present, "KNOWS" is rejected under OrdinalIgnoreCase;
            // a null dictionary or null pending list counts as no match.
            if (_parent.TocContent.RelationshipsCount?.Keys?.Any(x => string.Equals(x, NewRelationshipTypeName, StringComparison.OrdinalIgnoreCase)) == true ||
                _tempRelationshiipTypeNames?.Any(x => string.Equals(x, NewRelationshipTypeName, StringComparison.OrdinalIgnoreCase)) == true)
            {
               AddError(nameof(NewRelationshipTypeName), Resources.RelationshipTypeExistsError);
               return;
            }

            // Runs on the queued task thread with the project ID and investigation CIM path.
            var isKeyword = await QueuedTask.Run(() => KnowledgeGraphModule.KGService_IsSQLKeyword(Project.Current.ID, _parent.InvestigationCimPath, name));
            // A stale result is dropped, because the validation for the newer text owns the error
            // state.
            if (name != NewRelationshipTypeName)
               return;
            if (isKeyword)
            {
               AddError(nameof(NewRelationshipTypeName), Resources.RelationshipTypeError);
            }
            else
            {
               // A match with an existing entity type name gets the same message as a keyword.
               if (_parent.TocContent.EntitiesCount?.Keys?.Any(x => string.Equals(x, NewRelationshipTypeName, StringComparison.OrdinalIgnoreCase)) == true)
               {
                  AddError(nameof(NewRelationshipTypeName), Resources.RelationshipTypeError);
               }
            }
         }
         catch (Exception e)
         {
            // Only a failure for the current name is shown; an exception from an outdated check is
            // ignored.
            if (name == NewRelationshipTypeName)
               AddError(nameof(NewRelationshipTypeName), e.Message);
         }
      }

      #endregion

      #region Commands

      public ICommand AddCommand
      {
         get
         {
            // Built once; CanDoAdd is re-checked whenever the command is re-evaluated.
            if (_addCommand == null)
               _addCommand = new RelayCommand(() => DoAdd(), () => CanDoAdd());
            return _addCommand;
         }
      }

      private void DoAdd()
      {
         DialogResult = true;
      }

      private bool CanDoAdd()
      {
         return !HasErrors && !SaveEditsControlMgr.Visible;
      }
      #endregion

      public bool? DialogResult
      {
         get => _dialogResult;
         set => SetProperty(ref _dialogResult, value, () => DialogResult);
      }

      #region Validation
      /// <summary>
      /// Returns the first message of the first entry, or null when there are no errors.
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
      /// HasErrors is computed, so its change notice is raised alongside ErrorsChanged.
      /// </summary>
      private void OnErrorsChanged(string propertyName)
      {
         ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
         NotifyPropertyChanged(() => HasErrors);
      }

      /// <summary>
      /// A repeated message is skipped without raising ErrorsChanged; ErrorTooltip is notified
      /// either way.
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
      /// A null or empty name is a no-op apart from the tooltip notice.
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
      /// Returns null for a null or empty name and for a property with no errors.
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
}
