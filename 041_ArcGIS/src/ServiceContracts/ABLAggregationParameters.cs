/*
 * Carries the settings for one aggregation request across an unmanaged boundary as a plain struct:
 * the kind of aggregation, a resolution, two layer identifiers, the field to compute and how to
 * combine its values. Each field's MarshalAs attribute fixes its unmanaged form, so the native
 * side must agree with it field by field, in declaration order.
 */
using System;
using System.Xml.Serialization;

namespace ServiceContracts
{
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    internal struct ABLAggregationParameters
    {
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U4)]
        public AggregationType type;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
        public Int32 resolution;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string stdGeoLayerId;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string mapLayerId;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string fieldToCalculate;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U4)]
        public AggregationFieldType calculationType;
    }
}
