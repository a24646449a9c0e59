/*
 * A context menu for a history entry that offers the package and web tool commands. OnUpdate reads
 * the entry from the context menu's data context and parses its XML log. It enables the menu only
 * for a tool whose type is non-empty and not server, whose toolbox alias is outside the local
 * exclusion list, and whose status is success or warning. A log that fails to parse disables the
 * menu. With no history entry in the context, Enabled is left as it was.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core.History;
using ArcGIS.Desktop.Internal.DesktopService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ArcGIS.Desktop.Sharing
{
    class GPSharingContextDynamicMenu : DynamicMenu
    {
        public GPSharingContextDynamicMenu()
        {

        }
        protected override void OnPopup()
        {
            base.OnPopup();
            this.AddReference("esri_sharing_GPPackageBtn");
            this.AddReference("esri_sharing_SharingPublishWebTool");
        }

        /// <summary>
        /// This list is shorter than GPSharingHelper._invalidToolboxes, so a gapro or ra tool can
        /// enable this menu while ItemCanPublish still rejects it.
        /// </summary>
        readonly List<string> _invalidToolboxes = new List<string> { "sfa", "agolservices", "geoanalytics" };
        protected override void OnUpdate()
        {
            base.OnUpdate();
            var cm = ArcGIS.Desktop.Framework.FrameworkApplication.ContextMenuDataContext as IHistoryItem;
            if (cm == null)
                return;
            try
            {
                var log = XDocument.Parse(cm.Data.ToString());
                string toolType = string.Empty, toolboxAlias = string.Empty;
                bool invalidToolbox = true;
                try
                {
                    var tool = log.Root.Element("tool");
                    toolType = tool?.Attribute("type")?.Value;
                    toolboxAlias = tool?.Attribute("toolboxalias")?.Value;
                    invalidToolbox = _invalidToolboxes.Contains(toolboxAlias);
                }
                catch { } //no tool element found, must be long form log string, ignore.
                // Because ?: binds more loosely than ||, a null or empty type, a server type or an
                // excluded toolbox gives false. Otherwise success or warning status decides.
                Enabled = (String.IsNullOrEmpty(toolType) || (toolType == "server")) || (invalidToolbox) ? false : cm.Status == esriHistoryItemStatus.esriHistoryItemStatusSuccess
                                   || cm.Status == esriHistoryItemStatus.esriHistoryItemStatusWarning;
            }
            catch { Enabled = false; } //not a valid log, disable.
        }
    }

}
