/*
 * Two field descriptors implementing IDEField and IDESource hold a field's name, type, alias,
 * length, precision, display flags and number format, plus a layer URI string set separately
 * through SetLayerMapURI. DEFieldDescriptionSTR is built from plain strings, with the type given
 * as the numeric text of a FieldType value, while DEFieldDescription copies its values from an
 * existing FieldDescription. Both default Length to -1 and the layer URI to an empty string.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Mapping;
using System;


namespace ArcGIS.Desktop.DataEngineering
{

    public class DEFieldDescriptionSTR : IDEField, IDESource
    {
        #region IDEField constructors
        /// <summary>
        /// Length defaults to -1 and precision to 0 when they are not passed.
        /// </summary>
        public DEFieldDescriptionSTR(string name, string alias, string type, int length = -1, int precision = 0)
        {
            _name = name;
            _alias = alias;

            // Any text that Int32.Parse rejects, such as null or "abc", throws here and is
            // swallowed, so _type stays FieldType.String; an integer outside the enum's named
            // values, such as "999", is cast without error and stored as is.
            try
            {
                _type = (FieldType)Int32.Parse(type);
            }
            catch { }

            _length = length;
            _precision = precision;
        }


        /// <summary>
        /// Only the type is set; name and alias stay null, Length stays -1 and Precision stays 0.
        /// </summary>
        public DEFieldDescriptionSTR(FieldType type)
        {
            _type = type;
        }
        #endregion

        #region IDEField Props

        private string _layerURI = "";
        private int _precision;
        private bool _isReadOnly;
        private bool _isHighlight;
        private string _alias;

        private string _name;
        private CIMNumberFormat _cimFormat;

        /// <summary>
        /// Fields start visible, while the read-only and highlight flags start false.
        /// </summary>
        private bool _isVisible = true;

        private int _length = -1;

        private FieldType _type = FieldType.String;
        /// <summary>
        /// Holds the string last given to SetLayerMapURI, or an empty string if it was never
        /// called.
        /// </summary>
        public string LayerMapURIs => _layerURI;

        public void SetLayerMapURI(string layerURI)
        {
            _layerURI = layerURI;
        }
        public string Name => _name;

        public FieldType Type => _type;

        public int Length
        {
            get
            {
                return _length;
            }
            set
            {
                _length = value;
            }
        }
        public string Alias
        {
            get
            {
                return _alias;
            }
            set
            {
                _alias = value;
            }
        }

        public bool IsHighlighted
        {
            get
            {
                return _isHighlight;
            }
            set
            {
                _isHighlight = value;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return _isReadOnly;
            }
            set
            {
                _isReadOnly = value;
            }
        }

        public bool IsVisible
        {
            get
            {
                return _isVisible;
            }
            set
            {
                _isVisible = value;
            }
        }

        public int Precision
        {
            get
            {
                return _precision;
            }
            set
            {
                _precision = value;
            }
        }

        public CIMNumberFormat NumberFormat
        {
            get
            {
                return _cimFormat;
            }
            set
            {
                _cimFormat = value;
            }
        }
        #endregion
    }


    public class DEFieldDescription : IDEField, IDESource
    {
        #region IDEField constructors
        /// <summary>
        /// Name, type, alias, the three flags and the number format are copied from the
        /// FieldDescription; Length comes from the argument instead, and Precision is not taken
        /// from the source, so it starts at 0.
        /// </summary>
        public DEFieldDescription(FieldDescription field, int length = -1)
        {
            Name = field.Name;
            Type = field.Type;
            Alias = field.Alias;
            IsHighlighted = field.IsHighlighted;
            IsReadOnly = field.IsReadOnly;
            IsVisible = field.IsVisible;
            NumberFormat = field.NumberFormat;
            _length = length;
        }
        #endregion
        #region IDEField Props

        private string _layerURI = "";
        public string LayerMapURIs => _layerURI;

        public void SetLayerMapURI(string layerURI)
        {
            _layerURI = layerURI;
        }

        private int _precision;
        private int _length = -1;
        public int Length
        {
            get
            {
                return _length;
            }
            set
            {
                _length = value;
            }
        }
        /// <summary>
        /// Name and Type can only be set in the constructor, so they stay fixed while the other
        /// values can be edited later.
        /// </summary>
        public string Name { get; private set; }

        public FieldType Type { get; private set; }
        public string Alias { get; set; }

        public bool IsHighlighted { get; set; }

        public bool IsReadOnly { get; set; }

        public bool IsVisible { get; set; }

        public CIMNumberFormat NumberFormat { get; set; }
        public int Precision
        {
            get
            {
                return _precision;
            }
            set
            {
                _precision = value;
            }
        }
        #endregion
    }

}
