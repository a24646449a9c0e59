/*
 * Checks that CIM objects keep their values through their XML and JSON forms, including the
 * readers that pick the class named in the document, and that a failed read throws or returns null
 * as the caller asks. It also checks that the Ex geometry builders compute and read back points,
 * distances, arcs, envelopes and Z values. Each test builds its own values and shares no state
 * with the others, so the tests can run in any order.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM.NAXSerialize;
using Xunit;

namespace Tests.ArcGISCore
{
  // The CIM objects keep their XML and JSON forms in managed code, and the Ex geometry builders
  // build and read back their coordinates without the native engine.
  public class CIMAndGeometryTests
  {
    [Fact]
    public void AGridLineKeepsItsElementKindThroughItsXmlAndJsonForms()
    {
      var line = new CIMGridLine { Name = "Labels", ElementType = GridElementType.TabLabels };

      // DeserializeCIMObject returns a base-typed object, so the cast is needed. The JSON path
      // goes through the typed FromJson instead, which covers both readers for the same enum
      // value.
      var fromXml = (CIMGridLine)ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeCIMObject(line.ToXml());
      var fromJson = CIMGridLine.FromJson(line.ToJson());

      Assert.Equal(GridElementType.TabLabels, fromXml.ElementType);
      Assert.Equal(GridElementType.TabLabels, fromJson.ElementType);
    }

    [Fact]
    public void MapTimelinesReadBackFromItsXmlForm()
    {
      var map = new CIMMap { Name = "Events", Timelines = new[] { "CIMPATH=timeline/events.json" } };

      var fromXml = (CIMMap)ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeCIMObject(map.ToXml());

      // Assert.Equal compares the arrays element by element, so both the order and the count of
      // the timeline paths must survive.
      Assert.Equal(new[] { "CIMPATH=timeline/events.json" }, fromXml.Timelines);
    }

    [Fact]
    public void CIMColorReadsBackFromItsXmlAndJsonForms()
    {
      var color = new CIMRGBColor { R = 10, G = 20, B = 30, Alpha = 50 };

      var fromXml = (CIMRGBColor)ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeCIMObject(color.ToXml());
      var fromJson = CIMRGBColor.FromJson(color.ToJson());

      // Loops over both copies so that the XML and JSON forms face the same four checks.
      foreach (var copy in new[] { fromXml, fromJson })
      {
        Assert.Equal(10, copy.R);
        Assert.Equal(20, copy.G);
        Assert.Equal(30, copy.B);
        Assert.Equal(50, copy.Alpha);
      }
    }

    [Fact]
    public void CIMArrayAndBaseClassDocumentsReadBackAsTheClassesTheyName()
    {
      // The array is typed by the base class CIMColor but holds derived objects. The reader must
      // restore each element's own class, or the Cast below would throw.
      var colors = new CIMColor[] { new CIMRGBColor { R = 1, G = 2, B = 3 }, new CIMRGBColor { R = 4, G = 5, B = 6 } };

      string arrayXml = ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(colors);
      var array = ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeCIMArray<CIMColor>(arrayXml);
      var single = ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXMLEx<CIMColor>(colors[1].ToXml());

      // R is compared as float, so the expected values are written 1f and 4f. The order 1 then 4
      // shows the array order was kept.
      Assert.Equal(new[] { 1f, 4f }, array.Cast<CIMRGBColor>().Select(c => c.R));
      Assert.Equal(6, Assert.IsType<CIMRGBColor>(single).B);
      // The root element carries the derived class name, not the base type the array was declared
      // with.
      Assert.Equal("CIMRGBColor", ArcGIS.Core.Internal.CIM.XmlUtil.GetRootElementName(colors[0].ToXml()));
    }

    [Fact]
    public void UnreadableDocumentGivesNullOnlyWhenTheCallerAsksNotToThrow()
    {
      // The root element is never closed, so no reader can finish this document.
      const string broken = "<CIMRGBColor><R>1</R>";

      // With bThrow set to false, both the Ex reader and the typed reader give null instead of an
      // exception.
      Assert.Null(ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXMLEx<CIMColor>(broken, bThrow: false));
      Assert.Null(ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXML<ArcGIS.Core.Internal.CIM.EnvelopeN>(broken, bThrow: false));
      // ThrowsAny accepts any exception type, so this only pins down that the default call throws.
      Assert.ThrowsAny<System.Exception>(() => ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXMLEx<CIMColor>(broken));
    }

    [Fact]
    public void CIMEnvelopeFormReadsBackItsBoundsAndLeavesUnsetRangesOut()
    {
      // X, Y and M ranges are set while Z is left unset. This shows whether the writer drops unset
      // ranges.
      var envelope = new ArcGIS.Core.Internal.CIM.EnvelopeN { XMin = 1.5, YMin = -2, XMax = 10, YMax = 20, MMin = 0, MMax = 7, SpatialReference = new ArcGIS.Core.Internal.CIM.UnknownCoordinateSystem() };

      string xml = ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(envelope);
      var copy = ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXML<ArcGIS.Core.Internal.CIM.EnvelopeN>(xml);

      // The ZMin element must be left out of the written form, not written with some placeholder
      // value.
      Assert.DoesNotContain("ZMin", xml);
      Assert.Equal(new[] { 1.5, -2, 10, 20, 0, 7 }, new[] { copy.XMin, copy.YMin, copy.XMax, copy.YMax, copy.MMin, copy.MMax });
      // An omitted Z range reads back as NaN.
      Assert.True(double.IsNaN(copy.ZMin));
      Assert.IsType<ArcGIS.Core.Internal.CIM.UnknownCoordinateSystem>(copy.SpatialReference);
    }

    [Fact]
    public void CIMSpatialReferenceDocumentReadsBackAsTheClassItNamesWithItsIDs()
    {
      // The document names its class only through xsi:type. The two constants add the namespace
      // declarations inside the start tag that the prefixes need.
      string xml = "<SpatialReference xsi:type='typens:ProjectedCoordinateSystem'" + ArcGIS.Core.CIM.XmlConstants.FullXsi
                   + ArcGIS.Core.CIM.XmlConstants.FullTypeNs + "><WKID>102100</WKID><LatestWKID>3857</LatestWKID></SpatialReference>";

      // Read through the base type SpatialReference; the assertions below show the reader builds
      // the class named in xsi:type.
      var spatialReference = ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXMLEx<ArcGIS.Core.Internal.CIM.SpatialReference>(xml);

      Assert.IsType<ArcGIS.Core.Internal.CIM.ProjectedCoordinateSystem>(spatialReference);
      Assert.True(spatialReference.WKIDSpecified);
      Assert.Equal(102100, spatialReference.WKID);
      Assert.Equal(3857, spatialReference.LatestWKID);
      // No vertical ID element is in the document, so its Specified flag stays false, while
      // WKIDSpecified is true because WKID is present.
      Assert.False(spatialReference.VCSWKIDSpecified);
    }

    [Fact]
    public void FieldTypeGivenByItsShortNameIsWrittenByItsSchemaName()
    {
      foreach (var type in new[] { esriFieldType.String, esriFieldType.OID, esriFieldType.Double, esriFieldType.GlobalID })
      {
        var property = new CIMStatisticalDataCollectionInputProperty { PropertyType = type };
        // Strips any prefix before adding one, so the expected name is the same whether ToString
        // yields a short or a full member name. For example, String gives "esriFieldTypeString".
        string schemaName = "esriFieldType" + type.ToString().Replace("esriFieldType", "");

        // The schema name must appear as element text in XML and as a quoted string in JSON, and
        // the short-named enum value must read back.
        Assert.Contains(">" + schemaName + "<", property.ToXml());
        Assert.Contains("\"" + schemaName + "\"", property.ToJson());
        Assert.Equal(type, ((CIMStatisticalDataCollectionInputProperty)ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeCIMObject(property.ToXml())).PropertyType);
      }
    }

    [Fact]
    public void RelationshipQueryTableDocumentReadsBackItsJoinType()
    {
      var join = new CIMRelQueryTableDataConnection { Name = "Parcels_Owners", PrimaryKey = "PARCEL_ID", ForeignKey = "PARCEL_ID", JoinType = esriJoinType.LeftOuterJoin };

      string xml = join.ToXml();
      var copy = (CIMRelQueryTableDataConnection)ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeCIMObject(xml);

      // XML writes the join type by its enum member name.
      Assert.Contains("<JoinType>LeftOuterJoin</JoinType>", xml);
      Assert.Equal(esriJoinType.LeftOuterJoin, copy.JoinType);
      Assert.Equal("PARCEL_ID", copy.ForeignKey);
    }

    [Fact]
    public void DefaultFieldDescriptionShowsTheNameAndFormatsOnlyNumericFields()
    {
      var area = new ArcGIS.Core.Internal.CIM.Field { Name = "AREA", AliasName = "Area", Type = esriFieldType.esriFieldTypeDouble };
      var name = new ArcGIS.Core.Internal.CIM.Field { Name = "NAME", Type = esriFieldType.String };

      // Builds a default description from a double field whose alias differs from its name.
      var description = CIMFieldDescription.GetDefaultDescription(area);

      // The alias is taken from the field name "AREA", not from AliasName "Area".
      Assert.Equal("AREA", description.Alias);
      Assert.Equal("AREA", description.FieldName);
      // A numeric field gets a CIMNumericFormat with rounding value 6.
      Assert.Equal(6, Assert.IsType<CIMNumericFormat>(description.NumberFormat).RoundingValue);
      // A string field gets no number format, and a null field gives a null description.
      Assert.Null(CIMFieldDescription.GetDefaultDescription(name).NumberFormat);
      Assert.Null(CIMFieldDescription.GetDefaultDescription(null));
    }

    [Fact]
    public void NumericFormatKeepsATurnedOffSeparatorThroughItsJsonForm()
    {
      var format = new CIMNumericFormat { UseSeparator = false };

      // Checks that a false value survives the JSON form rather than reading back as some other
      // value.
      Assert.False(CIMNumericFormat.FromJson(format.ToJson()).UseSeparator);
    }

    [Fact]
    public void LayerDistancesOfZeroReadBackFromTheirJsonForm()
    {
      var properties = new CIM3DLayerProperties { MinDistance = 0, MaxDistance = 0 };

      var fromJson = CIM3DLayerProperties.FromJson(properties.ToJson());

      // Zero distances must read back as 0 from JSON.
      Assert.Equal(0, fromJson.MinDistance);
      Assert.Equal(0, fromJson.MaxDistance);
    }

    [Fact]
    public void PathFilterKeepsItsIDThroughItsJsonForm()
    {
      var filter = new ArcGIS.Core.Internal.CIM.CIMFilteredFindPathsPathFilter { ID = "person-7", ItemTypeName = "Person" };

      Assert.Equal("person-7", ArcGIS.Core.Internal.CIM.CIMFilteredFindPathsPathFilter.FromJson(filter.ToJson()).ID);
    }

    [Fact]
    public void CIMObjectWrittenAsAnyTypeValueReadsBackAsItsClass()
    {
      var xml = new System.Text.StringBuilder();
      // The writer is disposed at the end of this using block, which flushes its output into the
      // StringBuilder before the reader starts.
      using (var writer = System.Xml.XmlWriter.Create(xml))
        writer.WriteAnyTypeElement("Value", new CIMRGBColor { R = 7, G = 8, B = 9 });

      using var reader = System.Xml.XmlReader.Create(new System.IO.StringReader(xml.ToString()));

      // ReadAnyTypeElement must rebuild the written CIMRGBColor and not a generic value.
      Assert.Equal(7, Assert.IsType<CIMRGBColor>(reader.ReadAnyTypeElement()).R);
    }

    [Fact]
    public void DateBeforeTheOleEpochWithATimeOfDayKeepsItsEpochMilliseconds()
    {
      // 6:00 on 1899-12-29 is one day and a time of day before the OLE epoch of 1899-12-30.
      var date = new DateTime(1899, 12, 29, 6, 0, 0);
      const VariantOverrideTypes epochOffset = VariantOverrideTypes.DateTimeAsEpochOffsetMilliseconds;

      Assert.True(VariantSerializer.ConvertValue(date, out object milliseconds, VarEnum.VT_DATE, VariantUsageType.Serialize, VariantFormatType.Json, epochOffset));
      // The expected milliseconds treat the date as UTC, through a zero offset.
      Assert.Equal(new DateTimeOffset(date, TimeSpan.Zero).ToUnixTimeMilliseconds(), milliseconds);
      // Converts the milliseconds back with Property usage; the date must come back equal, time of
      // day included.
      Assert.True(VariantSerializer.ConvertValue(milliseconds, out object back, VarEnum.VT_DATE, VariantUsageType.Property, VariantFormatType.Json, epochOffset));
      Assert.Equal(date, back);
    }

    [Fact]
    public void PolylineBuiltFromCoordinatesReadsBackItsPoints()
    {
      var polyline = PolylineBuilderEx.CreatePolyline(new[] { new Coordinate2D(0, 0), new Coordinate2D(3, 4), new Coordinate2D(6, 0) });

      // Three coordinates make three points, with X 0, 3, 6 and Y 0, 4, 0 in input order.
      Assert.Equal(3, polyline.PointCount);
      Assert.Equal(new[] { 0.0, 3.0, 6.0 }, polyline.Points.Select(p => p.X));
      Assert.Equal(new[] { 0.0, 4.0, 0.0 }, polyline.Points.Select(p => p.Y));
    }

    [Fact]
    public void PointDistanceToASegmentIsTakenToItsNearestPoint()
    {
      var segment = LineBuilderEx.CreateLineSegment(new Coordinate2D(0, 0), new Coordinate2D(10, 0));

      // (-3, 4) projects before the segment's start, so the nearest point is (0, 0). The distance
      // is sqrt(9 + 16) = 5, not the perpendicular distance 4.
      Assert.Equal(5, new Coordinate2D(-3, 4).Distance(segment), 9);
      // The projection lands at x = 5 on a segment of length 10, giving 0.5; the tiny negative Y
      // still projects onto the segment.
      Assert.Equal(0.5, new Coordinate2D(5, -1e-13).DistanceAlongSegment(segment), 9);
    }

    [Fact]
    public void EllipticArcSetByItsAxesQueriesBackTheSameAxes()
    {
      var builder = new EllipticArcBuilderEx(new Coordinate2D(0, 0), 0, System.Math.PI / 2, 0, 10, 0.5);

      // SetCoords replaces the constructor's values. The query then returns semi-major 10 and
      // semi-minor 5, the last two values passed here, to nine decimals.
      builder.SetCoords(new Coordinate2D(0, 0), 0, System.Math.PI / 2, 0, 10, 5);
      builder.QueryCoords(out _, out _, out _, out _, out double semiMajor, out double semiMinor);

      Assert.Equal(10, semiMajor, 9);
      Assert.Equal(5, semiMinor, 9);
    }

    [Fact]
    public void EnvelopeIntersectedWithAFlatEnvelopeKeepsItsZRange()
    {
      var builder = new EnvelopeBuilderEx(new Coordinate3D(0, 0, 1), new Coordinate3D(10, 10, 5));

      // The flat envelope spans 5 to 15 on both axes, so the overlap with 0 to 10 is 5 to 10.
      builder.Intersection(EnvelopeBuilderEx.CreateEnvelope(5, 5, 15, 15));

      Assert.Equal(new[] { 5.0, 5.0, 10.0, 10.0 }, new[] { builder.XMin, builder.YMin, builder.XMax, builder.YMax });
      // The flat envelope has no Z, so the Z range 1 to 5 is kept.
      Assert.Equal(1, builder.ZMin);
      Assert.Equal(5, builder.ZMax);
    }

    [Fact]
    public void JpegWithARestartIntervalBeforeItsFrameHeaderReadsItsSize()
    {
      var jpeg = new byte[]
      {
        0xFF, 0xD8, 0xFF, 0xE0, 0x00, 0x10, 0x4A, 0x46, 0x49, 0x46, 0x00, 0x01, 0x01, 0x00, 0x00, 0x01, 0x00, 0x01, 0x00, 0x00,
        0xFF, 0xDD, 0x00, 0x04, 0x00, 0x10,
        0xFF, 0xC0, 0x00, 0x11, 0x08, 0x00, 0x20, 0x00, 0x40, 0x03, 0x01, 0x22, 0x00, 0x02, 0x11, 0x01, 0x03, 0x11, 0x01,
        0xFF, 0xD9,
      };

      // Only the reported sizes are checked; no pixel data is compared.
      var texture = new JPEGTexture(jpeg);

      Assert.Equal(32, texture.RowCount);
      Assert.Equal(64, texture.ColumnCount);
      Assert.Equal(3, texture.BytesPerPixel);
    }

    [Fact]
    public void EditingACopiedPolylineBuilderLeavesTheOriginalAsItWas()
    {
      var original = new PolylineBuilderEx(new[] { new Coordinate2D(0, 0), new Coordinate2D(1, 0), new Coordinate2D(2, 0) });
      var copy = new PolylineBuilderEx(original);

      // Replaces segment 0 of part 0 in the copy only, so its start moves to (0, 5).
      copy.ReplaceSegment(0, 0, LineBuilderEx.CreateLineSegment(new Coordinate2D(0, 5), new Coordinate2D(1, 0)));

      // The original still starts at (0, 0), which shows the copy has its own segments.
      Assert.Equal(new Coordinate2D(0, 0), original.Parts[0][0].StartCoordinate);
      Assert.Equal(new Coordinate2D(0, 5), copy.Parts[0][0].StartCoordinate);
    }

    [Fact]
    public void ReversingAPolylineTracesItsArcBackwards()
    {
      // A counterclockwise quarter of the unit circle around (0, 0), from (1, 0) to (0, 1), with
      // length π/2.
      var arc = new EllipticArcBuilderEx(MapPointBuilderEx.CreateMapPoint(1, 0), MapPointBuilderEx.CreateMapPoint(0, 1), new Coordinate2D(0, 0), ArcOrientation.ArcCounterClockwise).ToSegment();
      var builder = new PolylineBuilderEx(new Segment[] { arc }, AttributeFlags.None);

      builder.ReverseOrientation();

      // Reversing must keep the segment an elliptic arc, swap its ends and turn it clockwise. Its
      // length stays π/2 to six decimals.
      var reversed = Assert.IsType<EllipticArcSegment>(builder.Parts[0][0]);
      Assert.Equal(new Coordinate2D(0, 1), reversed.StartCoordinate);
      Assert.Equal(new Coordinate2D(1, 0), reversed.EndCoordinate);
      Assert.False(reversed.IsCounterClockwise);
      Assert.Equal(System.Math.PI / 2, reversed.Length, 6);
    }

    [Fact]
    public void PointInsertedAtTheFrontOfAMultipointLeavesTheOtherPointsTheirZ()
    {
      var builder = new MultipointBuilderEx(new[] { new Coordinate3D(0, 0, 10), new Coordinate3D(1, 1, 20) });

      // Inserting at index 0 shifts the existing points back by one.
      builder.InsertPoint(0, MapPointBuilderEx.CreateMapPoint(5, 5, 30));

      Assert.Equal(new[] { 5.0, 0.0, 1.0 }, builder.Coordinate2Ds.Select(c => c.X));
      // Each Z moves with its point, giving 30, 10, 20, rather than staying at its old index.
      Assert.Equal(new[] { 30.0, 10.0, 20.0 }, builder.Zs);
    }
  }
}
