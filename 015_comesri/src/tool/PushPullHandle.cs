/*
 * Runs an interactive push/pull (extrusion) drag on one face, edge or vertex of a buffer-geometry
 * shape. Begin builds candidate extrusion axes with InitUIlines, which filters them, removes
 * duplicates, draws one gizmo line per axis and precomputes vertex snap distances along each axis.
 * Each Drag calls PickAxis to choose the axis nearest the view ray and get a signed distance.
 * Extrude then undoes the previous PushPullState and builds and runs a new one from the unchanged
 * start geometry. End commits the last state, or cancels it when the cursor barely moved. Once
 * dragEnded is set, Begin, Drag and End all return early, so the handle serves one drag.
 */
extern alias comlib;

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text.Json;
using com.esri.lib3d;
using com.esri.math;
using com.esri.shape;
using System.Windows;
using com.esri.collections;
using com.esri.lib3d.ui3d;
using com.esri.lib3d.buffers;
using static com.esri.lib3d.buffers.C3DBufferGeometry;
using com.esri.lib3d.snapper;
using PushPullObjectType = comlib::com.procedural.ceshape.PushPullState.ObjectType;

namespace com.esri.tool
{
  internal sealed class PushPullHandle : UI3DAbstractHandle
  {
    /// <summary>
    /// Static scratch vectors shared by every instance: Intersects puts the view ray's own
    /// direction and origin vectors in slots 0 and 1 and writes a second ray point into slot 2.
    /// </summary>
    internal static readonly Vector3Df[] tmpVecsIntersects = [ new Vector3Df(), new Vector3Df(), new Vector3Df() ];
    internal Vector3Df normal1;
    internal Vector3Df normal2;
    internal bool dragEnded;
    internal PushPullState extrudeState = null;
    /// <summary>
    /// Static scratch for PickAxis: slots 0 and 1 receive the view ray's origin and direction, and
    /// slots 2 to 4 receive computed points.
    /// </summary>
    internal static Vector3Df[] tmpVecsDrag = [ new Vector3Df(), new Vector3Df(), new Vector3Df(), new Vector3Df(), new Vector3Df(), new Vector3Df() ];
    /// <summary>
    /// For an edge this holds AbsoluteIndex, otherwise Index; it is passed to every PushPullState
    /// and used to fetch edges and vertices again after an extrusion.
    /// </summary>
    internal int startIndex; //start index == index of ? component (>= 0)
    internal readonly Component startComponent; //starting component
    internal readonly Component previousComponent; //previous component. Same as start component unless a second extrusion takes place
    /// <summary>
    /// Reset to startComponent before each extrusion and remapped afterwards; it becomes null when
    /// the remapped face is gone or an index is out of range.
    /// </summary>
    internal Component currentComponent; //the current component
    internal C3DBufferGeometry shape;
    /// <summary>
    /// prevAxis is the axis used by the last Drag, and PickAxis favours it; currentAxis is
    /// PickAxis's latest choice and is null when no axis qualified.
    /// </summary>
    internal AxisDescriptor prevAxis = null;
    internal AxisDescriptor currentAxis = null;
    internal bool prevIsForceFaces = false;
    /// <summary>
    /// Faint line from the axis base to the cursor's closest point, drawn only while the cursor
    /// projects forward along the chosen axis.
    /// </summary>
    internal int secondaryAlphaLine;
    internal readonly int edgeHighlightRoot;
    /// <summary>
    /// Taken at construction, before any extrusion, and passed only to the trial PushPullStates in
    /// InitUIlines.
    /// </summary>
    readonly PushPullState.Connectivity initialConnectivity;
    /// <summary>
    /// Index into axes that PickAxis must choose; -1 means a free choice. SelectAxis sets it and
    /// Begin clears it.
    /// </summary>
    internal int forcedAxis = -1;
    internal readonly int handleUiRoot;
    internal readonly IntList edgeHighlightLines = new IntList();
    internal int renderNodeHandle;
    internal List<AxisDescriptor> axes = new List<AxisDescriptor>();
    internal Vector3Df position = new Vector3Df();
    internal Vector3Df positionStart = new Vector3Df();
    internal Vector2Df positionStartScreenspace = new Vector2Df();
    /// <summary>
    /// Passed as the threshold degree to PushPullState for high-threshold axes; other axes use 1.
    /// </summary>
    internal float threshold = 70;
    /// <summary>
    /// Added to a snapped distance, e.g. a snap at 2.5 becomes an extrusion of 2.501.
    /// </summary>
    internal float snapOffset = 0.001f;
    internal int snapLine;
    internal bool snapped;
    /// <summary>
    /// Reference direction: InitUIlines flips every axis into the half-space on the side of this
    /// normal.
    /// </summary>
    internal Vector3Df normalAvg = new Vector3Df();
    /// <summary>
    /// Copy of the last displacement, kept because Extrude computes it in a shared static scratch
    /// vector.
    /// </summary>
    internal Vector3Df currentTrafo = new Vector3Df();
    /// <summary>
    /// Indices of faces in the editor selection, appended in Begin and handed to each
    /// PushPullState.
    /// </summary>
    internal IntList selectedFaces = new IntList();
    /// <summary>
    /// Gizmo length as a fraction of the viewport width; with a width of 1000 px the axis lines are
    /// 180 px long.
    /// </summary>
    internal float lineLengthFactor = 0.18f;

    /// <summary>
    /// Copies pos and normalAvg into this handle's own vectors but keeps normal1 and normal2 as
    /// references. It also creates the UI and edge-highlight nodes that CreateRenderNodeHandle
    /// later attaches.
    /// </summary>
    internal PushPullHandle(Editor3DState est, Vector3Df pos, Vector3Df normalAvg, Vector3Df normal1, Vector3Df normal2, Component startComponent, C3DBufferGeometry shape, Component previousComponent)
      : base(est, null)
    {
      handleUiRoot = est.CreateNode();
      edgeHighlightRoot = est.CreateNode();

      this.position.Set(pos);
      this.normalAvg.Set(normalAvg);
      this.normal1 = normal1;
      this.normal2 = normal2;
      this.startComponent = startComponent;
      this.shape = shape;
      positionStart.Set(pos);
      currentComponent = startComponent;
      this.previousComponent = previousComponent;

      initialConnectivity = new PushPullState.Connectivity(shape.Components);
      // The same index rule as PreviousComponentIndex, so the current and previous indices passed
      // to PushPullState match.
      startIndex = startComponent is Edge e ? e.AbsoluteIndex : startComponent.Index;
      
      RemoveAndDisposeUILines();
    }

    /// <summary>
    /// Detaches and disposes every axis line, the snap line and the secondary line, sets their
    /// handles back to 0 and empties axes, which also discards their snap tables. A handle of 0
    /// means no line exists.
    /// </summary>
    internal void RemoveAndDisposeUILines()
    {
      foreach (AxisDescriptor ad in axes)
      {
        if (ad.line != 0)
        {
          est.RemoveChild(handleUiRoot, ad.line);
          est.Dispose(ref ad.line);
        }
      }
      est.RemoveChild(handleUiRoot, snapLine);
      if (snapLine != 0)
        est.Dispose(ref snapLine);
      snapLine = 0;
      est.RemoveChild(handleUiRoot, secondaryAlphaLine);
      if (secondaryAlphaLine != 0)
        est.Dispose(ref secondaryAlphaLine);
      secondaryAlphaLine = 0;
      axes.Clear();
    }


