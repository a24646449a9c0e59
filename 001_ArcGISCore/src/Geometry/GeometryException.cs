/*
 * Turns integer error codes from geometry operations into typed exceptions whose messages join a
 * class-specific prefix with a readable detail sentence. Each of the five GeometryException
 * subclasses has its own internal Code enum and a static DetailFromHR switch over it. Its internal
 * constructor appends the detail for the given code to the prefix and passes the message, the raw
 * code and the inner exception to the base constructor. ExceptionType returns a fixed
 * GeometryExceptionType value, so handlers can branch on it without type tests.
 * GenericCOMException derives from Exception instead, and its static CreateException returns
 * either an OperationCanceledException or a plain Exception built with the same prefix-plus-detail
 * scheme.
 */
using System;

namespace ArcGIS.Core.Geometry
{
    /// <summary>
    /// Marks this class for runtime serialization. The attribute is not inherited, and none of the
    /// other exception classes in this file carry it.
    /// </summary>
    [Serializable]
	public class GeometryObjectException : GeometryException
	{
        /// <summary>
        /// Prefix of every message this class builds. The detail, which starts with ": ", is
        /// appended directly. For example, the E_GEOMETRY_ROTATEENVELOPE code gives
        /// "GeometryObjectException: Envelopes cannot be rotated."
        /// </summary>
        private const string _exMessage = "GeometryObjectException";
        
        #region Public Methods

        /// <summary>
        /// The message is composed inside the base(...) argument list, where C# allows no instance
        /// members, so DetailFromHR has to be static. The code and the inner exception go to the
        /// base constructor unchanged, next to the composed message.
        /// </summary>
        internal GeometryObjectException(int code, Exception inExc) : base(_exMessage + DetailFromHR(code), code, inExc)
		{
		}

		/// <summary>
		/// Fixed tag for this subclass, so handlers can switch on a GeometryExceptionType value
		/// instead of testing the runtime type. Each sibling class below returns its own member of
		/// that enum.
		/// </summary>
		public override GeometryExceptionType ExceptionType
		{
			get
			{
				return GeometryExceptionType.GeometryObjectException;
			}
		}

		#endregion


		#region Private Methods
		
