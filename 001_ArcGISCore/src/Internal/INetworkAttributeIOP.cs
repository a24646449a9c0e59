/*
 * Declares a COM interface that reads a network attribute's properties and its per-source
 * evaluator assignments from a native handle. Both members return void, so every result arrives
 * through out parameters, and a failing HRESULT is raised as an exception.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Core.Data.UtilityNetwork;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
    [ComImport, EditorBrowsable(EditorBrowsableState.Never)]
    [Guid("7B77BC08-BAB2-426D-98AF-5778BAFB3919")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface INetworkAttributeIOP
    {
        /// <summary>
        /// creationTime comes back as object, marshaled from a VARIANT, so the native side sets its
        /// managed type.
        /// </summary>
        void NetworkAttribute_GetNetworkAttributeInfo(IntPtr networkAttributeHandle, out string name, out string networkAttributeDataType, out Object creationTime, out bool isInLine, out bool isApportionable, out bool isNullable, out bool isSystemAttribute, out string domainName, out bool isSubstitution, out string networkAttributeToSubstitute);
        /// <summary>
        /// The evaluator types arrive as NetworkEvaluatorType values, which marshal as their
        /// underlying integers, so the enum's numbers must match the native ones.
        /// </summary>
        void NetworkAttribute_GetAssignedNetworkSourceAssignments(IntPtr networkAttributeHandle, out string[] arrayOfAssignedNetworkSourceNames, out NetworkEvaluatorType[] arrayOfEvaluatorTypes, out string[] arrayOfEvaluatorFieldNames);

    }

}
