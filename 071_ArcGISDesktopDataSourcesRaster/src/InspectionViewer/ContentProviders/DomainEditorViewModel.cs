/*
 * Edits the coded domain of one inspection field. New entries get the lowest free integer code and
 * a random color, entries can be removed, the sort direction can be toggled, and the field can be
 * marked as the symbolized domain. OkCommand drops entries with blank names, refuses to close
 * while two entries share a code, and otherwise closes the window through InspectionController. A
 * field-modified subscription runs the same OK path when the edited field's type changes. Dispose
 * removes that subscription, and its guard makes it run only once.
 */
using QuaneniaSoftware.Windows.Input;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Events;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Schema;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using static ArcGIS.Desktop.DataSourcesRaster.LocalResources.InspectionViewerResources;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.ContentProviders
{
    /// <summary>
    /// ViewModel for DomainEditorView
    /// </summary>
    internal class DomainEditorViewModel : InspectionViewerConfigurationAwareViewModel, IDisposable
    {
        #region Private Members

        /// <summary>
        /// A single generator shared by all instances, used only to pick colors for new entries.
        /// </summary>
        private static Random _randomGen = new Random();

        private InspectionFeatureAttribute _selectedField;

        private bool _disposed;

        #endregion Private Members

        #region Public Properties
        public DelegateCommand<DefineInspectionFieldDomainEntity> RemoveDomainEntryCommand { get; private set; }

        public RelayCommand OkCommand { get; private set; }
        public RelayCommand AddDomainEntryCommand { get; private set; }
        public RelayCommand ToggleSortCommand { get; private set; }
        public InspectionFeatureAttribute SelectedField
        {
            get => _selectedField;
            set => SetProperty(ref _selectedField, value, () => SelectedField);
        }

        /// <summary>
        /// Both accessors dereference SelectedField without a null check, so a field must already
        /// have been assigned by Init.
        /// </summary>
        public bool IsSymbolizedDomain
        {
            get => SelectedField.IsSymbolizedField;
            set
            {
                SelectedField.IsSymbolizedField = value;
                this.NotifyPropertyChanged(() => IsSymbolizedDomain);
            }
        }

        public IReadOnlyCollection<DefineInspectionFieldDomainEntity> DomainEntries
        {
            // Yields an empty list when no field is selected, so OkAsync can count and enumerate
            // entries without null checks.
            get => SelectedField?.Domain ?? Enumerable.Empty<DefineInspectionFieldDomainEntity>().ToList();
        }

        #endregion Public Properties

        #region Private Members
        /// <summary>
        /// Starts as descending, and Init sets it back to true each time a field is assigned.
        /// </summary>
        private bool _isDescendingSort = true;

        #endregion Private Members

        #region Constructor
        
        /// <summary>
        /// The handler is subscribed before Init, and Init sets the field and sort state the
        /// commands depend on.
        /// </summary>
        internal DomainEditorViewModel(InspectionFeatureAttribute selectedField)
        {
            InspectionViewerFieldModifiedEvent.Subscribe(HandleInspectionViewerFieldModifiedEvent);

            ToggleSortCommand = new RelayCommand(ToggleSort);
            OkCommand = new RelayCommand(OkAsync);
            AddDomainEntryCommand = new RelayCommand(AddDomainEntryAsync);
            RemoveDomainEntryCommand = new DelegateCommand<DefineInspectionFieldDomainEntity>(RemoveDomainEntry);
            
            Init(selectedField);
        }
        /// <summary>
        /// The finalizer defers to Dispose, and its _disposed guard keeps a later explicit or
        /// repeated call from unsubscribing twice.
        /// </summary>
        ~DomainEditorViewModel()
        {
            Dispose();
        }

        /// <summary>
        /// Only a TypeChanged hint for the field being edited triggers the OK path. The window then
        /// closes only if that validation passes.
        /// </summary>
        private void HandleInspectionViewerFieldModifiedEvent(InspectionViewerFieldModifiedEventArgs args)
        {
            if (args.Hint == InspectionFieldModifiedHint.TypeChanged)
            {
                if (args.Field == SelectedField)
                {
                    OkAsync();
                }
            }
        }

        #endregion Constructor


        public bool IsDescendingSort
        {
            get => _isDescendingSort;
            set => SetProperty(ref _isDescendingSort, value, () => IsDescendingSort);
        }

        #region Private Members
        /// <summary>
        /// The flag is flipped before sorting, so the first toggle after Init passes false to
        /// SortDomain. A field without a domain changes neither the flag nor the order.
        /// </summary>
        private void ToggleSort()
        {
            if (SelectedField?.Domain != null)
            {
                this.IsDescendingSort = !this.IsDescendingSort;
                SelectedField.SortDomain(this.IsDescendingSort);
            }
        }

        private void RemoveDomainEntry(DefineInspectionFieldDomainEntity entry)
        {
            SelectedField.RemoveDomainEntry(entry);           
        }

        internal void Init(InspectionFeatureAttribute selectedField)
        {
            SelectedField = selectedField;
            IsDescendingSort = true;
        }

        /// <summary>
        /// Entries with blank names are collected first and then removed, so the removal does not
        /// change the sequence being enumerated. DomainEntries is then read again, so the duplicate
        /// check sees only the remaining entries.
        /// </summary>
        private Task OkAsync()
        {
            var invalid = this.DomainEntries.Where(x => string.IsNullOrWhiteSpace(x.Name)).ToList();
            if (SelectedField != null)
            {
                foreach (var item in invalid)
                {
                    SelectedField.RemoveDomainEntry(item);
                }
            }

            // Counts distinct codes. Example: the codes 1, 2, 2 give 2 against 3 entries, so a
            // warning is shown and the window stays open.
            var dup = this.DomainEntries.Select(x => x.Value).Distinct().Count();

            if( dup != this.DomainEntries.Count)
            {
                DialogManager.ShowMessageBox(CannotHaveDuplicateDomainCodes,Error,System.Windows.MessageBoxButton.OK,System.Windows.MessageBoxImage.Warning);              
                return Task.CompletedTask;
            }
            
            InspectionController.Instance.CloseManageDomainWindow();

            return Task.CompletedTask;
        }

        private Task AddDomainEntryAsync()
        {
            if (SelectedField == null)
                return Task.CompletedTask;

            // Finds the lowest code from 1 not already used. Example: with the codes 1, 2 and 4,
            // the loop breaks at i = 3. If every code from 1 to 4999 is taken, the loop ends and i
            // is 5000.
            int i = 1;
            for (i = 1; i < 5000; i++)
            {
                var item = SelectedField.Domain.FirstOrDefault(x => x.Value == i);
                if(item == null)
                    break;
            }

            // Random.Next(255) returns 0 to 254, so no channel reaches 255.
            Color c = Color.FromRgb((byte)_randomGen.Next(255), (byte)_randomGen.Next(255), (byte)_randomGen.Next(255));

            // The code's decimal text doubles as the initial name, so the new entry survives the
            // blank-name pruning in OkAsync.
            SelectedField.AddDomainEntry(i,i.ToString(), c);
            return Task.CompletedTask;
        }
        #endregion Private Members



        #region IDisposable
        public override void Dispose()
        {
            if (_disposed)
                return;

            _disposed = true;

            base.Dispose();

            InspectionViewerFieldModifiedEvent.Unsubscribe(HandleInspectionViewerFieldModifiedEvent);
        }
        #endregion IDisposable
    }
}