		/// <summary>
		/// Maps a code to the sentence appended to the message. Every non-default result begins
		/// with ": ", so the prefix and detail read as one message. This one is private, while the
		/// sibling classes expose theirs as internal.
		/// </summary>
		private static string DetailFromHR (int code)
		{
			// Each case casts an enum member to int because code arrives as an int. These casts
			// are constant expressions, which switch labels require, and duplicate labels would
			// not compile, so each code matches at most one case. Adding a code means adding both
			// an enum member and a case here; otherwise the new code falls to default.
			switch (code)
			{
				case ((int) Code.E_GEOMETRY_EMPTYGEOMETRY):
					return ": An operation on an empty geometry was attempted.";

				case ((int) Code.E_GEOMETRY_NONENVELOPE):
					return ": Something other than an envelope was encountered.";

				case ((int) Code.E_GEOMETRY_ROTATEENVELOPE):
					return ": Envelopes cannot be rotated.";

                case ((int)Code.E_GEOMETRY_WRONGTYPE):
					return ": The geometry parameter was of the wrong type for the method.";

                case ((int)Code.E_GEOMETRY_UNKNOWNTYPE):
					return ": The geometry type is not supported.";

                case ((int)Code.E_GEOMETRY_NONPOINT):
					return ": Something other than a point was added to a multipoint.";

				case ((int)Code.E_GEOMETRY_PARTNOTFOUND):
					return ": The part could not be found in the geometry.";

                case ((int)Code.E_GEOMETRY_NOTSIMPLE):
					return ": The operation cannot be performed on a non-simple geometry.";

                case ((int)Code.E_GEOMETRY_NULL):
					return ": A null geometry does not correspond to any Esri geometry type.";

				case ((int)Code.E_GEOMETRY_NONPOLYGON):
					return ": Something other than a polygon was encountered.";

                case ((int)Code.E_GEOMETRY_NONPOLYLINE):
					return ": Something other than a polyline was encountered.";

                case ((int)Code.E_GEOMETRY_NONGEOMETRY):
					return ": Something other than a geometry was encountered.";

                case ((int)Code.E_GEOMETRY_NOT_Z_AWARE):
					return ": The geometry is not z-aware.";

                case ((int)Code.E_GEOMETRY_NOT_M_AWARE):
					return ": The geometry is not m-aware.";

				case ((int) Code.E_GEOMETRY_SEGMENTGRAPH_CANTLOAD):
					return ": A SegmentGraph can only organize polyline and polygon objects.";
					
				case ((int) Code.E_GEOMETRY_SEGMENTGRAPH_CONSTRUCTERROR):
					return ": The geometries could not be topologically structured.";

				case ((int) Code.E_GEOMETRY_OUT_OF_BOUNDS):
					return ": The coordinates of this geometry are out of bounds.";

				case ((int) Code.E_GEOMETRY_NOT_ID_AWARE):
					return ": The geometry is not ID-aware.";

				case ((int) Code.E_GEOMETRY_NOT_Z_SIMPLE):
					return ": The geometry has undefined z-values for some of its vertices.";

				case ((int) Code.E_GEOMETRY_NOT_M_SIMPLE):
					return ": The geometry has undefined m-values for some of its vertices.";

				case ((int) Code.E_GEOMETRY_UNDEFINEDRING):
					return ": The geometry contains a ring that is invalid or has an undefined type.";

				case ((int) Code.E_GEOMETRY_INVALIDRINGTYPE):
					return ": The given ring is not of the required type. For example, an inner ring may be used where an outer ring is required.";

				case ((int) Code.E_GEOMETRY_EXTERIORPART):
					return ": An interior part must be specified.";

				case ((int)Code.E_GEOMETRY_DEGENERATEGEOMETRY):
					return ": The operation could not be performed because the geometry is degenerate.";

				case ((int)Code.E_GEOMETRY_DUPLICATESEGMENTPOINTER):
					return ": The same segment has been added to the geometry more than once.";

				case ((int)Code.E_GEOMETRY_INSUFFICIENT_CONTROLPOINTS):
					return ": The number of control points is insufficient.";

				case ((int)Code.E_GEOMETRY_NOT_BEZIERCURVES):
					return ": The participating segments must be Bezier curves.";

                case ((int)Code.E_GEOMETRY_INPUT_TYPE_MISMATCH):
                    return ": The geometries are not all of the same type.";

                case ((int)Code.E_GEOMETRY_INPUT_TYPE_INCORRECT):
                    return ": The geometries must be polylines or polygons.";

                case ((int)Code.E_GEOMETRY_PART_ZS_ARE_NAN):
                    return ": A polygon part has no defined z-values.";

                case ((int)Code.E_GEOMETRY_CANNOT_EXTRAPOLATE_BY_SEGMENT):
                    return ": No segment available to determine extrapolation ratio.";

                case ((int)Code.E_GEOMETRY_ZM_OUT_OF_BOUNDS):
                    return ": The z or m coordinates of this geometry are out of bounds.";

				case ((int) Code.E_GEOMETRY_Z_OUT_OF_BOUNDS):
					return ": The z coordinates of this geometry are out of bounds.";

				case ((int) Code.E_GEOMETRY_M_OUT_OF_BOUNDS):
					return ": The m coordinates of this geometry are out of bounds.";

				case ((int) Code.E_GEOMETRY_NOT_SINGLEPART):
					return ": The geometry must have only one part.";

				case ((int) Code.E_C_GEOMETRY_GEOCOORD_TO_XY_FAILED):
					return ": Cannot convert geo coordinate string to xy-coordinates.";

				case ((int) Code.E_C_GEOMETRY_XY_TO_GEOCOORD_FAILED):
					return ": Cannot convert xy-coordinates to geo coordinate string.";

                case ((int)Code.E_C_GEOMETRY_XML_SERIALIZATION_FAILED):
                    return ": XML serialization/deserialization failed.";

                case ((int)Code.E_C_GEOMETRY_JSON_SERIALIZATION_FAILED):
                    return ": JSON serialization/deserialization failed.";
                // Any code without a case, including values that appear only in the other classes'
                // Code enums, gives an empty detail, so the message is just
                // "GeometryObjectException".
                default:
					return "";
			}
		}

		#endregion

