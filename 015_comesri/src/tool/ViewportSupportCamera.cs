/*
 * Builds projection and model-view matrices from the camera that the subclass reports through
 * GetCamera, and uses them to map between screen pixels and world space. UpdateState must run
 * first and after each camera change, since every projection, unprojection, view ray and pick
 * frustum reads the matrices and camParams it fills. Screen y grows downward while the matrices
 * use a bottom-up window y, so callers flip y against viewport[3]. Scratch arrays are shared per
 * instance, so calls on one instance must not overlap.
 */
using System;
using com.esri.math;
using ArcGIS.Desktop.Internal.Editing.PushPull;
using com.esri.lib3d;
using com.esri.util;

namespace com.esri.tool
{
	abstract class ViewportSupportCamera : IViewportSupport
	{
		/// <summary>
		/// Viewport as x, y, width, height, read in that order by the projection helpers.
		/// </summary>
		internal readonly int[] viewport = new int[4];
		/// <summary>
		/// Column-major 4x4 model-view and projection matrices filled by UpdateState.
		/// </summary>
		readonly double[] mvMat = new double[16];
		readonly double[] projMat = new double[16];
		readonly Vector3Df upVector = new Vector3Df();
		/// <summary>
		/// Layout as read here: 0-2 camera position, 3-5 target, 6 type (positive means perspective
		/// with that field of view in degrees), 7 near, 8 far, 9-11 up vector.
		/// </summary>
		readonly float[] camParams = new float[12];
		/// <summary>
		/// Near-plane rectangle as x1, y1, x2, y2; all zeros means no rectangle was given.
		/// </summary>
		readonly double[] viewRect = new double[4];
		/// <summary>
		/// Scratch storage for Project and UnProject, so no arrays are allocated per call.
		/// </summary>
		readonly double[] mat4Tmp1 = new double[16];
		readonly double[] mat4Tmp2 = new double[16];
		readonly IntersectionUtilities.RayPlane3DResult tmpResult = new IntersectionUtilities.RayPlane3DResult();

		public abstract void RunOnToolThread(Action value);

		public abstract void SetCursor(int v);
		public abstract void GetCamera(int[] vp, float[] cam, double[] viewRect);

		public void UpdateState(ToolSupport ts)
		{
			GetCamera(viewport, camParams, viewRect);
			double type = camParams[6];
			double zNear = camParams[7];
			double zFar = camParams[8];
			// A given view rectangle defines the frustum directly; otherwise it is derived from
			// the type value and the viewport's aspect ratio.
			if (viewRect[0] != 0 || viewRect[1] != 0 || viewRect[2] != 0 || viewRect[3] != 0) 
			{
				if (type > 0)
				{
					PerspectiveArcGIS(viewRect, zNear, zFar, projMat);
				}
				else
				{
					OrthoArcGIS(viewRect, zNear, zFar, projMat);
				}
			} 
			else
			{
				// The cast keeps the division from being integer; an 800x400 viewport gives 2.
				double aspect = (float)viewport[2] / viewport[3];
				if (type > 0)
				{
					Perspective(type, aspect, zNear, zFar, projMat);
				}
				else
				{
					// For orthographic views -type is the horizontal extent: type -100 with aspect
					// 2 gives x from -50 to 50 and y from -25 to 25.
					double dy = -type / 2;
					double dx = dy;
					Ortho(-dx, dx, -dy / aspect, dy / aspect, zNear, zFar, projMat);
				}
			}
			upVector.c[0] = camParams[9];
			upVector.c[1] = camParams[10];
			upVector.c[2] = camParams[11];
			LookAt(new Vector3Df(camParams), new Vector3Df(camParams[3], camParams[4], camParams[5]), upVector, mvMat);
		}

		internal bool IsCamPerspective
		{
			get { return camParams[6] > 0; }
		}

		float Near
		{
			get { return camParams[7]; }
		}

		float SceneNear
		{
			get { return camParams[7]; }
		}

		float Far
		{
			get { return camParams[8]; }
		}