    /// <summary>
    /// Rebuilds the axis set for the start component in four steps: gather candidate directions for
    /// the component type, prune them with FilterAxes, drop high-threshold axes whose trial
    /// extrusion matches a plain axis, then draw the survivors and fill their snap tables from the
    /// shape's vertices.
    /// </summary>
    internal void InitUIlines(C3DCursor cursor)
    {
      RemoveAndDisposeUILines();

      // This local shadows the 70-degree threshold field. It is a 10 px size that becomes the
      // world-space offset for side-by-side axes, which is why the trial extrusions below use
      // this.threshold explicitly.
      C3DSize threshold = new C3DSize(est, 10, C3DSize.Unit.PIXEL);
      // Cosines of the tolerance angles: about 0.985 for 10° (same direction), 0.342 for 70°
      // (limit against the reference normal) and 0.9994 for 2° (practically identical).
      float angleToleranceCos = MathF.Cos(MathUtilities.ToRadiansF(10));
      float angleToleranceRefvec = MathF.Cos(MathUtilities.ToRadiansF(70));
      float angleToleranceHT = MathF.Cos(MathUtilities.ToRadiansF(2));
      Vector2Df cursorPos = est.TaldaFenViewport(positionStart);
      // The view ray goes through the screen point that TaldaFenViewport returns for the start
      // position, so FilterAxes judges axes as seen from the handle rather than from the live
      // cursor.
      C3DRay viewRay = est.GetViewRay(est.NewCursor2D( false, cursor, cursorPos));
      // World length of the gizmo lines, measured at the handle position so it stays a constant
      // number of pixels on screen.
      float len = new C3DSize(est, est.ViewportWidth * lineLengthFactor, C3DSize.Unit.PIXEL).World( position);
      float wsThreshold = threshold.World( positionStart);
      // A face gets up to four kinds of axis: its average normal, world up, smart high-threshold
      // directions from ExtrudeFaceState, and the normal projected onto the ground plane.
      if (startComponent is Face face)
      {
        Vector3Df bottomNormal = new Vector3Df();
        axes.Add(new AxisDescriptor(normalAvg, false, ToolCursor.EXTRUDE_face_normal, [ Style.COL_NORMAL_ALIGNED ]));
        // Reusing bottomNormal is possible because the AxisDescriptor constructor copies the
        // direction it is given.
        bottomNormal.Set(0, 1, 0);
        axes.Add(new AxisDescriptor( bottomNormal, false, ToolCursor.EXTRUDE_UP, [ Style.COL_AXIS_ALIGNED ])); //face normal
        foreach (Vector3Df dir in ExtrudeFaceState.CalcPossibleHtExtrudeDirections(ExtrudeFaceState.ClassifyVertices(face, face.Normal, false, true), (ToolShape)shape.Container, face.Normal))
          axes.Add(new AxisDescriptor(dir, true, ToolCursor.EXTRUDE_face_smart, [ Style.COL_HT ])); //smart ht

        bottomNormal.Set(normalAvg);
        // Dropping the y component projects the normal onto the ground plane; a face with a
        // vertical normal leaves no horizontal direction, and the length check then skips that
        // axis.
        bottomNormal.c[1] = 0;
        bottomNormal.Normalize();
        if (bottomNormal.Length > 0)
        {
          axes.Add(new AxisDescriptor(bottomNormal, false, ToolCursor.EXTRUDE_HORIZ, [ Style.COL_AXIS_ALIGNED ])); //face direction on ground plane
        }
        // The normal is within 2° of vertical, so axis 0 is shown as the up axis; in the else
        // branch it lies within 2° of its ground projection, so the face is vertical and axis 0 is
        // shown as horizontal.
        if (Math.Abs(normalAvg.Dot(new Vector3Df(0, 1, 0))) > angleToleranceHT)
        {
          //the face is roughly horizontal, so style the normal alignment angle w the horizontal style, not the normal style
          axes[0].styles = [ Style.COL_AXIS_ALIGNED ];
          axes[0].cursor = ToolCursor.EXTRUDE_UP;
        }
        else if (Math.Abs(normalAvg.Dot(bottomNormal)) > angleToleranceHT)
        {
          //the face normal is perpendicular to a horizontal axis, use the horizontal axis alignment style instead of the normal one
          axes[0].styles = [ Style.COL_AXIS_ALIGNED ];
          axes[0].cursor = ToolCursor.EXTRUDE_HORIZ;
        }

        // Faces pass allowOnPlane false, so a 2D cursor loses every axis more than 70° away from
        // the face normal.
        FilterAxes(cursor, axes, normalAvg, angleToleranceCos, angleToleranceHT, angleToleranceRefvec, wsThreshold, viewRay.direction, false);
      }
      if (startComponent is Edge edge)
      {
        // Unit vector from vertex 0 to vertex 1; every axis is later tested against it.
        Vector3Df edgeDir = edge.GetVertex(1).Position.Sub(edge.GetVertex(0).Position).Normalize();

        //special case for vertical edges (of a vertical wall)
        Vector3Df vertical = new Vector3Df(0, 1, 0);
        // Most directions are added twice, once plain and once high-threshold; FilterAxes and the
        // trial extrusions below then remove duplicate pairs.
        axes.Add(new AxisDescriptor(vertical, false, ToolCursor.EXTRUDE_edge_up, [ Style.COL_AXIS_ALIGNED ])); //vertical direction
        axes.Add(new AxisDescriptor(vertical, true, ToolCursor.EXTRUDE_face_smart, [ Style.COL_HT ]));

        if (normal1 != null)
        {
          // The cross product with the edge gives a direction that lies in the adjacent face and
          // is perpendicular to the edge, so extruding along it slides the edge across that face.
          Vector3Df n = normal1.Cross(edgeDir);
          axes.Add(new AxisDescriptor(n, true, ToolCursor.EXTRUDE_face_smart, [ Style.COL_HT ]));
          axes.Add(new AxisDescriptor(n, false, ToolCursor.EXTRUDE_edge_along_face, [ Style.COL_NORMAL_ALIGNED ]));
        }
        if (normal2 != null)
        {
          Vector3Df n = normal2.Cross(edgeDir);
          axes.Add(new AxisDescriptor(n, true, ToolCursor.EXTRUDE_face_smart, [ Style.COL_HT ]));
          axes.Add(new AxisDescriptor(n, false, ToolCursor.EXTRUDE_edge_along_face, [ Style.COL_NORMAL_ALIGNED ]));
        }

        if (normalAvg != null)
        {
          axes.Add(new AxisDescriptor(normalAvg, true, ToolCursor.EXTRUDE_face_smart, [ Style.COL_HT ]));
          axes.Add(new AxisDescriptor(normalAvg, false, ToolCursor.EXTRUDE_edge_avg_normal, [ Style.COL_NORMAL_ALIGNED ]));
        }

        // The two faces count as coplanar when their normals differ by about 8° or less (|dot| >
        // 0.99).
        bool filterCoplanar = normal1 != null && normal2 != null && normal1.DotAbs( normal2) > 0.99f;
        axes.ForEachWithRemoveEnumerator((r) =>
        {
          var ad = r.Current;
          // 0.98 removes axes within about 11.5° of the edge; 0.01 removes axes within about 0.6°
          // of the shared plane of coplanar faces.
          if (ad.direction.DotAbs( edgeDir) > 0.98 //axes parallel to the edge are useless and probably degenerate
          || (filterCoplanar && ad.direction.DotAbs( normal1) < 0.01f)) //also, we don't need axes which are parallel to coplanar faces
            r.Remove();
        });

        FilterAxes(cursor, axes, normalAvg, angleToleranceCos, angleToleranceHT, angleToleranceRefvec, wsThreshold, viewRay.direction, true);
      }
      else if (startComponent is Vertex vert) {
        
        // A vertex gets only the three world axes, all high-threshold, so the duplicate check
        // below compares none of them.
        axes.Add(new AxisDescriptor(new Vector3Df(1, 0, 0), true, ToolCursor.EXTRUDE_edge_up, [ Style.COL_AXIS_ALIGNED ]));
        axes.Add(new AxisDescriptor(new Vector3Df(0, 1, 0), true, ToolCursor.EXTRUDE_edge_up, [ Style.COL_AXIS_ALIGNED ]));
        axes.Add(new AxisDescriptor(new Vector3Df(0, 0, 1), true, ToolCursor.EXTRUDE_edge_up, [ Style.COL_AXIS_ALIGNED ]));

        FilterAxes(cursor, axes, normalAvg, angleToleranceCos, angleToleranceHT, angleToleranceRefvec, wsThreshold, viewRay.direction, true);
      }

      //now that we have a list of mostly unique extrude directions check for duplicate results
      //this might sound insane, but we need to run the PushPull algorithm to check if two extrusions produce
      //the same result, are the same direction, but one is a normal direction and the other is an axis one
      Dictionary<AxisDescriptor, AlgoOutput> algoOutputs = [];
      // First pass: each plain axis runs a trial PushPullState (onlyCalcPlanes true, Extrude
      // without Do). Its new zero faces and initial face planes are stored for comparison.
      foreach (AxisDescriptor hAxis in axes)
      {
        if (hAxis.highTreshhold == false) //only not highThreshold can be the same as a highThreshold
        {
          PushPullState pps = CreatePushPullState((ToolShape)startComponent.Container, ObjectType, CurrentComponentIndex, hAxis.highTreshhold ? this.threshold : 1, ShouldForceFaces(cursor), PreviousObjectType, PreviousComponentIndex, selectedFaces, -1, true, true, initialConnectivity);
          pps.ReverseInitialFaces = true; //always doing the reverse faces for ReverseInitialFaces for a real world reference point
          pps.Extrude(hAxis.direction);
          AlgoOutput output = new AlgoOutput() { newZeroFaces = pps.NewZeroFaces, newFacePlanes = pps.InitialNewFacePlane };
          algoOutputs[hAxis] = output;
        }
      }
      // Second pass: each high-threshold axis runs the same trial with the 70-degree threshold and
      // is removed as soon as its output matches any plain axis's output. It survives only when it
      // changes the result.
      axes.ForEachWithRemoveEnumerator((r) =>
      {
        AxisDescriptor hAxis = r.Current;
        if (!hAxis.highTreshhold){
          return;
        }

        PushPullState pps = CreatePushPullState((ToolShape)startComponent.Container, ObjectType, CurrentComponentIndex, hAxis.highTreshhold ? this.threshold : 1,  ShouldForceFaces(cursor), PreviousObjectType, PreviousComponentIndex, selectedFaces, -1, true, true, initialConnectivity);
        pps.ReverseInitialFaces = true;
        pps.Extrude(hAxis.direction);
        AlgoOutput hOutput = new AlgoOutput() { newZeroFaces = pps.NewZeroFaces, newFacePlanes = pps.InitialNewFacePlane };
        foreach (AxisDescriptor lAxis in algoOutputs.Keys)
        {
          AlgoOutput lOutput = algoOutputs.GetValueOrNull(lAxis);
          if (lOutput.Equals(hOutput))
          {
            r.Remove();
            return;
          }
        }
      });

      // The snap line is created here but attached only by Extrude when a snap occurs, and Drag
      // detaches it again on each move.
      snapLine = est.CreateLine(new[] { Style.COL_NORMAL_ALIGNED, Style.DASH });
      secondaryAlphaLine = est.CreateLine([ Style.WIDE ]);
      // Starts as a zero-length line at the handle; PickAxis stretches it.
      Set(secondaryAlphaLine, new Vector3Df(position), new Vector3Df(position));
      est.AddChild(handleUiRoot, secondaryAlphaLine);

      foreach (AxisDescriptor ad in axes)
      {
        ad.line = est.CreateLine(ad.styles);
        int l = ad.line;
        est.SetStyle(l, [ Style.GIZMO_SMALL, Style.WIDE, Style.ARROW]);

        // Flips the stored direction in place, so snapping and extrusion later use the flipped
        // vector; e.g. (0,-1,0) becomes (0,1,0) when normalAvg is (0,1,0).
        if (ad.direction.Dot(normalAvg) < 0)
          ad.direction.Negate(ad.direction); //find correct direction, we want all lines to point in the same halfplane

        // renderOffset is set only by FilterAxes, when a high-threshold axis and a plain axis lie
        // within 2° of each other.
        if (ad.renderOffset == null) //face normals
          Set(l, position.Add(ad.direction.Mul(len)), new Vector3Df(position)); //+ regular
        else
        {
          //-- offset ht axes
          Vector3Df p0 = position.Add(ad.direction.Mul(len));
          // The offset line's tip is pushed a further 10 px (in world units at the tip) along the
          // offset direction, and its base sits at position plus the offset. The Add writes its
          // result into p0.
          float wsThreshold2 = threshold.World( p0);
          p0 = p0.Add(ad.renderOffset.Normalize().Mul( wsThreshold2),  p0);
          Set(l, p0, position.Add(ad.renderOffset));
        }
        est.AddChild(handleUiRoot, ad.line);
      }

      Vector3Df pos = new Vector3Df(), v = new Vector3Df();
      // Snap tables: each shape vertex outside the current component gives, for each axis, the
      // extrusion distance at which the moving part would reach that vertex.
      for (int i = 0; i < shape.VertexCount; i++)
      {
        if (currentComponent is Face ccf && ccf.HasVertexIdx(i)) //don't snap to start position
          continue;
        else if (currentComponent is Edge ccv && (ccv.GetVertexIndex(0) == i || ccv.GetVertexIndex(1) == i)) //don't snap to start position
          continue;
        else if (currentComponent is Vertex ccvt && ccvt.Index == i) //don't snap to start position
          continue;

        GetVertexPosition(shape.Container, i, pos);
        pos.Sub(positionStart, v);
        foreach (AxisDescriptor ad in axes)
        {
          float d;
          if (startComponent is Face)
          {
            // For a face, unless the axis is nearly perpendicular to the normal (|cos| ≤ 0.2), d
            // is the distance along the axis that moves the face plane through the vertex. E.g.
            // n=(0,1,0), dir=(0.6,0.8,0), v=(3,2,0): 2/0.8 = 2.5, and 2.5 along dir rises by
            // exactly 2.
            float temp = normalAvg.Dot(ad.direction);
            if (Math.Abs(temp) > 0.2f)
              d = normalAvg.Dot(v) / temp; //project on plane defined by normal and then determine "distance" along the ad.direction
            else
              d = ad.direction.Dot(v);
          }
          else
            d = ad.direction.Dot(v);

          // Distances within 1e-5 of an existing entry are merged. The entry keeps the vertex
          // closest to positionStart as its source, so the three snap lists stay parallel by
          // index.
          int compareIdx = ad.snapPositions.Find( d, Math.Max( float.Epsilon, (float) 1e-5));
          if (compareIdx == -1)
          {
            ad.snapPositions.Add(d);
            ad.snapSources.Add(new Vector3Df(pos));
            ad.snapIndices.Add(i);
          }
          else if (v.Length < ad.snapSources[compareIdx].Distance( positionStart))
          {
            ad.snapSources[compareIdx] = new Vector3Df(pos);
            ad.snapIndices[compareIdx] = i;
          }
        }
      }
    }

