/*
 * Converts extended property table definitions from the REST model into internal definition types.
 * ToExtendedPropertyTables is the entry point: each table goes through ToExtendedPropertyTable,
 * which fills in its feature service properties and its property definitions, and the list is then
 * sorted by TableOrder. Property definitions are sorted by PropertyOrder, and their data types and
 * coded-value domains are translated. Server enums map to client enums, with a fallback value for
 * anything the code does not recognize. A null input at each level produces null rather than an
 * empty result.
 */
using ArcGIS.Desktop.Internal.Workflow.Client.Properties;
using ArcGIS.Desktop.Workflow.Client.Swagger.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using ItemType = ArcGIS.Desktop.Workflow.Client.Models.PortalItemType;

namespace ArcGIS.Desktop.Workflow.Client.Models
{
	/// <summary>
	/// Describes the schema of one extended property table, unlike ExtendedPropertyTable, which
	/// holds a job's property values.
	/// </summary>
	internal class ExtendedPropertyTableDefinition
	{
		public string TableName { get; internal set; }

		public string TableAlias { get; internal set; }

		/// <summary>
		/// This is the sort key used in ToExtendedPropertyTables.
		/// </summary>
		public int TableOrder { get; internal set; }

		public RelationshipType RelationshipType { get; internal set; }

        /// <summary>
        /// Null when the server sent no feature service properties for the table.
        /// </summary>
        public FeatureServiceProperties FeatureServiceProperties { get; internal set; }

		public List<ExtendedPropertyDefinition> ExtendedPropertyDefinitions { get; internal set; }
	}

    /// <summary>
    /// Feature service properties
    /// </summary>
    public class FeatureServiceProperties
    {
        /// <summary>
        /// Item unique id of the item hosting the feature service
        /// </summary>
        public string ItemId { get; internal set; }

        /// <summary>
        /// Item type (other or survey)
        /// </summary>
        public ItemType ItemType { get; internal set; }

        /// <summary>
        /// The layer id of the feature service
        /// </summary>
        public string LayerId { get; internal set; }

        /// <summary>
        /// The type of portal hosting the feature service
        /// </summary>
        public PortalType? PortalType { get; internal set; }

        /// <summary>
        /// The url of the portal hosting the feature service
        /// </summary>
        public string PortalUrl { get; internal set; }

        /// <summary>
        /// The unique id of the feature that is related to the job template
        /// </summary>
        public string FeatureServiceUniqueId { get; internal set; }

        /// <summary>
        /// Whether feature service is secured
        /// </summary>
        public bool? Secure { get; internal set; }
    }	

	/// <summary>
	/// Describes one column of a table definition; the list is sorted by PropertyOrder when it is
	/// built.
	/// </summary>
	internal class ExtendedPropertyDefinition
	{
		public string PropertyName { get; internal set; }

		public string PropertyAlias { get; internal set; }        

		public int PropertyOrder { get; internal set; }

		public DataType DataType { get; internal set; }

        public object DefaultValue { get; internal set; }

        public int FieldLength { get; internal set; }

        public bool Required { get; internal set; }

        public bool Editable { get; internal set; }

        public bool Visible { get; internal set; }

		/// <summary>
		/// Null unless the server sent a coded-value domain.
		/// </summary>
		public ArcGIS.Desktop.Editing.Attributes.Domain Domain { get; internal set; }
	}

	/// <summary>
	/// Helper class that converts the extended property table (XPT) to the SDK equivalent.
	/// </summary>
	internal static class ExtendedPropertyTableTranslator
	{
		/// <summary>
		/// Null in gives null out. Otherwise tables come back ordered by TableOrder, and because
		/// OrderBy is stable, tables with equal order keep the server's order.
		/// </summary>
		internal static List<ExtendedPropertyTableDefinition> ToExtendedPropertyTables(this List<EsriWorkflowModelsRestExtendedPropertyTableDefinition> tables)
		{
			if (tables == null)
				return null;

			return tables.Select(x => ToExtendedPropertyTable(x)).OrderBy(x => x.TableOrder).ToList();
		}

		internal static ExtendedPropertyTableDefinition ToExtendedPropertyTable(EsriWorkflowModelsRestExtendedPropertyTableDefinition table)
		{
			if (table == null)
				return null;

			// Only OneToOne from the server maps to OneToOne; every other relationship type is
			// treated as OneToMany.
			var extendedPropertyTable = new ExtendedPropertyTableDefinition
			{
                TableName = table.TableName,
				TableAlias = table.TableAlias,
				TableOrder = table.TableOrder,
				RelationshipType = (table.RelationshipType == EsriWorkflowModelsRestRelationshipType.OneToOne) ? RelationshipType.OneToOne : RelationshipType.OneToMany,
                FeatureServiceProperties = ToFeatureServiceProperties(table.FeatureServiceProperties),
                ExtendedPropertyDefinitions = ToExtendedPropertyDefinitions(table.ExtendedPropertyDefinitions)				
			};

			return extendedPropertyTable;
		}