		#region Enums~Internal

	       
		/// <summary>
		/// Codes this class can describe. Each member's value is what the matching case in
		/// DetailFromHR compares against, so renaming a member changes nothing at run time, but
		/// changing a value changes which incoming code gets that text.
		/// </summary>
		internal enum Code
		{
			E_GEOMETRY_EMPTYGEOMETRY			        = -2147220990,
			E_GEOMETRY_NONENVELOPE					    = -2147220986,
			E_GEOMETRY_ROTATEENVELOPE				    = -2147220984,
			E_GEOMETRY_WRONGTYPE					    = -2147220982,
			E_GEOMETRY_UNKNOWNTYPE					    = -2147220981,
			E_GEOMETRY_NONPOINT					        = -2147220976,
			E_GEOMETRY_PARTNOTFOUND					    = -2147220969,
			E_GEOMETRY_NOTSIMPLE					    = -2147220968,
			E_GEOMETRY_NULL						        = -2147220963,
			E_GEOMETRY_NONPOLYGON					    = -2147220961,
			E_GEOMETRY_NONPOLYLINE					    = -2147220960,
			E_GEOMETRY_NONGEOMETRY					    = -2147220959,
			E_GEOMETRY_NOT_Z_AWARE					    = -2147220940,
			E_GEOMETRY_NOT_M_AWARE					    = -2147220939,
			E_GEOMETRY_SEGMENTGRAPH_CANTLOAD		    = -2147220938,
			E_GEOMETRY_SEGMENTGRAPH_CONSTRUCTERROR	    = -2147220937,
			E_GEOMETRY_OUT_OF_BOUNDS				    = -2147220936,
			E_GEOMETRY_NOT_ID_AWARE					    = -2147220928,
			E_GEOMETRY_NOT_Z_SIMPLE					    = -2147220924,
			E_GEOMETRY_NOT_M_SIMPLE					    = -2147220923,
			E_GEOMETRY_UNDEFINEDRING				    = -2147220918,
			E_GEOMETRY_INVALIDRINGTYPE				    = -2147220917,
			E_GEOMETRY_EXTERIORPART					    = -2147220913,
			E_GEOMETRY_DEGENERATEGEOMETRY			    = -2147220909,
			E_GEOMETRY_DUPLICATESEGMENTPOINTER		    = -2147220907,
			E_GEOMETRY_INSUFFICIENT_CONTROLPOINTS	    = -2147220906,
			E_GEOMETRY_NOT_BEZIERCURVES				    = -2147220905,
            E_GEOMETRY_INPUT_TYPE_MISMATCH              = -2147220901,
            E_GEOMETRY_INPUT_TYPE_INCORRECT             = -2147220900,
            E_GEOMETRY_PART_ZS_ARE_NAN                  = -2147220898,
            E_GEOMETRY_CANNOT_EXTRAPOLATE_BY_SEGMENT    = -2147220897,
			E_GEOMETRY_ZM_OUT_OF_BOUNDS				    = -2147220881,
			E_GEOMETRY_Z_OUT_OF_BOUNDS				    = -2147220880,
			E_GEOMETRY_M_OUT_OF_BOUNDS				    = -2147220879,
			E_GEOMETRY_NOT_SINGLEPART				    = -2147220877,
			E_C_GEOMETRY_GEOCOORD_TO_XY_FAILED		    = -1610350106,
			E_C_GEOMETRY_XY_TO_GEOCOORD_FAILED		    = -1610350104,
			E_C_GEOMETRY_XML_SERIALIZATION_FAILED	    = -1610350103,
            E_C_GEOMETRY_JSON_SERIALIZATION_FAILED      = -1610350102,
		}

		#endregion

	}

    /// <summary>
    /// Follows the same pattern as GeometryObjectException: a prefix constant, an internal
    /// constructor that composes the message, a fixed ExceptionType and a code-to-text switch. Its
    /// DetailFromHR is internal rather than private, so other code in the assembly can get the
    /// detail text without building the exception.
    /// </summary>
    public class InvalidParameterException : GeometryException
    {
        /// <summary>
        /// Prefix used for every message of this class, whatever the code.
        /// </summary>
        private const string _exMessage = "InvalidParameterException";

        #region Public Methods

        /// <summary>
        /// For W_ERROR_INVALID_INDEX this composes "InvalidParameterException: Invalid index."
        /// before passing it, the code and the inner exception to the base constructor.
        /// </summary>
        internal InvalidParameterException(int code, Exception inExc) : base(_exMessage + DetailFromHR(code), code, inExc)
        {
        }

