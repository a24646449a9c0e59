using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Swagger.ArcGISREST.Client;

namespace ArcGIS.Desktop.Workflow.Client.Swagger.Model
{ 
    /// <summary>
    /// Contains the properties for accessing the various tables in a geodatabase.
    /// </summary>
    [DataContract]
            [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    internal class TableDefinition :  IEquatable<TableDefinition>, IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TableDefinition" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected TableDefinition() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="TableDefinition" /> class.
        /// Initializes a new instance of the <see cref="TableDefinition" />class.
        /// </summary>
        /// <param name="tableName">tableName.</param>
        /// <param name="tableAlias">tableAlias.</param>
        /// <param name="relationshipType">relationshipType.</param>
        /// <param name="featureServiceProperties">featureServiceProperties.</param>
        /// <param name="extendedPropertyDefinitions">extendedPropertyDefinitions.</param>
        /// <param name="jobTemplates">jobTemplates.</param>
        public TableDefinition(string tableName = default(string), string tableAlias = default(string),
            EsriWorkflowModelsRestRelationshipType relationshipType = default(EsriWorkflowModelsRestRelationshipType),
            EsriWorkflowModelsRestFeatureServiceProperties featureServiceProperties = default(EsriWorkflowModelsRestFeatureServiceProperties),
            List<EsriWorkflowModelsRestExtendedPropertyDefinition> extendedPropertyDefinitions = default(List<EsriWorkflowModelsRestExtendedPropertyDefinition>),
            List<string> jobTemplates = default(List<string>))
        {
            // to ensure "tableName" is required (not null)
            if (tableName == null)
            {
                // Required arguments are checked in parameter order, so when several are null the
                // message names the first one. Once any check throws, no instance is returned.
                throw new InvalidDataException("tableName is a required property for TableDefinition and cannot be null");
            }
            else
            {
                this.TableName = tableName;
            }
            
            // to ensure "tableAlias" is required (not null)
            if (tableAlias == null)
            {
                throw new InvalidDataException("tableAlias is a required property for TableDefinition and cannot be null");
            }
            else
            {
                this.TableAlias = tableAlias;
            }
            
            // RelationshipType has no null check and is stored exactly as passed, including its
            // default.
            this.RelationshipType = relationshipType;
            
            // to ensure "extendedPropertyDefinitions" is required (not null)
            if (extendedPropertyDefinitions == null)
            {
                // Only null is rejected here. An empty list is accepted, and the same holds for
                // jobTemplates.
                throw new InvalidDataException("extendedPropertyDefinitions is a required property for TableDefinition and cannot be null");
            }
            else
            {
                this.ExtendedPropertyDefinitions = extendedPropertyDefinitions;
            }
            
            // to ensure "jobTemplates" is required (not null)
            if (jobTemplates == null)
            {
                throw new InvalidDataException("jobTemplates is a required property for TableDefinition and cannot be null");
            }
            else
            {
                this.JobTemplates = jobTemplates;
            }
            
            // FeatureServiceProperties is optional and is stored as passed. It is assigned only
            // after every required check has passed.
            this.FeatureServiceProperties = featureServiceProperties;
        }
        
        /// <summary>
        /// Gets or Sets TableName
        /// </summary>
        [DataMember(Name="tableName", EmitDefaultValue=true)]
        public string TableName { get; set; }

        /// <summary>
        /// Gets or Sets TableAlias
        /// </summary>
        [DataMember(Name="tableAlias", EmitDefaultValue=true)]
        public string TableAlias { get; set; }

        /// <summary>
        /// Gets or Sets RelationshipType
        /// </summary>
        [DataMember(Name="relationshipType", EmitDefaultValue=true)]
        public EsriWorkflowModelsRestRelationshipType RelationshipType { get; set; }

        /// <summary>
        /// Gets or Sets FeatureServiceProperties
        /// </summary>
        [DataMember(Name="featureServiceProperties", EmitDefaultValue=true)]
        public EsriWorkflowModelsRestFeatureServiceProperties FeatureServiceProperties { get; set; }

        /// <summary>
        /// Gets or Sets ExtendedPropertyDefinitions
        /// </summary>
        [DataMember(Name="extendedPropertyDefinitions", EmitDefaultValue=true)]
        public List<EsriWorkflowModelsRestExtendedPropertyDefinition> ExtendedPropertyDefinitions { get; set; }

        /// <summary>
        /// Gets or Sets JobTemplates
        /// </summary>
        [DataMember(Name="jobTemplates", EmitDefaultValue=true)]
        public List<string> JobTemplates { get; set; }

        

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("class TableDefinition {\n");
            sb.Append("  TableName: ").Append(TableName).Append("\n");
            sb.Append("  TableAlias: ").Append(TableAlias).Append("\n");
            sb.Append("  RelationshipType: ").Append(RelationshipType).Append("\n");
            sb.Append("  FeatureServiceProperties: ").Append(FeatureServiceProperties).Append("\n");
            // Appending a list writes the list's type name, not its items.
            sb.Append("  ExtendedPropertyDefinitions: ").Append(ExtendedPropertyDefinitions).Append("\n");
            sb.Append("  JobTemplates: ").Append(JobTemplates).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }

        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // Newtonsoft honours DataContract, so only DataMember properties are written, under
            // their camelCase names. EmitDefaultValue=true keeps null fields in the output as
            // null.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // The cast gives null for any object that is not a TableDefinition, so such objects
            // compare unequal.
            return this.Equals(input as TableDefinition);
        }

        /// <summary>
        /// Returns true if TableDefinition instances are equal
        /// </summary>
        /// <param name="input">Instance of TableDefinition to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(TableDefinition input)
        {
            if (input == null)
                return false;

            // A field matches when both sides hold the same reference, which includes both being
            // null. Strings compare by value. Lists compare item by item in order, so the same
            // items in a different order do not match, and neither do a null list and an empty
            // one.
            return 
                (
                    this.TableName == input.TableName ||
                    (this.TableName != null &&
                    this.TableName.Equals(input.TableName))
                ) && 
                (
                    this.TableAlias == input.TableAlias ||
                    (this.TableAlias != null &&
                    this.TableAlias.Equals(input.TableAlias))
                ) && 
                (
                    this.RelationshipType == input.RelationshipType ||
                    this.RelationshipType.Equals(input.RelationshipType)
                ) && 
                (
                    this.FeatureServiceProperties == input.FeatureServiceProperties ||
                    (this.FeatureServiceProperties != null &&
                    this.FeatureServiceProperties.Equals(input.FeatureServiceProperties))
                ) && 
                (
                    this.ExtendedPropertyDefinitions == input.ExtendedPropertyDefinitions ||
                    this.ExtendedPropertyDefinitions != null &&
                    input.ExtendedPropertyDefinitions != null &&
                    this.ExtendedPropertyDefinitions.SequenceEqual(input.ExtendedPropertyDefinitions)
                ) && 
                (
                    this.JobTemplates == input.JobTemplates ||
                    this.JobTemplates != null &&
                    input.JobTemplates != null &&
                    this.JobTemplates.SequenceEqual(input.JobTemplates)
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            unchecked // Overflow is fine, just wrap
            {
                // The hash starts at 41, and each non-null field is folded in as hash * 59 + field
                // hash. A null field is skipped rather than counted as zero.
                int hashCode = 41;
                if (this.TableName != null)
                    hashCode = (hashCode * 59) + this.TableName.GetHashCode();
                if (this.TableAlias != null)
                    hashCode = (hashCode * 59) + this.TableAlias.GetHashCode();
                // RelationshipType is folded in without a null check, in contrast to the other
                // fields.
                hashCode = (hashCode * 59) + this.RelationshipType.GetHashCode();
                if (this.FeatureServiceProperties != null)
                    hashCode = (hashCode * 59) + this.FeatureServiceProperties.GetHashCode();
                if (this.ExtendedPropertyDefinitions != null)
                    hashCode = this.ExtendedPropertyDefinitions.Aggregate(hashCode * 59, (h, item) => (h * 59) + (item == null ? 0 : item.GetHashCode()));
                if (this.JobTemplates != null)
                    hashCode = this.JobTemplates.Aggregate(hashCode * 59, (h, item) => (h * 59) + (item == null ? 0 : item.GetHashCode()));
                return hashCode;
            }
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            // This reports no errors, so the constructor's null checks are the only rules
            // enforced. Instances built by JSON deserialization go through the protected
            // parameterless constructor and skip those checks.
            yield break;
        }
    }
}
