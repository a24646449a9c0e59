/*
 * Internal names for fields of table column metadata, numbered consecutively from 0 to 11 in the
 * order they are declared.
 */
namespace Seldanix.GISquirrel.Pro.Db
{
    internal enum InformationSchemaColumns
    {
        TABLE_CATALOG = 0,
        TABLE_SCHEMA = 1,
        TABLE_NAME = 2,
        COLUMN_NAME = 3,
        ORDINAL_POSITION = 4,
        COLUMN_DEFAULT = 5,
        IS_NULLABLE = 6,
        DATA_TYPE = 7,
        CHARACTER_MAXIMUM_LENGTH = 8,
        CHARACTER_OCTET_LENGTH = 9,
        NUMERIC_PRECISION = 10,
        INDEX_TYPE = 11
    }
}
