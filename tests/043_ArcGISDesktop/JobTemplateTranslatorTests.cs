/*
 * Checks how server job templates become client templates. After the server JSON is deserialized,
 * ToJobTemplate maps state and assignment texts onto client enums, orders tables by tableOrder and
 * properties by propertyOrder, and keeps only coded value domains. A second test checks that the
 * server's automation update result compares by value.
 */
using System.Linq;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Swagger.Model;
using Newtonsoft.Json;
using Xunit;
using ItemType = ArcGIS.Desktop.Workflow.Client.Models.PortalItemType;

namespace Tests.WorkflowClient
{
  public class JobTemplateTranslatorTests
  {
    [Fact]
    public void AJobTemplateAsTheServerSendsItBecomesTheClientsTemplateWithItsTablesInOrderAndItsCodedValues()
    {
      // Tables and properties arrive in reverse order of tableOrder and propertyOrder, so the
      // order asserted below can only come from sorting.
      var json = @"{ ""jobTemplateId"": ""t1"", ""jobTemplateName"": ""Edit parcels"", ""state"": ""Retired"",
        ""defaultAssignedType"": ""Group"", ""defaultAssignedTo"": ""editors"", ""defaultJobDuration"": 5,
        ""extendedPropertyTableDefinitions"": [
          { ""tableName"": ""second"", ""tableOrder"": 2, ""relationshipType"": ""OneToMany"",
            ""featureServiceProperties"": { ""itemId"": ""i1"", ""itemType"": ""SurveyForm"" },
            ""extendedPropertyDefinitions"": [] },
          { ""tableName"": ""first"", ""tableOrder"": 1, ""relationshipType"": ""OneToOne"",
            ""extendedPropertyDefinitions"": [
              { ""propertyName"": ""b"", ""propertyOrder"": 2, ""dataType"": ""Integer"", ""domain"": { ""type"": ""Range"" } },
              { ""propertyName"": ""a"", ""propertyOrder"": 1, ""dataType"": ""String"",
                ""domain"": { ""type"": ""CodedValue"", ""codedValues"": [ { ""name"": ""Open"", ""code"": ""1"" }, { ""name"": ""Closed"", ""code"": ""2"" } ] } } ] } ] }";

      var template = JsonConvert.DeserializeObject<EsriWorkflowModelsRestJobTemplate>(json).ToJobTemplate();

      Assert.Equal(JobTemplateState.Retired, template.State);
      Assert.Equal(AssignedType.Group, template.DefaultAssignedType);
      // The JSON gives no job start date type, and it stays null rather than taking an enum
      // default.
      Assert.Null(template.JobStartDateType);
      Assert.Equal(new[] { "first", "second" }, template.ExtendedPropertyTableDefinitions.Select(t => t.TableName));
      var first = template.ExtendedPropertyTableDefinitions[0];
      Assert.Equal(RelationshipType.OneToOne, first.RelationshipType);
      // Properties inside a table are ordered by propertyOrder: a (1) comes before b (2).
      Assert.Equal(new[] { "a", "b" }, first.ExtendedPropertyDefinitions.Select(p => p.PropertyName));
      // The String property a keeps its domain as a CodedValueDomain, and each entry pairs a name
      // with its code.
      var domain = Assert.IsType<CodedValueDomain>(first.ExtendedPropertyDefinitions[0].Domain);
      Assert.Equal(new[] { "Open:1", "Closed:2" }, domain.CodedValues.Select(c => $"{c.Name}:{c.Code}"));
      // Only coded value domains are kept.
      Assert.Null(first.ExtendedPropertyDefinitions[1].Domain);
      var second = template.ExtendedPropertyTableDefinitions[1];
      Assert.Equal(ItemType.SurveyForm, second.FeatureServiceProperties.ItemType);
      // The feature service properties give no portal type, yet PortalType reads Current.
      Assert.Equal(PortalType.Current, second.FeatureServiceProperties.PortalType);
    }

    // Two copies of the same server answer are equal, so a set keeps only one of them.
    [Fact]
    public void TwoCopiesOfTheSameServerAnswerAreOneEntryInASet()
    {
      // Two objects are deserialized from one JSON text, so they are equal by value without being
      // the same instance.
      var json = @"{ ""success"": true, ""automationIds"": [ ""a1"", ""a2"" ] }";
      var first = JsonConvert.DeserializeObject<UpdateAutomationsResult>(json);
      var second = JsonConvert.DeserializeObject<UpdateAutomationsResult>(json);

      Assert.Equal(first, second);
      // The HashSet keeps one entry, so equal results must also give equal hash codes.
      Assert.Single(new System.Collections.Generic.HashSet<UpdateAutomationsResult> { first, second });
    }
  }
}
