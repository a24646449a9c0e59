/*
 * Backs a dialog for choosing sessions. The default button command sets DialogResult to true, and
 * it can run only while SelectedSessions holds at least one session. DialogResult and
 * SelectedSessions raise change notifications through SetProperty. Title, Height, Width and
 * WorkspacePath are plain auto-properties that raise no notifications.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using System.Collections.ObjectModel;
using System.Windows.Input;
using ArcGIS.Desktop.DataReviewer;

namespace ArcGIS.Desktop.Internal.DataReviewer
{
    internal class SelectSessionDialogViewModel : ViewModelBase
    {
        #region Fields
        bool? _dialogResult;
        ReadOnlyCollection<ArcGIS.Desktop.DataReviewer.Session> _listSelectedSessions = null;

        ICommand _defaultButtonCommand = null;
        #endregion
        #region Construction
        public SelectSessionDialogViewModel()
        {
            // The execute action only sets DialogResult; whether the command may run is decided by
            // CanExecuteDefaultButtonCommand.
            _defaultButtonCommand = new RelayCommand(() =>
            {
                DialogResult = true;
            }, () => CanExecuteDefaultButtonCommand(), true, true);
        }

        #endregion Construction

        #region Properties

        public string Title { get; set; }
        public int Height { get; set; }
        public int Width { get; set; }
        public string WorkspacePath { get; set; }

        public bool? DialogResult
        {
            get
            {
                return _dialogResult;
            }
            set
            {
                SetProperty(ref _dialogResult, value, () => DialogResult);
            }
        }

        public ICommand DefaultButtonCommand { get { return _defaultButtonCommand; } }

        public ReadOnlyCollection<ArcGIS.Desktop.DataReviewer.Session> SelectedSessions
        {
            get { return _listSelectedSessions; }
            // Changing the selection means assigning a new collection, because the read-only
            // collection cannot be edited in place.
            set
            {
                SetProperty(ref _listSelectedSessions, value, () => SelectedSessions);
            }
        }

        /// <summary>
        /// Returns false for both null and empty, so the command cannot run until sessions are
        /// assigned, since the field starts as null.
        /// </summary>
        bool CanExecuteDefaultButtonCommand()
        {
            return (SelectedSessions == null || SelectedSessions.Count == 0) ? false : true;
        }
        #endregion
    }
}
