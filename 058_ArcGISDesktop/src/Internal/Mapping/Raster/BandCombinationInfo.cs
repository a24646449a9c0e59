/*
 * Describes an XML registry of named band combinations for XmlSerializer. The root
 * BandCombinationInfos holds repeated BandCombinationInfo elements. Each element carries name,
 * icon, tooltip and description attributes that are passed through Utils.GetString when set, plus
 * a Bands attribute that is split into red, green and blue band names.
 */
#nullable disable

using System;
using System.Xml.Serialization;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Raster
{
    [XmlTypeAttribute(AnonymousType = true)]
    [XmlRootAttribute(Namespace = "http://schemas.esri.com/Raster/Registry", ElementName = "BandCombinationInfos", IsNullable = false)]
    public partial class BandCombinationInfos
    {
        /// <summary>
        /// Each repeated BandCombinationInfo child element becomes one array item directly under
        /// the root, with no wrapping element.
        /// </summary>
        [XmlElementAttribute("BandCombinationInfo")]
        public BandCombinationInfo[] BandCombinationInfoItems
        {
            get;
            set;
        }
    }

    [XmlTypeAttribute(AnonymousType = true)]
    public partial class BandCombinationInfo
    {
        private string _name;
        private string _icon;
        private string _tooltip;
        private string _desc;

        [XmlAttributeAttribute()]
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = Utils.GetString(value);
            }
        }

        [XmlAttributeAttribute()]
        public string Icon
        {
            get
            {
                return _icon;
            }
            set
            {
                _icon = Utils.GetString(value);
            }
        }

        [XmlAttributeAttribute()]
        public string Tooltip
        {
            get
            {
                return _tooltip;
            }
            set
            {
                _tooltip = Utils.GetString(value);
            }
        }

        [XmlAttributeAttribute()]
        public string Desc
        {
            get
            {
                return _desc;
            }
            set
            {
                _desc = Utils.GetString(value);
            }
        }

        [XmlAttributeAttribute()]
        public string Bands
        {
            get
            {
                // Rebuilds the attribute from the three band names. For example, R "4", G "3" and
                // B "2" give "4, 3, 2".
                return $"{RBandName}, {GBandName}, {BBandName}";
            }
            set
            {
                // The value must have at least three comma-separated parts. Parts after the third
                // are ignored, and each kept part is trimmed, so "4,3 , 2" sets "4", "3" and "2".
                string[] bands = value.Split(',');
                RBandName = bands[0].Trim();
                GBandName = bands[1].Trim();
                BBandName = bands[2].Trim();
            }
        }
        
        /// <summary>
        /// These properties are filled through the Bands setter and are read back to build the
        /// Bands string.
        /// </summary>
        public string RBandName { get; set; }
        public string GBandName { get; set; }
        public string BBandName { get; set; }

        public int RBandId { get; set; }
        public int GBandId { get; set; }
        public int BBandId { get; set; }
    }
}
