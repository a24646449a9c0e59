using QuaneniaSoftware.Windows.Themes;

namespace QuaneniaSoftware.Windows.Controls.Bars {

	/// <summary>The chrome of a <see cref="RibbonWindow"/>: the ribbon's tab row and Quick Access ToolBar merge into the title bar.</summary>
	public class RibbonWindowChrome : WindowChrome {

		/// <summary>Initializes a new instance of the <see cref="RibbonWindowChrome"/> class.</summary>
		public RibbonWindowChrome() {
			this.TitleBarMergeKind = WindowChromeTitleBarMergeKind.Full;
		}
	}
}