		/// <summary>
		/// Null when the table has no feature service. The portal type and item type are mapped
		/// first, so server values the code does not recognize get their default values.
		/// </summary>
		internal static FeatureServiceProperties ToFeatureServiceProperties(EsriWorkflowModelsRestFeatureServiceProperties fsProps)
        {
            if (fsProps == null)
                return null;
            var portalType = ToPortalType(fsProps.PortalType);
            ItemType itemType = ToItemType(fsProps.ItemType);
            return new FeatureServiceProperties()
            {
                ItemId = fsProps.ItemId,
                ItemType = itemType,
                LayerId = fsProps.LayerId,
                PortalType = portalType,
                PortalUrl = fsProps.PortalUrl,
                FeatureServiceUniqueId = fsProps.FeatureServiceUniqueId,
                Secure = fsProps.Secure
            };
        }

        /// <summary>
        /// ArcGISOnline and Other map directly; null or any other value falls back to
        /// PortalType.Current.
        /// </summary>
        private static PortalType ToPortalType(EsriWorkflowModelsRestFeatureServiceProperties.PortalTypeEnum? type)
        {
            PortalType portalType;
            switch (type)
            {
                case EsriWorkflowModelsRestFeatureServiceProperties.PortalTypeEnum.ArcGISOnline:
                       portalType = PortalType.ArcGISOnline;
                       break;
                case EsriWorkflowModelsRestFeatureServiceProperties.PortalTypeEnum.Other:
                       portalType = PortalType.Other;
                       break;
                default:
                       portalType = PortalType.Current;
                       break;
            };
            return portalType;
        }

        /// <summary>
        /// Only SurveyForm is recognized; null or anything else becomes Unknown.
        /// </summary>
        private static ItemType ToItemType(EsriWorkflowModelsRestFeatureServiceProperties.ItemTypeEnum? type)
        {            
              switch (type)
                {
                    case EsriWorkflowModelsRestFeatureServiceProperties.ItemTypeEnum.SurveyForm:
                       return ItemType.SurveyForm;                       
                    default:
                       return ItemType.Unknown;
                }           
        }

        /// <summary>
        /// PropertyOrder and FieldLength are cast to int, and the definitions are sorted by
        /// PropertyOrder, so orders 3, 1, 2 come back as 1, 2, 3.
        /// </summary>
        private static List<ExtendedPropertyDefinition> ToExtendedPropertyDefinitions(List<EsriWorkflowModelsRestExtendedPropertyDefinition> properties)
		{
			if (properties == null)
				return null;

			return properties.Select(property => new ExtendedPropertyDefinition
			{
                PropertyName = property.PropertyName,
				PropertyAlias = property.PropertyAlias,
				PropertyOrder = (int)property.PropertyOrder,
				DataType = GetDataType(property.DataType),
                DefaultValue = property.DefaultValue,
				FieldLength = (int)property.FieldLength,
				Required = property.Required,
                Editable = property.Editable,
                Visible = property.Visible,
                Domain = ToDomain(property.Domain)
            }).OrderBy(x => x.PropertyOrder).ToList();
		}

		/// <summary>
		/// String and any value not listed map to DataType.String, so server types the code does
		/// not list become text instead of failing.
		/// </summary>
		private static DataType GetDataType(EsriWorkflowModelsRestDataType type)
		{
			switch (type)
			{
				case EsriWorkflowModelsRestDataType.Boolean:
					return DataType.Boolean;
				case EsriWorkflowModelsRestDataType.DateTime:
					return DataType.DateTime;
				case EsriWorkflowModelsRestDataType.Double:
					return DataType.Double;
				case EsriWorkflowModelsRestDataType.Integer:
					return DataType.Integer;
				case EsriWorkflowModelsRestDataType.Unknown:
					return DataType.Unknown;
                case EsriWorkflowModelsRestDataType.String:
                default:
                    return DataType.String;
			}
		}

		/// <summary>
		/// Only coded-value domains are translated; other domain types and null both yield null.
		/// </summary>
		private static ArcGIS.Desktop.Editing.Attributes.Domain ToDomain(EsriWorkflowModelsRestExtendedPropertyDomain domain)
		{
			if (domain == null)
				return null;

			if (domain.Type == EsriWorkflowModelsRestExtendedPropertyDomain.TypeEnum.CodedValue)
			{
                // Starts empty, so a coded-value domain with no coded values still produces a
                // domain, just with no entries.
                IEnumerable<(string name, object code)> codedValues = new List<(string, object)>();
                if (domain.CodedValues != null)
                {
                    // Each code is boxed as object to match the tuple shape the domain builder
                    // takes. The projection is lazy and runs when the builder enumerates it.
                    codedValues = domain.CodedValues.Select((x => (x.Name, (object)x.Code)));
                }

                // The domain name comes from the resources, so every translated domain gets the
                // same name.
                return ArcGIS.Desktop.Internal.Editing.Attributes.CodedValueDomainUtil.CreateCodedValueDomain(Resources.WorkflowDomainName, "", codedValues);                
			}

			return null;
		}
	}
}
