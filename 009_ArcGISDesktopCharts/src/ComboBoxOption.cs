/*
 * Describes one selectable combo box entry: a value of type T paired with an image, a heading, a
 * description and two tooltip strings. Every property raises change notification through
 * SetProperty, so bound controls update when an option is edited. Options start enabled.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System.Windows.Media;

namespace ArcGIS.Desktop.Charts
{
	public class ComboBoxOption<T> : ViewModelBase
    {
        private ImageSource _image;
        private string _heading;
        private string _description;
        private string _tooltip;
        private string _disabledTooltip;
        private T _itemType;
        private bool _isEnabled = true;
        /// <summary>
        /// The optional strings default to empty rather than null.
        /// </summary>
        public ComboBoxOption(T itemType, ImageSource image, string heading, string tooltip = "", string disabledTooltip = "", string description = "")
        {
            ItemType = itemType;
            Image = image;
            Heading = heading;
            Tooltip = tooltip;
            DisabledTooltip = disabledTooltip;
            Description = description;
        }

        public ImageSource Image
        {
            get { return _image; }
            set { SetProperty(ref _image, value, () => Image); }
        }
        public string Heading
        {
            get { return _heading; }
            set { SetProperty(ref _heading, value, () => Heading); }
        }
        public string Tooltip
        {
            get { return _tooltip; }
            set { SetProperty(ref _tooltip, value, () => Tooltip); }
        }
        public string DisabledTooltip
        {
            get { return _disabledTooltip; }
            set { SetProperty(ref _disabledTooltip, value, () => DisabledTooltip); }
        }
        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value, () => Description); }
        }
        /// <summary>
        /// The T value this option stands for.
        /// </summary>
        public T ItemType
        {
            get { return _itemType; }
            set { SetProperty(ref _itemType, value, () => ItemType); }
        }
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { SetProperty(ref _isEnabled, value, () => IsEnabled); }
        }
    }
}
