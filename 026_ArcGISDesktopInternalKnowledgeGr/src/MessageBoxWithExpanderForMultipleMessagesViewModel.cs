using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using System.Collections.Generic;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// The viewmodel for MessageBoxWithExpander
    /// </summary>
    internal class MessageBoxWithExpanderForMultipleMessagesViewModel : ViewModelBase
    {
        private string _mainMessage;
        private bool _showExpander;
        private bool _showError;
        private string _title;
        private string _message = null;
        private string _shortError = null;

        /// <summary>
        /// Gets/sets the main message for the dialog box.
        /// </summary>
        public string MainMessage
        {
            get { return _mainMessage; }
            set
            {
                SetProperty<string>(ref _mainMessage, value, "MainMessage");
            }
        }

        /// <summary>
        /// Gets or sets whether expander should show or not.
        /// </summary>
        public bool ShowExpander
        {
            get { return _showExpander; }
            set
            {
                SetProperty<bool>(ref _showExpander, value, "ShowExpander");
            }
        }

        /// <summary>
        /// Gets or sets whether error details should be shown
        /// </summary>
        public bool ShowError
        {
            get { return _showError; }
            set
            {
                SetProperty<bool>(ref _showError, value, "ShowError");
            }
        }

        /// <summary>
        /// Gets or sets the title for the dialog box.
        /// </summary>
        public string Title
        {
            get { return _title; }
            set
            {
                SetProperty<string>(ref _title, value, "Title");
            }
        }

        /// <summary>
        /// Gets or sets the message for the dialog box.
        /// </summary>
        public string Message
        {
            get { return _message; }
            set
            {
                SetProperty<string>(ref _message, value, "Message");
            }
        }

        /// <summary>
        /// Short error text shown alongside the details when ShowError is set.
        /// </summary>
        public string ShortError
        {
            get { return _shortError; }
            set
            {
                SetProperty<string>(ref _shortError, value, "ShortError");
            }
        }

        /// <summary>
        /// Shows the dialog modally and returns true only when it closed with DialogResult true;
        /// closing any other way gives false.
        /// </summary>
        public static bool ShowDialog(string title, string mainMessage, string messages, string shortError, bool showExpander, bool showError)
        {
            var dlg = new MessageBoxWithExpanderForMultipleMessagesViewModel(title, mainMessage, messages, shortError, showExpander, showError);

            DialogManager.ShowDialog(dlg);
            return dlg.DialogResult.GetValueOrDefault(false);
        }

        public MessageBoxWithExpanderForMultipleMessagesViewModel(string title, string mainMessage, string messages, string shortError, bool showExpander, bool showError)
            : base()
        {
            Title = title;
            MainMessage = mainMessage;

            // Holds the combined text of all messages shown in the expander.
            Message = messages;

            ShortError = shortError;
            ShowExpander = showExpander;
            ShowError = showError;
        }

        private ICommand _clickOkCommand = null;
        /// <summary>
        /// Command to close the dialog
        /// </summary>
        public ICommand ClickOkCommand
        {
            get
            {
                if (_clickOkCommand == null)
                {
                    _clickOkCommand = new RelayCommand(() => DoClickOkCommand(), () => true);
                }

                return _clickOkCommand;
            }
        }

        private void DoClickOkCommand()
        {
            // The only place this dialog sets a true result.
            DialogResult = true;
        }

        private bool? _dialogResult;
        /// <summary>
        /// Gets or sets the dialog result to be the return value for the dialog.
        /// </summary>
        public bool? DialogResult
        {
            get { return _dialogResult; }
            set
            {
                SetProperty(ref _dialogResult, value, () => DialogResult);
            }
        }
    }
}
