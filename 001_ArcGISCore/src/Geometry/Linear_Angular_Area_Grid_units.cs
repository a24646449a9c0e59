using System;
using System.Linq;
using ArcGIS.Core.CIM;
using static ArcGIS.Core.Internal.Interop;

namespace ArcGIS.Core.Geometry
{
    ///<summary>
    /// Class defining a Linear unit (eg. meter, foot).
    /// </summary>
    public sealed class LinearUnit : Unit
    {
        ///<summary>
        /// Static method to create  LinearUnit object with supplied factory code.
        /// Example <see cref="UnitTypeCode"/>
        /// </summary>
        /// <param name="factoryCode">The factorycode of a Linear unit.
        ///  Example <see cref="UnitTypeCode"/>>
        /// </param>
        public static LinearUnit CreateLinearUnit(int factoryCode)
        {
            // Throws ArgumentException if the code resolves to a unit that is not linear.
            return new LinearUnit(factoryCode);
        }

        /// <summary>
        /// Static method to create a LinearUnit object with supplied name and conversion factor.
        /// </summary>
        /// <param name="name">Name of the Unit.</param>
        /// <param name="conversionFactor">Conversion to Meters as double value.</param>
        /// <example>
        /// The following example explains how to create a LinearUnit and get its properties
        /// <code language="C#">
        /// <![CDATA[
        ///LinearUnit unit = CreateLinearUnit("Centimeter", 0.01);
        ///unitTest.AssertStringEqual("Centimeter", unit.Name, "Create Linear unit failed!");
        ///unitTest.AssertIntEqual((int)UnitType.Linear, (int)unit.UnitType, "Create Linear unit failed!");
        ///unitTest.AssertNumberEqual(0.01, unit.ConversionFactor, "Create Linear unit failed!");
        /// ]]>
        ///	</code>
        ///</example>
        public static LinearUnit CreateLinearUnit(string name, double conversionFactor)
        {
            // The name and factor are used as given; no type check follows because the type is
            // fixed by this constructor.
            return new LinearUnit(name, conversionFactor);
        }

        /// <summary>
        /// Static method to create  a LinearUnit object with supplied well-known text.
        /// </summary>
        /// <param name="unitWkt">The well-known text representation of a Linear Unit.
        /// <see cref="Unit.Wkt"/>>
        /// </param>
        public static LinearUnit CreateLinearUnit(string unitWkt)
        {
            return new LinearUnit(unitWkt);
        }

        /// <summary>
        /// Gets a centimeters LinearUnit.
        /// </summary>
        public static LinearUnit Centimeters => new LinearUnit(1033);

        /// <summary>
        /// Gets a decimeters LinearUnit.
        /// </summary>
        public static LinearUnit Decimeters => new LinearUnit(109005);

        /// <summary>
        /// Gets a feet LinearUnit.
        /// </summary>
        public static LinearUnit Feet => new LinearUnit(9002);

        /// <summary>
        /// Gets an inches LinearUnit.
        /// </summary>
        public static LinearUnit Inches => new LinearUnit(109008);

        /// <summary>
        /// Gets a kilometers LinearUnit.
        /// </summary>
        public static LinearUnit Kilometers => new LinearUnit(9036);

        /// <summary>
        /// Gets a meters LinearUnit.
        /// </summary>
        public static LinearUnit Meters => new LinearUnit(9001);

        /// <summary>
        /// Gets a miles LinearUnit.
        /// </summary>
        public static LinearUnit Miles => new LinearUnit(9093);

        /// <summary>
        /// Gets a millimeters LinearUnit.
        /// </summary>
        public static LinearUnit Millimeters => new LinearUnit(1025);

        /// <summary>
        /// Gets a nautical miles LinearUnit.
        /// </summary>
        public static LinearUnit NauticalMiles => new LinearUnit(9030);

        /// <summary>
        /// Gets a yards LinearUnit.
        /// </summary>
        public static LinearUnit Yards => new LinearUnit(9096);

        /// <summary>
        /// Gets the points Linear unit.
        /// </summary>
        public static LinearUnit Points => new LinearUnit(109016);

        /// <summary>
        /// Method to convert distance values to different linear units.
        /// </summary>
        /// <param name="inDistance">Input Distance that has its existing units.</param>
        /// <param name="outUnit">LinearUnit that the Input Distance will be converted to.</param>
        public double ConvertTo(double inDistance, LinearUnit outUnit)
        {
            // Throws ArgumentNullException when outUnit is null.
            return base.ConvertTo(inDistance, outUnit);
        }

