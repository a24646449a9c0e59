/*
 * Forwards push/pull editing calls for a given map view to the IEditingPushPullSupport service,
 * which it looks up on first use. Most methods pass their arguments straight through; getCamera
 * and SnapClientToWorld unpack out parameters into arrays or a tuple, narrowing doubles to floats,
 * and setShape flattens a jagged triangle array before the call. The only state kept besides the
 * service is the last camera transform, reused when the service returns none.
 */
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ServiceContracts;
using System;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Editing.PushPull
{
	/// <summary>
	/// Marshalling interface between .NET and native C++ pushpull capability AddIn
	/// </summary>
	internal sealed class PushPullService
	{
		/// <summary>
		/// Cached service; Dispose resets it to null so the next use of Service looks it up again.
		/// </summary>
		IEditingPushPullSupport _nativeCodeService = null;
		double[] _lastCameraTransform;

		internal void Dispose()
		{
			_nativeCodeService = null;
		}

		IEditingPushPullSupport Service
		{
			// If Find yields null nothing is cached, so each access repeats the lookup.
			get { return _nativeCodeService ?? (_nativeCodeService = ServiceManager.Find<IEditingPushPullSupport>()); }
		}

		public void createHandle(int mapViewID, long handle, float x, float y, float z, float s)
		{
			Service.CreateHandle(mapViewID, handle, x, y, z, s);
		}

		public void createLine(int mapViewID, long handle, int style, int numPoints)
		{
			Service.CreateLine(mapViewID, handle, style, numPoints);
		}

		public void createShape(int mapViewID, long handle)
		{
			Service.CreateShape(mapViewID, handle);
		}

		public void destroy(int mapViewID, long handle)
		{
			Service.Destroy(mapViewID, handle);
		}

		public void startup(int mapViewID, int layerID, long oid, string color, string edgeColor)
		{
			// SetColor is issued only after Start for the same map view.
			Service.Start(mapViewID, layerID, oid);
			updateColor(mapViewID, color, edgeColor);
		}

		public void updateColor(int mapViewID, string color, string edgeColor)
		{
			Service.SetColor(mapViewID, color, edgeColor);
		}

		public void stop(int mapViewID)
		{
			Service.Stop(mapViewID);
		}

		/// <summary>
		/// Fills caller-allocated arrays: vp needs four slots (origin 0,0 then width and height),
		/// cam twelve (position, direction, up, then near, far and view scale), and transform four,
		/// since only the first four values of the service's transform are copied.
		/// </summary>
		public void getCamera(int mapViewID, int[] vp, float[] cam, double[] transform)
		{
			int viewportWidth, viewportHeight;
			double nearDistance, farDistance, viewScale;
			double cameraX, cameraY, cameraZ;
			double dirX, dirY, dirZ;
			double upX, upY, upZ;
			double[] apiTransform;

			Service.GetCamera(mapViewID, out viewportWidth, out viewportHeight,
				out cameraX, out cameraY, out cameraZ,
				out nearDistance, out farDistance, out viewScale,
				out dirX, out dirY, out dirZ,
				out upX, out upY, out upZ, out apiTransform);

			vp[0] = 0;
			vp[1] = 0;
			vp[2] = viewportWidth;
			vp[3] = viewportHeight;

			cam[0] = (float)cameraX;
			cam[1] = (float)cameraY;
			cam[2] = (float)cameraZ;

			cam[3] = (float)dirX;
			cam[4] = (float)dirY;
			cam[5] = (float)dirZ;  // dir

			cam[6] = (float)upX;
			cam[7] = (float)upY;
			cam[8] = (float)upZ;  // up

			cam[9] =  (float)nearDistance;
			cam[10] = (float)farDistance;
			cam[11] = (float)viewScale;

			// A null transform from the service falls back to the last non-null one; if none has
			// been seen yet, transform is left as the caller passed it. The cache holds the
			// service's array itself, not a copy.
			if (apiTransform != null)
			{
				// this time it's legitimate
				for (int i = 0; i < 4; i++)
					transform[i] = apiTransform[i];

				_lastCameraTransform = apiTransform;
			}
			else
			{
				// copy cached value as a consolation
				if (_lastCameraTransform != null)
				{
					for (int i = 0; i < 4; i++)
						transform[i] = _lastCameraTransform[i];
				}
			}
		}

		public void setEnabled(int mapViewID, long shapeHandle,bool enabled)
		{
			Service.SetEnabled(mapViewID, shapeHandle,enabled);
		}

		public void setHandle(int mapViewID, long shapeHandle, float x, float y, float z, float s)
		{
			Service.SetHandle(mapViewID,shapeHandle,x,y,z,s);
		}

		public void setPoints(int mapViewID, long shapeHandle, float[] points)
		{
			Service.SetPoints(mapViewID,shapeHandle,points);
		}

		public void addMaterial(int mapViewID, int materialID, byte[] buffer, int width, int height, int bpp, bool isJPEG) 
		{
			Service.SetMaterial(mapViewID, materialID, buffer, width, height, bpp, isJPEG);
		}

		public void addMaterial(int mapViewID, int id, int red, int green, int blue, int alpha) 
		{
			Service.SetMaterialColor(mapViewID,id,red,green,blue,alpha);
		}

		public void setShape(int mapViewID, long shapeHandle, int[] indexes, float[] positions, 
            float[][] trianglesJagged,
			int[] materials, bool hasTextureCoords,
			bool closedPolygon, int[] selectedFaceIndices, int[] selectedEdgeIndices, int[] selectedVertexIndices)
		{
			// triangleSizes keeps one length per row, counting a null row as 0, so trianglesFlat
			// can be split back into rows; e.g. rows of 3 floats, null and 6 floats give sizes 3,
			// 0, 6.
			int[] triangleSizes = EditUtil.Safe(trianglesJagged).Select(f => f != null ? f.Length : 0).ToArray();
			float[] trianglesFlat =
				EditUtil.SkipDefault(trianglesJagged).SelectMany(x => x).ToArray();

			Service.SetShape(mapViewID, shapeHandle, indexes, positions, 
                triangleSizes, trianglesFlat,
				materials, hasTextureCoords,
				closedPolygon, selectedFaceIndices, selectedEdgeIndices, selectedVertexIndices);
		}

		public void SetStyle(int mapViewID, long shapeHandle, int style)
		{
			Service.SetStyle(mapViewID,shapeHandle,style);
		}

		public Tuple<bool, float, float, float, float, float> SnapClientToWorld(int mapViewID, float x, float y)
		{
			bool valid;
			double posX, posY, posZ, normalX, normalY;
			Service.SnapClientToWorld(mapViewID, x, y, out valid, out posX, out posY, out posZ, out normalX, out normalY);

			// valid is passed back as the service set it; the position and normal values are
			// converted and returned even when it is false.
			return Tuple.Create(valid, (float)posX, (float)posY, (float)posZ, (float)normalX, (float)normalY);
		}

		public void TransformCoords(int mapViewID, double[] flatCoords, bool forward)
		{
			Service.TransformCoords(mapViewID, flatCoords, forward);
		}

		public void SetMultipatchLocation(int mapViewID, double x, double y, double z)
		{
			Service.SetMultipatchLocation(mapViewID, x, y, z);
		}

		internal double ConvertDistanceToMapUnits(int mapViewID, double xx, double yy, double zz, double pixelDistance)
		{
			return Service.ConvertDistanceToMapUnits(mapViewID, xx, yy, zz, pixelDistance);
		}
	}
}
