/*
 * Drives interactive editing of rule-generated shapes. It collects bound objects from the
 * selection or the hovered object, shows draggable handles for the rule's parameters, and sends
 * cursor positions and a context dictionary to the rule info's FireEvent. Activate sends a Begin
 * event and, if the rule changed values, writes them into the bound shapes' PRT parameters. Begin,
 * Drag, Move and End then send cursor input either to the nearest handle or, in stereo or
 * 3D-position mode, through ForcePosition. AllocState rebuilds objectsState and ResetState clears
 * it, so methods that read it call AllocState first; clickCount and numClicks decide when End
 * finishes the tool.
 */
using System;
using System.Collections.Generic;
using System.Numerics;
using com.esri.cga;
using com.esri.collections;
using com.esri.lib3d;
using com.esri.lib3d.buffers;
using com.esri.lib3d.snapper;
using com.esri.lib3d.trans;
using com.esri.lib3d.ui3d;
using com.esri.math;
using com.esri.prt;
using com.esri.shape;

namespace com.esri.tool
{
	internal class CGARuleUITool : AbstractUITool, IDisposable
	{
		/// <summary>
		/// Number of points the rule asks for, read from "numPoints" after the Begin event in
		/// Activate; End keeps the tool running until clickCount reaches it.
		/// </summary>
		private int numClicks = 1;

		private readonly CGAHandleComponent ui;

		protected internal MutableObjectsState objectsState;

		protected internal CGAHandle currentHandle;

		/// <summary>
		/// Parameter values keyed by rule parameter name, merged in Activate and SetCurrentValue
		/// and copied into matching PRT attributes by UpdateMaterialWithCurrentValues.
		/// </summary>
		private readonly Dictionary<string, double> currentValues = new Dictionary<string, double>();

		private const IC3DBasisProvider.CoordinateSystemMode COORD_SYS_MODE = IC3DBasisProvider.CoordinateSystemMode.WORLD;

		/// <summary>
		/// Axis name of the handle under drag, or null; Drag sets it, and Move, End and Deactivate
		/// clear it.
		/// </summary>
		internal string dragging;

		/// <summary>
		/// When non-null, ComputeContext writes into entries 0 and 1, so it needs at least two
		/// entries; Deactivate removes every entry from the scene.
		/// </summary>
		private int[] debugLines;

		/// <summary>
		/// Positions placed since Activate; passed with each Position3D event and compared with
		/// numClicks in End.
		/// </summary>
		internal int clickCount;

		/// <summary>
		/// Face whose vertices are cached in boundFaceVertices, so ToVertices converts a face only
		/// when a different instance is bound.
		/// </summary>
		private C3DBufferGeometry.Face boundFace;

		private Vector3[] boundFaceVertices;

		internal CGARuleUITool(Editor3DState est)
			: base(est)
		{
			ui = new CGAHandleComponent(est, this);
		}

