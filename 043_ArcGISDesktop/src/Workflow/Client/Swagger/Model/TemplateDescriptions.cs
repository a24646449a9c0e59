using System;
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
    /// Represents an instance of EsriWorkflowModelsRestTemplateDescriptions.
    /// </summary>
    [DataContract]
            [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    internal class TemplateDescriptions :  IEquatable<TemplateDescriptions>, IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateDescriptions" /> class.
        /// Initializes a new instance of the <see cref="TemplateDescriptions" />class.
        /// </summary>
        /// <param name="templates">templates.</param>
        public TemplateDescriptions(List<EsriWorkflowModelsRestTemplateDescription> templates = default(List<EsriWorkflowModelsRestTemplateDescription>))
        {
            // There is no null check, so Templates may be null or empty. Both forms are kept as
            // they are.
            this.Templates = templates;
        }
        
        /// <summary>
        /// Gets or Sets Templates
        /// </summary>
        [DataMember(Name="templates", EmitDefaultValue=true)]
        public List<EsriWorkflowModelsRestTemplateDescription> Templates { get; set; }

        

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("class TemplateDescriptions {\n");
            // This writes the list's type name, not the template descriptions.
            sb.Append("  Templates: ").Append(Templates).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }

        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // A null Templates list is written as "templates": null, because EmitDefaultValue is
            // true.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            return this.Equals(input as TemplateDescriptions);
        }

        /// <summary>
        /// Returns true if TemplateDescriptions instances are equal
        /// </summary>
        /// <param name="input">Instance of TemplateDescriptions to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(TemplateDescriptions input)
        {
            if (input == null)
                return false;

            // A null list and an empty list do not match. Non-null lists must hold equal items in
            // the same order.
            return 
                (
                    this.Templates == input.Templates ||
                    this.Templates != null &&
                    input.Templates != null &&
                    this.Templates.SequenceEqual(input.Templates)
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
                // With Templates null, the hash is 41.
                if (this.Templates != null)
                    foreach (var template in this.Templates)
                        hashCode = (hashCode * 59) + (template == null ? 0 : template.GetHashCode());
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