		//dst: 16-wide, double[]
		static void PerspectiveArcGIS(double[] view, double dmin, double dmax, double[] dst)
		{
			// Off-center perspective frustum from a near-plane rectangle, in the layout of
			// OpenGL's glFrustum; index 11 = -1 puts -z into w for the perspective divide.
			ArrayUtilities.Fill(dst, 0);
			double w = Width(view);
			double h = Height(view);
			dst[0] = 2*dmin / w;
			dst[5] = 2*dmin / h;
			dst[10] = -(dmax + dmin) / (dmax - dmin);
			dst[14] = -2 * dmax * dmin / (dmax - dmin);
			dst[11] = -1;
			dst[8] = (X1(view) + X2(view)) / w;
			dst[9] = (Y1(view) + Y2(view)) / h;
		}

		//dst: 16-wide, double[]
		static void OrthoArcGIS(double[] view, double dmin, double dmax, double[] dst)
		{
			// Orthographic projection over the rectangle, laid out like OpenGL's glOrtho, with
			// depth mapped from [dmin, dmax] into [-1, 1].
			ArrayUtilities.Fill(dst, 0);
			var w = Width(view);
			var h = Height(view);
			dst[0] = 2 / w;
			dst[12] = -(X1(view) + X2(view)) / w;
			dst[5] = 2 / h;
			dst[13] = -(Y1(view) + Y2(view)) / h;
			dst[10] = -2 / (dmax - dmin);
			dst[14] = (dmax + dmin) / (dmin - dmax);
			dst[15] = 1;
		}

		static double X1(double[] r)
		{
			return r[0];
		}
		static double Y1(double[] r)
		{
			return r[1];
		}
		static double X2(double[] r)
		{
			return r[2];
		}
		static double Y2(double[] r)
		{
			return r[3];
		}
		static double Width(double[] r)
		{
			return X2(r) - X1(r);
		}
		static double Height(double[] r)
		{
			return Y2(r) - Y1(r);
		}

		/// <summary>
		/// Symmetric perspective like gluPerspective with fov as the vertical angle in degrees; an
		/// infinite far plane uses the limit values -1 and -2*near.
		/// </summary>
		static double[] Perspective(double fov, double aspect, double near, double far, double[] result)
		{
			double fovScaled = MathUtilities.ToRadians(fov / 2);
			double deltaZ = far - near;
			double s = Math.Sin(fovScaled);
			// Throws for a zero depth range, a zero sine of the half angle, or a zero aspect, each
			// of which would divide by zero below.
			if (deltaZ == 0 || s == 0 || aspect == 0)
			{
				throw new ArgumentException("illegal arguments (fovy=" + fov + " aspect=" + aspect + " near=" + near + " far="+ far);
			}
			double cot = Math.Cos(fovScaled) / s;
			// m0 and m5 are rounded to float precision before they are stored.
			double m0 = (float)(cot / aspect);
			double m5 = (float)cot;
			double m10 = far == double.PositiveInfinity ? -1 : -(far + near) / deltaZ;
			double m11 = -1;
			double m14 = far == double.PositiveInfinity ? (-2 * near) : (-2 * near * far) / deltaZ;
			result[0] = m0;
			result[1] = 0;
			result[2] = 0;
			result[3] = 0;

			result[4] = 0;
			result[5] = m5;
			result[6] = 0;
			result[7] = 0;

			result[8] = 0;
			result[9] = 0;
			result[10] = m10;
			result[11] = m11;

			result[12] = 0;
			result[13] = 0;
			result[14] = m14;
			result[15] = 0;
			return result;
		}

		/// <summary>
		/// Same layout as OpenGL's glOrtho: scales each axis range to [-1, 1] and translates its
		/// center to 0.
		/// </summary>
		static double[] Ortho(double left, double right, double bottom, double top, double near, double far, double[] result)
		{
			double rml = right - left;
			double tmb = top - bottom;
			double fmn = far - near;
			var tx = -1 * (right + left) / rml;
			var ty = -1 * (top + bottom) / tmb;
			var tz = -1 * (far + near) / fmn;

			var m0 = 2 / rml;
			var m5 = 2 / tmb;
			var m10 = -2 / fmn;

			var m12 = tx;
			var m13 = ty;
			var m14 = tz;
			var m15 = 1;
			result[0] = m0;
			result[1] = 0;
			result[2] = 0;
			result[3] = 0;

			result[4] = 0;
			result[5] = m5;
			result[6] = 0;
			result[7] = 0;

			result[8] = 0;
			result[9] = 0;
			result[10] = m10;
			result[11] = 0;

			result[12] = m12;
			result[13] = m13;
			result[14] = m14;
			result[15] = m15;
			return result;
		}

