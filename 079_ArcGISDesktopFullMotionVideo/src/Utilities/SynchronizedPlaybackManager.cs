/*
 * Turns synchronized playback of several videos behind one control video on and off. Activate
 * either ends the running session or shows the sync dialog. On confirmation it gives each follower
 * a SyncedPlaybackInfo mapping its positions onto the control for the chosen basis, seeks the
 * videos to the offset, and subscribes to the control's events. The event handlers repeat each
 * control action on the followers and restart followers that stopped playing. The last basis
 * chosen becomes the default for the next dialog.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.FullMotionVideo.Events;
using ArcGIS.Desktop.FullMotionVideo.LocalResources;
using ArcGIS.Desktop.Internal.Framework;
using System;
using System.Collections.Generic;
using System.Windows;

namespace ArcGIS.Desktop.FullMotionVideo.Utilities
{
    internal class SynchronizedPlaybackManager
    {
        private SynchronizationBasis _basis = SynchronizationBasis.Metadata;
        private Video _control;
        private List<Video> _synchronized;

        internal bool IsActive { get; private set; }


        /// <summary>
        /// Assumes a session has been set up, since it dereferences _control and _synchronized; it
        /// undoes every follower's sync info before unhooking the events.
        /// </summary>
        private void Stop()
        {
            foreach (var video in _synchronized)
            {
                video.Pause();
                video.SetPlaybackSyncInfo(null, false);
            }

            _control.PlaybackEvent -= OnPlaybackEvent;
            _control.FrameReceived -= OnFrameReceived;
            _control = null;
            _synchronized = null;
            IsActive = false;
        }


        internal void Activate()
        {
            if (IsActive) { Stop(); return; }

            SyncPlaybackViewModel vm = new SyncPlaybackViewModel(_basis);
            DialogManager.ShowDialog(vm);
            // A null result, meaning the dialog closed without confirming, is treated like
            // cancellation.
            if (!vm.DialogResult ?? true) return;

            _basis = vm.SyncBasis;
            _control = vm.GetControl();
            _synchronized = vm.GetSynchronized();
            TimeSpan offset = vm.CalculateOffset();

            foreach (var video in _synchronized)
            {
                video.Pause();
                // One second (10,000,000 ticks) before the video's end.
                TimeSpan endPosition = new TimeSpan(video.EndTime.Ticks - 10000000);

                // The control video receives no mapping; only its flag is set.
                if (video.MapMemberID == _control.MapMemberID)
                    video.SetPlaybackSyncInfo(null, true);
                else if (_basis == SynchronizationBasis.Media)
                    video.SetPlaybackSyncInfo(new SyncedPlaybackInfo { ControlVideo = _control, StartPosition = TimeSpan.Zero, EndPosition = endPosition }, false);
                else if (_basis == SynchronizationBasis.Current)
                    video.SetPlaybackSyncInfo(new SyncedPlaybackInfo { ControlVideo = _control, StartPosition = _control.ElapsedTime - video.ElapsedTime + video.StartTime, EndPosition = _control.ElapsedTime - video.ElapsedTime + video.StartTime + endPosition }, false);
                else if ((_basis == SynchronizationBasis.Metadata) && video.StartTimestamp is System.DateTime md && _control.StartTimestamp is System.DateTime min)
                    video.SetPlaybackSyncInfo(new SyncedPlaybackInfo { ControlVideo = _control, StartPosition = md - min + _control.StartTime, EndPosition = md - min + _control.StartTime + endPosition }, false);
                else
                {
                    // Reached for a Metadata follower or a control without a timestamp; Stop then
                    // clears the videos already configured.
                    DialogManager.ShowMessageBox(FMVToolResources.SyncPlaybackTimeFormatError, FMVToolResources.SyncPlaybackErrorDialogTitle, MessageBoxButton.OK, MessageBoxImage.Information);
                    Stop(); return;
                }

                // The Current basis keeps positions as they are, while the other bases seek every
                // video, the control included, to the dialog's offset.
                if (_basis != SynchronizationBasis.Current) video.SeekTo(offset, true);
            }

            _control.PlaybackEvent += OnPlaybackEvent;
            _control.FrameReceived += OnFrameReceived;
            IsActive = true;
        }

        internal void Disconnect(Video video)
        {
            // Videos outside the running session are ignored.
            if (IsActive && (_synchronized?.Contains(video) ?? false))
            {
                // Removing the control, or leaving fewer than two videos, ends the whole session.
                if ((video == _control) || (_synchronized.Count < 3)) Stop();
                else { _synchronized.Remove(video); video.SetPlaybackSyncInfo(null, false); }
            }
        }


        private void OnPlaybackEvent(object sender, PlaybackEventArgs args)
        {
            foreach (var video in _synchronized)
            {
                // The control is skipped because it has already performed the action.
                if (video.MapMemberID != _control.MapMemberID)
                {
                    switch (args.Type)
                    {
                        case PlaybackEventType.Play: video.Play(args.Rate); break;
                        case PlaybackEventType.Pause: video.Pause(); break;
                        // Stop also rewinds the follower to its start.
                        case PlaybackEventType.Stop: video.Stop(); video.JumpToStart(); break;
                        case PlaybackEventType.Seek: video.SeekTo(args.Time, args.IsPrecise); break;
                        case PlaybackEventType.StepForward: video.StepForward(true); break;
                        case PlaybackEventType.StepBackward: video.StepBackward(true); break;
                        case PlaybackEventType.FastForward: video.FastForward(); break;
                        case PlaybackEventType.FastReverse: video.FastReverse(); break;
                        case PlaybackEventType.JumpToEnd: video.JumpToEnd(); break;
                        case PlaybackEventType.JumpToStart: video.JumpToStart(); break;
                    }
                }
            }
        }

        private void OnFrameReceived(object sender, System.EventArgs e)
        {
            // Followers are only resumed while the control is playing.
            if (PlaybackState.Playing != _control.PlaybackState) return;

            foreach (var video in _synchronized)
            {
                // Restarts followers that are not playing but can accept a playback operation, at
                // the control's current rate.
                if (video.MapMemberID != _control.MapMemberID && PlaybackState.Playing != video.PlaybackState && video.IsPlaybackOperationValid())
                    video.Play(_control.Rate);
            }
        }
    }
}
