/*
 * Keeps a per-video list of object trackers in step with a native tracking service reached through
 * FullMotionVideoModule.Current.FMVService, and publishes the list both as raw TrackerData and as
 * KLV 0903 VMTI targets. Activate binds a frame provider, creates the native tracker handle and
 * subscribes to frame updates. Each frame update then runs UpdateFrame on a background task, which
 * sends the current frame to the service and merges the returned tracker states into the list.
 * AddTracker, MoveSelectedTracker and RemoveTracker edit the list from screen rectangles or points
 * and forward each change to the service. The list, selection and handle are guarded by
 * _trackersLock, and DeActivate destroys the handle and resets everything.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.FullMotionVideo.Klv;
using ArcGIS.Desktop.FullMotionVideo.ServiceContracts;
using static ArcGIS.Desktop.FullMotionVideo.Klv.Klv0903Parser;

namespace ArcGIS.Desktop.FullMotionVideo
{
	internal class VideoObjectTracker
	{
		/// <summary>
		/// Gives each instance a distinct _id, which Reset uses to start that instance's tracker
		/// Uids at 10000 times the id.
		/// </summary>
		private static int _nextVideoObjectTrackerID = 1;

		/// <summary>
		/// A 0 or 1 flag set with Interlocked in UpdateFrame, so a frame event that arrives while
		/// another is being processed is skipped rather than queued.
		/// </summary>
		private int _processingUpdate;

		/// <summary>
		/// Native tracker state passed by ref to the service; its FrameWidth is also used to turn
		/// tracker rectangles into linear pixel numbers.
		/// </summary>
		private VideoObjectTrackerHandle _trackerHandle;
		private int _id;

		/// <summary>
		/// UpdateFrame replaces this list object on every frame, so a reference obtained earlier
		/// through Trackers can go stale.
		/// </summary>
		private List<TrackerData> _trackers = new List<TrackerData>();
		/// <summary>
		/// Reset sets this to 10000 * _id, so the second instance starts at 20000; Activate may
		/// override it with a positive nextId.
		/// </summary>
		private int _nextTrackerId = -1;
		private object _trackersLock = new object();
		private IFrameProvider _frameProvider;
		/// <summary>
		/// Holds a copy of the selected struct, matched back to the list by Uid; null means nothing
		/// is selected.
		/// </summary>
		private TrackerData? _selectedTracker;

		public static bool IsServiceEnabled { get; private set; } = false;
		public static bool IsServiceAvailable { get; private set; } = false;

		/// <summary>
		/// Initializes the service with a one-element array only while it is enabled and not yet
		/// available. A COMException leaves IsServiceAvailable false, so a later call tries again;
		/// after one success, calls return true without touching the service.
		/// </summary>
		public static bool LoadService()
		{
			try
			{
				if (IsServiceEnabled)
				{
					if (!IsServiceAvailable)
					{
						FullMotionVideoModule.Current.FMVService.VideoObjectTrackerInit(new TrackerData[1]);
						IsServiceAvailable = true;
					}
				}
			}
			catch (COMException)
			{
			}
			return IsServiceAvailable;
		}

		public VideoObjectTracker()
		{
			_id = _nextVideoObjectTrackerID++;

			Reset();
		}

		~VideoObjectTracker()
		{
		}

		/// <summary>
		/// Called from the constructor, after a failed activation and on deactivation; it
		/// unsubscribes the frame provider so no further frame events reach this instance.
		/// </summary>
		private void Reset()
		{
			lock (_trackersLock)
			{
				_trackerHandle.AcquireTrackerOnFrameUpdate = true;
				_trackerHandle.AsyncTrackerUpdateEnable = false;
				_trackerHandle.ObjectTrackerHandle = IntPtr.Zero;
				_trackerHandle.MotionFlowEnable = false;
				_trackerHandle.MotionHandle = new IntPtr(0);
				_trackerHandle.FrameHeight = 0;
				_trackerHandle.FrameWidth = 0;
				if (_frameProvider != null)
				{
					_frameProvider.FrameUpdated -= OnFrameUpdated;
					_frameProvider = null;
				}
				_selectedTracker = null;
				Trackers.Clear();

				_nextTrackerId = 10000 * _id;
			}
		}

		/// <summary>
		/// The lock covers only the read of the reference; callers get the live list that the other
		/// methods modify under _trackersLock.
		/// </summary>
		public List<TrackerData> Trackers
		{
			get
			{
				lock (_trackersLock)
				{
					return _trackers;
				}
			}
		}

		public string MediaSource
		{
			get
			{
				lock (_trackersLock)
				{
					return _frameProvider?.FrameSourceName;
				}
			}
		}

		public bool HasSelectedTracker => _selectedTracker != null;
		public bool IsActive { get; private set; }

		/// <summary>
		/// Does nothing when p is null or the tracker is already active. The handler is subscribed
		/// before the native create, so on a COMException Reset removes it again; listeners are
		/// notified either way, forced so that an empty VMTI set is still sent.
		/// </summary>
		public void Activate(IFrameProvider p, int nextId = -1)
		{
			if (p != null)
			{
				if (!IsActive)
				{
					lock (_trackersLock)
					{
						_frameProvider = p;
						_trackerHandle.FrameWidth = p.FrameInfo.Width;
						_trackerHandle.FrameHeight = p.FrameInfo.Height;
						_frameProvider.FrameUpdated += OnFrameUpdated;

						try
						{
							FullMotionVideoModule.Current.FMVService.VideoObjectTrackerCreate(ref _trackerHandle);

							IsActive = true;

							if (nextId > 0)
							{
								_nextTrackerId = nextId;
							}
						}
						catch (COMException)
						{
							IsActive = false;
							Reset();
						}

						OnTrackerUpdated(true);
						OnActivationChanged();
					}
				}
			}
		}

		public void DeActivate()
		{
			if (IsActive)
			{
				lock (_trackersLock)
				{
					// Cleared first so that an UpdateFrame waiting on the lock finds the tracker
					// inactive and does nothing.
					IsActive = false;
					try
					{
						FullMotionVideoModule.Current.FMVService.VideoObjectTrackerDestroy(ref _trackerHandle);
					}
					catch (COMException)
					{
					}
					finally
					{
						Reset();
						OnTrackerUpdated(true);
						OnActivationChanged();
					}
				}
			}
		}

		public void UpdateFrame()
		{
			// only allow one thread
			if (1 == Interlocked.CompareExchange(ref _processingUpdate, 1, 0))
				return;
			try
			{
				lock (_trackersLock)
				{
					if (IsActive)
					{
						var frame = _frameProvider.FrameInfo;

						// UnsafeAddrOfPinnedArrayElement requires frame.Data to stay pinned for
						// the duration of the native call.
						var frameData = new VideoObjectTrackerFrameData()
						{
							TrackingHandle = _trackerHandle.ObjectTrackerHandle,
							EpochTime = frame.Epoch,
							FrameBuffer = Marshal.UnsafeAddrOfPinnedArrayElement(frame.Data, 0),
							FrameWidth = frame.Width,
							FrameHeight = frame.Height,
							FrameTime = frame.Time,
							FrameNumber = frame.Number
						};
						TrackerData[] tdArray = null;

						FullMotionVideoModule.Current.FMVService.VideoObjectTrackerUpdateFrame(ref frameData, ref tdArray);
						// set state of all active items to invalid
						_trackers = _trackers.Select(t => { t.State = (int)VideoObjectTrackerStatus.Lost; return t; }).ToList();

						// set result from dm;
						if (tdArray != null)
						{
							foreach (var td in tdArray)
							{
								var i = _trackers.FindIndex(t => t.Uid == td.Uid);
								if (i >= 0)
								{
									_trackers[i] = td;
								}
							}
						}

						// notify listener
						if (_trackerHandle.AcquireTrackerOnFrameUpdate)
						{
							OnTrackerUpdated(true);
						}
					}
				}
			}
			catch (COMException)
			{
			}
			finally
			{
				// Runs on every exit path, so a non-COM exception still releases the flag while
				// propagating to the caller.
				_processingUpdate = 0;
			}
		}

		/// <summary>
		/// Requires an active tracker, because it reads _frameProvider.FrameInfo. Rectangle
		/// coordinates are truncated to int.
		/// </summary>
		public void AddTracker(Rect r)
		{
			lock (_trackersLock)
			{
				CorrectRect(ref r);

				var t = new TrackerData()
				{
					Uid = _nextTrackerId++,
					ConfidenceLevel = 100,
					State = (int)VideoObjectTrackerStatus.StronglyTracking,
					TopX = (int)r.X,
					TopY = (int)r.Y,
					Width = (int)r.Width,
					Height = (int)r.Height
				};
				var frame = _frameProvider.FrameInfo;

				var frameData = new VideoObjectTrackerFrameData()
				{
					TrackingHandle = _trackerHandle.ObjectTrackerHandle,
					EpochTime = frame.Epoch,
					FrameBuffer = Marshal.UnsafeAddrOfPinnedArrayElement(frame.Data, 0),
					FrameWidth = frame.Width,
					FrameHeight = frame.Height,
					FrameTime = frame.Time,
					FrameNumber = frame.Number
				};


				try
				{
					// The entry is added locally before the service call, so it stays listed even
					// if the call throws; the whole list, not only the new entry, is sent with the
					// current frame.
					Trackers.Add(t);
					FullMotionVideoModule.Current.FMVService.VideoObjectTrackerAddTrackers(ref frameData, Trackers.ToArray());
				}
				catch (COMException)
				{
				}
				OnTrackerUpdated(false);
			}
		}

		public void SelectTracker(System.Windows.Point p)
		{
			try
			{
				lock (_trackersLock)
				{
					// Matches when TopX < X < TopX + Width and TopY <= Y < TopY + Height. Find
					// returns default(TrackerData) when nothing matches, and its Uid of 0 is what
					// the check below treats as no hit.
					var t = _trackers.Find(td => td.TopX < p.X && (p.X - td.TopX) < td.Width && td.TopY <= p.Y && (p.Y - td.TopY) < td.Height);
					if (t.Uid != 0)
					{
						_selectedTracker = t;
					}
					else
					{
						_selectedTracker = null;
					}
				}
			}
			catch (Exception e)
			{
				_selectedTracker = null;
			}
			finally
			{
				OnTrackerUpdated(true);
			}
		}

		/// <summary>
		/// This replaces the selected tracker in the list and on the native side and resets it to
		/// strongly tracking with full confidence. The selection is cleared afterwards.
		/// </summary>
		public void MoveSelectedTracker(Rect r)
		{
			lock (_trackersLock)
			{
				if (_selectedTracker != null)
				{
					CorrectRect(ref r);

					var stracker = new TrackerData()
					{
						Uid = _selectedTracker.Value.Uid,
						ConfidenceLevel = 100,
						State = (int)VideoObjectTrackerStatus.StronglyTracking,
						TopX = (int)r.X,
						TopY = (int)r.Y,
						Width = (int)r.Width,
						Height = (int)r.Height
					};
					// The entry is found again by Uid because the selection is only a copy. If the
					// entry is gone, the move is skipped but the selection is still cleared.
					var i = _trackers.FindIndex(t => t.Uid == _selectedTracker.Value.Uid);
					if (i >= 0)
					{
						_trackers[i] = stracker;
						try
						{
							// The old rectangle is removed on the native side under the same Uid,
							// marked Lost, before the full list with the new rectangle is added
							// again on the current frame.
							var old = _selectedTracker.Value;
							old.State = (int)VideoObjectTrackerStatus.Lost;
							FullMotionVideoModule.Current.FMVService.VideoObjectTrackerRemovesTrackers(ref _trackerHandle, new TrackerData[1] { old });
							var frame = _frameProvider.FrameInfo;
							var frameData = new VideoObjectTrackerFrameData()
							{
								TrackingHandle = _trackerHandle.ObjectTrackerHandle,
								EpochTime = frame.Epoch,
								FrameBuffer = Marshal.UnsafeAddrOfPinnedArrayElement(frame.Data, 0),
								FrameWidth = frame.Width,
								FrameHeight = frame.Height,
								FrameTime = frame.Time,
								FrameNumber = frame.Number
							};
							FullMotionVideoModule.Current.FMVService.VideoObjectTrackerAddTrackers(ref frameData, Trackers.ToArray());
						}
						catch (COMException)
						{
						}
					}

					_selectedTracker = null;
					OnTrackerUpdated(true);
				}
			}
		}

		public void RemoveTracker(System.Windows.Point p)
		{
			try
			{
				lock (_trackersLock)
				{
					// Uses the same hit test as SelectTracker and removes only the first match in
					// list order. Local removal happens before the service call, so a failing call
					// still leaves the tracker removed locally.
					var i = _trackers.FindIndex(t => t.TopX < p.X && (p.X - t.TopX) < t.Width && t.TopY <= p.Y && (p.Y - t.TopY) < t.Height);
					if (i >= 0)
					{
						var t = _trackers.ElementAt(i);
						t.State = (int)VideoObjectTrackerStatus.Lost;
						var deletedTD = new TrackerData[1] {t};
						_trackers.RemoveAt(i);
						FullMotionVideoModule.Current.FMVService.VideoObjectTrackerRemovesTrackers(ref _trackerHandle, deletedTD);
					}
				}
			}
			catch (Exception e)
			{
				_selectedTracker = null;
			}
			finally
			{
				OnTrackerUpdated(true);
			}
		}

		/// <summary>
		/// Turns a click into a 30x30 box centred on it; for example, a zero-size rect at (200,120)
		/// becomes (185,105) with width and height of 30.
		/// </summary>
		private void CorrectRect(ref Rect r)
		{
			// set to default size if width/height is empty
			if (r.Width <= 0 || r.Height <= 0)
			{
				r.X -= 15;
				r.Y -= 15;
				r.Width = 30;
				r.Height = 30;
			}
		}

		private void OnActivationChanged()
		{
			TrackerActivationChanged?.Invoke(this, IsActive);
		}

		/// <summary>
		/// TrackerListUpdated always fires with the live list. The VMTI set is built only when
		/// trackers exist or force is set, and it leaves out Lost trackers, so a forced call with
		/// every tracker Lost sends an empty target list.
		/// </summary>
		private void OnTrackerUpdated(bool force = false)
		{
			lock (_trackersLock)
			{
				TrackerListUpdated?.Invoke(this, _trackers);

				if ((_trackers.Count > 0) || force)
				{
					var vmti = new Klv0903VMTIStruct() { VTargets = new List<Klv0903VTarget>() };

					foreach (var t in _trackers)
					{
						if (t.State != (int)VideoObjectTrackerStatus.Lost)
						{
							var tvmti = ConvertToVMTIStruct(t);
							vmti.VTargets.Add(tvmti);
						}
					}

					TrackerDataUpdated?.Invoke(this, vmti);
				}
			}
		}

		private Klv0903VTarget ConvertToVMTIStruct(TrackerData t)
		{
			var tvmti = new Klv0903VTarget();
			// Pixel numbers are one-based, row-major: x + y * FrameWidth + 1. At FrameWidth 640, a
			// 30x40 box at (10,20) gives top-left 12811, bottom-right 38441 and centre 25626.
			tvmti.TopLeftPixel = (ulong)Math.Max(0, t.TopX) + (ulong)Math.Max(0, t.TopY) * (ulong)(_trackerHandle.FrameWidth) + 1;
			tvmti.BottomRightPixel = (ulong)(t.TopX + t.Width) + (ulong)(t.TopY + t.Height) * (ulong)(_trackerHandle.FrameWidth) + 1;
			tvmti.CenterPixel = (ulong)(t.TopX + t.Width / 2) + (ulong)(t.TopY + t.Height / 2) * (ulong)(_trackerHandle.FrameWidth) + 1;
			tvmti.ConfidentLevel = (ushort)t.ConfidenceLevel;
			tvmti.ID = (uint)t.Uid;
			// Colour precedence: selected is aqua, Uid 0 is hot pink, weak tracking is yellow,
			// strong tracking is green, and any other state is red.
			if (_selectedTracker != null && t.Uid == _selectedTracker.Value.Uid)
			{
				tvmti.ObjectColor = Color.Aqua;
			}
			else if (t.Uid == 0) // a false one
			{
				tvmti.ObjectColor = Color.HotPink;
			}
			else if (t.State == (int)VideoObjectTrackerStatus.WeaklyTracking)
			{
				tvmti.ObjectColor = Color.Yellow;
			}
			else if (t.State == (int)VideoObjectTrackerStatus.StronglyTracking)
			{
				tvmti.ObjectColor = Color.Green;
			}
			else
			{
				tvmti.ObjectColor = Color.Red;
			}
			return tvmti;
		}

		/// <summary>
		/// Moves UpdateFrame off the provider's event thread; the _processingUpdate flag drops
		/// frames that arrive while one is still being processed.
		/// </summary>
		private async void OnFrameUpdated(object sender, EventArgs e)
		{
			await BackgroundTask.Run(TaskPriority.normal,
			() =>
			{
				UpdateFrame();
			}, BackgroundProgressor.None);
		}

		public event EventHandler<Klv.KlvDataSet> TrackerDataUpdated;
		public event EventHandler<List<TrackerData>> TrackerListUpdated;
		public event EventHandler<bool> TrackerActivationChanged;
	}
}
