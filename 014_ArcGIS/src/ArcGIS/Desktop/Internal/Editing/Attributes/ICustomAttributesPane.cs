using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Editing.Attributes
{
    /// <summary>
    /// Defines an embeddable control that can replace the default Inspector control
    /// </summary>
    public interface ICustomAttributesPane
    {
        /// <summary>
        /// Does the control apply to a layer.
        /// </summary>
        /// <returns>true if the control applies to the map member, otherwise false</returns>
        bool Applies(MapMember mapMember);

        /// <summary>
        /// Attributes Pane title.
        /// </summary>
        string Title { get; }

        /// <summary>
        /// Returns whether this control is default AttributesTab
        /// </summary>
        bool IsDefault { get; }

        /// <summary>
        /// Does the pane support multiples. I.e. you can select multiple features and it displays the values all in one.
        /// </summary>
        bool SupportMultiples { get; }

        /// <summary>
        /// The inspector backing the pane; CustomInspector falls back to its IsDirty, validity,
        /// apply and cancel when the pane is not an ICustomInspector.
        /// </summary>
        ArcGIS.Desktop.Editing.Attributes.Inspector Inspector { get; set; }

        /// <summary>
        /// Some inspectors wishes to hide relationship details UI from the CreateFeaturesPane.
        /// This property is used to indicate if the inspector wishes to hide.  A note on the relationship details UI is shown if its hidden
        /// </summary>
        bool HideRelationshipsForLayer { get; set; }
    }
}