		/// <summary>
		/// View matrix like gluLookAt: its rows are side, corrected up and negated forward, with
		/// the translation folded into m12..m14 as dot products with the negated position.
		/// </summary>
		static double[] LookAt(Vector3Df position, Vector3Df target, Vector3Df up, double[] result)
		{
			up = up.Normalize();
			Vector3Df fawd = target.Sub(position, null).Normalize();
			Vector3Df side = fawd.Cross(up, null).Normalize();
			// Recomputing up from side and forward keeps the axes orthogonal even when the given
			// up vector is not perpendicular to the view direction.
			Vector3Df unitUpForUser = side.Cross(fawd, null);

			Vector3Df negatedPos = position.Scale(-1f, null);

			double m0 = side.c[0];
			double m4 = side.c[1];
			double m8 = side.c[2];
			double m12 = side.Dot(negatedPos);
			double m1 = unitUpForUser.c[0];
			double m5 = unitUpForUser.c[1];
			double m9 = unitUpForUser.c[2];
			double m13 = unitUpForUser.Dot(negatedPos);
			double m2 = -fawd.c[0];
			double m6 = -fawd.c[1];
			double m10 = -fawd.c[2];
			double m14 = -fawd.Dot(negatedPos);
			double m3 = 0;
			double m7 = 0;
			double m11 = 0;
			double m15 = 1;

			result[0] = m0;
			result[1] = m1;
			result[2] = m2;
			result[3] = m3;

			result[4] = m4;
			result[5] = m5;
			result[6] = m6;
			result[7] = m7;

			result[8] = m8;
			result[9] = m9;
			result[10] = m10;
			result[11] = m11;

			result[12] = m12;
			result[13] = m13;
			result[14] = m14;
			result[15] = m15;
			return result;		
		}

		/// <summary>
		/// Returns nine arrays: 0-3 are the region's near-plane corners (window z 0), 4-7 the
		/// far-plane corners (z 1), each ordered top-left, top-right, bottom-right, bottom-left in
		/// screen terms, and 8 is a 16-float pick matrix.
		/// </summary>
		internal float[][] GetPickFrustumAndMatrix(int x, int y, int width, int height)
		{
			int left = x;
			int right = x + width;
			int bottom = y;
			int top = y + height;

			float[][] frustum = ArrayUtilities.RectangularArray<float>(9, 3);
			// Screen y is flipped against the viewport height because window coordinates count y
			// from the bottom.
			UnProject(left, viewport[3] - top, 0, mvMat, 0, projMat, 0, viewport, 0, frustum[0], 0);
			UnProject(right, viewport[3] - top, 0, mvMat, 0, projMat, 0, viewport, 0, frustum[1], 0);
			UnProject(right, viewport[3] - bottom, 0, mvMat, 0, projMat, 0, viewport, 0, frustum[2], 0);
			UnProject(left, viewport[3] - bottom, 0, mvMat, 0, projMat, 0, viewport, 0, frustum[3], 0);
			UnProject(left, viewport[3] - top, 1, mvMat, 0, projMat, 0, viewport, 0, frustum[4], 0);
			UnProject(right, viewport[3] - top, 1, mvMat, 0, projMat, 0, viewport, 0, frustum[5], 0);
			UnProject(right, viewport[3] - bottom, 1, mvMat, 0, projMat, 0, viewport, 0, frustum[6], 0);
			UnProject(left, viewport[3] - bottom, 1, mvMat, 0, projMat, 0, viewport, 0, frustum[7], 0);

			// width / 2 and height / 2 are integer divisions, so an odd size drops the half pixel.
			float cx = x + width / 2;
			float cy = viewport[3] - y - height / 2;
			// k and m scale, and n and o shift, the pick region so it fills clip space, as
			// gluPickMatrix does; an 800-pixel viewport and a 10-pixel region give k = 80.
			float k = viewport[2] / (float) width;
			float m = viewport[3] / (float) height;
			float n = (viewport[2] + 2 * (viewport[0] - cx)) / width;
			float o = (viewport[3] + 2 * (viewport[1] - cy)) / height;
			Matrix4x4f m2 = new Matrix4x4f(k, 0f, 0f, n, 0f, m, 0f, o, 0f, 0f, 1f, 0f, 0f, 0f, 0f, 1f);
			float[] matF = new float[16];
			for (int i = 0; i < 16; i++)
				matF[i] = (float)projMat[i];
			Matrix4x4f matX = new Matrix4x4f(matF);
			float[] matG = new float[16];
			for (int i = 0; i < 16; i++)
				matG[i] = (float)mvMat[i];
			Matrix4x4f matPickMatrix2 = new Matrix4x4f(matG);
			// Composes pick matrix, projection and model-view, applied to a point in reverse
			// order, and stores it column-first as frustum[8], replacing that row's three-element
			// array.
			Matrix4x4f matPickMatrix = m2.Multiply(matX.Multiply(matPickMatrix2));

			float[] matF2 = matPickMatrix.ToArrayColumnFirst(null);
			frustum[8] = matF2;
			return frustum;
		}

