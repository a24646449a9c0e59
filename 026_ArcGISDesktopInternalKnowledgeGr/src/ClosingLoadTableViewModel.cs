/*
 * Backs a two-choice dialog in which one command records a cancel choice and the other a keep-open
 * choice, and both go through SetDialogResult. That method fills IsKeepOpen, IsCancel and
 * DialogResult together under a lock, and only the first call made while DialogResult is still
 * null has any effect. Both commands pass true as the dialog result, so a caller learns which
 * choice was made from IsCancel or IsKeepOpen rather than from DialogResult.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using System.Windows;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    internal class ClosingLoadTableViewModel : ViewModelBase
    {
        private string _title;

        private bool? _dialogResult;

        private bool _isCancel;
        private bool _isKeepOpen;

        private ICommand _cancelOperationCommand;
        private ICommand _keepOpenCommand;

        /// <summary>
        /// Stays null until SetDialogResult records the first choice; the private setter keeps code
        /// outside this class from changing it.
        /// </summary>
        public bool? DialogResult
        {
            get { return _dialogResult; }
            private set
            {
                SetProperty(ref _dialogResult, value, () => DialogResult);
            }
        }

        private bool _showKeepOpenOption = true;

        #region Constructor
        public ClosingLoadTableViewModel()
        {
            // The caption comes from the assembly's resource strings, not from a caller.
            Title = Resources.Ltp_DialogClosingLoadTableViewCaption;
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
        #endregion

        #region Commands

        public ICommand CancelOperationCommand
        {
            get
            {
                if (_cancelOperationCommand == null)
                {
                    _cancelOperationCommand = new RelayCommand(DoCancelOperation, CanDoCancelOperation, true, true);
                }
                return _cancelOperationCommand;
            }
        }

        public ICommand KeepOpenCommand
        {
            get
            {
                if (_keepOpenCommand == null)
                {
                    _keepOpenCommand = new RelayCommand(DoKeepOpen, CanDoKeepOpen, true, true);
                }
                return _keepOpenCommand;
            }
        }

        /// <summary>
        /// Guards the null check and the three assignments in SetDialogResult, so two calls
        /// arriving together cannot both see a null result and both record a choice.
        /// </summary>
        private object _setResultSync = new object();
        private void DoCancelOperation()
        {
            // Records a cancel choice, or does nothing if a choice has already been recorded.
            SetDialogResult(true, true);
        }

        private bool CanDoCancelOperation()
        {
            return true;
        }
        private void DoKeepOpen()
        {
            // Records a keep-open choice: IsKeepOpen becomes true and IsCancel false, while
            // DialogResult is still set to true.
            SetDialogResult(false, true);
        }
        private bool CanDoKeepOpen()
        {
            return true;
        }

        #endregion

        #region Public Properties

        public bool IsCancel
        {
            get { return _isCancel; }
            set
            {
                if (_isCancel != value)
                {
                    _isCancel = value;

                    NotifyPropertyChanged(() => IsCancel);
                }
            }
        }

        public bool IsKeepOpen
        {
            get { return _isKeepOpen; }
            set
            {
                if (_isKeepOpen != value)
                {
                    _isKeepOpen = value;

                    NotifyPropertyChanged(() => IsKeepOpen);
                }
            }
        }

        public bool ShowKeepOpenOption
        {
            get { return _showKeepOpenOption; }
            set
            {
                if (_showKeepOpenOption != value)
                {
                    _showKeepOpenOption = value;

                    NotifyPropertyChanged(() => ShowKeepOpenOption);
                }
            }
        }

        /// <summary>
        /// Returns true only for the call that records the choice. Example: SetDialogResult(true,
        /// true) on a fresh instance sets IsKeepOpen false, IsCancel true and DialogResult true,
        /// and returns true. A later SetDialogResult(false, true) finds DialogResult already set
        /// and returns false, leaving the earlier flags as they were.
        /// </summary>
        public bool SetDialogResult(bool isCancel, bool dialogResult)
        {
            bool isInvoked = false;
            lock (_setResultSync)
            {
                if (_dialogResult == null)
                {
                    IsKeepOpen = !isCancel;
                    IsCancel = isCancel;
                    // Assigned after the two flags, so anything reacting to the DialogResult
                    // change already sees the final IsCancel and IsKeepOpen.
                    DialogResult = dialogResult;
                    isInvoked = true;
                }
            }
            return isInvoked;
        }
        #endregion
    }
}
