/*
 * Wraps a ViewDefinition as a WPF ICommand that applies it to the reviewer results grid.
 * GetViewCommands and GetDefaultView build commands from named view resources looked up through
 * DataReviewerModule. Execute and ExecuteAsync both go through ApplyView, which copies the
 * definition, narrows its filter to the current session, applies it to the grid, refreshes, stores
 * the copy as the current session view and updates the symbology query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.DataReviewer;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.DataReviewer;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using ArcGIS.Desktop.Internal.DataReviewer.Utilities;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerTable
{
	/// <summary>
	/// Implements the ICommand interface used to create a command that applies a reviewer results view.
	/// </summary>
	internal class ViewCommand : PropertyChangedBase, ICommand
	{
		private ViewDefinition _view;

		/// <summary>
		/// Creates a new instance of a ViewCommand.
		/// </summary>
		/// <param name="view">The view definition associated with the command.</param>
		/// <exception cref="System.ArgumentNullException"></exception>
		internal ViewCommand(ViewDefinition view)
		{
			if (view == null)
			{
				// Every command needs a view, because ApplyView calls Copy on it without a null
				// check.
				throw new ArgumentNullException("ViewDefinition");
			}

			_view = view;
		}

		internal static IEnumerable<ViewCommand> GetViewCommands()
		{
			List<ViewCommand> commands = new List<ViewCommand>();

			ViewDefinition allRecordsView = DataReviewerModule.FindResource<ViewDefinition>("AllRecordsView");
			ViewDefinition allErrorsView = DataReviewerModule.FindResource<ViewDefinition>("AllErrorsView");
			ViewDefinition samplingView = DataReviewerModule.FindResource<ViewDefinition>("SamplingView");
			ViewDefinition metadataView = DataReviewerModule.FindResource<ViewDefinition>("MetadataView");
			
			// A resource that FindResource returns as null makes the constructor throw, so one
			// missing view fails the whole list, whereas GetDefaultView checks for null and
			// returns null.
			commands.Add(new ViewCommand(allRecordsView));
			commands.Add(new ViewCommand(allErrorsView));
			commands.Add(new ViewCommand(samplingView));
			commands.Add(new ViewCommand(metadataView));

			return commands.AsEnumerable<ViewCommand>();
		}

		internal static ViewCommand GetDefaultView()
		{
			ViewDefinition defaultView = DataReviewerModule.FindResource<ViewDefinition>("AllRecordsView");
			if (defaultView != null)
			{
				return new ViewCommand(defaultView);
			}

			return null;
		}

		internal ViewDefinition View
		{
			get
			{
				return _view;
			}
		}

		#region ICommand Members

		public event EventHandler CanExecuteChanged;

		public bool CanExecute(object parameter)
		{
			// Always true, so the command is never disabled.
			return true;
		}

		public void Execute(object parameter)
		{
			// The task is not awaited, so Execute returns before the view is applied; ApplyView
			// reports its own failures.
			ApplyView(parameter);
		}

		/// <summary>
		/// Awaitable form for callers that must wait until the grid has been refreshed.
		/// </summary>
		internal async Task ExecuteAsync(object parameter)
		{
			await ApplyView(parameter);
		}

		#endregion

		private async Task ApplyView(object parameter)
		{
			DockPane reviewerResultsDockPane = FrameworkApplication.DockPaneManager.Find("esri_dataReviewer_reviewerResultsDockPane");
			ReviewerResultsPaneViewModel reviewerResultpPaneViewModel = reviewerResultsDockPane as ReviewerResultsPaneViewModel;
			ResultsDataGridViewModel gridModel = reviewerResultpPaneViewModel?.GridViewModel;
			// A missing dock pane, or one that is not a ReviewerResultsPaneViewModel, yields null
			// through the casts and the method does nothing.
			if (gridModel == null)
				return;

			// Only a boxed bool requests a full refresh: Execute(true) gives true, while null,
			// false or the string "true" give false.
			bool fullRefresh = parameter == null || !(parameter is bool) ? false : (bool)parameter;

			try
			{
				// Working on a copy keeps the session clause out of the shared definition, so
				// repeated runs do not stack clauses.
				ViewDefinition viewDefinitionCopy = _view.Copy();
				if (DataReviewerModule.CurrentSession != null)
				{
					// With session ID 3, an empty filter becomes "SESSIONID = 3" and "A = 1 OR B =
					// 2" becomes "(A = 1 OR B = 2) AND (SESSIONID = 3)", so an OR cannot escape
					// the session condition.
					if (string.IsNullOrEmpty(viewDefinitionCopy.Filter))
						viewDefinitionCopy.Filter = "SESSIONID = " + DataReviewerModule.CurrentSession.Value.ID.ToString();
					else
						viewDefinitionCopy.Filter = "(" + viewDefinitionCopy.Filter + ") AND (SESSIONID = " + DataReviewerModule.CurrentSession.Value.ID.ToString()+")";
				}
				await gridModel.ApplyViewAsync(viewDefinitionCopy);
				await gridModel.RefreshAsync(fullRefresh, false, false);
				// Reached only if applying and refreshing did not throw, so the stored session
				// view is one the grid accepted.
				DataReviewerModule.CurrentSessionViewDefinition = viewDefinitionCopy;
				await SymbolizationUtilities.UpdateSymbologyDefQueryForCurrentSession(viewDefinitionCopy);
			}
			catch (Exception exc)
			{
				// Failures are shown rather than rethrown, so ExecuteAsync completes normally even
				// when the view was not applied.
				ErrorHandlingUtilities.ShowError(LocalResources.DataReviewerRes.ApplyViewErrorTitle, MessageType.Error, exc);
			}
		}
	}
}
