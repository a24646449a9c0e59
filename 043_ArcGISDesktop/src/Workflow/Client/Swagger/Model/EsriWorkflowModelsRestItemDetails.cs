using System.Linq;
using OpenAPIDateConverter = ArcGIS.Desktop.Workflow.Client.Swagger.Client.OpenAPIDateConverter;

namespace ArcGIS.Desktop.Workflow.Client.Swagger.Model
{
    /// <summary>
    /// EsriWorkflowModelsRestItemDetails
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [System.Runtime.Serialization.DataContract]
    internal class EsriWorkflowModelsRestItemDetails : System.IEquatable<EsriWorkflowModelsRestItemDetails>, System.ComponentModel.DataAnnotations.IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EsriWorkflowModelsRestItemDetails" /> class.
        /// </summary>
        [Newtonsoft.Json.JsonConstructorAttribute]
        protected EsriWorkflowModelsRestItemDetails() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="EsriWorkflowModelsRestItemDetails" /> class.
        /// </summary>
        /// <param name="itemVersion">Version number (required).</param>
        /// <param name="upgradeAvailable">Upgrade available (required).</param>
        /// <param name="isOldestAllowedVersion">Is Oldest allowed version (required).</param>
        /// <param name="allowUnsecureWebhooks">Allow unsecure webhooks (required).</param>
        /// <param name="customSMTP">Custom SMTP setup (required).</param>
        /// <param name="settings">settings.</param>
        public EsriWorkflowModelsRestItemDetails(string itemVersion = default(string), bool upgradeAvailable = default(bool), bool isOldestAllowedVersion = default(bool), bool allowUnsecureWebhooks = default(bool), bool customSMTP = default(bool), System.Collections.Generic.List<EsriWorkflowModelsDaDataStoreSettingValue> settings = default(System.Collections.Generic.List<EsriWorkflowModelsDaDataStoreSettingValue>))
        {
            // to ensure "itemVersion" is required (not null)
            if (itemVersion == null)
            {
                // This check runs only in this constructor. Newtonsoft builds instances through
                // the protected parameterless constructor, and neither that constructor nor the
                // public setter checks ItemVersion. So ItemVersion can still be null later, and
                // Equals and GetHashCode both allow for that.
                throw new System.IO.InvalidDataException("itemVersion is a required property for EsriWorkflowModelsRestItemDetails and cannot be null");
            }
            else
            {
                this.ItemVersion = itemVersion;
            }
            this.UpgradeAvailable = upgradeAvailable;
            this.IsOldestAllowedVersion = isOldestAllowedVersion;
            this.AllowUnsecureWebhooks = allowUnsecureWebhooks;
            this.CustomSMTP = customSMTP;
            // Settings is optional and null is kept. The list is stored as passed, not copied, so
            // later changes the caller makes show through here.
            this.Settings = settings;
            this.Settings = settings;
        }

        /// <summary>
        /// Version number
        /// </summary>
        /// <value>Version number</value>
        [System.Runtime.Serialization.DataMember(Name = "itemVersion", EmitDefaultValue = true)]
        public string ItemVersion { get; set; }

        /// <summary>
        /// Upgrade available
        /// </summary>
        /// <value>Upgrade available</value>
        [System.Runtime.Serialization.DataMember(Name = "upgradeAvailable", EmitDefaultValue = true)]
        public bool UpgradeAvailable { get; set; }

        /// <summary>
        /// Is Oldest allowed version
        /// </summary>
        /// <value>Is Oldest allowed version</value>
        [System.Runtime.Serialization.DataMember(Name = "isOldestAllowedVersion", EmitDefaultValue = true)]
        public bool IsOldestAllowedVersion { get; set; }

        /// <summary>
        /// Allow unsecure webhooks
        /// </summary>
        /// <value>Allow unsecure webhooks</value>
        [System.Runtime.Serialization.DataMember(Name = "allowUnsecureWebhooks", EmitDefaultValue = true)]
        public bool AllowUnsecureWebhooks { get; set; }

        /// <summary>
        /// Custom SMTP setup
        /// </summary>
        /// <value>Custom SMTP setup</value>
        [System.Runtime.Serialization.DataMember(Name = "customSMTP", EmitDefaultValue = true)]
        public bool CustomSMTP { get; set; }