        /// <summary>
        /// Lets handlers recognise parameter errors through the GeometryExceptionType value alone.
        /// </summary>
        public override GeometryExceptionType ExceptionType
        {
            get
            {
                return GeometryExceptionType.InvalidParameterException;
            }
        }

        #endregion


        #region Private Methods

        #region Private Methods

        /// <summary>
        /// Returns one fixed sentence for each listed code and an empty string for any other, so a
        /// caller never gets an exception from an unknown code here.
        /// </summary>
        internal static string DetailFromHR(int code)
        {
            switch (code)
            {
                case ((int) Code.E_GEOMETRY_INCONSISTANT_PARAMS):
                    return ": The input parameters could not be reasonably interpreted - for example, asking for the 2D result of a polyline/polygon intersection.";
                case ((int) Code.E_GEOMETRY_INVALID_RADIUS):
                    return ": An arc construction operation was given an invalid radius.";
                case ((int) Code.E_GEOMETRY_INVALID_CHORD):
                    return ": An arc construction operation was given an invalid chord distance.";
                case ((int) Code.E_GEOMETRY_UNDERCONSTRAINED):
                    return ": The parameters to a geometric construction did not provide enough information to complete the construction.";
                case ((int) Code.E_GEOMETRY_INVALID_ANGLE):
                    return ": An arc construction operation was given an invalid angle.";
                case ((int) Code.E_GEOMETRY_BAD_SPLIT_DISTANCE):
                    return ": The specified splitting distance is not included in the curve to be split.";
                case ((int) Code.E_GEOMETRY_INCONSISTANT_DIMENSIONS):
                    return ": Input geometries do not have same dimensions.";
                case ((int) Code.E_GEOMETRY_INVALID_AXES):
                    return ": An elliptic arc construction operation was given invalid axes.";
                case ((int) Code.E_GEOMETRY_NONMULTIPATCH):
                    return ": Something other than a multipatch was encountered.";
                case ((int) Code.E_GEOMETRY_NONTRIANGLESTRIP):
                    return ": The input interface does not belong to a triangle strip object.";
                case ((int) Code.E_GEOMETRY_NONTRIANGLEFAN):
                    return ": The input interface does not belong to a triangle fan object.";
                case ((int) Code.E_GEOMETRY_NONVECTOR3D):
                    return ": The input interface does not belong to a 3-dimensional vector.";
                case ((int)Code.E_GEOMETRY_WRONG_RELATION_AND_TYPE):
                    return ": The specified combination of relation and geometry types is not valid.";
                case ((int)Code.E_GEOMETRY_BUFFER_INVALID_SIDE_OPTION):
                    // The option names in this text are literal strings and are not checked
                    // against any enum by this switch, so they only change if edited here.
                    return ": The side option used by the BufferConstruction service must be one of: esriBufferLeft, esriBufferRight, esriBufferFull.";
                case ((int)Code.E_GEOMETRY_BUFFER_INVALID_END_OPTION):
                    return ": The end option used by the BufferConstruction service must be one of: esriBufferFlat, esriBufferRound.";
                case ((int)Code.E_GEOMETRY_BUFFER_INVALID_BUFFER_DISTANCE):
                    return ": The buffer distance must be a valid floating point number.";
                case ((int)Code.E_GEOMETRY_AUTHORITY_TOO_LONG):
                    return ": The authority parameter is too long.";
                case ((int)Code.E_GEOMETRY_WKT_TOO_LONG):
                    return ": The wkt parameter is too long.";
                case ((int)Code.E_GEOMETRY_PARAMETER_TOO_SMALL):
                    return ": An input parameter is too small.";
                case ((int)Code.E_GEOMETRY_GEODESIC_BUFFER_COORD_OUT_OF_RANGE):
                    return ": The input was outside a +-360 longitude range or outside +-90 latitude.";
                case ((int) Code.E_GEOMETRY_BUFFER_NEGATIVE_DISTANCE):
                    return ": Cannot buffer points or polyines by a negative distance.";
                case ((int)Code.E_GEOMETRY_BUFFER_DISTANCE_ZERO):
                    return ": Cannot buffer a geometry with a distance of zero.";
                case ((int)Code.W_ERROR_INVALID_INDEX):
                    return ": Invalid index.";
                // Unlisted codes leave the message as the bare "InvalidParameterException" prefix.
                default:
                    return "";
            }
        }

