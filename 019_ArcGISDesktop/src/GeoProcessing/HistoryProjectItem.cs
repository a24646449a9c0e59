/*
 * Wraps one toolHistoryData record as a project item so that a geoprocessing run shows up in the
 * history list. At construction, make_II turns the record's tool info into the catalog
 * ItemInfoValue, and the record's favorite pin and annotation are copied into fields. After that,
 * the IHistoryItem and IGPHistoryItem members read the record to report status, time and result.
 * Setting IsFavorite changes only this item's field.
 */
using System;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Catalog;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Internal.Core.History;
using System.ComponentModel;
using ArcGIS.Desktop.Mapping.Events;
using System.Windows;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.Controls;

namespace ArcGIS.Desktop.GeoProcessing
{
    /// <summary>
    /// History Project Item.
    /// </summary>
    internal sealed class HistoryProjectItem 
                            : ArcGIS.Desktop.Internal.Core.ProjectItem
                            , IHistoryItem
                            , IGPHistoryItem
    {
        /// <summary>
        /// Private data.
        /// </summary>
        private toolHistoryData _data;
        private bool _isFavorite;
        private string _annotation;

        /// <summary>
        /// Make the long form ItemInfo record for our purposes (to catch tooltip/icon/description info).
        /// </summary>
        private static ItemInfoValue make_II(string name, string result_id, string type, toolHistoryData data)
        {
            bool isvalid  = data.ToolInfo.IsValid;
            string title  = data.ToolInfo.Name;
            return new ItemInfoValue()
            {
                title            = title,
                name             = isvalid ? data.ToolInfo.toolName : name,
                catalogPath      = result_id,
                description      = isvalid ? data.ToolInfo.Description : string.Empty,
                type             = "GP",
                typeID           = type,
                isContainer      = "false",
                guid             = result_id,
                physicalPath     = isvalid ? data.ToolInfo?.GetPath() : string.Empty,
                lastModifiedTime = data.timestamp.ToString("G")
            };
        }

        /// <summary>
        /// The constructor.
        /// </summary>
        internal HistoryProjectItem(string name, string path, string type, toolHistoryData data) : base(make_II(name, path, type, data))
        {
            this.ContextMenuID = "esri_geoprocessing_historyItemMenu";
            _data       = data;
            _isFavorite = data.favoritePin;
            _annotation = data.annotation;
            this.ID     = this.Guid;
        }

        internal bool IsError {
            // A missing record counts as an error.
            get { return _data == null || _data.Progress.IsError; }
        }

        #region IHistoryItem
        internal toolHistoryData HistoryData {
            get { return _data; }
        }
        string IHistoryItem.ID
        {
            // The history ID is the item's Path, while ParentID puts every such item under the
            // view model's fixed c_id.
            get { return this.Path; }
        }
        string IHistoryItem.ParentID
        {
            get { return GPHistoryViewModel.c_id; }
        }
        string IHistoryItem.Name
        {
            get { return this.Name; }
        }
        esriHistoryItemStatus IHistoryItem.Status
        {
            // Checks run in order: no record or pending, then running, then error, then completed.
            // A run flagged as both running and error therefore reports running.
            get { return _data == null || _data.Progress.IsPending ? esriHistoryItemStatus.esriHistoryItemStatusPending : _data.Progress.IsRunning ? esriHistoryItemStatus.esriHistoryItemStatusRunning : _data.Progress.IsError ? esriHistoryItemStatus.esriHistoryItemStatusError : esriHistoryItemStatus.esriHistoryItemStatusCompleted; }
        }
        DateTime IHistoryItem.StartTime
        {
            // Without a record this returns the time of each read, so the value changes from call
            // to call.
            get { return _data == null ? DateTime.Now : _data.timestamp; }
        }
        bool IHistoryItem.ShowProgress
        {
            // ShowProgress, ProgressVal and ProgressMessage are not supported here. Reading any of
            // them throws.
            get { throw new InvalidOperationException(); }
        }
        int IHistoryItem.ProgressVal
        {
            get { throw new InvalidOperationException(); }
        }
        string IHistoryItem.ProgressMessage
        {
            get { throw new InvalidOperationException(); }
        }
        object IHistoryItem.Data
        {
            get { return _data; }
        }
        bool IHistoryItem.IsFavorite
        {
            get { return _isFavorite; }
            set { _isFavorite = value; }
        }
        #endregion
        #region IGPHistoryItem
        string IGPHistoryItem.ToolPath
        {
            get { return PhysicalPath; }
        }
        IGPResult IGPHistoryItem.GPResult
        {
            // Null when there is no record.
            get { return _data?.GPResult; }
        }
        DateTime IGPHistoryItem.TimeStamp
        {
            // Shares StartTime's rules, including the DateTime.Now fallback.
            get { return ((IHistoryItem)this).StartTime; }
        }
        #endregion
    }
}