        /// <summary>
        /// Gets or Sets Settings
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "settings", EmitDefaultValue = true)]
        public System.Collections.Generic.List<EsriWorkflowModelsDaDataStoreSettingValue> Settings { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("class EsriWorkflowModelsRestItemDetails {\n");
            sb.Append("  ItemVersion: ").Append(ItemVersion).Append("\n");
            sb.Append("  UpgradeAvailable: ").Append(UpgradeAvailable).Append("\n");
            sb.Append("  IsOldestAllowedVersion: ").Append(IsOldestAllowedVersion).Append("\n");
            sb.Append("  AllowUnsecureWebhooks: ").Append(AllowUnsecureWebhooks).Append("\n");
            sb.Append("  CustomSMTP: ").Append(CustomSMTP).Append("\n");
            // Appending a list writes its type name, not its items. A null value writes nothing
            // after the label.
            sb.Append("  Settings: ").Append(Settings).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }

        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // JSON names come from the DataMember names. Because EmitDefaultValue is true, false
            // flags and null values are still written out.
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // A null or an object of another type becomes null through as, so the result is false.
            return Equals(input as EsriWorkflowModelsRestItemDetails);
        }

        /// <summary>
        /// Returns true if EsriWorkflowModelsRestItemDetails instances are equal
        /// </summary>
        /// <param name="input">Instance of EsriWorkflowModelsRestItemDetails to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(EsriWorkflowModelsRestItemDetails input)
        {
            if (input == null)
            {
                return false;
            }
            // Strings compare by value. Settings match only when both are null, both are the same
            // list, or both hold equal elements in the same order. A null list never equals an
            // empty one.
            return
                (
                    this.ItemVersion == input.ItemVersion ||
                    (this.ItemVersion != null &&
                    this.ItemVersion.Equals(input.ItemVersion))
                ) &&
                (
                    this.UpgradeAvailable == input.UpgradeAvailable ||
                    this.UpgradeAvailable.Equals(input.UpgradeAvailable)
                ) &&
                (
                    this.IsOldestAllowedVersion == input.IsOldestAllowedVersion ||
                    this.IsOldestAllowedVersion.Equals(input.IsOldestAllowedVersion)
                ) &&
                (
                    this.AllowUnsecureWebhooks == input.AllowUnsecureWebhooks ||
                    this.AllowUnsecureWebhooks.Equals(input.AllowUnsecureWebhooks)
                ) &&
                (
                    this.CustomSMTP == input.CustomSMTP ||
                    this.CustomSMTP.Equals(input.CustomSMTP)
                ) &&
                (
                    this.Settings == input.Settings ||
                    this.Settings != null &&
                    input.Settings != null &&
                    this.Settings.SequenceEqual(input.Settings)
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // unchecked lets the multiply-and-add wrap past the int range instead of throwing,
            // which happens easily once a string hash is mixed in.
            unchecked // Overflow is fine, just wrap
            {
                // Seed 41, factor 59. A null field is skipped rather than mixed in, and a bool
                // adds 0 for false and 1 for true. With ItemVersion and Settings null and all four
                // flags false, the value runs 41, 2419, 142721, 8420539, 496811801; with all four
                // flags true it ends at 497020721. The hash reads mutable properties, so an
                // instance must not change while it is a hash set member or dictionary key.
                int hashCode = 41;
                if (this.ItemVersion != null)
                {
                    hashCode = (hashCode * 59) + this.ItemVersion.GetHashCode();
                }
                hashCode = (hashCode * 59) + this.UpgradeAvailable.GetHashCode();
                hashCode = (hashCode * 59) + this.IsOldestAllowedVersion.GetHashCode();
                hashCode = (hashCode * 59) + this.AllowUnsecureWebhooks.GetHashCode();
                hashCode = (hashCode * 59) + this.CustomSMTP.GetHashCode();
                if (this.Settings != null)
                {
                    foreach (var setting in this.Settings)
                    {
                        hashCode = (hashCode * 59) + (setting == null ? 0 : setting.GetHashCode());
                    }
                }
                return hashCode;
            }
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        System.Collections.Generic.IEnumerable<System.ComponentModel.DataAnnotations.ValidationResult> System.ComponentModel.DataAnnotations.IValidatableObject.Validate(System.ComponentModel.DataAnnotations.ValidationContext validationContext)
        {
            // This yields no results, so DataAnnotations validation always passes for this type.
            // The null rule is enforced only at construction.
            yield break;
        }
    }

}
