/*
 * Holds one shared compilation scale and the list of scale bands read from the maritime service.
 * GetInstance loads the bands and the saved setting on the QueuedTask thread. It shows an error
 * box only when a load fails before any instance is stored, and it retries on each later call
 * until a load succeeds. The bands are exposed as DefaultCompilationScales.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Maritime.Properties;
using ArcGIS.Desktop.Maritime.Resources;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.Maritime.Controls
{
	internal class S57CompilationScale
	{
		private static S57CompilationScale _instance = null;

		private bool _loaded;

		/// <summary>
		/// Starts at 1 and is replaced by the saved setting on a successful load.
		/// </summary>
		private int _compilationScale = 1;

		private List<int> _scaleBands;

		private S57CompilationScale()
		{
			_scaleBands = new List<int>();
		}

		/// <summary>
		/// The instance is stored once the first load has finished; while its bands failed to load,
		/// later calls try again.
		/// </summary>
		public static async Task<S57CompilationScale> GetInstance()
		{
			// An instance stored after a failed load still has _loaded false, so the next call
			// loads again into that same object.
			if(_instance == null || !_instance._loaded)
			{
				var newInstance = _instance ?? new S57CompilationScale();
				await QueuedTask.Run(() =>
				{
					IMaritimeService maritimeService = ServiceManager.Find<IMaritimeService>();
					try
					{
						maritimeService.GetScaleBands(out int[] scaleBands);
						newInstance._scaleBands = scaleBands.ToList();
						newInstance.CompilationScale = Settings.Default.S57CompilationScale;
						newInstance._loaded = true;
					}
					catch
					{
						// After the first call stores an instance, newInstance equals _instance,
						// so a failed retry does not show the box again.
						if(newInstance != _instance)
							ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(S57CompilationScaleRes.ErrorRetrievingScaleBands, S57CompilationScaleRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
					}
				});
				// Stores newInstance only if no instance is stored yet. If two first calls race,
				// both end up returning the one stored first.
				Interlocked.CompareExchange(ref _instance, newInstance, null);
			}

			return _instance;
		}

		public int CompilationScale
		{
			get { return _compilationScale; }
			set { _compilationScale = value; }
		}

		public List<int> DefaultCompilationScales
		{
			get { return _scaleBands; }
			private set { }
		}
	}
}
