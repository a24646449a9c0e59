using System.Threading.Tasks;
using System.Windows.Media;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Editing
{
	/// <summary>
	/// HotSelect Split Feature ViewModel
	/// </summary>
	internal sealed class SplitFeatureViewModel : HotSelectViewModel
	{
		#region Constructor

		private SplitFeatureViewModel(Map map = null) : base(map)
		{
		}

		#endregion Constructor

		protected override string ReopenCommandID
		{
			get { return "esri_editing_SplitFeatureCommand"; }
		}

		private SplitFeatureTool SplitFeatureTool =>
			EditingModule.ToolManager.SplitFeatureTool;

		internal override SketchTool HotSelectTool
		{
			get { return SplitFeatureTool; }
		}

		public override string HotSelectButtonToolTip
		{
			get { return HotSelectToolRes.CutHotSelectButtonTip; }
		}

		public override string ToolButtonToolTip
		{
			get { return HotSelectToolRes.CutButtonToolTip; }
		}

		private static readonly SmartImageSource _split = new SmartImageSource(
			"EditingSplitFeaturesTool", 24);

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
			get { return HotSelectToolRes.CutNoSelectionText; }
		}

		/// <summary>
		/// Sets the Button tooltip
		/// </summary>
		public override string NoSelectionToolTip
		{
			get { return HotSelectToolRes.CutNoSelectionTip; }
		}

		public override string SelectionText
		{
			get
			{
				return !OperateWithoutSelection
						   ? HotSelectToolRes.CutSelectionText
						   : HotSelectToolRes.CutWithout2SelectionText;
			}
		}

		public override string ChangeSelectionToolTip
		{
			get { return HotSelectToolRes.CutChangeSelectionTip; }
		}

		protected override string ToolID
		{
			get { return "esri_editing_SplitFeatureTool"; }
		}

		/// <summary>
		/// The text name used when created as a Toolbar CombatTool..
		/// </summary>
		public override string ControlName
		{
			get { return HotSelectToolRes.CutControlName; }
		}

		public override bool AllowOperationWithoutSelection
		{
			get { return true; }
		}

		public override bool OperateWithoutSelection
		{
			get { return SplitFeatureTool != null && SplitFeatureTool.CutWithoutSelection; }
			set
			{
				// Queued so the asynchronous change runs in order with other queued work.
				Queue(SetOperateWithSelection(value));
			}
		}

		private async Task SetOperateWithSelection(bool value)
		{
			if (SplitFeatureTool == null)
				return;

			if (value == OperateWithoutSelection)
				return;

			await SplitFeatureTool.SetCanCutWithoutSelection(value);
			// Working without selection cannot fail for lack of a selection, so any error shown is
			// cleared.
			if (OperateWithoutSelection)
				SetError(EnumError.eOk, null);
			FireOperateWithoutSelectionChanged();
		}

		public override string OperationWithoutSelectionText
		{
			get { return HotSelectToolRes.CutWithoutSelectionText; }
		}

		/// <summary>
		/// Create and initialize the CutViewModel
		/// </summary>
		/// <returns></returns>
		public static Task<SplitFeatureViewModel> CreateSplitViewModel(Map map)
		{
			return Task.FromResult(new SplitFeatureViewModel(map));
		}

		/// <summary>
		/// The sketch tool is shown when operating without selection or when there is a selection
		/// </summary>
		public override bool ShowSketchTool => OperateWithoutSelection || HasSelection;

		public string CompletedMessage => HotSelectToolRes.SplitCompletedMessage;
	}
}
