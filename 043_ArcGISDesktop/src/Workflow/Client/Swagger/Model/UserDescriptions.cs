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
    /// Represents an instance of EsriWorkflowModelsPortalUserDescriptions.
    /// </summary>
    [DataContract]
            [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    internal class UserDescriptions :  IEquatable<UserDescriptions>, IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UserDescriptions" /> class.
        /// Initializes a new instance of the <see cref="UserDescriptions" />class.
        /// </summary>
        /// <param name="users">users.</param>
        public UserDescriptions(List<EsriWorkflowModelsPortalUserDescription> users = default(List<EsriWorkflowModelsPortalUserDescription>))
        {
            // There is no null check, so Users may be null or empty. Both forms are kept as they
            // are.
            this.Users = users;
        }
        
        /// <summary>
        /// Gets or Sets Users
        /// </summary>
        [DataMember(Name="users", EmitDefaultValue=true)]
        public List<EsriWorkflowModelsPortalUserDescription> Users { get; set; }

        

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("class UserDescriptions {\n");
            // This writes the list's type name, not the user descriptions.
            sb.Append("  Users: ").Append(Users).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }

        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // A null Users list is written as "users": null, because EmitDefaultValue is true.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            return this.Equals(input as UserDescriptions);
        }

        /// <summary>
        /// Returns true if UserDescriptions instances are equal
        /// </summary>
        /// <param name="input">Instance of UserDescriptions to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(UserDescriptions input)
        {
            if (input == null)
                return false;

            // A null list and an empty list do not match. Non-null lists must hold equal users in
            // the same order.
            return 
                (
                    this.Users == input.Users ||
                    this.Users != null &&
                    input.Users != null &&
                    this.Users.SequenceEqual(input.Users)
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
                // With Users null, the hash is 41.
                if (this.Users != null)
                    foreach (var user in this.Users)
                        hashCode = (hashCode * 59) + (user == null ? 0 : user.GetHashCode());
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
