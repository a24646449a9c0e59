/*
 * Wraps a RelayCommand together with tooltip texts (header, body, disabled-state text and footer)
 * as bindable properties that raise change notifications. The command is exposed only as ICommand
 * and has no setter. Disconnect releases the command, after which Command returns null.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using System.Windows.Input;

namespace ArcGIS.Desktop.Intelligence.Models
{
    internal class TipCommand : PropertyChangedBase
    {
        private RelayCommand _command;

        private string _tipHeader;

        private string _tipText;

        private string _disabledTipText;

        private string _tipFooter;

        public TipCommand(RelayCommand command, string tipHeader, string tipText, string disabledTipText = null, string tipFooter = null)
        {
            _command = command;
            _tipHeader = tipHeader;
            _tipText = tipText;
            _disabledTipText = disabledTipText;
            _tipFooter = tipFooter;
        }

        public ICommand Command => _command;

        public string TipHeader
        {
            get => _tipHeader;
            set => SetProperty(ref _tipHeader, value);
        }

        public string TipText
        {
            get => _tipText;
            set => SetProperty(ref _tipText, value);
        }

        public string DisabledTipText
        {
            get => _disabledTipText;
            set => SetProperty(ref _disabledTipText, value);
        }

        public string TipFooter
        {
            get => _tipFooter;
            set => SetProperty(ref _tipFooter, value);
        }

        /// <summary>
        /// True only when the disabled text has non-whitespace content, so a blank string counts as
        /// absent.
        /// </summary>
        public bool HasDisabledTipText => !string.IsNullOrWhiteSpace(_disabledTipText);

        /// <summary>
        /// Calls Disconnect on the RelayCommand before dropping the reference. Because of the null
        /// check, a second call does nothing.
        /// </summary>
        public void Disconnect()
        {
            _command?.Disconnect();
            _command = null;
        }
    }
}
