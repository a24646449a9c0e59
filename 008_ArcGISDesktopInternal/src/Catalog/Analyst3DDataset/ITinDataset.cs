using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Catalog.Analyst3DDataset
{
	#region Enums

	/// <summary>
	/// Values run from 0 to 2 in element order, and code that casts integers to this type relies on
	/// those numbers.
	/// </summary>
	public enum esriTinElementType  // csDescription: Elements of tin
	{
		esriTinNode = 0,
		esriTinEdge = 1,
		esriTinTriangle = 2,
	};

	/// <summary>
	/// Hard, soft and ZLess variants are separate members with fixed numbers from 0 to 18, so
	/// insert nothing in the middle.
	/// </summary>
	public enum esriTinSurfaceType  // csDescription: Types of Surface
	{
		esriTinContour = 0,
		esriTinHardLine = 1,
		esriTinHardClip = 2,
		esriTinHardErase = 3,
		esriTinHardReplace = 4,
		esriTinHardValueFill = 5,
		esriTinZLessHardLine = 6,
		esriTinZLessHardClip = 7,
		esriTinZLessHardErase = 8,
		esriTinSoftLine = 9,
		esriTinSoftClip = 10,
		esriTinSoftErase = 11,
		esriTinSoftReplace = 12,
		esriTinSoftValueFill = 13,
		esriTinZLessSoftLine = 14,
		esriTinZLessContour = 15,
		esriTinZLessSoftClip = 16,
		esriTinZLessSoftErase = 17,
		esriTinMassPoint = 18
	};

	/// <summary>
	/// The values are fixed integers, so keep them stable when they are stored or passed across the
	/// interop boundary.
	/// </summary>
	public enum TinLineType : int // csDescription: Types of lines for a 3DAnalyst surface.
	{
		Hard = 0, // csDescription: A hard line can be used to graphically enforce a TIN edge.
		Soft = 1, // csDescription: A soft line is a polyline used to define an elevation attribute.
	}

	/// <summary>
	/// The explicit values are part of the contract with whatever consumes them, so new options
	/// need new numbers rather than renumbering.
	/// </summary>
	public enum TinLineHeightSource : int // csDescription: Options for getting heights of 3DAnalyst surface breaklines.
	{
		AsSpecified = 0, // csDescription: Uses a breakline's associated height property.
		FromSurface = 1, // csDescription: Interpolates vertex heights of a breakline from a surface (i.e. assigns z-value of a vertex at a location on a surface to the breakline).
		MaxZFromSurface = 2, // csDescription: Uses the maximum height of a breakline's vertices from a surface.
		MinZFromSurface = 3, // csDescription: Uses the minimum height of a breakline's vertices from a surface.
	}

	public enum TinPointHeightSource : int // csDescription: Options for getting heights of 3DAnalyst surface points.
	{
		AsSpecified = 0, // csDescription: Uses a mass points's associated height property.
		FromSurface = 1, // csDescription: Interpolates the height of a mass point from a surface (i.e. assigns z-value of a location on a surface to the mass point).
	}

	public enum TinDataAreaSelectionMethod : int // csDescription: Method for selecting 3d analyst surface data areas.
	{
		PointWithin = 0, // csDescription: Data areas containing the given point will be selected.
		WithinPolygon = 1, // csDescription: Select data areas that are inside the given polygon only.
		CompletelyWithinPolygon = 2, // csDescription: Select data areas that completely fit inside the given polygon.
	}

	public enum TinDataAreaMask : int // csDescription: Data area mask state.
	{
		SetOutside = 0, // csDescription: Set outside data areas as a mask so they will not be used during data loading.
		SetInside = 1, // csDescription: Set inside data areas as a mask so they will not be used during data loading.
		ToggleCurrentState = 2, // csDescription: Toggle the current state of outside/inside masking of the selected data areas.
	}
	#endregion

	#region terrain enums

	public enum esriTerrainPyramidType //csDescription: Terrain pyramid type.
	{
		esriTerrainPyramidZTolerance = 0, // csDescription: Use Z Tolerance for the pyramid type.
		esriTerrainPyramidWindowSize = 1, // csDescription: Use window size for the pyramid type.
	};

	public enum esriTerrainWindowSizeMethod
	{
		esriTerrainWindowSizeZmin = 0, // csDescription: z-min method.
		esriTerrainWindowSizeZmax = 1, // csDescription: z-max method.
		esriTerrainWindowSizeZminZmax = 2, // csDescription: z-max and z-min method.
		esriTerrainWindowSizeZaverage = 3, // csDescription: average method.
	};

	public enum esriTerrainZThresholdStrategy // csDescription: When Z tolerance method is selected, this is the distribution of pyramid tiles based on Z threshold at each pyramid level.
	{
		esriTerrainZThresholdMildThinning = 0, // csDescription: Mild thinning.
		esriTerrainZThresholdModerateThinning = 1, // csDescription: Moderate thinning.
		esriTerrainZThresholdStrongThinning = 2, // csDescription : Strong thinning.
	};
	#endregion

	#region LAS enums

	/// <summary>
	/// Values 1 to 15 name a single return number, while 256 and above set bit 0x100 and name a
	/// category instead, so the type is unsigned to hold ReturnAll as 0xFFFFFFFF.
	/// </summary>
	public enum TerrainLasReturnType : uint
	{
		// These bits specify number of "return N of many" for multiple return LAS data
		// The highest bit (0x00000100ul) must be clear for these to be relevant
		Return1 = 1u, //0x01 
		Return2 = 2u, //0x02 
		Return3 = 3u,
		Return4 = 4u,
		Return5 = 5u,
		Return6 = 6u,
		Return7 = 7u,
		Return8 = 8u,
		Return9 = 9u,
		Return10 = 10u, //0x0000000A
		Return11 = 11u, //0x0000000B
		Return12 = 12u, //0x0000000C
		Return13 = 13u, //0x0000000D
		Return14 = 14u, //0x0000000E
		Return15 = 15u, //0x0000000F

		// Following are mutually exclusive, they must take precedence over "return N of many"
		ReturnLast = 256u, //0x00000100
		ReturnSingle = 257u, //0x00000101
		ReturnFirstOfMany = 258u, //0x00000102
		ReturnLastOfMany = 259u, //0x00000103

		// This will add a special case to include all returns and specifically all returns that can be tagged as surfacetype lidar
		ReturnAll = 4294967295u //0xFFFFFFFF
	};



	/// <summary>
	/// Each member is a distinct power of two, so several attributes can be combined in one value
	/// with bitwise OR; None is zero and combines with nothing.
	/// </summary>
	public enum LasAttributeType //csDescription: Las attribute type.
	{
		None = 0,
		Intensity = 0x1,
		ReturnNumber = 0x2,
		NumberOfReturns = 0x4,
		ScanDirectionFlag = 0x8,
		EdgeOfFlightLine = 0x10,
		ClassCode = 0x20,
		ScanAngleRank = 0x40,
		UserData = 0x80,
		PointSourceID = 0x100,
		GpsTime = 0x200,
		ColorRed = 0x400,
		ColorGreen = 0x800,
		ColorBlue = 0x1000,
		ColorRGB = 0x2000,
		Z = 0x4000,
		ScannerChannel = 0x8000,
		ScanAngleDegree = 0x10000,
		ColorNIR = 0x20000,
	};

	/// <summary>
	/// None is 0x01 rather than zero, so a flag value of zero matches no member, and a test for
	/// None must look at bit 0x01.
	/// </summary>
	public enum LasClassFlag  //csDescription: Las class flag.
	{
		None = 0x01,
		Synthetic = 0x02,
		Key = 0x04,
		Withheld = 0x08,
		Overlap = 0x010,
	};

	#endregion LAS enums

	#region statistics/metadata tag

	/// <summary>
	/// Members are column positions in a row of file statistics, so reordering them shifts which
	/// value each column reads.
	/// </summary>
	public enum LasFileStatsIndex
	{
		FileIndex = 0,
		Name = 1,
		FullPath = 2,
		Version = 3,
		PointCount = 4,
		PointSpacing = 5,
		ZMin = 6,
		ZMax = 7
	};

	public enum LasConstraintStatsIndex
	{
		Name = 0,
		FullPath = 1,
		GeometryType = 2,
		ID = 3,
		HeightSource = 4,
		SurfaceType = 5,
	}

	public enum LasAttributeStatsIndex
	{
		Name = 0,
		Min = 1,
		Max = 2
	};

	public enum LasClassCodeStatsIndex
	{
		Classification = 0,
		PointCount = 1,
		Percentage = 2,
		ZMin = 3,
		ZMax = 4,
		MinIntensity = 5,
		MaxIntensity = 6,
		SyntheticPointCount = 7
	};

	public enum LasClassFlagStatsIndex
	{
		Name = 0,
		PointCount = 1,
		Percentage = 2
	};

	public enum LasReturnStatsIndex
	{
		Return = 0,
		PointCount = 1,
		Percentage = 2,
		ZMin = 3,
		ZMax = 4
	};

	#endregion

	#region Interop支持

	/// <summary>
	/// The Guid and the IUnknown layout must match the native interface, and COM calls go through
	/// the vtable in declaration order, so methods must not be reordered, added or removed in the
	/// middle.
	/// </summary>
	[
		EditorBrowsable(EditorBrowsableState.Never),
		global::System.Runtime.InteropServices.ComImport(),
		global::System.Runtime.InteropServices.Guid("12B1AE37-89BB-4276-9755-D4820BAFB684"),
		global::System.Runtime.InteropServices.InterfaceType(ComInterfaceType.InterfaceIsIUnknown)
	]
	public interface ITinDatasetInterop
	{
		/// <summary>
		/// The location comes back as a COM BSTR, which the marshaller turns into a managed string.
		/// </summary>
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetLocation();
		void SetLocation(string location);
		double GetMaxX();
		void SetMaxX(double maxX);
		double GetMinX();
		void SetMinX(double minX);
		double GetMaxY();
		/// <summary>
		/// The parameter name does not change the call; this method sets the Y maximum.
		/// </summary>
		void SetMaxY(double maxZ);
		double GetMinY();
		void SetMinY(double minY);
		double GetMaxZ();
		/// <summary>
		/// The parameter name does not change the call; this method sets the Z maximum.
		/// </summary>
		void SetMaxZ(double maxY);
		double GetMinZ();
		void SetMinZ(double minZ);
	}
	#endregion

}