        #endregion

        #endregion

        #region Enums~Internal

        /// <summary>
        /// Parameter-related codes. DetailFromHR compares them only as ints, so the W_ prefix on
        /// the last member gets no special handling.
        /// </summary>
        internal enum Code
        {
            E_GEOMETRY_INCONSISTANT_PARAMS                      = -2147220989,
            E_GEOMETRY_INVALID_RADIUS                           = -2147220988,
            E_GEOMETRY_INVALID_CHORD                            = -2147220987,
            E_GEOMETRY_UNDERCONSTRAINED                         = -2147220980,
            E_GEOMETRY_INVALID_ANGLE                            = -2147220979,
            E_GEOMETRY_BAD_SPLIT_DISTANCE                       = -2147220964,
            E_GEOMETRY_INCONSISTANT_DIMENSIONS                  = -2147220951,
            E_GEOMETRY_INVALID_AXES                             = -2147220944,
            E_GEOMETRY_NONMULTIPATCH                            = -2147220919,
            E_GEOMETRY_NONTRIANGLESTRIP                         = -2147220912,
            E_GEOMETRY_NONTRIANGLEFAN                           = -2147220911,
            E_GEOMETRY_NONVECTOR3D                              = -2147220910,
            E_GEOMETRY_WRONG_RELATION_AND_TYPE                  = -2147220891,
            E_GEOMETRY_BUFFER_INVALID_SIDE_OPTION               = -2147220887,
            E_GEOMETRY_BUFFER_INVALID_END_OPTION                = -2147220886,
            E_GEOMETRY_BUFFER_INVALID_BUFFER_DISTANCE           = -2147220885,
            E_GEOMETRY_AUTHORITY_TOO_LONG                       = -2147220884,
            E_GEOMETRY_WKT_TOO_LONG                             = -2147220883,
            E_GEOMETRY_PARAMETER_TOO_SMALL                      = -2147220882,
            E_GEOMETRY_GEODESIC_BUFFER_COORD_OUT_OF_RANGE       = -2147220871,
            E_GEOMETRY_BUFFER_NEGATIVE_DISTANCE                 = -2147220868,
            E_GEOMETRY_BUFFER_DISTANCE_ZERO                     = -2147220866,
            W_ERROR_INVALID_INDEX                               = -2147220091,
        }

        #endregion
    }

    /// <summary>
    /// Covers operations that fail while running; message composition is the same as in the classes
    /// above.
    /// </summary>
    public class OperationException : GeometryException
    {
        /// <summary>
        /// Prefix for this class's messages; the detail from DetailFromHR follows it.
        /// </summary>
        private const string _exMessage = "OperationException";

        #region Public Methods

        /// <summary>
        /// For E_GEOMETRY_TOOMANYPOINTS this gives "OperationException: This operation produced too
        /// many points.", passed to the base constructor with the code and inner exception.
        /// </summary>
        internal OperationException(int code, Exception inExc) : base(_exMessage + DetailFromHR(code), code, inExc)
        {
        }

        /// <summary>
        /// Fixed tag that marks the exception as an operation failure for handlers switching on
        /// GeometryExceptionType.
        /// </summary>
        public override GeometryExceptionType ExceptionType
        {
            get
            {
                return GeometryExceptionType.OperationException;
            }
        }

        #endregion


        #region Private Methods

