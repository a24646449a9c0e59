namespace org.renleza.lib3d2.ui3d
{
	using global::org.renleza.ui.hid;

	/// <summary>
	/// A handle shown in the view that the user drags: intersects gives its distance to the pointer
	/// (or a value not below nearest when it is farther), and begin, drag and end follow the drag.
	/// The node methods give the render nodes it draws into.
	/// </summary>
	public interface IUI3DHandle
	{
		float intersects(int x, int y, float nearest);

		void begin(int x, int y, IToolOptions options);

		void drag(int x, int y, IToolOptions options);

		void end(int x, int y, IToolOptions options);

		void setSelected(bool selected, IToolOptions options);

		bool isVisible();

		void setVisible(bool visible);

		int createRenderNodeHandle();

		int getPreRenderNode();

		int getRenderNode();

		int getViewportNode();
	}
}