        /// <summary>
        /// Method to convert linear distance value to meters.
        /// </summary>
        /// <param name="distance">Input Distance value that will be converted.</param>
        public double ConvertToMeters(double distance)
        {
            return this.ConvertToBaseUnit(distance);
        }

        /// <summary>
        /// Method to convert measurement from meters to other linear units.
        /// </summary>
        /// <param name="meters">Input Distance value in meters.</param>
        public double ConvertFromMeters(double meters)
        {
            return this.ConvertFromBaseUnit(meters);
        }

        /// <summary>
        /// Convenience method to retrieve linear units conversion factor relative to meters.
        /// </summary>
        public double MetersPerUnit
        {
            get
            {
                // This is the same value as ConversionFactor.
                return this._unitProperties._conversionFactor;
            }
        }

        internal LinearUnit(UnitProperties properties)
            : base(properties)
        {
        }

        internal LinearUnit(int code)
            : base(code, UnitType.Linear)
        {
            // The base constructor looks a unit up by code for any category, so a valid angular or
            // area code must be rejected here.
            if (this._unitProperties._unitType != UnitType.Linear)
            {
                throw new ArgumentException(GeometryResources.InvalidLinearUnit);
            }
        }

        internal LinearUnit(string unitWkt)
            : base(unitWkt, UnitType.Linear)
        {
            // Well-known text for another category parses successfully, so the type is checked
            // after the base constructor runs.
            if (this._unitProperties._unitType != UnitType.Linear)
            {
                throw new ArgumentException(GeometryResources.InvalidLinearUnit);
            }
        }

        /// <summary>
        /// No type check is needed because the base constructor stores UnitType.Linear directly.
        /// </summary>
        internal LinearUnit(string name, double factor)
            : base(name, factor, UnitType.Linear)
        {
        }
    }

    /// <summary>
    /// Class defining an Angular unit (eg. degrees, radians).
    /// </summary>
    public sealed class AngularUnit : Unit
    {
        /// <summary>
        /// Static method to create an AngularUnit object with supplied factory code.
        /// </summary>
        /// <param name="factoryCode">The factorycode of a Angular unit.
        ///  Example <see cref="UnitTypeCode"/>>
        /// </param>
        public static AngularUnit CreateAngularUnit(int factoryCode)
        {
            return new AngularUnit(factoryCode);
        }

        /// <summary>
        /// Static method to an AngularUnit object with supplied name and conversion factor.
        /// </summary>
        /// <param name="name">Name of the Unit.</param>
        /// <param name="conversionFactor">Conversion to Radians as double value.</param>
        /// <example>
        /// The following example explains how to create an AngularUnit and get its properties
        /// <code language="C#">
        /// <![CDATA[
        ///AngularUnit unit = CreateAngularUnit("Custom Angular Unit", 0.2);
        ///unitTest.AssertStringEqual("Custom Angular Unit", unit.Name, "Create Angular unit failed!");
        ///unitTest.AssertIntEqual((int)UnitType.Angular, (int)unit.UnitType, "Create Angular unit failed!");
        ///unitTest.AssertNumberEqual(0.2, unit.ConversionFactor, "Create Angular unit failed!");
        /// ]]>
        ///	</code>
        ///</example>
        public static AngularUnit CreateAngularUnit(string name, double conversionFactor)
        {
            return new AngularUnit(name, conversionFactor);
        }

        /// <summary>
        /// Static method to create  an AngularUnit object with supplied well-known text.
        /// </summary>
        /// <param name="unitWkt">The well-known text representation of an Angular Unit.
        /// <see cref="Unit.Wkt"/>>
        /// </param>
        /// <example>
        /// The following example explains how to create an AngularUnit and get its properties
        /// <code language="C#">
        /// <![CDATA[
        ///string wktString = "UNIT[\"Decimal_Second_2\", 4.84813681109536E-06]";
        ///AngularUnit unit = CreateAngularUnit(wktString);
        ///unitTest.AssertStringEqual("Decimal_Second_2", unit.Name, "Create Angular unit failed!");
        ///unitTest.AssertStringEqual(wktString, unit.Wkt, "Create Angular unit failed!");
        ///unitTest.AssertIntEqual((int)UnitType.Angular, (int)unit.UnitType, "Create Angular unit failed!");
        ///unitTest.AssertNumberEqual(4.84813681109536E-06, unit.ConversionFactor, "Create Angular unit failed!");
        /// ]]>
        ///	</code>
        ///</example>
        public static AngularUnit CreateAngularUnit(string unitWkt)
        {
            return new AngularUnit(unitWkt);
        }

