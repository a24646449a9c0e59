/*
 * Runs interactive object detection on the active map view. In 3D it can first move the camera to
 * face a clicked point, then it captures the view to a JPEG and exchanges commands with a Python
 * detection script through small temp files. SendPipeServerMessage writes a command into the
 * shared com file and polls that file every 100 ms until the script writes the expected reply;
 * "torch", "error" and "end" mark the script as stopped. RunDetectObjectsScript fills an embedded
 * script template, launches it through propy.bat and waits for the model to load, unless a server
 * is already running with the same model and GPU setting. The _messageInProgress and
 * _runScriptUpdating flags serialize overlapping async calls by polling, and a countdown through
 * _invokerClosePython sends "quit" after repeated idle ticks.
 */
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Windows.Media.Media3D;
using Microsoft.Win32;
using Win32 = ArcGIS.Desktop.Internal.Mapping.Win32;
using D2D = System.Drawing;
using Binding = System.Windows.Data.Binding;
using WinForms = System.Windows.Forms;

namespace ArcGIS.Desktop.Mapping
{
	internal partial class InteractiveAnalysisDockPaneViewModel : DockPane
	{
		/// <summary>
		/// Loads detection results for the given client point under a progress dialog, without
		/// capturing the view or talking to the script first.
		/// </summary>
		private async void GenericDetectObject(Win32.POINT clientPt)
		{
			MapViewInternal mapView = MappingModule.ActiveMapViewInternal;
			if (mapView?.ToMapView() == null)
				return;

			using (var progDlg = new ProgressDialog(InteractiveAnalysisRes.ObjectDetection, showCancelButton: false))
			{
				var progressSource = new ProgressorSource(progDlg);
				progDlg.Show();

				AnimationViewModel animVM = mapView.Map?.AnimationVM;
				// The aspect-ratio lock is lifted while results are produced and restored
				// afterward, but only if it was on to begin with.
				bool resetViewSize = animVM?.LockViewAspectRatio ?? false;
				if (resetViewSize)
					animVM.LockViewAspectRatio = false;

				// Checked before the call because SetDetectedObjectResults may create the layer,
				// and the layer list only needs a refresh when that happens.
				bool reloadLayers = DetectObjectFeatureLayer == null;
				await SetDetectedObjectResults(progressSource, clientPt);
				if (reloadLayers)
					UpdateLayerList();

				if (resetViewSize)
					animVM.LockViewAspectRatio = true;
			}
		}