        /// <summary>
        /// Maps operation-failure codes to their sentences; each result starts with ": " to follow
        /// the prefix.
        /// </summary>
        internal static string DetailFromHR(int code)
        {
            switch (code)
            {
                case ((int) Code.E_GEOMETRY_SIMPLIFYFAILED):
                    return ": Something went wrong in Polygon/Polyline simplification.";
                case ((int) Code.E_GEOMETRY_FILLET_FAILED):
                    return ": The fillet could not be constructed according to specs.";
                case ((int) Code.E_GEOMETRY_CANT_CUT_POLYGON):
                    return ": A cut operation could not classify all parts of the polygon as being left or right of the cutting polyline.";
                case ((int) Code.E_GEOMETRY_BADRELATION):
                    return ": The Relate operator couldn't evaluate the specified relation expression.";
                case ((int) Code.E_GEOMETRY_TOOMANYPOINTS):
                    return ": This operation produced too many points.";
                case ((int) Code.E_GEOMETRY_CONSTRUCTPOINTUNION):
                    return ": Can't use ConstructUnion on a point.";
                case ((int) Code.E_GEOMETRY_AMBIGUOUSPARTTYPE):
                    return ": The operation would result in the creation of a new part, but the type of part to be created was ambiguous.";
                case ((int)Code.E_GEOMETRY_EDITED_REGIONS_OVERLAP):
                    return ": Cannot merge the two geometries. The edited regions overlap.";
                case ((int)Code.E_GEOMETRY_EDITS_OVERLAP):
                    return ": Cannot merge the two geometries. The edits overlap.";
                case ((int)Code.E_GEOMETRY_UNIT_CONVERSION):
                    return ": Cannot convert between linear and angular units.";
                // This code produces an OperationException, not the OperationCanceledException
                // that GenericCOMException creates for its abort code, so code that handles
                // cancellation has to catch both types.
                case ((int)Code.E_GEOMETRY_OPERATION_CANCELLED):
                    return ": The geometry operation was cancelled.";
                case ((int) Code.E_GEOMETRY_BUFFERCONSTRUCTION_INUSE):
                    return ": A client has attempted to re-enter a BufferConstruction object while its ConstructBuffers operation was executing.";
                case ((int) Code.E_GEOMETRY_BUFFERFAILURE):
                    return ": An error occurred during the buffer operation.";
                case ((int)Code.E_GEOMETRY_CANNOT_DO_3D_OPERATIONS_ON_CURVES):
                    return ": Cannot do 3D operations on curve segments.";
                case ((int)Code.E_GEOMETRY_CANT_EVALUATE_RELATION_MATRIX):
                    return ": Some combinations of geometries with vertical segments cannot be evaluated with a 9DEM relational expression.";
                case ((int)Code.E_GEOMETRY_BUFFER_INVOLVES_BOTH_POLES):
                    return ": A buffer cannot currently cover both poles.";
                // Unlisted codes give an empty detail and a message of just "OperationException".
                default:
                    return "";
            }
        }
       
        #endregion

        #region Enums~Internal


        /// <summary>
        /// Operation-failure codes, matched by value in DetailFromHR. Here the last member has no
        /// trailing comma, unlike the other enums, which matters only when appending a member.
        /// </summary>
        internal enum Code
        {
            E_GEOMETRY_SIMPLIFYFAILED				= -2147220948,
            E_GEOMETRY_FILLET_FAILED				= -2147220945,
            E_GEOMETRY_CANT_CUT_POLYGON				= -2147220943,
            E_GEOMETRY_BADRELATION					= -2147220942,
            E_GEOMETRY_TOOMANYPOINTS				= -2147220934,
            E_GEOMETRY_CONSTRUCTPOINTUNION			= -2147220926,
            E_GEOMETRY_AMBIGUOUSPARTTYPE			= -2147220916,
            E_GEOMETRY_EDITED_REGIONS_OVERLAP       = -2147220899,
            E_GEOMETRY_EDITS_OVERLAP                = -2147220896,
            E_GEOMETRY_UNIT_CONVERSION              = -2147220895,
            E_GEOMETRY_OPERATION_CANCELLED          = -2147220893,
            E_GEOMETRY_BUFFERCONSTRUCTION_INUSE     = -2147220890,
            E_GEOMETRY_BUFFERFAILURE                = -2147220889,
            E_GEOMETRY_CANNOT_DO_3D_OPERATIONS_ON_CURVES = -2147220878,
            E_GEOMETRY_CANT_EVALUATE_RELATION_MATRIX      = -2147220876,
            E_GEOMETRY_BUFFER_INVOLVES_BOTH_POLES = -2147220872
        }

        #endregion
    }

    /// <summary>
    /// Covers spatial reference, projection and transformation codes with the same
    /// prefix-plus-detail construction.
    /// </summary>
    public class ProjectionEngineException : GeometryException
    {
        /// <summary>
        /// Prefix for this class's messages.
        /// </summary>
        private const string _exMessage = "ProjectionEngineException";

        #region Public Methods

        /// <summary>
        /// For E_GEOMETRY_UNDEFINED_SPATIAL_REFERENCE this composes "ProjectionEngineException: The
        /// operation requires the presence of a spatial reference." and forwards it with the code
        /// and inner exception.
        /// </summary>
        internal ProjectionEngineException(int code, Exception inExc) : base(_exMessage + DetailFromHR(code), code, inExc)
        {
        }

