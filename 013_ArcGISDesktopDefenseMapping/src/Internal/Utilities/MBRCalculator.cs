/*
 * Searches for the smallest-area rectangle enclosing a polygon by sweeping four supporting lines
 * around its convex hull. Execute validates and simplifies the input, takes the hull vertices
 * without the closing repeat, and InitializeVariables picks four extreme vertices and builds an
 * axis-aligned starting rectangle. Execute then calls EvaluateEdge once per hull vertex; each call
 * advances one control vertex to its next hull edge, and RectangleEngine passes the rotated lines
 * to CreateBoundingRectangle. That method appends every rectangle to RectangleArray and keeps the
 * smallest nonzero area, its corners and side lengths in fields the getters read after Execute.
 * The helper methods log and swallow their own exceptions.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Desktop.Framework.Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using EventLog = ArcGIS.Desktop.Framework.Utilities.EventLog;

namespace ArcGIS.Desktop.DefenseMapping.Internal.Utilities
{
  internal class MBRCalculator
  {
    internal enum enumRectangleType
    {
      MinArea = 0
    }
    private Polygon m_ipInputPolygon;
    /// <summary>
    /// Only MinArea passes the check in Execute; any other value makes Execute throw.
    /// </summary>
    private enumRectangleType m_eMBRCalculatorType;
    private Polygon m_ipMBRPolygon;
    private bool[] m_bEdgeChecked;
    /// <summary>
    /// Hull vertex indices in the order min X, max Y, max X, min Y; each slot's supporting line
    /// passes through that vertex.
    /// </summary>
    private int[] m_iControlPoints;
    /// <summary>
    /// Slot in m_iControlPoints chosen by the last EvaluateEdge call, or -1 while the starting
    /// axis-aligned rectangle is built.
    /// </summary>
    private int m_iCurrentControlPoint;
    private double m_dCurrentArea;
    /// <summary>
    /// Stays double.MaxValue until a rectangle with nonzero area is found.
    /// </summary>
    private double m_dBestArea;
    /// <summary>
    /// Counts EvaluateEdge calls that picked an edge, so the starting rectangle is not included.
    /// </summary>
    private int m_iRectanglesExamined;
    private double m_dBestLength;
    private double m_dBestWidth;
    private int m_iRectangleArrayIndex;
    private List<MapPoint> m_ipPointCollection = new List<MapPoint>();
    /// <summary>
    /// Four corners of the best rectangle in the order CreateBoundingRectangle produced them,
    /// without a repeated closing point.
    /// </summary>
    private List<Coordinate3D> m_pBestRectangle = new List<Coordinate3D>();
    /// <summary>
    /// Every rectangle built, in build order, with the starting rectangle first when it was built.
    /// </summary>
    private List<List<Coordinate3D>> m_ipRectangleArray = new List<List<Coordinate3D>>();
    public Polygon InputPolygon
    {
      set
      {
        this.m_ipInputPolygon = value;
      }
    }
    public enumRectangleType MBRCalculatorType
    {
      set 
      {
        this.m_eMBRCalculatorType = value;
      }
    }
    public Polygon MBRPolygon
    {
      get
      {
        return this.m_ipMBRPolygon;
      }
    }
    public double MBRArea
    {
      get 
      {
        return this.m_dBestArea;
      }
    }
    public double MBRLength
    {
      get 
      {
        return this.m_dBestLength;
      }
    }
    public double MBRWidth
    {
      get 
      {
        return this.m_dBestWidth;
      }
    }
    /// <summary>
    /// Number of rotation steps taken, which can be one less than RectangleArray.Count because the
    /// starting rectangle is not counted.
    /// </summary>
    public int RectangleGenereated
    {
      get
      {
        return this.m_iRectanglesExamined;
      }
    }
    public List<List<Coordinate3D>> RectangleArray
    {
      get 
      {
        return this.m_ipRectangleArray;
      }
    }
    /// <summary>
    /// Position in RectangleArray of the rectangle that MBRPolygon was built from.
    /// </summary>
    public int RectangleArrayIndex
    {
      get
      {
        return this.m_iRectangleArrayIndex;
      }
    }
    public MBRCalculator() 
    {
    
    }
    public MBRCalculator(Polygon ipPolygon, enumRectangleType enumMBRCalculatorType)
    {
      this.m_ipInputPolygon = ipPolygon;
      this.m_eMBRCalculatorType = enumMBRCalculatorType;
    }
     /// <summary>
     /// Returns false and keeps the previous MBRPolygon when a step inside the try throws. Argument
     /// problems are thrown to the caller instead of being logged.
     /// </summary>
     public bool Execute()
    {
      if ((this.m_ipInputPolygon == null) || (this.m_ipInputPolygon.IsEmpty)) 
      {
        throw (new ArgumentException("Input polygon cannot be empty/null...", "Input Polygon"));      
      }
      if (m_eMBRCalculatorType != enumRectangleType.MinArea) 
      {
        throw (new ArgumentException("MBR Calculator Type must be set...", "MBR Calculator Type"));      
      }

      Polygon ipTempMBRPolygon = null;

      try 
      {
        // check the input polygon's integrity
        if (!GeometryEngine.Instance.IsSimpleAsFeature(this.m_ipInputPolygon,false))
        {
          // Replaces the stored input, so later calls and the output spatial reference use the
          // simplified polygon.
          this.m_ipInputPolygon = GeometryEngine.Instance.SimplifyAsFeature(this.m_ipInputPolygon,false) as Polygon;
        }

        // If the result is not a Polygon, the cast yields null, the Points access below throws,
        // and Execute returns false.
        Polygon ipConvexHull = GeometryEngine.Instance.ConvexHull(this.m_ipInputPolygon) as Polygon;
        this.m_ipPointCollection.Clear();

        // lame way of garnetting all the points but the last...
        foreach (MapPoint ipMapPoint in ipConvexHull.Points)
        {
          this.m_ipPointCollection.Add(ipMapPoint);
        }

        // strip off the last point because it is a DUPLICATE...
        this.m_ipPointCollection.RemoveAt(this.m_ipPointCollection.Count -1);

        // ok, now that we have a collection of points - off we go !
        this.InitializeVariables();
        // Makes one rotation attempt per hull vertex. An attempt that finds no usable edge changes
        // nothing, but the next attempt advances the same slot again.
        for (int iTempCount = 0; iTempCount < this.m_ipPointCollection.Count; iTempCount ++)
        {
          this.EvaluateEdge();
        }

        Polygon ipTempPolygon = PolygonBuilder.CreatePolygon(this.m_pBestRectangle,this.m_ipInputPolygon.SpatialReference);
        // The source and target spatial references are the same, so only the geometry type cast
        // matters here.
        ipTempMBRPolygon = GeometryEngine.Instance.Project(ipTempPolygon,(SpatialReference)this.m_ipInputPolygon.SpatialReference) as Polygon;

      }   
      catch(Exception ex)
      {
        EventLog.Write(EventLog.EventType.Error,ex.ToString(),false);
        return false;
      }

      // MBRPolygon is only set once the whole pipeline has succeeded.
      this.m_ipMBRPolygon = ipTempMBRPolygon;
      return true;
    }
    /// <summary>
    /// Resets all search state so Execute can run again on the same instance, then builds the
    /// axis-aligned starting rectangle.
    /// </summary>
    private void InitializeVariables()
    {
      try
      {
        double dMinX = this.m_ipPointCollection[0].X;
        double dMaxX = dMinX;
        double dMinY = this.m_ipPointCollection[0].Y;
        double dMaxY = dMinY;
        
        int iXMinIndex = 0;
        int iXMaxIndex = 0;
        int iYMinIndex = 0;
        int iYMaxIndex = 0;

        for (int iTempCount = 0; iTempCount < this.m_ipPointCollection.Count; iTempCount ++) 
        {
          MapPoint ipCurMapPoint = this.m_ipPointCollection[iTempCount];

          // The comparisons are strict, so on ties the earliest index wins. In the clockwise unit
          // square (0,0),(0,1),(1,1),(1,0), min X and min Y both resolve to index 0, giving
          // control points [0,1,2,0].
          if (dMinX > ipCurMapPoint.X) 
          {
            dMinX = ipCurMapPoint.X;
            iXMinIndex = iTempCount;
          }

          if (dMaxX < ipCurMapPoint.X) 
          {
            dMaxX = ipCurMapPoint.X;
            iXMaxIndex = iTempCount;
          }

          if (dMinY > ipCurMapPoint.Y) 
          {
            dMinY = ipCurMapPoint.Y;
            iYMinIndex = iTempCount;
          }

          if (dMaxY < ipCurMapPoint.Y) 
          {
            dMaxY = ipCurMapPoint.Y;
            iYMaxIndex = iTempCount;
          }
        }

        this.m_iControlPoints = new int[4];

        this.m_iControlPoints[0] = iXMinIndex;
        this.m_iControlPoints[1] = iYMaxIndex;
        this.m_iControlPoints[2] = iXMaxIndex;
        this.m_iControlPoints[3] = iYMinIndex;
        
        // -1 tells RectangleEngine to use fixed axis directions rather than a hull edge.
        this.m_iCurrentControlPoint = -1;
        this.m_iRectanglesExamined = 0;

        this.m_dCurrentArea = double.MaxValue;
        this.m_dBestArea    = double.MaxValue;

        this.m_pBestRectangle = new List<Coordinate3D>();
        this.m_bEdgeChecked = new bool[this.m_ipPointCollection.Count];
        
        for(int iTempCount = 0 ; iTempCount < this.m_bEdgeChecked.Length; iTempCount ++)
        {
          this.m_bEdgeChecked[iTempCount] = false;
        }

        this.m_dBestLength = 0;
        this.m_dBestWidth  = 0;

        this.m_ipRectangleArray = new List<List<Coordinate3D>>();

        // Builds rectangle 0 and sets the first best area before any rotation.
        this.RectangleEngine();
      }
      catch(Exception ex)
      {
        EventLog.Write(EventLog.EventType.Error,ex.ToString(),false);
      }
    }
    /// <summary>
    /// Advances the slot chosen last time, then picks the slot whose next hull edge, once brought
    /// into slot 0's frame, is steepest, and builds the rectangle aligned to it.
    /// </summary>
    private void EvaluateEdge()
    {
      try
      {
        if (this.m_iCurrentControlPoint >= 0) 
        {
          // The modulo wraps the index past the last hull vertex back to 0.
          this.m_iControlPoints[this.m_iCurrentControlPoint]++;
          this.m_iControlPoints[this.m_iCurrentControlPoint] = this.m_iControlPoints[this.m_iCurrentControlPoint] % this.m_ipPointCollection.Count;
        }

        // each of the four control points has an edge.  
        double dEdge1x = 0.0;
        double dEdge1y = 0.0;
        double dEdge2x = 0.0;
        double dEdge2y = 0.0;
        double dEdge3x = 0.0;
        double dEdge3y = 0.0;
        double dEdge4x = 0.0;
        double dEdge4y = 0.0;

        // Each vector runs from a control vertex to the following hull vertex, wrapping at the
        // end.
        this.FindDxDy(out dEdge1x, out dEdge1y, this.m_iControlPoints[0]);
        this.FindDxDy(out dEdge2x, out dEdge2y, this.m_iControlPoints[1]);
        this.FindDxDy(out dEdge3x, out dEdge3y, this.m_iControlPoints[2]);
        this.FindDxDy(out dEdge4x, out dEdge4y, this.m_iControlPoints[3]);

        // have to turn the -dY into a +dY and visa versa, as we want rotate each edge 90 degrees 
        double dTempDxA = dEdge1x;
        // B is edge 2 turned 90 degrees counter-clockwise, C is edge 3 reversed, and D is edge 4
        // turned 90 degrees clockwise. These match the slot frames in RectangleEngine.
        double dTempDyA = dEdge1y;
        double dTempDxB = -dEdge2y;
        double dTempDyB = dEdge2x;
        double dTempDxC = -dEdge3x;
        double dTempDyC = -dEdge3y;
        double dTempDxD = dEdge4y;
        double dTempDyD = -dEdge4x;

        // The comparison vector starts as (1,0). With it, the first accepted candidate only needs
        // a strictly positive dy.
        double dMinimum = 1.0;
        double dMinTransDy = 0.0;        
        int iMinIndex = -1;

        // A candidate is accepted only in the first quadrant and only when it lies
        // counter-clockwise of the current best, that is, steeper. Equal slopes keep the earlier
        // slot. For example, (1,2) replaces (2,1) because 1*1 - 2*2 = -3 < 0.
        if (dTempDxA >= 0.0 && dTempDyA >= 0.0 && (dTempDxA * dMinTransDy - dMinimum * dTempDyA) < 0.0) 
        {
          dMinimum     = dTempDxA;
          dMinTransDy  = dTempDyA;
          iMinIndex    = 0;
        }

        if (dTempDxB >= 0.0 && dTempDyB >= 0.0 && (dTempDxB * dMinTransDy - dMinimum * dTempDyB) < 0.0) 
        {
          dMinimum     = dTempDxB;
          dMinTransDy  = dTempDyB;    
          iMinIndex    = 1;
        }

        if (dTempDxC >= 0.0 && dTempDyC >= 0.0 && (dTempDxC * dMinTransDy - dMinimum * dTempDyC) < 0.0) 
        {
          dMinimum    = dTempDxC;
          dMinTransDy = dTempDyC;    
          iMinIndex   = 2;
        }

        if (dTempDxD >= 0.0 && dTempDyD >= 0.0 && (dTempDxD * dMinTransDy - dMinimum * dTempDyD) < 0.0) 
        {
          dMinimum    = dTempDxD;
          dMinTransDy = dTempDyD;    
          iMinIndex   = 3;
        }

        // No candidate was in the first quadrant, so no rectangle is built and
        // m_iCurrentControlPoint keeps its previous slot.
        if (iMinIndex < 0) 
        {
          return;
        }
        
        this.m_iCurrentControlPoint = iMinIndex;
        this.m_bEdgeChecked[this.m_iControlPoints[this.m_iCurrentControlPoint]] = true;
        this.m_iRectanglesExamined ++;

        // Caps rectangle building at one per hull vertex.
        if (this.m_iRectanglesExamined > this.m_ipPointCollection.Count)
        {
          return;
        }  

        this.RectangleEngine();
      }
      catch(Exception ex)
      {
        EventLog.Write(EventLog.EventType.Error,ex.ToString(),false);
      }
    }
    /// <summary>
    /// Converts the chosen hull edge into slot 0's direction and derives the other three lines from
    /// it by 90-degree turns. One CreateBoundingRectangle call can then serve every slot.
    /// </summary>
    private void RectangleEngine()
    {
      try
      {
        // this routine is a bit complicated as it formats the CreateBoundingRectangle so that the code
        // doesn't have to have four similiar chunks of code.
        if(this.m_iCurrentControlPoint != - 1) 
        {
          // The edge runs from the chosen control vertex to the next hull vertex.
          int iVertex1 = this.m_iControlPoints[this.m_iCurrentControlPoint];
          int iVertex2 = (iVertex1+ 1) % this.m_ipPointCollection.Count;

          double dEdgeDx = this.m_ipPointCollection[iVertex2].X - this.m_ipPointCollection[iVertex1].X;
          double dEdgeDy = this.m_ipPointCollection[iVertex2].Y - this.m_ipPointCollection[iVertex1].Y;
                  
          // Undoes the rotation EvaluateEdge applied for that slot. For slot 1 an edge (1,0)
          // becomes (0,1), the same direction slot 0 had at the start.
          switch(this.m_iCurrentControlPoint) 
          {
            case 1:
              double dTemp = dEdgeDx;  
              dEdgeDx = -dEdgeDy;
              dEdgeDy = dTemp;
              break;

            case 2:
              dEdgeDx = -dEdgeDx;
              dEdgeDy = -dEdgeDy;
              break;
          
            case 3:
              double dTemp2 = dEdgeDx;
              dEdgeDx = dEdgeDy;
              dEdgeDy = -dTemp2;
              break;

            default: 
              // do nothing
              break;
          }

          // The line directions are d, d turned clockwise, -d and d turned counter-clockwise. With
          // d = (0,1) this matches the axis-aligned case below.
          this.CreateBoundingRectangle(this.m_ipPointCollection[this.m_iControlPoints[0]].X, 
            this.m_ipPointCollection[this.m_iControlPoints[0]].Y, 
            dEdgeDx, 
            dEdgeDy, 
            this.m_ipPointCollection[this.m_iControlPoints[0]].Z, 
            
            this.m_ipPointCollection[this.m_iControlPoints[1]].X, 
            this.m_ipPointCollection[this.m_iControlPoints[1]].Y, 
            dEdgeDy, 
            -dEdgeDx, 
            this.m_ipPointCollection[this.m_iControlPoints[1]].Z, 
            
            this.m_ipPointCollection[this.m_iControlPoints[2]].X, 
            this.m_ipPointCollection[this.m_iControlPoints[2]].Y, 
            -dEdgeDx, 
            -dEdgeDy, 
            this.m_ipPointCollection[this.m_iControlPoints[2]].Z, 
            
            this.m_ipPointCollection[this.m_iControlPoints[3]].X, 
            this.m_ipPointCollection[this.m_iControlPoints[3]].Y, 
            -dEdgeDy, 
            dEdgeDx, 
            this.m_ipPointCollection[this.m_iControlPoints[3]].Z
            ); 
        } 
        else 
        {
          // Lines through the min X, max Y, max X and min Y vertices, running up, right, down and
          // left. For the unit square this gives corners (0,1),(1,1),(1,0),(0,0) and area 1.
          this.CreateBoundingRectangle(this.m_ipPointCollection[this.m_iControlPoints[0]].X, 
            this.m_ipPointCollection[this.m_iControlPoints[0]].Y, 
            0.0, 
            1.0, 
            this.m_ipPointCollection[this.m_iControlPoints[0]].Z,

            this.m_ipPointCollection[this.m_iControlPoints[1]].X, 
            this.m_ipPointCollection[this.m_iControlPoints[1]].Y, 
            1.0, 
            0.0, 
            this.m_ipPointCollection[this.m_iControlPoints[1]].Z,
            
            this.m_ipPointCollection[this.m_iControlPoints[2]].X, 
            this.m_ipPointCollection[this.m_iControlPoints[2]].Y, 
            0.0, 
            -1.0, 
            this.m_ipPointCollection[this.m_iControlPoints[2]].Z,
            
            this.m_ipPointCollection[this.m_iControlPoints[3]].X, 
            this.m_ipPointCollection[this.m_iControlPoints[3]].Y, 
            -1.0, 
            0.0, 
            this.m_ipPointCollection[this.m_iControlPoints[3]].Z);
        }
      }
      catch(Exception ex)
      {
        EventLog.Write(EventLog.EventType.Error,ex.ToString(),false);
      }
    }
    /// <summary>
    /// Each group of five values is a point, a direction and a Z for one side line. Corner i is
    /// where line i meets line i+1 (wrapping), and it takes line i's Z.
    /// </summary>
    private void CreateBoundingRectangle(double dPX0, double dPY0, double dDx0, double dDy0, double dZ0, 
      double dPX1, double dPY1, double dDx1, double dDy1, double dZ1, 
      double dPX2, double dPY2, double dDx2, double dDy2, double dZ2, 
      double dPX3, double dPY3, double dDx3, double dDy3, double dZ3)
    {
      try
      {
        List<Coordinate3D> ipRectangle = new List<Coordinate3D>();

        // 4 parametric lines for four rotated lines, find four points of intersection
        List<Coordinate3D?> ipIntersectionPoints = new List<Coordinate3D?>();
        ipIntersectionPoints.Add(this.FindIntersection(dPX0, dPY0, dPX0 + dDx0, dPY0 + dDy0, dPX1, dPY1, dPX1 + dDx1, dPY1 + dDy1,dZ0));
        ipIntersectionPoints.Add(this.FindIntersection(dPX1, dPY1, dPX1 + dDx1, dPY1 + dDy1, dPX2, dPY2, dPX2 + dDx2, dPY2 + dDy2,dZ1));
        ipIntersectionPoints.Add(this.FindIntersection(dPX2, dPY2, dPX2 + dDx2, dPY2 + dDy2, dPX3, dPY3, dPX3 + dDx3, dPY3 + dDy3,dZ2));
        ipIntersectionPoints.Add(this.FindIntersection(dPX3, dPY3, dPX3 + dDx3, dPY3 + dDy3, dPX0, dPY0, dPX0 + dDx0, dPY0 + dDy0,dZ3));

        // Are there any empty intersection points ?
        bool shouldReturn = ipIntersectionPoints.Any(coord => !coord.HasValue || !coord.HasValue);
        // A null means two adjacent lines were parallel; the rectangle is dropped without touching
        // the best values.
        if(shouldReturn)
        {
          return;
        }
        
        foreach(Coordinate3D? ipIntersection in ipIntersectionPoints)
        {
          ipRectangle.Add((Coordinate3D)ipIntersection);
        }

        // The rectangle is stored even if it does not beat the current best.
        this.m_ipRectangleArray.Add(ipRectangle);
        double dTempX1   = ipRectangle[0].X - ipRectangle[1].X;
        double dTempY1   = ipRectangle[0].Y - ipRectangle[1].Y;
        double dEdge1Dist= Math.Sqrt(dTempX1 * dTempX1 + dTempY1 * dTempY1);

        double dTempX2   = ipRectangle[1].X - ipRectangle[2].X;
        double dTempY2   = ipRectangle[1].Y - ipRectangle[2].Y;
        double dEdge2Dist= Math.Sqrt(dTempX2 * dTempX2 + dTempY2 * dTempY2);

        // Corners 0-1 and 1-2 are adjacent sides, so the product is the area. For the unit square:
        // 1 * 1 = 1.
        this.m_dCurrentArea = dEdge1Dist * dEdge2Dist;

        // Zero-area rectangles are ignored, and a later rectangle with an equal area does not
        // replace the earlier one.
        if ((this.m_dCurrentArea != 0) && (this.m_dCurrentArea < this.m_dBestArea)) 
        {
          this.m_dBestArea = this.m_dCurrentArea;
          this.m_pBestRectangle = ipRectangle;

          this.m_iRectangleArrayIndex = this.m_ipRectangleArray.Count - 1;

          // Length is always the longer side and width the shorter, whichever corner pair they
          // came from.
          if (dEdge1Dist >= dEdge2Dist) 
          {
            this.m_dBestLength = dEdge1Dist;
            this.m_dBestWidth  = dEdge2Dist;
          }
          else 
          {
            this.m_dBestLength = dEdge2Dist;
            this.m_dBestWidth  = dEdge1Dist;
          }
        }
      }
      catch(Exception ex)
      {
        EventLog.Write(EventLog.EventType.Error,ex.ToString(),false);
      }
    }
      /// <summary>
      /// Gives the vector from the hull vertex at iPointIndex to the next one, wrapping from the
      /// last vertex to the first.
      /// </summary>
      private void FindDxDy(out double dDx, out double dDy, int iPointIndex)
      {
        dDx = 0.0;
        dDy = 0.0;

        try
        {
          int iEnd = (iPointIndex + 1) % this.m_ipPointCollection.Count;

          dDx = this.m_ipPointCollection[iEnd].X - this.m_ipPointCollection[iPointIndex].X;
          dDy = this.m_ipPointCollection[iEnd].Y - this.m_ipPointCollection[iPointIndex].Y;
        }
        catch(Exception ex)
        {
          EventLog.Write(EventLog.EventType.Error,ex.ToString(),false);
        }
      }
      /// <summary>
      /// Intersects the line through (dX1,dY1),(dX2,dY2) with the line through (dA1,dB1),(dA2,dB2),
      /// and returns null when they are near parallel. Z is copied from dZ.
      /// </summary>
      private Coordinate3D? FindIntersection(double dX1, double dY1, double dX2, double dY2, double dA1, double dB1, double dA2, double dB2, double dZ)
      {
        Coordinate3D pPoint = new Coordinate3D();

        double dDX1 = dX2 - dX1;
        double dDY1 = dY2 - dY1;
        double dDA1 = dA2 - dA1;
        double dDB1 = dB2 - dB1;

        // The cross product is compared with 1e-8 times the product of the direction lengths, so
        // the parallel test does not depend on scale.
        if(Math.Abs(dDA1 * dDY1 - dDB1 * dDX1) <= (0.00000001) * Math.Sqrt((dDA1 * dDA1 + dDB1 * dDB1) * (dDX1 * dDX1 + dDY1 * dDY1)))
        {
          return null;
        }

        // The parameter along the first line at the crossing. For the line x=0 through (0,0)
        // upward and the line y=1 through (0,1) to the right: (1*(0-1) + 0*(0-0)) / (0*0 - 1*1) =
        // 1, giving (0,1).
        double nuB = (dDA1 * (dY1-dB1) + dDB1 * (dA1-dX1)) / (dDB1*dDX1 - dDA1*dDY1);

        pPoint.X = dX1 + nuB * dDX1;
        pPoint.Y = dY1 + nuB * dDY1;
        pPoint.Z = dZ;

        return pPoint;      
      }
    }
}
