/*
 * A tree leaf describing one selected feature: the map member it came from, its feature class
 * name, GUID, object ID, chart type value and the group node that holds it. Each setter goes
 * through SetProperty so bound views are notified when a value changes.
 */
using System;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Core;
using ArcGIS.Core.Data;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
    internal class FeatureSelection : TreeViewItemBase
    {
        private MapMember _mapMember;
        private string _featureClassName = "";
        /// <summary>
        /// GUID stays Guid.Empty and OID stays -1 until a caller assigns them, and LibraryChartType
        /// starts at 1.
        /// </summary>
        private Guid _guid = Guid.Empty;
        private Int64 _oid = -1;
        private int _libraryChartType = 1;
        private FeatureClassSelectionGroup _parent;

        public FeatureSelection()
        { }

        public MapMember FeatureMapMember
        {
            get { return _mapMember; }
            set { SetProperty(ref _mapMember, value); }
        }

        public string FeatureClassName
        {
            get { return _featureClassName; }
            set { SetProperty(ref _featureClassName, value); }
        }

        public System.Guid GUID
        {
            get { return _guid; }
            set { SetProperty(ref _guid, value);}
        }

        public Int64 OID
        {
            get { return _oid;}
            set { SetProperty(ref _oid, value);}
        }

        public int LibraryChartType
        {
            get { return _libraryChartType; }
            set { SetProperty(ref _libraryChartType, value); }
        }

        public FeatureClassSelectionGroup Parent
        {
            get { return _parent; }
            set { SetProperty(ref _parent, value); }
        }
    }
}