        /// <summary>
        /// Fixed tag reporting a projection or spatial reference problem through
        /// GeometryExceptionType.
        /// </summary>
        public override GeometryExceptionType ExceptionType
        {
            get
            {
                return GeometryExceptionType.ProjectionEngineException;
            }
        }

        #endregion
		
		#region Private Methods

		/// <summary>
		/// Same lookup scheme as the other classes: a fixed sentence per listed code, and an empty
		/// string otherwise.
		/// </summary>
		internal static string DetailFromHR(int code)
        {
            switch (code)
			{
				case ((int) Code.E_GEOMETRY_TRANSFORMENVELOPE):
					return ": Envelopes cannot have arbitrary transformations applied to them.";

				case ((int) Code.E_GEOMETRY_INCONSISTANT_SPATIAL_REFERENCE):
					return ": Input geometries do not have same spatial reference.";

				case ((int) Code.E_GEOMETRY_UNDEFINED_SPATIAL_REFERENCE):
					return": The operation requires the presence of a spatial reference.";

				case ((int) Code.E_GEOMETRY_PROJECTDATUM):
					return ": The project method cannot do a datum transformation directly on segments.";

				case ((int) Code.E_GEOMETRY_TRANSFORMATION_UNDEFINED):
					return ": The transformation is undefined.";

				case ((int) Code.E_GEOMETRY_SR_Z_MISMATCH):
					return ": The geometry is z-aware, but its spatial reference has no z domain or resolution defined.";

				case ((int) Code.E_GEOMETRY_SR_M_MISMATCH):
					return ": The geometry is m-aware, but its spatial reference has no m domain or resolution defined.";

				case ((int) Code.E_GEOMETRY_TOLERANCE_TOO_LARGE_FOR_EXTENT):
					return ": The xy cluster tolerance was too large for the extent of the data.";
				
				case ((int) Code.E_C_GEOMETRY_INVALID_SR_WKT):
					return ": Cannot create spatial reference from specified input text.";

				// An unlisted code leaves the message as the bare "ProjectionEngineException"
				// prefix.
				default:
					return "";
			}
		}

		#endregion

		#region Enums~Internal

		/// <summary>
		/// Spatial reference and transformation codes. The trailing comma after the last member
		/// allows appending without editing that line.
		/// </summary>
		internal enum Code
		{
			E_GEOMETRY_TRANSFORMENVELOPE					= -2147220983,
			E_GEOMETRY_INCONSISTANT_SPATIAL_REFERENCE		= -2147220971,
			E_GEOMETRY_UNDEFINED_SPATIAL_REFERENCE			= -2147220953,
			E_GEOMETRY_PROJECTDATUM							= -2147220946,
			E_GEOMETRY_TRANSFORMATION_UNDEFINED				= -2147220904,
			E_GEOMETRY_SR_Z_MISMATCH						= -2147220903,
			E_GEOMETRY_SR_M_MISMATCH						= -2147220902,
			E_GEOMETRY_TOLERANCE_TOO_LARGE_FOR_EXTENT		= -2147220888,
			E_C_GEOMETRY_INVALID_SR_WKT						= -1610350101, 
			

        }

		#endregion

    }
    /// <summary>
    /// Covers JSON geometry conversion codes. The code for a general JSON serialization failure is
    /// in GeometryObjectException's list, not here, so a JSON failure can surface as either class.
    /// </summary>
    public class JSONException: GeometryException
    {

        /// <summary>
        /// Prefix for this class's messages.
        /// </summary>
        private const string _exMessage = "JSONException";

        #region Public Methods

        /// <summary>
        /// For E_GEOMETRY_JSON_SYNTAX this composes "JSONException: Syntax error in JSON geometry
        /// representation." and forwards it with the code and inner exception.
        /// </summary>
        internal JSONException(int code, Exception inExc) : base(_exMessage + DetailFromHR(code), code, inExc)
        {
        }

        /// <summary>
        /// Fixed tag so handlers can recognise JSON conversion errors through
        /// GeometryExceptionType.
        /// </summary>
        public override GeometryExceptionType ExceptionType
        {
            get
            {
                return GeometryExceptionType.JSONException;
            }
        }