    /// <summary>
    /// Packs both endpoints into one six-float array: x, y and z of p0, then x, y and z of p1.
    /// </summary>
    void Set(int handle, Vector3Df p0, Vector3Df p1) => est.SetPoints(handle, [ p0.c[0], p0.c[1], p0.c[2], p1.c[0], p1.c[1], p1.c[2] ]);

    /// <summary>
    /// Reads packed xyz triples from vertex attribute array 0, e.g. idx 2 reads elements 6, 7 and
    /// 8. It allocates a vector only when v is null and returns the vector it filled.
    /// </summary>
    internal static Vector3Df GetVertexPosition(IC3DSuperGeometryContainer c, int idx, Vector3Df v)
    {
      if(v == null)
        v = new Vector3Df();
      float[] va = c.VertexAttr[0];
      v.Set(va[idx * 3 + 0], va[idx * 3 + 1], va[idx * 3 + 2]);
      return v;
    }

    /// <summary>
    /// Overload that passes FADE_ANGLE as the fourth argument of GetAlpha.
    /// </summary>
    internal static float GetAlpha(Vector3Df cameraInLS, Vector3Df direction, bool planar) => GetAlpha(cameraInLS, direction, planar, FADE_ANGLE);

    /// <summary>
    /// Prunes axes in two stages. For a 2D cursor it removes axes by their angle to refVec and by
    /// view fading. Then, for any cursor, each axis is compared with the earlier surviving ones and
    /// duplicates are dropped or offset.
    /// </summary>
    static void FilterAxes([NotNull] C3DCursor cursor, List<AxisDescriptor> axes, Vector3Df refVec, float angleToleranceCos, float angleToleranceHT, float angleToleranceRefvec, float offsetSize, Vector3Df viewDirection, bool allowOnPlane)
    {
      // cos 88° ≈ 0.035; with allowOnPlane, axes this close to perpendicular to refVec count as
      // lying in its plane and are kept.
      float thCosOnPlane = MathF.Cos(MathUtilities.ToRadiansF(88));
      if (!cursor.Use3DPosition)
      {
        axes.ForEachWithRemoveEnumerator( (r) =>
        {
          var a = r.Current;
          //2D cursor
          bool rem = false;
          // Without allowOnPlane, axes more than 70° from refVec (|dot| < 0.342) are removed. With
          // it, only the band between 70° and 88° is removed, so both near-normal and in-plane
          // axes survive.
          float da = Math.Abs(a.direction.Dot(refVec));
          // A stereo cursor keeps only axes within about 26° of world up (dot ≥ 0.9); downward
          // axes fail because the dot product is not absolute.
          if (cursor.IsStereo && a.direction.Dot(Vector3Df.C_Y) < 0.9)
          {
            r.Remove(); //limiting constraint, but avoids a jumpy 3d cursor
            rem = true;
          }
          else if (!allowOnPlane)
          {
            if (da < angleToleranceRefvec)
            {
              r.Remove();
              rem = true;
            }
          }
          else if (da > thCosOnPlane && da < angleToleranceRefvec) //accept if normal to refVec or less angle than tolerance
          {
            r.Remove();
            rem = true;
          }
          if (rem == false)
          {
            // Axes that GetAlpha fades out completely for the view direction are removed as well.
            if (GetAlpha(viewDirection, a.direction, false) == 0)
            {
              r.Remove();
              rem = true;
            }
          }
        });
      }

      // Later axes are removed only through this set after the loop, so indices stay valid during
      // the scan, and marked axes are skipped as comparison partners.
      IdentityHashSet<AxisDescriptor> toRemove = new IdentityHashSet<AxisDescriptor>();
      for (int i = 1; i < axes.Count; i++)
      {
        AxisDescriptor ad = axes[i];
        int withAdSelectionIndex = -1;
        int withAdSelectionOffsetIndex = -1;

        for (int ii = 0; ii < i; ii++)
        {
          AxisDescriptor lAd = axes[ii];
          if (toRemove.Contains(lAd))
            continue;
          // The absolute dot product makes opposite directions match too; the first earlier axis
          // within 10° decides the case.
          if (ad.direction.DotAbs( lAd.direction) > angleToleranceCos)
          {
            withAdSelectionIndex = ii;
            if (ad.direction.DotAbs( lAd.direction) > angleToleranceHT)
              withAdSelectionOffsetIndex = ii;
            break; //equal to {(-n) and (+n)}, but not equal to bottom and (-bottom)
          }
        }
        if (withAdSelectionIndex != -1)
        {

          // Two axes of the same kind within 10° of each other are duplicates, so the later one is
          // dropped. Different kinds within 2° both stay, with the high-threshold one shifted
          // sideways. Different kinds between 2° and 10° both stay without an offset.
          if (ad.highTreshhold != axes[withAdSelectionIndex].highTreshhold) //compare only (+n) vs (+n) and (-n) vs (-n)
          {
            // The cross product with the view direction points sideways on screen, so the offset
            // line is drawn next to the plain one instead of on top of it.
            Vector3Df orthogonalToViewingDirection = viewDirection.Cross(ad.direction).Normalize(); //to calculate offset for HT to not occlude normal directions
            if (withAdSelectionOffsetIndex != -1)
            {
              if (ad.highTreshhold)
                ad.renderOffset = orthogonalToViewingDirection.Mul(offsetSize); //this is ht - (+n)
              else
                axes[withAdSelectionIndex].renderOffset = orthogonalToViewingDirection.Mul(offsetSize);
            }
          }
          else
            toRemove.Add(ad);
        }
      }

      axes.RemoveAll(toRemove);
    }

