/*
 * Defines the settings shared by every scale bar surround (bar and mark sizes, division counts,
 * label and unit-label placement, symbols, units and zero point) and moves them through three
 * formats: XML elements, JSON properties and a binary stream. Each public setter stores its field
 * and raises a property change named after the field's XML element. The XML, JSON and binary
 * handlers each call the base class first and then handle this class's fields in one fixed order.
 * The binary reader and writer share that order with no field tags, so any field added or moved
 * must change both at the same position.
 */
using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;
using GdbStringSizeType=ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType;
using SharedJObjectExtensions = ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions;
using SharedJsonUtils = ArcGIS.Shared.Internal.CIM.JsonUtils;

namespace ArcGIS.Core.CIM
{
    /// <summary>
    /// Abstract, so only derived scale bar types are created; they get every field, property and
    /// serialization step below by calling the base overrides before adding their own.
    /// </summary>
    public abstract class CIMScaleBar : CIMMapSurround
    {
        #region Constructors
        /// <summary>
        /// Field initializers in the Members region run before this base call, so a new instance
        /// starts with Division 100, Divisions 2, DivisionsBeforeZero 1, Subdivisions 4, gaps of 3,
        /// a division mark height of 7 and subdivision and midpoint heights of 5; all other fields
        /// start at their type defaults.
        /// </summary>
        protected CIMScaleBar() : base()
        {
        }
        #endregion

        #region Public Properties
        /// <summary>
        ///  <para>Property indicating if division marks should be aligned with the zero point of the scale bar.</para> 
        /// </summary>
        public bool AlignToZeroPoint
        {
            get { return _alignToZeroPoint; }
            // As in every setter in this class, no equality check is made, so assigning the
            // current value still raises a property change.
            set
            {
                _alignToZeroPoint = value;
                // The change is named with the XML element constant, which has the same text as
                // the property name, so listeners and the XML format use one set of names.
                RaisePropertyChanged(_xml_element_AlignToZeroPoint);
            }
        }

        /// <summary>
        ///  <para>The height of the bar in points.</para> 
        /// </summary>
        public double BarHeight
        {
            get { return _barHeight; }
            set
            {
                // Given in points and starting at 0; the JSON writer passes 0 as this field's
                // default.
                _barHeight = value;
                RaisePropertyChanged(_xml_element_BarHeight);
            }
        }

        /// <summary>
        ///  <para>The division size in specified units.</para> 
        /// </summary>
        public double Division
        {
            get { return _division; }
            set
            {
                // A double that starts at 100; it is a separate field from the integer Divisions,
                // which starts at 2.
                _division = value;
                RaisePropertyChanged(_xml_element_Division);
            }
        }

        /// <summary>
        ///  <para>The number of divisions on the scale bar.</para> 
        /// </summary>
        public int Divisions
        {
            get { return _divisions; }
            set
            {
                // Starts at 2, and JSON serialization passes 2 as the default for this value.
                _divisions = value;
                RaisePropertyChanged(_xml_element_Divisions);
            }
        }

        /// <summary>
        ///  <para>The number of divisions that occur before zero.</para> 
        /// </summary>
        public int DivisionsBeforeZero
        {
            get { return _divisionsBeforeZero; }
            set
            {
                // Starts at 1, so a new scale bar has one division before zero and two after it
                // unless changed.
                _divisionsBeforeZero = value;
                RaisePropertyChanged(_xml_element_DivisionsBeforeZero);
            }
        }

        /// <summary>
        ///  <para>The strategy used for horizontally fitting the scale bar within a map frame.</para> 
        /// </summary>
        public ScaleBarFittingStrategy FittingStrategy
        {
            get { return _fittingStrategy; }
            set
            {
                // Starts at the enum's zero value, because its field has no initializer.
                _fittingStrategy = value;
                RaisePropertyChanged(_xml_element_FittingStrategy);
            }
        }

        /// <summary>
        ///  <para>Specifies where labels should be added on the scale bar.</para> 
        /// </summary>
        public ScaleBarFrequency LabelFrequency
        {
            get { return _labelFrequency; }
            set
            {
                // Starts at DivisionsAndFirstMidpoint, while MarkFrequency uses the same enum but
                // starts at DivisionsAndFirstSubdivisions.
                _labelFrequency = value;
                RaisePropertyChanged(_xml_element_LabelFrequency);
            }
        }

        /// <summary>
        ///  <para>The gap between scale bar marks and labels in points.</para> 
        /// </summary>
        public double LabelGap
        {
            get { return _labelGap; }
            set
            {
                // Given in points and starting at 3, the same start value as UnitLabelGap.
                _labelGap = value;
                RaisePropertyChanged(_xml_element_LabelGap);
            }
        }

        /// <summary>
        ///  <para>Controls the vertical placement of label strings.</para> 
        /// </summary>
        public ScaleBarVerticalPosition LabelPosition
        {
            get { return _labelPosition; }
            set
            {
                // Starts at the enum's zero value; MarkPosition uses the same enum type and also
                // starts at zero.
                _labelPosition = value;
                RaisePropertyChanged(_xml_element_LabelPosition);
            }
        }

        /// <summary>
        ///  <para>The symbol applied to all of the label text.</para> 
        /// </summary>
        public CIMSymbolReference LabelSymbol
        {
            get { return _labelSymbol; }
            set
            {
                // Null until assigned or read; the setter stores the reference it is given.
                _labelSymbol = value;
                RaisePropertyChanged(_xml_element_LabelSymbol);
            }
        }

        /// <summary>
        ///  <para>The format used to display numeric values.</para> 
        /// </summary>
        public CIMNumberFormat NumberFormat
        {
            get { return _numberFormat; }
            set
            {
                // Null until assigned or read, like every symbol and format reference in this
                // class.
                _numberFormat = value;
                RaisePropertyChanged(_xml_element_NumberFormat);
            }
        }

