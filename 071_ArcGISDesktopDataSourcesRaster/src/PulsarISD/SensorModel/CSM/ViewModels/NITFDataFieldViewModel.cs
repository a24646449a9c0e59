/*
 * Describes one NITF field for display and output. The base DataFieldViewModel holds the tag,
 * name, value and sizes, and this sealed subclass adds a validated field type, a default tooltip
 * and two text forms. The constructor checks the size, field type and source segment kind and
 * throws on any mismatch. Serialization produces a line of quoted attributes and is also what
 * ToString returns. XmlSerialization puts the same attributes after the node text set through
 * XmlNodeBegin and XmlNodeEnd, and returns an empty string until both are set.
 */
using System;

namespace ArcGIS.Desktop.DataSourcesRaster.PulsarISD.SensorModel.CSM.ViewModels
{
    public
    sealed class NITFDataFieldViewModel : DataFieldViewModel
    {
        //
        // private variables
        //

        private
        string
        m_xmlSerializationNodeBegin;

        private
        string
        m_xmlSerializationNodeEnd;

        //
        // NITF specific member variables
        //
        private
        string
        m_fieldType = ISDViewModelCnst.NITF_FIELD_TYPE_UNKNOWN;

        //
        // default, non-public constructor (not allowed)
        //
        private NITFDataFieldViewModel()
            : base()
        {
        }