		/// <summary>
		/// In 3D, moves the camera so it faces the clicked point at the same straight-line distance
		/// before detecting; in 2D it goes straight to DetectObjects.
		/// </summary>
		private async void UpdateCameraAndDetectObjects(Win32.POINT clientPt)
		{
			MapViewInternal mapView = MappingModule.ActiveMapViewInternal;
			if (mapView == null)
				return;

			if (!mapView.Is2D)
			{
				ArcGIS.Core.Internal.CIM.SpatialReference sr = mapView.CIMSpatialReference;
				double unitsZtoMetersConv = mapView.GetHeightMetersPerUnit();

				var cam = mapView.Camera;
				double cameraHeading = cam.Heading;
				double midX = 0, midY = 0, midZ = 0;
				mapView.ClientToWorld3D(clientPt.X, clientPt.Y, true, false, ref midX, ref midY, ref midZ);

				ArcGIS.Desktop.Internal.DesktopService.WKSPointZ hitPt = new() { X = midX, Y = midY, Z = midZ };

				// For non-vertical orientation the heading comes from the surface slope, found
				// with probes 2 pixels away stepping toward the view centre so they stay on
				// screen; e.g. a click at Y=700 in a 1000-pixel-tall view probes Y=698.
				if (DetectObjectOrientation != InteractiveAnalysisRes.Vertical)
				{
					var viewSize = mapView.ToMapView().GetViewSize();
					bool above = clientPt.Y > viewSize.Height / 2;
					double x0 = 0, y0 = 0, z0 = 0;
					mapView.ClientToWorld3D(clientPt.X, clientPt.Y + (above ? -2 : 2), true, false, ref x0, ref y0, ref z0);

					bool left = clientPt.X > viewSize.Width / 2;
					double x1 = 0, y1 = 0, z1 = 0;
					mapView.ClientToWorld3D(clientPt.X + (left ? -2 : 2), clientPt.Y, true, false, ref x1, ref y1, ref z1);

					// If the vertical probe changes Z by more than 0.001 and the horizontal probe
					// lands on a different XY, the heading is turned 90 degrees from the
					// hit-to-probe direction so the camera faces the surface; otherwise it points
					// from the current eye toward the hit.
					if (Math.Abs(midZ - z0) > .001 && (midX != x1 || midY != y1))
						cameraHeading = MapPositionHelpers.FindHeading(mapView, hitPt, new() { X = x1, Y = y1, Z = z1 }) + (left ? -90 : 90);
					else
						cameraHeading = MapPositionHelpers.FindHeading(mapView, cam.EyeXYZ, hitPt);
				}

				// calculate the distance between the starting and ending points
				// Note: heights are in real world (always meters)
				double zDiff = (cam.EyeXYZ.Z - hitPt.Z) * unitsZtoMetersConv;
				double metersToHit2D = await MapPositionHelpers.CalcDistanceMetersAsync(cam.EyeXYZ, hitPt, sr);
				// The 2D distance and the height difference, both in meters, give the
				// straight-line distance; e.g. 300 m across and 400 m up give 500 m.
				double metersToHit = Math.Sqrt(metersToHit2D * metersToHit2D + zDiff * zDiff);

				CameraInfo newCam;
				if (DetectObjectOrientation != InteractiveAnalysisRes.Vertical)
				{
					// A negative distance along cameraHeading places the new eye that far back
					// from the hit point, looking level at it.
					var newCamSpan = MapPositionHelpers.OffsetPoint(mapView, -metersToHit, cameraHeading, hitPt, double.NaN);
					newCam = new CameraInfo()
					{
						EyeXYZ = newCamSpan.Item1,
						Heading = newCamSpan.Item2,
						Pitch = 0, // Horizontal
						Roll = cam.Roll,
						Scale = cam.Scale,
						Viewpoint = CameraViewpoint.LookFrom
					};
				}
				else
				{
					// Vertical mode keeps the current camera's other settings and puts the eye
					// straight above the hit, converting the meter distance back into Z units.
					newCam = new CameraInfo(cam);
					newCam.EyeXYZ.X = hitPt.X;
					newCam.EyeXYZ.Y = hitPt.Y;
					newCam.EyeXYZ.Z = hitPt.Z + metersToHit / unitsZtoMetersConv;
				}

				// The camera is moved only when it differs enough to cause a redraw; otherwise the
				// wait below would simply run to its timeout.
				if (!MapPositionHelpers.NearEqualCameras(newCam, mapView.Camera, mapView, true, true))
				{
					// Subscribing and resetting before the camera is set ensures an earlier signal
					// is cleared and this redraw's completion is not missed.
					mapView.ViewerDrawingCompleted += MapView_ViewerDrawingCompleted;
					m_drawingEvent.Reset();
					mapView.Camera = newCam;
					// The timeout is 1000 ms plus 1000 ms per unit of autopilot speed, e.g. 2500
					// ms at speed 1.5. The result is ignored, so detection goes ahead even on
					// timeout.
					await Task.Run(() => { return m_drawingEvent.WaitOne(1000 + (int)(1000 * DisplaySettings.DisplaySettingsService.AutopilotSpeed)); });
					mapView.ViewerDrawingCompleted -= MapView_ViewerDrawingCompleted;
				}
			}

			DetectObjects();
		}

		private void MapView_ViewerDrawingCompleted(object sender, EventArgs e)
		{
			m_drawingEvent.Set();
		}

