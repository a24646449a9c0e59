/*
 * Creates UI handles for a cursor and a position, and writes them into a list the caller supplies.
 */
using com.esri.tool;
using com.esri.math;
using System.Collections.Generic;
using com.esri.lib3d.ui3d;

namespace com.esri.lib3d.ui3d
{
    internal interface IHandleCreator
    {
        void Create(C3DCursor cursor, Vector3Df position, List<UI3DAbstractHandle> result);
    }
}