		bool Project(float objx, float objy, float objz, double[] modelMatrix, int modelMatrix_offset, double[] projMatrix, int projMatrix_offset, int[] viewport, int viewport_offset, float[] win_pos, int win_pos_offset)
		{
			return MapObjToWinCoords(objx, objy, objz, modelMatrix, modelMatrix_offset, projMatrix, projMatrix_offset, viewport, viewport_offset, win_pos, win_pos_offset, mat4Tmp1, mat4Tmp2);
		}

		/// <summary>
		/// Like gluProject: transforms by model-view and projection, divides by w, maps [-1, 1] to
		/// [0, 1] and then into the viewport; returns false when w is zero.
		/// </summary>
		static bool MapObjToWinCoords(float objx, float objy, float objz, double[] modelMatrix, int modelMatrix_offset, double[] projMatrix, int projMatrix_offset, int[] viewport, int viewport_offset, float[] win_pos, int win_pos_offset, double[] vec4Tmp1, double[] vec4Tmp2)
		{
			vec4Tmp1[0] = objx;
			vec4Tmp1[1] = objy;
			vec4Tmp1[2] = objz;
			vec4Tmp1[3] = 1.0;
			Matrix4x4.MultMatrixVec(modelMatrix, modelMatrix_offset, vec4Tmp1, 0, vec4Tmp2, 0);
			Matrix4x4.MultMatrixVec(projMatrix, projMatrix_offset, vec4Tmp2, 0, vec4Tmp1, 0);
			if (vec4Tmp1[3] == 0.0)
				return false;
			// Folding the 0.5 into 1/w does the perspective divide and the halving of the [-1, 1]
			// range in one multiply.
			vec4Tmp1[3] = (1.0 / vec4Tmp1[3]) * 0.5;
			vec4Tmp1[0] = vec4Tmp1[0] * vec4Tmp1[3] + 0.5;
			vec4Tmp1[1] = vec4Tmp1[1] * vec4Tmp1[3] + 0.5;
			vec4Tmp1[2] = vec4Tmp1[2] * vec4Tmp1[3] + 0.5;
			win_pos[win_pos_offset] = (float)(vec4Tmp1[0] * viewport[2 + viewport_offset] + viewport[viewport_offset]);
			win_pos[1 + win_pos_offset] = (float)(vec4Tmp1[1] * viewport[3 + viewport_offset] + viewport[1 + viewport_offset]);
			// Depth is written only when win_pos has room for a third value, so two-element arrays
			// receive x and y.
			if (win_pos.Length > 2 + win_pos_offset)
			{
				win_pos[2 + win_pos_offset] = (float)vec4Tmp1[2];
			}
			return true;
		}