    /// <summary>
    /// Hits only when the cursor is within half the handle size in pixels of the handle's screen
    /// point. The result is the world distance from the handle position to the view ray; otherwise
    /// float.MaxValue means no hit.
    /// </summary>
    internal override float Intersects(C3DCursor cursor, float minIsect)
    {
      if (est.TaldaFenViewport(position).Distance((float) cursor.cursor2D.X, (float) cursor.cursor2D.Y) < est.HANDLE_SIZE.Pixel(cursor) * 0.5f)
      {
        C3DRay viewRay = est.GetViewRay(cursor);
        // Stores the ray's own vectors rather than copies; slot 2 receives origin plus direction
        // as a second point on the ray.
        tmpVecsIntersects[0] = viewRay.direction;
        tmpVecsIntersects[1] = viewRay.origin;
        Vector3Df viewRayDir = tmpVecsIntersects[0];
        Vector3Df viewRayOrigin = tmpVecsIntersects[1];
        return IntersectionUtilities.PointRayDistance(position, /*inout*/viewRayDir, viewRayDir.Add(viewRayOrigin, tmpVecsIntersects[2]));
      }
      return float.MaxValue;
    }

    /// <summary>
    /// The alternative-2 cursor modifier is passed to PushPullState as shouldForceFaces.
    /// </summary>
    internal static bool ShouldForceFaces(C3DCursor cursor) => cursor.IsAlternative2;

