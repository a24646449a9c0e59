// Stand-in for the SQL Server bytes reader and writer of the geometry library (not served by the package
// registry). The format: SRID (int32), version (1), flags (Z, M, valid, single point, single segment),
// then either the one or two points, or the counts and arrays of points (X Y, then Zs, then Ms),
// figures (attribute, first point) and shapes (parent, first figure, type). Geography stores
// latitude before longitude. Curves (version 2) are not written and not read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NetTopologySuite.Geometries;

namespace NetTopologySuite.IO
{
    internal static class SqlServerFormat
    {
        internal const byte FlagZ = 0x01, FlagM = 0x02, FlagValid = 0x04, FlagSinglePoint = 0x08, FlagSingleSegment = 0x10;
        internal const byte FigureInteriorRing = 0, FigureStroke = 1, FigureExteriorRing = 2;
        internal const byte ShapePoint = 1, ShapeLineString = 2, ShapePolygon = 3, ShapeMultiPoint = 4, ShapeMultiLineString = 5,
            ShapeMultiPolygon = 6, ShapeGeometryCollection = 7;
    }

    /// <summary>Reads geometries from SQL Server's serialized bytes.</summary>
    public class SqlServerBytesReader
    {
        private readonly NtsGeometryServices _services;

        public SqlServerBytesReader() : this(NtsGeometryServices.Instance) { }

        public SqlServerBytesReader(NtsGeometryServices services)
        {
            _services = services ?? NtsGeometryServices.Instance;
        }

        /// <summary>Which ordinates are kept (X and Y always).</summary>
        public Ordinates HandleOrdinates { get; set; } = Ordinates.XYZM;

        /// <summary>Whether the bytes are geography (latitude first) rather than geometry.</summary>
        public bool IsGeography { get; set; }

        public Geometry Read(byte[] bytes)
        {
            using var stream = new MemoryStream(bytes ?? throw new ArgumentNullException(nameof(bytes)));
            return Read(stream);
        }

