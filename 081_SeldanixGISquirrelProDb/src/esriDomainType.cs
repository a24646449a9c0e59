/*
 * Domain kinds numbered from 1, so zero, the default value, names no member.
 */
namespace Seldanix.GISquirrel.Pro.Db;
public enum esriDomainType
{
    esriDTRange = 1,
    esriDTCodedValue = 2,
    esriDTString = 3,
}