    internal PushPullObjectType ObjectType => GetObjectType(startComponent);
    internal PushPullObjectType PreviousObjectType => GetObjectType(previousComponent);

    /// <summary>
    /// Any component that is not a face, edge or vertex, including null, is treated as a face.
    /// </summary>
    internal static PushPullObjectType GetObjectType(Component c)
    {
      if (c is Face)
        return PushPullObjectType.FACE;
      else if (c is Edge)
        return PushPullObjectType.EDGE;
      else if (c is Vertex)
        return PushPullObjectType.VERTEX;
      return PushPullObjectType.FACE;
    }

    /// <summary>
    /// Resets the per-drag state, builds the axes and picks one, then, for non-generated shapes,
    /// extrudes by the picked signed distance and runs the state. With no axes it returns false
    /// before styling the handle or touching the geometry.
    /// </summary>
    internal override bool Begin(C3DCursor cursor)
    {
      if (dragEnded)
        return false;

      currentComponent = startComponent;
      prevAxis = null;
      forcedAxis = -1;
      positionStart.Set(position);
      // The shape is marked as closed before any PushPullState is created.
      shape.IsClosedPolygon = true;
      positionStartScreenspace = cursor.Cursor2D;

      InitUIlines(cursor);
      float dist = PickAxis(cursor);
      if (axes.Count == 0)
        return false;
      SetStyle(Style.HANDLE_DRAG);

      foreach (ISelectable s in est.Selection)
        if (s is Face f)
          selectedFaces.Add(f.Index);

      // For a generated shape no PushPullState is made, so extrudeState stays null and Extrude and
      // End leave the geometry alone.
      if(!ShapeOperationsUtils.IsGenerated(shape.Container))
      {
        extrudeState = CreatePushPullState((ToolShape)currentComponent.Container, ObjectType, CurrentComponentIndex, currentAxis.highTreshhold ? threshold : 1, ShouldForceFaces(cursor), PreviousObjectType, PreviousComponentIndex, selectedFaces, -1);
        extrudeState.ReverseInitialFaces = true;
        extrudeState.Extrude(currentAxis.direction.Scale(dist));
        extrudeState.Do();
        ToolCursorInfo(positionStart, Vector3Df.C_ZERO, 0, ToolState.BEGIN);
      }
      est.SetHoverObject(currentComponent, false);
      snapped = false;
      prevIsForceFaces = ShouldForceFaces(cursor);
      return true;
    }

    /// <summary>
    /// Applies a typed distance without snapping, along the last dragged axis or, if there is none,
    /// a freshly picked one. It then calls End with a new cursor from est.NewCursor(false).
    /// </summary>
    internal void ForceDistance(C3DCursor cursor, float f)
    {
      AxisDescriptor a = prevAxis;
      if (a == null)
      {
        InitUIlines(cursor);
        PickAxis(cursor);
        a = currentAxis;
      }
      Extrude(cursor, a, f, false);
      End(est.NewCursor(false));
    }

    /// <summary>
    /// Per-move sequence: pick an axis and distance, rebuild the extrusion with snapping on,
    /// refresh the edge highlights, then remember the axis so the next pick prefers it.
    /// </summary>
    internal override void Drag(C3DCursor cursor)
    {
      if (dragEnded)
        return;
      snapped = false;
      float dist = PickAxis(cursor);

      // Detached on each move; Extrude attaches it again only when this move snaps.
      est.RemoveChild(handleUiRoot, snapLine);
      Extrude(cursor, currentAxis, dist, true);
      InitEdgeHighlightLines();
      prevAxis = currentAxis;

      est.HideSnapOverlay();
    }

    /// <summary>
    /// Detaches every highlight line from its root and forgets the handles.
    /// </summary>
    internal void ClearEdgeHighlightLines()
    {
      foreach (int line in edgeHighlightLines)
        est.RemoveChild(edgeHighlightRoot, line);
      edgeHighlightLines.Clear();
    }

    internal void InitEdgeHighlightLines()
    {
      // Highlights apply only to along-face and smart axes; any other chosen axis clears them.
      if (currentAxis != null && currentAxis.cursor != ToolCursor.EXTRUDE_edge_along_face && currentAxis.cursor != ToolCursor.EXTRUDE_face_smart)
      {
        ClearEdgeHighlightLines();
        return;
      }

      List<Edge> edges = new List<Edge>();

      // Lines are recreated only when the edge count changes; otherwise the existing lines are
      // repositioned.
      if (edges.Count != edgeHighlightLines.Count)
      {
        //size has changed, create new states
        ClearEdgeHighlightLines();
        for (int i = 0; i < edges.Count; i++)
        {
          int line = est.CreateLine([ Style.COL_HT ]);
          edgeHighlightLines.Add(line);
          est.AddChild(edgeHighlightRoot, line);
        }
      }

      int ii = 0;
      foreach (Edge e in edges)
      {
        Vector3Df p0 = e.GetVertex(0).GetPosition(tmpInitEdgeHighlightLines[0]);
        Vector3Df p1 = e.GetVertex(1).GetPosition(tmpInitEdgeHighlightLines[1]);
        Set(edgeHighlightLines[ii], p0, p1);
        ii++;
      }
    }

    /// <summary>
    /// Static scratch that InitEdgeHighlightLines passes to GetPosition for the two edge endpoints.
    /// </summary>
    static readonly Vector3Df[] tmpInitEdgeHighlightLines = [ new Vector3Df(), new Vector3Df() ];

