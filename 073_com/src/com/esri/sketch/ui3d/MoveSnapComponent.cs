/*
 * Keeps a position, an optional basis and a set of snap targets for a group of 3D handles, and
 * uses them to place a cross on the root's transform. setPosition, setBasis and setHandlesVisible
 * all lead into resetCross. resetCross acts only when the cross is enabled, a root exists and a
 * position is set. It then copies the basis and position into the root transform and shows the
 * cross only if some handle is visible. Object-typed members cast their arguments and forward to
 * the typed members or to the base class.
 */
namespace com.esri.sketch.ui3d
{

using UI3DAbstractComponent = org.renleza.lib3d2.ui3d.UI3DAbstractComponent;

using UI3DMoveAxis = org.renleza.lib3d2.ui3d.UI3DMoveAxis;

public class MoveSnapComponent : UI3DAbstractComponent
{
	/// <summary>
	/// Null until setPosition or the position property assigns it; while it is null, resetCross
	/// does nothing, so the cross is never placed.
	/// </summary>
	internal global::org.renleza.math.Vector3Df currentPosition;
	/// <summary>
	/// Optional; when it is null, resetCross leaves the transform's basis alone and sets only the
	/// origin.
	/// </summary>
	internal global::org.renleza.math.Matrix4x4f currentBasis;
	/// <summary>
	/// Starts true and is only stored and returned here, through setDragVisibility and
	/// isDragVisibile.
	/// </summary>
	private bool dragVisibility;
	/// <summary>
	/// Gates every cross update: when false, resetCross returns at once and setHandlesVisible
	/// neither places nor hides the cross.
	/// </summary>
	private bool crossEnabled;

	/// <summary>
	/// Stored as given, null included, and exposed as an object through the snapTargets property.
	/// </summary>
	internal global::org.renleza.lib3d2.snapper.SnapTargets currentSnapTargets;

	public MoveSnapComponent(global::com.esri.tool.@internal.Editor3DState est, global::org.renleza.lib3d2.snapper.SnapTargets snapTargets, bool addHandles) : base(est)
	{
		int withHandles = addHandles ? 1 : 0;
		currentPosition = null;
		currentBasis = null;
		dragVisibility = true;
		crossEnabled = true;
		currentSnapTargets = snapTargets;

		// Because addHandles is virtual, a subclass override runs here, before that subclass's
		// constructor body. With addHandles false the component starts with no handles.
		if (withHandles != 0)
		{
			this.addHandles();
		}
	}

	/// <summary>
	/// Stores the position unconditionally, so null clears it. The cross moves only when
	/// updateCross is true and the position is non-null; for example, setPosition(null, true)
	/// clears the position and leaves the cross untouched.
	/// </summary>
	public virtual void setPosition(global::org.renleza.math.Vector3Df position, bool updateCross)
	{
		int update = updateCross ? 1 : 0;

		currentPosition = position;

		if (update != 0 && position != null)
		{
			resetCross();
		}
	}

	/// <summary>
	/// Follows the same rule as setPosition: a null basis is stored but never triggers resetCross,
	/// and later resetCross calls then skip the basis step.
	/// </summary>
	public virtual void setBasis(global::org.renleza.math.Matrix4x4f basis, bool updateCross)
	{
		int update = updateCross ? 1 : 0;

		currentBasis = basis;

		if (update != 0 && basis != null)
		{
			resetCross();
		}
	}

	public override void setHandlesVisible(bool visible)
	{
		int show = visible ? 1 : 0;
		// The base call comes first so that isAnyHandleVisible, read inside resetCross, sees the
		// new visibility.
		base.setHandlesVisible(show != 0);

		if (crossEnabled)
		{
			// Showing goes through resetCross, which still keeps the cross hidden if no handle is
			// visible, and does nothing when position is null. Hiding only calls showCross(false),
			// guarded against a missing root.
			if (show != 0)
			{
				resetCross();
			}
			else
			{
				if (((UI3DAbstractComponent)this).getRoot() != null)
				{
					((UI3DAbstractComponent)this).getRoot().showCross(false);
				}
			}
		}
	}

