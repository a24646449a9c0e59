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
    /// Represents an instance of EsriWorkflowModelsRestUpdateAutomationsResult.
    /// </summary>
    [DataContract]
            [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    internal class UpdateAutomationsResult :  IEquatable<UpdateAutomationsResult>, IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateAutomationsResult" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected UpdateAutomationsResult() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateAutomationsResult" /> class.
        /// Initializes a new instance of the <see cref="UpdateAutomationsResult" />class.
        /// </summary>
        /// <param name="success">success.</param>
        /// <param name="message">message.</param>
        /// <param name="automationIds">automationIds.</param>
        public UpdateAutomationsResult(bool success = default(bool), string message = default(string), List<string> automationIds = default(List<string>))
        {
            // None of the arguments is checked. Message and AutomationIds may be null, and Success
            // defaults to false.
            this.Success = success;
            this.Message = message;
            this.AutomationIds = automationIds;
        }
        
        /// <summary>
        /// Gets or Sets Success
        /// </summary>
        [DataMember(Name="success", EmitDefaultValue=true)]
        public bool Success { get; set; }

        /// <summary>
        /// Gets or Sets Message
        /// </summary>
        [DataMember(Name="message", EmitDefaultValue=true)]
        public string Message { get; set; }

        /// <summary>
        /// Gets or Sets AutomationIds
        /// </summary>
        [DataMember(Name="automationIds", EmitDefaultValue=true)]
        public List<string> AutomationIds { get; set; }

        

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("class UpdateAutomationsResult {\n");
            // A bool appends as True or False.
            sb.Append("  Success: ").Append(Success).Append("\n");
            sb.Append("  Message: ").Append(Message).Append("\n");
            // This writes the list's type name, not the automation ids.
            sb.Append("  AutomationIds: ").Append(AutomationIds).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }

        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // success is always written, even when false, because EmitDefaultValue is true. A null
            // message or id list is written as null.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            return this.Equals(input as UpdateAutomationsResult);
        }

        /// <summary>
        /// Returns true if UpdateAutomationsResult instances are equal
        /// </summary>
        /// <param name="input">Instance of UpdateAutomationsResult to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(UpdateAutomationsResult input)
        {
            if (input == null)
                return false;

            // Success compares by value. Message compares by string value, and two null messages
            // match. AutomationIds must hold the same ids in the same order.
            return 
                (
                    this.Success == input.Success ||
                    this.Success.Equals(input.Success)
                ) && 
                (
                    this.Message == input.Message ||
                    (this.Message != null &&
                    this.Message.Equals(input.Message))
                ) && 
                (
                    this.AutomationIds == input.AutomationIds ||
                    this.AutomationIds != null &&
                    input.AutomationIds != null &&
                    this.AutomationIds.SequenceEqual(input.AutomationIds)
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
                // A bool hashes to 1 for true and 0 for false. With Success true and both other
                // fields null, the hash is 41 * 59 + 1 = 2420.
                hashCode = (hashCode * 59) + this.Success.GetHashCode();
                if (this.Message != null)
                    hashCode = (hashCode * 59) + this.Message.GetHashCode();
                if (this.AutomationIds != null)
                    hashCode = (hashCode * 59) + this.AutomationIds.Aggregate(17, (h, id) => unchecked((h * 31) + (id != null ? id.GetHashCode() : 0)));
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