    /// <summary>
    /// For each axis it measures how far the view ray passes from the axis line and the signed
    /// projection of the closest point on that axis. It redraws every axis as a dim gizmo, picks
    /// one, stretches that axis's line to the cursor and returns the signed projection as the
    /// extrusion distance (0 when nothing is picked).
    /// </summary>
    internal float PickAxis(C3DCursor cursor)
    {
      int minIdx = -1;
      float minDist = float.MaxValue;

      Vector3Df minClosestPoint = new Vector3Df();
      bool minExtrudeDirection = false;
      bool minPastLimit = false;
      Vector3Df minClosestPointCorrectedForRenderOffset = new Vector3Df();
      // Same gizmo length as in InitUIlines, but measured at positionStart.
      float wsThreshold = new C3DSize(est, est.ViewportWidth * lineLengthFactor, C3DSize.Unit.PIXEL).World( positionStart);

      //create input line for IntersectionUtilities.LineLineDistance
      C3DRay viewRay = est.GetViewRay(cursor);
      tmpVecsDrag[0] = viewRay.origin;
      tmpVecsDrag[1] = viewRay.direction;
      Vector3Df from = tmpVecsDrag[0]; //just make use of different vecs, so in debug we can differentiate...
      // Turns the ray into two points, origin and origin plus direction, as LineLineDistance
      // expects.
      Vector3Df to = tmpVecsDrag[0].Add(tmpVecsDrag[1], tmpVecsDrag[2]);
      float handleSize = est.HANDLE_SIZE.World( position);
      float minDistZ = 0f;
      
      for (int key = 0; key < axes.Count; key++)
      {
        AxisDescriptor desc = axes[key];
        float dist;
        // With a grid snap, the closest point is the projection of the snapped 3D point onto the
        // axis, and dist becomes that point's distance from the start, not a ray distance.
        if(cursor.DidSnapTo( SnapType.GRID))
        {
          tmpVecsDrag[3] = GeometryUtilities.ClosestPointOnLine(positionStart, desc.direction, cursor.SnapOrCursor3D);
          dist = tmpVecsDrag[3].Sub(positionStart, null).Length;
        }
        else
        {
          // Axes drawn with a render offset are measured against their shifted line, so picking
          // matches what is on screen.
          if (desc.renderOffset == null)
            dist = IntersectionUtilities.LineLineDistance( from, to, positionStart, positionStart.Add(desc.direction), null, tmpVecsDrag[3]); //shortest distance bw line(all straigth lines, never really a segment)
          else
            dist = IntersectionUtilities.LineLineDistance( from, to, positionStart.Add(desc.renderOffset), positionStart.Add(desc.direction).Add(desc.renderOffset), null, tmpVecsDrag[3]);
        }
        Vector3Df closestPoint = tmpVecsDrag[3];
        Vector3Df closestPointToPositionStart = closestPoint.Sub(positionStart, tmpVecsDrag[4]);
        // Positive when the cursor's closest point lies ahead of the start along the axis,
        // negative when it lies behind.
        float directedProjectionOnAxis = desc.direction.Dot(closestPointToPositionStart); //negative is towards wall behind...

        est.SetStyle(desc.line, [ Style.ALPHA40, Style.GIZMO_MID ]);

        Vector3Df base1 = desc.renderOffset == null ? positionStart : positionStart.Add(desc.renderOffset);
        Vector3Df base2 = desc.renderOffset == null ? positionStart.Add(desc.direction.Mul(wsThreshold)) : positionStart.Add(desc.direction.Mul(wsThreshold)).Add(desc.renderOffset);
        // Every axis examined is reset each call to a line wsThreshold long: point 0 is the tip
        // and point 1 the base.
        Set(desc.line, base2, base1);

        // Past 70% of the gizmo length the line's far end is moved outward. E.g. wsThreshold 10
        // and projection 9: 9 > 7, so excessProjection = 10 + 2 = 12, and the line runs from 12
        // along the axis to the closest point at 9.
        float axisLengthRatio = 0.7f; //relative part of the wsThreshold wide part of the gizmo which should be "on" the line (and not behind)
        // A forced axis is taken regardless of distance or direction.
        if (forcedAxis >= 0)
        {
          if (key == forcedAxis)
          {
            minDist = dist;
            minIdx = key;
            minDistZ = directedProjectionOnAxis;
            minClosestPoint.Set(closestPoint);
            minExtrudeDirection = directedProjectionOnAxis < 0;
            minPastLimit = directedProjectionOnAxis > wsThreshold * axisLengthRatio;
            float excessProjection = wsThreshold + (directedProjectionOnAxis - wsThreshold * axisLengthRatio);
            minClosestPointCorrectedForRenderOffset.Set(desc.renderOffset == null ? positionStart.Add(desc.direction.Mul(excessProjection)) : positionStart.Add(desc.direction.Mul(excessProjection)).Add(desc.renderOffset));
          }
        }
        else
        {
          if (dist < minDist)
          {
            // A nearer axis wins only if the cursor is ahead of the start on it, it is the
            // previous axis, or no axis has been used yet; this keeps the choice from jumping to
            // axes behind the handle.
            if (directedProjectionOnAxis > 0 || desc == prevAxis || prevAxis == null)
            {
              minDist = dist;
              minIdx = key;
              minDistZ = directedProjectionOnAxis;
              minClosestPoint.Set(closestPoint);
              minExtrudeDirection = directedProjectionOnAxis < 0;
              minPastLimit = directedProjectionOnAxis > wsThreshold * axisLengthRatio;
              float excessProjection = wsThreshold + (directedProjectionOnAxis - wsThreshold * axisLengthRatio);
              minClosestPointCorrectedForRenderOffset.Set(desc.renderOffset == null ? positionStart.Add(desc.direction.Mul(excessProjection)) : positionStart.Add(desc.direction.Mul(excessProjection)).Add(desc.renderOffset));
            }
          }
          // Within the handle size the previous axis is kept outright and the scan stops, so axes
          // after it are not redrawn in this call.
          if (dist < handleSize && desc == prevAxis)
          {
            minIdx = key;
            minDistZ = directedProjectionOnAxis;
            minClosestPoint.Set(closestPoint);
            minExtrudeDirection = directedProjectionOnAxis < 0;
            minPastLimit = directedProjectionOnAxis > wsThreshold * axisLengthRatio;
            float excessProjection = wsThreshold + (directedProjectionOnAxis - wsThreshold * axisLengthRatio);
            minClosestPointCorrectedForRenderOffset.Set(desc.renderOffset == null ? positionStart.Add(desc.direction.Mul(excessProjection)) : positionStart.Add(desc.direction.Mul(excessProjection)).Add(desc.renderOffset));
            break;
          }
        }
      }

      if (minIdx == -1)
        currentAxis = null;
      else
      {
        currentAxis = axes[minIdx];
        // Past the limit the chosen line runs from the corrected point to the cursor's closest
        // point. Otherwise it keeps its tip (point 0) and only its far end moves to the closest
        // point.
        if(minPastLimit)
          est.SetPoints(currentAxis.line, [ minClosestPointCorrectedForRenderOffset.c[0], minClosestPointCorrectedForRenderOffset.c[1], minClosestPointCorrectedForRenderOffset.c[2], minClosestPoint.c[0], minClosestPoint.c[1], minClosestPoint.c[2] ]); // start = minClosestPointCorRend
        else
        {
          Vector3Df p = est.GetPoint(currentAxis.line, 0);
          est.SetPoints(currentAxis.line, [ p.c[0], p.c[1], p.c[2], minClosestPoint.c[0], minClosestPoint.c[1], minClosestPoint.c[2] ]);
        }

        // Drawn when the projection is zero or positive; it runs from the axis base to the closest
        // point in the axis colour at 20% alpha.
        if (minExtrudeDirection == false)
        {
          Vector3Df a = currentAxis.renderOffset == null ? positionStart : positionStart.Add(currentAxis.renderOffset);
          Vector3Df b = minClosestPoint;
          Set(secondaryAlphaLine, a, b);
          est.SetColorTo(secondaryAlphaLine, currentAxis.line);
          est.SetStyle(secondaryAlphaLine, [ Style.ALPHA20 ]);
        }
        est.SetStyle(currentAxis.line, [ Style.ALPHA100, Style.GIZMO_LARGE ]);
        est.Cursor = currentAxis.cursor;
      }
      return minDistZ;
    }

    /// <summary>
    /// The forced index stays in effect for later picks until Begin resets it to -1.
    /// </summary>
    internal void SelectAxis(C3DCursor cursor, int index)
    {
      forcedAxis = index;
      PickAxis(cursor);
    }

