/*
 * Backs a dialog that asks whether to save or discard pending edits. ShowDialog builds the view
 * model with the caller's title and message, shows it through DialogManager, and returns the
 * resulting DialogResult, or false when that was left null. Each command first records its choice
 * and sets DialogResult to true, then awaits the project's save or discard of edits. ShowDialog
 * therefore returns true for either choice, and only IsSaved or IsDiscarded on the instance tell
 * the two apart.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    internal class SavePendingEditsViewModel : ViewModelBase
    {
        #region Fields
        private string _title;
        private string _message;

        private bool? _dialogResult;
        /// <summary>
        /// In this class, only DoSave and DoDiscard set these flags, each to true.
        /// </summary>
        private bool _isSaved = false;
        private bool _isDiscarded = false;

        private ICommand _saveCommand;
        private ICommand _discardCommand;
        #endregion

        public static bool ShowDialog(string title, string message)
        {
            var viewModel = new SavePendingEditsViewModel(title, message);
            DialogManager.ShowDialog(viewModel);
            // DialogResult stays null if the dialog closes without either command having run, and
            // that case is reported as false.
            if (viewModel.DialogResult != null)
            {
                return viewModel.DialogResult.Value;
            }
            return false;
        }
        #region Constructor
        public SavePendingEditsViewModel(string title, string message)
        {
            Title = title;
            Message = message;
        }
        #endregion

        #region View Model Properties

        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                SetProperty(ref _title, value, () => this.Title);
            }
        }
        public string Message
        {
            get
            {
                return _message;
            }
            set
            {
                SetProperty(ref _message, value, () => this.Message);
            }
        }
        #endregion

        #region Commands

        public ICommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                {
                    _saveCommand = new RelayCommand(async () =>
                    {
                        // Runs before the await, so IsSaved and DialogResult change before the
                        // save of edits has finished.
                        DoSave();
                        await Project.Current?.SaveEditsAsync();
                    }, () => true, true, false);
                }
                return _saveCommand;
            }
        }

        public ICommand DiscardCommand
        {
            get
            {
                if (_discardCommand == null)
                {
                    _discardCommand = new RelayCommand(async () =>
                    {
                        DoDiscard();
                        // Same order as saving: the discard is awaited only after DialogResult has
                        // been set.
                        await Project.Current?.DiscardEditsAsync();
                    }, () => true, true, false);
                }
                return _discardCommand;
            }
        }

        private void DoSave()
        {
            IsSaved = true;
            // True for saving as well as for discarding; the choice itself is recorded in IsSaved.
            DialogResult = true;
        }

        private void DoDiscard()
        {
            IsDiscarded = true;
            DialogResult = true;
        }

        #endregion

        #region Public Properties

        public bool? DialogResult
        {
            get { return _dialogResult; }
            set
            {
                // Raises a change only when the value differs, so assigning true a second time
                // sends no notification.
                if (_dialogResult != value)
                {
                    _dialogResult = value;

                    NotifyPropertyChanged(() => DialogResult);
                }
            }
        }

        public bool IsSaved
        {
            get { return _isSaved; }
            set
            {
                if (_isSaved != value)
                {
                    _isSaved = value;

                    NotifyPropertyChanged(() => IsSaved);
                }
            }
        }

        public bool IsDiscarded
        {
            get { return _isDiscarded; }
            set
            {
                if (_isDiscarded != value)
                {
                    _isDiscarded = value;

                    NotifyPropertyChanged(() => IsDiscarded);
                }
            }
        }   
        #endregion
    }
}
