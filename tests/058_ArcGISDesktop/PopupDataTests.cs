/*
 * Checks two things: pop-up data built for a layer reads its fields and relationships from the
 * pop-up service registered with ServiceManager, and a knowledge graph pop-up query callback
 * passes what it gathered to its handler. The service is a DispatchProxy stub that answers by
 * method name. GetPopupInfo returns two layer fields, GetRelateInfo returns one relationship, and
 * any other call returns null. The relationship is a second DispatchProxy whose name and field are
 * set after it is created. The stub is registered for the first test only and is unregistered in a
 * finally block, so later tests never see it.
 */
using System.Linq;
using System.Reflection;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.Identify;
using ArcGIS.Desktop.Internal.Mapping.Popups;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class PopupDataTests
  {
    /// <summary>
    /// A field stub whose XML is built once from the given name and type. Its setters ignore their
    /// input, and it has no field description XML.
    /// </summary>
    private sealed class FieldInfo : IFieldInfoInterop
    {
      private readonly string _xml;
      public FieldInfo(string name, string type) => _xml = $"<Field><Name>{name}</Name><Type>{type}</Type></Field>";
      public string GetFieldXML() => _xml;
      public void SetFieldXML(string field) { }
      public string GetCIMFieldDescriptionXML() => null;
      public void SetCIMFieldDescriptionXML(string fieldDescription) { }
    }

    public class PopupService : DispatchProxy
    {
      /// <summary>
      /// Only the two calls that pop-up data needs return data. Any other IPopupService member
      /// returns null.
      /// </summary>
      protected override object Invoke(MethodInfo method, object[] args) => method.Name switch
      {
        nameof(IPopupService.GetPopupInfo) => new IFieldInfoInterop[] { new FieldInfo("NAME", "esriFieldTypeString"), new FieldInfo("POP", "esriFieldTypeDouble") },
        nameof(IPopupService.GetRelateInfo) => new[] { Relate("Inspections", new FieldInfo("SCORE", "esriFieldTypeInteger")) },
        _ => null
      };

      /// <summary>
      /// DispatchProxy.Create returns the proxy typed as the interface, so it is cast through
      /// object back to RelateInfo to set the Values that Invoke reads later.
      /// </summary>
      private static IPopupRelateInfoInterop Relate(string name, IFieldInfoInterop field)
      {
        var relate = Create<IPopupRelateInfoInterop, RelateInfo>();
        ((RelateInfo)(object)relate).Values = (name, field);
        return relate;
      }
    }

    /// <summary>
    /// Answers the name, cardinality, fields and table name from Values or constants. Any other
    /// member returns false.
    /// </summary>
    public class RelateInfo : DispatchProxy
    {
      internal (string Name, IFieldInfoInterop Field) Values;
      protected override object Invoke(MethodInfo method, object[] args) => method.Name switch
      {
        nameof(IPopupRelateInfoInterop.GetName) => Values.Name,
        nameof(IPopupRelateInfoInterop.GetCardinality) => PopupRelateCardinality.OneToMany,
        nameof(IPopupRelateInfoInterop.GetFields) => new[] { Values.Field },
        nameof(IPopupRelateInfoInterop.GetTableName) => "INSPECTIONS",
        _ => false
      };
    }

    // Job: a layer's pop-up data, as its fields menu reads it: the layer's fields, then each relationship's fields, named for
    // text under the relationship, with the statistics a to-many relationship offers.
    [Fact]
    public void PopupDataReadsTheLayersFieldsAndItsRelationships()
    {
      // The stub has to be registered before PopupData reads from the service.
      ServiceManager.Register(DispatchProxy.Create<IPopupService, PopupService>());
      try
      {
        var data = new PopupData(new FeatureLayer { Map = new Map() });

        // Each encoded field is the field name wrapped in braces. Only the double field counts as
        // numeric.
        Assert.Equal(new[] { "{NAME}", "{POP}" }, data.FieldInfos.Select(f => f.EncodedField));
        Assert.Equal(new[] { false, true }, data.FieldInfos.Select(f => f.IsNumeric));
        var relate = data.AllRelationships.Single();
        Assert.Equal(ArcGIS.Core.Data.RelationshipCardinality.OneToMany, relate.Cardinality);
        var score = relate.FieldInfos.Single();
        // A relationship field is encoded under the relationship's name, Inspections, not under
        // its table name, INSPECTIONS.
        Assert.Equal("{relationships/Inspections/SCORE}", score.EncodedField);
        // A statistic is appended after a colon, so Mean on SCORE gives SCORE:MEAN.
        Assert.Equal("{relationships/Inspections/SCORE:MEAN}", score.GetEncodedFunctionFieldName(PopupFieldFunction.Mean));
        Assert.Empty(data.Expressions);
      }
      finally
      {
        // Registering null clears the stub for later tests.
        ServiceManager.Register<IPopupService>(null);
      }
    }

    /// <summary>
    /// Keeps only the arguments of the most recent call, so each assertion sees the latest
    /// hand-off.
    /// </summary>
    private sealed class QueryHandler : KnowledgeGraphPopupQueryReturnHandler
    {
      public (int QueryId, long Oid, KnowledgeGraphPopupQueryCallback CallBack) Returned;
      public void OnKnowledgeGraphPopupQueryReturned(int queryId, long baseObjectOID, KnowledgeGraphPopupQueryCallback callBack) => Returned = (queryId, baseObjectOID, callBack);
    }

    // Job: a knowledge graph pop-up query hands what it gathered to its handler when it ends, marked when it failed.
    [Fact]
    public void KnowledgeGraphQueryHandsItsObjectsOnWhenItEnds()
    {
      var handler = new QueryHandler();
      var callback = new KnowledgeGraphPopupQueryCallback(handler);
      // A full object that arrives while the query is still running does not reach the handler
      // yet.
      callback.OnFullObjectReturned(7, "Person", "{1}", "{G}", true, "SHAPE", ArcGIS.Core.CIM.mitaDorType.mitaDorPoint, new object[] { "Ann" });
      Assert.Null(handler.Returned.CallBack);
      // When the query ends, the handler gets the query id, the base object id 42 and the callback
      // that holds the gathered objects.
      callback.OnQueryDone(7, 42);
      Assert.Equal((7, 42L), (handler.Returned.QueryId, handler.Returned.Oid));
      Assert.Equal("Person", handler.Returned.CallBack.FullObjects.Single().TypeName);
      // A failed query sets HasError and calls the handler again with the failing query id.
      callback.OnQueryError(8);
      Assert.True(callback.HasError);
      Assert.Equal(8, handler.Returned.QueryId);
    }
  }
}
