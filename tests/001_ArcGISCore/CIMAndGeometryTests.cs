using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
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

      var fromXml = (CIMGridLine)ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeCIMObject(line.ToXml());
      var fromJson = CIMGridLine.FromJson(line.ToJson());

      Assert.Equal(GridElementType.TabLabels, fromXml.ElementType);
      Assert.Equal(GridElementType.TabLabels, fromJson.ElementType);
    }

    [Fact]
    public void CIMColorReadsBackFromItsXmlAndJsonForms()
    {
      var color = new CIMRGBColor { R = 10, G = 20, B = 30, Alpha = 50 };

      var fromXml = (CIMRGBColor)ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeCIMObject(color.ToXml());
      var fromJson = CIMRGBColor.FromJson(color.ToJson());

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
      var colors = new CIMColor[] { new CIMRGBColor { R = 1, G = 2, B = 3 }, new CIMRGBColor { R = 4, G = 5, B = 6 } };

      string arrayXml = ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(colors);
      var array = ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeCIMArray<CIMColor>(arrayXml);
      var single = ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXMLEx<CIMColor>(colors[1].ToXml());

      Assert.Equal(new[] { 1f, 4f }, array.Cast<CIMRGBColor>().Select(c => c.R));
      Assert.Equal(6, Assert.IsType<CIMRGBColor>(single).B);
      Assert.Equal("CIMRGBColor", ArcGIS.Core.Internal.CIM.XmlUtil.GetRootElementName(colors[0].ToXml()));
    }

    [Fact]
    public void UnreadableDocumentGivesNullOnlyWhenTheCallerAsksNotToThrow()
    {
      const string broken = "<CIMRGBColor><R>1</R>";

      Assert.Null(ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXMLEx<CIMColor>(broken, bThrow: false));
      Assert.Null(ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXML<ArcGIS.Core.Internal.CIM.EnvelopeN>(broken, bThrow: false));
      Assert.ThrowsAny<System.Exception>(() => ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXMLEx<CIMColor>(broken));
    }

    [Fact]
    public void CIMEnvelopeFormReadsBackItsBoundsAndLeavesUnsetRangesOut()
    {
      var envelope = new ArcGIS.Core.Internal.CIM.EnvelopeN { XMin = 1.5, YMin = -2, XMax = 10, YMax = 20, MMin = 0, MMax = 7, SpatialReference = new ArcGIS.Core.Internal.CIM.UnknownCoordinateSystem() };

      string xml = ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(envelope);
      var copy = ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXML<ArcGIS.Core.Internal.CIM.EnvelopeN>(xml);

      Assert.DoesNotContain("ZMin", xml);
      Assert.Equal(new[] { 1.5, -2, 10, 20, 0, 7 }, new[] { copy.XMin, copy.YMin, copy.XMax, copy.YMax, copy.MMin, copy.MMax });
      Assert.True(double.IsNaN(copy.ZMin));
      Assert.IsType<ArcGIS.Core.Internal.CIM.UnknownCoordinateSystem>(copy.SpatialReference);
    }

    [Fact]
    public void CIMSpatialReferenceDocumentReadsBackAsTheClassItNamesWithItsIDs()
    {
      string xml = "<SpatialReference xsi:type='typens:ProjectedCoordinateSystem'" + ArcGIS.Core.CIM.XmlConstants.FullXsi
                   + ArcGIS.Core.CIM.XmlConstants.FullTypeNs + "><WKID>102100</WKID><LatestWKID>3857</LatestWKID></SpatialReference>";

      var spatialReference = ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXMLEx<ArcGIS.Core.Internal.CIM.SpatialReference>(xml);

      Assert.IsType<ArcGIS.Core.Internal.CIM.ProjectedCoordinateSystem>(spatialReference);
      Assert.True(spatialReference.WKIDSpecified);
      Assert.Equal(102100, spatialReference.WKID);
      Assert.Equal(3857, spatialReference.LatestWKID);
      Assert.False(spatialReference.VCSWKIDSpecified);
    }

    [Fact]
    public void FieldTypeGivenByItsShortNameIsWrittenByItsSchemaName()
    {
      foreach (var type in new[] { esriFieldType.String, esriFieldType.OID, esriFieldType.Double, esriFieldType.GlobalID })
      {
        var property = new CIMStatisticalDataCollectionInputProperty { PropertyType = type };
        string schemaName = "esriFieldType" + type.ToString().Replace("esriFieldType", "");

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

      Assert.Contains("<JoinType>LeftOuterJoin</JoinType>", xml);
      Assert.Equal(esriJoinType.LeftOuterJoin, copy.JoinType);
      Assert.Equal("PARCEL_ID", copy.ForeignKey);
    }

    [Fact]
    public void DefaultFieldDescriptionShowsTheNameAndFormatsOnlyNumericFields()
    {
      var area = new ArcGIS.Core.Internal.CIM.Field { Name = "AREA", AliasName = "Area", Type = esriFieldType.esriFieldTypeDouble };
      var name = new ArcGIS.Core.Internal.CIM.Field { Name = "NAME", Type = esriFieldType.String };

      var description = CIMFieldDescription.GetDefaultDescription(area);

      Assert.Equal("AREA", description.Alias);
      Assert.Equal("AREA", description.FieldName);
      Assert.Equal(6, Assert.IsType<CIMNumericFormat>(description.NumberFormat).RoundingValue);
      Assert.Null(CIMFieldDescription.GetDefaultDescription(name).NumberFormat);
      Assert.Null(CIMFieldDescription.GetDefaultDescription(null));
    }

    [Fact]
    public void PolylineBuiltFromCoordinatesReadsBackItsPoints()
    {
      var polyline = PolylineBuilderEx.CreatePolyline(new[] { new Coordinate2D(0, 0), new Coordinate2D(3, 4), new Coordinate2D(6, 0) });

      Assert.Equal(3, polyline.PointCount);
      Assert.Equal(new[] { 0.0, 3.0, 6.0 }, polyline.Points.Select(p => p.X));
      Assert.Equal(new[] { 0.0, 4.0, 0.0 }, polyline.Points.Select(p => p.Y));
    }
  }
}
