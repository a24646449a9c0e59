using System.Threading.Tasks;
using System.Windows.Media;
using ArcGIS.Desktop.Internal.Editing;

namespace ArcGIS.Desktop.Editing
{
	/// <summary>
	/// HotSelect Split Line ViewModel
	/// </summary>
	internal sealed class SplitLineViewModel : HotSelectViewModel
	{
		/// <summary>
		/// ToolShowsVertices is false for this VM, we want them to be shown in
		/// the canvas so that we can find them
		/// </summary>
		private SplitLineViewModel(ArcGIS.Desktop.Mapping.Map map = null) : base(map)
		{
			// Vertices stay visible in the canvas so the split point can be placed on them.
			ToolShowsVertices = false;
		}

		protected override string ReopenCommandID
		{
			get { return "esri_editing_SplitLineCommand"; }
		}

		private static SplitLineTool SplitLineTool => EditingModule.ToolManager.SplitLineTool;

		internal override SketchTool HotSelectTool
		{
			get { return SplitLineTool; }
		}

		public override string HotSelectButtonToolTip
		{
			get { return HotSelectToolRes.SplitHotSelectButtonTip; }
		}

		public override string ToolButtonToolTip
		{
			get { return HotSelectToolRes.SplitButtonToolTip; }
		}

		private static readonly SmartImageSource _split = new SmartImageSource(
			"EditingSplitLineTool", 24);

		public override ImageSource ToolButtonIcon
		{
			get { return _split.Image; }
		}

		/// <summary>
		/// THe text name used when created as a Command Hosted Embeddable Control.
		/// </summary>
		public override string CommandLinkText
		{
			get { return ControlName; }
		}

		/// <summary>
		/// Get the Button text
		/// </summary>
		public override string NoSelectionText
		{
			get { return HotSelectToolRes.SplitNoSelectionText; }
		}

		/// <summary>
		/// Sets the Button tooltip
		/// </summary>
		public override string NoSelectionToolTip
		{
			get { return HotSelectToolRes.SplitNoSelectionTip; }
		}

		public override string SelectionText
		{
			get
			{
				// The selection text depends on the mode: one text for split with a selection,
				// another for split without one.
				return !OperateWithoutSelection
						   ? HotSelectToolRes.SplitSelectionText
						   : HotSelectToolRes.SplitWithout2SelectionText;
			}
		}

		public override string ChangeSelectionToolTip
		{
			get { return HotSelectToolRes.SplitChangeSelectionTip; }
		}

		protected override string ToolID
		{
			get { return "esri_editing_SplitLineTool"; }
		}

		/// <summary>
		/// The text name used when created as a Toolbar CombatTool..
		/// </summary>
		public override string ControlName
		{
			get { return HotSelectToolRes.SplitControlName; }
		}

		public override bool AllowOperationWithoutSelection
		{
			get { return true; }
		}

		public override bool OperateWithoutSelection
		{
			// Reads false until the tool has been constructed and registered with the tool
			// manager.
			get { return (SplitLineTool != null && SplitLineTool.SplitWithoutSelection); }
			set
			{
				// Queued so the asynchronous change runs in order with other queued work instead
				// of inside the property setter.
				Queue(SetOperateWithSelection(value));
			}
		}

		private async Task SetOperateWithSelection(bool value)
		{
			if (SplitLineTool == null)
				return;

			if (value == OperateWithoutSelection)
				return;

			await SplitLineTool.SetCanSplitWithoutSelection(value);
			// Working without selection cannot fail for lack of a selection, so any error shown is
			// cleared.
			if (OperateWithoutSelection)
				SetError(EnumError.eOk, null);
			FireOperateWithoutSelectionChanged();
		}

		public override string OperationWithoutSelectionText
		{
			get { return HotSelectToolRes.SplitWithoutSelectionText; }
		}

		/// <summary>
		/// Create and initialize the SplitLineViewModel
		/// </summary>
		/// <returns></returns>
		public static Task<SplitLineViewModel> CreateSplitViewModel(ArcGIS.Desktop.Mapping.Map map = null)
		{
			return Task.FromResult(new SplitLineViewModel(map));
		}

		/// <summary>
		/// The sketch tool is shown when operating without selection or when there is a selection
		/// </summary>
		public override bool ShowSketchTool => OperateWithoutSelection || HasSelection;

		public string CompletedMessage => HotSelectToolRes.SplitCompletedMessage;
	}
}