		/// <summary>
		/// Requires a selected model with a non-empty second entry in _emdInfos. It starts or
		/// reuses the script, saves the captured view to _imagePath, clears the results file, sends
		/// "DetectNow" and then loads the results.
		/// </summary>
		private async void DetectObjects()
		{
			MapViewInternal mapView = MappingModule.ActiveMapViewInternal;
			if (mapView == null || DeepLearningModel == null || !_emdInfos.ContainsKey(DeepLearningModel) || string.IsNullOrEmpty(_emdInfos[DeepLearningModel].Item2))
				return;

			using (var progDlg = new ProgressDialog(InteractiveAnalysisRes.ObjectDetection, showCancelButton: false))
			{
				var progressor = new ProgressorSource(progDlg);
				progDlg.Show();

				AnimationViewModel animVM = mapView.Map?.AnimationVM;
				bool resetViewSize = animVM?.LockViewAspectRatio ?? false;
				if (resetViewSize)
					animVM.LockViewAspectRatio = false;

				await RunDetectObjectsScript(progressor);
				// The script stopped (missing library, error or end), so the lock is restored and
				// no capture is made.
				if (_pythonClosed)
				{
					if (resetViewSize)
						animVM.LockViewAspectRatio = true;
					return;
				}

				DeepLearningShowHelp = false;

				progressor.Status = InteractiveAnalysisRes.CapturingView;

				Size viewSize = mapView.ToMapView().GetViewSize();
				var m = PresentationSource.FromVisual(Application.Current.MainWindow).CompositionTarget.TransformToDevice;
				// The view size is scaled by the window's device transform and the application
				// scale factor; e.g. 800 × 1.5 × 1 gives a 1200-pixel-wide capture.
				viewSize.Width *= m.M11 * FrameworkApplication.ScaleFactor;
				viewSize.Height *= m.M22 * FrameworkApplication.ScaleFactor;

				BitmapSource bmp = await Task.Run(()=>
				{
					return mapView.CaptureThumbnail((int)viewSize.Width, (int)viewSize.Height, false);
				});
				if (bmp != null)
				{
					var jpegEncoder = new JpegBitmapEncoder();
					jpegEncoder.Frames.Add(BitmapFrame.Create(bmp));
					using (var fileStream = new FileStream(_imagePath, FileMode.Create, FileAccess.Write))
					{
						jpegEncoder.Save(fileStream);
					}

					// Emptied so results from the previous run cannot be read back if the script
					// writes nothing.
					File.WriteAllText(_resultsFilePath, string.Empty);

					progressor.Status = InteractiveAnalysisRes.DetectingObjects;

					// 3000 polls of 100 ms allow about five minutes for detection to report
					// "done".
					await SendPipeServerMessage("DetectNow", "done", string.Empty, spinLimit: 3000);

					bool reloadLayers = DetectObjectFeatureLayer == null;
					await SetDetectedObjectResults(progressor, new Win32.POINT());
					if (reloadLayers)
						UpdateLayerList();
				}

				if (resetViewSize)
					animVM.LockViewAspectRatio = true;
			}
		}