        public Geometry Read(Stream stream)
        {
            using var reader = new BinaryReader(stream);
            int srid = reader.ReadInt32();
            byte version = reader.ReadByte();
            if (version != 1 && version != 2)
                throw new FormatException($"Unsupported SQL Server serialization version {version}.");
            byte flags = reader.ReadByte();
            bool hasZ = (flags & SqlServerFormat.FlagZ) != 0, hasM = (flags & SqlServerFormat.FlagM) != 0;
            var factory = _services.CreateGeometryFactory(srid);

            int pointCount = (flags & SqlServerFormat.FlagSinglePoint) != 0 ? 1 : (flags & SqlServerFormat.FlagSingleSegment) != 0 ? 2 : reader.ReadInt32();
            var xy = new (double X, double Y)[pointCount];
            for (int i = 0; i < pointCount; i++)
            {
                double a = reader.ReadDouble(), b = reader.ReadDouble();
                xy[i] = IsGeography ? (b, a) : (a, b);
            }
            var z = hasZ ? Enumerable.Range(0, pointCount).Select(_ => reader.ReadDouble()).ToArray() : null;
            var m = hasM ? Enumerable.Range(0, pointCount).Select(_ => reader.ReadDouble()).ToArray() : null;
            bool keepZ = hasZ && HandleOrdinates.HasFlag(Ordinates.Z), keepM = hasM && HandleOrdinates.HasFlag(Ordinates.M);

            Coordinate Coord(int i)
            {
                if (keepZ && keepM) return new CoordinateZM(xy[i].X, xy[i].Y, z[i], m[i]);
                if (keepZ) return new CoordinateZ(xy[i].X, xy[i].Y, z[i]);
                if (keepM) return new CoordinateM(xy[i].X, xy[i].Y, m[i]);
                return new Coordinate(xy[i].X, xy[i].Y);
            }

            if ((flags & (SqlServerFormat.FlagSinglePoint | SqlServerFormat.FlagSingleSegment)) != 0)
            {
                return pointCount == 1 ? factory.CreatePoint(Coord(0)) : factory.CreateLineString(new[] { Coord(0), Coord(1) });
            }

            int figureCount = reader.ReadInt32();
            var figures = new (byte Attribute, int FirstPoint)[figureCount];
            for (int i = 0; i < figureCount; i++)
                figures[i] = (reader.ReadByte(), reader.ReadInt32());
            int shapeCount = reader.ReadInt32();
            var shapes = new (int Parent, int FirstFigure, byte Type)[shapeCount];
            for (int i = 0; i < shapeCount; i++)
                shapes[i] = (reader.ReadInt32(), reader.ReadInt32(), reader.ReadByte());

            Coordinate[] FigurePoints(int f)
            {
                int first = figures[f].FirstPoint, last = f + 1 < figureCount ? figures[f + 1].FirstPoint : pointCount;
                return Enumerable.Range(first, last - first).Select(Coord).ToArray();
            }

            // The figures of a shape run from its first figure to the next shape's first figure that is set.
            int[] ShapeFigures(int s)
            {
                if (shapes[s].FirstFigure < 0)
                    return Array.Empty<int>();
                int end = figureCount;
                for (int t = s + 1; t < shapeCount; t++)
                    if (shapes[t].FirstFigure >= 0) { end = shapes[t].FirstFigure; break; }
                return Enumerable.Range(shapes[s].FirstFigure, end - shapes[s].FirstFigure).ToArray();
            }

            IEnumerable<int> Children(int s) => Enumerable.Range(0, shapeCount).Where(t => shapes[t].Parent == s);

            Geometry Build(int s)
            {
                var figs = ShapeFigures(s);
                switch (shapes[s].Type)
                {
                    case SqlServerFormat.ShapePoint:
                        return figs.Length == 0 ? factory.CreatePoint() : factory.CreatePoint(FigurePoints(figs[0])[0]);
                    case SqlServerFormat.ShapeLineString:
                        return figs.Length == 0 ? factory.CreateLineString() : factory.CreateLineString(FigurePoints(figs[0]));
                    case SqlServerFormat.ShapePolygon:
                        if (figs.Length == 0)
                            return factory.CreatePolygon();
                        return factory.CreatePolygon(factory.CreateLinearRing(FigurePoints(figs[0])),
                            figs.Skip(1).Select(f => factory.CreateLinearRing(FigurePoints(f))).ToArray());
                    case SqlServerFormat.ShapeMultiPoint:
                        return factory.CreateMultiPoint(Children(s).Select(c => (Point)Build(c)).ToArray());
                    case SqlServerFormat.ShapeMultiLineString:
                        return factory.CreateMultiLineString(Children(s).Select(c => (LineString)Build(c)).ToArray());
                    case SqlServerFormat.ShapeMultiPolygon:
                        return factory.CreateMultiPolygon(Children(s).Select(c => (Polygon)Build(c)).ToArray());
                    case SqlServerFormat.ShapeGeometryCollection:
                        return factory.CreateGeometryCollection(Children(s).Select(Build).ToArray());
                    default:
                        throw new FormatException($"Unsupported SQL Server shape type {shapes[s].Type}.");
                }
            }

            if (shapeCount == 0)
                throw new FormatException("The SQL Server bytes hold no shape.");
            return Build(0);
        }
    }

    /// <summary>Writes geometries as SQL Server's serialized bytes (version 1).</summary>
    public class SqlServerBytesWriter
    {
        /// <summary>Which ordinates are written when the geometry has them (X and Y always).</summary>
        public Ordinates HandleOrdinates { get; set; } = Ordinates.XYZM;

        /// <summary>Whether to write geography (latitude first) rather than geometry.</summary>
        public bool IsGeography { get; set; }