    /// <summary>
    /// Rebuilds the extrusion from the unchanged geometry. It optionally snaps the distance to a
    /// precomputed vertex distance, undoes the previous state, creates a new one for the axis,
    /// applies axis direction × distance and runs it. Finally it maps the current component into
    /// the new buffer.
    /// </summary>
    internal void Extrude(C3DCursor cursor, AxisDescriptor axis, float newExtrudeDist, bool shouldSnap)
    {
      if (axis != null)
      {
        int ssrIdx = -1, ssrIdxInt = -1;
        if (shouldSnap)
        {
          // A snap applies when the requested distance lies within the snapping area of a table
          // entry. The entry's vertex index is then passed to PushPullState as snapIdx.
          float threshold = est.SNAPPING_AREA_SIZE2.World(position);
          ssrIdx = axis.snapPositions.Find( newExtrudeDist, threshold);
          if (ssrIdx >= 0)
          {
            newExtrudeDist = axis.snapPositions[ssrIdx] + snapOffset;
            ssrIdxInt = axis.snapIndices[ssrIdx];
          }
        }

        if (ssrIdx >= 0)
        {
          snapped = true;
          Set(snapLine, position, axis.snapSources[ssrIdx]);
          est.AddChild(handleUiRoot, snapLine);
        }

        // Undoing first means each call starts from the original shape, so displacements replace
        // one another instead of adding up.
        if(extrudeState != null)
          est.UndoInternal((AbstractShapeOperationState)extrudeState);
        currentComponent = startComponent;

        if(!ShapeOperationsUtils.IsGenerated((ToolShape)shape.Container))
        {
          // The threshold degree is chosen from currentAxis.highTreshhold.
          extrudeState = CreatePushPullState((ToolShape)currentComponent.Container, ObjectType, CurrentComponentIndex, currentAxis.highTreshhold ? this.threshold : 1, ShouldForceFaces(cursor), PreviousObjectType, PreviousComponentIndex, selectedFaces, ssrIdxInt);
          extrudeState.ReverseInitialFaces = true;
        }
        position.Set(positionStart);

        float sCS = newExtrudeDist;
        // The displacement is written into a shared static scratch vector, which is why it is
        // copied to currentTrafo at once.
        Vector3Df trafo = axis.direction.Mul(sCS, tmpVecsExtrude[0]);
        currentTrafo.Set( trafo);
        // At zero distance nothing is extruded and no cursor info is sent, but the new state still
        // runs below.
        if (trafo.Length != 0)
        {
          if(extrudeState != null)
          {
            extrudeState.Extrude(trafo);
            position.Add(trafo, position);
          }
          // Sends the sign of the distance (-1, 0 or 1) as the angle argument, together with the
          // displacement from the start.
          ToolCursorInfo(positionStart, trafo, Math.Sign(sCS), ToolState.DRAG);
          prevIsForceFaces = ShouldForceFaces(cursor);
        }

        if(extrudeState != null)
        {
          extrudeState.Do();
          UpdateCurrentComponent(extrudeState.RemappedIndex);
        }
        est.SetHoverObject(currentComponent, false);
      }
    }

    /// <summary>
    /// Always the index taken at construction, not one derived from the remapped current component.
    /// </summary>
    internal int CurrentComponentIndex => startIndex;
    /// <summary>
    /// Uses the same rule as startIndex: AbsoluteIndex for edges and Index for faces and vertices,
    /// with -1 for anything else, including null.
    /// </summary>
    internal int PreviousComponentIndex
    {
      get
      {
        if (previousComponent is Face)
          return previousComponent.Index;
        else if (previousComponent is Edge e)
          return e.AbsoluteIndex;
        else if (previousComponent is Vertex)
          return previousComponent.Index;
        else
          return -1;
      }
    }

    /// <summary>
    /// Single static scratch vector that holds the displacement computed in Extrude.
    /// </summary>
    static readonly Vector3Df[] tmpVecsExtrude = [ new Vector3Df() ];

    /// <summary>
    /// Faces are looked up by the index PushPullState reports after remapping, and -1 means the
    /// face is gone. Edges and vertices are fetched again by startIndex. An out-of-range index from
    /// any lookup clears the component.
    /// </summary>
    void UpdateCurrentComponent(int remappedIndex)
    {
      //--
      // a splitter leads to non-monotonic element reordering in the result buffer
      // therefore use remap index to get the right object back
      //--
      try
      {
        if (currentComponent is Face ccf)
        {
          if (remappedIndex == -1)
          {
            ClearCurrentComponent();
          }
          else
          {
            currentComponent = shape.GetFace(remappedIndex);
          }
        }
        if (currentComponent is Edge ccv)
        {
          currentComponent = shape.GetEdge(startIndex);
        }

        if (currentComponent is Vertex vert)
        {
          currentComponent = shape.GetVertex(startIndex);
        }
      }
      catch (IndexOutOfRangeException)
      {
        ClearCurrentComponent();
      }
    }

    internal void ClearCurrentComponent()
    {
      currentComponent = null;
    }

    internal Component CurrentComponent => currentComponent;

    /// <summary>
    /// Finishes the handle once. A 2D-cursor release within SNAPPING_RECT_SIZE3 pixels of the press
    /// point counts as a click and is cancelled (undone). Otherwise the state is committed and END
    /// is reported with the total displacement.
    /// </summary>
    internal override void End(C3DCursor cursor)
    {
      if (dragEnded)
        return;
      dragEnded = true; 
      RemoveAndDisposeUILines();
      if (cursor.Use3DPosition == false && cursor.Cursor2D.Distance(positionStartScreenspace) < est.SNAPPING_RECT_SIZE3.Pixel(cursor))
      {
        Cancel();
        return;
      }

      if (extrudeState != null)
        est.Commit((AbstractShapeOperationState)extrudeState);
      est.Cursor = ToolCursor.HANDLE;
      ToolCursorInfo(positionStart, position.Sub(positionStart), 0, ToolState.END);

      extrudeState = null;
    }
    /// <summary>
    /// The handle shape is child 0 of the render node, which is the child that SetStyle restyles.
    /// </summary>
    internal override int CreateRenderNodeHandle()
    {
      int handleShape = est.CreateHandle(position, est.HANDLE_SIZE, false);
      renderNodeHandle = est.CreateNode(new[] { handleShape, handleUiRoot, edgeHighlightRoot});
      return renderNodeHandle;
    }
    internal override int RenderNode => renderNodeHandle;

    /// <summary>
    /// Unlike End, this never commits: the pending extrusion is undone, so the shape returns to its
    /// state before the drag.
    /// </summary>
    internal void Cancel()
    {
      dragEnded = true; //is == if est.undo() triggers a selection-changed msg which ends the handle
      if (extrudeState != null)
        est.UndoInternal((AbstractShapeOperationState)extrudeState);
      RemoveAndDisposeUILines();
    }

