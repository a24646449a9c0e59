using System;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.Layouts.TOC
{
	/// <summary>
	/// A simple helper class to attempt to prevent thrashing in the selection process.
	/// </summary>
	internal class SuspendContainerSelectionUpdate : IDisposable
	{
		#region Private Fields

		/// <summary>
		/// Null when the root is not a TOCLayoutViewModelBase; both the constructor and Dispose
		/// then do nothing.
		/// </summary>
		private TOCLayoutViewModelBase _root;
		#endregion

		#region Constructor

		/// <summary>
		/// Meant for a using block: IgnoreSelection stays true until Dispose, and these scopes do
		/// not nest, since the first Dispose turns it off.
		/// </summary>
		internal SuspendContainerSelectionUpdate(ITreeViewRootNode root)
		{
			//Keep the top level (map series, map frame, group map)
			_root = root as TOCLayoutViewModelBase;

			//If we have a root, disable syncronizing the selection.
			if (_root != null)
				_root.IgnoreSelection = true;
		}

		#endregion

		#region IDisposable Members

		void IDisposable.Dispose()
		{
			//Start listening for selection once again.
			if (_root != null)
				_root.IgnoreSelection = false;
		}

		#endregion
	}
}