        public byte[] Write(Geometry geometry)
        {
            if (geometry == null)
                throw new ArgumentNullException(nameof(geometry));
            var points = new List<Coordinate>();
            var figures = new List<(byte Attribute, int FirstPoint)>();
            var shapes = new List<(int Parent, int FirstFigure, byte Type)>();
            Add(geometry, -1, points, figures, shapes);

            var coords = geometry.Coordinates;
            bool hasZ = HandleOrdinates.HasFlag(Ordinates.Z) && coords.Any(c => !double.IsNaN(c.Z));
            bool hasM = HandleOrdinates.HasFlag(Ordinates.M) && coords.Any(c => !double.IsNaN(c.M));
            byte flags = (byte)((hasZ ? SqlServerFormat.FlagZ : 0) | (hasM ? SqlServerFormat.FlagM : 0) | (geometry.IsValid ? SqlServerFormat.FlagValid : 0));
            bool singlePoint = geometry is Point && !geometry.IsEmpty;
            bool singleSegment = geometry is LineString && !(geometry is LinearRing) && points.Count == 2;
            if (singlePoint) flags |= SqlServerFormat.FlagSinglePoint;
            if (singleSegment) flags |= SqlServerFormat.FlagSingleSegment;

            using var stream = new MemoryStream();
            using var writer = new BinaryWriter(stream);
            writer.Write(geometry.SRID);
            writer.Write((byte)1);
            writer.Write(flags);
            if (!singlePoint && !singleSegment)
                writer.Write(points.Count);
            foreach (var p in points)
            {
                writer.Write(IsGeography ? p.Y : p.X);
                writer.Write(IsGeography ? p.X : p.Y);
            }
            if (hasZ) foreach (var p in points) writer.Write(p.Z);
            if (hasM) foreach (var p in points) writer.Write(p.M);
            if (!singlePoint && !singleSegment)
            {
                writer.Write(figures.Count);
                foreach (var f in figures) { writer.Write(f.Attribute); writer.Write(f.FirstPoint); }
                writer.Write(shapes.Count);
                foreach (var s in shapes) { writer.Write(s.Parent); writer.Write(s.FirstFigure); writer.Write(s.Type); }
            }
            writer.Flush();
            return stream.ToArray();
        }

        private static void Add(Geometry g, int parent, List<Coordinate> points, List<(byte, int)> figures, List<(int, int, byte)> shapes)
        {
            int self = shapes.Count;
            void Figure(byte attribute, Coordinate[] cs)
            {
                figures.Add((attribute, points.Count));
                points.AddRange(cs);
            }

            switch (g)
            {
                case Point p:
                    shapes.Add((parent, p.IsEmpty ? -1 : figures.Count, SqlServerFormat.ShapePoint));
                    if (!p.IsEmpty) Figure(SqlServerFormat.FigureStroke, new[] { p.Coordinate });
                    break;
                case LineString l:
                    shapes.Add((parent, l.IsEmpty ? -1 : figures.Count, SqlServerFormat.ShapeLineString));
                    if (!l.IsEmpty) Figure(SqlServerFormat.FigureStroke, l.Coordinates);
                    break;
                case Polygon poly:
                    shapes.Add((parent, poly.IsEmpty ? -1 : figures.Count, SqlServerFormat.ShapePolygon));
                    if (!poly.IsEmpty)
                    {
                        Figure(SqlServerFormat.FigureExteriorRing, poly.ExteriorRing.Coordinates);
                        foreach (var hole in poly.InteriorRings)
                            Figure(SqlServerFormat.FigureInteriorRing, hole.Coordinates);
                    }
                    break;
                case GeometryCollection c:
                    byte type = c is MultiPoint ? SqlServerFormat.ShapeMultiPoint : c is MultiLineString ? SqlServerFormat.ShapeMultiLineString
                        : c is MultiPolygon ? SqlServerFormat.ShapeMultiPolygon : SqlServerFormat.ShapeGeometryCollection;
                    shapes.Add((parent, c.IsEmpty ? -1 : figures.Count, type));
                    for (int i = 0; i < c.NumGeometries; i++)
                        Add(c.GetGeometryN(i), self, points, figures, shapes);
                    break;
                default:
                    throw new ArgumentException($"Geometries of type {g.GeometryType} are not supported.", nameof(g));
            }
        }
    }
}
