/*
 * Parses the edit box text on each change and stores the result as the AOI helper's buffer
 * distance.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Workflow
{
	/// <summary>
	/// Edit box for setting the AOI buffer distance
	/// </summary>
	internal class BufferDistanceEditBox : EditBox
	{
		public BufferDistanceEditBox()
			: base()
		{
		}

		protected override void OnTextChange(string text)
		{
			// Text that fails to parse, or parses to zero or less, sets the distance to 0; for
			// example "-5" and "abc" both give 0.
			if (double.TryParse(Text, out double bufferDistance) && bufferDistance > 0)
			{
				WorkflowModule.Current.GetDefineAOIHelper(WorkflowModule.Path).BufferDistance = bufferDistance;
			}
			else
			{
				WorkflowModule.Current.GetDefineAOIHelper(WorkflowModule.Path).BufferDistance = 0;
			}
		}
	}
}
