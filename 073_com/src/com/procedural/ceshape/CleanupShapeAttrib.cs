/*
 * Holds the option set for a shape cleanup pass: nine on/off switches, an optional integer filter
 * list for edge intersection, and two float tolerances. The constructor fills in the defaults, and
 * each switch then has a matching set and get method that only writes or reads its private field.
 * The setters check nothing and are independent, so they can be called in any order. The
 * tolerances are public fields, and the filter has a setter but no getter, so code in the same
 * assembly reads it directly.
 */
using IKVM.Attributes;
using org.renleza.collections;

namespace com.procedural.ceshape
{
    /// Shape cleanup attribute
    [Modifiers(IKVM.Attributes.Modifiers.Super, true)]
    internal class CleanupShapeAttrib : java.lang.Object
    {
        /// <summary>
        /// Each switch is private and is reachable only through its own set and get pair; its
        /// starting value comes from the constructor.
        /// </summary>
        private bool MERGEVERTICES;
        private bool REMOVEVERTICESCOLINEAR;
        private bool REMOVEEDGESCOPLANAR;
        private bool KEEPUVS;
        private bool REMOVEFACESDOUBLE;
        private bool REMOVEFACESZERO;
        private bool INTERSECTEDGES;
        /// <summary>
        /// Starts as null; setEdgeIntersectFilter stores whatever reference it is given, so the
        /// list stays shared with the caller.
        /// </summary>
        internal IntList edgeIntersectFilter;
        private bool SPLITCOPLANAR;
        private bool CONFORMNORMALS;
        /// Distance tolerance, units irrelevant
        public float DISTANCETOL;
        /// Angle tolerance, in degrees
        public float ANGLETOL;

        /// <summary>
        /// Six switches start enabled (merge, colinear vertex removal, coplanar edge removal,
        /// double and zero face removal, keep UVs), three start disabled, and the tolerances start
        /// at 0.1 and 1.5.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining), LineNumberTable(new byte[] { 159, 140, 66, 233, 160, 84, 232, 159, 173, 104, 104, 104, 104, 104, 104, 104, 104, 108, 108, 104
        })]
        public CleanupShapeAttrib()
        {
            edgeIntersectFilter = null;
            MERGEVERTICES = true;
            REMOVEVERTICESCOLINEAR = true;
            REMOVEEDGESCOPLANAR = true;
            REMOVEFACESDOUBLE = true;
            REMOVEFACESZERO = true;
            // These three options stay off unless their setters are called with true.
            INTERSECTEDGES = false;
            SPLITCOPLANAR = false;
            CONFORMNORMALS = false;
            DISTANCETOL = 0.1f;
            ANGLETOL = 1.5f;
            KEEPUVS = true;
        }

        [LineNumberTable(new byte[] { 159, 121, 161, 67, 104 })]
        public virtual void setINTERSECTEDGES(bool enabled)
        {
            // The round trip through an int gives back the same value, so true stores true and
            // false stores false.
            int num = (enabled ? 1 : 0);
            INTERSECTEDGES = num != 0;
        }

        [LineNumberTable(new byte[] { 159, 117, 161, 67, 104 })]
        public virtual void setSPLITCOPLANAR(bool enabled)
        {
            int num = (enabled ? 1 : 0);
            SPLITCOPLANAR = num != 0;
        }

        /// <summary>
        /// Passing null puts the filter back to its constructor default.
        /// </summary>
        [LineNumberTable(new byte[] { 159, 119, 162, 104 })]
        public virtual void setEdgeIntersectFilter(IntList f)
        {
            edgeIntersectFilter = f;
        }

        [LineNumberTable(new byte[] { 159, 133, 97, 67, 104 })]
        public virtual void setREMOVEVERTICESCOLINEAR(bool enabled)
        {
            int num = (enabled ? 1 : 0);
            REMOVEVERTICESCOLINEAR = num != 0;
        }

        [LineNumberTable(new byte[] { 159, 128, 97, 67, 104 })]
        public virtual void setKEEPUVS(bool enabled)
        {
            int num = (enabled ? 1 : 0);
            KEEPUVS = num != 0;
        }

        [LineNumberTable(new byte[] { 159, 126, 161, 67, 104 })]
        public virtual void setREMOVEFACESDOUBLE(bool enabled)
        {
            int num = (enabled ? 1 : 0);
            REMOVEFACESDOUBLE = num != 0;
        }

        [LineNumberTable(new byte[] { 159, 123, 97, 67, 104 })]
        public virtual void setREMOVEFACESZERO(bool enabled)
        {
            int num = (enabled ? 1 : 0);
            REMOVEFACESZERO = num != 0;
        }

        [LineNumberTable(new byte[] { 159, 114, 97, 67, 104 })]
        public virtual void setCONFORMNORMALS(bool enabled)
        {
            int num = (enabled ? 1 : 0);
            CONFORMNORMALS = num != 0;
        }

        [LineNumberTable(new byte[] { 159, 131, 161, 67, 104 })]
        public virtual void setREMOVEEDGESCOPLANAR(bool enabled)
        {
            int num = (enabled ? 1 : 0);
            REMOVEEDGESCOPLANAR = num != 0;
        }

        [LineNumberTable(new byte[] { 159, 136, 161, 67, 104 })]
        public virtual void setMERGEVERTICES(bool enabled)
        {
            int num = (enabled ? 1 : 0);
            MERGEVERTICES = num != 0;
        }

        /// <summary>
        /// Each getter returns the stored flag as it is, which is the constructor default until the
        /// matching setter has been called.
        /// </summary>
        [LineNumberTable(23)]
        public virtual bool getMERGEVERTICES()
        {
            return MERGEVERTICES;
        }

        [LineNumberTable(43)]
        public virtual bool getREMOVEEDGESCOPLANAR()
        {
            return REMOVEEDGESCOPLANAR;
        }

        [LineNumberTable(53)]
        public virtual bool getKEEPUVS()
        {
            return KEEPUVS;
        }

        [LineNumberTable(33)]
        public virtual bool getREMOVEVERTICESCOLINEAR()
        {
            return REMOVEVERTICESCOLINEAR;
        }

        [LineNumberTable(63)]
        public virtual bool getREMOVEFACESDOUBLE()
        {
            return REMOVEFACESDOUBLE;
        }

        [LineNumberTable(73)]
        public virtual bool getREMOVEFACESZERO()
        {
            return REMOVEFACESZERO;
        }

        /// <summary>
        /// Reports only the switch, not whether a filter list has also been set.
        /// </summary>
        [LineNumberTable(83)]
        public virtual bool getINTERSECTEDGES()
        {
            return INTERSECTEDGES;
        }

        [LineNumberTable(99)]
        public virtual bool getSPLITCOPLANAR()
        {
            return SPLITCOPLANAR;
        }

        /// <summary>
        /// Stays false unless setCONFORMNORMALS(true) has been called.
        /// </summary>
        [LineNumberTable(109)]
        public virtual bool getCONFORMNORMALS()
        {
            return CONFORMNORMALS;
        }
    }
}