	public virtual global::org.renleza.math.Vector3Df getPosition()
	{
		return currentPosition;
	}

	public bool isDragVisibile()
	{
		return dragVisibility;
	}

	public void setDragVisibility(bool visible)
	{
		int show = visible ? 1 : 0;
		dragVisibility = show != 0;
	}

	/// <summary>
	/// Adds four handles in the order SNAP, X, Y, Z; each receives the editor state and this
	/// component.
	/// </summary>
	protected internal virtual void addHandles()
	{
		addHandle(new MoveSnapHandle(base.est, this, UI3DMoveAxis.SNAP));
		addHandle(new MoveSnapHandle(base.est, this, UI3DMoveAxis.X));
		addHandle(new MoveSnapHandle(base.est, this, UI3DMoveAxis.Y));
		addHandle(new MoveSnapHandle(base.est, this, UI3DMoveAxis.Z));
	}

	/// <summary>
	/// Shared by setPosition, setBasis and setHandlesVisible; does nothing unless crossEnabled is
	/// set and both a root and a position are present.
	/// </summary>
	private void resetCross()
	{
		if (!crossEnabled)
		{
			return;
		}

		if (((UI3DAbstractComponent)this).getRoot() != null && getPosition() != null)
		{
			global::org.renleza.lib3d2.trans.C3DUI3DTransform transform = ((UI3DAbstractComponent)this).getRoot().getTransform();

			if (currentBasis != null)
			{
				// Exceptions that the IKVM runtime maps to java.lang.Exception are swallowed here,
				// so the origin and cross visibility are still updated; any other exception is
				// rethrown.
				try
				{
					transform.setBasis(currentBasis);
				}
				catch (global::System.Exception ex)
				{
					if (global::IKVM.Runtime.ByteCodeHelper.MapException<global::java.lang.Exception>(ex, global::IKVM.Runtime.ByteCodeHelper.MapFlags.None) == null)
					{
						throw;
					}
				}

			}

			// The origin comes from the virtual getPosition, so an override decides where the
			// cross goes; afterwards the cross is shown only if isAnyHandleVisible returns true.
			transform.setOrigin(getPosition());
			transform.t().set(global::org.renleza.math.Vector3Df.ZERO);

			((UI3DAbstractComponent)this).getRoot().showCross(isAnyHandleVisible());
		}
	}

	/// <summary>
	/// Convenience constructor that always creates the four handles.
	/// </summary>
	public MoveSnapComponent(global::com.esri.tool.@internal.Editor3DState est, global::org.renleza.lib3d2.snapper.SnapTargets snapTargets) : this(est, snapTargets, true)
	{
	}

	/// <summary>
	/// Picks among all handles added to this component at screen coordinates x and y, leaving the
	/// hit test to intersectAllHandles.
	/// </summary>
	public override global::org.renleza.lib3d2.ui3d.IUI3DHandle pickHandle(int x, int y)
	{
		return ((UI3DAbstractComponent)this).intersectAllHandles(x, y);
	}

	/// <summary>
	/// Only sets the flag and neither shows nor hides a cross already displayed; the change takes
	/// effect on the next setPosition, setBasis or setHandlesVisible call.
	/// </summary>
	public void useCross(bool enabled)
	{
		int use = enabled ? 1 : 0;
		crossEnabled = use != 0;
	}

	/// <summary>
	/// The setter casts, so a value of another type throws InvalidCastException; null is accepted,
	/// and no cross update follows either way.
	/// </summary>
	protected internal object position
	{
		get
		{
			return currentPosition;
		}
		set
		{
			currentPosition = (global::org.renleza.math.Vector3Df) value;
		}
	}


