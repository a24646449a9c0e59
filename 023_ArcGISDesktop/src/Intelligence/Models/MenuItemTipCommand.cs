/*
 * Extends TipCommand with menu-item state: a header text plus checkable and checked flags. Each
 * flag raises a change notification through SetProperty, so bound menu items update. The
 * constructor only forwards the command and tip texts, leaving the header null and both flags
 * false.
 */
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Intelligence.Models
{
    internal class MenuItemTipCommand : TipCommand
    {
        private string _itemHeader;
        private bool _itemIsCheckable;
        private bool _itemIsChecked;

        public MenuItemTipCommand(
            RelayCommand command,
            string tipHeader,
            string tipText,
            string disabledTipText = null)
            : base(command, tipHeader, tipText, disabledTipText)
        {
        }

        public string ItemHeader
        {
            get => _itemHeader;
            set => SetProperty(ref _itemHeader, value);
        }

        public bool ItemIsCheckable
        {
            get => _itemIsCheckable;
            set => SetProperty(ref _itemIsCheckable, value);
        }

        /// <summary>
        /// ShowFieldAliasTipCommand hides this property with its own, so code that binds through
        /// that type reads the setting instead.
        /// </summary>
        public bool ItemIsChecked
        {
            get => _itemIsChecked;
            set => SetProperty(ref _itemIsChecked, value);
        }
    }
}
