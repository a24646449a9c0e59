/*
 * Inline text-editing feedback that hands its cursor and word-breaking keys to the owning
 * InlineEditTool.
 */
using System;
using System.Windows.Input;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Layouts;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
	internal class InlineFeedback : IViewerFeedback
	{
		private InlineEditTool _parent;

		public InlineFeedback(InlineEditTool parent)
		{
			this._parent = parent;
		}

		/// <summary>
		/// Reads and writes go to the parent tool's cursor.
		/// </summary>
		public Cursor Cursor
		{
			get { return _parent.Cursor as Cursor; }
			set { _parent.Cursor = value; }
		}

		public void Deactivate() {
		}


		public void Activate()
		{
		}

		/// <summary>
		/// Only a space or a tab is passed on to end a word; every other key is ignored.
		/// </summary>
		public void OnKeyDown(char key, IntPtr lParam)
		{
			if (key == ' ')
				_parent.ProcessWord(" ");
			else if (key == '\t')
				_parent.ProcessWord("\t");
		}
		
		public void OnMouseDown(ViewerMouseButtonEventArgs e)
		{
		}
	}
}
