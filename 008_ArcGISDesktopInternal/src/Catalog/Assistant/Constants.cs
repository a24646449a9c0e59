/*
 * Fixed English message prefixes for catalog assistant actions. Most come in pairs: an in-progress
 * 'Opening ... for:' text and a matching 'Could not open ... for:' failure text. Every value ends
 * with a colon, leaving the subject to follow it.
 */
namespace ArcGIS.Desktop.Internal.Catalog.Assistant
{
    /// <summary>
    /// These are public const fields, so their text is compiled into every referencing assembly;
    /// changing a value needs those assemblies rebuilt to pick it up.
    /// </summary>
    public static class Constants
    {
        public const string OpeningFieldsViewFor = "Opening fields view for:";
        public const string CouldNotOpenFieldsViewFor = "Could not open fields view for:";

        public const string OpeningSubtypesViewFor = "Opening subtypes view for:";
        public const string CouldNotOpenSubtypesViewFor = "Could not open subtypes view for:";

        public const string OpeningAttributeRulesViewFor = "Opening attribute rules view for:";
        public const string CouldNotOpenAttributeRulesViewFor = "Could not open attribute rules view for:";

        public const string OpeningContingentValuesViewFor = "Opening contingent values view for:";
        public const string CouldNotOpenContingentValuesViewFor = "Could not open contingent values view for:";

        public const string OpeningDomainsViewFor = "Opening domains view for:";
        public const string CouldNotOpenDomainsViewFor = "Could not open domains view for:";

        /// <summary>
        /// Standalone failure texts without an 'Opening' partner start here.
        /// </summary>
        public const string CouldNotGetWorkspaceFor = "Could not get workspace for:";

        public const string NotSupportedOnThisWorkspaceType = "Not supported on this type of workspace:";

        public const string NotSupportedOnThisDatasetType = "Not supported on this type of dataset:";

        public const string OpeningDatabasePropertiesFor = "Opening database properties for:";
        public const string CouldNotOpenDatabasePropertiesFor = "Could not open database properties for:";

        public const string OpeningDatasetPropertiesFor = "Opening dataset properties for:";
        public const string CouldNotOpenDatasetPropertiesFor = "Could not open dataset properties for:";

        public const string OpeningManageDatasetPropertiesFor = "Opening manage dataset properties for:";
        public const string CouldNotOpenManageDatasetPropertiesFor = "Could not open manage dataset properties for:";

        /// <summary>
        /// The name and the text differ: the name says the dataset is not registered, while the
        /// message says geodatabase functionality is unsupported on unregistered tables.
        /// </summary>
        public const string DatasetIsNotRegisteredWithGdb = "Geodatabase functionality is not supported on unregistered tables:";

        public const string WorkspaceDoesNotSupportBranchVersioning = "The workspace does not support branch versioning:";

        /// <summary>
        /// Here the failure text comes before its in-progress partner, the reverse of the other
        /// pairs, and the wizard name is wrapped in single quotes.
        /// </summary>
        public const string CouldNotOpenCreateFeatureClassWizard = "Could not open 'Create Feature Class Wizard' for:";
        public const string OpeningCreateFeatureClassWizard = "Opening 'Create Feature Class Wizard' for:";
    }
}
