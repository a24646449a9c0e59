/*
 * Builds a shaded relief product for a drone project and manages the one dialog used to set it up.
 * CreateShadedReliefAsync allows one run at a time, tracked by a cancellation source that
 * CancelCreateShadedRelief cancels and clears. The run temporarily enables the product type, adds
 * the output with the token passed as a setting, optionally clips the result, then restores the
 * enabled types and publishes the outcome. The dialog is created once, reused while open, and
 * forgotten when it closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Drone2Map.Events;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Product.View;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Services;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Layouts;

namespace ArcGIS.Desktop.Drone2Map.Product.Service
{
	internal class ShadedReliefCreator
	{
		// the view/viewmodel pair for our shaded relief 
		private Window _createShadedReliefWindow;

		// Used in communicating cancelation to the view model that does the background processing.
		private CancellationTokenSource _createShadedReliefCancellationTokenSource;

		/// <summary>
		/// Localized hillshade names offered to the user; HillshadeStringMap turns each into the
		/// fixed value passed on, and HillshadeValueMap maps that value back to the localized name.
		/// </summary>
		public static IReadOnlyList<string> HillshadeTypes { get; } = new List<string>() { Strings.Multidirectional, Strings.Traditional };
		public static IReadOnlyDictionary<string, string> HillshadeStringMap = new Dictionary<string, string>()
		{
			{ Strings.Multidirectional, "Multidirectional" },
			{ Strings.Traditional, "Traditional" }
		};

		public static IReadOnlyDictionary<string, string> HillshadeValueMap = new Dictionary<string, string>()
		{
			{ "Multidirectional", Strings.Multidirectional },
			{ "Traditional", Strings.Traditional }
		};

		public bool IsCreatingShadedRelief => _createShadedReliefCancellationTokenSource != null;

		/// <summary>
		/// Cancelling takes two steps. If no cancel was requested yet, the project's running
		/// geoprocessing is asked to stop, and failures there are logged, not thrown. Then the
		/// token is cancelled.
		/// </summary>
		public void CancelCreateShadedRelief(Project.IDroneProject project)
		{
			if (_createShadedReliefCancellationTokenSource != null)
			{
				if (!_createShadedReliefCancellationTokenSource.IsCancellationRequested)
				{
					try
					{
						(project as Project.LoggingAndGpSupport)?.TryCancelGpExecution();
					}
					catch (Exception ex)
					{
						Drone2MapLogger.Error(ex, nameof(ShadedReliefCreator), nameof(CancelCreateShadedRelief), ServiceContracts.ApplicationLoggerType.Main);
					}
				}

				_createShadedReliefCancellationTokenSource?.Cancel();
				// Clearing the field lets IsCreatingShadedRelief report false at once, and the
				// running call's finally block then leaves the field alone because it no longer
				// holds that call's source.
				_createShadedReliefCancellationTokenSource = null;
			}
		}

		internal async Task CreateShadedReliefAsync(Project.IDroneProject project, ShadedReliefOutputBase shadedReliefOutput,
			bool allowClippedProduct = true)
		{
			// A second call while a run is active returns without doing anything.
			if (shadedReliefOutput == null || project == null || _createShadedReliefCancellationTokenSource != null)
			{
				return;
			}

			// The local copy lets the finally block clear the field only if it still belongs to
			// this run.
			var cancellationTokenSource = _createShadedReliefCancellationTokenSource = new CancellationTokenSource();
			var success = false;
			var addedShadedReliefType = false;

			try
			{
				// The product type is enabled only when absent, and the flag records that, so the
				// finally block undoes only an addition made here.
				var wasShadedReliefEnabledInProject = project.EnabledOutputProductTypes.FirstOrDefault(x => x.Type == shadedReliefOutput.Type) != null;

				if (!wasShadedReliefEnabledInProject)
				{
					project.AddEnabledOutputProductType(shadedReliefOutput.AsInfo(), false);
					addedShadedReliefType = true;
				}

				if (_createShadedReliefCancellationTokenSource?.IsCancellationRequested == true)
				{
					project.Log(Strings.CreateShadedReliefCancelled, Project.ProjectWorkflowCategory.Product, ProjectLogLevel.Basic, MessageType.Warn);
					DroneProcessingProgressChangedEvent.Publish(0);
					return;
				}

				// The token is handed to the output as a settings override under the key
				// CancellationToken.
				shadedReliefOutput.AddSettingsOverride("CancellationToken", _createShadedReliefCancellationTokenSource.Token);
				var output = await project.AddOutputAsync(shadedReliefOutput);
				success = output.IsSuccess;

				// Clipping follows only a successful build, when allowed, for outputs that are
				// clip sources, and only if the matching clipped product's dependencies are
				// satisfied in the project.
				if (success && allowClippedProduct && shadedReliefOutput is IClipSource shadedReliefClipSource)
				{
					var clippedNdviProduct = ClipAreaService.Instance.GetCorrespondingClippedProduct(project, shadedReliefClipSource);
					if (OutputProductUtils.Instance.OutputHasDependenciesSatisfied(project, clippedNdviProduct as IDependencyOutput))
					{
						await ClipAreaService.Instance.ClipProductAsync(project, shadedReliefClipSource);
					}
				}

			}
			catch (Exception ex)
			{
				Drone2MapLogger.Error(ex, nameof(ShadedReliefCreator), nameof(CreateShadedReliefAsync), ServiceContracts.ApplicationLoggerType.Main);
			}
			finally
			{
				if (_createShadedReliefCancellationTokenSource == cancellationTokenSource)
				{
					_createShadedReliefCancellationTokenSource = null;
				}
				// The type is removed here so a failed or cancelled run also leaves it as it was.
				if (addedShadedReliefType)
				{
					try
					{
						project.RemoveEnabledOutputProductType(shadedReliefOutput.Type);
					}
					catch (Exception ex)
					{
						Drone2MapLogger.Error(ex, nameof(ShadedReliefCreator), nameof(CreateShadedReliefAsync), ServiceContracts.ApplicationLoggerType.Main);
					}
				}
			}

			// The dialog is closed whatever the outcome; the project file is saved only after
			// success.
			_createShadedReliefWindow?.Close();
			if (success)
			{
				project.SaveProjectFile();
				DroneProjectMessagingEvent.Publish(new DroneProcessingStatusUpdateEventArgs(Strings.SuccessfullyCreatedShadedRelief,
					MessagingIconTypeEnum.Tool, Project.ProjectWorkflowCategory.Product, MessageType.Info, true));
				DroneProcessingProgressChangedEvent.Publish(100);
			}
			else
			{
				DroneProjectMessagingEvent.Publish(new DroneProcessingStatusUpdateEventArgs(Strings.FailedToCreateShadedRelief,
					MessagingIconTypeEnum.Tool, Project.ProjectWorkflowCategory.Product, MessageType.Info, true));
				DroneProcessingProgressChangedEvent.Publish(0);
			}
		}

		internal void CloseCreateShadedReliefWindow()
		{
			if (_createShadedReliefWindow != null)
			{
				Drone2MapModule.RunOnUIThread(() =>
				{
					_createShadedReliefWindow.Close();
				});
			}
		}

		/// <summary>
		/// Reads the dialog's view model on the UI thread; the result is false when no dialog is
		/// open or its source has another type.
		/// </summary>
		internal bool IsCurrentWindowsShadedReliefSource(ProjectProductTypeEnum type)
		{
			return Drone2MapModule.RunOnUIThread(() =>
				{
					return ((_createShadedReliefWindow?.DataContext as CreateShadedReliefViewModel)?.ShadedReliefSource?.Type == type);
				}
			);
		}

		/// <summary>
		/// Keeps one dialog. Without one, a new view model is initialized, shown through
		/// DialogManager and wired for close and cleanup. Otherwise the existing view model is
		/// reinitialized with the new source, and the window is restored from minimized and
		/// focused.
		/// </summary>
		internal void ShowCreateShadedReliefWindow(Project.IDroneProject project, IShadedReliefSource shadedReliefSource)
		{
			var vm = (_createShadedReliefWindow?.DataContext as CreateShadedReliefViewModel);
			if (_createShadedReliefWindow?.DataContext == null)
			{
				vm = new CreateShadedReliefViewModel();
				vm.Initialize(project, shadedReliefSource);
				_createShadedReliefWindow = (Window)DialogManager.Show(vm, null);
				vm.CloseAction = () => { _createShadedReliefWindow?.Close(); };
				_createShadedReliefWindow.Closing += CreateShadedReliefWindowClosing;
				return;
			}

			if (vm != null)
			{
				vm.Initialize(project, shadedReliefSource);
				if (_createShadedReliefWindow.WindowState == WindowState.Minimized)
				{
					_createShadedReliefWindow.WindowState = WindowState.Normal;
				}
				_createShadedReliefWindow.Show();
				_createShadedReliefWindow.Focus();
			}
		}

		/// <summary>
		/// Disposing the view model and dropping the reference makes the next
		/// ShowCreateShadedReliefWindow call build a fresh dialog.
		/// </summary>
		private void CreateShadedReliefWindowClosing(object sender, CancelEventArgs e)
		{
			(_createShadedReliefWindow?.DataContext as IDisposable)?.Dispose();
			_createShadedReliefWindow = null;
		}
	}
}
