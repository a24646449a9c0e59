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
    /// Holds the list of table definitions. The public constructor rejects a null list, but a
    /// deserialized instance comes through the protected parameterless constructor and can still
    /// hold null.
    /// </summary>
    [DataContract]
            [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    internal class TableDefinitionsResult :  IEquatable<TableDefinitionsResult>, IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TableDefinitionsResult" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected TableDefinitionsResult() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="TableDefinitionsResult" /> class.
        /// Initializes a new instance of the <see cref="TableDefinitionsResult" />class.
        /// </summary>
        /// <param name="tableDefinitions">tableDefinitions.</param>
        public TableDefinitionsResult(List<TableDefinition> tableDefinitions = default(List<TableDefinition>))
        {
            // to ensure "tableDefinitions" is required (not null)
            if (tableDefinitions == null)
            {
                // Only null throws. An empty list is accepted.
                throw new InvalidDataException("tableDefinitions is a required property for TableDefinitionsResult and cannot be null");
            }
            else
            {
                this.TableDefinitions = tableDefinitions;
            }
            
        }
        
        /// <summary>
        /// Gets or Sets TableDefinitions
        /// </summary>
        [DataMember(Name="tableDefinitions", EmitDefaultValue=true)]
        public List<TableDefinition> TableDefinitions { get; set; }

        

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("class TableDefinitionsResult {\n");
            // This writes the list's type name, not the table definitions in it.
            sb.Append("  TableDefinitions: ").Append(TableDefinitions).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }

        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // EmitDefaultValue=true means a null list is still written, as "tableDefinitions":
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
            return this.Equals(input as TableDefinitionsResult);
        }

        /// <summary>
        /// Returns true if TableDefinitionsResult instances are equal
        /// </summary>
        /// <param name="input">Instance of TableDefinitionsResult to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(TableDefinitionsResult input)
        {
            if (input == null)
                return false;

            // Lists match when they are the same reference or hold equal items in the same order.
            // Each item is compared with TableDefinition.Equals.
            return 
                (
                    this.TableDefinitions == input.TableDefinitions ||
                    this.TableDefinitions != null &&
                    input.TableDefinitions != null &&
                    this.TableDefinitions.SequenceEqual(input.TableDefinitions)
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
                int hashCode = 41;
                // With TableDefinitions null, the hash stays at 41.
                if (this.TableDefinitions != null)
                    foreach (var item in this.TableDefinitions)
                        hashCode = (hashCode * 59) + (item == null ? 0 : item.GetHashCode());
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
            // No validation errors are ever reported for this type.
            yield break;
        }
    }
}