        /// <summary>
        ///  <para>The number of subdivisions on a scale bar line segment.</para> 
        /// </summary>
        public int Subdivisions
        {
            get { return _subdivisions; }
            set
            {
                // Starts at 4, and JSON serialization passes 4 as its default.
                _subdivisions = value;
                RaisePropertyChanged(_xml_element_Subdivisions);
            }
        }

        /// <summary>
        ///  <para>The label for specifying units on a scale bar.</para> 
        /// </summary>
        public string UnitLabel
        {
            get { return _unitLabel; }
            set
            {
                // Starts as null; the JSON writer handles this value differently from the other
                // fields (see Serialize).
                _unitLabel = value;
                RaisePropertyChanged(_xml_element_UnitLabel);
            }
        }

        /// <summary>
        ///  <para>The gap between scale bar marks and the unit label in points.</para> 
        /// </summary>
        public double UnitLabelGap
        {
            get { return _unitLabelGap; }
            set
            {
                // Given in points and starting at 3.
                _unitLabelGap = value;
                RaisePropertyChanged(_xml_element_UnitLabelGap);
            }
        }

        /// <summary>
        ///  <para>The position the unit label on the scale bar.</para> 
        /// </summary>
        public ScaleBarLabelPosition UnitLabelPosition
        {
            get { return _unitLabelPosition; }
            set
            {
                // Starts at AfterLabels, the only ScaleBarLabelPosition field in the class.
                _unitLabelPosition = value;
                RaisePropertyChanged(_xml_element_UnitLabelPosition);
            }
        }

        /// <summary>
        ///  <para>The symbol applied to the unit label.</para> 
        /// </summary>
        public CIMSymbolReference UnitLabelSymbol
        {
            get { return _unitLabelSymbol; }
            set
            {
                // Null until assigned or read; a separate symbol from LabelSymbol.
                _unitLabelSymbol = value;
                RaisePropertyChanged(_xml_element_UnitLabelSymbol);
            }
        }

        /// <summary>
        ///  <para>The horizontal units of the scale bar.</para> 
        /// </summary>
        public ArcGIS.Core.Geometry.Unit Units
        {
            get { return _units; }
            set
            {
                // Null until assigned or read; all three formats use geometry or unit helpers for
                // this value instead of the plain value helpers.
                _units = value;
                RaisePropertyChanged(_xml_element_Units);
            }
        }

        /// <summary>
        ///  <para>Specifies if fraction characters such as ⅛ need to be used instead of decimal values when representing the horizontal length of the scale bar.</para> 
        /// </summary>
        public bool UseFractionCharacters
        {
            get { return _useFractionCharacters; }
            set
            {
                _useFractionCharacters = value;
                RaisePropertyChanged(_xml_element_UseFractionCharacters);
            }
        }

        /// <summary>
        ///  <para>The x and y coordinates of the zero point on the base scale bar. The zero point is the top left corner of the scale bar. The three possible values for Units are map units, page units which correspond to the map template, or page units which correspond to the layout template. Units are stored in the XML.</para> 
        /// </summary>
        public ArcGIS.Core.Geometry.MapPoint ZeroPoint
        {
            get { return _zeroPoint; }
            set
            {
                // Null until assigned or read; like Units it goes through the geometry helpers in
                // XML and binary and the external object helpers in JSON.
                _zeroPoint = value;
                RaisePropertyChanged(_xml_element_ZeroPoint);
            }
        }

        /// <summary>
        ///  <para>Property indicating if length of the scale bar is calculated starting at the center of the scale bar (TRUE) or at the left edge (FALSE).</para> 
        /// </summary>
        public bool ComputeAtCenter
        {
            get { return _computeAtCenter; }
            set
            {
                // Starts false; the JSON writer passes false as its default.
                _computeAtCenter = value;
                RaisePropertyChanged(_xml_element_ComputeAtCenter);
            }
        }

        /// <summary>
        ///  <para>Property indicating if division marks, subdivision, or midpoint marks are placed in the direction of the specified mark placement (TRUE) or opposite of the specified mark placement (FALSE).</para> 
        /// </summary>
        public bool DisplayFirstOutside
        {
            get { return _displayFirstOutside; }
            set
            {
                // Starts false, as does DisplayLastOutside.
                _displayFirstOutside = value;
                RaisePropertyChanged(_xml_element_DisplayFirstOutside);
            }
        }

        /// <summary>
        ///  <para>Similar to DisplayFirstOutside, but pertaining to the last division instead of the first division.</para> 
        /// </summary>
        public bool DisplayLastOutside
        {
            get { return _displayLastOutside; }
            set
            {
                _displayLastOutside = value;
                RaisePropertyChanged(_xml_element_DisplayLastOutside);
            }
        }

        /// <summary>
        ///  <para>The width of the bar in points.</para> 
        /// </summary>
        public double BarWidth
        {
            get { return _barWidth; }
            set
            {
                // Given in points and starting at 0, the same as BarHeight.
                _barWidth = value;
                RaisePropertyChanged(_xml_element_BarWidth);
            }
        }

        /// <summary>
        ///  <para>The height of the division mark in points.</para> 
        /// </summary>
        public double DivisionMarkHeight
        {
            get { return _divisionMarkHeight; }
            set
            {
                // Starts at 7, larger than the 5 used for subdivision and midpoint marks.
                _divisionMarkHeight = value;
                RaisePropertyChanged(_xml_element_DivisionMarkHeight);
            }
        }

        /// <summary>
        ///  <para>The symbol applied to the scale bar division marks.</para> 
        /// </summary>
        public CIMSymbolReference DivisionMarkSymbol
        {
            get { return _divisionMarkSymbol; }
            set
            {
                // Null until assigned or read.
                _divisionMarkSymbol = value;
                RaisePropertyChanged(_xml_element_DivisionMarkSymbol);
            }
        }

