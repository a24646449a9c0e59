/*
 * Bundles a relay command with the tooltip texts a control shows for it: header, body, footer and
 * a text for the disabled state. The texts are bindable properties, and the command is exposed as
 * ICommand until Disconnect releases it.
 */
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Intelligence.Configuration.Models
{
    internal class TipCommand : PropertyChangedBase
    {
        /// <summary>
        /// Setting the fields directly raises no change notifications during construction.
        /// </summary>
        public TipCommand(RelayCommand command, string tipHeader, string tipText, string disabledTipText = null, string tipFooter = null)
        {
            _command = command;
            _tipHeader = tipHeader;
            _tipText = tipText;
            _disabledTipText = disabledTipText;
            _tipFooter = tipFooter;
        }

        private RelayCommand _command;

        public ICommand Command => _command;

        private string _tipHeader;

        public string TipHeader
        {
            get => _tipHeader;

            set => SetProperty(ref _tipHeader, value);
        }

        private string _tipText;

        public string TipText
        {
            get => _tipText;

            set => SetProperty(ref _tipText, value);
        }

        private string _disabledTipText;

        public string DisabledTipText
        {
            get => _disabledTipText;

            set => SetProperty(ref _disabledTipText, value);
        }

        private string _tipFooter;

        public string TipFooter
        {
            get => _tipFooter;

            set => SetProperty(ref _tipFooter, value);
        }

        /// <summary>
        /// This is read from the field each time, and no notification is raised for it when
        /// DisabledTipText changes.
        /// </summary>
        public bool HasDisabledTipText => !string.IsNullOrWhiteSpace(_disabledTipText);

        /// <summary>
        /// Afterwards Command returns null, and a repeat call does nothing.
        /// </summary>
        public void Disconnect()
        {
            _command?.Disconnect();

            _command = null;
        }
    }

}
