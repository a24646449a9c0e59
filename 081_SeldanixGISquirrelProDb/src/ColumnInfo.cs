namespace Seldanix.GISquirrel.Pro.Db
{
    /// <summary>
    /// One column of a table or view as the database's catalog describes it.
    /// </summary>
    public class ColumnInfo
    {
        public string TableSchema { get; set; }
        public string TableName { get; set; }
        public string ColumnName { get; set; }
        public string DataType { get; set; }
        public bool IsNullable { get; set; }
        public string ColumnDefault { get; set; }
        public int? CharacterMaximumLength { get; set; }
        public int? CharacterOctetLength { get; set; }
        public int? NumericPrecision { get; set; }
        public IndexType IndexType { get; set; }
        public SpecialColumn SpecialColumn { get; set; }

        /// <summary>Position of the column in its table, from 1.</summary>
        public int OrdinalPosition { get; set; }
    }
}