	/// <summary>
	/// Works like position, but for currentBasis; assigning here never calls resetCross.
	/// </summary>
	protected internal object basis
	{
		get
		{
			return currentBasis;
		}
		set
		{
			currentBasis = (global::org.renleza.math.Matrix4x4f) value;
		}
	}


	/// <summary>
	/// Read-only from outside the class; the private setter casts to SnapTargets.
	/// </summary>
	public object snapTargets
	{
		get
		{
			return currentSnapTargets;
		}
		private set
		{
			currentSnapTargets = (global::org.renleza.lib3d2.snapper.SnapTargets) value;
		}
	}


	/// <summary>
	/// Exposes the base class's editor state as an object, with no setter.
	/// </summary>
	protected internal object est
	{
		get
		{
			return base.est;
		}
	}

	/// <summary>
	/// Casts both arguments and chains to the typed constructors, so arguments of the wrong type
	/// fail with InvalidCastException before the base constructor runs.
	/// </summary>
	[global::IKVM.Attributes.HideFromJavaAttribute]
	public MoveSnapComponent(object est, object snapTargets) : this((global::com.esri.tool.@internal.Editor3DState) est, (global::org.renleza.lib3d2.snapper.SnapTargets) snapTargets)
	{
	}

	[global::IKVM.Attributes.HideFromJavaAttribute]
	public MoveSnapComponent(object est, object snapTargets, bool addHandles) : this((global::com.esri.tool.@internal.Editor3DState) est, (global::org.renleza.lib3d2.snapper.SnapTargets) snapTargets, addHandles)
	{
	}
	/// <summary>
	/// The object-typed wrappers below cast or box and then forward to the typed members, so they
	/// behave the same, including the null rules of setPosition and setBasis.
	/// </summary>
	[global::IKVM.Attributes.HideFromJavaAttribute]
	public object pickHandleObject(int x, int y)
	{
		return pickHandle(x, y);
	}
	[global::IKVM.Attributes.HideFromJavaAttribute]
	public void setPosition(object position, bool updateCross)
	{
		setPosition((global::org.renleza.math.Vector3Df) position, updateCross);
	}
	[global::IKVM.Attributes.HideFromJavaAttribute]
	public void setBasis(object basis, bool updateCross)
	{
		setBasis((global::org.renleza.math.Matrix4x4f) basis, updateCross);
	}
	[global::IKVM.Attributes.HideFromJavaAttribute]
	public object getPositionObject()
	{
		return getPosition();
	}
	/// <summary>
	/// From here on, each base member gets a public forwarder that calls through a cast to
	/// UI3DAbstractComponent, plus a protected twin ending in Base that calls the base
	/// implementation with base.
	/// </summary>
	[global::IKVM.Attributes.HideFromJavaAttribute(global::IKVM.Attributes.HideFromJavaFlags.Reflection | global::IKVM.Attributes.HideFromJavaFlags.StackWalk | global::IKVM.Attributes.HideFromJavaFlags.StackTrace)]
	public void activate()
	{
		((UI3DAbstractComponent)this).activate();
	}
	[global::IKVM.Attributes.HideFromJavaAttribute]
	protected internal void activateBase()
	{
		base.activate();
	}
	[global::IKVM.Attributes.HideFromJavaAttribute(global::IKVM.Attributes.HideFromJavaFlags.Reflection | global::IKVM.Attributes.HideFromJavaFlags.StackWalk | global::IKVM.Attributes.HideFromJavaFlags.StackTrace)]
	public void deactivate()
	{
		((UI3DAbstractComponent)this).deactivate();
	}
	[global::IKVM.Attributes.HideFromJavaAttribute]
	protected internal void deactivateBase()
	{
		base.deactivate();
	}
	[global::IKVM.Attributes.HideFromJavaAttribute(global::IKVM.Attributes.HideFromJavaFlags.Reflection | global::IKVM.Attributes.HideFromJavaFlags.StackWalk | global::IKVM.Attributes.HideFromJavaFlags.StackTrace)]
	public object addHandle(object handle)
	{
		return ((UI3DAbstractComponent)this).addHandle((global::org.renleza.lib3d2.ui3d.IUI3DHandle) handle);
	}
	[global::IKVM.Attributes.HideFromJavaAttribute]
	protected internal object addHandleBase(object handle)
	{
		return base.addHandle((global::org.renleza.lib3d2.ui3d.IUI3DHandle) handle);
	}
	[global::IKVM.Attributes.HideFromJavaAttribute(global::IKVM.Attributes.HideFromJavaFlags.Reflection | global::IKVM.Attributes.HideFromJavaFlags.StackWalk | global::IKVM.Attributes.HideFromJavaFlags.StackTrace)]
	public void removeHandles()
	{
		((UI3DAbstractComponent)this).removeHandles();
	}
	[global::IKVM.Attributes.HideFromJavaAttribute]
	protected internal void removeHandlesBase()
	{
		base.removeHandles();
	}
	[global::IKVM.Attributes.HideFromJavaAttribute(global::IKVM.Attributes.HideFromJavaFlags.Reflection | global::IKVM.Attributes.HideFromJavaFlags.StackWalk | global::IKVM.Attributes.HideFromJavaFlags.StackTrace)]
	public void refresh(object state)
	{
		((UI3DAbstractComponent)this).refresh((global::org.renleza.lib3d2.MutableObjectsState) state);
	}
	[global::IKVM.Attributes.HideFromJavaAttribute]
	protected internal void refreshBase(object state)
	{
		base.refresh((global::org.renleza.lib3d2.MutableObjectsState) state);
	}
	[global::IKVM.Attributes.HideFromJavaAttribute(global::IKVM.Attributes.HideFromJavaFlags.Reflection | global::IKVM.Attributes.HideFromJavaFlags.StackWalk | global::IKVM.Attributes.HideFromJavaFlags.StackTrace)]
	public void render()
	{
		((UI3DAbstractComponent)this).render();
	}
	[global::IKVM.Attributes.HideFromJavaAttribute]
	protected internal void renderBase()
	{
		base.render();
	}
	/// <summary>
	/// Declared with new, so it hides rather than overrides the base getRoot; callers holding a
	/// UI3DAbstractComponent reference reach the base method directly.
	/// </summary>
	[global::IKVM.Attributes.HideFromJavaAttribute(global::IKVM.Attributes.HideFromJavaFlags.Reflection | global::IKVM.Attributes.HideFromJavaFlags.StackWalk | global::IKVM.Attributes.HideFromJavaFlags.StackTrace)]
	new public global::org.renleza.lib3d2.ui3d.UI3DRoot getRoot()
	{
		return ((UI3DAbstractComponent)this).getRoot();
	}
	[global::IKVM.Attributes.HideFromJavaAttribute]
	protected internal object getRootBase()
	{
		return base.getRoot();
	}
	[global::IKVM.Attributes.HideFromJavaAttribute(global::IKVM.Attributes.HideFromJavaFlags.Reflection | global::IKVM.Attributes.HideFromJavaFlags.StackWalk | global::IKVM.Attributes.HideFromJavaFlags.StackTrace)]
	public global::java.util.List getHandles()
	{
		return ((UI3DAbstractComponent)this).getHandles();
	}
	[global::IKVM.Attributes.HideFromJavaAttribute]
	protected internal global::java.util.List getHandlesBase()
	{
		return base.getHandles();
	}
	/// <summary>
	/// Also hides the base member with new, and returns the picked handle typed as object.
	/// </summary>
	[global::IKVM.Attributes.HideFromJavaAttribute(global::IKVM.Attributes.HideFromJavaFlags.Reflection | global::IKVM.Attributes.HideFromJavaFlags.StackWalk | global::IKVM.Attributes.HideFromJavaFlags.StackTrace)]
	new protected internal object intersectAllHandles(int x, int y)
	{
		return ((UI3DAbstractComponent)this).intersectAllHandles(x, y);
	}
	[global::IKVM.Attributes.HideFromJavaAttribute]
	protected internal object intersectAllHandlesBase(int x, int y)
	{
		return base.intersectAllHandles(x, y);
	}
	[global::IKVM.Attributes.HideFromJavaAttribute(global::IKVM.Attributes.HideFromJavaFlags.Reflection | global::IKVM.Attributes.HideFromJavaFlags.StackWalk | global::IKVM.Attributes.HideFromJavaFlags.StackTrace)]
	public bool isAnyHandleVisible()
	{
		return ((UI3DAbstractComponent)this).isAnyHandleVisible();
	}
	[global::IKVM.Attributes.HideFromJavaAttribute]
	protected internal bool isAnyHandleVisibleBase()
	{
		return base.isAnyHandleVisible();
	}
	[global::IKVM.Attributes.HideFromJavaAttribute(global::IKVM.Attributes.HideFromJavaFlags.Reflection | global::IKVM.Attributes.HideFromJavaFlags.StackWalk | global::IKVM.Attributes.HideFromJavaFlags.StackTrace)]
	public object directionToLocalSpace(object direction, object result)
	{
		return ((UI3DAbstractComponent)this).directionToLocalSpace((global::org.renleza.math.Vector3Df) direction, (global::org.renleza.math.Vector3Df) result);
	}
	[global::IKVM.Attributes.HideFromJavaAttribute]
	protected internal object directionToLocalSpaceBase(object direction, object result)
	{
		return base.directionToLocalSpace((global::org.renleza.math.Vector3Df) direction, (global::org.renleza.math.Vector3Df) result);
	}
	[global::IKVM.Attributes.HideFromJavaAttribute(global::IKVM.Attributes.HideFromJavaFlags.Reflection | global::IKVM.Attributes.HideFromJavaFlags.StackWalk | global::IKVM.Attributes.HideFromJavaFlags.StackTrace)]
	public object directionToRenderSpace(object direction, object result)
	{
		return ((UI3DAbstractComponent)this).directionToRenderSpace((global::org.renleza.math.Vector3Df) direction, (global::org.renleza.math.Vector3Df) result);
	}
	[global::IKVM.Attributes.HideFromJavaAttribute]
	protected internal object directionToRenderSpaceBase(object direction, object result)
	{
		return base.directionToRenderSpace((global::org.renleza.math.Vector3Df) direction, (global::org.renleza.math.Vector3Df) result);
	}
	/// <summary>
	/// Static forwarder; style must be an IToolCallback.Style value, or the cast throws
	/// InvalidCastException.
	/// </summary>
	[global::IKVM.Attributes.HideFromJavaAttribute(global::IKVM.Attributes.HideFromJavaFlags.Reflection | global::IKVM.Attributes.HideFromJavaFlags.StackWalk | global::IKVM.Attributes.HideFromJavaFlags.StackTrace)]
	public static global::java.util.EnumSet calcColor(global::java.lang.Enum style, float amount, bool firstFlag, bool secondFlag, bool thirdFlag)
	{
		return UI3DAbstractComponent.calcColor((global::org.renleza.lib3d2.ui.tools.IToolCallback.Style) style, amount, firstFlag, secondFlag, thirdFlag);
	}
	/// <summary>
	/// Forwards disposal to the base class; none of this class's own fields are cleared here.
	/// </summary>
	[global::IKVM.Attributes.HideFromJavaAttribute(global::IKVM.Attributes.HideFromJavaFlags.Reflection | global::IKVM.Attributes.HideFromJavaFlags.StackWalk | global::IKVM.Attributes.HideFromJavaFlags.StackTrace)]
	public void dispose()
	{
		((UI3DAbstractComponent)this).dispose();
	}
	[global::IKVM.Attributes.HideFromJavaAttribute]
	protected internal void disposeBase()
	{
		base.dispose();
	}
}

}
