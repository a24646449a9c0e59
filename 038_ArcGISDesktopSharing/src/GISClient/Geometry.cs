using System;
using System.Xml.Serialization;

// The geometry and transformation base types of the GISClient schema that the schema's classes in this
// folder derive from or hold (PointN, the spatial references' extents, the geodata transformations).
// No code reads their own members.
namespace GISClient
{
	[Serializable]
	[XmlType(Namespace = "http://www.esri.com/schemas/ArcGIS/3.7.0")]
	[XmlInclude(typeof(Point))]
	[XmlInclude(typeof(Envelope))]
	public abstract class Geometry
	{
	}

	[Serializable]
	[XmlType(Namespace = "http://www.esri.com/schemas/ArcGIS/3.7.0")]
	[XmlInclude(typeof(PointN))]
	public abstract class Point : Geometry
	{
	}

	[Serializable]
	[XmlType(Namespace = "http://www.esri.com/schemas/ArcGIS/3.7.0")]
	public class Envelope : Geometry
	{
	}

	[Serializable]
	[XmlType(Namespace = "http://www.esri.com/schemas/ArcGIS/3.7.0")]
	public class FrameXform : GeodataXform
	{
	}

	[Serializable]
	[XmlType(Namespace = "http://www.esri.com/schemas/ArcGIS/3.7.0")]
	public class ProjectiveXform : GeodataXform
	{
	}

	[Serializable]
	[XmlType(Namespace = "http://www.esri.com/schemas/ArcGIS/3.7.0")]
	public class PolynomialXform : GeodataXform
	{
	}

	[Serializable]
	[XmlType(Namespace = "http://www.esri.com/schemas/ArcGIS/3.7.0")]
	public class RPCXform : GeodataXform
	{
	}

	[Serializable]
	[XmlType(Namespace = "http://www.esri.com/schemas/ArcGIS/3.7.0")]
	public class IdentityXform : GeodataXform
	{
	}
}
