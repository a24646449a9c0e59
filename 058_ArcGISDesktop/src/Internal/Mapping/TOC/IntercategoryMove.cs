/*
 * Tracks one map member during a move between categories and collects the distinct contents view
 * models that show it. Reads and additions must happen on the GUI thread.
 */
using System.Collections.Generic;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.TOC
{
	public class IntercategoryMove
	{
		readonly MapMember _mapMember;

		HashSet<TOCMapMemberViewModel> _viewModels = new HashSet<TOCMapMemberViewModel>();

		public IntercategoryMove(MapMember mapMember)
		{
			_mapMember = mapMember;
		}

		public MapMember MapMember
		{
			get { return _mapMember; }
		}

		public IEnumerable<TOCMapMemberViewModel> ViewModels
		{
			get
			{
				Utilities.EnsureGUIThread();
				return _viewModels;
			}
		}

		/// <summary>
		/// Returns false for null, for a view model of another member, or for one already recorded.
		/// </summary>
		public bool AddViewModel(TOCMapMemberViewModel viewModel)
		{
			Utilities.EnsureGUIThread();

			if (viewModel?.Model != _mapMember)
				return false;

			return _viewModels.Add(viewModel);
		}
	}
}
