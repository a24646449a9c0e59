using com.esri.math;

namespace com.esri.lib3d
{
    /// <summary>
    /// A pick ray: an origin and a direction (normalized by the callers that build view rays).
    /// </summary>
    internal sealed class C3DRay
    {
        internal readonly Vector3Df origin = new Vector3Df();
        internal readonly Vector3Df direction = new Vector3Df();

        internal C3DRay()
        {
        }

        internal C3DRay(Vector3Df origin, Vector3Df direction)
        {
            this.origin.Set(origin);
            this.direction.Set(direction);
        }

        public override string ToString()
        {
            return "C3DRay[" + origin + " -> " + direction + "]";
        }
    }
}