		bool UnProject(double winx, double winy, double winz, double[] modelMatrix, int modelMatrix_offset, double[] projMatrix, int projMatrix_offset, int[] viewport, int viewport_offset, float[] obj_pos, int obj_pos_offset)
		{
			return MapWinToObjCoords(winx, winy, winz, modelMatrix, modelMatrix_offset, projMatrix, projMatrix_offset, viewport, viewport_offset, obj_pos, obj_pos_offset, mat4Tmp1, mat4Tmp2);
		}

		/// <summary>
		/// Like gluUnProject: inverts projection times model-view, maps the window point to
		/// normalized device coordinates, transforms it and divides by w; returns false when the
		/// matrix can't be inverted or w is zero.
		/// </summary>
		static bool MapWinToObjCoords(double winx, double winy, double winz, double[] modelMatrix, int modelMatrix_offset, double[] projMatrix, int projMatrix_offset, int[] viewport, int viewport_offset, float[] obj_pos, int obj_pos_offset, double[] mat4Tmp1, double[] mat4Tmp2)
		{
			Matrix4x4.MultMatrix(projMatrix, projMatrix_offset, modelMatrix, modelMatrix_offset, mat4Tmp1, 0);
			if (Matrix4x4.InvertMatrix(mat4Tmp1, mat4Tmp1) == null)
				return false;
			mat4Tmp2[0] = winx;
			mat4Tmp2[1] = winy;
			mat4Tmp2[2] = winz;
			mat4Tmp2[3] = 1.0;

			/* Map x and y from window coordinates to [-1, 1] */
			mat4Tmp2[0] = (mat4Tmp2[0] - viewport[viewport_offset]) / viewport[2 + viewport_offset];
			// The result is written to elements 4-7 of mat4Tmp2, so it doesn't overwrite the input
			// vector in elements 0-3.
			mat4Tmp2[1] = (mat4Tmp2[1] - viewport[1 + viewport_offset]) / viewport[3 + viewport_offset];

			// Depth goes from [0, 1] to [-1, 1] with x and y, so winz 0 is the near plane and 1
			// the far plane.
			mat4Tmp2[0] = mat4Tmp2[0] * 2.0 - 1.0;
			mat4Tmp2[1] = mat4Tmp2[1] * 2.0 - 1.0;
			mat4Tmp2[2] = mat4Tmp2[2] * 2.0 - 1.0;

			Matrix4x4.MultMatrixVec(mat4Tmp1, 0, mat4Tmp2, 0, mat4Tmp2, 4);
			if (mat4Tmp2[7] == 0.0)
				return false;
			mat4Tmp2[7] = 1.0 / mat4Tmp2[7];

			obj_pos[obj_pos_offset] = (float)(mat4Tmp2[4] * mat4Tmp2[7]);
			obj_pos[1 + obj_pos_offset] = (float)(mat4Tmp2[5] * mat4Tmp2[7]);
			obj_pos[2 + obj_pos_offset] = (float)(mat4Tmp2[6] * mat4Tmp2[7]);
			return true;
		}

		/// <summary>
		/// Unit vector from the target toward the camera, the reverse of the viewing direction.
		/// </summary>
		public Vector3Df NegatedViewVector
		{
			get
			{
				return CamPosition.Sub(new Vector3Df(camParams[3], camParams[4], camParams[5]), null).Normalize();
			}
		}

		/// <summary>
		/// In perspective the result is the unnormalized vector from pos to the camera, built in a
		/// copy so pos is left unchanged; in orthographic views it is the same for every point.
		/// </summary>
		public Vector3Df GetNegatedViewVectorRelative( Vector3Df pos)
		{
			if (IsCamPerspective)
			{
				Vector3Df posTmp = new Vector3Df(pos);
				return CamPosition.Sub(posTmp, posTmp);
			}
			return NegatedViewVector;
		}

		internal Vector3Df CamPosition
		{
			get { return new Vector3Df(camParams[0], camParams[1], camParams[2]); }
		}

		/**
       * Returns the viewsize in pixel.
       */
		public int ViewportWidth
		{
			// Width of the viewport as last set by GetCamera in UpdateState.
			get { return viewport[2]; }
		}

		public IViewportSupport.Mode ViewMode
		{
			get
			{
				return IsCamPerspective ? IViewportSupport.Mode.PERSPECTIVE : IViewportSupport.Mode.ORTHOGRAPHIC;
			}
		}

