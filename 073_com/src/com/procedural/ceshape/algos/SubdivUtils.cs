/*
 * Geometry helpers for looking up heights on a triangulated surface and for intersecting a ray
 * with a 2D segment. calculateHeights triangulates a block outline with an upward normal and then
 * sets the y of every inset polygon vertex through getHeightAt. getHeightAt finds a triangle near
 * the point in the XZ plane and solves that triangle's plane equation for y. The static scratch
 * vectors and arrays are shared by all calls and hold meaningful values only during a single
 * getHeightAt call.
 */
using System;
using com.procedural.cemodel;
using org.renleza.math;
using org.renleza.lib3d2.tesselator;

namespace com.procedural.ceshape.algos
{
    
    internal class SubdivUtils
    {
        
        private static double[] tmpX = new double[3];
        private static double[] tmpY = new double[3];
        private static double[] tmpZ = new double[3];

        private static Vector3Df tmpV0 = new Vector3Df();
        private static Vector3Df tmpV1 = new Vector3Df();
        private static Vector3Df tmpCross = new Vector3Df();
        private static Vector3Df tmpP = new Vector3Df();

        /// <summary>
        /// Vertices are flat xyz triples, and ind holds three indices per triangle. The first
        /// triangle whose XZ projection overlaps a 1x1 square centred on (x, z) is used, so it need
        /// not contain the point exactly.
        /// </summary>
        public static float getHeightAt(float x, float z, float[] vertices, int[] ind)
        {

            //find a triangle containing x,z
            for (int i = 0; i < ind.Length / 3; ++i)
            {

                //3 points of the triangle
                tmpX[0] = vertices[3 * ind[3 * i]];
                tmpX[1] = vertices[3 * ind[3 * i + 1]];
                tmpX[2] = vertices[3 * ind[3 * i + 2]];

                tmpZ[0] = vertices[3 * ind[3 * i] + 2];
                tmpZ[1] = vertices[3 * ind[3 * i + 1] + 2];
                tmpZ[2] = vertices[3 * ind[3 * i + 2] + 2];

                float e = 0.5f;
                if (OverlapUtilities.polygonRectangle2D(tmpX, tmpZ, x - e, z - e, x + e, z + e, 3))
                {

                    tmpY[0] = vertices[3 * ind[3 * i] + 1];
                    tmpY[1] = vertices[3 * ind[3 * i + 1] + 1];
                    tmpY[2] = vertices[3 * ind[3 * i + 2] + 1];

                    //use it
                    tmpV0.set((float)(tmpX[1] - tmpX[0]), (float)(tmpY[1] - tmpY[0]), (float)(tmpZ[1] - tmpZ[0]));
                    tmpV1.set((float)(tmpX[2] - tmpX[0]), (float)(tmpY[2] - tmpY[0]), (float)(tmpZ[2] - tmpZ[0]));

                    tmpV0.cross(tmpV1, tmpCross);
                    tmpP.set((float)tmpX[0], (float)tmpY[0], (float)tmpZ[0]);
                    // The plane is n·p + d = 0 with n = (v1-v0)×(v2-v0), and solving it for y
                    // gives ret. Example: triangle (0,1,0),(1,1,0),(0,1,1) gives n = (0,-1,0), d =
                    // 1 and ret = 1 for any x and z.
                    float d = -tmpCross.dot(tmpP);
                    float ret = (-tmpCross.c[0] * x - tmpCross.c[2] * z - d) / tmpCross.c[1];

                    // For a triangle whose normal has no y component the division is by zero, and
                    // only a NaN result is mapped to 0.
                    if (Double.IsNaN(ret))
                    {
                        return 0;
                    }
                    else
                    {
                        return ret;
                    }
                }
            }
            // When no triangle overlaps the square, the y of the vertex at ind[1] is returned.
            return vertices[3 * ind[1] + 1];	//default value, should never happpen
        }

        /**
        * calculates the heights of the generated face's inset polygons
        */
        public static void calculateHeights(float[] blockVertices, float[] insetPgonArray)
        {
            // Triangulates the block outline using an upward normal, and the resulting indices
            // feed getHeightAt.
            C3DGLUTessellator.Result result = C3DGLUTessellator.tessellate(blockVertices, new float[] { 0, 1, 0 });
            int[] indices = result.indices;

            for (int i = insetPgonArray.Length / 3 - 1; i >= 0; --i)
            {
                float xIn = insetPgonArray[3 * i];
                float zIn = insetPgonArray[3 * i + 2];

                // Only y is overwritten, so the inset polygon keeps its XZ outline.
                insetPgonArray[3 * i + 1] = SubdivUtils.getHeightAt(xIn, zIn, blockVertices, indices);
            }
        }

        /**
        * gets the intersection between the ray and the segment or null
        */
        public static Vector2Df intersectRayLine(Vector2Df rayStart, Vector2Df rayEnd,
                                            Vector2Df start, Vector2Df end)
        {
            // Both lines are written as a*x + b*y = c and solved with Cramer's rule.
            float c1 = (float)(end.c[1] - start.c[1]);
            float c2 = (float)(start.c[0] - end.c[0]);
            float c3 = (float)(c1 * start.c[0] + c2 * start.c[1]);

            float d1 = (float)(rayEnd.c[1] - rayStart.c[1]);
            float d2 = (float)(rayStart.c[0] - rayEnd.c[0]);
            float d3 = (float)(d1 * rayStart.c[0] + d2 * rayStart.c[1]);

            // det is zero for parallel or coincident lines.
            float det = c1 * d2 - d1 * c2;
            if (det == 0)
            {
                //the two lines are paralel, NO intersection		
                return null;
            }

            float x = (float)((d2 * c3 - c2 * d3) / det);
            float drawingY = (float)((c1 * d3 - d1 * c3) / det);

            float epsilon = 0.001f; //on the segment is accepted even if its not exactly at the segment but off by epsilon. Useful for some cases

            // Only the segment's bounding box, widened by epsilon, is tested, so the ray acts as
            // the full line through rayStart and rayEnd. Example: segment (0,0)-(2,0) and ray
            // (1,-1)-(1,1) give det 4 and the point (1,0).
            if (x >= java.lang.Math.min(start.c[0], end.c[0]) - epsilon && x <= java.lang.Math.max(start.c[0], end.c[0]) + epsilon &&
                    drawingY >= java.lang.Math.min(start.c[1], end.c[1]) - epsilon && drawingY <= java.lang.Math.max(start.c[1], end.c[1]) + epsilon)
            {
                return new Vector2Df(x, drawingY);
            }

            return null;
        }
    }
}