        /// <summary>
        ///  <para>Specifies where marks should be added on the scale bar.</para> 
        /// </summary>
        public ScaleBarFrequency MarkFrequency
        {
            get { return _markFrequency; }
            set
            {
                // Starts at DivisionsAndFirstSubdivisions.
                _markFrequency = value;
                RaisePropertyChanged(_xml_element_MarkFrequency);
            }
        }

        /// <summary>
        ///  <para>Controls the vertical placement of scale bar marks.</para> 
        /// </summary>
        public ScaleBarVerticalPosition MarkPosition
        {
            get { return _markPosition; }
            set
            {
                // Starts at the enum's zero value.
                _markPosition = value;
                RaisePropertyChanged(_xml_element_MarkPosition);
            }
        }

        /// <summary>
        ///  <para>The height of the subdivision mark in points.</para> 
        /// </summary>
        public double SubdivisionMarkHeight
        {
            get { return _subdivisionMarkHeight; }
            set
            {
                // Starts at 5, matching the midpoint mark height.
                _subdivisionMarkHeight = value;
                RaisePropertyChanged(_xml_element_SubdivisionMarkHeight);
            }
        }

        /// <summary>
        ///  <para>The symbol applied to the scale bar subdivision marks.</para> 
        /// </summary>
        public CIMSymbolReference SubdivisionMarkSymbol
        {
            get { return _subdivisionMarkSymbol; }
            set
            {
                // Null until assigned or read.
                _subdivisionMarkSymbol = value;
                RaisePropertyChanged(_xml_element_SubdivisionMarkSymbol);
            }
        }

        /// <summary>
        ///  <para>The height of the midpoint mark in points.</para> 
        /// </summary>
        public double MidpointMarkHeight
        {
            get { return _midpointMarkHeight; }
            set
            {
                // Starts at 5.
                _midpointMarkHeight = value;
                RaisePropertyChanged(_xml_element_MidpointMarkHeight);
            }
        }

        /// <summary>
        ///  <para>The symbol applied to the midpoint mark.</para> 
        /// </summary>
        public CIMSymbolReference MidpointMarkSymbol
        {
            get { return _midpointMarkSymbol; }
            set
            {
                // Null until assigned or read.
                _midpointMarkSymbol = value;
                RaisePropertyChanged(_xml_element_MidpointMarkSymbol);
            }
        }
        #endregion

