/*
 * Holds the state of one feature shown as an item on a timeline, and reports each change through
 * property change notifications so that bound views update. Most properties pair a backing field
 * with SetProperty, which raises a change only when the value differs. Three read-only properties
 * are derived: the start-equals-end flag, the chosen preview image, and whether an image exists.
 * Because they have no field of their own, the setters they depend on raise their changes by name.
 * The constructor fills the backing fields directly, so building an item raises nothing.
 */
using System;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Intelligence.Configuration.Interfaces.Timeline;

namespace ArcGIS.Desktop.Intelligence.Configuration.Models
{
    /// <summary>
    /// One feature of a timeline layer drawn on the timeline: its time span, its lane's category
    /// value, its preview images and its selection and filter state.
    /// </summary>
    internal class TemporalItem : PropertyChangedBase, ITemporalItem
    {
        private string _name;
        private DateTime _itemStartDateTime;
        private DateTime _itemEndDateTime;
        private bool _isSelected;
        private TimelineFilteredByEnum _isFilteredBy;
        private (ImageSource PreviewImage, ImageSource defaultPreimage, CIMColor CIMColor) _previewImages;
        private ulong _swimlaneIndex;
        private int _viewboxHeight;
        private int _viewboxWidth;

        /// <summary>
        /// Fields are assigned directly rather than through the properties, so construction raises
        /// no change notifications.
        /// </summary>
        public TemporalItem(string timelineLayerId, DateTime itemStartDateTime, DateTime itemEndDateTime,
            TimelineLayerInfo layerInfo, string name, object filterValue, long oid, bool isSelected,
            (ImageSource PreviewImage, ImageSource defaultPreimage, CIMColor CIMColor) previewImages,
            int viewboxWidth, int viewboxHeight)
        {
            TimelineLayerId = timelineLayerId;
            _itemStartDateTime = itemStartDateTime;
            _itemEndDateTime = itemEndDateTime;
            LayerInfo = layerInfo;
            _name = name;
            FilterValue = filterValue;
            OID = oid;
            _isSelected = isSelected;
            _previewImages = previewImages;
            _viewboxWidth = viewboxWidth;
            _viewboxHeight = viewboxHeight;
        }

        public string TimelineLayerId { get; set; }

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        public DateTime ItemStartDateTime
        {
            get => _itemStartDateTime;
            set
            {
                SetProperty(ref _itemStartDateTime, value);
                // Raised on every assignment, even when SetProperty saw no change. For example,
                // moving the start from 09:00 to match an end of 10:00 turns the flag true.
                NotifyPropertyChanged(nameof(IsStartAndEndDateTimeEqual));
            }
        }

        public DateTime ItemEndDateTime
        {
            get => _itemEndDateTime;
            set
            {
                SetProperty(ref _itemEndDateTime, value);
                NotifyPropertyChanged(nameof(IsStartAndEndDateTimeEqual));
            }
        }

        /// <summary>
        /// True for a zero-length item, such as one whose start and end are both 10:00. DateTime
        /// equality compares ticks and ignores Kind.
        /// </summary>
        public bool IsStartAndEndDateTimeEqual => _itemStartDateTime == _itemEndDateTime;

        public TimelineLayerInfo LayerInfo { get; set; }

        public long OID { get; set; }

        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

        public TimelineFilteredByEnum IsFilteredBy
        {
            get => _isFilteredBy;
            set => SetProperty(ref _isFilteredBy, value);
        }

        /// <summary>
        /// The item's own swatch; the default image stands in while it has none.
        /// </summary>
        public ImageSource PreviewImage => _previewImages.PreviewImage ?? _previewImages.defaultPreimage;

        public (ImageSource PreviewImage, ImageSource defaultPreimage, CIMColor CIMColor) PreviewImages
        {
            get => _previewImages;
            set
            {
                // The tuple is replaced whole with no equality check, so every assignment
                // notifies. PreviewImage and HasPreviewImage both read this tuple, so their
                // changes are raised here too.
                _previewImages = value;
                NotifyPropertyChanged(nameof(PreviewImages));
                NotifyPropertyChanged(nameof(PreviewImage));
                NotifyPropertyChanged(nameof(HasPreviewImage));
            }
        }

        /// <summary>
        /// False only when both the item's own image and the default image are null.
        /// </summary>
        public bool HasPreviewImage => PreviewImage != null;

        public ulong SwimlaneIndex
        {
            get => _swimlaneIndex;
            set => SetProperty(ref _swimlaneIndex, value);
        }

        public object FilterValue { get; set; }

        public int ViewboxHeight
        {
            get => _viewboxHeight;
            set => SetProperty(ref _viewboxHeight, value);
        }

        public int ViewboxWidth
        {
            get => _viewboxWidth;
            set => SetProperty(ref _viewboxWidth, value);
        }
    }
}