		public bool SupportsExtrude
		{
			get { return true; }
		}

		public C3DRay GetViewRay(Editor3DState est, C3DCursor cursor)
		{
			return GetViewRay(cursor.cursor2D.X, cursor.cursor2D.Y);
		}

		internal C3DRay GetViewRay(double x, double y)
		{
			// Holds the near point in elements 0-2 and the far point in 3-5; the ray runs from
			// near to far with unit direction.
			float[] pos = new float[6];
			UnProject(x, viewport[3] - y, 0, mvMat, 0, projMat, 0, viewport, 0, pos, 0);
			UnProject(x, viewport[3] - y, 1, mvMat, 0, projMat, 0, viewport, 0, pos, 3);
			C3DRay ray = new C3DRay();
			ray.origin.Set(pos[0], pos[1], pos[2]);
			ray.direction.Set(pos[3] - pos[0], pos[4] - pos[1], pos[5] - pos[2]);
			ray.direction.Normalize();
			return ray;
		}

		/// <summary>
		/// Changes the ray's origin in place before intersecting: the camera position in
		/// perspective, or the origin moved back along the direction by the near distance in
		/// orthographic views.
		/// </summary>
		public Vector3Df TaldaFenWorldPlanar(C3DRay ray, Vector3Df n, float d)
		{
			if (IsCamPerspective)
			{
				ray.origin.Set(CamPosition.c);
			}
			else
			{
				Vector3Df origDiff = ray.direction.Mul(camParams[7]);
				ray.origin.Sub(origDiff, ray.origin);
			}
			IntersectionUtilities.RayPlane(ray, n, d, tmpResult);
			// Both front and back hits count; any other result type returns null.
			if (tmpResult.type != IntersectionUtilities.RayPlane3DResult.Type.INTERSECTING
					&& tmpResult.type != IntersectionUtilities.RayPlane3DResult.Type.BACK
				)
			{
				return null;
			}
			return new Vector3Df(tmpResult.point);
		}

		public Vector2Df TaldaFenViewport(ToolSupport ts, Vector3Df point)
		{
			Vector2Df point2D = new Vector2Df();
			Project(point.c[0], point.c[1], point.c[2], mvMat, 0, projMat, 0, viewport, 0, point2D.c, 0);
			// Flips y back to top-down screen coordinates to match the cursor.
			point2D.c[1] = viewport[3] - point2D.c[1];
			return point2D;
		}

		public Vector3Df TaldaFenViewplane(Editor3DState est, C3DCursor cursor)
		{
			Vector3Df nvv = NegatedViewVector;
			Vector3Df camPos = CamPosition;
			Vector3Df camTarget = new Vector3Df(camParams[3], camParams[4], camParams[5]);
			// Builds a plane with the negated view vector as normal through the values shown, then
			// intersects the cursor's view ray with it, so the result may be null.
			float vpDist = camPos.Distance(camTarget) - nvv.Dot(camPos);
			return TaldaFenWorldPlanar(GetViewRay(est, cursor), nvv, vpDist);
		}

		/**
       * Optionally changes the given point to allow 3D tools
       * to present points behind the camera (or in front of the near clip)
       * to the system.
       *
       * @param pos the point.
       * @return a new point or the unchanged input point.
       */
		internal Vector3Df CheckWorldPoint(Vector3Df pos)
		{
			// Returns pos itself when its distance along the viewing direction lies strictly
			// between near and far, and null otherwise, including for null input.
			if (pos == null)
			{
				return null;
			}
			Vector3Df pos2 = pos;
			Vector3Df camPos = CamPosition;
			Vector3Df pointVector = pos2.Sub(camPos, null);
			float dist = NegatedViewVector.Negated.Dot(pointVector);
			// Near and SceneNear read the same camParams entry, so both modes use the same near
			// distance.
			float near = IsCamPerspective ? Near : SceneNear;
			if (dist > near && dist < Far)
			{
				return pos;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Creates a plain cursor from the arguments as given.
		/// </summary>
		public C3DCursor NewCursor(Editor3DState est, ViewSnapResult snap, int modifiers, int clickCount)
		{
			return new C3DCursor(est, snap, modifiers, clickCount);
		}
	}
}
