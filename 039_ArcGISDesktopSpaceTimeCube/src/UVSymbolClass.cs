using System;

namespace ArcGIS.Desktop.SpaceTimeCube
{
    /// <summary>
    /// Describes one map category: colour, class ID or upper bound, label and a critical flag.
    /// </summary>
    internal class UVSymbolClass
    {
        private Int32 _classID;  // category/class ID the symbol is for
        private Int32[] _rgbValues;  // rgb color values. Int32 each default = 0
        private String _classLabel;  // optional label for the class
        private Boolean _hasCustomLabel;  // was this symbol associated with a custom label
        private Double _upperBound;  // upper range value (used for critical value class breaks)
        private Boolean _critical;  // symbol represents a class where a value is deemed "critical" such as a p-val <= 0.05

        public enum TypeSymbol
        {
            Point,
            Polygon
        }

        public UVSymbolClass()
        {  // constructor 0
            // -9999 marks a symbol not yet tied to a class; colour defaults to black (0, 0, 0).
            _classID = -9999;
            _rgbValues = new Int32[3];
        }

        public UVSymbolClass(Int32 ID, Int32 r, Int32 g, Int32 b)
        {  // constructor 1
            _classID = ID;
            _rgbValues = new Int32[] { r, g, b };
        }

        public UVSymbolClass(Int32 ID, Int32[] colorVals)
        {  // constructor 2
            _classID = ID;
            // The array is stored by reference, so later changes by the caller show up in this
            // symbol.
            _rgbValues = colorVals;
        }

        public UVSymbolClass(Int32 ID, Int32[] colorVals, Boolean customLabelFlag, String customLabel)
        {  // constructor 3
            _classID = ID;
            _rgbValues = colorVals;
            _hasCustomLabel = customLabelFlag;
            _classLabel = customLabel;
        }

        /// <summary>
        /// Range-based classes use the upper bound and leave ClassID at 0 and HasCustomLabel false,
        /// even though a label is given.
        /// </summary>
        public UVSymbolClass(double value, Int32[] colorVals, String customLabel, Boolean critical)
        {  // constructor 4
            _upperBound = value;
            _rgbValues = colorVals;
            _classLabel = customLabel;
            _critical = critical;
        }

        /// <summary>
        /// For class breaks, e.g. an upper bound of 0.05 covers values up to 0.05.
        /// </summary>
        public double UpperBound
        {
            get { return _upperBound; }
            set { _upperBound = value; }
        }

        public Int32 ClassID
        {
            get { return _classID; }
            set { _classID = value; }
        }

        public Int32[] RGBValues
        {
            get { return _rgbValues; }
            set { _rgbValues = value; }
        }

        public String ClassLabel
        {
            get { return _classLabel; }
            set { _classLabel = value; }
        }

        public Boolean HasCustomLabel
        {
            get { return _hasCustomLabel; }
            set { _hasCustomLabel = value; }
        }
        public Boolean Critical
        {
            get { return _critical; }
            set { _critical = value; }
        }
    } //end class UVSymbolClass
} // end namespace
