/*
 * Holds a static degree-to-radian conversion.
 */
using System;

using IKVM.Attributes;


using Console = System.Console;
namespace com.esri.texture.preparation.rectify.geom3D{
    [IKVM.Attributes.ModifiersAttribute(IKVM.Attributes.Modifiers.Super, true)]
    internal class Vectors : java.lang.Object
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [LineNumberTable(6)]
        public Vectors()
        {
        }
        
        [LineNumberTable(8)]
        public static float toRad(float deg)
        {
            // Multiplies in double before narrowing to float; 180 becomes about 3.1415927 and 90
            // about 1.5707964.
            return (float)((double)deg * 3.141592653589793 / 180.0);
        }
    }
}
