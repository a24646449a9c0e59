/*
 * Backs the save dialog: each assignment to FileName is validated at once, that property's stored
 * errors are replaced, and IsValid is recomputed from all stored errors, so IsValid always follows
 * the latest name. Errors are exposed through INotifyDataErrorInfo, and ErrorsChanged is raised
 * before HasErrors and IsValid are updated.
 */
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.ViewModels;
using ArcGIS.Desktop.BusinessAnalyst.LocalResources.VariableList;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.BusinessAnalyst.DataBrowser.Common.VariableList
{
    internal class SaveVariableListViewModel : DefaultViewModelBase, INotifyDataErrorInfo
    {
        private string _fileName;
        private bool _isValid;
        private readonly Dictionary<string, List<string>> _errors = new Dictionary<string, List<string>>();
        /// <summary>
        /// Lazily filled, case-insensitive set of the variable-list names already in the current
        /// project, built once per view model on the first name that passes the earlier checks.
        /// </summary>
        private HashSet<string> _existingVariableListsNames;

        public SaveVariableListViewModel()
        {
            // Starts false before any name has been validated.
            IsValid = false;
        }

        public string FileName
        {
            get => _fileName;
            set
            {
                SetProperty(ref _fileName, value, nameof (FileName));
                var validErrors = ValidateVariableListFileName(value);
                UpdateErrors(nameof (FileName), validErrors);
            }
        }

        public bool HasErrors => _errors.SelectMany(x => x.Value).Any();

        public bool IsValid
        {
            get => _isValid;
            set => SetProperty(ref _isValid, value, nameof (IsValid));
        }

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        /// <summary>
        /// Replaces the property's errors rather than appending to them; an empty sequence clears
        /// them and sets IsValid back to true when no other property holds errors.
        /// </summary>
        private void UpdateErrors(string propertyName, IEnumerable<string> errors)
        {
            _errors[propertyName] = errors.ToList();
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
            NotifyPropertyChanged(nameof (HasErrors));
            IsValid = !HasErrors;
        }

        /// <summary>
        /// Yields at most one message, checking in this order: blank, invalid file-name characters,
        /// then a name already in use; e.g. with a project list file named Retail, typing retail is
        /// reported as existing because the comparison ignores case.
        /// </summary>
        public IEnumerable<string> ValidateVariableListFileName(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                yield return VariableListRes.VariableListName_Empty;
                yield break;
            }

            if (name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                yield return VariableListRes.VariableListName_Invalid;
                yield break;
            }
            if (_existingVariableListsNames == null)
            {
                var existingVariableListsNames = Project.Current.GetItems<VariableListProjectItem>().Select(x => Path.GetFileNameWithoutExtension(x.PhysicalPath));
                _existingVariableListsNames = new HashSet<string>(existingVariableListsNames, StringComparer.CurrentCultureIgnoreCase);
            }

            if(_existingVariableListsNames.Contains(name))
            {
                yield return VariableListRes.VariableListName_AlreadyExists;
                yield break;
            }
        }


        /// <summary>
        /// A null or empty property name returns no errors, so only per-property errors are ever
        /// reported.
        /// </summary>
        public IEnumerable GetErrors(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName))
                return Enumerable.Empty<string>();

            return _errors.TryGetValue(propertyName, out var value) && value.Any()
                ? value
                : Enumerable.Empty<string>();
        }
    }
}
