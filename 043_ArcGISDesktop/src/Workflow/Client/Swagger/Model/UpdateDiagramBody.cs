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
    /// Request body for updating a workflow diagram: a deleteDraft flag and the diagram itself.
    /// Neither value is required.
    /// </summary>
    [DataContract]
            [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    internal class UpdateDiagramBody :  IEquatable<UpdateDiagramBody>, IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateDiagramBody" /> class.
        /// Initializes a new instance of the <see cref="UpdateDiagramBody" />class.
        /// </summary>
        /// <param name="deleteDraft">deleteDraft (default to false).</param>
        /// <param name="diagram">diagram.</param>
        public UpdateDiagramBody(bool deleteDraft = default(bool), EsriWorkflowModelsRestDiagramWorkflowDiagram diagram = default(EsriWorkflowModelsRestDiagramWorkflowDiagram))
        {
            // Nothing is checked. Diagram may be null, and DeleteDraft defaults to false.
            this.DeleteDraft = deleteDraft;
            this.Diagram = diagram;
        }
        
        /// <summary>
        /// Gets or Sets DeleteDraft
        /// </summary>
        [DataMember(Name="deleteDraft", EmitDefaultValue=true)]
        public bool DeleteDraft { get; set; }

        /// <summary>
        /// Gets or Sets Diagram
        /// </summary>
        [DataMember(Name="diagram", EmitDefaultValue=true)]
        public EsriWorkflowModelsRestDiagramWorkflowDiagram Diagram { get; set; }

        

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("class UpdateDiagramBody {\n");
            // A bool appends as True or False, and a null Diagram appends nothing.
            sb.Append("  DeleteDraft: ").Append(DeleteDraft).Append("\n");
            sb.Append("  Diagram: ").Append(Diagram).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }

        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // deleteDraft is always sent, even when false, and a null diagram is sent as null,
            // because EmitDefaultValue is true.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            return this.Equals(input as UpdateDiagramBody);
        }

        /// <summary>
        /// Returns true if UpdateDiagramBody instances are equal
        /// </summary>
        /// <param name="input">Instance of UpdateDiagramBody to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(UpdateDiagramBody input)
        {
            if (input == null)
                return false;

            // Two null diagrams match. A null diagram on this side never matches a non-null one.
            return 
                (
                    this.DeleteDraft == input.DeleteDraft ||
                    this.DeleteDraft.Equals(input.DeleteDraft)
                ) && 
                (
                    this.Diagram == input.Diagram ||
                    (this.Diagram != null &&
                    this.Diagram.Equals(input.Diagram))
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
                // A bool hashes to 0 or 1. With DeleteDraft false and Diagram null, the hash is 41
                // * 59 + 0 = 2419; with DeleteDraft true it is 2420.
                hashCode = (hashCode * 59) + this.DeleteDraft.GetHashCode();
                if (this.Diagram != null)
                    hashCode = (hashCode * 59) + this.Diagram.GetHashCode();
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