        // internal constructor
        internal NITFDataFieldViewModel(
            bool     aContainsBinaryData,
            bool     aIsEditable,
            int      aActualSize,
            int      aFieldIndex,
            int      aMaxFieldSize,
            string   aFieldDescription,
            string   aFieldName,
            string   aFieldTag,
            string   aFieldType,
            string   aFieldValue,
            string   aSrcDataType)
            : base(aContainsBinaryData, aIsEditable,
                aActualSize, aFieldIndex, aMaxFieldSize, aFieldDescription,
                aFieldName, aFieldTag, aFieldValue, aSrcDataType)
        {
            // The checks below use m_fieldSize and m_maxFieldSize as set by the base constructor.
            // The size must be non-negative and at most a positive maximum, or unbounded when the
            // maximum is -1: size 5 with maximum 4 throws, while size 5 with maximum -1 passes.
            // The trimmed field type must be one of the seven listed types, and m_srcDataType one
            // of the ten NITF header kinds.
            string
            aFieldTypeTrimmed = (aFieldType != null) ? aFieldType.Trim() : "";

            // Populate specific NITF member variables

            if ((m_fieldSize >= 0) &&
                ((m_maxFieldSize > 0) || (m_maxFieldSize == -1)) &&
                (((m_fieldSize >= 0) && ((m_maxFieldSize > 0) && (m_fieldSize <= m_maxFieldSize))) ||
                (( m_fieldSize >= 0) &&   (m_maxFieldSize == -1))) &&
                (aFieldTypeTrimmed.Length > 0) &&
                ((aFieldTypeTrimmed.CompareTo(ISDViewModelCnst.NITF_FIELD_TYPE_CONDITIONAL) == 0) ||
                (aFieldTypeTrimmed.CompareTo(ISDViewModelCnst.NITF_FIELD_TYPE_CONDITIONAL_SPACE_OK) == 0) ||
                (aFieldTypeTrimmed.CompareTo(ISDViewModelCnst.NITF_FIELD_TYPE_CONDITIONAL_SPACE_OK_XML_OUTPUT) == 0) ||
                (aFieldTypeTrimmed.CompareTo(ISDViewModelCnst.NITF_FIELD_TYPE_OPTIONAL) == 0) ||
                (aFieldTypeTrimmed.CompareTo(ISDViewModelCnst.NITF_FIELD_TYPE_REQUIRED) == 0) ||
                (aFieldTypeTrimmed.CompareTo(ISDViewModelCnst.NITF_FIELD_TYPE_REQUIRED_SPACE_OK) == 0) ||
                (aFieldTypeTrimmed.CompareTo(ISDViewModelCnst.NITF_FIELD_TYPE_REQUIRED_SPACE_OK_XML_OUTPUT) == 0)) &&
                ((m_srcDataType.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_DATA_EXTENSION_SEGMENT) == 0) ||
                (m_srcDataType.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_GRAPHIC_SEGMENT) == 0) ||
                 (m_srcDataType.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_IMAGE_SEGMENT) == 0) ||
                 (m_srcDataType.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_LABEL_SEGMENT) == 0) ||
                 (m_srcDataType.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_NITF_FILE_HEADER) == 0) ||
                 (m_srcDataType.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_RESERVED_EXTENSION_SEGMENT) == 0) ||
                 (m_srcDataType.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_RESERVED_SEGMENT) == 0) ||
                 (m_srcDataType.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_SYMBOL_SEGMENT) == 0) ||
                 (m_srcDataType.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_TAGGED_RECORD_EXTENSION) == 0) ||
                 (m_srcDataType.CompareTo(ISDViewModelCnst.STR_NITF_HEADER_TEXT_SEGMENT) == 0))
                )
            {
                // NITF version specific
                m_fieldType = aFieldTypeTrimmed;

                {
                    // Set the default tool tip
                    string theToolTipString = "name: ";
                    // The tooltip reads "name: X | size: N | type: T", using aFieldType as passed
                    // rather than trimmed. It adds " | field index: I" only when
                    // m_assignedFieldIndex is not negative, then a blank line and the description.
                    theToolTipString += FieldName;
                    theToolTipString += " | size: ";
                    theToolTipString += aActualSize.ToString();
                    theToolTipString += " | type: ";
                    theToolTipString += aFieldType;

                    if (m_assignedFieldIndex >= 0)
                    {
                        theToolTipString += " | field index: ";
                        theToolTipString += m_assignedFieldIndex.ToString();
                    }

                    theToolTipString += "\n\n";
                    theToolTipString += FieldDescription;
                    DefaultToolTip = theToolTipString;
                }
            }
            else
            {
                // Any failed check throws, so a constructed field always holds one of the listed
                // field types.
                throw new ArgumentException("ERROR: One or more input parameters are invalid.");
            }
        }

        //
        // NITF specific
        //
        public
        string
        FieldType
        {
            // After construction this is never the unknown default, because the constructor either
            // replaces it or throws.
            get { return m_fieldType; }
            private set { }
        }

        //
        // public methods
        //

        public override
        string
        Serialization
        {
            get
            {
                // Tag, name and value go through SecurityElement.Escape, which replaces XML
                // special characters with entities, while size and the validated type are written
                // unescaped. A null or empty value is written as the empty-string display
                // constant.
                return (ISDViewModelCnst.STR_DISP_OUTPUT_FIELD + System.Security.SecurityElement.Escape(m_fieldTag) + "\" " +
                        ISDViewModelCnst.STR_DISP_OUTPUT_NAME +  System.Security.SecurityElement.Escape(m_fieldName) + "\" " +
                        ISDViewModelCnst.STR_DISP_OUTPUT_SIZE + m_fieldSize.ToString() + "\" " +
                        ISDViewModelCnst.STR_DISP_OUTPUT_TYPE + m_fieldType + "\" " +
                        ISDViewModelCnst.STR_DISP_OUTPUT_VALUE +
                        ((m_fieldValue != null && m_fieldValue.Length > 0 ) ? System.Security.SecurityElement.Escape(m_fieldValue) : ISDViewModelCnst.STR_DISP_EMPTY_STR) + "\""
                );
            }
        }

        internal
        string
        XmlNodeBegin
        {
            get
            {
                return m_xmlSerializationNodeBegin;
            }

            // A null or blank value is ignored and the previous node text is kept; any other value
            // is stored trimmed.
            set
            {
                string
                trimVal = (value != null) ? value.Trim() : "";

                if (trimVal.Length > 0)
                {
                    m_xmlSerializationNodeBegin = trimVal;
                }
            }
        }

        internal
        string
        XmlNodeEnd
        {
            get
            {
                return m_xmlSerializationNodeEnd;
            }

            // Uses the same rule as XmlNodeBegin: null or blank values are ignored and others are
            // stored trimmed.
            set
            {
                string
                trimVal = (value != null) ? value.Trim() : "";

                if (trimVal.Length > 0)
                {
                    m_xmlSerializationNodeEnd = trimVal;
                }
            }
        }

        public
        string
        XmlSerialization
        {
            get
            {
                // Both node strings must be set; otherwise the result is an empty string.
                if ((m_xmlSerializationNodeBegin != null && m_xmlSerializationNodeBegin.Length > 0) &&
                    (m_xmlSerializationNodeEnd != null) && (m_xmlSerializationNodeEnd.Length > 0)
                   )
                {
                    string
                    xmlSer = m_xmlSerializationNodeBegin +
                            " " + ISDViewModelCnst.STR_DISP_OUTPUT_FIELD + System.Security.SecurityElement.Escape(m_fieldTag) + "\" " +
                            ISDViewModelCnst.STR_DISP_OUTPUT_NAME + System.Security.SecurityElement.Escape(m_fieldName) + "\" " +
                            ISDViewModelCnst.STR_DISP_OUTPUT_SIZE + m_fieldSize.ToString() + "\" " +
                            ISDViewModelCnst.STR_DISP_OUTPUT_TYPE + m_fieldType + "\"";

                    // With a value, the result is the begin node, the attributes, ">", the value
                    // and then the end node text.
                    if (m_fieldValue != null && m_fieldValue.Length > 0)
                    {
                        // The value is appended with XML special characters escaped.
                        xmlSer += ">" + System.Security.SecurityElement.Escape(m_fieldValue) + m_xmlSerializationNodeEnd;
                    }
                    else
                    {
                        // Without a value the element closes itself and m_xmlSerializationNodeEnd
                        // is not used.
                        xmlSer += "/>";
                    }

                    return xmlSer;
                }

                return "";
            }

            private set {}
        }

        public
        override
        string ToString()
        {
            // ToString returns the attribute form, not the XML form.
            return Serialization;
        }
    }
}