		/// <summary>
		/// Returns an empty string when the script is closed, the com file is missing, or a value
		/// is given but the value file is missing. Otherwise it returns the last status read, which
		/// can differ from the expected response on timeout or when the script stops.
		/// </summary>
		private async Task<string> SendPipeServerMessage(string message, string response, string value, int spinLimit = 3000)
		{
			if (_pythonClosed || !File.Exists(_comFilePath) || (!string.IsNullOrEmpty(value) && !File.Exists(_valFilePath)))
				return string.Empty;
			// Waits for any other exchange on the shared files to finish before reading or writing
			// them.
			while (_messageInProgress)
				await Task.Delay(100);
			if (_pythonClosed)
				return string.Empty;

			string status = string.Empty;
			try
			{
				status = File.ReadAllText(_comFilePath);
				// These statuses mean the script has stopped. Writing "closed" back keeps the same
				// status from being handled twice, and "torch" also shows the missing-library
				// message.
				if (status == "torch" || status == "error" || status == "end")
				{
					_pythonClosed = true;
					File.WriteAllText(_comFilePath, "closed");
					if (status == "torch")
					{
						DeepLearningShowHelp = true;
						DialogManager.ShowMessageBox(InteractiveAnalysisRes.DeepLearningLibraryMissing, "", MessageBoxButton.OK, MessageBoxImage.Question);
					}
				}
				if (_pythonClosed)
					return string.Empty;

				_messageInProgress = true;

				// The value file is written before the command so the value is in place by the
				// time the command appears.
				if (!string.IsNullOrEmpty(value))
				{
					File.WriteAllText(_valFilePath, value);
				}
				if (!string.IsNullOrEmpty(message))
				{
					File.WriteAllText(_comFilePath, message);
				}
				if (!string.IsNullOrEmpty(response))
				{
					int spinCount = 0;
					// An empty message only waits for a reply, and an empty response sends without
					// waiting. A spinLimit below 1 polls with no limit.
					while (status != response && (spinLimit < 1 || spinCount < spinLimit))
					{
						++spinCount;
						await Task.Delay(100);
						status = File.ReadAllText(_comFilePath);
						if (status == "torch" || status == "error" || status == "end")
						{
							_pythonClosed = true;
							File.WriteAllText(_comFilePath, "closed");
							if (status == "torch")
							{
								DeepLearningShowHelp = true;
								DialogManager.ShowMessageBox(InteractiveAnalysisRes.DeepLearningLibraryMissing, "", MessageBoxButton.OK, MessageBoxImage.Question);
							}
							break;
						}
					}
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				_messageInProgress = false;
			}
			return status;
		}

		private async Task<bool> ServerIsRunning()
		{
			if (!File.Exists(_comFilePath))
				return false;

			// A limit of 20 polls gives the script about two seconds to answer "waiting".
			return await SendPipeServerMessage("RunningCheck", "waiting", string.Empty, 20) == "waiting";
		}

		private async Task RunDetectObjectsScript(ProgressorSource progressor)
		{
			// Only one start or restart runs at a time; later callers poll until the flag clears.
			while (_runScriptUpdating)
				await Task.Delay(100);
			_runScriptUpdating = true;

			// Temp files get GUID names in the temp folder and are reused for as long as they
			// exist.
			if (string.IsNullOrEmpty(_imagePath))
				_imagePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString() + ".jpg");

			if (string.IsNullOrEmpty(_resultsFilePath) || !File.Exists(_resultsFilePath))
			{
				_resultsFilePath = Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString() + ".txt");
				File.WriteAllText(_resultsFilePath, string.Empty);
			}

