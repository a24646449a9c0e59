namespace org.renleza.lib3d2.ui3d
{
	/// <summary>
	/// Makes the handles of a tool and adds them to result; forcedPos, when given, places them.
	/// </summary>
	public interface IHandleCreator
	{
		void create(global::org.renleza.math.Vector3Df forcedPos, global::java.util.List result, global::org.renleza.ui.hid.IToolOptions options);
	}
}
