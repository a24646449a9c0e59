/*
 * Holds a read-only pair of telecom unit values, plus the object ID and global ID of the row they
 * came from when known. The two shorter constructors set ObjectID to -1, and the parameterless one
 * also sets both units to -1. default(TelecomUnitValues) skips that constructor and yields zeros
 * and a null GlobalID.
 */
namespace ArcGIS.Core.Internal.Data.UtilityNetwork.Telecom
{
    internal readonly struct TelecomUnitValues
    {
        public TelecomUnitValues()
        {
            FirstUnit = -1;
            LastUnit = -1;
            ObjectID = -1;
            GlobalID = string.Empty;
        }

        public TelecomUnitValues(short firstUnit, short lastUnit)
        {
            FirstUnit = firstUnit;
            LastUnit = lastUnit;
            ObjectID = -1;
            GlobalID = string.Empty;
        }

        public TelecomUnitValues(short firstUnit, short lastUnit, long objectID, string globalID)
        {
            FirstUnit = firstUnit;
            LastUnit = lastUnit;
            ObjectID = objectID;
            GlobalID = globalID;
        }

        internal short FirstUnit { get; }

        internal short LastUnit { get; }

        internal long ObjectID { get; }

        internal string GlobalID { get; }
    }
}
