namespace org.renleza.ui.hid
{
	/// <summary>
	/// The state of the input device that the host hands to a tool with each event: modifier
	/// flags, the selection mode and the picked 3D position (xyz, also as x, y and z).
	/// </summary>
	public interface IToolOptions
	{
		bool is3D();

		bool isAlternative();

		bool isAlternative2();

		bool isDoubleClick();

		bool isForceHandle();

		bool forceSnap();

		ITargetTool.SelectionMode getSelectionMode();

		float x();

		float y();

		float z();

		float[] xyz();
	}
}