        #region XML Handlers
        /// <summary>
        /// Called once for each child element the reader reaches; it returns true when this class
        /// or a base class consumed the element and false when the name is unknown, so a derived
        /// class or caller can try it next. Only the single element named by reader.Name is read on
        /// each call.
        /// </summary>
        protected override bool ReadXmlElement(XmlReader reader)
        {
            // The base class gets the first chance, so its element names take priority over any
            // name of the same text here.
            if (base.ReadXmlElement(reader))
                return true;

            // The names are compared as exact, case-sensitive strings against the XML constants;
            // an element with a different case falls through and is not read.
            if (reader.Name == _xml_element_AlignToZeroPoint)
            {
                // Primitive and enum values use ReadBasicElement with the field's type, so the
                // element text must parse as that type.
                _alignToZeroPoint = reader.ReadBasicElement<bool>();
                return true;
            }
            else if (reader.Name == _xml_element_BarHeight)
            {
                _barHeight = reader.ReadBasicElement<double>();
                return true;
            }
            else if (reader.Name == _xml_element_Division)
            {
                _division = reader.ReadBasicElement<double>();
                return true;
            }
            else if (reader.Name == _xml_element_Divisions)
            {
                _divisions = reader.ReadBasicElement<int>();
                return true;
            }
            else if (reader.Name == _xml_element_DivisionsBeforeZero)
            {
                _divisionsBeforeZero = reader.ReadBasicElement<int>();
                return true;
            }
            else if (reader.Name == _xml_element_FittingStrategy)
            {
                _fittingStrategy = reader.ReadBasicElement<ScaleBarFittingStrategy>();
                return true;
            }
            else if (reader.Name == _xml_element_LabelFrequency)
            {
                _labelFrequency = reader.ReadBasicElement<ScaleBarFrequency>();
                return true;
            }
            else if (reader.Name == _xml_element_LabelGap)
            {
                _labelGap = reader.ReadBasicElement<double>();
                return true;
            }
            else if (reader.Name == _xml_element_LabelPosition)
            {
                _labelPosition = reader.ReadBasicElement<ScaleBarVerticalPosition>();
                return true;
            }
            else if (reader.Name == _xml_element_LabelSymbol)
            {
                // Nested CIM objects use ReadCIMElement, which returns the object built from the
                // element's content rather than a single text value.
                _labelSymbol = reader.ReadCIMElement<CIMSymbolReference>();
                return true;
            }
            else if (reader.Name == _xml_element_NumberFormat)
            {
                _numberFormat = reader.ReadCIMElement<CIMNumberFormat>();
                return true;
            }
            else if (reader.Name == _xml_element_Subdivisions)
            {
                _subdivisions = reader.ReadBasicElement<int>();
                return true;
            }
            else if (reader.Name == _xml_element_UnitLabel)
            {
                // The string is read with the same generic helper as the numbers, with string as
                // the type argument.
                _unitLabel = reader.ReadBasicElement<string>();
                return true;
            }
            else if (reader.Name == _xml_element_UnitLabelGap)
            {
                _unitLabelGap = reader.ReadBasicElement<double>();
                return true;
            }
            else if (reader.Name == _xml_element_UnitLabelPosition)
            {
                _unitLabelPosition = reader.ReadBasicElement<ScaleBarLabelPosition>();
                return true;
            }
            else if (reader.Name == _xml_element_UnitLabelSymbol)
            {
                _unitLabelSymbol = reader.ReadCIMElement<CIMSymbolReference>();
                return true;
            }
            else if (reader.Name == _xml_element_Units)
            {
                // Units and ZeroPoint are geometry types, so they use ReadGeometryElement instead
                // of the CIM or basic readers.
                _units = reader.ReadGeometryElement<ArcGIS.Core.Geometry.Unit>();
                return true;
            }
            else if (reader.Name == _xml_element_UseFractionCharacters)
            {
                _useFractionCharacters = reader.ReadBasicElement<bool>();
                return true;
            }
            else if (reader.Name == _xml_element_ZeroPoint)
            {
                _zeroPoint = reader.ReadGeometryElement<ArcGIS.Core.Geometry.MapPoint>();
                return true;
            }
            else if (reader.Name == _xml_element_ComputeAtCenter)
            {
                _computeAtCenter = reader.ReadBasicElement<bool>();
                return true;
            }
            else if (reader.Name == _xml_element_DisplayFirstOutside)
            {
                _displayFirstOutside = reader.ReadBasicElement<bool>();
                return true;
            }
            else if (reader.Name == _xml_element_DisplayLastOutside)
            {
                _displayLastOutside = reader.ReadBasicElement<bool>();
                return true;
            }
            else if (reader.Name == _xml_element_BarWidth)
            {
                _barWidth = reader.ReadBasicElement<double>();
                return true;
            }
            else if (reader.Name == _xml_element_DivisionMarkHeight)
            {
                _divisionMarkHeight = reader.ReadBasicElement<double>();
                return true;
            }
            else if (reader.Name == _xml_element_DivisionMarkSymbol)
            {
                _divisionMarkSymbol = reader.ReadCIMElement<CIMSymbolReference>();
                return true;
            }
            else if (reader.Name == _xml_element_MarkFrequency)
            {
                _markFrequency = reader.ReadBasicElement<ScaleBarFrequency>();
                return true;
            }
            else if (reader.Name == _xml_element_MarkPosition)
            {
                _markPosition = reader.ReadBasicElement<ScaleBarVerticalPosition>();
                return true;
            }
            else if (reader.Name == _xml_element_SubdivisionMarkHeight)
            {
                _subdivisionMarkHeight = reader.ReadBasicElement<double>();
                return true;
            }
            else if (reader.Name == _xml_element_SubdivisionMarkSymbol)
            {
                _subdivisionMarkSymbol = reader.ReadCIMElement<CIMSymbolReference>();
                return true;
            }
            else if (reader.Name == _xml_element_MidpointMarkHeight)
            {
                _midpointMarkHeight = reader.ReadBasicElement<double>();
                return true;
            }
            else if (reader.Name == _xml_element_MidpointMarkSymbol)
            {
                _midpointMarkSymbol = reader.ReadCIMElement<CIMSymbolReference>();
                return true;
            }

            // An unknown name leaves every field unchanged and tells the caller the element was
            // not handled here.
            return false;
        }
        /// <summary>
        /// Writes the base class elements first and then one element for every field of this class,
        /// in the same order as the binary format and the names below.
        /// </summary>
        protected override void WriteXmlElements(XmlWriter writer)
        {
            // The base elements must come first, so that a derived class calling this override
            // gets base, then scale bar, then its own elements.
            base.WriteXmlElements(writer);

            // Every field is passed to WriteElement with no check for defaults or nulls here; any
            // skipping is up to the helper.
            writer.WriteElement(_xml_element_AlignToZeroPoint, _alignToZeroPoint);
            writer.WriteElement(_xml_element_BarHeight, _barHeight);
            writer.WriteElement(_xml_element_Division, _division);
            writer.WriteElement(_xml_element_Divisions, _divisions);
            writer.WriteElement(_xml_element_DivisionsBeforeZero, _divisionsBeforeZero);
            writer.WriteElement(_xml_element_FittingStrategy, _fittingStrategy);
            writer.WriteElement(_xml_element_LabelFrequency, _labelFrequency);
            writer.WriteElement(_xml_element_LabelGap, _labelGap);
            writer.WriteElement(_xml_element_LabelPosition, _labelPosition);
            // Symbol and number format references go through the same WriteElement helper as the
            // primitives, even though the reader uses ReadCIMElement for them.
            writer.WriteElement(_xml_element_LabelSymbol, _labelSymbol);
            writer.WriteElement(_xml_element_NumberFormat, _numberFormat);
            writer.WriteElement(_xml_element_Subdivisions, _subdivisions);
            writer.WriteElement(_xml_element_UnitLabel, _unitLabel);
            writer.WriteElement(_xml_element_UnitLabelGap, _unitLabelGap);
            writer.WriteElement(_xml_element_UnitLabelPosition, _unitLabelPosition);
            writer.WriteElement(_xml_element_UnitLabelSymbol, _unitLabelSymbol);
            // Geometry values use WriteGeometryElement, matching ReadGeometryElement in the
            // reader.
            writer.WriteGeometryElement(_xml_element_Units, _units);
            writer.WriteElement(_xml_element_UseFractionCharacters, _useFractionCharacters);
            writer.WriteGeometryElement(_xml_element_ZeroPoint, _zeroPoint);
            writer.WriteElement(_xml_element_ComputeAtCenter, _computeAtCenter);
            writer.WriteElement(_xml_element_DisplayFirstOutside, _displayFirstOutside);
            writer.WriteElement(_xml_element_DisplayLastOutside, _displayLastOutside);
            writer.WriteElement(_xml_element_BarWidth, _barWidth);
            writer.WriteElement(_xml_element_DivisionMarkHeight, _divisionMarkHeight);
            writer.WriteElement(_xml_element_DivisionMarkSymbol, _divisionMarkSymbol);
            writer.WriteElement(_xml_element_MarkFrequency, _markFrequency);
            writer.WriteElement(_xml_element_MarkPosition, _markPosition);
            writer.WriteElement(_xml_element_SubdivisionMarkHeight, _subdivisionMarkHeight);
            writer.WriteElement(_xml_element_SubdivisionMarkSymbol, _subdivisionMarkSymbol);
            writer.WriteElement(_xml_element_MidpointMarkHeight, _midpointMarkHeight);
            writer.WriteElement(_xml_element_MidpointMarkSymbol, _midpointMarkSymbol);
        }
        /// <summary>
        /// These constants serve as XML element names and as the names passed to
        /// RaisePropertyChanged, so renaming one changes both the XML format and the change
        /// notifications.
        /// </summary>
        internal const string _xml_element_AlignToZeroPoint = "AlignToZeroPoint";
        internal const string _xml_element_BarHeight = "BarHeight";
        internal const string _xml_element_Division = "Division";
        internal const string _xml_element_Divisions = "Divisions";
        internal const string _xml_element_DivisionsBeforeZero = "DivisionsBeforeZero";
        internal const string _xml_element_FittingStrategy = "FittingStrategy";
        internal const string _xml_element_LabelFrequency = "LabelFrequency";
        internal const string _xml_element_LabelGap = "LabelGap";
        internal const string _xml_element_LabelPosition = "LabelPosition";
        internal const string _xml_element_LabelSymbol = "LabelSymbol";
        internal const string _xml_element_NumberFormat = "NumberFormat";
        internal const string _xml_element_Subdivisions = "Subdivisions";
        internal const string _xml_element_UnitLabel = "UnitLabel";
        internal const string _xml_element_UnitLabelGap = "UnitLabelGap";
        internal const string _xml_element_UnitLabelPosition = "UnitLabelPosition";
        internal const string _xml_element_UnitLabelSymbol = "UnitLabelSymbol";
        internal const string _xml_element_Units = "Units";
        internal const string _xml_element_UseFractionCharacters = "UseFractionCharacters";
        internal const string _xml_element_ZeroPoint = "ZeroPoint";
        internal const string _xml_element_ComputeAtCenter = "ComputeAtCenter";
        internal const string _xml_element_DisplayFirstOutside = "DisplayFirstOutside";
        internal const string _xml_element_DisplayLastOutside = "DisplayLastOutside";
        internal const string _xml_element_BarWidth = "BarWidth";
        internal const string _xml_element_DivisionMarkHeight = "DivisionMarkHeight";
        internal const string _xml_element_DivisionMarkSymbol = "DivisionMarkSymbol";
        internal const string _xml_element_MarkFrequency = "MarkFrequency";
        internal const string _xml_element_MarkPosition = "MarkPosition";
        internal const string _xml_element_SubdivisionMarkHeight = "SubdivisionMarkHeight";
        internal const string _xml_element_SubdivisionMarkSymbol = "SubdivisionMarkSymbol";
        internal const string _xml_element_MidpointMarkHeight = "MidpointMarkHeight";
        internal const string _xml_element_MidpointMarkSymbol = "MidpointMarkSymbol";
        #endregion

