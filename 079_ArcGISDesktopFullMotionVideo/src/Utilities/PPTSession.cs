/*
 * Holds the target presentation and template path. Validate probes the presentation by reading
 * FullName, clears whichever part fails (presentation unreadable or template file missing) and
 * returns true only if both pass.
 */
using System.IO;
using Microsoft.Office.Interop.PowerPoint;

namespace ArcGIS.Desktop.FullMotionVideo.Utilities
{
	internal class PPTSession
	{
		public PPTSession(Presentation presentation, string templatePath)
		{
			Presentation = presentation;
			TemplatePath = templatePath;
		}

		internal Presentation Presentation { get; private set; }
		internal string TemplatePath { get; private set; }
		
		internal bool Validate()
		{
			var good = true;
			try
			{
				string t = Presentation.FullName;
			}
			catch
			{
				Presentation = null;
				good = false;
			}

			if (!File.Exists(TemplatePath))
			{
				TemplatePath = null;
				good = false;
			}

			return good;
		}
	}
}
