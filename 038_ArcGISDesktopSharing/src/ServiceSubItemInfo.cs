/*
 * Plain data holder for a service sub-item: an ID, a parent layer ID that defaults to -1, a list
 * of sub-layer IDs that starts empty, and name, type and geometry type strings.
 */
using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Sharing
{
    class ServiceSubItemInfo
    {
        public ServiceSubItemInfo()
        {
            this.ParentLayerID = -1;
            this.SubLayerIds = new List<int>();
        }

        public int ID { get; set; }

        public int ParentLayerID { get; set; }

        public List<int> SubLayerIds { get; set; }

        public string Name { get; set; }

        public string Type { get; set; }

        public string GeometryType { get; set; }
    }



}
