/*
 * Builds table, relationship class, index, subtype and range domain descriptions in memory. It
 * checks them through the XML their tokens write or through their own properties. This covers keys
 * resolved against the tables' fields, invalid cardinalities and fields raising ArgumentException,
 * generated foreign key fields, a rename carried by a token, and numbers written independently of
 * culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.DDL;
using Xunit;

namespace Tests.ArcGISCore
{
  // Relationship classes are described and turned into schema tokens without a geodatabase; the
  // descriptions carry the key and cardinality rules the schema builder relies on.
  public class SchemaDescriptionTests
  {
    private static TableDescription Table(string name, params FieldDescription[] fields)
    {
      return new TableDescription(name, fields);
    }

    /// <summary>
    /// Parcels has both an object ID field and a GlobalID field and is the origin class in most
    /// tests below.
    /// </summary>
    private static readonly TableDescription Parcels =
      Table("Parcels", FieldDescription.CreateObjectIDField(), FieldDescription.CreateGlobalIDField());

    /// <summary>
    /// Owners has no GlobalID field; its ParcelGUID field is the GUID-typed key used as a foreign
    /// key.
    /// </summary>
    private static readonly TableDescription Owners =
      Table("Owners", FieldDescription.CreateObjectIDField(), new FieldDescription("ParcelGUID", FieldType.GUID));

    [Fact]
    public void RelationshipTokenCarriesTheClassesKeysAndRules()
    {
      // The keys are given as "globalid" and "PARCELGUID", neither in the case of the field names.
      var description = new RelationshipClassDescription("ParcelOwners", Parcels, Owners,
                                                         RelationshipCardinality.OneToMany, "globalid", "PARCELGUID");
      // Both subtype arguments are null, so the written rule has no origin subtype code, as the
      // last assertion checks.
      description.RelationshipRuleDescriptions.Add(new RelationshipRuleDescription(null, null) { OriginMaximumCardinality = 1, DestinationMaximumCardinality = 5 });

      var xml = new XmlDocument();
      // OperationsXml is a single element whose children carry the names, keys and rules.
      xml.LoadXml(new RelationshipClassToken("CreateRelationshipClass", description).OperationsXml);
      var root = xml.DocumentElement;

      Assert.Equal("ParcelOwners", root["object_name"].InnerText);
      Assert.Equal("Parcels", root["origin_class_name"].InnerText);
      Assert.Equal("Owners", root["destination_class_name"].InnerText);
      // The key names are those of the fields found, ignoring the case the caller wrote.
      Assert.Equal("GlobalID", root["origin_primary_key"].InnerText);
      Assert.Equal("ParcelGUID", root["origin_foreign_key"].InnerText);
      Assert.Equal("5", root["relationship_rules"]["relationship_rule"]["destination_maximum_cardinality"].InnerText);
      Assert.Null(root["relationship_rules"]["relationship_rule"]["origin_subtype_code"]);
    }

    [Fact]
    public void SimpleRelationshipRejectsManyToManyAndUnknownKeys()
    {
      // ManyToMany is refused for a simple relationship class.
      Assert.Throws<ArgumentException>(() => new RelationshipClassDescription("R", Parcels, Owners,
                                                                              RelationshipCardinality.ManyToMany, "GlobalID", "ParcelGUID"));
      // A foreign key that names no field of the destination table is refused.
      Assert.Throws<ArgumentException>(() => new RelationshipClassDescription("R", Parcels, Owners,
                                                                              RelationshipCardinality.OneToOne, "GlobalID", "NoSuchField"));
      // Relating Parcels to itself with GlobalID as both keys is refused as well.
      Assert.Throws<ArgumentException>(() => new RelationshipClassDescription("R", Parcels, Parcels,
                                                                              RelationshipCardinality.OneToOne, "GlobalID", "GlobalID"));
    }

    [Fact]
    public void AttributedRelationshipDerivesForeignKeysFromThePrimaryKeys()
    {
      // The keys are, in order: origin primary, origin foreign, destination primary and
      // destination foreign. The two foreign key names need not exist in either table, since their
      // field descriptions are built here.
      var description = new AttributedRelationshipClassDescription("ParcelOwnership", Parcels, Owners,
                                                                   RelationshipCardinality.ManyToMany,
                                                                   "GlobalID", "ParcelGID", "OBJECTID", "OwnerOID");

      // A GlobalID key gives a GUID foreign key and an object ID key an integer one.
      Assert.Equal(FieldType.GUID, description.OriginForeignKeyFieldDescription.FieldType);
      Assert.Equal(FieldType.Integer, description.DestinationForeignKeyFieldDescription.FieldType);
      // The generated origin foreign key field allows null.
      Assert.True(description.OriginForeignKeyFieldDescription.IsNullable);
      // The destination class has no GlobalID field, so its primary key is rejected.
      Assert.Throws<ArgumentException>(() => new AttributedRelationshipClassDescription("X", Owners, Parcels,
                                                                   RelationshipCardinality.ManyToMany,
                                                                   "OBJECTID", "OwnerOID", "NoSuchField", "ParcelGID"));
    }

    [Fact]
    public void RenamedRelationshipKeepsItsKeysAndRules()
    {
      var description = new RelationshipClassDescription("ParcelOwners", Parcels, Owners,
                                                         RelationshipCardinality.OneToMany, "GlobalID", "ParcelGUID")
      { ForwardPathLabel = "owned by" };
      description.RelationshipRuleDescriptions.Add(new RelationshipRuleDescription(null, null));

      // The third argument is the new name; the rest of the description travels inside the token.
      var token = new RelationshipClassToken("RenameRelationshipClass", description, "ParcelHolders");
      // Rebuilding from the token reads back what it carried, so the checks below cover what a
      // rename keeps.
      var renamed = new RelationshipClassDescription(token);

      Assert.Equal("ParcelHolders", renamed.Name);
      Assert.Equal("ParcelGUID", renamed.OriginForeignKeyFieldDescription.Name);
      Assert.Equal("owned by", renamed.ForwardPathLabel);
      Assert.Single(renamed.RelationshipRuleDescriptions);
    }

    // Geodatabase field names ignore case, so an index may name a field in another case.
    [Fact]
    public void AttributeIndexFindsItsFieldsIgnoringCase()
    {
      var index = new AttributeIndexDescription("OwnerParcel", Owners, new[] { "parcelguid" });

      // The index keeps the name as the caller wrote it, unlike relationship keys, which take the
      // field's own spelling.
      Assert.Equal(new[] { "parcelguid" }, index.FieldNames);
    }

    [Fact]
    public void CopiedTableDescriptionKeepsItsSubtypes()
    {
      var poles = Table("Poles", FieldDescription.CreateObjectIDField(), new FieldDescription("Kind", FieldType.Integer));
      poles.SubtypeFieldDescription = new SubtypeFieldDescription("Kind", new Dictionary<int, string> { [1] = "Wood", [2] = "Steel" });

      // The copy constructor must carry the subtype field across along with the fields.
      var copy = new TableDescription(poles);

      Assert.Equal("Steel", copy.SubtypeFieldDescription.Subtypes[2]);
    }

    // The request is read without regard to the user's culture, so a fractional bound keeps its
    // period under a culture that writes decimals with a comma.
    [Fact]
    public void RangeDomainTokenWritesFractionalBoundsWhateverTheCulture()
    {
      var culture = CultureInfo.CurrentCulture;
      // German formatting writes 10.25 as "10,25", so a culture-dependent writer would fail the
      // checks below.
      CultureInfo.CurrentCulture = new CultureInfo("de-DE");
      try
      {
        var xml = new XmlDocument();
        xml.LoadXml(new RangeDomainToken("CreateRangeDomain", new RangeDomainDescription("Depth", FieldType.Double, 0.5, 10.25)).OperationsXml);

        Assert.Equal("0.5", xml.DocumentElement["min_value"].InnerText);
        Assert.Equal("10.25", xml.DocumentElement["max_value"].InnerText);
      }
      finally
      {
        // Restored in finally, so a failed assertion still leaves the thread's culture as it was
        // for later tests.
        CultureInfo.CurrentCulture = culture;
      }
    }
  }
}
