/*
 * Flag set describing what can be done with an item: preview, viewing domains, fields, subtypes,
 * contingent values and attribute rules, opening design view, editing the preview basemap, and
 * adding favorites. XmlSerializer maps each property to the camel-case element named in its
 * XmlElement attribute. The backing fields' initializers supply the defaults, and only preview and
 * basemap editing start true. Because XmlSerializer sets only the elements present in its input,
 * any flag missing from the XML keeps its default.
 */
using System.Xml.Serialization;
namespace ArcGIS.Desktop.Internal.Core
{
    public class Capablilities
    {
        /// <summary>
        /// An element name that does not match the XML exactly is skipped on read, leaving the
        /// default, and is written under this name.
        /// </summary>
        [XmlElement("previewSupported")]
        public bool PreviewSupported
        {
            get { return _previewSupported; }
            set { _previewSupported = value; }
        }

        [XmlElement("canViewDomains")]
        public bool CanViewDomains
        {
            get { return _canViewDomains; }
            set { _canViewDomains = value; }
        }

        [XmlElement("canViewFields")]
        public bool CanViewFields
        {
            get { return _canViewFields; }
            set { _canViewFields = value; }
        }

        [XmlElement("canViewSubtypes")]
        public bool CanViewSubtypes
        {
            get { return _canViewSubtypes; }
            set { _canViewSubtypes = value; }
        }
        [XmlElement("canViewContingentValues")]
        public bool CanViewContingentValues
        {
            get { return _canViewContingentValues; }
            set { _canViewContingentValues = value; }
        }
        [XmlElement("canViewAttributeRules")]
        public bool CanViewAttributeRules
        {
            get { return _canViewAttributeRules; }
            set { _canViewAttributeRules = value; }
        }

        [XmlElement("canOpenDesignView")]
        public bool CanOpenDesignView
        {
            get { return _canOpenDesignView; }
            set { _canOpenDesignView = value; }
        }

        [XmlElement("canEditPreviewBasemap")]
        public bool CanEditPreviewBasemap
        {
            get { return _canEditPreviewBasemap; }
            set { _canEditPreviewBasemap = value; }
        }

        [XmlElement("canAddAsFavorite")]
        public bool CanAddAsFavorite
        {
            get { return _canAddAsFavorite; }
            set { _canAddAsFavorite = value; }
        }

        [XmlElement("addFavoriteAsCopyInProfile")]
        public bool AddFavoriteAsCopyInProfile
        {
            get { return _addFavoriteAsCopyInProfile; }
            set { _addFavoriteAsCopyInProfile = value; }
        }

        /// <summary>
        /// Defaults apply to every new instance, including the one XmlSerializer creates before
        /// reading; e.g. XML holding only canViewFields true yields preview, fields and basemap
        /// editing true, all else false.
        /// </summary>
        private bool _previewSupported = true;
        private bool _canViewDomains = false;
        private bool _canViewFields = false;
        private bool _canViewSubtypes = false;
        private bool _canViewContingentValues = false;
        private bool _canViewAttributeRules = false;
        private bool _canOpenDesignView = false;
        private bool _canEditPreviewBasemap = true;
        private bool _canAddAsFavorite = false;
        private bool _addFavoriteAsCopyInProfile = false;
    }
}
