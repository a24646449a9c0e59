using com.esri.collections;
using com.esri.math;
using com.esri.tool;
using com.esri.lib3d.trans;
using com.esri.lib3d.buffers;
using com.esri.shape;
using System;
using System.Collections.Generic;

namespace com.esri.lib3d.ui3d {
    /// <summary>
    /// Abstract super class for all components. A new component is created for each tool
    /// </summary>
    internal abstract class UI3DAbstractComponent : IDisposable {
        internal protected readonly Editor3DState est;
        private UI3DRoot uiRoot;
        private int render;
        private bool visible;
        private readonly C3DUI3DTransform transform;

        protected readonly List<UI3DAbstractHandle> handles = new List<UI3DAbstractHandle>();

        internal UI3DAbstractComponent(Editor3DState est, C3DUI3DTransform transform) {
            this.est = est;
            this.transform = transform;
        }

        /// <summary>
        /// Adds a render node child to this component, considering stereo aware handles
        /// </summary>
        /// <param name="handle">The handle</param>
        private void Add(UI3DAbstractHandle handle) {
            // Handles that do not declare themselves stereo aware are left out of the scene graph
            // while the view is in stereo mode, so they never render there.
            if (!handle.IsStereoAware && est.ViewMode == IViewportSupport.Mode.STEREO) {
                return;
            }
            int handleNode = handle.RenderNode;
            // A handle that returns zero has no render node of its own and is not attached.
            if (handleNode != 0) {
                est.AddChild(render, handleNode);
            }
        }

        /// <summary>
        /// Activates this component, creates all required render nodes
        /// </summary>
        internal virtual void Activate() {
            uiRoot = est.UIRoot;
            // A fresh render node is created on every activation, because deactivation disposes
            // it.
            render = est.CreateNode();
            foreach (UI3DAbstractHandle handle in handles) {
                Add(handle);
            }
            // The node is registered with the root only after all existing handles are attached as
            // children.
            uiRoot.AddRenderNode(render);
        }

        /// <summary>
        /// Deactivates this component, disposes all required render nodes
        /// </summary>
        internal virtual void Deactivate() {
            // Deactivation releases the render nodes but keeps the handle list, so a later
            // Activate can attach the same handles again.
            Dispose(false);
        }

        /// <summary>
        /// Convenience method to create a new handle, set its style of this has such functionality
        /// and add it as a child to this components uiNode
        /// </summary>
        /// <param name="handle">The newly created handle</param>
        /// <param name="style">The style</param>
        /// <param name="addHandle">A flag to indicate if the handle rendering should be added immediately as a child</param>
        /// <returns></returns>
        internal virtual UI3DAbstractHandle CreateHandle(UI3DAbstractHandle handle, Style style = Style.NULL,
            bool addHandle = false) {
            // The handle is always kept in the list, even when it is not attached now, so Activate
            // attaches it later.
            handles.Add(handle);
            if (addHandle) {
                Add(handle);
            }
            // A new handle takes the component's current visibility so it matches handles created
            // earlier.
            handle.Visible = visible;
            // Only move handles carry a style; Style.NULL means keep the handle's own style.
            if (handle is UI3DMoveHandle moveHandle && style != Style.NULL) {
                moveHandle.SetStyle(style);
            }
            return handle;
        }

        /// <summary>
        /// Removes all handles from the component in case the command data changes
        /// </summary>
        internal virtual void RemoveHandles() {
            foreach (UI3DAbstractHandle handle in handles) {
                if (handle is IRenderableHandle renderableHandle) {
                    renderableHandle.Dispose();
                }
            }
            handles.Clear();
        }

