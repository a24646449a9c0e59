/*
 * Viewer feedback for the edit light sector tool; its mouse, key, activate and deactivate handlers
 * do nothing, so only its cursor has an effect.
 */
using ArcGIS.Desktop.Internal.Mapping.Controls;
using System.Windows.Input;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Maritime
{
	internal class EditLightSectorFeedback : IViewerFeedback
	{
		private EditLightSectorTool m_tool;

		internal EditLightSectorFeedback(EditLightSectorTool tool)
		{
			m_tool = tool;
		}

		public void OnMouseDown(ViewerMouseButtonEventArgs e)
		{
		}

		public void OnKeyDown(char key, nint lParam)
		{
		}

		/// <summary>
		/// No cursor is stored here; reads and writes pass straight to the tool.
		/// </summary>
		public Cursor Cursor
		{
			get => m_tool.Cursor;
			set => m_tool.Cursor = value;
		}

		public void Deactivate()
		{

		}

		public void Activate()
		{

		} 
	}
}
