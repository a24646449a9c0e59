/*
 * Builds a projective transform between four video-frame corners and four map corners and maps
 * points in both directions. The static helpers choose the video corners: either the full frame,
 * or a virtual frame enlarged so that a region of interest fills the window. VideoProjection
 * solves an 8-by-8 linear system once per direction in its constructor. After construction,
 * VideoToMapPoint and the TaldaFenVideoPoint overloads only read the two coefficient vectors.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows;
using ArcGIS.Core.Geometry;
using MathNet.Numerics.LinearAlgebra;
using MathNet.Numerics.LinearAlgebra.Double;
using Point = System.Windows.Point;
using Size = System.Drawing.Size;

namespace ArcGIS.Desktop.FullMotionVideo.CoordinateConversion
{
    internal static class VideoCoordinateConversion
    {
        public static VideoProjection CreateNewVideoProjection(double videoWidth, double videoHeight, List<Point> orthographicCornerCoordinates)
        {
            // Corners go top-left, top-right, bottom-right, bottom-left in video coordinates.
            // orthographicCornerCoordinates must list the matching map corners in the same order,
            // since points are paired by index.
            return new VideoProjection(new List<Point>() {new Point(0, 0), new Point(videoWidth, 0), new Point(videoWidth, videoHeight), new Point(0, videoHeight)}, orthographicCornerCoordinates);
        }

        public static VideoProjection CreateNewVideoProjection(double videoWidth, double videoHeight, List<Point> orthographicCornerCoordinates, Rectangle regionOfInterest, Size vidSize)
        {
            var virtualVideoCorners = new List<Point>();
            var outVirtualCorners = new double[8];
            FindVirtualCorners(videoWidth, videoHeight, regionOfInterest, vidSize, outVirtualCorners);

            virtualVideoCorners.Add(new Point(outVirtualCorners[0], outVirtualCorners[1]));
            virtualVideoCorners.Add(new Point(outVirtualCorners[2], outVirtualCorners[3]));
            virtualVideoCorners.Add(new Point(outVirtualCorners[4], outVirtualCorners[5]));
            virtualVideoCorners.Add(new Point(outVirtualCorners[6], outVirtualCorners[7]));

            return new VideoProjection(virtualVideoCorners, orthographicCornerCoordinates);
        }

        ///<summary>
        /// Utility method for returning a set of points representing the ROI coordinates
        ///</summary>
        private static void FindVirtualCorners(double windowWidth, double windowHeight, Rectangle regionOfInterest, Size videoFrameSize, double[] outVCorners)
        {
            // Zoom comes from the widths only and is applied to both axes. Example: frame width
            // 1000 with ROI X 250 and width 500 gives zoom 2. With window width 800, vX0 =
            // -0.25*2*800 = -400 and vX1 = 1200, so frame pixel 250 maps to 0 and pixel 750 maps
            // to 800.
            var zoom = (double) videoFrameSize.Width / regionOfInterest.Width;
            var vX0 = -((double) regionOfInterest.X / videoFrameSize.Width) * zoom * windowWidth;
            var vX1 = vX0 + (zoom * windowWidth);
            var vY0 = -((double) regionOfInterest.Y / videoFrameSize.Height) * zoom * windowHeight;
            var vY1 = vY0 + (zoom * windowHeight);

            outVCorners[0] = vX0;
            outVCorners[1] = vY0;
            outVCorners[2] = vX1;
            outVCorners[3] = vY0;
            outVCorners[4] = vX1;
            outVCorners[5] = vY1;
            outVCorners[6] = vX0;
            outVCorners[7] = vY1;
        }
    }

    internal class VideoProjection
    {
        /// <summary>
        /// These are the eight unknowns of the transform: x' = (c0 x + c1 y + c2) / (c6 x + c7 y +
        /// 1) and y' = (c3 x + c4 y + c5) / (c6 x + c7 y + 1).
        /// </summary>
        private const int DIMENSION = 8;
        private Vector<double> coefficientsVideoToMap = new DenseVector(DIMENSION); // No null/empty value is allowed.
        private Vector<double> coefficientsTaldaFenVideo = new DenseVector(DIMENSION); // No null/empty value is allowed.

        public VideoProjection(ICollection<Point> videoPoints, ICollection<Point> mapPoints)
        {
            if ((videoPoints == null) || (videoPoints.Count != 4))
            {
                throw new ArgumentException("videoPoints must contain 4 points.");
            }

            if ((mapPoints == null) || (mapPoints.Count != 4))
            {
                throw new ArgumentException("mapPoints must contain 4 points.");
            }

            PopulateCoefficients(coefficientsVideoToMap, videoPoints, mapPoints);
            // Solves the same system with source and target swapped, giving the map-to-video
            // coefficients read by TaldaFenVideoPoint.
            PopulateCoefficients(coefficientsTaldaFenVideo, mapPoints, videoPoints);
        }

        private void PopulateCoefficients(Vector<double> coefficients, ICollection<Point> sourcePoints, ICollection<Point> targetPoints)
        {
            Matrix<double> A = PopulateTransformMatrix(sourcePoints, targetPoints);
            Matrix<double> oneDimMatrix = FindCoefficients(targetPoints, A);
            coefficients.SetValues(oneDimMatrix.Column(0).ToArray());
        }

        // Returns the n-by-n transform matrix.
        private Matrix<double> PopulateTransformMatrix(ICollection<Point> originalPoints, ICollection<Point> mappedPoints)
        {
            // Each point pair k yields rows 2k and 2k+1 by multiplying out the denominator: c0 x +
            // c1 y + c2 - c6 x x' - c7 y x' = x', plus the matching row for y'.
            var A = new DenseMatrix(DIMENSION, DIMENSION); // This executes to populate all of the matrix with zeros.
            for (int i = 0; i < DIMENSION; i++)
            {
                int idxSquare = 0;
                if (i % 2 == 0)
                {
                    idxSquare = i / 2;
                    A.At(i, 0, originalPoints.ElementAt(idxSquare).X);
                    A.At(i, 1, originalPoints.ElementAt(idxSquare).Y);
                    A.At(i, 2, 1);
                    A.At(i, 3, 0);
                    A.At(i, 4, 0);
                    A.At(i, 5, 0);
                    A.At(i, 6, -1 * mappedPoints.ElementAt(idxSquare).X * originalPoints.ElementAt(idxSquare).X);
                    A.At(i, 7, -1 * mappedPoints.ElementAt(idxSquare).X * originalPoints.ElementAt(idxSquare).Y);
                }
                else
                {
                    // For odd i this equals (i-1)/2; for example, i = 5 gives point 2, so both
                    // rows of a pair use the same point.
                    idxSquare = (i + 1) / 2 - 1;
                    A.At(i, 0, 0);
                    A.At(i, 1, 0);
                    A.At(i, 2, 0);
                    A.At(i, 3, originalPoints.ElementAt(idxSquare).X);
                    A.At(i, 4, originalPoints.ElementAt(idxSquare).Y);
                    A.At(i, 5, 1);
                    A.At(i, 6, -1 * mappedPoints.ElementAt(idxSquare).Y * originalPoints.ElementAt(idxSquare).X);
                    A.At(i, 7, -1 * mappedPoints.ElementAt(idxSquare).Y * originalPoints.ElementAt(idxSquare).Y);
                }
            }
            return A;
        }

        private Matrix<double> FindCoefficients(ICollection<Point> mappedPoints, Matrix<double> aMatrix)
        {
            var B = new DenseMatrix(DIMENSION, 1);
            // A is singular for degenerate corner sets, such as three collinear points, so the
            // corners must form a proper quadrilateral.
            var AInv = aMatrix.Inverse();
            for (int i = 0; i < DIMENSION; i++)
            {
                int iSquare = 0;
                if (i % 2 == 0)
                {
                    iSquare = i / 2;
                    B.At(i, 0, mappedPoints.ElementAt(iSquare).X);
                }
                else
                {
                    iSquare = (i + 1) / 2 - 1;
                    B.At(i, 0, mappedPoints.ElementAt(iSquare).Y);
                }
            }
            // B holds x0', y0', x1', y1', and so on, in the row order of A, so the 8-by-1 product
            // is the coefficient column c0 to c7.
            return AInv * B;
        }

        public Point VideoToMapPoint(Point videoPoint)
        {
            Vector<double> c = this.coefficientsVideoToMap;
            // Identical video and map corners give c = [1,0,0,0,1,0,0,0] and return the input
            // point unchanged. A zero denominator makes the result non-finite.
            var mapX = (c[0] * videoPoint.X + c[1] * videoPoint.Y + c[2]) / (c[6] * videoPoint.X + c[7] * videoPoint.Y + 1);
            var mapY = (c[3] * videoPoint.X + c[4] * videoPoint.Y + c[5]) / (c[6] * videoPoint.X + c[7] * videoPoint.Y + 1);
            return new Point(mapX, mapY);
        }

        public Point TaldaFenVideoPoint(MapPoint mapPoint)
        {
            Vector<double> c = this.coefficientsTaldaFenVideo;
            var videoX = (c[0] * mapPoint.X + c[1] * mapPoint.Y + c[2]) / (c[6] * mapPoint.X + c[7] * mapPoint.Y + 1);
            var videoY = (c[3] * mapPoint.X + c[4] * mapPoint.Y + c[5]) / (c[6] * mapPoint.X + c[7] * mapPoint.Y + 1);
            return new Point(videoX, videoY);
        }

        /// <summary>
        /// Applies the same mapping as the MapPoint overload, but to raw coordinates.
        /// </summary>
        public Point TaldaFenVideoPoint(double xVal, double yVal)
        {
            Vector<double> c = this.coefficientsTaldaFenVideo;
            var videoX = (c[0] * xVal + c[1] * yVal + c[2]) / (c[6] * xVal + c[7] * yVal + 1);
            var videoY = (c[3] * xVal + c[4] * yVal + c[5]) / (c[6] * xVal + c[7] * yVal + 1);
            return new Point(videoX, videoY);
        }
    }
}
