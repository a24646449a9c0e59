/*
 * Holds the data for one context-menu entry: its header text, icon, command and parameter,
 * automation ID, optional nested submenu items, and its checkable, checked and enabled state.
 * Header, CommandParameter and IsEnabled store their values in backing fields and raise change
 * notification through SetProperty inherited from ViewModelBase, while the other properties are
 * auto-properties that raise none.
 */
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.DataSourcesRaster.Controls
{
    public sealed class ContextMenuItemViewModel : ArcGIS.Desktop.Framework.Contracts.ViewModelBase
    {
        /// <summary>
        /// Starts true, so a new item is enabled unless told otherwise.
        /// </summary>
        private bool _isEnabled = true;

        public object Icon { get; set; }
        private string _header = string.Empty;
        public string Header
        {
            get
            {
                return _header;
            }
            set
            {
                SetProperty(ref _header, value, () => Header);
            }
        }
        public ICommand Command { get; set; }
        private object _commandParameter;
        public object CommandParameter
        {
            get
            {
                return _commandParameter;
            }
            set
            {
                SetProperty(ref _commandParameter, value, () => CommandParameter);
            }
        }
        public string AutomationID { get; set; }
        /// <summary>
        /// Not initialized here, so it stays null until assigned.
        /// </summary>
        public ObservableCollection<ContextMenuItemViewModel> SubMenuItems { get; set; }
        public bool IsCheckable { get; set; }
        public bool IsChecked { get; set; }
        public bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            set
            {
                SetProperty(ref _isEnabled, value, () => IsEnabled);
            }
        }
    }
}