        /// <summary>
        /// Gets the degrees angular unit.
        /// </summary>
        public static AngularUnit Degrees => new AngularUnit(9102);

        /// <summary>
        /// Gets the gradians angular unit.
        /// </summary>
        public static AngularUnit Grads => new AngularUnit(9105);

        /// <summary>
        /// Gets minutes angular unit.
        /// </summary>
        public static AngularUnit Minutes => new AngularUnit(9103);

        /// <summary>
        /// Gets the seconds angular unit.
        /// </summary>
        public static AngularUnit Seconds => new AngularUnit(9104);

        /// <summary>
        /// Gets the radians angular unit.
        /// </summary>
        public static AngularUnit Radians => new AngularUnit(9101);

        /// <summary>
        /// Gets the decimal degree angular unit.
        /// </summary>
        public static AngularUnit DecimalDegree => new AngularUnit(909003);

        /// <summary>
        /// Gets the degree minute second angular unit.
        /// </summary>
        public static AngularUnit DegreeMinuteSecond => new AngularUnit(909004);

        /// <summary>
        /// Gets the degree decimal minute angular unit.
        /// </summary>
        public static AngularUnit DegreeDecimalMinute => new AngularUnit(909005);

        /// <summary>
        /// Gets the milliarc second angular unit.
        /// </summary>
        public static AngularUnit MilliArcSecond => new AngularUnit(1031);

        /// <summary>
        /// Gets the gon angular unit.
        /// </summary>
        public static AngularUnit Gon => new AngularUnit(9106);

        /// <summary>
        /// Gets the microradian angular unit.
        /// </summary>
        public static AngularUnit MicroRadian => new AngularUnit(9109);

        /// <summary>
        /// Gets the minute centesimal angular unit.
        /// </summary>
        public static AngularUnit MinuteCentesimal => new AngularUnit(9112);

        /// <summary>
        /// Gets the second centesimal angular unit.
        /// </summary>
        public static AngularUnit SecondCentesimal => new AngularUnit(9113);

        /// <summary>
        /// Gets the mil6400 angular unit.
        /// </summary>
        public static AngularUnit Mil6400 => new AngularUnit(9114);

        /// <summary>
        /// Convert angular value to radians.
        /// </summary>
        /// <param name="angle">Input angle that will be converted.</param>
        public double ConvertToRadians(double angle)
        {
            return this.ConvertToBaseUnit(angle);
        }

        /// <summary>
        /// Convert angle from radians to another angular unit.
        /// </summary>
        /// <param name="radians">Input angle in radians.</param>
        public double ConvertFromRadians(double radians)
        {
            return this.ConvertFromBaseUnit(radians);
        }

        /// <summary>
        /// Convert angular values between any two angular units.
        /// </summary>
        /// <param name="inAngle">Input angle with existing units.</param>
        /// <param name="outUnit">AngularUnit that the Input angle will be converted to.</param>
        public double ConvertTo(double inAngle, AngularUnit outUnit)
        {
            return base.ConvertTo(inAngle, outUnit);
        }

        /// <summary>
        /// Convenience method to retrieve conversion factor to units of radians.
        /// </summary>
        public double RadiansPerUnit
        {
            get
            {
                return this._unitProperties._conversionFactor;
            }
        }

        internal AngularUnit(UnitProperties properties)
            : base(properties)
        {
        }

        internal AngularUnit(int code)
            : base(code, UnitType.Angular)
        {
            // Rejects codes that resolve to linear or area units.
            if (this._unitProperties._unitType != UnitType.Angular)
            {
                throw new ArgumentException(GeometryResources.InvalidAngularUnit);
            }
        }

        internal AngularUnit(string name, double factor)
            : base(name, factor, UnitType.Angular)
        {
        }

        internal AngularUnit(string unitWkt)
            : base(unitWkt, UnitType.Angular)
        {
            // Rejects well-known text that parses as another category.
            if (this._unitProperties._unitType != UnitType.Angular)
            {
                throw new ArgumentException(GeometryResources.InvalidAngularUnit);
            }
        }
    }