		internal override void Activate(C3DCursor cursor)
		{
			base.Activate(cursor);
			ui.Activate();
			Refresh();
			// Refresh above has already run AllocState, so GetCurrentMaterialValues below sees a
			// non-null objectsState.
			clickCount = 0;
			// Starts from currentValues plus numPoints = 1, so the rule's Begin handler can read
			// and overwrite both.
			Dictionary<string, double> dictionary = new Dictionary<string, double>();
			Dictionary<string, double> currentMaterialValues = GetCurrentMaterialValues();
			dictionary.AddAll(currentValues);
			dictionary["numPoints"] = 1.0;
			bool flag = est.CGARuleTool.CGARuleInfo != null && est.CGARuleTool.CGARuleInfo.FireEvent(est.CGARuleTool, EventType.Begin, 0, cursor.Vector3, ToVertices(objectsState), est.ViewMode == IViewportSupport.Mode.STEREO, dictionary);
			if (!flag)
			{
				// If the rule did not report a change, it still counts as one when any value it
				// left in the dictionary differs from the value stored in the materials.
				flag = ValuesChanged(currentMaterialValues, dictionary);
			}
			if (flag)
			{
				// The cast truncates, so a numPoints of 2.7 gives 2 clicks.
				numClicks = (int)dictionary["numPoints"];
				// Values are written into the materials only when the rule supplied a height or
				// offset key.
				if (est.material.HasCGAMaterial && objectsState != null && (dictionary.ContainsKey("height") || dictionary.ContainsKey("offset")))
				{
					currentValues.AddAll(dictionary);
					foreach (ToolShape toolShape in objectsState.BoundShapes)
					{
						foreach (MultipatchMaterial multipatchMaterial in toolShape.MultipatchMaterials)
						{
							PRTParams prtparams = multipatchMaterial.PRTParams;
							if (prtparams != null)
							{
								UpdateMaterialWithCurrentValues(prtparams);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the vertices of the first bound Face and skips ToolShapes; returns null when no
		/// Face is bound or state is null. The same array is returned while that face instance
		/// stays bound.
		/// </summary>
		internal Vector3[] ToVertices(MutableObjectsState state)
		{
			if (state == null)
			{
				return null;
			}
			foreach (IC3DMutableObject ic3DMutableObject in state.BoundObjects)
			{
				C3DBufferGeometry.Face face = ic3DMutableObject as C3DBufferGeometry.Face;
				if (face != null)
				{
					if (boundFace != face)
					{
						boundFaceVertices = new Vector3[face.VertexCount];
						int num = 0;
						foreach (Vector3Df vector3Df in face.VerticesList)
						{
							boundFaceVertices[num++] = new Vector3(vector3Df.X, vector3Df.Y, vector3Df.Z);
						}
						boundFace = face;
					}
					return boundFaceVertices;
				}
			}
			return null;
		}

		internal override void Deactivate(C3DCursor cursor)
		{
			// Each debug line is removed before the handle is deselected and the UI is
			// deactivated.
			if (debugLines != null)
			{
				foreach (int handle in debugLines)
				{
					RemoveDebugLine(handle);
				}
			}
			dragging = null;
			RefreshCurrentHandle(null);
			ui.Deactivate();
			base.Deactivate(cursor);
		}

		internal void AddDebugLine(int handle)
		{
			SceneNode sceneNode = est.ToNode(handle);
			if (sceneNode != null)
			{
				est.AddChild((SceneNode)est.sceneRoot, sceneNode);
			}
		}

		internal void RemoveDebugLine(int handle)
		{
			SceneNode sceneNode = est.ToNode(handle);
			if (sceneNode != null)
			{
				est.RemoveChild((SceneNode)est.sceneRoot, sceneNode);
			}
		}

		/// <summary>
		/// Selects the nearest handle at any distance, then runs the normal Begin.
		/// </summary>
		internal bool BeginWith(C3DCursor cursor)
		{
			List<CGAHandle> list = FindHandlesSortedByDistance(cursor.SnapOrCursor3D, float.MaxValue);
			if (list.Count > 0)
			{
				RefreshCurrentHandle(list[0]);
			}
			return Begin(cursor);
		}

		internal override bool Begin(C3DCursor cursor)
		{
			AllocState();
			// In stereo the cursor is first detached from face snapping, then re-snapped to faces
			// below with modifier bit 4096.
			if (cursor.IsStereo)
			{
				cursor = est.NewCursorUnsnap(cursor, SnapType.FACE);
			}
			if (cursor.IsStereo || cursor.Use3DPosition)
			{
				if (est.Snapper.Snap(est.NewCursorModifiers(false, cursor, cursor.modifiers | 4096), com.esri.lib3d.snapper.SnapTargets.FACES(cursor)))
				{
					bool flag = false;
					foreach (IC3DMutableObject ic3DMutableObject in objectsState.BoundObjects)
					{
						if (ic3DMutableObject.Equals(AbstractSnapper.SnapFace(est.Snapper.SnapResults)))
						{
							flag = true;
						}
					}
					// If the cursor snapped to a face that is not bound, the current handle is
					// dropped and the tool finishes.
					if (!flag)
					{
						RefreshCurrentHandle(null);
						return est.CGARuleTool.Finish(cursor, true);
					}
				}
				List<CGAHandle> list = FindHandlesSortedByDistance(cursor.SnapOrCursor3D, float.MaxValue);
				if (list.Count > 0)
				{
					RefreshCurrentHandle(list[0]);
				}
				Dictionary<string, double> dictionary = new Dictionary<string, double>();
				ComputeContext(cursor.SnapOrCursor3D, dictionary);
				// With no rule info, the null result becomes true through GetValueOrDefault(true),
				// so the else branch runs ForcePosition. A false result from the rule moves the
				// handles near the current one instead.
				if (!(est.CGARuleTool.CGARuleInfo?.FireEvent(est.CGARuleTool, EventType.Position3D, clickCount, cursor.Vector3, ToVertices(objectsState), est.ViewMode == IViewportSupport.Mode.STEREO, dictionary)).GetValueOrDefault(true))
				{
					if (list.Count > 0 && est.ViewMode != IViewportSupport.Mode.STEREO)
					{
						// currentHandle is non-null here because list.Count > 0 made it list[0];
						// every handle within 0.2 of its origin moves together to the cursor.
						List<CGAHandle> list2 = FindHandlesSortedByDistance(currentHandle.Transform.Origin, 0.2f);
						foreach (CGAHandle cgaHandle in list2)
						{
							cgaHandle.ForcePosition(false, cursor.SnapOrCursor3D);
						}
					}
					else
					{
						ForcePosition(cursor.SnapOrCursor3D, dictionary);
					}
				}
				else
				{
					ForcePosition(cursor.SnapOrCursor3D, dictionary);
				}
				// Counted even when the rule ignored the event; End compares this count with
				// numClicks.
				clickCount++;
				return true;
			}
			// In plain 2D mode the click goes to the current handle, and returns false when there
			// is none.
			return currentHandle?.Begin(cursor) ?? false;
		}

		/// <summary>
		/// Sends a Position3D event for point p and applies the context values to the handles whose
		/// names match. A context that arrives empty is filled first by ComputeContext.
		/// </summary>
		internal bool ForcePosition(Vector3Df p, Dictionary<string, double> context)
		{
			if (objectsState == null)
			{
				AllocState();
			}
			if (context.Count == 0)
			{
				ComputeContext(p, context);
			}
			if (est.CGARuleTool.CGARuleInfo != null)
			{
				est.CGARuleTool.CGARuleInfo.FireEvent(est.CGARuleTool, EventType.Position3D, clickCount, new Vector3(p.X, p.Y, p.Z), ToVertices(objectsState), est.ViewMode == IViewportSupport.Mode.STEREO, context);
			}
			// When no handles exist yet, each bound shape is regenerated, which is expected to
			// produce them.
			if (Handles.Count == 0)
			{
				foreach (ToolShape shape in objectsState.BoundShapes)
				{
					est.CGARuleTool.Est_Generated(shape);
				}
			}
			ForceValues(context);
			return true;
		}

		/// <summary>
		/// Builds the list by insertion sort: BinarySearch with a distance comparer gives the slot,
		/// and ~num turns a miss into the insert index. Example: with distances 1 and 3 in the
		/// list, a handle at 2 gets ~1 and is inserted at index 1. Handles at maxDistance or
		/// farther are left out, and each handle is cast to CGAHandle.
		/// </summary>
		private List<CGAHandle> FindHandlesSortedByDistance(Vector3Df p, float maxDistance = 3.4028235E+38f)
		{
			List<CGAHandle> list = new List<CGAHandle>();
			foreach (UI3DAbstractHandle ui3DAbstractHandle in ui.Handles)
			{
				if (ui3DAbstractHandle.Transform.Origin.Distance(p) < maxDistance)
				{
					int num = list.BinarySearch((CGAHandle)ui3DAbstractHandle, Comparer<CGAHandle>.Create(new Comparison<CGAHandle>(delegate(CGAHandle a, CGAHandle b)
					{
						float num2 = p.Distance(a.Transform.Origin);
						float num3 = p.Distance(b.Transform.Origin);
						return num2.CompareTo(num3);
					})));
					if (num < 0)
					{
						num = ~num;
					}
					list.Insert(num, (CGAHandle)ui3DAbstractHandle);
				}
			}
			return list;
		}

		internal override bool Drag(C3DCursor cursor)
		{
			// dragging is set before the null and stereo checks, so a stereo drag still records
			// the axis name.
			dragging = currentHandle?.axis.Name;
			if (currentHandle == null || cursor.ViewMode == IViewportSupport.Mode.STEREO)
			{
				return false;
			}
			currentHandle.Drag(cursor);
			currentHandle.ApplyDistance();
			ui.Render();
			Dictionary<string, double> dictionary = new Dictionary<string, double>();
			ComputeContext(cursor.SnapOrCursor3D, dictionary);
			if (est.CGARuleTool.CGARuleInfo != null)
			{
				est.CGARuleTool.CGARuleInfo.FireEvent(est.CGARuleTool, EventType.Position3D, clickCount, cursor.Vector3, ToVertices(objectsState), est.ViewMode == IViewportSupport.Mode.STEREO, dictionary);
			}
			return true;
		}

		internal sealed override bool Execute(C3DCursor cursor, bool relative, bool angle, float[] args)
		{
			AllocState();
			// One argument sets a distance and three set a position; any other count only
			// refreshes.
			if (args.Length == 1)
			{
				est.CGARuleTool.ForceDistance = args[0];
			}
			else if (args.Length == 3)
			{
				est.CGARuleTool.ForcePosition(false, args[0], args[1], args[2]);
			}
			// The state is dropped and rebuilt from the current selection before the handles are
			// refreshed.
			ResetState();
			AllocState();
			ui.Refresh(objectsState, false, IC3DBasisProvider.CoordinateSystemMode.WORLD);
			est.RedrawScene();
			return true;
		}

		internal override bool End(C3DCursor cursor)
		{
			dragging = null;
			if (currentHandle == null)
			{
				return false;
			}
			// ResetState clears objectsState, and Refresh below builds it again.
			ResetState();
			if (currentHandle != null)
			{
				currentHandle.End(cursor);
				Refresh();
				// Returns true and keeps going while more clicks are due, unless exactly one
				// handle exists. Example: numClicks 2, clickCount 1 and three handles gives true
				// without finishing.
				return (clickCount < numClicks && Handles.Count != 1) || est.CGARuleTool.Finish(cursor, false);
			}
			return false;
		}

		internal override bool Move(C3DCursor cursor)
		{
			// In stereo each move places a position, so the shape follows the cursor without a
			// click.
			if (cursor.IsStereo)
			{
				cursor = est.NewCursorUnsnap(cursor, SnapType.FACE);
				Dictionary<string, double> dictionary = new Dictionary<string, double>();
				ComputeContext(cursor.SnapOrCursor3D, dictionary);
				ForcePosition(cursor.SnapOrCursor3D, dictionary);
			}
			dragging = null;
			ui.Refresh(objectsState, true, IC3DBasisProvider.CoordinateSystemMode.WORLD);
			return RefreshCurrentHandle((CGAHandle)ui.PickHandle(cursor));
		}

		/// <summary>
		/// Finds the point on any bound edge that lies closest to p. It stores the offset vector
		/// from that point to p, projected onto the edge normal, as "context.height", and projected
		/// onto the edge direction crossed with the normal as "context.offset". Returns false on a
		/// null state, a bound object without edge data, no edge or a point within 0.01 of the
		/// edge.
		/// </summary>
		internal bool ComputeContext(Vector3Df p, Dictionary<string, double> context)
		{
			if (objectsState == null)
			{
				return false;
			}
			Vector3Df vector3Df = null;
			Vector3Df vector3Df2 = null;
			Vector3Df vector3Df3 = null;
			float num = float.MaxValue;
			foreach (IC3DMutableObject ic3DMutableObject in objectsState.BoundObjects)
			{
				float[] array = null;
				ToolShape toolShape = ic3DMutableObject as ToolShape;
				if (toolShape != null)
				{
					array = toolShape.EdgesVerticesAndNormals;
				}
				else
				{
					C3DBufferGeometry.Face face = ic3DMutableObject as C3DBufferGeometry.Face;
					if (face != null)
					{
						array = face.EdgesVerticesAndNormals;
					}
				}
				if (array == null)
				{
					return false;
				}
				// Edge data comes in groups of 9 floats: start point, end point, then the edge
				// normal.
				for (int i = 0; i < array.Length; i += 9)
				{
					Vector3Df p2 = new Vector3Df(array, i);
					Vector3Df v = new Vector3Df(array, i + 3);
					Vector3Df vector3Df4 = v.Sub(p2, null).Normalize();
					Vector3Df vector3Df5 = GeometryUtilities.ClosestPointOnEdge(p2, v, p);
					if (vector3Df5 != null)
					{
						float num2 = vector3Df5.Distance(p);
						if (num2 < num)
						{
							num = num2;
							vector3Df = vector3Df5;
							vector3Df2 = new Vector3Df(array, i + 6);
							vector3Df3 = vector3Df4;
						}
					}
				}
			}
			if (vector3Df == null)
			{
				return false;
			}
			Vector3Df vector3Df6 = p.Sub(vector3Df, null);
			if (vector3Df6.Length < 0.01f)
			{
				return false;
			}
			vector3Df2.Normalize();
			// Example: for the edge (0,0,0)–(1,0,0) with normal +Z and p = (0.5,-2,3), the closest
			// point is (0.5,0,0) and the offset vector is (0,-2,3). Height is 3, and X×Z = -Y
			// gives an offset of 2.
			context["context.height"] = (double)vector3Df6.Dot(vector3Df2);
			context["context.offset"] = (double)vector3Df6.Dot(vector3Df3.Cross(vector3Df2).Normalize());
			if (debugLines != null)
			{
				// The first debug line runs from the edge point along the offset direction, and
				// the second from p back along the normal by the height.
				est.SetPoints(debugLines[0], new Vector3Df[]
				{
					vector3Df,
					vector3Df.Add(vector3Df3.Cross(vector3Df2).Normalize().Mul((float)context["context.offset"]))
				});
				est.SetPoints(debugLines[1], new Vector3Df[]
				{
					p,
					p.Add(vector3Df2.Mul(-(float)context["context.height"]))
				});
			}
			return true;
		}

		/// <summary>
		/// Requires a non-null objectsState. It reapplies materials to the bound objects whose
		/// shapes are not disposed, then clears the state.
		/// </summary>
		internal void ResetState()
		{
			IdentityHashSet<ISelectable> identityHashSet = new IdentityHashSet<ISelectable>();
			foreach (IC3DMutableObject ic3DMutableObject in objectsState.BoundObjects)
			{
				if (!MutableObjectsState.GetShape(ic3DMutableObject).IsDisposed)
				{
					identityHashSet.Add((ISelectable)ic3DMutableObject);
				}
			}
			est.ApplyMaterialToObjects(identityHashSet, true);
			objectsState = null;
		}

		internal bool HasActiveHandle => currentHandle != null;

		public List<UI3DAbstractHandle> Handles => ui.Handles;

		/// <summary>
		/// Falls back to the first Y-axis CGAHandle when no handle is current.
		/// </summary>
		public UI3DAbstractHandle CurrentHandle
		{
			get
			{
				if (currentHandle != null)
				{
					return currentHandle;
				}
				foreach (UI3DAbstractHandle uI3DAbstractHandle in ui.Handles)
				{
					CGAHandle cgaHandle = uI3DAbstractHandle as CGAHandle;
					if (cgaHandle != null && cgaHandle.Axis.axis == UI3DMoveAxis.Axis.Y)
					{
						return uI3DAbstractHandle;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Moves the Selected flag to the given handle and returns whether one is current; the
		/// cursor changes only when switching between no handle and some handle.
		/// </summary>
		private bool RefreshCurrentHandle(CGAHandle handle)
		{
			if (handle == null)
			{
				if (currentHandle != null)
				{
					currentHandle.Selected = false;
					est.Cursor = ToolCursor.SELECTION;
				}
				currentHandle = null;
				return false;
			}
			if (currentHandle != null)
			{
				if (handle != currentHandle)
				{
					currentHandle.Selected = false;
					currentHandle = handle;
					currentHandle.Selected = true;
				}
			}
			else
			{
				currentHandle = handle;
				currentHandle.Selected = true;
				est.Cursor = ToolCursor.HANDLE;
			}
			return true;
		}

		internal sealed override void Refresh()
		{
			AllocState();
			ui.Refresh(objectsState, false, IC3DBasisProvider.CoordinateSystemMode.WORLD);
			base.Refresh();
		}

		/// <summary>
		/// The bound set comes from the selection if it is not empty, otherwise the hovered object,
		/// otherwise an empty set.
		/// </summary>
		internal void AllocState()
		{
			CGARuleUITool cgaruleUITool = this;
			IdentityHashSet<ISelectable> identityHashSet;
			if (!est.SelectedMutableObjects.IsEmpty)
			{
				identityHashSet = est.SelectedMutableObjects;
			}
			else if (est.HoverObj != null)
			{
				identityHashSet = new IdentityHashSet<ISelectable>();
				identityHashSet.Add(est.HoverObj);
			}
			else
			{
				identityHashSet = new IdentityHashSet<ISelectable>();
			}
			cgaruleUITool.objectsState = new MutableObjectsState(identityHashSet);
		}

		/// <summary>
		/// Disposes and removes CGAHandles whose key is no longer in infos and leaves other handle
		/// types alone. Each key then reuses the handle with an ordinal-equal key or gets a new
		/// one, whose axis is built from the key's first HandleInfo.
		/// </summary>
		internal void RefreshHandles(CGARuleInfo ruleInfo, Dictionary<string, HandleInfo[]> infos, string dragging)
		{
			CollectionUtilities.ForEachWithRemoveEnumerator<UI3DAbstractHandle>(ui.Handles, delegate(CollectionUtilities.Remover<UI3DAbstractHandle> r)
			{
				CGAHandle cgaHandle = r.Current as CGAHandle;
				if (cgaHandle != null && !infos.ContainsKey(cgaHandle.Key))
				{
					r.Current.Dispose();
					r.Remove();
				}
			});
		
			foreach (KeyValuePair<string, HandleInfo[]> keyValuePair in infos)
			{
				CGAHandle cgaHandle2 = null;
				foreach (UI3DAbstractHandle ui3DAbstractHandle in ui.Handles)
				{
					CGAHandle cgaHandle3 = ui3DAbstractHandle as CGAHandle;
					if (cgaHandle3 != null && cgaHandle3.Key.Equals(keyValuePair.Key, StringComparison.Ordinal))
					{
						cgaHandle2 = cgaHandle3;
						break;
					}
				}
				if (cgaHandle2 == null)
				{
					cgaHandle2 = new CGAHandle(est, ruleInfo, ui, keyValuePair.Key, CreateAxis(keyValuePair.Value[0]));
					ui.CreateHandle(cgaHandle2, Style.MOVE_FACE, true);
				}
				cgaHandle2.PickBestAndUpdate(keyValuePair, dragging);
			}
			ui.HandlesVisible = true;
			ui.Render();
		}

		internal static UI3DMoveAxis CreateAxis(HandleInfo info)
		{
			UI3DMoveAxis uI3DMoveAxis = UI3DMoveAxis.Z;
			// The threshold is π/4, so a direction within 45° of +X gets the X style and one
			// within 45° of +Y gets Y. Others, for example -X, get Z; the axis still points along
			// the info's own normalized direction.
			if (Math.Abs(GeometryUtilities.AngleBetweenUnitVectorsRad(info.dir, Vector3Df.C_X)) < 0.7853981633974483)
			{
				uI3DMoveAxis = UI3DMoveAxis.X;
			}
			else if (Math.Abs(GeometryUtilities.AngleBetweenUnitVectorsRad(info.dir, Vector3Df.C_Y)) < 0.7853981633974483)
			{
				uI3DMoveAxis = UI3DMoveAxis.Y;
			}
			return new UI3DMoveAxis(info.name, uI3DMoveAxis.axis, info.dir.Normalized, info.dir.Normalized, uI3DMoveAxis.rotateFromX, uI3DMoveAxis.color, true, false, false);
		}

		public void Dispose()
		{
			ui.Dispose();
		}

		/// <summary>
		/// Shapes touched by any handle are collected in one set, so each is refreshed once even
		/// when several handles change it.
		/// </summary>
		internal void ForceValues(Dictionary<string, double> values)
		{
			IdentityHashSet<ToolShape> identityHashSet = new IdentityHashSet<ToolShape>();
			foreach (UI3DAbstractHandle ui3DAbstractHandle in ui.Handles)
			{
				CGAHandle cgaHandle = ui3DAbstractHandle as CGAHandle;
				double num;
				if (cgaHandle != null && values.TryGetValue(cgaHandle.Name, out num))
				{
					cgaHandle.Distance = num;
					cgaHandle.UpdateMaterials(identityHashSet);
				}
			}
			foreach (ToolShape shape in identityHashSet)
			{
				est.Refresh(shape);
			}
		}

		internal void SetCurrentValue(string key, double value)
		{
			currentValues[key] = value;
		}

		/// <summary>
		/// For the key "height", an attribute is set if it ends in "height.d" or equals "height"
		/// exactly.
		/// </summary>
		internal void UpdateMaterialWithCurrentValues(PRTParams prtParams)
		{
			foreach (KeyValuePair<string, double> keyValuePair in currentValues)
			{
				string value = keyValuePair.Key + ".d";
				foreach (string text in prtParams.Attributes)
				{
					if (text.EndsWith(value, StringComparison.Ordinal))
					{
						prtParams.Put(text, keyValuePair.Value);
					}
					else if (text.Equals(keyValuePair.Key, StringComparison.Ordinal))
					{
						prtParams.Put(text, keyValuePair.Value);
					}
				}
			}
		}

		/// <summary>
		/// Reads only attributes that end in key + ".d", taking the first match per material; a
		/// later material overwrites an earlier one, and a missing value reads as 0.
		/// </summary>
		private Dictionary<string, double> GetCurrentMaterialValues()
		{
			Dictionary<string, double> dictionary = new Dictionary<string, double>();
			foreach (ToolShape toolShape in objectsState.BoundShapes)
			{
				foreach (MultipatchMaterial multipatchMaterial in toolShape.MultipatchMaterials)
				{
					PRTParams prtparams = multipatchMaterial.PRTParams;
					if (prtparams != null)
					{
						foreach (KeyValuePair<string, double> keyValuePair in currentValues)
						{
							string value = keyValuePair.Key + ".d";
							foreach (string text in prtparams.Attributes)
							{
								if (text.EndsWith(value, StringComparison.Ordinal))
								{
									dictionary[keyValuePair.Key] = multipatchMaterial.PRTParams.GetFloat(text, 0.0);
									break;
								}
							}
						}
					}
				}
			}
			return dictionary;
		}

		/// <summary>
		/// Only keys present in both dictionaries are compared, with a tolerance of about 0.001.
		/// Example: expected 10 and actual 10.0005 gives false, while 10.01 gives true.
		/// </summary>
		private static bool ValuesChanged(Dictionary<string, double> expected, Dictionary<string, double> actual)
		{
			foreach (KeyValuePair<string, double> keyValuePair in actual)
			{
				double num;
				if (expected.TryGetValue(keyValuePair.Key, out num) && Math.Abs(keyValuePair.Value - num) > 0.0010000000474974513)
				{
					return true;
				}
			}
			return false;
		}

		internal void ForceDistance(CGAHandle cgaHandle, bool realitve, float value)
		{
			// When relative, the value is added to the current distance, otherwise it replaces it;
			// the handle is then reapplied and redrawn.
			if (realitve)
			{
				cgaHandle.Distance += value;
			}
			else
			{
				cgaHandle.Distance = value;
			}
			cgaHandle.ApplyDistance();
			ui.Render();
		}

		/// <summary>
		/// False when objectsState is null.
		/// </summary>
		internal bool HasBoundShapes => !(objectsState?.BoundShapes.IsEmpty ?? true);

		internal int NumClicks => numClicks;
	}
}
