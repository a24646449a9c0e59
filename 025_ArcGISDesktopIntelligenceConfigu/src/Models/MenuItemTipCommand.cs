/*
 * Adds to a tip-carrying command the header and check state a menu item binds to. Each setter goes
 * through SetProperty, so bound menus see the change.
 */
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Intelligence.Configuration.Models
{
    internal class MenuItemTipCommand : TipCommand
    {
        /// <summary>
        /// No footer is passed to the base, so TipFooter starts null.
        /// </summary>
        public MenuItemTipCommand(RelayCommand command, string tipHeader, string tipText, string disabledTipText = null) : base(
            command, tipHeader, tipText, disabledTipText)
        {
        }

        private string _itemHeader;

        public string ItemHeader
        {
            get => _itemHeader;

            set => SetProperty(ref _itemHeader, value);
        }

        private bool _itemIsCheckable;

        public bool ItemIsCheckable
        {
            get => _itemIsCheckable;

            set => SetProperty(ref _itemIsCheckable, value);
        }

        private bool _itemIsChecked;

        public bool ItemIsChecked
        {
            get => _itemIsChecked;

            set => SetProperty(ref _itemIsChecked, value);
        }
    }
}