    /// <summary>
    /// Full form used for the trial extrusions in InitUIlines, where the caller picks addCollinear,
    /// onlyCalcPlanes and the connectivity snapshot.
    /// </summary>
    internal PushPullState CreatePushPullState(ToolShape shape, PushPullObjectType type, int objectIdx, float treshholdDegree, bool shouldForceFaces, PushPullObjectType filterObjectType, int filterObjectIdx, IntList selectedFaces, int snapIdx, bool addCollinear, bool onlyCalcPlanes, PushPullState.Connectivity initialConnectivity) => new PushPullState(est, shape, type, objectIdx, treshholdDegree, shouldForceFaces, filterObjectType, filterObjectIdx, selectedFaces, snapIdx, addCollinear, onlyCalcPlanes, initialConnectivity);

    /// <summary>
    /// Form used for real extrusions: addCollinear true, onlyCalcPlanes false and no connectivity
    /// snapshot.
    /// </summary>
    internal PushPullState CreatePushPullState(ToolShape shape, PushPullObjectType type, int objectIdx, float treshholdDegree, bool shouldForceFaces, PushPullObjectType filterObjectType, int filterObjectIdx, IntList selectedFaces, int snapIdx) => new PushPullState(est, shape, type, objectIdx, treshholdDegree, shouldForceFaces, filterObjectType, filterObjectIdx, selectedFaces, snapIdx, true, false, null);

    /// <summary>
    /// Groups face indices by snapped container. A snapped face contributes its own index, while an
    /// edge or vertex snap contributes the faces from AbstractSnapper.GetFaceIdx. Duplicates are
    /// dropped, and results without a container or without faces are skipped.
    /// </summary>
    internal static Dictionary<IC3DSuperGeometryContainer, IntList> FindSnappedFaces(List<List<SnapResult>> multiSnapResults)
    {
      Dictionary<IC3DSuperGeometryContainer, IntList> snappedSuperContainer = new Dictionary<IC3DSuperGeometryContainer, IntList>();
      foreach (List<SnapResult> snapResults in multiSnapResults)
      {
        foreach (SnapResult ssr in snapResults)
        {
          IC3DSuperGeometryContainer snappedCont = ssr.SnappedContainer;
          if (snappedCont != null)
          {
            IntList faceList = new IntList();
            if (ssr.SnapFace != null)
              faceList.AddIfUnique(ssr.SnapFace.Index);
            else
              faceList.AddRangeIfUnique(AbstractSnapper.GetFaceIdx(ssr.SnapEdge, ssr.SnapVertex));
            if (faceList.Count > 0)
            {
              if (snappedSuperContainer.ContainsKey(snappedCont))
                snappedSuperContainer.GetValueOrNull(snappedCont).AddRangeIfUnique(faceList);
              else
                snappedSuperContainer[snappedCont] = faceList;
            }
          }
        }
      }
      return snappedSuperContainer;
    }

    /// <summary>
    /// snapPositions, snapSources and snapIndices are parallel lists: entry i is a distance along
    /// the axis, the vertex position that produced it and that vertex's index.
    /// </summary>
    internal sealed class AxisDescriptor
    {
      internal Vector3Df direction;
      internal int line;
      internal FloatList snapPositions;
      internal List<Vector3Df> snapSources;
      internal bool highTreshhold;
      /// <summary>
      /// Null unless FilterAxes placed this axis beside a near-identical axis of the other kind.
      /// </summary>
      internal Vector3Df renderOffset;
      internal IntList snapIndices;
      internal Style[] styles;
      internal ToolCursor cursor = ToolCursor.NONE;

      internal AxisDescriptor(Vector3Df dir, bool highTreshhold, ToolCursor cursor, params Style[] styles)
      {
        this.styles = styles;
        // The direction is copied, so callers may reuse the vector they passed in.
        direction = new Vector3Df(dir);
        line = 0;
        snapPositions = new FloatList();
        snapSources = new List<Vector3Df>();
        this.highTreshhold = highTreshhold;
        snapIndices = new IntList();
        this.cursor = cursor;
      }

      public override string ToString() => direction.ToString();
    }
    internal sealed class AlgoOutput
    {
      internal List<PushPullState.NewFaceDesc> newZeroFaces;
      internal SortedIntMap<Plane3D> newFacePlanes;

      /// <summary>
      /// New zero faces must match pairwise in order within a 0.001 tolerance. The face-plane maps
      /// are compared only by their key sets (equal counts and every key present in both), not by
      /// the plane values.
      /// </summary>
      internal bool Equals(AlgoOutput o)
      {
        if (newZeroFaces.Count != o.newZeroFaces.Count)
          return false;
        for (int i = 0; i < newZeroFaces.Count; i++)
        {
          PushPullState.NewFaceDesc desc1 = newZeroFaces[i];
          PushPullState.NewFaceDesc desc2 = o.newZeroFaces[i];
          if (desc1.Equals(desc2, 0.001f) == false)
            return false;

        }
        if(newFacePlanes.Count != o.newFacePlanes.Count)
          return false;
        for (int i = 0; i < newFacePlanes.Count; i++)
        {
          if (!o.newFacePlanes.ContainsKey(newFacePlanes.Keys[i]))
            return false;
        }
        return true;
      }
    }

    internal bool visible;
    internal override bool Visible { get => visible; set => visible = value; }
    /// <summary>
    /// Restyles the first child of the render node, which is the handle shape; it does nothing
    /// before CreateRenderNodeHandle has added children.
    /// </summary>
    void SetStyle(Style style) {
      if(est.GetChildren( renderNodeHandle).Length > 0)
        est.SetStyle(est.GetChildren(renderNodeHandle)[0], [style]);
    }
    /// <summary>
    /// Selection switches the handle between hover and normal style and hides the snap overlay.
    /// </summary>
    internal override bool Selected {
      get { return base.Selected; }
      set {
        base.Selected = value;
        SetStyle(value ? Style.HANDLE_HOVER : Style.HANDLE_NORMAL);
        est.HideSnapOverlay();
      }
    }
    internal void ToolCursorInfo(Vector3Df position, Vector3Df displacement, float relAngleDeg, ToolState state) => est.ToolCursorInfo(position, displacement, relAngleDeg, state);

    /// <summary>
    /// Replaces both vectors with new copies instead of setting them in place, so earlier results
    /// of Position and StartPosition keep the old values.
    /// </summary>
    internal void SetStartPosition(Vector3Df startPosition)
    {
      position = new Vector3Df(startPosition);
      positionStart = new Vector3Df(startPosition);
    }

    internal override Vector3Df Position => position;
    internal override Vector3Df StartPosition => positionStart;
    /// <summary>
    /// StartPosition and Origin both return positionStart.
    /// </summary>
    internal override Vector3Df Origin => positionStart;

    public override string ToString() => $"PP {currentAxis} {position}";
    /// <summary>
    /// Simulates a drag to a typed 3D point: relative mode adds the value to the current position,
    /// e.g. (1,0,0) + (0,2,0) gives (1,2,0). It then runs Begin and the same steps as Drag,
    /// ignoring Begin's result.
    /// </summary>
    internal override void ForcePosition(bool relative, Vector3Df newPosition)
    {
      C3DCursor cursor = est.NewCursor(false, est.lastCursor.cursor2D, relative ? position.Add(newPosition) : newPosition.Clone());
      Begin(cursor);
      snapped = false;
      float dist = PickAxis(cursor);

      est.RemoveChild(handleUiRoot, snapLine);
      Extrude(cursor, currentAxis, dist, true);
      InitEdgeHighlightLines();
      prevAxis = currentAxis;
    }
  }
}
