/*
 * Holds the add-in's fixed English user texts as static get-only string properties, each set once
 * by its initializer when the class is first used and never reassigned afterwards. Callers read
 * them directly. Texts with placeholders must be passed to string.Format with at least as many
 * values as their highest index plus one, or formatting throws a FormatException.
 */
namespace Seldanix.GISquirrel.Pro.Db.Properties
{
    /// <summary>
    /// The add-in's texts: names, prompts, progress and error messages. {0}, {1}, ... take the
    /// values that the callers format in.
    /// </summary>
    public static class Resources
    {
        /// <summary>
        /// These short display words hold no placeholders, so they can be shown as they are without
        /// any formatting.
        /// </summary>
        public static string ApplicationName { get; } = "GISquirrel";
        public static string DatabaseConnection { get; } = "Database Connection";
        public static string DatabaseConnections { get; } = "Database Connections";
        public static string FeatureClass { get; } = "Feature Class";
        public static string Table { get; } = "Table";
        public static string Point { get; } = "Point";
        public static string Multipoint { get; } = "Multipoint";
        public static string Polyline { get; } = "Polyline";
        public static string Polygon { get; } = "Polygon";
        public static string Unknown { get; } = "Unknown";
        /// <summary>
        /// This is a column name rather than display text. Settings.Default.LockedByColumn starts
        /// with the same value but can be changed at run time, while this one cannot, so the two
        /// can differ.
        /// </summary>
        public static string LockedByColumn { get; } = "locked_by";

        public static string ErrorInvalidFeatureLayer { get; } = "The layer is not a valid feature layer.";
        /// <summary>
        /// The three placeholders sit side by side with no separator, so any dot or quoting between
        /// the parts must come from the values themselves. Formatted with "public", "." and
        /// "roads", it reads "The spatial index on public.roads could not be created."
        /// </summary>
        public static string ErrorMessageCreateSpatialIndex { get; } = "The spatial index on {0}{1}{2} could not be created.";
        public static string ErrorMessageNoSqlSource { get; } = "There is no SQL statement to check.";
        public static string ErrorMessageNoViewName { get; } = "The view has no name.";
        public static string ErrorMessageSqlInvalid { get; } = "The SQL statement is not valid.";
        public static string ErrorMessageViewDoesNoExist { get; } = "The view {0} does not exist.";
        public static string ErrorMessageViewExists { get; } = "The view {0} already exists.";
        public static string ErrorMessageViewNoGeometryColumn { get; } = "The view has no geometry column.";
        public static string ErrorMessageViewNoIntKeyColumn { get; } = "The view has no integer key column.";
        /// <summary>
        /// The argument order is field first, then layer. Formatting with "name" and "roads" reads
        /// "The field name is missing from the layer roads."
        /// </summary>
        public static string ErrorMissingField { get; } = "The field {0} is missing from the layer {1}.";
        public static string ErrorNoDatabaseConnection { get; } = "There is no database connection.";
        public static string ErrorNoObjectName { get; } = "No object name was given.";
        public static string ErrorObjectPermission { get; } = "You lack the permission this object needs.";
        public static string ErrorObjectPermissions { get; } = "You lack the permissions these objects need.";
        public static string ErrorOpenDatabaseConnection { get; } = "The database connection could not be opened.";
        public static string ErrorPostGIS { get; } = "PostGIS is not installed in {0}.";
        public static string ErrorSpatialIndex { get; } = "The spatial index could not be built.";
        public static string ErrorTableNotFound { get; } = "The table {0} was not found.";
        public static string ErrorUnknownDatabaseType { get; } = "The database type {0} is not known.";
        public static string ErrorViewDefiniton { get; } = "The view definition could not be read.";
        public static string ErrorViewNoGeometryColumn { get; } = "The view has no geometry column.";
        public static string ErrorViewNoIntegerKeyColumn { get; } = "The view has no integer key column.";
        public static string ErrorViewNoName { get; } = "The view has no name.";
        public static string ErrorViewNoSql { get; } = "The view has no SQL statement.";

        public static string MessageAddingLayer { get; } = "Adding layer {0}...";
        public static string MessageMakeValid { get; } = "Invalid geometries were made valid.";
        /// <summary>
        /// Three values are needed, in the order domain, column, then store. Passing only two makes
        /// string.Format throw.
        /// </summary>
        public static string MessageSameDomain { get; } = "The domain {0} of {1} is already stored in {2}.";
        public static string MessageSameLookupTable { get; } = "The lookup table {0} already holds the domain {1} of {2}.";
        public static string MessageSqlSyntxVerified { get; } = "The SQL syntax was checked.";
        public static string MesssageOpeningDatabase { get; } = "Opening database {0}...";

        /// <summary>
        /// The progress texts appear during data transfer. The texts with a placeholder take the
        /// name or counts that the caller formats in.
        /// </summary>
        public static string ProgressCancelButtonText { get; } = "Cancel";
        public static string ProgressCancelledMessage { get; } = "Cancelled.";
        public static string ProgressMessageLoading { get; } = "Loading...";
        public static string ProgressTableStatus { get; } = "Table {0}";
        /// <summary>
        /// Formatted with 250 and 1000, this reads "250 of 1000", so the argument order decides
        /// which number comes first.
        /// </summary>
        public static string ProgressTempateLoadingFeatureCount { get; } = "{0} of {1}";
        public static string ProgressTemplateLoading { get; } = "Loading {0}...";
        public static string ProgressTitleTransferring { get; } = "Transferring data";

        /// <summary>
        /// Each prompt is phrased as a yes/no question, and its placeholder takes the name of the
        /// object asked about.
        /// </summary>
        public static string PromptCreateDomainsTable { get; } = "The domains table {0} does not exist. Create it?";
        public static string PromptCreateMetadataTable { get; } = "The metadata table {0} does not exist. Create it?";
        /// <summary>
        /// As with the error text above, {0} and {1} are joined directly, so the caller supplies
        /// any separator between them.
        /// </summary>
        public static string PromptCreateSpatialIndex { get; } = "{0}{1} has no spatial index. Create it?";
        public static string PromptDropLookupTable { get; } = "Drop the lookup table {0}?";
        public static string PromptRebuildSpatialIndex { get; } = "Rebuild the spatial index of {0}?";
        /// <summary>
        /// Two values are needed: {0} takes the lookup table and {1} takes the field.
        /// </summary>
        public static string PromptReuseLookupTable { get; } = "Use the lookup table {0} for the field {1}?";
        public static string PromptSpatialIndex { get; } = "Create a spatial index on {0}?";
    }
}
