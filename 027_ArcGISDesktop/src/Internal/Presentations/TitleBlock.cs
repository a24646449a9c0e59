using System.Windows.Controls;
using System.Windows.Shell;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Presentations
{
	/// <summary>
	/// A TitleBlock renders the Presentation title in the client header.
	/// </summary>
	internal class TitleBlock : TextBlock
	{
		public TitleBlock() : base() { }
	}
}
