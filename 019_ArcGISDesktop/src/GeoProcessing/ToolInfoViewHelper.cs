/*
 * Fills each favorites view model's recent-run list on a background worker. The history container
 * is grouped by tool path into a static cached lookup, which is dropped whenever a
 * GPHistoryChangedEvent fires. Each valid view model whose path has history gets at most its five
 * newest records. update_history starts a run and cancel asks a running one to stop.
 */
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Internal.GeoProcessing;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace ArcGIS.Desktop.GeoProcessing
{
	internal static class ToolInfoViewHelper
	{
		static ToolInfoViewHelper()
		{
			// Any history change clears the cache, so the next run rebuilds it from the container.
			commonEvent<GPHistoryChangedEvent, EventArgs>.Subscribe(e => _all_history = null);
		}
		private static ILookup<string, toolHistoryData> _all_history = null;
		private static BackgroundWorker _bw = null;

		private static void _bw_DoWork(object sender, DoWorkEventArgs e)
		{
			var w = sender as BackgroundWorker;
			if (!(e.Argument is IEnumerable))
				return;
			var lst = (e.Argument as IEnumerable).Cast<FavoritesToolInfoViewModel>();
			if (lst == null)
				return;
			try
			{
				// get all history
				var lu_history = _all_history;
				// Rebuilt only after the cache was cleared; a null container leaves it null and
				// the run ends below.
				if (lu_history == null)
					_all_history = lu_history = GeoprocessingModule.GetHistoryContainer(false)
						?.Select(it => it.HistoryData)
						.Where(it => it.ToolInfo.IsValid)
						.ToLookup(it => it.ToolInfo.GetPath(), it => it);

				if (lu_history == null)
					return;

				// if empty set empty history lists for the view models 
				if (lu_history.Count == 0)
				{
					// Only models still showing entries are cleared, so those already empty raise
					// no notification.
					var empty = new List<toolHistoryData>();
					lst
						.Where(it => it.HistoryItems.Count > 0)
						.ToList()
						.ForEach(it => it.update_history(empty));
					return;
				}

				// Inner join: models without matching history keep their current list. A tool with
				// eight records gets its five newest by timestamp.
				var on_gp_result = lst.Where(a => a.IsValid)

						// join with the list of Tools that is encoded in the history keys
						.Join(lu_history, a => a.GetPath(), d => d.Key, (a, d) =>
							new { a, u = d.OrderByDescending(it => it.timestamp).Take(MAX_ITEMS) })
						.Sum(it =>
						{
							// Throwing leaves the Sum at once and the catch absorbs it, so the
							// remaining models are not updated.
							if (w.CancellationPending)
							{
								e.Cancel = true;
								throw new Exception();
							}

							it.a.update_history(it.u.ToList()); // update the tool history
							// Sum only forces the query to run; its total is unused.
							return 0;
						});
			}
			catch
			{
			}

		}

		internal static void cancel()
		{
			if (_bw != null && _bw.IsBusy)
				_bw.CancelAsync();
		}
		private const int MAX_ITEMS = 5;

		private static object _locks = new object();
		internal static void update_history(List<ToolInfo> list)
		{
			lock (_locks)
			{
				// A busy worker cannot be started again, so a new one is made; the lock keeps two
				// callers from starting the same worker.
				if (_bw == null || _bw.IsBusy)
				{
					_bw = new BackgroundWorker();
					_bw.WorkerSupportsCancellation = true;
					_bw.DoWork += _bw_DoWork;
				}
				_bw.RunWorkerAsync(list);
			}
		}
	}
}
