/*
 * Builds a move gizmo by registering four move handles with the base component: the free-plane
 * handle first, then X, Y and Z, each bound to the shared editor state and to this component.
 */
using C3DPickRay = org.renleza.lib3d2.C3DPickRay;

namespace org.renleza.lib3d2.ui3d
{
	using Editor3DState = com.esri.tool.@internal.Editor3DState;
	using IToolCallback = org.renleza.lib3d2.ui.tools.IToolCallback;

	internal class UI3DMoveComponent : UI3DAbstractComponent
	{

		public UI3DMoveComponent(Editor3DState est) : base(est)
		{
			this.addHandle(new UI3DMoveHandle(est, this, UI3DMoveAxis.FREE));
			this.addHandle(new UI3DMoveHandle(est, this, UI3DMoveAxis.X));
			this.addHandle(new UI3DMoveHandle(est, this, UI3DMoveAxis.Y));
			this.addHandle(new UI3DMoveHandle(est, this, UI3DMoveAxis.Z));
		}
	}

}
