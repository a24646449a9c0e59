/*
 * Plain holder of four public, mutable editor tuning values, each initialized to a fixed default.
 */
using ikvm.@internal;
using java.io;
using java.lang;

namespace com.esri.tool
{
    public class Editor3DConfig : Object
    {
        public float handleSize = 16f;
        public int pickingRectSize = 6;
        public long moveToolDelayMs = 1000L;
        public float offsetHandleLength = 32f;

    }
}
