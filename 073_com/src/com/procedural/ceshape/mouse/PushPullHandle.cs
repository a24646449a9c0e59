using org.renleza.math;
using org.renleza.ui.hid;
using org.renleza.lib3d2.ui.tools;
namespace com.procedural.ceshape.mouse
{
	public class PushPullHandle : org.renleza.lib3d2.ui3d.UI3DAbstractHandle
	{
		public PushPullHandle() : base(null) {}
		public override float intersects(int x, int y, float nearest) => throw null;
		public override int createRenderNodeHandle() => throw null;
		public override void begin(int x, int y, IToolOptions options) => throw null;
		public override void drag(int x, int y, IToolOptions options) => throw null;
		public override void end(int x, int y, IToolOptions options) => throw null;
		protected internal virtual void toolCursorInfo(Vector3Df position, Vector3Df displacement, float relAngleDeg, IToolCallback.ToolState state) => throw null;
	}
}
