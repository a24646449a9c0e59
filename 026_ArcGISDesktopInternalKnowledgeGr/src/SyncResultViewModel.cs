/*
 * Shows the messages collected by the data model designer's sync run, with visibility toggles for
 * each message type and a copy-to-clipboard command. The constructor takes the parent designer
 * view model and binds to the default collection view of its SyncMessages. Setting any of the
 * three filter flags replaces that view's filter predicate, so toggling a flag re-evaluates every
 * message. No filter is installed until a flag is first set, so at first every message is shown.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelDesigner;
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	internal class SyncResultViewModel : ViewModelBase
	{
        private bool? _dialogResult;
        private DataModelDesignerViewModel _parent;
        private bool _filterInformation = true;
        private bool _filterWarnings = true;
        private bool _filterErrors = true;

        /// <summary>
        /// Holds the default view of the parent's SyncMessages. WPF shares this view with other
        /// bindings to the same collection, so its filter applies to them too.
        /// </summary>
        private ICollectionView _errorMessagesView;

        public SyncResultViewModel(DataModelDesignerViewModel dataModelDesignerViewModel)
        {
            // Parent must be assigned first because the view lookup below reads _parent.
            Parent = dataModelDesignerViewModel;

            ErrorMessagesView = CollectionViewSource.GetDefaultView(_parent.SyncMessages);
        }

        #region Public Properties

        public DataModelDesignerViewModel Parent
        {
            get { return _parent; }
            set
            {
                _parent = value;
                this.NotifyPropertyChanged("Parent");
            }
        }

        /// <summary>
        ///  Gets and sets the ICollectionView object.
        /// </summary>
        public ICollectionView ErrorMessagesView
        {
            get
            {
                return _errorMessagesView;
            }

            set
            {
                _errorMessagesView = value;
                this.NotifyPropertyChanged("ErrorMessagesView");
            }
        }

        /// <summary>
        /// Gets and sets the value for Display Information Messages property.
        /// </summary>
        public bool FilterInformation
        {
            get
            {
                return _filterInformation;
            }

            set
            {
                this._filterInformation = value;
                this.NotifyPropertyChanged("FilterInformation");
                // Each flag setter reinstalls the filter after raising its notification, and that
                // also refreshes the view.
                ApplyFilter();
            }
        }

        /// <summary>
        /// Gets and sets the value for Display Warning Messages property.
        /// </summary>
        public bool FilterWarnings
        {
            get
            {
                return _filterWarnings;
            }

            set
            {
                this._filterWarnings = value;
                this.NotifyPropertyChanged("FilterWarnings");
                ApplyFilter();
            }
        }

        /// <summary>
        /// Gets and sets the value for Display Error Messages property.
        /// </summary>
        public bool FilterErrors
        {
            get
            {
                return _filterErrors;
            }

            set
            {
                this._filterErrors = value;
                this.NotifyPropertyChanged("FilterErrors");
                ApplyFilter();
            }
        }

        #endregion Public Properties

        #region Commands

        private RelayCommand _copyToClipboardCommand;
        public ICommand CopyToClipboardCommand
        {
            get
            {
                if (_copyToClipboardCommand == null)
                {
                    // Copies every message from the parent collection, one per line, not only
                    // those the filter shows. ToList takes a snapshot before the loop runs. The
                    // command is enabled only while there is at least one message.
                    _copyToClipboardCommand = new RelayCommand(() =>
                    {
                        var messages = new StringBuilder();
                        foreach (var message in _parent.SyncMessages.ToList())
                            messages.AppendLine(message.Message);

                        Clipboard.SetText(messages.ToString());

                    },
                                        () => (_parent.SyncMessages.Count > 0), true, true);
                }

                return _copyToClipboardCommand;
            }
        }

        /// <summary>
        /// Gets or sets whether the dialog returns a true or false value or none.
        /// </summary>
        public bool? DialogResult
        {
            get { return _dialogResult; }
            set
            {
                // The change notification is raised even when the value does not change.
                _dialogResult = value;
                this.NotifyPropertyChanged("DialogResult");
            }
        }
        #endregion Commands

        #region Methods

        private void ApplyFilter()
        {
            // Assigning Filter makes the view refresh. The flags are read each time an item is
            // tested, not captured when the predicate is assigned.
            _errorMessagesView.Filter = new Predicate<object>((item) =>
            {
                MessageInfoModel messagesinfo = item as MessageInfoModel;
                // Items that are not MessageInfoModel, or whose type is none of the three, are
                // always hidden. Example: with FilterWarnings false, warnings are hidden while
                // information and errors stay visible.
                if (messagesinfo != null)
                {
                    if (messagesinfo.MessageType == Framework.Controls.MessageType.Information && this._filterInformation)
                        return true;
                    if (messagesinfo.MessageType == Framework.Controls.MessageType.Warning && this._filterWarnings)
                        return true;
                    if (messagesinfo.MessageType == Framework.Controls.MessageType.Error && this._filterErrors)
                        return true;
                }

                return false;
            });
        }
        #endregion Methods
    }
}
