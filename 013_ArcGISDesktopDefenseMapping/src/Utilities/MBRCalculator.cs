using System;
using System.Collections.Generic;
using System.Linq;

using ArcGIS.Desktop.Framework.Utilities;

using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.DefenseMapping.Utilities
{
    /// <summary>
    /// Used to calculate Minimum Bounding Rectangle
    /// </summary>
    internal class MBRCalculator
    {
        #region Private class-level members
        /// <summary>
        /// Reassigned by Execute when the input is not simple, so the caller's polygon reference is
        /// replaced by the simplified copy.
        /// </summary>
        private ArcGIS.Core.Geometry.Polygon m_ipInputPolygon = null;
        private enumRectangleType m_eMBRCalculatorType = enumRectangleType.MinArea;

        private ArcGIS.Core.Geometry.Polygon m_ipMBRPolygon = null;

        /// <summary>
        /// Holds the convex hull vertices without the closing point, so index arithmetic wraps with
        /// modulo Count.
        /// </summary>
        private List<MapPoint> m_ipPointCollection = new List<MapPoint>();       // MapPoint COL of polygon.

        // Global vars for Rotating Caliper.
        private bool[] m_bEdgeChecked;                                          // Boolean array used to check if an edge has been aligned with polygon.
        /// <summary>
        /// Order is fixed: 0 = min X, 1 = max Y, 2 = max X, 3 = min Y; the sine/cosine setup in
        /// EvaluateEdge depends on this order.
        /// </summary>
        private int[] m_iControlPoints;                                         // Integer array of 4 positions in the polygon for calipers.
        /// <summary>
        /// -1 means no caliper has rotated yet; RectangleEngine uses that to build the axis-aligned
        /// first rectangle.
        /// </summary>
        private int m_iCurrentControlPoint;                                     // Integer representing the caliper that last caught the polygon (to control loop of the rotation).
        private double m_dCurrentArea;                                          // Double for the current iteration.
        /// <summary>
        /// Starts at double.MaxValue so the first nonzero area always wins.
        /// </summary>
        private double m_dBestArea;                                             // Double for the best rectangle in terms of area.
        private int m_iRectanglesExamined;                                      // Integer for the number of rectangles examined.
        private List<Coordinate3D> m_pBestRectangle = new List<Coordinate3D>(); // Coordinates of the best rectangle.

        private double m_dBestLength = 0;
        private double m_dBestWidth = 0;

        // All rectangles considered during the best fit minimum area method.
        private List<List<Coordinate3D>> m_ipRectangleArray = new List<List<Coordinate3D>>();
        /// <summary>
        /// Index into RectangleArray of the rectangle that currently holds the best area.
        /// </summary>
        private int m_iRectangleArrayIndex;
        #endregion
        public MBRCalculator()
        {
        }

        /// <summary>
        /// Nothing is computed here; Execute must be called before reading the MBR properties.
        /// </summary>
        public MBRCalculator(ArcGIS.Core.Geometry.Polygon ipPolygon, enumRectangleType enumMBRCalculatorType)
        {
            m_ipInputPolygon = ipPolygon;
            m_eMBRCalculatorType = enumMBRCalculatorType;
        }

        internal enum enumRectangleType
        {
            MinArea
        }

        #region Public Properties
        public ArcGIS.Core.Geometry.Polygon InputPolygon
        {
            set
            {
                m_ipInputPolygon = value;
            }
        }

        public enumRectangleType MBRCalculatorType
        {
            set
            {
                m_eMBRCalculatorType = value;
            }
        }

        public ArcGIS.Core.Geometry.Polygon MBRPolygon
        {
            get
            {
                return m_ipMBRPolygon;
            }
        }

        public double MBRArea
        {
            get
            {
                return m_dBestArea;
            }
        }

        public double MBRLength
        {
            get
            {
                return m_dBestLength;
            }
        }

        public double MBRWidth
        {
            get
            {
                return m_dBestWidth;
            }
        }

        /// <summary>
        /// Counts rectangles examined by EvaluateEdge, not including the initial axis-aligned one.
        /// </summary>
        public int RectangleGenereated
        {
            get
            {
                return m_iRectanglesExamined;
            }
        }

        public List<List<Coordinate3D>> RectangleArray
        {
            get
            {
                return m_ipRectangleArray;
            }
        }

        public int RectangleArrayIndex
        {
            get
            {
                return m_iRectangleArrayIndex;
            }
        }

        #endregion

        /// <summary>
        /// Method that calculates the MBR polygon based on the input 
        /// polygon using the Rotating Calipers algorithm.
        /// </summary>
        /// <precondition>
        /// The input polygon should not be null or empty.
        /// </precondition>
        /// <returns>
        /// Returns true if successfully calculated MBR; otherwise false.
        /// </returns>
        public bool Execute()
        {
            // Throws instead of returning false, so callers must handle both outcomes.
            if (m_ipInputPolygon == null || m_ipInputPolygon.IsEmpty) 
            {
                throw new ArgumentException("Input polygon cannot be empty/null...", "Input Polygon");
            }

            if (m_eMBRCalculatorType == enumRectangleType.MinArea)
            {
                try
                {
                    // Simplifying first lets the convex hull be built from a valid feature
                    // geometry.
                    if (!GeometryEngine.Instance.IsSimpleAsFeature(m_ipInputPolygon))
                    {
                        m_ipInputPolygon = GeometryEngine.Instance.SimplifyAsFeature(m_ipInputPolygon ) as ArcGIS.Core.Geometry.Polygon;
                    }

                    // Extract the convex hull of the input polygon.
                    ArcGIS.Core.Geometry.Polygon ipConvexHullPolygon = GeometryEngine.Instance.ConvexHull(m_ipInputPolygon) as ArcGIS.Core.Geometry.Polygon;
                    // Cleared so that repeated Execute calls on one instance do not accumulate
                    // points.
                    m_ipPointCollection.Clear();

                    // Copy the points of the convex hull into the point list.
                    foreach (MapPoint ipMapPoint in ipConvexHullPolygon.Points)
                    {
                        // A hull with fewer than three distinct vertices yields zero or undefined
                        // area, and such rectangles are never kept as best.
                        m_ipPointCollection.Add(ipMapPoint);
                    }

                    // Remove the duplicated point in the convex hull.
                    m_ipPointCollection.RemoveAt(m_ipPointCollection.Count - 1);

                    // Initialize the variables that control the loop...
                    InitializeVariables();

                    // Run one iteration per point of the convex hull.
                    for (int i = 0; i < m_ipPointCollection.Count; i++)
                    {
                        // This function rotates the four calipers to the next "best fit" edge
                        // and evaluates all four calipers after rotation.
                        EvaluateEdge();
                    }

                    // Define a polygon geometry from an array of coordinates
                    ArcGIS.Core.Geometry.Polygon ipBestRectangle = PolygonBuilder.CreatePolygon(m_pBestRectangle, m_ipInputPolygon.SpatialReference);

                    // Project this rectangle to the input spatial reference.
                    m_ipMBRPolygon = GeometryEngine.Instance.Project(ipBestRectangle, m_ipInputPolygon.SpatialReference) as ArcGIS.Core.Geometry.Polygon;
                }
                catch (Exception e)
                {
                    // Any failure here is only logged; the result is false and MBRPolygon keeps
                    // its previous value.
                    EventLog.Write(EventLog.EventType.Debug, e.ToString(), false); return false;
                }
            }
            else
            {
                // Unreachable while MinArea is the only enum member, but kept for values cast from
                // int.
                throw new ArgumentException("MBR Calculator Type must be set...", "MBR Calculator Type");
            }

            return true;
        }

        /// <summary>
        /// Method that initialized global variables for MBR calculation using the RotatingCalipers algorithm.
        /// </summary>
        private void InitializeVariables()
        {
            try
            {
                // Find the minimum and maximum distance for the x and y values in the polygon.
                double dXmin = m_ipPointCollection[0].X;
                // Seeding with point 0 means a tie keeps the earliest index, because later points
                // must be strictly smaller or larger.
                double dXmax = dXmin;
                double dYmin = m_ipPointCollection[0].Y;
                double dYmax = dYmin;

                int iXmin = 0;
                int iXmax = 0;
                int iYmin = 0;
                int iYmax = 0;

                // Loop through the polygon and determine the "bounding box" around it...
                for (int i = 0; i < m_ipPointCollection.Count; i++)
                {
                    MapPoint currentPoint = m_ipPointCollection[i];
                    if (dXmin > currentPoint.X)
                    {
                        dXmin = currentPoint.X;
                        iXmin = i;
                    }
                    if (dXmax < currentPoint.X)
                    {
                        dXmax = currentPoint.X;
                        iXmax = i;
                    }
                    if (dYmin > currentPoint.Y)
                    {
                        dYmin = currentPoint.Y;
                        iYmin = i;
                    }
                    if (dYmax < currentPoint.Y)
                    {
                        dYmax = currentPoint.Y;
                        iYmax = i;
                    }
                }

                //Update the control points based on the values calculated above.
                m_iControlPoints = new int[4]; // 4 control points; min and max x and y. Might be duplicated points if polygon is squared or rectangular.
                m_iControlPoints[0] = iXmin;
                m_iControlPoints[1] = iYmax;
                m_iControlPoints[2] = iXmax;
                m_iControlPoints[3] = iYmin;

                //Initialize the variables that control the loop...
                m_iCurrentControlPoint = -1;
                m_iRectanglesExamined = 0;
                // Reset so the first rectangle of this run is always compared against a fresh
                // maximum.
                m_dCurrentArea = double.MaxValue;
                m_dBestArea = double.MaxValue;
                m_pBestRectangle = new List<ArcGIS.Core.Geometry.Coordinate3D>();

                //Initialize boolean array for edges...
                m_bEdgeChecked = new bool[m_ipPointCollection.Count];
                for (int i = 0; i < m_bEdgeChecked.Length; i++)
                {
                    m_bEdgeChecked[i] = false;
                }

                m_dBestLength = 0.0;
                m_dBestWidth = 0.0;

                // Initialize the array of rectangle coordinates
                m_ipRectangleArray = new List<List<Coordinate3D>>();

                // Builds the axis-aligned bounding box as the first candidate, before any caliper
                // rotates.
                RectangleEngine(); // Determine bounding rectangle based on control point.
            }
            catch (Exception e)
            {
                EventLog.Write(EventLog.EventType.Debug, e.ToString(), false);
            }
        }

        /// <summary>
        /// Method for finding the "next" invariant edge based on the input edges.
        /// </summary>
        private void EvaluateEdge()
        {
            try
            {
                // Preparation for jumping to next edge...
                if (m_iCurrentControlPoint >= 0) // Not first pass.
                {
                    // Move the current control point to the next vertex.
                    m_iControlPoints[m_iCurrentControlPoint] = ++m_iControlPoints[m_iCurrentControlPoint] % m_ipPointCollection.Count;
                }

                // Get DX and DY for all four calipers.
                double dDx0 = 0, dDy0 = 0, dDx1 = 0, dDy1 = 0, dDx2 = 0, dDy2 = 0, dDx3 = 0, dDy3 = 0;
                FindDxDy(out dDx0, out dDy0, m_iControlPoints[0]);
                FindDxDy(out dDx1, out dDy1, m_iControlPoints[1]);
                FindDxDy(out dDx2, out dDy2, m_iControlPoints[2]);
                FindDxDy(out dDx3, out dDy3, m_iControlPoints[3]);

                // Each caliper's edge is rotated by a multiple of 90 degrees so that all four are
                // compared in one frame. Example: edge (0,1) on caliper 1 becomes sine -1, cosine
                // 0.
                double dSineS0 = dDx0, dCosineS0 = dDy0;
                double dSineC0 = -dDy1, dCosineC0 = dDx1;
                double dSineS1 = -dDx2, dCosineS1 = -dDy2;
                double dSineC1 = dDy3, dCosineC1 = -dDx3;

                // Set variables to calculate angles between vectors found...
                double dT0 = 1, dT1 = 0;
                int iWhich = -1;

                #region Indentify which line yields the lowest angle betwen vectors
                // Only vectors in the first quadrant count; the smallest angle is the smallest
                // sine/cosine ratio.
                if (dSineS0 >= 0 && dCosineS0 >= 0 && dSineS0 * dT1 < dT0 * dCosineS0)
                {
                    dT0 = dSineS0;
                    dT1 = dCosineS0;
                    iWhich = 0;
                }
                if (dSineC0 >= 0 && dCosineC0 >= 0 && dSineC0 * dT1 < dT0 * dCosineC0)
                {
                    dT0 = dSineC0;
                    dT1 = dCosineC0;
                    iWhich = 1;
                }
                if (dSineS1 >= 0 && dCosineS1 >= 0 && dSineS1 * dT1 < dT0 * dCosineS1)
                {
                    dT0 = dSineS1;
                    dT1 = dCosineS1;
                    iWhich = 2;
                }
                if (dSineC1 >= 0 && dCosineC1 >= 0 && dSineC1 * dT1 < dT0 * dCosineC1)
                {
                    dT0 = dSineC1;
                    dT1 = dCosineC1;
                    iWhich = 3;
                }
                #endregion

                // Return if no match was found.
                if (iWhich < 0)
                {
                    // With no candidate, later loop passes also do nothing, because the state
                    // stays unchanged.
                    return;
                }

                // Update variables and evalute the rectangle based on new control point.
                m_iCurrentControlPoint = iWhich;
                m_bEdgeChecked[m_iControlPoints[m_iCurrentControlPoint]] = true;
                m_iRectanglesExamined++;

                // We should not examine more rectangles than there are edges.
                if (m_iRectanglesExamined > m_ipPointCollection.Count)
                {
                    return;
                }

                // Create a new rectangle based on new control point.
                RectangleEngine();
            }
            catch (Exception e)
            {
                EventLog.Write(EventLog.EventType.Debug, e.ToString(), false);
            }
        }

        /// <summary>
        /// Method that moves the calipers to the next edge
        /// and rotates them with respect to the angle of the indicated edge.
        /// </summary>
        private void RectangleEngine()
        {
            try
            {
                // rotation angle based on control index.
                if (m_iCurrentControlPoint != -1)
                {
                    int iStart = m_iControlPoints[m_iCurrentControlPoint];
                    // The edge runs from the control vertex to the next vertex, wrapping at the
                    // last one.
                    int iEnd = (iStart + 1) % m_ipPointCollection.Count;
                    double dDx = m_ipPointCollection[iEnd].X - m_ipPointCollection[iStart].X;
                    double dDy = m_ipPointCollection[iEnd].Y - m_ipPointCollection[iStart].Y;

                    // Turns the edge direction back into caliper 0's frame; the cases undo the
                    // rotations used for the sine/cosine setup.
                    switch (m_iCurrentControlPoint)
                    {
                        case 1:
                            double dDxTemp = dDx;
                            dDx = -dDy;
                            dDy = dDxTemp;
                            break;
                        case 2:
                            dDx = -dDx;
                            dDy = -dDy;
                            break;
                        case 3:
                            double dDxTemp2 = dDx;
                            dDx = dDy;
                            dDy = -dDxTemp2;
                            break;
                        default:
                            break;
                    }
                    // Each caliper line is perpendicular to the next one (dx,dy) to (dy,-dx), so
                    // the four lines form a rectangle.
                    CreateBoundingRectangle(m_ipPointCollection[m_iControlPoints[0]].X, // x0
                                            m_ipPointCollection[m_iControlPoints[0]].Y, // y0
                                            dDx, // dx0
                                            dDy, // dy0
                                            m_ipPointCollection[m_iControlPoints[0]].Z, // z0
                                            m_ipPointCollection[m_iControlPoints[1]].X, // x1
                                            m_ipPointCollection[m_iControlPoints[1]].Y, // y1
                                            dDy, // dx1
                                            -dDx, // dy1
                                            m_ipPointCollection[m_iControlPoints[1]].Z, // z1
                                            m_ipPointCollection[m_iControlPoints[2]].X, // x2
                                            m_ipPointCollection[m_iControlPoints[2]].Y, // y2
                                            -dDx, // dx2
                                            -dDy, // dy2
                                            m_ipPointCollection[m_iControlPoints[2]].Z, // z2
                                            m_ipPointCollection[m_iControlPoints[3]].X, // x3
                                            m_ipPointCollection[m_iControlPoints[3]].Y, // y3
                                            -dDy, // dx3
                                            dDx, // dy3
                                            m_ipPointCollection[m_iControlPoints[3]].Z // z3
                        );
                }
                else // First pass for Rotating Calipers.
                {
                    // The first-pass directions are vertical at min X, horizontal at max Y, and so
                    // on, which gives the axis-aligned envelope.
                    CreateBoundingRectangle(m_ipPointCollection[m_iControlPoints[0]].X, // x0
                                            m_ipPointCollection[m_iControlPoints[0]].Y, // y0
                                            0, // dx0
                                            1, // dy0
                                            m_ipPointCollection[m_iControlPoints[0]].Z, // z0
                                            m_ipPointCollection[m_iControlPoints[1]].X, // x1
                                            m_ipPointCollection[m_iControlPoints[1]].Y, // y1
                                            1, // dx1
                                            0, // dy1
                                            m_ipPointCollection[m_iControlPoints[1]].Z, // z1
                                            m_ipPointCollection[m_iControlPoints[2]].X, // x2
                                            m_ipPointCollection[m_iControlPoints[2]].Y, // y2
                                            0, // dx2
                                            -1, // dy2
                                            m_ipPointCollection[m_iControlPoints[2]].Z, // z2
                                            m_ipPointCollection[m_iControlPoints[3]].X, // x3
                                            m_ipPointCollection[m_iControlPoints[3]].Y, // y3
                                            -1, // dx3
                                            0, // dy3
                                            m_ipPointCollection[m_iControlPoints[3]].Z // z3
                        );
                }
            }
            catch (Exception e)
            {
                EventLog.Write(EventLog.EventType.Debug, e.ToString(), false);
            }
        }

        #region Helper methods
        /// <summary>
        /// Method that creates a rectangle by using two points and two direction vectors that represent two lines.
        /// </summary>
        /// <param name="dPX0">Point 0 X coordinate</param>
        /// <param name="dPY0">Point 0 Y coordinate</param>
        /// <param name="dDx0">Direction X vector from point 0</param>
        /// <param name="dDy0">Direction Y vector from point 0</param>
        /// <param name="dZ0">Point 0 Z coordinate</param>
        /// <param name="dPX1">Point 1 X coordinate</param>
        /// <param name="dPY1">Point 1 Y coordinate</param>
        /// <param name="dDx1">Direction X vector from point 1</param>
        /// <param name="dDy1">Direction Y vector from point 1</param>
        /// <param name="dZ1">Point 1 Z coordinate</param>
        /// <param name="dPX2">Point 2 X coordinate</param>
        /// <param name="dPY2">Point 2 Y coordinate</param>
        /// <param name="dDx2">Direction X vector from point 2</param>
        /// <param name="dDy2">Direction Y vector from point 2</param>
        /// <param name="dZ2">Point 2 Z coordinate</param>
        /// <param name="dPX3">Point 3 X coordinate</param>
        /// <param name="dPY3">Point 3 Y coordinate</param>
        /// <param name="dDx3">Direction X vector from point 3</param>
        /// <param name="dDy3">Direction Y vector from point 3</param>
        /// <param name="dZ3">Point 3 Z coordinate</param>
        private void CreateBoundingRectangle(double dPX0, double dPY0, double dDx0, double dDy0, double dZ0,
                                            double dPX1, double dPY1, double dDx1, double dDy1, double dZ1,
                                            double dPX2, double dPY2, double dDx2, double dDy2, double dZ2,
                                            double dPX3, double dPY3, double dDx3, double dDy3, double dZ3)
        {
            try
            {
                // Get coordinate in a list...
                List<ArcGIS.Core.Geometry.Coordinate3D> coordCol = new List<ArcGIS.Core.Geometry.Coordinate3D>();

                // Get coordinates by finding intersections...
                List<ArcGIS.Core.Geometry.Coordinate3D?> RectCoordCol = new List<ArcGIS.Core.Geometry.Coordinate3D?>();

                // Corner i is where caliper line i meets line i+1; its Z is taken from control
                // point i.
                RectCoordCol.Add(FindIntersection(dPX0, dPY0, dPX0 + dDx0, dPY0 + dDy0, dPX1, dPY1, dPX1 + dDx1, dPY1 + dDy1, dZ0));
                RectCoordCol.Add(FindIntersection(dPX1, dPY1, dPX1 + dDx1, dPY1 + dDy1, dPX2, dPY2, dPX2 + dDx2, dPY2 + dDy2, dZ1));
                RectCoordCol.Add(FindIntersection(dPX2, dPY2, dPX2 + dDx2, dPY2 + dDy2, dPX3, dPY3, dPX3 + dDx3, dPY3 + dDy3, dZ2));
                RectCoordCol.Add(FindIntersection(dPX3, dPY3, dPX3 + dDx3, dPY3 + dDy3, dPX0, dPY0, dPX0 + dDx0, dPY0 + dDy0, dZ3));

                // Parallel lines give null, so a degenerate rectangle is skipped and never added
                // to RectangleArray.
                if (RectCoordCol.Any(coord => !coord.HasValue || coord == null))
                {
                    return; // Return if no intersections were found: used to avoid duplicates.
                }

                foreach (Coordinate3D? coord in RectCoordCol)
                {
                    coordCol.Add((Coordinate3D)coord);
                }

                // Add in the current rectangle to the array of rectangles for future possible use.
                m_ipRectangleArray.Add(coordCol);

                // Calculate the area of the current MBR rectangle.
                double dXDiffWidth = coordCol[0].X - coordCol[1].X;
                double dYDiffWidth = coordCol[0].Y - coordCol[1].Y;
                double dWidth = Math.Sqrt(dXDiffWidth * dXDiffWidth + dYDiffWidth * dYDiffWidth);

                // Sides 0-1 and 1-2 are adjacent, so their product is the area. Example: corners
                // (0,0),(0,2),(3,2) give 2 × 3 = 6.
                double dXDiffLength = coordCol[1].X - coordCol[2].X;
                double dYDiffLength = coordCol[1].Y - coordCol[2].Y;
                double dLength = Math.Sqrt(dXDiffLength * dXDiffLength + dYDiffLength * dYDiffLength);

                m_dCurrentArea = dWidth * dLength;

                // Check if calculated area is minimal (and not zero so that collinearity doesn't interfere).
                if (m_dCurrentArea != 0 && m_dCurrentArea < m_dBestArea)
                {
                    m_dBestArea = m_dCurrentArea;
                    m_pBestRectangle = coordCol;

                    m_iRectangleArrayIndex = m_ipRectangleArray.Count - 1;

                    // Length is always the longer side and Width the shorter.
                    if (dWidth >= dLength)
                    {
                        m_dBestLength = dWidth;
                        m_dBestWidth = dLength;
                    }
                    else
                    {
                        m_dBestLength = dLength;
                        m_dBestWidth = dWidth;
                    }
                }
            }
            catch (Exception e)
            {
                EventLog.Write(EventLog.EventType.Debug, e.ToString(), false);
            }
        }

        /// <summary>
        /// Method that calculates the Dx and Dy of a line segment
        /// defined by pN and pN+1 where N is the input index (iPointIndex).
        /// </summary>
        /// <param name="dDx">Output Dx</param>
        /// <param name="dDy">Output Dy</param>
        /// <param name="iPointIndex">Start index of control point.</param>
        private void FindDxDy(out double dDx, out double dDy, int iPointIndex)
        {
            dDx = 0;
            dDy = 0;

            try
            {
                // Wraps so that the last vertex pairs with vertex 0.
                int iEndIndex = (iPointIndex + 1) % m_ipPointCollection.Count;

                dDx = m_ipPointCollection[iEndIndex].X - m_ipPointCollection[iPointIndex].X;
                dDy = m_ipPointCollection[iEndIndex].Y - m_ipPointCollection[iPointIndex].Y;
            }
            catch (Exception e)
            {
                EventLog.Write(EventLog.EventType.Debug, e.ToString(), false);
            }
        }

        /// <summary>
        /// Method that calculates the point the two lines below intersect.
        /// </summary>
        /// <precondition>
        /// Input values represents the two lines that are going to intersect
        /// and the output intersection will be calculated.
        /// </precondition>
        /// <param name="dX1">First line X start point</param>
        /// <param name="dY1">First line Y start point</param>
        /// <param name="dX2">First line X end point</param>
        /// <param name="dY2">First line Y end point</param>
        /// <param name="dA1">Second line X start point</param>
        /// <param name="dB1">Second line Y start point</param>
        /// <param name="dA2">Second line X end point</param>
        /// <param name="dB2">Second line Y end point</param>
        private Coordinate3D? FindIntersection(double dX1, double dY1, double dX2, double dY2,
                                                double dA1, double dB1, double dA2, double dB2, double dZ)
        {
            Coordinate3D coordReturn = new Coordinate3D();
            double dU = dX2 - dX1;
            double dv = dY2 - dY1;
            double dR = dA2 - dA1;
            double dS = dB2 - dB1;

            // A cross product near zero means the lines are parallel or collinear; the tolerance
            // is scaled by the direction lengths, so it does not depend on coordinate scale.
            if (Math.Abs((dR * dv) - (dS * dU)) <= 0.00000001 * Math.Sqrt(((dR * dR) + (dS * dS)) * ((dU * dU) + (dv * dv))))
            {
                return null;
            }

            // Solves for the parameter along the first line; the second line's parameter is not
            // needed.
            double dT = ((dR * (dY1 - dB1)) + (dS * (dA1 - dX1))) / ((dS * dU) - (dR * dv));
            coordReturn.X = dX1 + dT * dU;
            coordReturn.Y = dY1 + dT * dv;
            coordReturn.Z = dZ;

            return coordReturn;
        }
        #endregion
    }
}