    /// <summary>
    /// Class defining an Area unit (eg. square meter, square feet).
    /// </summary>
    public sealed class AreaUnit : Unit
    {
        /// <summary>
        /// Static method to create an AreaUnit object with supplied factory code.
        /// </summary>
        /// <param name="factoryCode">The factorycode of an Area unit. 
        ///  Example <see cref="UnitTypeCode"/>>
        /// </param>
        public static AreaUnit CreateAreaUnit(int factoryCode)
        {
            return new AreaUnit(factoryCode);
        }

        /// <summary>
        /// Static method to create an AreaUnit object with supplied name and conversion factor.
        /// </summary>
        /// <param name="name">Name of the Unit.</param>
        /// <param name="conversionFactor">Conversion to square meters as double value.</param>
        /// <example>
        /// The following example explains how to create an AreaUnit and get its properties
        /// <code language="C#">
        /// <![CDATA[
        ///AreaUnit unit = CreateAreaUnit("Acre", 4046.8564224);
        ///unitTest.AssertStringEqual("Acre", unit.Name, "Create Area unit failed!");
        ///unitTest.AssertIntEqual((int)UnitType.Area, (int)unit.UnitType, "Create Area unit failed!");
        ///unitTest.AssertNumberEqual(4046.8564224, unit.ConversionFactor, "Create Area unit failed!");
        /// ]]>
        ///	</code>
        ///</example>
        public static AreaUnit CreateAreaUnit(string name, double conversionFactor)
        {
            return new AreaUnit(name, conversionFactor);
        }

        /// <summary>
        /// Static method to create  an AreaUnit object with supplied well-known text.
        /// </summary>
        /// <param name="unitWkt">The well-known text representation of an Area Unit.
        /// <see cref="Unit.Wkt"/>>
        /// </param>
        public static AreaUnit CreateAreaUnit(string unitWkt)
        {
            return new AreaUnit(unitWkt);
        }

        /// <summary>
        /// Gets the acres area unit.
        /// </summary>
        public static AreaUnit Acres => new AreaUnit(109402);

        /// <summary>
        /// Gets the ares area unit.
        /// </summary>
        public static AreaUnit Ares => new AreaUnit(109463);

        /// <summary>
        /// Gets the hectares area unit.
        /// </summary>
        public static AreaUnit Hectares => new AreaUnit(109401);

        /// <summary>
        /// Gets the square centimeters area unit.
        /// </summary>
        public static AreaUnit SquareCentimeters => new AreaUnit(109451);

        /// <summary>
        /// Gets the square decimeters area unit.
        /// </summary>
        public static AreaUnit SquareDecimeters => new AreaUnit(109450);

        /// <summary>
        /// Gets the square feet area unit.
        /// </summary>
        public static AreaUnit SquareFeet => new AreaUnit(109405);

        /// <summary>
        /// Gets the square inches area unit.
        /// </summary>
        public static AreaUnit SquareInches => new AreaUnit(109453);

        /// <summary>
        /// Gets the square kilometers area unit.
        /// </summary>
        public static AreaUnit SquareKilometers => new AreaUnit(109414);

        /// <summary>
        /// Gets the square meters area unit.
        /// </summary>
        public static AreaUnit SquareMeters => new AreaUnit(109404);

        /// <summary>
        /// Gets the square miles area unit.
        /// </summary>
        public static AreaUnit SquareMiles => new AreaUnit(109439);

        /// <summary>
        /// Gets the square millimeters area unit.
        /// </summary>
        public static AreaUnit SquareMillimeters => new AreaUnit(109452);

        /// <summary>
        /// Gets the square yards area unit.
        /// </summary>
        public static AreaUnit SquareYards => new AreaUnit(109442);

        /// <summary>
        /// Method to convert area values to any two different area units.
        /// </summary>
        /// <param name="inArea">Input Area that has its existing units.</param>
        /// <param name="outUnit">AreaUnit that the Input Area will be converted to.</param>
        public double ConvertTo(double inArea, AreaUnit outUnit)
        {
            return base.ConvertTo(inArea, outUnit);
        }

        /// <summary>
        /// Method to convert area value to square meters.
        /// </summary>
        /// <param name="area">Input Area value that will be converted.</param>
        public double ConvertToSquareMeters(double area)
        {
            return this.ConvertToBaseUnit(area);
        }

