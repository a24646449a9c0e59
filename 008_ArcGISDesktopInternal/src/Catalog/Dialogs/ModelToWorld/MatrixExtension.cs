/*
 * Extension methods that read the per-axis scale and the rotation about Z out of a WPF Matrix3D,
 * taking each axis scale as the length of one column of the upper-left 3x3 block.
 */
using System.Windows.Media.Media3D;

namespace ArcGIS.Desktop.Internal.Catalog.Dialogs.ModelToWorld
{
    internal static class MatrixExtension
    {
        public static double GetXScale(this Matrix3D matrix)
        {
            return System.Math.Sqrt(System.Math.Pow(matrix.M11, 2) + System.Math.Pow(matrix.M21, 2) + System.Math.Pow(matrix.M31, 2));
        }

        public static double GetYScale(this Matrix3D matrix)
        {
            return System.Math.Sqrt(System.Math.Pow(matrix.M12, 2) + System.Math.Pow(matrix.M22, 2) + System.Math.Pow(matrix.M32, 2));
        }

        public static double GetZScale(this Matrix3D matrix)
        {
            return System.Math.Sqrt(System.Math.Pow(matrix.M13, 2) + System.Math.Pow(matrix.M23, 2) + System.Math.Pow(matrix.M33, 2));
        }

        /// <summary>
        /// Atan2 of (M21, M11) gives the angle in radians within [-π, π], and any scale shared by
        /// both entries cancels out; for example, M11 = 0 and M21 = 2 give π/2.
        /// </summary>
        public static double GetZRotation(this Matrix3D matrix)
        {
            return System.Math.Atan2(matrix.M21, matrix.M11);
        }
    }
}
