using System;
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.QueryGenerationTypes;
using Xunit;
using CimFieldType = ArcGIS.Core.CIM.esriFieldType;
using CimGeometryType = ArcGIS.Core.CIM.mitaDorType;
using CimGeometryDef = ArcGIS.Core.Internal.CIM.GeometryDef;

namespace Tests.ArcGISDesktopCore
{
  // The assistant describes a table's fields to the query generation service in the service's own types.
  public class AssistantTableSchemaTests
  {
    [Fact]
    public void GeometryField_IsDescribedWithItsKindAndZAndM()
    {
      var def = new CimGeometryDef { GeometryType = CimGeometryType.mitaDorPolygon, HasZ = true, HasM = false };

      GeometryDef described = def.ToEnterpriseGeometryDef();

      Assert.Equal(mitaDorType.mitaDorPolygon, described.GeometryType);
      Assert.True(described.HasZ);
      Assert.False(described.HasM);
      Assert.Null(described.SpatialReference);
      Assert.Equal(ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.QueryGenerationTypes.esriFieldType.esriFieldTypeGeometry,
        CimFieldType.esriFieldTypeGeometry.ToEnterpriseType());
    }

    // Kinds the service has no name for are sent as any geometry; a field kind it has no name for is refused.
    [Fact]
    public void UnknownKinds_GeometryBecomesAnyAndFieldTypeIsRefused()
    {
      Assert.Equal(mitaDorType.mitaDorAny, CimGeometryType.mitaDorEnvelope.ToEnterpriseGeometryType());
      Assert.Equal(mitaDorType.mitaDorMultipoint, CimGeometryType.mitaDorMultipoint.ToEnterpriseGeometryType());
      Assert.Null(((CimGeometryDef)null).ToEnterpriseGeometryDef());
      Assert.Throws<NotSupportedException>(() => CimFieldType.esriFieldTypeNone.ToEnterpriseType());
    }
  }
}
