/*
 * An extrude tool that accepts a forced distance and cycles its handles forward or backward.
 */
using com.esri.math;

namespace com.esri.tool
{
    internal interface IExtrudeTool : IForceDistance
    {
        void CycleHandles(bool forward);
    }
}
