/*
 * Provides a menu tip command whose checked state mirrors the module's
 * AlertingSettings.ShowFieldAlias flag. It subscribes to ShowFieldAliasChangedEvent on
 * construction. On each event it raises a change notification for ItemIsChecked so bindings
 * re-read the setting.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Intelligence.Events;

namespace ArcGIS.Desktop.Intelligence.Models
{
    internal class ShowFieldAliasTipCommand : MenuItemTipCommand
    {
        private bool _itemIsChecked;

        public ShowFieldAliasTipCommand(
            RelayCommand command,
            string tipHeader,
            string tipText,
            string disabledTipText = null)
            : base(command, tipHeader, tipText, disabledTipText)
        {
            ShowFieldAliasChangedEvent.Subscribe(OnShowFieldAliasChangedEvent);
        }

        private void OnShowFieldAliasChangedEvent(ShowFieldAliasChangedEventArgs args)
        {
            NotifyPropertyChanged(() => ItemIsChecked);
        }

        /// <summary>
        /// The getter reads the setting and falls back to false when the module or settings are
        /// absent. The setter writes a private field that the getter does not read.
        /// </summary>
        public new bool ItemIsChecked
        {
            get => ICAPToolsModule.Instance?.AlertingSettings?.ShowFieldAlias ?? false;
            set => SetProperty(ref _itemIsChecked, value);
        }
    }
}