			if (string.IsNullOrEmpty(_comFilePath) || !File.Exists(_comFilePath))
			{
				_comFilePath = System.IO.Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString() + ".txt");
				File.WriteAllText(_comFilePath, string.Empty);
			}
			if (string.IsNullOrEmpty(_valFilePath) || !File.Exists(_valFilePath))
			{
				_valFilePath = System.IO.Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString() + ".txt");
				File.WriteAllText(_valFilePath, string.Empty);
			}

			// Compared before the last-used values are overwritten. DelayStopPython then restarts
			// the idle countdown on every run.
			bool reloadModel = DeepLearningModel != _lastDeepLearningModel || DeepLearningUseGPU != _lastDeepLearningUseGPU;
			_lastDeepLearningModel = DeepLearningModel;
			_lastDeepLearningUseGPU = DeepLearningUseGPU;
			DelayStopPython();
			if (await ServerIsRunning())
			{
				// A running script with a different model or GPU setting is told to quit and
				// awaited until it reports "end" before a new one is started.
				if (reloadModel)
					await SendPipeServerMessage("quit", "end", string.Empty, 3000);

				else
				{
					_runScriptUpdating = false;
					return;
				}
			}

			// With no valid model, any running script is stopped and nothing is launched.
			if (DeepLearningModel == null || !_emdInfos.ContainsKey(DeepLearningModel))
			{
				_runScriptUpdating = false;
				await SendPipeServerMessage("quit", "end", string.Empty, 3000);
				return;
			}

			if (progressor != null)
				progressor.Status = InteractiveAnalysisRes.Starting;
			using var reader = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("ArcGIS.Desktop.Mapping.Map.DetectObjects.py"));
			string py = reader.ReadToEnd();
			// Paths use forward slashes, and numbers are written with the invariant culture so the
			// decimal separator is always '.'; the CPU override line is empty when the GPU is
			// used.
			py = py.Replace("__Model__", _emdInfos[DeepLearningModel].Item1);
			py = py.Replace("__ModelEmdFile__", _emdInfos[DeepLearningModel].Item2.Replace('\\', '/'));
			py = py.Replace("__ImageFile__", _imagePath.Replace('\\', '/'));
			py = py.Replace("__ResultsFile__", _resultsFilePath.Replace('\\', '/'));
			py = py.Replace("__ComFile__", _comFilePath.Replace('\\', '/'));
			py = py.Replace("__ValFile__", _valFilePath.Replace('\\', '/'));
			py = py.Replace("__CPUOverride__", DeepLearningUseGPU ? string.Empty : "arcgis.env._processorType = 'CPU'");
			py = py.Replace("__Threshold__", DeepLearningMinConfLevel.ToString(System.Globalization.CultureInfo.InvariantCulture));
			py = py.Replace("__Overlap__", DeepLearningMaxOverlap.ToString(System.Globalization.CultureInfo.InvariantCulture));
			py = py.Replace("__Resize__", DeepLearningResize ? "True" : "False");

			if (string.IsNullOrEmpty(_pythonPath))
				_pythonPath = System.IO.Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString() + ".py");

			while (_messageInProgress)
				await Task.Delay(100);

			// Cleared first so SendPipeServerMessage is not short-circuited. "Starting" is written
			// with no reply awaited.
			_pythonClosed = false;
			await SendPipeServerMessage("Starting", string.Empty, string.Empty, spinLimit: 3000);

			File.WriteAllText(_pythonPath, py);
			await Task.Run(() =>
			{
				string pyBat = System.IO.Path.Combine(WinForms.Application.StartupPath, "Python", "Scripts", "propy.bat");
				// Quoted so a temp path containing spaces stays a single argument; start failures
				// are ignored.
				string pyFileName = "\"" + _pythonPath + "\"";

				ProcessStartInfo si = new ProcessStartInfo
				{
					CreateNoWindow = true,
					UseShellExecute = false,
					FileName = pyBat,
					Arguments = pyFileName,
				};
				using var proc = new Process();
				try
				{
					proc.StartInfo = si;
					proc.EnableRaisingEvents = true;
					proc.Start();
				}
				catch (Exception)
				{
				}
			});
			// Sends nothing and just waits for the new script to report "running".
			await SendPipeServerMessage(string.Empty, "running", string.Empty, spinLimit: 3000);

			if (progressor != null)
				progressor.Status = InteractiveAnalysisRes.LoadingModel;
			await SendPipeServerMessage("LoadModel", "loaded", string.Empty, spinLimit: 3000);

			_runScriptUpdating = false;
		}

		/// <summary>
		/// Every detection resets the countdown to 10 before the close chain is started.
		/// </summary>
		private void DelayStopPython()
		{
			_pythonCountdown = 10;
			ClosePython();
		}

		private void ClosePython()
		{
			_invokerClosePython.Invoke(() =>
			{
				// If the application is closing, don't bother.
				if (_pythonClosed || Project.Current == null)
					return;

				// Each invocation counts down and reschedules itself, so "quit" is sent only after
				// ten ticks without a new detection resetting the count.
				--_pythonCountdown;
				if (_pythonCountdown > 0)
				{
					ClosePython();
					return;
				}
				ArcGIS.Desktop.Internal.Models.Utilities.Util.NonAwaitCall(() => SendPipeServerMessage("quit", "end", string.Empty, spinLimit: 10), "ClosePython");
			});
		}
	}
}
