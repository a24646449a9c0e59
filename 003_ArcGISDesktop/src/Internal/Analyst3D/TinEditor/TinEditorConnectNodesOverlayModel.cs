/*
 * View model for the connect-nodes panel. It holds the line type used for new connections, Hard by
 * default, and exposes it both as an enum and as a localized tuple for binding.
 */
using System;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Analyst3DDataset;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Internal.Analyst3D.TinEditor
{
	public class TinEditorConnectNodesOverlayModel : ViewModelBase, ITinEditorOverlayModel
	{
		/// <summary>
		/// Static, so the localized list is built once and shared by all instances.
		/// </summary>
		static private LocalizedEnum<TinLineType> _lineTypes = new LocalizedEnum<TinLineType>(typeof(LocalResources.TinDatasetRes));
		private TinLineType _selectedLineType = TinLineType.Hard;

		public TinEditorConnectNodesOverlayModel()
		{
		}

		public LocalizedEnum<TinLineType> LineTypes => _lineTypes;

		/// <summary>
		/// For data binding
		/// </summary>
		public Tuple<TinLineType, string> LocalizedLineType
		{
			// Looks up the tuple for the current enum value. The setter keeps only Item1, so
			// assigning null throws NullReferenceException.
			get => _lineTypes[this._selectedLineType];
			set
			{
				this.SelectedLineType = value.Item1;
				this.NotifyPropertyChanged(() => this.LocalizedLineType);
			}
		}

		public TinLineType SelectedLineType
		{
			get => this._selectedLineType;
			set => this.SetProperty(ref _selectedLineType, value, () => SelectedLineType);
		}

		public void Dispose()
		{
		}

		public string OpenedTitle => Analyst3D.LocalResources.TinDatasetRes.ConnectNodes;

		public string ClosedTitle => Analyst3D.LocalResources.TinDatasetRes.ConnectNodes;

		public void OnShowInformation()
		{
			FrameworkApplication.ShowHelpTopic("120001823");
		}
	}
}
