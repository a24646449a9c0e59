/*
 * Wraps a project item as a history entry for display. It reads title, XML log, start time and ID
 * through casts of the wrapped item, and derives a status from its geoprocessing result. Code and
 * IsSelected are plain settable values not taken from the item.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core.History;
using ArcGIS.Desktop.Internal.DesktopService;
using System;

namespace ArcGIS.Desktop.Sharing
{
    internal class HistoryItem
    {
        Item _item;
        public HistoryItem(Item item)
        {
            _item = item;
        }

        public string Name
        {
            get { return _item.Title; }
        }

        public string logXML
        {
            // Null when the history entry carries no data.
            get { return (_item as IHistoryItem).Data?.ToString(); }
        }

        public int Code { get; set; }

        public bool IsSelected { get; set; }

        public DateTime Time
        {
            get
            {
                return (_item as IHistoryItem).StartTime;
            }
        }

        public String DisplayTime
        {
            get
            {
                // Formatted with the current culture's default date and time pattern.
                return this.Time.ToString();
            }
        }

        public String DisplayName
        {
            get
            {
                return Name;
            }
        }

        public Item Item
        {
            get
            {
                return _item;
            }
        }

        /// <summary>
        /// Checked in order, so a canceled result reports Canceled even if it also failed, and
        /// warnings count only when the result is neither. An item that isn't an IGPHistoryItem, or
        /// has no result, reports Failed.
        /// </summary>
        public esriHistoryItemStatus Status
        {
            get
            {
                var gp = (_item as IGPHistoryItem)?.GPResult;
                if (gp == null)
                    return esriHistoryItemStatus.Failed;
                if (gp.IsCanceled)
                    return esriHistoryItemStatus.Canceled;
                if (gp.IsFailed)
                    return esriHistoryItemStatus.Failed;
                if (gp.HasWarnings)
                    return esriHistoryItemStatus.SucceededWithWarnings;
                return esriHistoryItemStatus.Succeeded;
            }
        }

        public String ID
        {
            get
            {
                return (_item as IHistoryItem).ID;
            }
        }
    }
}
