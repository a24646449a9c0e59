/*
 * Models a 3D line as a base point plus a unit direction, and projects points onto it and rotates
 * points around it. The constructor takes the direction either as given or as the difference of
 * two points, then normalizes it, which the projection relies on. rotatePoint builds a local frame
 * from that projection and swings the point within it; rotatedPoint runs the same rotation on a
 * copy.
 */
using System;

using IKVM.Attributes;


using Console = System.Console;
namespace com.esri.texture.preparation.rectify.geom3D{
    [IKVM.Attributes.ModifiersAttribute(IKVM.Attributes.Modifiers.Super, true)]
    internal class Straight3Df : java.lang.Object
    {
        /// <summary>
        /// Point the line passes through; projections and rotations are measured from it.
        /// </summary>
        public org.renleza.math.Vector3Df @base;
        
        /// <summary>
        /// Unit length after construction, so the dot product in perpendicular measures true
        /// distance along the line.
        /// </summary>
        public org.renleza.math.Vector3Df dir;
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] { 159, 137, 162, 115 })]
        private void normalizedDirection()
        {
            dir = dir.normalize(null);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] { 159, 130, 130, 121 })]
        public virtual org.renleza.math.Vector3Df perpendicular(org.renleza.math.Vector3Df p)
        {
            // For base (0,0,0), dir (0,0,1) and p (3,4,5), t is 5 and the foot is (0,0,5).
            float t = p.sub(@base).dot(dir);
            return @base.add(dir.mul(t));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] { 
                159, 136, 162, 105, 110, 115, 131, 116, 
                110, 111, 139, 107, 107, 112, 112, 127, 
                17
            })]
        public virtual org.renleza.math.Vector3Df rotatePoint(org.renleza.math.Vector3Df p, float theta)
        {
            org.renleza.math.Vector3Df po1 = perpendicular(p);
            org.renleza.math.Vector3Df n1 = p.sub(po1).normalize();
            // A radial vector this short, as for a point on the line, gives no rotation plane, so
            // p is returned unchanged.
            if ((double)n1.length() <= 1E-20)
            {
                return p;
            }
            // n2 = dir × n1 completes a right-handed frame, so a positive theta turns
            // counterclockwise when seen from the tip of dir.
            org.renleza.math.Vector3Df n2 = dir.cross(n1, null).normalize();
            org.renleza.math.Vector3Df n3 = dir.normalize(null);
            org.renleza.math.Vector3Df ptmp = p.sub(@base);
            float coX1 = ptmp.directionalComponent(n1);
            float coX2 = ptmp.directionalComponent(n2);
            float coDir = ptmp.directionalComponent(n3);
            // With base at the origin, dir along z, p (1,0,5) and theta π/2, the radius 1 swings
            // to about (0,1,5) and the height 5 is kept.
            float x2 = (float)java.lang.Math.cos((double)theta) * coX1;
            float y2 = (float)java.lang.Math.sin((double)theta) * coX1;
            org.renleza.math.Vector3Df newp = @base.add(n1.mul(x2)).add(n2.mul(y2)).add(n3.mul(coDir));
            return p = newp;
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] { 159, 139, 65, 67, 233, 60, 136, 168, 109, 100, 143, 142, 105 })]
        public Straight3Df(org.renleza.math.Vector3Df a, org.renleza.math.Vector3Df b, bool bIsDirection)
        {
            int p3 = ((bIsDirection) ? 1 : 0);
            
            
            @base = null;
            dir = null;
            this.@base = new org.renleza.math.Vector3Df(a);
            if (p3 != 0)
            {
                dir = new org.renleza.math.Vector3Df(b);
            }
            else
            {
                // With two points the direction runs from a to b; for example, (1,1,1) to (1,1,4)
                // gives (0,0,1) once normalized.
                dir = b.sub(a);
            }
            normalizedDirection();
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [LineNumberTable(46)]
        public virtual org.renleza.math.Vector3Df rotatedPoint(org.renleza.math.Vector3Df p, float theta)
        {
            return rotatePoint(new org.renleza.math.Vector3Df(p), theta);
        }
    }
}