        #endregion


        #region Private Methods

        /// <summary>
        /// Only three codes have text here; every other code gives an empty detail.
        /// </summary>
        internal static string DetailFromHR(int code)
        {
            switch (code)
            {
                case ((int) Code.E_GEOMETRY_NO_CURVES_IN_JSON):
                    return ": Cannot convert polylines or polygons with curves to JSON format.";
                case ((int) Code.E_GEOMETRY_JSON_SYNTAX):
                    return ": Syntax error in JSON geometry representation.";
                case ((int) Code.E_GEOMETRY_JSON_BAD_SHORTFORM_POINTS):
                    return ": Cannot create points from short-form point array.";
                default:
                    return "";
            }
        }

        #endregion

        #region Enums~Internal

        /// <summary>
        /// JSON conversion codes, matched by value in DetailFromHR.
        /// </summary>
        internal enum Code
        {
            E_GEOMETRY_NO_CURVES_IN_JSON         = -2147220870,
            E_GEOMETRY_JSON_SYNTAX               = -2147220869,
            E_GEOMETRY_JSON_BAD_SHORTFORM_POINTS = -2147220867
        }

        #endregion
    }
    /// <summary>
    /// Unlike the classes above, this derives directly from Exception and has no ExceptionType. An
    /// instance only holds the exception built in CreateException, which is what callers receive.
    /// </summary>
    public class GenericCOMException: Exception
    {

        /// <summary>
        /// Prefix for messages built by CreateException, whatever type the built exception has.
        /// </summary>
        private const string _exMessage = "COMException";

        /// <summary>
        /// The exception built by CreateException. It is set once in the constructor and is
        /// read-only through the Exception property.
        /// </summary>
        private Exception _exception;

        /// <summary>
        /// Only two generic codes get detail text. The hex literals exceed int.MaxValue when read
        /// as unsigned, so they need unchecked casts to fit the int-backed enum.
        /// </summary>
        internal enum Code
        {
            E_GEOMETRY_ABORT = unchecked((int)0x80004004),
            E_FAIL = unchecked((int)0x80004005),
        }

        #region Public Methods

         /// <summary>
         /// Read-only access to the stored exception. It returns whatever the constructor received,
         /// with no copy or wrapping.
         /// </summary>
         public System.Exception Exception
        {
            get
            {
                return _exception;
            }

        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Stores the given exception as it is. The constructor is internal, so code outside the
        /// assembly cannot create this wrapper.
        /// </summary>
        internal GenericCOMException(System.Exception exception)
        {
            _exception = exception;
        }

        /// <summary>
        /// Builds the exception for a generic code. The message is "COMException" plus the detail,
        /// and inExc becomes the inner exception of the returned object, which the Exception
        /// constructors accept as null.
        /// </summary>
        internal static Exception CreateException(int code, Exception inExc)
        {
           
           // For E_FAIL this gives "COMException: An unspecified error has occurred."; for an
           // unlisted code it is just "COMException".
           string ex = _exMessage + DetailFromHR(code);

            GenericCOMException comEx;
            //use .Net Operation cancelled exception

            if (code == (int)Code.E_GEOMETRY_ABORT)
                {
                    // The abort code becomes an OperationCanceledException, so catch blocks
                    // written for ordinary cancellation also catch it.
                    comEx = new GenericCOMException(new OperationCanceledException(ex, inExc));
                }
                else
                {                               
                    // Every other code, including E_FAIL and unlisted ones, becomes a plain
                    // System.Exception with the same message and inner exception.
                    comEx = new GenericCOMException(new Exception(ex, inExc));
                }
            comEx.HResult = code;
            // The caller receives the exception built in one of the two branches above, not the
            // GenericCOMException instance that holds it.
            return comEx.Exception;

         }
        #endregion

        #region Private Methods

        /// <summary>
        /// Detail lookup for the two generic codes; its results start with ": " like those of the
        /// other classes.
        /// </summary>
        internal static string DetailFromHR(int code)
        {
            switch (code)
            {
                case ((int)Code.E_GEOMETRY_ABORT):
                    return ": The operation has been canceled.";

                case ((int)Code.E_FAIL):
                    return ": An unspecified error has occurred.";

                // Any other code gives an empty detail, so CreateException's message is just the
                // prefix.
                default:
                    return "";
            }
        }
        #endregion
    }


}
