/*
 * Declares the host services a tool depends on. These cover logging, and creating, styling,
 * updating, enabling and destroying objects addressed by long values. They also cover cursor
 * changes, camera queries into arrays, dispatching actions to an event thread, reporting tool
 * cursor positions and angles, a default elevation, and grid-intersection and ground-distance
 * queries over float arrays.
 */
using ArcGIS.Core.Geometry;
using com.esri.lib3d.ui;
using System;

namespace com.esri.tool
{
  interface IToolSupport
  {
    void Log(int lvl, string msg);

    long CreateLine(int style, int nPoints);

    long CreateHandle(float x, float y, float z, float scale);

    long CreateShape();

    void SetStyle(long nativeHandle, int style);

    void SetPoints(long nativeHandle, float[] points);

    void SetHandle(long nativeHandle, float x, float y, float z, float s);

    void SetShape(long nativeHandle, Shape shape);

    void SetEnabled(long nativeHandle, bool state);

    void Destroy(long nativeHandle);

    void SetCursor(int cursor);

    void GetCamera(int[] vp, float[] cam, double[] viewRect);

    void RunOnEventThread(Action r);

    void ToolCursorInfo(AbstractTool tool, float x, float y, float z, float tx, float ty, float tz, float relAngleDegOrDir, int toolState);

    float DefaultElevation { get; }
    void FindNearestGridIntersection(float[] xyz, float cursorX, float cursorY, float startX, float startY, float startZ, float dirX, float dirY, float dirZ);

    float MaxDistanceToGround(float[] xyzs);
  }
}
