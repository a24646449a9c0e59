namespace Seldanix.GISquirrel.Pro.Db.Properties
{
    /// <summary>
    /// The add-in's settings with their default values: column names it adds to tables, name
    /// handling, and command limits.
    /// </summary>
    public sealed class Settings
    {
        public static Settings Default { get; } = new Settings();

        /// <summary>Seconds a database command may run.</summary>
        public int CommandTimeout { get; set; } = 30;

        /// <summary>Values sent to the database in one statement.</summary>
        public int SqlBatchSize { get; set; } = 1000;

        public string ShapeLengthColumn { get; set; } = "shape_length";
        public string ShapeAreaColumn { get; set; } = "shape_area";
        public string LastEditedByColumn { get; set; } = "last_edited_user";
        public string LastEditedDateColumn { get; set; } = "last_edited_date";
        public string LockedByColumn { get; set; } = "locked_by";

        /// <summary>Replaces each character that a database object name may not hold.</summary>
        public string DbObjectNameSanitizer { get; set; } = "_";

        /// <summary>Keeps the case of unquoted names instead of folding them.</summary>
        public bool PreserveIdentifierCase { get; set; } = false;

        /// <summary>Keeps the OGC geometry_columns metadata up to date.</summary>
        public bool MaintainOgcMetadata { get; set; } = true;

        /// <summary>Lets integer columns computed in a view serve as its key.</summary>
        public bool AllowComputedViewKeys { get; set; } = false;
    }
}