        /// <summary>
        /// Method to convert area value from square meters to other area unit.
        /// </summary>
        /// <param name="squareMeters">Input Area value in square meters.</param>
        public double ConvertFromSquareMeters(double squareMeters)
        {
            return this.ConvertFromBaseUnit(squareMeters);
        }

        /// <summary>
        /// Convenience property to retrieve conversion factor to units of square meters.
        /// </summary>
        public double SquareMetersPerUnit
        {
            get
            {
                return this._unitProperties._conversionFactor;
            }
        }

        internal AreaUnit(UnitProperties properties)
            : base(properties)
        {
        }

        internal AreaUnit(int code)
            : base(code, UnitType.Area)
        {
            // Rejects codes that resolve to linear or angular units.
            if (this._unitProperties._unitType != UnitType.Area)
            {
                throw new ArgumentException(GeometryResources.InvalidAreaUnit);
            }
        }

        internal AreaUnit(string name, double factor)
            : base(name, factor, UnitType.Area)
        {
        }

        internal AreaUnit(string unitWkt)
            : base(unitWkt, UnitType.Area)
        {
            // Rejects well-known text that parses as another category.
            if (this._unitProperties._unitType != UnitType.Area)
            {
                throw new ArgumentException(GeometryResources.InvalidAreaUnit);
            }
        }
    }

    /// <summary>
    /// Class defining a Grid unit type (for input only).
    /// </summary>
    public sealed class GridUnit : Unit
    {
        /// <summary>
        /// These names and the codes 909000 to 909002 must stay paired in both constructors.
        /// </summary>
        private const string MGRS_NAME = "MGRS";
        private const string USNG_NAME = "USNG";
        private const string UTM_NAME = "UTM";

        /// <summary>
        /// Static method to create  a GridUnit object with supplied factory code.
        /// </summary>
        /// <param name="factoryCode">The factorycode of a Grid unit. 
        ///  Example <see cref="UnitTypeCode"/>>
        /// </param>
        public static GridUnit CreateGridUnit(int factoryCode)
        {
            return new GridUnit(factoryCode);
        }

        /// <summary>
        /// Static method to create  a GridUnit object with supplied name.
        /// </summary>
        /// <param name="name">The name of the predefined grid unit. This can also be done
        /// using the factory code property.
        /// <see cref="Unit.Name"/>>
        /// </param>
        public static GridUnit CreateGridUnit(string name)
        {
            return new GridUnit(name);
        }

        /// <summary>
        /// Gets the Military Grid Reference System unit.
        /// </summary>
        public static GridUnit MGRS => new GridUnit(909000);

        /// <summary>
        /// Gets the US National Grid unit.
        /// </summary>
        public static GridUnit USNG => new GridUnit(909001);

        /// <summary>
        /// Gets the Universal Transverse Mercator unit.
        /// </summary>
        public static GridUnit UTM => new GridUnit(909002);

        private GridUnit(int code)
        {
            // Only the three grid codes are accepted; everything else throws ArgumentException.
            switch (code)
            {
                case 909000:
                    _unitProperties._name = MGRS_NAME;
                    break;

                case 909001:
                    _unitProperties._name = USNG_NAME;
                    break;

                case 909002:
                    _unitProperties._name = UTM_NAME;
                    break;

                default:
                    throw new ArgumentException(GeometryResources.InvalidGridUnit);
            }

            this._unitProperties._unitType = UnitType.Grid;
            this._unitProperties._wkid = code;
            // Grid units have no scale, so the factor is written as 0.0 and ConversionFactor stays
            // 0. Converting to or from a grid unit therefore divides by zero.
            this._unitProperties._wkt = $"UNIT[\"{_unitProperties._name}\",0.0]";
        }

        private GridUnit(string name)
        {
            // A null name is rejected first, before the name is matched.
            if (null == name)
            {
                throw new ArgumentNullException();
            }

            // Matching is exact and case-sensitive, so "mgrs" is rejected.
            switch (name)
            {
                case MGRS_NAME:
                    this._unitProperties._wkid = 909000;
                    break;

                case USNG_NAME:
                    this._unitProperties._wkid = 909001;
                    break;

                case UTM_NAME:
                    this._unitProperties._wkid = 909002;
                    break;

                default:
                    throw new ArgumentException(GeometryResources.InvalidGridUnit);
            }

            this._unitProperties._unitType = UnitType.Grid;
            this._unitProperties._name = name;
            this._unitProperties._wkt = $"UNIT[\"{name}\",0.0]";
        }
    }
}
