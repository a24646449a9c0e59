/*
 * Defines the enumerations shared by the contract structs: field roles and property bits for
 * territory data, and choices of distance calculation, area of interest, aggregation, field
 * summary and cluster sorting. Members without explicit values are numbered from 0 in declaration
 * order. Several structs marshal these enums as 32-bit integers, so reordering or inserting
 * members changes what the other side receives.
 */
using System;
using System.Xml.Serialization;

namespace ServiceContracts
{
    internal enum ETDSpecialFieldType
    {
        esriTDSFUnknown,
        esriTDSFID,
        esriTDSFParentID,
        esriTDSFName,
        esriTDSFTerritoryLocked,
        esriTDSFCenterLocked,
        esriTDSFBoundaryLocked
    };

    /// <summary>
    /// Each member except the default is a distinct power of two, so properties combine by bitwise
    /// OR and are tested by AND. For example, esriTDTP_ID | esriTDTP_NAME is 2 | 8 = 10, and the
    /// highest bit, esriTDTP_COLOR, is 1 &lt;&lt; 18 = 262144.
    /// </summary>
    internal enum ETDTProperties
    {
        esriTDTP_DEFAULT = 0,
        esriTDTP_OID = 1 << 0,
        esriTDTP_ID = 1 << 1,
        esriTDTP_PARENT_ID = 1 << 2,
        esriTDTP_NAME = 1 << 3,
        esriTDTP_LOCKED = 1 << 4,
        esriTDTP_BOUNDARY_OID = 1 << 5,
        esriTDTP_BOUNDARY = 1 << 6,
        esriTDTP_BOUNDARY_LOCKED = 1 << 7,
        esriTDTP_CENTER_OID = 1 << 8,
        esriTDTP_CENTER = 1 << 9,
        esriTDTP_CENTER_LOCKED = 1 << 10,
        esriTDTP_CENTER_CLUSTER_OID = 1 << 11,
        esriTDTP_CENTER_CLUSTER = 1 << 12,
        esriTDTP_BOUNDARY_CLUSTER_OID = 1 << 13,
        esriTDTP_BOUNDARY_CLUSTER = 1 << 14,
        esriTDTP_TERR_ERRORS = 1 << 15,
        esriTDTP_FEATURE_ERRORS = 1 << 16,
        esriTDTP_VARIABLES = 1 << 17,
        esriTDTP_COLOR = 1 << 18,
    };

    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    public enum DistanceCalcType { DriveTime, DriveDistance, StraightLine}

    public enum AreaOfInterestType { StdGeo, Layer, FeatureClass, GPValue, Extent }

    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    public enum AggregationType { Sites, StdGeo, H3Hexagons }

    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    public enum AggregationFieldType { Sum, Average, Minimum, Maximum}

    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    public enum ClustersSortType { String, Numeric, NumPlusString }
}