        /// <summary>
        /// Refreshes this component in regards to changes in the current tool position.
        /// There is no need to call <see cref="Render"/> after. Refreshes the root, updates
        /// visibility and the color of all handles
        /// </summary>
        internal virtual void Refresh(MutableObjectsState state, bool ignoreSelection, IC3DBasisProvider.CoordinateSystemMode coordSysMode) {
            // Nothing to refresh before Activate or after Dispose, when there is no root.
            if (uiRoot == null) {
                return;
            }
            uiRoot.Refresh(state, Transform, ignoreSelection, coordSysMode);
            // The scene node is added or removed only when selection and visibility disagree, so
            // repeated refreshes do not add it twice.
            if (!visible && uiRoot.HasSelection) {
                est.AddSceneNode(render);
                HandlesVisible = true;
            } else if (visible && !uiRoot.HasSelection) {
                est.RemoveSceneNode(render);
                HandlesVisible = false;
            }

            // update handle color
            int entityTypeIndex = -1;
            foreach (IC3DMutableObject o in state.BoundObjects) {
                if (o is C3DBufferGeometry.Vertex) {
                    entityTypeIndex = Math.Max(entityTypeIndex, (int)Style.MOVE_VERTEX);
                } else if (o is C3DBufferGeometry.Edge) {
                    entityTypeIndex = Math.Max(entityTypeIndex, (int)Style.MOVE_EDGE);
                } else if (o is C3DBufferGeometry.Face) {
                    entityTypeIndex = Math.Max(entityTypeIndex, (int)Style.MOVE_FACE);
                } else if (o is ToolShape) {
                    entityTypeIndex = Math.Max(entityTypeIndex, (int)Style.MOVE_SHAPE);
                }
            }
            // This stays at -1 when no bound object matches, and then the handle colors are left
            // unchanged. An index of zero is also skipped.
            if (entityTypeIndex > 0) {
                Style color = (Style)entityTypeIndex;
                foreach (UI3DAbstractHandle handle in handles) {
                    if (handle is UI3DMoveHandle moveHandle) {
                        moveHandle.SetStyle(color);
                    }
                }
            }

            // Rendering here is why callers need not call Render after Refresh.
            Render();
        }

        /// <inheritdoc />
        public virtual void Render() {
            if (visible) {
                foreach (UI3DAbstractHandle handle in handles) {
                    (handle as IRenderableHandle)?.Render();
                }
            }
        }

        internal virtual UI3DRoot Root => uiRoot;

        /// <summary>
        /// A component built without its own transform uses the root's shared transform, which
        /// needs an active root.
        /// </summary>
        internal virtual C3DUI3DTransform Transform => transform ?? uiRoot.SharedTransform;

        /// <summary>
        /// Hidden components never pick. Passing the best distance so far lets each handle skip
        /// work beyond it, and the nearest handle wins.
        /// </summary>
        internal virtual UI3DAbstractHandle PickHandle(C3DCursor cursor) {
            UI3DAbstractHandle pick = null;
            if (visible) {
                float pickDistance = float.MaxValue;
                foreach (UI3DAbstractHandle handle in handles) {
                    float distanceToHandle = handle.Intersects(cursor, pickDistance);
                    if (distanceToHandle < pickDistance) {
                        pickDistance = distanceToHandle;
                        pick = handle;
                    }
                }
            }
            return pick;
        }

        /// <summary>
        /// Unlike PickHandle, this ignores the component flag and tests each handle's own Visible
        /// state.
        /// </summary>
        internal virtual UI3DAbstractHandle IntersectAllHandles(C3DCursor cursor) {
            UI3DAbstractHandle pick = null;
            float pickDistance = float.MaxValue;
            foreach (UI3DAbstractHandle handle in handles) {
                if (handle.Visible) {
                    float distanceToHandle = handle.Intersects(cursor, pickDistance);
                    if (distanceToHandle < pickDistance) {
                        pickDistance = distanceToHandle;
                        pick = handle;
                    }
                }
            }
            return pick;
        }

        /// <summary>
        /// The getter reports whether any single handle is visible, while the setter drives the
        /// component flag and pushes it to every handle.
        /// </summary>
        internal virtual bool HandlesVisible {
            get {
                foreach (UI3DAbstractHandle handle in handles) {
                    if (handle.Visible) {
                        return true;
                    }
                }
                return false;
            }
            set {
                // Handles are touched and re-rendered only on a real change.
                if (visible != value) {
                    visible = value;
                    foreach (UI3DAbstractHandle handle in handles) {
                        handle.Visible = visible;
                    }
                    Render();
                }
            }
        }