        #region JSON Serialization Handlers
        /// <summary>
        /// Adds this class's properties to a JSON object that the base class has already filled;
        /// the property names are the camelCase constants below.
        /// </summary>
        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            // The base properties are added first to the same JObject, so this class and the base
            // must not use the same property name.
            base.Serialize(jObject, settings);
            // The fourth argument of AddValueProperty is the same value the field starts with
            // (false, 0, 100, 2, 1, 3, 4, 3, 7, 5 or 5), and the settings are passed along with
            // it. Keep the two in step when changing a start value in the Members region.
            SharedJObjectExtensions.AddValueProperty(jObject, _json_property_alignToZeroPoint, _alignToZeroPoint, false, settings);
            SharedJObjectExtensions.AddValueProperty(jObject, _json_property_barHeight, _barHeight, 0d, settings);
            // For example, Division passes 100d, the value its field starts with, and Divisions on
            // the next line passes 2.
            SharedJObjectExtensions.AddValueProperty(jObject, _json_property_division, _division, 100d, settings);
            SharedJObjectExtensions.AddValueProperty(jObject, _json_property_divisions, _divisions, 2, settings);
            SharedJObjectExtensions.AddValueProperty(jObject, _json_property_divisionsBeforeZero, _divisionsBeforeZero, 1, settings);
            // Enum fields are written as their name strings by direct indexer assignment, so they
            // are always present, even at their start value, and they overwrite any property of
            // the same name.
            jObject[_json_property_fittingStrategy] = _fittingStrategy.ToString();
            jObject[_json_property_labelFrequency] = _labelFrequency.ToString();
            SharedJObjectExtensions.AddValueProperty(jObject, _json_property_labelGap, _labelGap, 3d, settings);
            jObject[_json_property_labelPosition] = _labelPosition.ToString();
            // Nested CIM objects use AddCIMObjectProperty with the settings, while the external
            // geometry values further down use AddExternalObjectProperty.
            SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_labelSymbol, _labelSymbol, settings);
            SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_numberFormat, _numberFormat, settings);
            SharedJObjectExtensions.AddValueProperty(jObject, _json_property_subdivisions, _subdivisions, 4, settings);
            // Unlike the other value calls, this one passes no default and no settings, only
            // skipNullOrEmptyValue set to false.
            SharedJObjectExtensions.AddValueProperty(jObject, _json_property_unitLabel, _unitLabel, skipNullOrEmptyValue: false);
            SharedJObjectExtensions.AddValueProperty(jObject, _json_property_unitLabelGap, _unitLabelGap, 3d, settings);
            jObject[_json_property_unitLabelPosition] = _unitLabelPosition.ToString();
            SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_unitLabelSymbol, _unitLabelSymbol, settings);
            // The fully qualified name refers to the same SharedJObjectExtensions class that the
            // alias refers to.
            ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddExternalObjectProperty(jObject, _json_property_units, _units, settings);
            SharedJObjectExtensions.AddValueProperty(jObject, _json_property_useFractionCharacters, _useFractionCharacters, false, settings);
            ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddExternalObjectProperty(jObject, _json_property_zeroPoint, _zeroPoint, settings);
            SharedJObjectExtensions.AddValueProperty(jObject, _json_property_computeAtCenter, _computeAtCenter, false, settings);
            SharedJObjectExtensions.AddValueProperty(jObject, _json_property_displayFirstOutside, _displayFirstOutside, false, settings);
            SharedJObjectExtensions.AddValueProperty(jObject, _json_property_displayLastOutside, _displayLastOutside, false, settings);
            SharedJObjectExtensions.AddValueProperty(jObject, _json_property_barWidth, _barWidth, 0d, settings);
            SharedJObjectExtensions.AddValueProperty(jObject, _json_property_divisionMarkHeight, _divisionMarkHeight, 7d, settings);
            SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_divisionMarkSymbol, _divisionMarkSymbol, settings);
            jObject[_json_property_markFrequency] = _markFrequency.ToString();
            jObject[_json_property_markPosition] = _markPosition.ToString();
            SharedJObjectExtensions.AddValueProperty(jObject, _json_property_subdivisionMarkHeight, _subdivisionMarkHeight, 5d, settings);
            SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_subdivisionMarkSymbol, _subdivisionMarkSymbol, settings);
            SharedJObjectExtensions.AddValueProperty(jObject, _json_property_midpointMarkHeight, _midpointMarkHeight, 5d, settings);
            SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_midpointMarkSymbol, _midpointMarkSymbol, settings);
        }
        /// <summary>
        /// Reads this class's properties back from a JSON object after the base class has read its
        /// own; the property names are the same constants Serialize uses.
        /// </summary>
        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);
            // Each field is passed by ref, so it keeps the value it already had, either its start
            // value or one from a previous read, unless the helper assigns it.
            SharedJsonUtils.TrySetSimpleMember(jObject, _json_property_alignToZeroPoint, ref _alignToZeroPoint);
            SharedJsonUtils.TrySetSimpleMember(jObject, _json_property_barHeight, ref _barHeight);
            SharedJsonUtils.TrySetSimpleMember(jObject, _json_property_division, ref _division);
            SharedJsonUtils.TrySetSimpleMember(jObject, _json_property_divisions, ref _divisions);
            SharedJsonUtils.TrySetSimpleMember(jObject, _json_property_divisionsBeforeZero, ref _divisionsBeforeZero);
            // Enums go through TrySetEnumMember, matching the name strings that Serialize writes
            // with ToString.
            SharedJsonUtils.TrySetEnumMember(jObject, _json_property_fittingStrategy, ref _fittingStrategy);
            SharedJsonUtils.TrySetEnumMember(jObject, _json_property_labelFrequency, ref _labelFrequency);
            SharedJsonUtils.TrySetSimpleMember(jObject, _json_property_labelGap, ref _labelGap);
            SharedJsonUtils.TrySetEnumMember(jObject, _json_property_labelPosition, ref _labelPosition);
            // CIM object members get the settings, which the simple and enum members do not.
            SharedJsonUtils.TrySetCIMObjectMember(jObject, _json_property_labelSymbol, ref _labelSymbol, settings);
            SharedJsonUtils.TrySetCIMObjectMember(jObject, _json_property_numberFormat, ref _numberFormat, settings);
            SharedJsonUtils.TrySetSimpleMember(jObject, _json_property_subdivisions, ref _subdivisions);
            SharedJsonUtils.TrySetSimpleMember(jObject, _json_property_unitLabel, ref _unitLabel);
            SharedJsonUtils.TrySetSimpleMember(jObject, _json_property_unitLabelGap, ref _unitLabelGap);
            SharedJsonUtils.TrySetEnumMember(jObject, _json_property_unitLabelPosition, ref _unitLabelPosition);
            SharedJsonUtils.TrySetCIMObjectMember(jObject, _json_property_unitLabelSymbol, ref _unitLabelSymbol, settings);
            // Units and ZeroPoint use ProJsonUtils rather than the shared helpers, the counterpart
            // of AddExternalObjectProperty in Serialize.
            ProJsonUtils.TrySetExternalObjectMember(jObject, _json_property_units, ref _units);
            SharedJsonUtils.TrySetSimpleMember(jObject, _json_property_useFractionCharacters, ref _useFractionCharacters);
            ProJsonUtils.TrySetExternalObjectMember(jObject, _json_property_zeroPoint, ref _zeroPoint);
            SharedJsonUtils.TrySetSimpleMember(jObject, _json_property_computeAtCenter, ref _computeAtCenter);
            SharedJsonUtils.TrySetSimpleMember(jObject, _json_property_displayFirstOutside, ref _displayFirstOutside);
            SharedJsonUtils.TrySetSimpleMember(jObject, _json_property_displayLastOutside, ref _displayLastOutside);
            SharedJsonUtils.TrySetSimpleMember(jObject, _json_property_barWidth, ref _barWidth);
            SharedJsonUtils.TrySetSimpleMember(jObject, _json_property_divisionMarkHeight, ref _divisionMarkHeight);
            SharedJsonUtils.TrySetCIMObjectMember(jObject, _json_property_divisionMarkSymbol, ref _divisionMarkSymbol, settings);
            SharedJsonUtils.TrySetEnumMember(jObject, _json_property_markFrequency, ref _markFrequency);
            SharedJsonUtils.TrySetEnumMember(jObject, _json_property_markPosition, ref _markPosition);
            SharedJsonUtils.TrySetSimpleMember(jObject, _json_property_subdivisionMarkHeight, ref _subdivisionMarkHeight);
            SharedJsonUtils.TrySetCIMObjectMember(jObject, _json_property_subdivisionMarkSymbol, ref _subdivisionMarkSymbol, settings);
            SharedJsonUtils.TrySetSimpleMember(jObject, _json_property_midpointMarkHeight, ref _midpointMarkHeight);
            SharedJsonUtils.TrySetCIMObjectMember(jObject, _json_property_midpointMarkSymbol, ref _midpointMarkSymbol, settings);
        }
        /// <summary>
        /// JSON names are the XML names with a lower-case first letter; both sets must stay in step
        /// with the reader and writer of their own format.
        /// </summary>
        internal const string _json_property_alignToZeroPoint = "alignToZeroPoint";
        internal const string _json_property_barHeight = "barHeight";
        internal const string _json_property_division = "division";
        internal const string _json_property_divisions = "divisions";
        internal const string _json_property_divisionsBeforeZero = "divisionsBeforeZero";
        internal const string _json_property_fittingStrategy = "fittingStrategy";
        internal const string _json_property_labelFrequency = "labelFrequency";
        internal const string _json_property_labelGap = "labelGap";
        internal const string _json_property_labelPosition = "labelPosition";
        internal const string _json_property_labelSymbol = "labelSymbol";
        internal const string _json_property_numberFormat = "numberFormat";
        internal const string _json_property_subdivisions = "subdivisions";
        internal const string _json_property_unitLabel = "unitLabel";
        internal const string _json_property_unitLabelGap = "unitLabelGap";
        internal const string _json_property_unitLabelPosition = "unitLabelPosition";
        internal const string _json_property_unitLabelSymbol = "unitLabelSymbol";
        internal const string _json_property_units = "units";
        internal const string _json_property_useFractionCharacters = "useFractionCharacters";
        internal const string _json_property_zeroPoint = "zeroPoint";
        internal const string _json_property_computeAtCenter = "computeAtCenter";
        internal const string _json_property_displayFirstOutside = "displayFirstOutside";
        internal const string _json_property_displayLastOutside = "displayLastOutside";
        internal const string _json_property_barWidth = "barWidth";
        internal const string _json_property_divisionMarkHeight = "divisionMarkHeight";
        internal const string _json_property_divisionMarkSymbol = "divisionMarkSymbol";
        internal const string _json_property_markFrequency = "markFrequency";
        internal const string _json_property_markPosition = "markPosition";
        internal const string _json_property_subdivisionMarkHeight = "subdivisionMarkHeight";
        internal const string _json_property_subdivisionMarkSymbol = "subdivisionMarkSymbol";
        internal const string _json_property_midpointMarkHeight = "midpointMarkHeight";
        internal const string _json_property_midpointMarkSymbol = "midpointMarkSymbol";
        #endregion

        #region GDB Serialization Handlers
        /// <summary>
        /// Reads the fields in exactly the order Serialize(BinaryWriter) writes them. The stream
        /// carries no names or tags, so a missing, extra or reordered read shifts every later
        /// field.
        /// </summary>
        internal override void Deserialize(BinaryReader reader)
        {
            // The base fields come first in the stream, before this class's first field.
            base.Deserialize(reader);
            // Booleans are stored as variant bools through BinaryUtil, not as the one-byte values
            // BinaryReader.ReadBoolean reads.
            _alignToZeroPoint = BinaryUtil.ReadVariantBool(reader);
            _barHeight = reader.ReadDouble();
            _division = reader.ReadDouble();
            _divisions = reader.ReadInt32();
            _divisionsBeforeZero = reader.ReadInt32();
            // The Int32 is cast straight to the enum. A C# enum cast does not check the value, so
            // a number with no matching member is stored as it is.
            _fittingStrategy = (ScaleBarFittingStrategy)reader.ReadInt32();
            _labelFrequency = (ScaleBarFrequency)reader.ReadInt32();
            _labelGap = reader.ReadDouble();
            _labelPosition = (ScaleBarVerticalPosition)reader.ReadInt32();
            // ReadCIMObject's result is converted with as, so an object of another type is stored
            // as null instead of throwing.
            _labelSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
            _numberFormat = BinaryUtil.ReadCIMObject(reader) as CIMNumberFormat;
            _subdivisions = reader.ReadInt32();
            // The string uses the CharacterCount size type, which must match the type used in
            // WriteString.
            _unitLabel = BinaryUtil.ReadString(reader, GdbStringSizeType.CharacterCount);
            _unitLabelGap = reader.ReadDouble();
            _unitLabelPosition = (ScaleBarLabelPosition)reader.ReadInt32();
            _unitLabelSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
            // The unit and the zero point are filled by ref through BinaryUtil helpers instead of
            // being assigned from a return value.
            BinaryUtil.ReadUnit(ref _units, reader);
            _useFractionCharacters = BinaryUtil.ReadVariantBool(reader);
            // The zero point sits between the fraction flag and the three center and outside
            // flags, matching the writer's order.
            BinaryUtil.ReadGeometry(ref _zeroPoint, reader);
            _computeAtCenter = BinaryUtil.ReadVariantBool(reader);
            _displayFirstOutside = BinaryUtil.ReadVariantBool(reader);
            _displayLastOutside = BinaryUtil.ReadVariantBool(reader);
            _barWidth = reader.ReadDouble();
            _divisionMarkHeight = reader.ReadDouble();
            _divisionMarkSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
            _markFrequency = (ScaleBarFrequency)reader.ReadInt32();
            _markPosition = (ScaleBarVerticalPosition)reader.ReadInt32();
            _subdivisionMarkHeight = reader.ReadDouble();
            _subdivisionMarkSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
            _midpointMarkHeight = reader.ReadDouble();
            _midpointMarkSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
        }
        /// <summary>
        /// Writes this class's fields right after the base fields in a fixed order that
        /// Deserialize(BinaryReader) reads back one for one; ints and doubles use BinaryWriter's
        /// fixed-size overloads.
        /// </summary>
        internal override void Serialize(BinaryWriter writer, bool writeCLSID=true)
        {
            // The base class is always called with writeCLSID set to false, whatever this call
            // received.
            base.Serialize(writer, writeCLSID: false);
            // The first flag is read through the AlignToZeroPoint getter, which returns the same
            // field the other lines read directly.
            BinaryUtil.WriteVariantBool(AlignToZeroPoint, writer);
            writer.Write(_barHeight);
            writer.Write(_division);
            // _divisions and _divisionsBeforeZero are ints, so these calls write four bytes each,
            // matching ReadInt32 in the reader; a change of field type would change the stream
            // layout.
            writer.Write(_divisions);
            writer.Write(_divisionsBeforeZero);
            // Convert.ToInt32 writes the enum's underlying integer, which the reader casts back to
            // the enum.
            writer.Write(Convert.ToInt32(_fittingStrategy));
            writer.Write(Convert.ToInt32(_labelFrequency));
            writer.Write(_labelGap);
            writer.Write(Convert.ToInt32(_labelPosition));
            BinaryUtil.WriteCIMObject(_labelSymbol, writer);
            BinaryUtil.WriteCIMObject(_numberFormat, writer);
            writer.Write(_subdivisions);
            // Must use the same CharacterCount size type as the read in Deserialize, or the
            // string's length prefix is read wrongly.
            BinaryUtil.WriteString(_unitLabel, writer, GdbStringSizeType.CharacterCount);
            writer.Write(_unitLabelGap);
            writer.Write(Convert.ToInt32(_unitLabelPosition));
            BinaryUtil.WriteCIMObject(_unitLabelSymbol, writer);
            // Unit and geometry use BinaryUtil writers paired with ReadUnit and ReadGeometry in
            // the reader.
            BinaryUtil.WriteUnit(_units, writer);
            BinaryUtil.WriteVariantBool(_useFractionCharacters, writer);
            BinaryUtil.WriteGeometry(_zeroPoint, writer);
            BinaryUtil.WriteVariantBool(_computeAtCenter, writer);
            BinaryUtil.WriteVariantBool(_displayFirstOutside, writer);
            BinaryUtil.WriteVariantBool(_displayLastOutside, writer);
            writer.Write(_barWidth);
            writer.Write(_divisionMarkHeight);
            BinaryUtil.WriteCIMObject(_divisionMarkSymbol, writer);
            writer.Write(Convert.ToInt32(_markFrequency));
            writer.Write(Convert.ToInt32(_markPosition));
            writer.Write(_subdivisionMarkHeight);
            BinaryUtil.WriteCIMObject(_subdivisionMarkSymbol, writer);
            writer.Write(_midpointMarkHeight);
            // The midpoint mark symbol is the last value written, so it must also stay the last
            // value read.
            BinaryUtil.WriteCIMObject(_midpointMarkSymbol, writer);
        }
        #endregion
        #region Members
        /// <summary>
        /// Fields without an initializer start at false, 0, null or the enum's zero value; the
        /// others match the defaults passed in JSON Serialize.
        /// </summary>
        private bool _alignToZeroPoint;
        private double _barHeight;
        /// <summary>
        /// 100 here matches the 100d that Serialize passes for Division.
        /// </summary>
        private double _division = 100d;
        private int _divisions = 2;
        private int _divisionsBeforeZero = 1;
        private ScaleBarFittingStrategy _fittingStrategy;
        /// <summary>
        /// Label and mark frequency share the ScaleBarFrequency enum but start at different
        /// members.
        /// </summary>
        private ScaleBarFrequency _labelFrequency = ScaleBarFrequency.DivisionsAndFirstMidpoint;
        private double _labelGap = 3d;
        private ScaleBarVerticalPosition _labelPosition;
        private CIMSymbolReference _labelSymbol;
        private CIMNumberFormat _numberFormat;
        private int _subdivisions = 4;
        private string _unitLabel;
        private double _unitLabelGap = 3d;
        /// <summary>
        /// Starts at AfterLabels, while the enum fields with no initializer start at zero.
        /// </summary>
        private ScaleBarLabelPosition _unitLabelPosition = ScaleBarLabelPosition.AfterLabels;
        private CIMSymbolReference _unitLabelSymbol;
        private ArcGIS.Core.Geometry.Unit _units;
        private bool _useFractionCharacters;
        private ArcGIS.Core.Geometry.MapPoint _zeroPoint;
        private bool _computeAtCenter;
        private bool _displayFirstOutside;
        private bool _displayLastOutside;
        private double _barWidth;
        private double _divisionMarkHeight = 7d;
        private CIMSymbolReference _divisionMarkSymbol;
        /// <summary>
        /// Differs from the label frequency default on purpose of the field, being
        /// DivisionsAndFirstSubdivisions rather than DivisionsAndFirstMidpoint.
        /// </summary>
        private ScaleBarFrequency _markFrequency = ScaleBarFrequency.DivisionsAndFirstSubdivisions;
        private ScaleBarVerticalPosition _markPosition;
        /// <summary>
        /// 5 here and 5 for the midpoint height match the defaults that Serialize passes.
        /// </summary>
        private double _subdivisionMarkHeight = 5d;
        private CIMSymbolReference _subdivisionMarkSymbol;
        private double _midpointMarkHeight = 5d;
        private CIMSymbolReference _midpointMarkSymbol;
        #endregion
    }
}