        /// <summary>
        /// Returns the list of handles used in this component
        /// </summary>
        internal List<UI3DAbstractHandle> Handles => handles;

        /// <summary>
        /// Utility function to transform a direction from WorldCoordinate space into the reference space
        /// of this tool. May be overwritten by subclasses to transform into a different space
        /// </summary>
        /// <param name="vector">The direction to be transformed</param>
        /// <param name="result">Where to store the result</param>
        /// <returns>The result</returns>
        internal virtual Vector3Df DirectionToLocalSpace(Vector3Df vector, Vector3Df result) {
            return Transform.WorldToLocalSpaceTransform.Multiply3v(vector, result);
        }

        /// <summary>
        /// Utility function to transform a direction from the reference space of this tool into world space.
        /// May be overwritten by subclasses to transform from a different space
        /// </summary>
        /// <param name="vector">The direction to be transformed</param>
        /// <param name="result">Where to store the result</param>
        /// <returns>The result</returns>
        internal virtual Vector3Df DirectionToWorld(Vector3Df vector, Vector3Df result) {
            return Transform.LocalToWorldTransform.Multiply3v(vector, result);
        }

        /// <summary>
        /// Utility function to compute a color the provided information.
        /// The color provided is adjusted for transparency, selection and disabled/enabled state
        /// </summary>
        /// <param name="color">The color that should be used if not disabled, transparent or selected</param>
        /// <param name="alpha">The required transparency</param>
        /// <param name="enabled">A flag to indicate whether the handle is enabled</param>
        /// <param name="selected">A flag to indicate whether the handle is selected</param>
        /// <param name="transparent">A flag to indicate whether the handle should be rendered as semi transparent</param>
        /// <returns>An array with color and alpha information</returns>
        internal static Style[] CalcColor(Style color, float alpha, bool enabled, bool selected, bool transparent) {
            // Colors are: ALPHA100, ALPHA40 or ALPHA20 for optional transparency; COL_SELECTION for selection highlight; or custom color
            if (transparent) {
                // A transparent handle is capped at 0.75 alpha, which still maps to ALPHA100
                // below.
                alpha = Math.Min(alpha, 0.75f);
            }
            List<Style> styles = new List<Style>();
            if (enabled) {
                // Alpha is bucketed: 0.15 gives ALPHA20, 0.3 gives ALPHA40, 0.5 gives ALPHA100.
                // Disabled handles always get ALPHA40.
                if (alpha <= 0.2f) {
                    styles.Add(Style.ALPHA20);
                } else if (alpha <= 0.4f) {
                    styles.Add(Style.ALPHA40);
                } else {
                    styles.Add(Style.ALPHA100);
                }
            } else {
                styles.Add(Style.ALPHA40);
            }
            // Selection highlight overrides the given color. The result is always two entries,
            // alpha first and color second.
            styles.Add(selected ? Style.COL_SELECTION : color);
            return styles.ToArray();
        }

        /// <inheritdoc />
        public void Dispose() {
            Dispose(true);
        }

        private void Dispose(bool removeHandles) {
            // Repeated disposal is a no-op, because uiRoot is cleared at the end.
            if (uiRoot == null) {
                return; //already disposed
            }
            // Refreshing with null state clears the root's selection state before the nodes go
            // away.
            uiRoot.Refresh(null, Transform, false, IC3DBasisProvider.CoordinateSystemMode.WORLD);
            // This must run before the render node is disposed, because hiding the handles renders
            // them.
            HandlesVisible = false; //clean end
            uiRoot.RemoveRenderNode(render);
            est.Dispose(ref render, true);
            if (removeHandles) {
                RemoveHandles();
            }
            uiRoot = null;
        }

        public override string ToString() {
            string str = "UI3DAbstractComponent(" + CollectionUtilities.IdentityHashCode(this) + ")";
            str += transform ?? uiRoot?.SharedTransform;
            foreach (UI3DAbstractHandle handle in handles) {
                str += handle;
            }
            return str;
        }
    }
}
