using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using System.IO;

namespace AvDLL
{
    /// <summary>
    /// This class wraps the native AvDLL player functions.
    /// </summary>
    public partial class Player
    {
        /// <summary>
        /// Generic method on delegate to receive the raw byte binary input or 
        /// frame data.
        /// </summary>
        ///
        /// <param name="eType">
        /// The type of data received
        /// </param>
        ///
        /// <param name="pFrame">
        /// The data received
        /// </param>
        ///
        /// <param name="iSizeSpec">
        /// A specification of the data received.  The interpretation of
        /// this parameter depends upon the type of the data received.
        /// For example, if the type is AVCALL_VIDEO then this specifies the
        /// dimensions of the frame.
        /// </param>
        private delegate void av_callback(AvCallTypes eType, IntPtr pFrame, int iSizeSpec);

        /// <summary>
        /// A delegate to receive log messages from the native player.
        /// </summary>
        ///
        /// <param name="avc">
        /// The currently not supported player instance depositing the message.
        /// </param>
        ///
        /// <param name="level">
        /// The log level of the message.
        /// </param>
        ///
        /// <param name="msg">
        /// The actual contents of the message.
        /// </param>
        private delegate void av_log_callback(IntPtr avc, int level, [MarshalAs(UnmanagedType.LPStr)] String msg);

        /// <summary>
        /// Implementation of the NativeMethods interop class.
        /// </summary>
        private class NativeMethods
        {
            /// <summary>
            /// Initialize the native player.  Call every time.
            /// </summary>
            /// <remarks>
            /// This function is called if Player gets constructed, which happens
            /// for every cstor and every time a URL or source is loaded.  This
            /// means that a player can be destroyed and constructed many times
            /// in the same run of the program.  It IS safe to Init many times and
            /// only once and easiest is to do it each time.
            /// </remarks>
            /// <param name="lic">
            /// The license data in as a byte array.  This data is the exact binary
            /// data in the .license file.
            /// </param>
            ///
            /// <param name="len">
            /// The number of bytes of license data (len of byte array)
            /// </param>
            ///
            /// <param name="vid">
            /// The callback for the video receiver, or null to disable the callback.
            /// </param>
            ///
            /// <param name="aud">
            /// The callback for the audio receiver, or null to disable the callback.
            /// </param>
            ///
            /// <param name="data">
            /// The callback for the parsed KLV, or null to disable the callback.
            /// </param>
            ///
            /// <param name="raw_data">
            /// The callback for the raw KLV, or null to disable the callback.
            /// </param>
            ///
            /// <param name="annot">
            /// The callback for the annotations, or null to disable the callback.
            /// </param>
            ///
            /// <param name="meta">
            /// The callback for the metadata, or null to disable the callback.
            /// </param>
            ///
            /// <param name="frameReady">
            /// The callback for the frameReady callback, or null to disable the
            /// callback.
            /// </param>
            ///
            /// <returns>
            /// The handle to the player instance to be used for later method calls
            /// or IntPtr.Zero on failure.
            /// </returns>
            [DllImport("AvDLL.dll")]
            public static extern IntPtr AVInit([MarshalAs(UnmanagedType.LPArray)] byte[] lic, int len, 
                                                                    av_callback vid, av_callback aud, 
                                                                    av_callback data, av_callback raw_data,
                                                                    av_callback annot, av_callback meta,
                                                                    av_callback frameReady);

            /// <summary>
            /// Sets the frame window.
            /// </summary>
            ///
            /// <param name="avh">
            /// The player handle.
            /// </param>
            ///
            /// <param name="x">
            /// The x-offset of the frame.
            /// </param>
            ///
            /// <param name="y">
            /// The y-offset of the frame.
            /// </param>
            ///
            /// <param name="h">
            /// The height of the frame.
            /// </param>
            ///
            /// <param name="w">
            /// The width of the frame.
            /// </param>
            ///
            /// <returns>
            /// Bool - true or false
            /// </returns>
            ///
            /// <see cref="ClearFrameWindow"/>
            [DllImport("AvDLL.dll")]
            public static extern Boolean AVSetFrameWindow(IntPtr avh, int x, int y, int w, int h, int outW, int outH);
            /// <summary>
            /// Clear the previously set frame window.
            /// </summary>
            ///
            /// <param name="avh">
            /// The player handle.
            /// </param>
            ///
            /// <see cref="SetFrameWindow"/>
            [DllImport("AvDLL.dll")]
            public static extern void AVClearFrameWindow(IntPtr avh);
            /// <summary>Returns an x-coordinate of frame window.</summary>
            ///
            /// <param name="avh">The player handle.</param>
            ///
            /// <returns>
            /// The x-coordinate of the frame window.
            /// </returns>
            ///
            [DllImport("AvDLL.dll")]
            public static extern int AVGetFrameWindowX(IntPtr avh);
            /// <summary>Returns a y-coordinate of frame window.</summary>
            ///
            /// <param name="avh">The player handle.</param>
            ///
            /// <returns>
            /// The y-coordinate of the frame window.
            /// </returns>
            ///
            /// 
            [DllImport("AvDLL.dll")]
            public static extern int AVGetFrameWindowY(IntPtr avh);

            /// <summary>Returns width of frame window.</summary>
            ///
            /// <param name="avh">The player handle.</param>
            ///
            /// <returns>
            /// Width of the frame window.
            /// </returns>
            ///
            [DllImport("AvDLL.dll")]
            public static extern int AVGetFrameWindowWidth(IntPtr avh);
            /// <summary>Returns height of frame window.</summary>
            ///
            /// <param name="avh">The player handle.</param>
            ///
            /// <returns>
            /// Height of the frame window.
            /// </returns>
            ///
            [DllImport("AvDLL.dll")]
            public static extern int AVGetFrameWindowHeight(IntPtr avh);

            /// <summary>Returns width of frame window output.</summary>
            ///
            /// <param name="avh">The player handle.</param>
            ///
            /// <returns>
            /// Width of the frame window output.
            /// </returns>
            ///
            [DllImport("AvDLL.dll")]
            public static extern int AVGetFrameWindowOutputWidth(IntPtr avh);

            /// <summary>Returns height of frame window output.</summary>
            ///
            /// <param name="avh">The player handle.</param>
            ///
            /// <returns>
            /// Height of the frame window output.
            /// </returns>
            ///
            [DllImport("AvDLL.dll")]
            public static extern int AVGetFrameWindowOutputHeight(IntPtr avh);

            /// <summary>
            /// Indicates to the player what frames should be skipped to optimize for speed.
            /// </summary>
            ///
            /// <param name="avh">
            /// The player handle
            /// </param>
            ///
            /// <param name="frameSkip">
            /// What fames should be skipped, 
            /// </param>
            ///
            /// <see cref="AVGetFrameSkip"/>
            [DllImport("AvDLL.dll")]
            public static extern void AVSetFrameSkip(IntPtr avh, FrameSkip frameSkip);

            /// <summary>
            /// Gets the frame skip setting.
            /// </summary>
            ///
            /// <param name="avh">
            /// The player handle.
            /// </param>
            ///
            /// <returns>
            /// The frame skip setting of the player.
            /// </returns>
            [DllImport("AvDLL.dll")]
            public static extern FrameSkip AVGetFrameSkip(IntPtr avh);

            /// <summary>
            /// Returns true if most recent received frame can be dropped
            /// in favor of a newer one.
            /// </summary>
            ///
            /// <param name="avh">
            /// The player handle.
            /// </param>
            ///
            /// <returns>
            /// True if frame dropping is enabled.
            /// </returns>
            ///
            /// <seealso cref="AVSetFrameDropEnabled"/>
            [DllImport("AvDLL.dll")]
            public static extern Boolean AVGetFrameDropEnabled(IntPtr avh);

            /// <summary>
            /// Indicates whether the player can use most-recent-frame
            ///  semantic and drop old frames to handle net, decode, and/or gui slowness.
            /// </summary>
            ///
            /// <param name="avh">
            /// The player handle.
            /// </param>
            ///
            /// <param name="e">
            /// True if drops will be allowed.
            /// </param>
            ///
            /// <see cref="AVGetFrameDropEnabled"/>
            [DllImport("AvDLL.dll")]
            public static extern void AVSetFrameDropEnabled(IntPtr avh, Boolean e);

            /// <summary>
            /// Enables support for trick play by retaining frames for later
            /// replay. May be resource intensive.
            /// </summary>
            ///
            /// <param name="avh">
            /// The player handle.
            /// </param>
            ///
            /// <param name="e">
            /// True to enable support.
            /// </param>
            ///
            /// <see cref="AVIsTrickplayEnabled"/>
            /// <see cref="AVSetTrickplayBufferSize"/>
            [DllImport("AvDLL.dll")]
            public static extern void AVSetTrickplayEnabled(IntPtr avh, Boolean e);

            /// <summary>
            /// Check to see if trickplay is enabled.
            /// </summary>
            ///
            /// <param name="avh">
            /// The player handle.
            /// </param>
            ///
            /// <returns>
            /// True if trickplay is enabled.
            /// </returns>
            ///
            /// <see cref="AVSetTrickplayEnabled"/>
            /// <see cref="AVSetTrickplayBufferSize"/>
            [DllImport("AvDLL.dll")]
            [return: MarshalAs(UnmanagedType.I1)]
            public static extern Boolean AVIsTrickplayEnabled(IntPtr avh);

            /// <summary>
            /// When trickplay is enabled, indicates how large of a rewind buffer
            /// to retain.
            /// </summary>
            ///
            /// <param name="avh">
            /// The player handle.
            /// </param>
            ///
            /// <param name="e">
            /// The size, in bytes, of the trickplay buffer to allocate.
            /// </param>
            [DllImport("AvDLL.dll")]
            public static extern void AVSetTrickplayBufferSize(IntPtr avh, long e);
            /// <summary>
            /// Gets the size of the trickplay buffer.
            /// </summary>
            ///
            /// <param name="avh">
            /// The player handle.
            /// </param>
            ///
            /// <returns>
            /// Long which is the size, in bytes, of the trickplay buffer.
            /// </returns>
            ///
            /// <seealso cref="AVSetTrickplayEnabled"/>
            /// <seealso cref="AVIsTrickplayEnabled"/>
            /// <seealso cref="AVSetTrickplayBufferSize"/>
            [DllImport("AvDLL.dll")]
            [return: MarshalAs(UnmanagedType.I8)]
            public static extern long AVGetTrickplayBufferSize(IntPtr avh);

            /// <summary>
            /// Check the license state to see if it has expired.
            /// </summary>
            ///
            /// <returns>
            /// Bool - True if license has expired, false otherwise.
            /// </returns>
            [DllImport("AvDLL.dll")]
            [return: MarshalAs(UnmanagedType.I1)]
            public static extern Boolean AVIsLicenseExpired();

            /// <summary>
            /// Destroy the player.  Probably never need to call this because
            /// the Player instance will call this in its destructor (and thus
            /// its finalizer).
            /// </summary>
            [DllImport("AvDLL.dll")] public static extern void AVDestroy(IntPtr avh);

            /// <summary>
            /// Loads the given location into the player and returns whether
            /// the player is ready.
            /// </summary>
            /// <remarks>
            /// This function blocks.
            /// </remarks>
            ///
            /// <param name="avh">
            /// The player handle.
            /// </param>
            ///
            /// <param name="pURL">
            /// The location to load, it can be anything that FFMpeg would
            /// understand as a URL.
            /// </param>
            ///
            /// <param name="separateKLVProcessor">
            /// Indicates whether to separate the KLV from the stream.
            /// </param>
            /// <param name="timeout">
            /// Timeout, in milliseconds, for the receive to be considered failed.
            /// </param>
            ///
            /// <returns>
            /// True, if the player is ready.
            /// </returns>
            [DllImport("AvDLL.dll")]
            [return: MarshalAs(UnmanagedType.I1)]
            public static extern Boolean AVLoad(IntPtr avh, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "AvDLL.Player+UTF8Marshaler")] String pURL, 
                                                Boolean separateKLVProcessor, int timeout);
            /// <summary>
            /// Loads the player using consistent information from an earlier load.
            /// </summary>
            ///
            /// <param name="avh">
            /// The handle of the player to load.
            /// </param>
            /// <param name="origin">
            /// The model player to use as a template for the initialization.
            /// </param>
            ///
            /// <returns>
            /// True of the load succeedes.
            /// </returns>
            ///
            /// <remarks>
            /// Only works on already loaded handles (not destroyed handles).
            /// </remarks>
            [DllImport("AvDLL.dll")]
            [return: MarshalAs(UnmanagedType.I1)]
            public static extern Boolean AVLoadFromPrior(IntPtr avh, IntPtr origin);

            /// <summary>
            /// Returns data to the native player when a callback has completed.
            /// This must be called by the client when a callback is done using
            /// the data.
            /// </summary>
            /// <param name="avh">
            /// The player instance handle.
            /// </param>
            /// <param name="eType">
            /// The callback type.
            /// </param>
            /// <param name="pFrame">
            /// The pointer to the data to release.
            /// </param>
            [DllImport("AvDLL.dll")]
            public static extern void AVRelease(IntPtr avh, AvCallTypes eType, IntPtr pFrame);

            /// <summary>
            /// Initiates play back.
            /// </summary>
            ///
            /// <param name="avh">
            /// The player instance handle.
            /// </param>
            ///
            /// <remarks>
            /// AVLoad must complete before AVPlay is called.
            /// </remarks>
            [DllImport("AvDLL.dll")]
            public static extern void AVPlay(IntPtr avh);

            /// <summary>
            /// Causes the player to stop.
            /// </summary>
            ///
            /// <param name="avh">
            /// The player instance handle.
            /// </param>
            [DllImport("AvDLL.dll")]
            public static extern void AVStop(IntPtr avh);

            /// <summary>
            /// Causes the player to pause.
            /// </summary>
            ///
            /// <param name="avh">
            /// The player instance handle.
            /// </param>
            [DllImport("AvDLL.dll")]
            public static extern void AVPause(IntPtr avh);

            /// <summary>
            /// Causes the player to continue after a pause.
            /// </summary>
            ///
            /// <param name="avh">
            /// The player instance handle.
            /// </param>
            [DllImport("AvDLL.dll")]
            public static extern void AVContinue(IntPtr avh);

            /// <summary>
            /// Causes the player to seek according to specification.
            /// </summary>
            ///
            /// <param name="avh">
            /// The player instance handle.
            /// </param>
            ///
            /// <param name="whereto">
            /// The integer position in nanoseconds.
            /// </param>
            ///
            /// <param name="precise">
            /// If true, then the player will seek to the frame specified, otherwise
            /// the player will seek to the closest KeyFrame.
            /// </param>
            ///
            /// <returns>
            /// The actual position the player moved to.
            /// </returns>
            [DllImport("AvDLL.dll")]
            public static extern long AVSeek(IntPtr avh, long whereto, Boolean precise);

            /// <summary>
            /// Causes the player to play more slowly in it's current direction.
            /// </summary>
            ///
            /// <param name="avh">
            /// The player instance handle.
            /// </param>
            ///
            /// <param name="forward">
            /// Direction to slow (true if forward).
            /// </param>
            ///
            /// <returns>
            /// The new rate.
            /// </returns>
            [DllImport("AvDLL.dll")]
            public static extern double AVSlower(IntPtr avh, [MarshalAs(UnmanagedType.I1)] Boolean forward);

            /// <summary>
            /// Causes the player to play faster in it's current direction.
            /// </summary>
            ///
            /// <param name="avh">
            /// The player instance handle.
            /// </param>
            ///
            /// <param name="forward">
            /// Direction to increase the speed (true if forward).
            /// </param>
            ///
            /// <returns>
            /// The new rate.
            /// </returns>
            [DllImport("AvDLL.dll")]
            public static extern double AVFaster(IntPtr avh, [MarshalAs(UnmanagedType.I1)] Boolean forward);

            /// <summary>
            /// Causes the player to play exactly one frame in a given direction.
            /// </summary>
            ///
            /// <param name="avh">
            /// The player instance handle.
            /// </param>
            ///
            /// <param name="forward">
            /// Direction of the step (true if forward).
            /// </param>
            [DllImport("AvDLL.dll")]
            public static extern void AVStep(IntPtr avh, [MarshalAs(UnmanagedType.I1)] Boolean forward);

            /// <summary>
            /// Sets the play back rate exactly.
            /// </summary>
            ///
            /// <param name="avh">
            /// The player instance handle.
            /// </param>
            ///
            /// <param name="rate">
            /// The new rate.
            /// </param>
            [DllImport("AvDLL.dll")]
            public static extern void AVSetRate(IntPtr avh, double rate);

            /// <summary>
            /// Gets the play back rate.
            /// </summary>
            ///
            /// <param name="avh">
            /// The player instance handle.
            /// </param>
            ///
            /// <returns>
            /// 1.0 is normal speed, 0.0 is pause, a negative number is play in reverse,
            /// and the magniture represents the multiple of normal speed.
            /// </returns>
            [DllImport("AvDLL.dll")]
            public static extern double AVGetRate(IntPtr avh);

            /// <summary>
            /// Causes the player to return the width of the video in the currently
            /// loaded stream (a width of zero indicates no video).
            /// </summary>
            ///
            /// <param name="avh">
            /// The player instance handle.
            /// </param>
            ///
            /// <returns>
            /// The width, in pixels, of the video.
            /// </returns>
            [DllImport("AvDLL.dll")]
            public static extern int AVVideoWidth(IntPtr avh);

            /// <summary>
            /// Causes the player to return the height of the video in the currently
            /// loaded stream (a height of zero indicates no video).
            /// </summary>
            ///
            /// <param name="avh">
            /// The player instance handle.
            /// </param>
            ///
            /// <returns>
            /// The height, in pixels, of the video.
            /// </returns>
            [DllImport("AvDLL.dll")]
            public static extern int AVVideoHeight(IntPtr avh);

            /// <summary>
            /// Causes the player to return the bits per pixel of the video in the currently
            /// loaded stream (a zero indicates no video).
            /// </summary>
            ///
            /// <param name="avh">
            /// The player instance handle.
            /// </param>
            ///
            /// <returns>
            /// The bits per pixel, of the video.
            /// </returns>
            [DllImport("AvDLL.dll")]
            public static extern int AVVideoBitsPerPixel(IntPtr avh);

            /// <summary>
            /// Causes the player to return the components per pixel of the video
            /// in the currently loaded stream (a zero indicates no video).
            /// </summary>
            ///
            /// <param name="avh">
            /// The player instance handle.
            /// </param>
            ///
            /// <returns>
            /// The components per pixel, of the video.
            /// </returns>
            [DllImport("AvDLL.dll")]
            public static extern int AVVideoComponentsPerPixel(IntPtr avh);

            /// <summary>
            /// Causes the player to return the pixel format of the video
            /// in the currently loaded stream.
            /// </summary>
            ///
            /// <param name="avh">
            /// The player instance handle.
            /// </param>
            ///
            /// <returns>
            /// The pixel format, of the video.
            /// </returns>
            [DllImport("AvDLL.dll")]
            public static extern VideoPixelFormat AVVideoPixelFormat(IntPtr avh);

            /// <summary>
            /// Causes the player to return the number of audio channels associated
            /// with the audio of the currently loaded video.
            /// </summary>
            ///
            /// <param name="avh">
            /// The player instance handle.
            /// </param>
            ///
            /// <returns>
            /// The number of audio channels associated wiath the video.
            /// </returns>
            [DllImport("AvDLL.dll")]
            public static extern int AVAudioChannels(IntPtr avh);

            /// <summary>
            /// Causes the player to return the sample rate associated
            /// with the audio of the currently loaded video.
            /// </summary>
            ///
            /// <param name="avh">
            /// The player instance handle.
            /// </param>
            ///
            /// <returns>
            /// The sample rate, in Hz (samples/sec), associated with the video.
            /// </returns>
            [DllImport("AvDLL.dll")]
            public static extern int AVAudioSampleRate(IntPtr avh);

            /// <summary>
            /// Causes the player to return the number of bits per sample
            /// associated with the audio of the currently loaded video.
            /// </summary>
            ///
            /// <param name="avh">
            /// The player instance handle.
            /// </param>
            ///
            /// <returns>
            /// The bits per sample associated with the video.
            /// </returns>
            [DllImport("AvDLL.dll")]
            public static extern int AVAudioBitsPerSample(IntPtr avh);

            /// <summary>
            /// Causes the player to return the start time of the stream.
            /// </summary>
            ///
            /// <param name="avh">
            /// The player instance handle.
            /// </param>
            ///
            /// <returns>
            /// The integer position in nanoseconds for the start of the stream.
            /// </returns>
            [DllImport("AvDLL.dll")]
            public static extern long AVStartPosition(IntPtr avh);

            /// <summary>
            /// Causes the player to return the end time of the stream.
            /// </summary>
            ///
            /// <param name="avh">
            /// The player instance handle.
            /// </param>
            ///
            /// <returns>
            /// The integer position in nanoseconds where the stream ends.
            /// </returns>
            [DllImport("AvDLL.dll")]
            public static extern long AVEndPosition(IntPtr avh);

            /// <summary>
            /// Causes the player to return the current playback position
            /// of the player.
            /// </summary>
            ///
            /// <param name="avh">
            /// The player instance handle.
            /// </param>
            ///
            /// <returns>
            /// The integer position in nanoseconds of the player.
            /// </returns>
            [DllImport("AvDLL.dll")]
            public static extern long AVCurrentPosition(IntPtr avh);

            /// <summary>
            /// Gets the number of tracks available in the player.
            /// </summary>
            ///
            /// <param name="avh">
            /// The player instance handle.
            /// </param>
            ///
            /// <returns>
            /// The number of tracks available.
            /// </returns>
            [DllImport("AvDLL.dll")]
            public static extern int AVTrackCount(IntPtr avh);

            /// <summary>
            /// Gets the media type of a given stream.
            /// </summary>
            ///
            /// <param name="avh">
            /// The player instance handle.
            /// </param>
            ///
            /// <param name="track">
            /// The stream in question.
            /// </param>
            ///
            /// <returns>
            /// Enum, the media type of the specified track.
            /// </returns>
            [DllImport("AvDLL.dll")]
            [return: MarshalAs(UnmanagedType.I4)]
            public static extern TrackType AVTrackType(IntPtr avh, int track);

            /// <summary>
            /// Gets the enumerated state of the player.
            /// </summary>
            ///
            /// <param name="avh">
            /// The player instance handle.
            /// </param>
            ///
            /// <returns>
            /// The state enum of the player as per PlaybackState.
            /// </returns>
            ///
            /// <see cref="PlaybackState"/>
            [DllImport("AvDLL.dll")]
            [return: MarshalAs(UnmanagedType.I4)]
            public static extern PlaybackState AVState(IntPtr avh);

            /// <summary>
            /// Query if the player is ready for any playback state operations..
            /// </summary>
            ///
            /// <param name="avh">
            /// The player instance handle.
            /// </param>
            ///
            /// <returns>
            /// Bool - true if player is ready.
            /// </returns>
            [DllImport("AvDLL.dll")]
            [return: MarshalAs(UnmanagedType.I1)]
            public static extern Boolean AVLoaded(IntPtr avh);

            /// <summary>
            /// Query if the player has stopped.
            /// </summary>
            ///
            /// <param name="avh">
            /// The player instance handle.
            /// </param>
            ///
            /// <returns>
            /// Boolean - true if the player is stopped.
            /// </returns>
            [DllImport("AvDLL.dll")]
            [return: MarshalAs(UnmanagedType.I1)]
            public static extern Boolean AVStopped(IntPtr avh);

            /// <summary>
            /// Returns whether the player is in a Paused state.
            /// </summary>
            ///
            /// <param name="avh">
            /// The player instance handle.
            /// </param>
            ///
            /// <returns>
            /// Boolean - True if player is paused.
            /// </returns>
            [DllImport("AvDLL.dll")]
            [return: MarshalAs(UnmanagedType.I1)]
            public static extern Boolean AVPaused(IntPtr avh);

            /// <summary>
            /// Begin slicing the stream into a smaller fragment.
            /// </summary>
            ///
            /// <param name="avh">
            /// The player instance handle.
            /// </param>
            ///
            /// <param name="dest">
            /// Valid output file name.
            /// </param>
            [DllImport("AvDLL.dll")]
            public static extern void AVBeginSlice(IntPtr avh, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "AvDLL.Player+UTF8Marshaler")] String dest);

            /// <summary>
            /// End slicing the stream. Should only be called
            /// after AVBeginSlice.
            /// </summary>
            ///
            /// <param name="avh">
            /// The player instance handle.
            /// </param>
            [DllImport("AvDLL.dll")]
            public static extern void AVEndSlice(IntPtr avh);

            /// <summary>
            /// Slice the stream into a smaller fragment between start
            /// and end, inclusive.
            /// </summary>
            ///
            /// <param name="avh">
            /// The player instance handle.
            /// </param>
            ///
            /// <param name="dest">
            /// Valid output file name.
            /// </param>
            ///
            /// <param name="startTime">
            /// The position where the new stream should start.
            /// </param>
            ///
            /// <param name="endTime">
            /// The position where the new stream should end.
            /// </param>
            ///
            /// <param name="exact">
            /// if true, the two times specified should be considered
            /// as inclusive.
            /// </param>
            ///
            [DllImport("AvDLL.dll")]
            public static extern void AVSlice(IntPtr avh, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "AvDLL.Player+UTF8Marshaler")] String dest, int startTime, int endTime, Boolean exact);

            /// <summary>
            /// Causes the player to take a snapshot of the current picture.
            /// </summary>
            ///
            /// <param name="avh">
            /// The player instance handle.
            /// </param>
            ///
            /// <param name="dest">
            /// Valid output file name.
            /// </param>
            ///
            /// <param name="cornerLatLon">
            /// Corner positions for the snapshot metadata, or null.
            /// </param>
            [DllImport("AvDLL.dll")]
            public static extern void AVSnap(IntPtr avh, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "AvDLL.Player+UTF8Marshaler")] String dest, [MarshalAs(UnmanagedType.LPArray)] double[] cornerLatLon);

            /// <summary>
            /// Sets an exact size for a single pass through of the buffered video.
            /// </summary>
            ///
            /// <param name="avh">
            /// The player instance handle.
            /// </param>
            ///
            /// <param name="cap">
            /// The amount, in bytes, to expect the entire stream to take.
            /// </param>
            [DllImport("AvDLL.dll")]
            public static extern void AVSetBufferSize(IntPtr avh, ulong cap);

            /// <summary>
            /// Gets an exact size for a single pass through of the buffered video.
            /// </summary>
            ///
            /// <param name="avh">
            /// The player instance handle.
            /// </param>
            ///
            /// <returns>
            /// The anticipated length of the stream in bytes.
            /// </returns>
            [DllImport("AvDLL.dll")]
            public static extern ulong AVGetBufferSize(IntPtr avh);

            /// <summary>
            /// Sets an exact time length for a single pass through of the buffered video.
            /// </summary>
            ///
            /// <param name="avh">
            /// The player instance handle.
            /// </param>
            ///
            /// <param name="cap">
            /// The amount of time to expect the entire stream to take.
            /// </param>
            [DllImport("AvDLL.dll")]
            public static extern void AVSetBufferTime(IntPtr avh, long cap);

            /// <summary>
            /// Gets an exact time length for a single pass through of the buffered video.
            /// </summary>
            ///
            /// <param name="avh">
            /// The player instance handle.
            /// </param>
            ///
            /// <returns>
            /// The anticipated length of the stream (duration).
            /// </returns>
            [DllImport("AvDLL.dll")]
            public static extern long AVGetBufferTime(IntPtr avh);

            /// <summary>
            /// Causes the native player to convert the most current frame contents to
            /// a 24bpp RGB buffer and return it to the caller.
            /// </summary>
            ///
            /// <remarks>
            /// The buffer received here is managed by the playback engine and
            /// will be volatile.  Therefor, the client should <b>copy this data out as
            /// soon as possible</b>.
            /// </remarks>
            ///
            /// <param name="avh">
            /// The player instance handle.
            /// </param>
            ///
            /// <returns>
            /// A pointer to a buffer of video width x height x 3 bytes.
            /// </returns>
            [DllImport("AvDLL.dll")]
            public static extern IntPtr AVGetRGBPlane(IntPtr avh);

            /// <summary>
            /// Causes the library to register a hook to executed whenever
            /// a certain type of data gets to the delivery framework.
            /// </summary>
            ///
            /// <param name="avh">
            /// The player instance handle.
            /// </param>
            /// 
            /// <param name="avc">
            /// The AvCallTypes to regsiter for.
            /// </param>
            /// 
            /// <param name="avhook">
            /// The method to call whenever data arrives of the corresponding type.
            /// </param>
            ///
            /// <returns>
            /// The previously registered hook.
            /// </returns>
            [DllImport("AvDLL.dll")]
            public static extern av_callback AVHookInit(IntPtr avh, [MarshalAs(UnmanagedType.U4)] AvCallTypes avc, av_callback avhook); 

            /// <summary>
            /// Causes the library to register a hook for log messages.
            /// </summary>
            ///
            /// <param name="avlc">
            /// The method to call whenver a message appears in the log.
            /// </param>
            ///
            /// <returns>
            /// The previously registered hook.
            /// </returns>
            [DllImport("AvDLL.dll", EntryPoint = "AVLogHookInit")]
            public static extern av_log_callback AvLogHookInit( av_log_callback avlc);

            /// <summary>
            /// Gets the name of the log file where debugging messages are written.
            /// </summary>
            ///
            /// <returns>
            /// Log file the messages are getting written to.
            /// </returns>
            [DllImport("AvDLL.dll")]
            [return: MarshalAs(UnmanagedType.LPStr)]
            public static extern string AVLogFileName();

            /// <summary>
            /// Causes filter with this key to be added to the filter history.
            /// </summary>
            /// <params name="avHandle">
            /// The player instance handle.
            /// </params> 			
            /// <params name="key">
            /// Data on a key of which contains only 0-255 inclusive
            /// </params> 						
            /// <params name="len">
            /// Length of the byte key array
            /// </params>             		 			 			 			
            [DllImport("AvDLL.dll")]
            public static extern void AVHistoryAddFilter(IntPtr avHandle, IntPtr key, int len);

            /// <summary>
            /// Causes filter with this key to be removed from filter history
            /// </summary>
            /// <params name="avHandle">
            /// The player instance handle.
            /// </params>   
            /// <params name="key">
            /// Data on a key of which contains only 0-255 inclusive
            /// </params> 						
            /// <params name="len">
            /// Length of the byte key array
            /// </params>             		 			 			 			
            [DllImport("AvDLL.dll")]
            public static extern void AVHistoryRemoveFilter(IntPtr avHandle, IntPtr key, int len);

            /// <summary>
            /// This function tests if this filter is in the history
            /// </summary>
            /// <params name="avHandle">
            /// The player instance handle.
            /// </params> 			
            /// <params name="key">
            /// Data on a key of which contains only 0-255 inclusive
            /// </params> 						
            /// <params name="len">
            /// Length of the byte key array
            /// </params> 						
            /// <returns>
            /// A Bool value of whether the filter key exists
            /// </returns>             		 			 			 			
            [DllImport("AvDLL.dll")]
            public static extern bool AVHistoryContainsFilter(IntPtr avHandle, IntPtr key, int len);

            /// <summary>
            /// This function removes all filters
            /// </summary>
            /// <params name="avHandle">
            /// The player instance handle.
            /// </params> 						
            /// <returns>
            /// A Bool value of whether the remove was successful
            ///</returns>             		 			 			 			
            [DllImport("AvDLL.dll")]
            public static extern bool AVHistoryRemoveAll(IntPtr avHandle);

            /// <summary>
            /// Causes a region of memory to be moved.  This is identical to the
            /// C standard library method memcpy().
            /// </summary>
            ///
            /// <param name="pDest">
            /// The destination address for the copy.
            /// </param>
            ///
            /// <param name="pSrc">
            /// The address to copy the data from.
            /// </param>
            ///
            /// <param name="length">
            /// The length, in bytes, to move.
            /// </param>
            [DllImport("msvcrt.dll", EntryPoint = "memcpy")]
            public static extern void CopyMemory(IntPtr pDest, IntPtr pSrc, int length);

            /// <summary>
            /// Locks the player mutex guarding translationand delivery of video frames.
            /// </summary>
            /// <params name="avHandle">
            /// The player instance handle.
            /// </params> 						
            [DllImport("AvDLL.dll")]
            public static extern void AVAcquireFrameLock(IntPtr avh);

            /// <summary>
            /// Unlocks the player mutex to allow other video frame functions to work.
            /// </summary>
            /// <params name="avHandle">
            /// The player instance handle.
            /// </params> 						
            [DllImport("AvDLL.dll")]
            public static extern void AVReleaseFrameLock(IntPtr avh);

            /// <summary>
            /// Yields 24-bit RGB frames in the current window/resolution; the width and height
            /// outputs yield the current frame width and height.
            /// </summary>
            /// <params name="avHandle">
            /// The player instance handle.
            /// </params>
            ///
            [DllImport("AvDLL.dll")]
            public static extern IntPtr AVGetFrame(IntPtr avh, IntPtr width, IntPtr height);

            /// <summary>
            /// Yields the raw frame.
            /// </summary>
            /// <params name="avHandle">
            /// The player instance handle.
            /// </params>
            [DllImport("AvDLL.dll")]
            public static extern IntPtr AVGetRawFrame(IntPtr avh);

            /// <summary>
            /// Gets an integerized version of the access hint -- an advisory flag hinting to the player whether raw or window formatted data is expected.
            /// </summary>
            /// <params name="avHandle">
            /// The player instance handle.
            /// </params>
            ///
            /// <returns>
            /// (int) An integer of 0 or 1.
            /// A value of 1 indicates the raw access hint.
            /// </returns>             		
            [DllImport("AvDLL.dll")]
            public static extern int AVGetFrameAccessHint(IntPtr avh);

            /// <summary>
            /// Sets an integerized version of the access hint -- whether to tell the player that this application will access raw frames
            /// </summary>
            /// <params name="avHandle">
            /// The player instance handle.
            /// </params> 	
            /// <params name="hint">
            /// If the hint is a 1, then the raw frame access hint will be set,
            /// otherwise windowed frames are used
            /// </params>             		
            [DllImport("AvDLL.dll")]
            public static extern void AVSetFrameAccessHint(IntPtr avh, int hint); 
        }

        /// <summary>
        /// Internal structure for interoperation.  Users should not consume
        /// or extend this.
        /// </summary>
        internal struct AnnotationStruct
        {
            public IntPtr data;
            public int length;
            public AnnotationType type;
            public int x;
            public int y;
        }

        /// <summary>
        /// Custom marshaler converting strings to and from unmanaged UTF-8.
        /// </summary>
        public class UTF8Marshaler : ICustomMarshaler
        {
            /// <summary>
            /// Converts a managed string into a null terminated UTF-8 buffer.
            /// </summary>
            /// <param name="managedObj">
            /// The string to convert.
            /// </param> 
            public IntPtr MarshalManagedToNative(object managedObj)
            {
                // A null string becomes a null pointer, so the native side gets no buffer and
                // CleanUpNativeData is handed IntPtr.Zero.
                if (managedObj == null)
                    return IntPtr.Zero;
                // Only strings are accepted; any other managed type raises a marshaling error
                // instead of being converted.
                if (!(managedObj is string))
                    throw new MarshalDirectiveException("UTF8Marshaler must be used on a string.");

                // null terminated
                byte[] strbuf = System.Text.Encoding.UTF8.GetBytes((string)managedObj + "\0");
                // The buffer is sized from the encoded byte count, not the character count,
                // because non-ASCII characters take two to four bytes in UTF-8.
                IntPtr buffer = Marshal.AllocHGlobal(strbuf.Length);
                Marshal.Copy(strbuf, 0, buffer, strbuf.Length);

                // The caller's marshaler owns this buffer until the framework calls
                // CleanUpNativeData, which frees it with FreeHGlobal to match this AllocHGlobal.
                return buffer;
            }

            /// <summary>
            /// Converts a null terminated UTF-8 buffer into a managed string.
            /// </summary>
            /// <param name="pNativeData">
            /// Pointer to unmanaged UTF-8 encoded data.
            /// </param>            
            public unsafe object MarshalNativeToManaged(IntPtr pNativeData)
            {
                // The pointer must not be null and must point at a zero-terminated buffer, or the
                // scan below reads past valid memory.
                byte* walk = (byte*)(void*)pNativeData;

                // find the end of the string
                while (*walk != 0)
                {
                    // The walk stops at the first zero byte, so embedded zeros cut the string
                    // short.
                    walk++;
                }

                // length of string
                int length = (int)((long)walk - (long)((void*)pNativeData));
                // The terminator is excluded from the length, so the decoded string carries no
                // trailing null character.
                byte[] strbuf = new byte[length];

                Marshal.Copy(pNativeData, strbuf, 0, length);

                // should not be null terminated
                string data = System.Text.Encoding.UTF8.GetString(strbuf);
                return data;
            }

            /// <summary>
            /// Operation to finish unmanaged data use.
            /// </summary>
            /// <param name="pNativeData">
            /// Pointer to unmanaged UTF-8 encoded data.
            /// </param>               
            public void CleanUpNativeData(IntPtr pNativeData)
            {
                // This must only receive buffers from MarshalManagedToNative, since it frees them
                // with the matching FreeHGlobal.
                Marshal.FreeHGlobal(pNativeData);
            }

            /// <summary>
            /// In the context of this Marshaller, this method is intentionally
            /// written to do nothing.
            /// </summary>
            /// <param name="managedObj">
            /// The managed object.
            /// </param> 
            public void CleanUpManagedData(object managedObj)
            {
            }

            /// <summary> 
            /// Not meaningful as this marshaller always allocates its own memory space.
            /// </summary>
            public int GetNativeDataSize()
            {
                // A value of -1 tells the framework this marshaler does not report a fixed native
                // size.
                return -1;
            }

            /// <summary>
            /// Get the internal Marshaler instance.
            /// </summary>
            /// <param name="cookie">
            /// Cookie supplied by the marshalling framework.
            /// </param> 
            public static ICustomMarshaler GetInstance(string cookie)
            {
                // The framework may ask for an instance many times; one shared instance is reused
                // for every call and every cookie.
                if (static_instance == null)
                {
                    // Without a lock, two threads arriving at once may each create an instance;
                    // the marshaler holds no state, so either one works.
                    return static_instance = new UTF8Marshaler();
                }

                return static_instance;
            }

            /// <summary>The shared marshaler instance.</summary>
            private static UTF8Marshaler static_instance;
        }

        /// <summary>
        /// Private rgb plane structure.
        /// </summary>
        private struct Plane
        {
            /// <summary>
            /// The field order must match the native plane structure, because instances are only
            /// filled by copying native memory.
            /// </summary>
            private IntPtr data;
            private int size;
            private int width;
            private int stride;
            private int components;

            /// <summary>Gets the data for a rgb plane</summary>
            public Byte[] Data
            {
                get
                {
                    Byte[] plane = new Byte[size];
                    // The copy takes exactly size bytes from data, so size must not exceed the
                    // native buffer.
                    Marshal.Copy(data, plane, 0, size);
                    return plane;
                }
            }

            /// <summary>
            /// Gets a rgb bitmap.
            /// </summary>
            public Bitmap Bitmap
            {
                get
                {
                    // Only three-component and one-component planes produce a bitmap; other counts
                    // fall through and yield null.
                    if (components == 3)
                    {
                        // 24bpp RGB
                        return new Bitmap(this.width, this.stride / components, this.stride, PixelFormat.Format24bppRgb, data);
                    }
                    else if (components == 1)
                    {
                        // grayscale
                        return new Bitmap(width, this.stride / components, this.stride, PixelFormat.Format8bppIndexed, data);
                    }
                    // The bitmaps above wrap the native pointer without copying it, so they are
                    // valid only while the native buffer stays alive.
                    return null;
                }
            }
        }

        /// <summary>
        /// Types of data delivered by the native callback.
        /// </summary>
        private enum AvCallTypes : int
        {
            /// <summary>
            /// These values must match the native callback type codes, since they are passed to and
            /// from the native library as plain integers.
            /// </summary>
            AVCALL_NONE = 0,
            AVCALL_VIDEO = 1, // video frame of RGB data.
            AVCALL_AUDIO = 2, // audio frame data.
            AVCALL_DATA = 3, // parsed KLV data.
            AVCALL_DATA_RAW = 4, // raw KLV data.
            AVCALL_ANNOTATION = 5,
            AVCALL_METADATA = 6,
            AVCALL_FRAME_READY = 7,
            /// <summary>
            /// Streaming bytes carry the raw network payload that feeds the replay recorder.
            /// </summary>
            AVCALL_STREAMING_BYTES = 8,
        }

        /// <summary>
        /// Payload delivered with a metadata callback.
        /// </summary>
        internal struct MetaDataPayload
        {
            /// <summary>
            /// The field order must match the native metadata payload layout, since the whole
            /// struct is copied with PtrToStructure.
            /// </summary>
            private MetadataSourceType sourceType;
            private IntPtr sourceData;
            private uint sourceDataLength;
            private IntPtr entries;
        
            /// <summary>Gets the type of the source data</summary>
            internal MetadataSourceType SourceType
            {
                get { return this.sourceType; }
            }
            /// <summary>Gets the source data</summary>
            internal Object SourceData
            {
                get 
                {
                    // A null source pointer yields null rather than an empty array.
                    if (this.sourceData == IntPtr.Zero)
                        return null;

                    switch (this.sourceType)
                    {
                        case MetadataSourceType.UNKNOWN:
                        case MetadataSourceType.SOURCE_ESD:
                            // Only unknown and ESD sources have their bytes copied; every other
                            // source type reports null even when a pointer is present.
                            Byte[] data = new Byte[this.sourceDataLength];
                            Marshal.Copy(this.sourceData, data, 0, (int)this.sourceDataLength);
                            return data;
                        default:
                            return null;
                    }
                }
            }


            /// <summary>Gets the metadata entries</summary>
            public KLVDataListEntry Entries
            {
                // A null entries pointer gives the sentinel entry from KLVDataListEntry.Init,
                // whose null p_name ends list walks at once.
                get { return KLVDataListEntry.Init(this.entries);  }
            }

            /// <summary>
            /// Initializes a new instance of the MetaDataPayload structure.
            /// </summary>
            ///
            /// <param name="ptrToEnt">
            /// The entity to point to.
            /// </param>
            public static MetaDataPayload Init(IntPtr ptrToEnt)
            {
                // The pointer must reference a live native payload; this copies the struct fields
                // but not the data they point to.
                return (MetaDataPayload)Marshal.PtrToStructure(ptrToEnt, typeof(MetaDataPayload));
            }
        }

        /// <summary>
        /// A data item.  A list of these items forms parsed KLV metadata delivered by
        /// the player.
        /// </summary>
        internal struct KLVDataListEntry
        {

            /// <summary>
            /// The field order and types must match the native list node exactly, since each node
            /// is copied with PtrToStructure.
            /// </summary>
            [MarshalAs(UnmanagedType.LPStr)]
            public String p_name;
            private IntPtr p_uid;
            private uint ui_uid_len;
            private uint uid;
            private KLVDataType type;
            private KLVUnifiedData data;
            private uint ui_size_opt;
            /// <summary>
            /// A zero p_next marks the end of the native linked list.
            /// </summary>
            public IntPtr p_next;

            /// <summary>Data type of data received.</summary>
            internal KLVDataType Type
            {
                get { return this.type; }
            }

            /// <summary>Data received.</summary>
            internal KLVUnifiedData Data
            {
                get { return this.data; }
            }

            /// <summary>Next entry.</summary>
            public KLVDataListEntry Next
            {
                // Following Next on the last node gives the sentinel entry, whose null p_name
                // stops loops that walk the list.
                get { return Init(this.p_next); }
            }

            /// <summary>Gets byte sequence for the key.</summary>
            public Byte[] ULKey
            {
                get
                {
                    Byte[] key = new Byte[this.ui_uid_len];
                    // ui_uid_len bytes are copied from p_uid, so the native length must match the
                    // key buffer.
                    Marshal.Copy(this.p_uid, key, 0, (int)this.ui_uid_len);
                    return key;
                }
            }
            
            /// <summary>Gets the unique key.</summary>
            public uint UID
            {
                get { return this.uid; }
            }

            /// <summary>
            /// Initializes the instance of the structure.
            /// </summary>
            ///
            /// <param name="ptrToEnt">
            /// The entity to point to.
            /// </param>
            public static KLVDataListEntry Init(IntPtr ptrToEnt)
            {
                // A null pointer yields an entry of type KLV_UNK with a null p_name, which callers
                // use as the end-of-list marker.
                if (ptrToEnt == IntPtr.Zero)
                    return new KLVDataListEntry() { type = KLVDataType.KLV_UNK };
                // This copies one node; the strings and buffers it points to stay owned by the
                // native side.
                return (KLVDataListEntry)Marshal.PtrToStructure(ptrToEnt, typeof(KLVDataListEntry));
            }

            /// <summary>Gets the binary data.</summary>
            public Byte[] BinaryData
            {
                // ui_size_opt is the byte count for binary payloads and is used only when p_data
                // points to binary data.
                get { return this.data.GetBinaryData(this.ui_size_opt); }
            }

            /// <summary>
            /// Union of the value types an entry may carry.
            /// </summary>
            [StructLayout(LayoutKind.Explicit)]
            internal struct KLVUnifiedData
            {
                /// <summary>byte of data.</summary>
                [FieldOffset(0)]
                public byte b_data;
                
                /// <summary>unsigned byte of data.</summary>
                [FieldOffset(0)]
                public byte ub_data;
                
                /// <summary>integer word of data.</summary>
                [FieldOffset(0)]
                public short s_data;
                
                /// <summary>unsigned integer word of data.</summary>
                [FieldOffset(0)]
                public ushort us_data;
                
                /// <summary>Integer of data.</summary>
                [FieldOffset(0)]
                public int i_data;

                /// <summary>An unsigned integer of data.</summary>
                [FieldOffset(0)]
                public uint ui_data;

                /// <summary>A long integer of data.</summary>
                [FieldOffset(0)]
                public long ll_data;
          
                /// <summary>An unsigned long integer of data.</summary>
                [FieldOffset(0)]
                public ulong ull_data;
       
                /// <summary>A float of data.</summary>
                [FieldOffset(0)]
                public float f_data;
       
                /// <summary>A double of data.</summary>
                [FieldOffset(0)]
                public double d_data;

                /// <summary>A pointer to string or binary data.</summary>
                [FieldOffset(0)]
                public IntPtr p_data;
      
                /// <summary>Gets the string the pointer refers to.</summary>
                public String StringData
                {
                    // Every member of this union shares offset zero, so only the member that
                    // matches the entry's type holds a meaningful value.
                    get
                    {
                        // A non-null pointer is read as an ANSI zero-terminated string.
                        if (this.p_data != IntPtr.Zero)
                            return Marshal.PtrToStringAnsi(this.p_data);

                        // A null pointer gives an empty string rather than null.
                        return "";
                    }
                }

                /// <summary>Gets byte raw binary of data received.</summary>
                public Byte[] GetBinaryData(uint size)
                {
                    // The size must not exceed the native buffer, since exactly that many bytes
                    // are copied.
                    if (this.p_data != IntPtr.Zero)
                    {
                        System.Byte[] data = new System.Byte[size];
                        System.Runtime.InteropServices.Marshal.Copy(this.p_data, data, 0, (int)size);
                        return data;
                    }
                    // A null data pointer gives null, not an empty array.
                    return null;
                }
            }
        }

        /// <summary>
        /// Marshalling structure for a delivered annotation event.
        /// </summary>
        internal struct AnnotationEvent
        {
            /// <summary>
            /// The field order must match the native annotation event layout.
            /// </summary>
            private AnnotationEventType eventType;
            /// <summary>
            /// This points to an array of pointers to annotation structures, not to the structures
            /// themselves.
            /// </summary>
            private IntPtr annotations;
            private int length;

            /// <summary>
            /// Reads the event structure from native memory.
            /// </summary>
            ///
            /// <param name="self">
            /// The pointer to the structure instance to get.
            /// </param>
            ///
            /// <returns>
            /// The annotation event stucture.
            /// </returns>
            public static AnnotationEvent Init(IntPtr self)
            { return (AnnotationEvent)Marshal.PtrToStructure(self, typeof(AnnotationEvent)); }

            /// <summary>
            /// The total number of annotation strucutres included
            /// in this annotation event.
            /// </summary>
            public int Length
            { get { return this.length; } }

            /// <summary>
            /// Gets the event type of this event.
            /// </summary>
            public AnnotationEventType Type
            { get { return this.eventType; } }

            /// <summary>
            /// Indexed get through the annotation event structures
            /// managed by this datagram.
            /// </summary>
            ///
            /// <param name="idx">
            /// The index to get an annotation for.
            /// </param>
            ///
            /// <returns>
            /// The corresponding annotation structure.
            /// </returns>
            ///
            /// <seealso cref="AnnotationStruct"/>
            public AnnotationStruct this[int idx]
            { get { return (AnnotationStruct)Marshal.PtrToStructure((IntPtr)Marshal.PtrToStructure(IntPtr.Add(this.annotations, idx * IntPtr.Size), typeof(IntPtr)), typeof(AnnotationStruct)); } }
        }

        /// <summary>
        /// Size and Time are alternative limits: setting one clears the other to zero in the native
        /// player.
        /// </summary>
        public interface IBufferSpecification
        {
            ulong Size { get; set; }
            long Time { get; set; }
        }

        private class BufferSpec : IBufferSpecification
        {
            /// <summary>
            /// Each call goes through origin.avHandle at the moment it runs, so a spec taken before
            /// a reload follows the player's current handle.
            /// </summary>
            private Player origin;

            public BufferSpec(Player org)
            {
                this.origin = org;
            }

            public ulong Size
            {
                get
                {
                    // Each read queries the native player, so the value reflects what is current
                    // after any reload.
                    return NativeMethods.AVGetBufferSize(origin.avHandle);
                }
                set
                {
                    // Setting a byte limit zeroes the time limit, so only the most recently set
                    // limit stays active.
                    NativeMethods.AVSetBufferSize(origin.avHandle, value);
                    NativeMethods.AVSetBufferTime(origin.avHandle, 0);
                }
            }

            public long Time
            {
                get
                {
                    return NativeMethods.AVGetBufferTime(origin.avHandle);
                }
                set
                {
                    // Setting a time limit zeroes the byte limit; order matters if a caller sets
                    // both in turn.
                    NativeMethods.AVSetBufferTime(origin.avHandle, value);
                    NativeMethods.AVSetBufferSize(origin.avHandle, 0);
                }
            }
        }

        /// <summary>The implementation of video information interface is here.</summary>
        private class VideoInfoImpl : IVideoInfo
        {
            /// <summary>
            /// The handle is captured at construction, so this object goes stale after Load or
            /// Destroy replaces the player's handle.
            /// </summary>
            private IntPtr avHdl;
            public VideoInfoImpl(IntPtr avh)
            {
                this.avHdl = avh;
            }

            public int Width
            {
                // A width of zero means the loaded stream has no video.
                get { return NativeMethods.AVVideoWidth(this.avHdl); }
            }

            public int Height
            {
                get { return NativeMethods.AVVideoHeight(this.avHdl); }
            }

            public int ComponentsPerPixel
            {
                get { return NativeMethods.AVVideoComponentsPerPixel(this.avHdl); }
            }

            public int BitsPerPixel
            {
                get { return NativeMethods.AVVideoBitsPerPixel(this.avHdl); }
            }

            public VideoPixelFormat PixelFormat
            {
                get { return NativeMethods.AVVideoPixelFormat(this.avHdl); }
            }
        }

        /// <summary>The implementation of audio information interface is here.</summary>
        private class AudioInfoImpl : IAudioInfo
        {
            /// <summary>
            /// The handle is captured when created, so a Load that rebuilds the player leaves this
            /// object pointing at the old handle.
            /// </summary>
            IntPtr avHdl;
            public AudioInfoImpl(IntPtr avh)
            {
                this.avHdl = avh; ;
            }

            public int BitsPerSample
            {
                get { return NativeMethods.AVAudioBitsPerSample(this.avHdl); }
            }

            public int Channels
            {
                get { return NativeMethods.AVAudioChannels(this.avHdl); }
            }

            public int SampleRate
            {
                get { return NativeMethods.AVAudioSampleRate(this.avHdl); }
            }
        }

        /// <summary>
        /// The implementation of the position information interface.
        /// </summary>
        private class PositionInfoImpl : IPositionInfo
        {
            /// <summary>
            /// The handle is captured at construction; positions are integer nanoseconds as
            /// reported by the native player.
            /// </summary>
            private IntPtr avHdl;
            public PositionInfoImpl(IntPtr avh)
            {
                this.avHdl = avh;
            }

            public long Start
            {
                get
                {
                    return NativeMethods.AVStartPosition(this.avHdl);
                }
            }

            public long End
            {
                get
                {
                    return NativeMethods.AVEndPosition(this.avHdl);
                }
            }

            public long Current
            {
                get
                {
                    // Current minus Start gives elapsed nanoseconds; e.g. 5000000000 is five
                    // seconds in, the limit the metadata pre-scan uses.
                    return NativeMethods.AVCurrentPosition(this.avHdl);
                }
            }
        }

        /// <summary>The implementation of track information interface is here.</summary>
        private class TrackInfoImpl : ITrackInfo
        {
            /// <summary>
            /// The track index is fixed here and the type is queried each time Type is read.
            /// </summary>
            private IntPtr avHdl;
            private int track;
            public TrackInfoImpl(IntPtr handle, int tk)
            {
                this.avHdl = handle;
                this.track = tk;
            }

            public TrackType Type
            {
                get { return NativeMethods.AVTrackType(this.avHdl, this.track); }
            }
        }
        /// <summary>The implementation of filter interface is here.</summary>
        private class FilterSet : IFilterSet
        {
            /// <summary>
            /// The handle is captured at construction, so this set acts on whichever player was
            /// loaded when Filters was read.
            /// </summary>
            private IntPtr avHdl;
            public FilterSet(IntPtr avh)
            {
                this.avHdl = avh;
            }

            public void AddAll(byte[][] keys)
            {
                // A null array throws before anything is added; an empty one adds nothing.
                foreach (byte[] key in keys)
                {
                    Add(key);
                }
            }

            public void Add(byte[] key)
            {
                // The key is copied into native memory because the native call takes a raw
                // pointer; a null key throws on key.Length.
                IntPtr buffK = Marshal.AllocCoTaskMem(key.Length);
                Marshal.Copy(key, 0, buffK, key.Length);
                NativeMethods.AVHistoryAddFilter(avHdl, buffK, key.Length);
                // The buffer is freed right after the call, so the native side must copy the key
                // if it keeps it.
                Marshal.FreeCoTaskMem(buffK);
            }

            public void Remove(byte[] key)
            {
                IntPtr buffK = Marshal.AllocCoTaskMem(key.Length);
                Marshal.Copy(key, 0, buffK, key.Length);
                NativeMethods.AVHistoryRemoveFilter(avHdl, buffK, key.Length);
                // The key bytes must match those given to Add for the same filter to be removed.
                Marshal.FreeCoTaskMem(buffK);
            }

            public bool Contains(byte[] key)
            {
                IntPtr buffK = Marshal.AllocCoTaskMem(key.Length);
                Marshal.Copy(key, 0, buffK, key.Length);
                Boolean result = NativeMethods.AVHistoryContainsFilter(avHdl, buffK, key.Length);
                // The result is read before freeing so the native call has finished with the
                // buffer.
                Marshal.FreeCoTaskMem(buffK);
                return result;
            }

            public void RemoveAll()
            {
                // The native success flag is discarded, so a failed clear goes unreported.
                NativeMethods.AVHistoryRemoveAll(avHdl);
            }
        }

        /// <summary>The implementation of thread state monitor is here.</summary>
        private class StateMonitor
        {
            /// <summary>
            /// Abort replaces the thread, because a .NET Thread object cannot be started a second
            /// time.
            /// </summary>
            private Thread thread;
            private readonly Player player;
            private IStateReceiver receiver;
            /// <summary>
            /// LastState starts at PLAYBACK_NONE so the first state seen is reported as a change.
            /// </summary>
            private PlaybackState last;
            public StateMonitor(Player player)
            {
                this.last = PlaybackState.PLAYBACK_NONE;
                this.thread = new Thread(new ParameterizedThreadStart(Monitor));
                this.thread.Priority = ThreadPriority.BelowNormal;
                // A background thread does not keep the process alive on exit.
                this.thread.IsBackground = true;
                this.player = player;
            }
            public IStateReceiver StateReceiver { get { return this.receiver; } set { this.receiver = value; } }
            public PlaybackState LastState { get { return this.last; } set { this.last = value; } }

            /// <summary>
            /// The loop locks the player to read its state, so Player methods that lock the player
            /// wait behind each poll.
            /// </summary>
            protected static void Monitor(object sm)
            {
                StateMonitor mon = ((StateMonitor)sm);
                // The loop polls about every 30 ms; it ends only when the player no longer refers
                // to this monitor.
                while (true)
                {
                    PlaybackState now = PlaybackState.PLAYBACK_NONE;
                    lock (mon.player)
                    {
                        // Destroy or a reload clears or replaces player.mon; seeing that is how
                        // this thread knows to exit.
                        if (mon.player.mon != mon)
                            break;
                        // State yields PLAYBACK_UNLOADED once the handle is zero, so the read
                        // holds up after Destroy.
                        now = mon.player.State;

                        // this is here to allow for repeating
                        if (now != mon.LastState && (now & PlaybackState.PLAYBACK_EOM) == PlaybackState.PLAYBACK_EOM)
                        {
                            mon.player.Seek(0);
                        }
                    }
                    // The receiver is called outside the lock so a slow receiver does not hold up
                    // other threads on the player.
                    if (now != mon.LastState && mon.player.StateReceiver != null)
                        mon.player.StateReceiver.Receive(now);
                    mon.LastState = now;
                    // 30 ms between polls means brief state flips shorter than that can be missed.
                    Thread.Sleep(30);
                }
            }

            public void Start()
            {
                this.thread.Start(this);
            }

            public void Abort()
            {
                // Thread.Abort only works on .NET Framework; the fresh thread is needed because an
                // aborted thread cannot be restarted.
                this.thread.Abort();
                this.thread = new Thread(new ParameterizedThreadStart(Monitor));
            }
        }

        /// <summary>The implementation of recorder monitor is here.</summary>
        private class Recorder
        {
            private Thread thread;
            private readonly Player player;
            /// <summary>
            /// This holds paths of completed segment files, oldest first; it is also the lock
            /// object for every segment and sink change.
            /// </summary>
            public LinkedList<String> buffers;
            private String sinkPath;
            private FileStream sink;
            private long sinkStart;
            /// <summary>
            /// Queued chunks from the native streaming callback wait here until the recorder thread
            /// writes them.
            /// </summary>
            private LinkedList<byte[]> mediaBytes;
            /// <summary>
            /// Segments go to the temp directory unless ReplayBufferDir is set first; this is
            /// static, so it is shared by all players.
            /// </summary>
            private static String replayBufferDir = Path.GetTempPath();
            /// <summary>
            /// Set by Stop under lock(this) and read by the worker under the same lock, so the flag
            /// and the queue are seen together.
            /// </summary>
            private bool terminated;

            public Recorder(Player player)
            {
                this.buffers = new LinkedList<string>();
                this.mediaBytes = new LinkedList<byte[]>();
                this.sink = null;
                // The thread is built here but not started, so the owning player must call Start
                // once the recorder is attached.
                this.thread = new Thread(new ParameterizedThreadStart(Monitor));
                this.thread.Priority = ThreadPriority.BelowNormal;
                this.thread.IsBackground = true;
                this.player = player;
                this.terminated = false;
            }

            /// <summary>
            /// Deletes the oldest segments until at most size remain; e.g. with 25 files and size
            /// 20, the first five are removed.
            /// </summary>
            private void Compact(int size)
            {
                // A negative size is treated as zero, which removes every segment.
                if (size < 0) size = 0;
                lock (buffers)
                {
                    while (buffers.Count > size)
                    {
                        String file = buffers.First();
                        buffers.RemoveFirst();
                        try
                        {
                            // A segment that is still locked is dropped from the list but left on
                            // disk.
                            File.Delete(file);
                        }
                        catch (IOException)
                        {
                        }
                    }
                }
            }

            public String GetReplayBuffer()
            {
                lock (buffers)
                {
                    // Null is returned when there is neither an open segment nor any completed
                    // one.
                    if (sink == null && buffers.Count < 1) return null;
                    // GetTempFileName creates an empty file, so this always writes into a fresh
                    // temp file.
                    String dest = Path.GetTempFileName();
                    FileStream fos = null;
                    try
                    {
                        fos = new FileStream(dest, FileMode.OpenOrCreate);
                        // Int32.MaxValue as duration means no segment is skipped, so the full
                        // buffer is written.
                        GetReplayBufferNoSync(fos, Int32.MaxValue);
                    }
                    finally
                    {
                        if (fos != null) fos.Close();
                    }
                    return dest;
                }
            }

            /// <summary>
            /// The caller must hold the lock on buffers, since this walks the list and closes and
            /// reopens the sink.
            /// </summary>
            public void GetReplayBufferNoSync(FileStream replay, int duration)
            {
                LinkedListNode<String> node = buffers.First;
                FileStream stream = null;
                Byte[] buffer = new Byte[8192];
                int numRead;
                // Each segment covers about one second, so skipping Count - duration keeps the
                // newest duration seconds; e.g. 25 segments and duration 10 skip the first 15.
                int skip = buffers.Count - duration;
                while (node != null)
                {
                    stream = null;
                    try
                    {
                        // continue inside try still runs the finally, which advances the node, so
                        // skipped and missing files do not loop forever.
                        if (skip-- > 0)
                            continue;
                        // Segments removed from disk since being listed are passed over so the
                        // replay keeps going.
                        if (!File.Exists(node.Value))
                        {
                            Console.WriteLine("WARNING: Ignoring empty buffer " + node.Value);
                            continue;
                        }
                        // A segment that cannot be opened throws out of this method, leaving a
                        // partial replay.
                        stream = new FileStream(node.Value, FileMode.Open);
                        while ((numRead = stream.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            replay.Write(buffer, 0, numRead);
                        }
                    }
                    finally
                    {
                        node = node.Next;
                        if (stream != null)
                            stream.Close();
                    }
                }

                // The open segment is added last because it holds the newest bytes.
                if (sinkPath != null)
                {
                    stream = null;
                    try
                    {
                        // The sink is closed so its buffered bytes reach the file before it is
                        // read back.
                        sink.Close();
                        stream = new FileStream(sinkPath, FileMode.Open, FileAccess.Read);
                        while ((numRead = stream.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            replay.Write(buffer, 0, numRead);
                        }
                    }
                    finally
                    {
                        if (stream != null) stream.Close();
                        // The sink is reopened for append in finally so recording goes on even if
                        // the read failed.
                        this.sink = new FileStream(sinkPath, FileMode.Append, FileAccess.Write);
                    }
                }
            }

            /// <summary>Gets and sets the directory where replays are stored.</summary>
            ///
            /// <returns>String of the directory where replays are stored.</returns>
            public static String ReplayBufferDir
            {
                get
                {
                    return replayBufferDir;
                }
                set
                {
                    replayBufferDir = value;
                    // Directory.CreateDirectory does nothing if the directory already exists, so
                    // the check only guards against a file of that name.
                    if (!File.Exists(replayBufferDir)) Directory.CreateDirectory(replayBufferDir);
                }
            }

            /// <summary>
            /// This worker writes queued stream chunks into roughly one-second segment files and
            /// copies each chunk to any active recording.
            /// </summary>
            protected static void Monitor(object r)
            {
                Recorder rec = ((Recorder)r);
                int replaySeconds;
                Byte[] curArr = null;
                while (true)
                {
                    // The player lock covers the recorder check, the state check and the write to
                    // recordingSink, matching Record, which swaps the sink under the same lock.
                    lock (rec.player)
                    {
                        // The loop ends when Destroy or a reload replaces the player's recorder.
                        if (rec.player.recorder != rec)
                            break;
                        // A disconnected stream ends recording for good; a new Load creates a new
                        // recorder.
                        if ((rec.player.State & PlaybackState.PLAYBACK_DISCONNECTED) == PlaybackState.PLAYBACK_DISCONNECTED)
                            break;
                        // The chunk dequeued on the previous pass is written here, so the
                        // recording trails the replay segments by one chunk.
                        if (rec.player.recordingSink != null && curArr != null)
                            rec.player.recordingSink.Write(curArr, 0, curArr.Length);
                        // The replay length is in milliseconds and is rounded up to whole
                        // one-second segments; e.g. 20000 ms keeps 20 segments and 20500 ms keeps
                        // 21.
                        replaySeconds = (int)Math.Ceiling(rec.player.replayBufferLength / 1000d);
                    }

                    curArr = null;
                    lock (rec)
                    {
                        // Termination is checked before waiting, so a Stop that came before this
                        // point is not lost.
                        if (rec.terminated) break;
                        if (rec.mediaBytes.Count < 1)
                        {
                            // Wait releases the lock until MediaBytesReceived or Stop pulses, then
                            // the loop runs its checks again.
                            System.Threading.Monitor.Wait(rec);
                            continue;
                        }
                        else
                        {
                            curArr = rec.mediaBytes.First();
                            rec.mediaBytes.RemoveFirst();
                        }
                    }

                    lock (rec.buffers)
                    {
                        try
                        {
                            if (rec.sink != null)
                            {
                                // 10000000 ticks is one second, so each segment file holds about
                                // one second of stream bytes.
                                if (DateTime.UtcNow.Ticks - rec.sinkStart > 10000000)
                                {
                                    rec.sink.Close();
                                    rec.sink = null;
                                    // FileInfo.Length throws if the file is gone; that is caught
                                    // as an IOException below.
                                    long size = new System.IO.FileInfo(rec.sinkPath).Length;
                                    if (File.Exists(rec.sinkPath) && size > 0)
                                    {
                                        // Only non-empty segments join the replay list; empty ones
                                        // are deleted so they take no slot.
                                        rec.buffers.AddLast(rec.sinkPath);
                                    }
                                    else if (File.Exists(rec.sinkPath) && size == 0)
                                    {
                                        try
                                        {
                                            File.Delete(rec.sinkPath);
                                        }
                                        catch (IOException)
                                        {
                                        }
                                    }
                                    rec.sinkPath = null;
                                    // At least one segment is always kept, even with a replay
                                    // length of zero.
                                    rec.Compact(Math.Max(1, replaySeconds));
                                }
                            }
                            if (rec.sink == null)
                            {
                                String newSink;
                                // Random names are retried until unused, so segment files never
                                // overwrite each other.
                                do
                                {
                                    newSink = Path.Combine(replayBufferDir, Path.GetRandomFileName());
                                } while (File.Exists(newSink));
                                rec.sink = new FileStream(newSink, FileMode.OpenOrCreate, FileAccess.ReadWrite);
                                rec.sinkPath = newSink;
                                rec.sinkStart = DateTime.UtcNow.Ticks;
                            }
                            rec.sink.Write(curArr, 0, curArr.Length);
                        }
                        catch (IOException ioe)
                        {
                            Console.WriteLine(ioe);
                        }
                    }
                }

                // On exit the open segment is closed and, if non-empty, listed, only to be removed
                // by Compact(0) below.
                lock (rec.buffers)
                {
                    if (rec.sink != null)
                    {
                        rec.sink.Close();
                        rec.sink = null;
                        long size = new System.IO.FileInfo(rec.sinkPath).Length;
                        if (File.Exists(rec.sinkPath) && size > 0)
                        {
                            rec.buffers.AddLast(rec.sinkPath);
                        }
                        else if (File.Exists(rec.sinkPath) && size == 0)
                        {
                            try
                            {
                                File.Delete(rec.sinkPath);
                            }
                            catch (IOException)
                            {
                            }
                        }
                    }
                    rec.sink = null;
                    rec.sinkPath = null;
                }
                // All replay segments are deleted when the recorder ends, so replay data does not
                // outlive the recorder.
                rec.Compact(0);
            }

            public void Start()
            {
                this.thread.Start(this);
            }

            public void Stop()
            {
                lock (this)
                {
                    this.terminated = true;
                    // Pulse wakes the worker if it is waiting on an empty queue so it can see the
                    // flag.
                    System.Threading.Monitor.Pulse(this);
                }
            }

            public void MediaBytesReceived(byte[] arr)
            {
                lock (this)
                {
                    // Chunks are queued without limit; if the worker falls behind, memory grows
                    // with the backlog.
                    mediaBytes.AddLast(arr);
                    // Pulse wakes the worker waiting on this object; the add and the pulse are
                    // under the same lock so the wakeup is not missed.
                    System.Threading.Monitor.Pulse(this);
                }
            }
        }

        /// <summary>
        /// Wrapper around the license data passed to the native player.
        /// </summary>
        public class License
        {
            /// <summary>The license data.</summary>
            private byte[] data;
            
            /// <summary>
            /// Populate a wrapper with the license read from the file.
            /// </summary>
            ///
            /// <param name="file">
            /// Path of license on local file system.
            /// </param>
            public License(String file) { this.File = file; }

            /// <summary>
            /// Store the license data in a wrapper object.
            /// </summary>
            ///
            /// <param name="dat">
            /// Byte array of the license data.
            /// </param>
            public License(byte[] dat) { this.Data = dat; }


            /// <summary>
            /// Indicates to the wrapper what file to read from to populate itself.
            /// </summary>
            public String File
            {
                set
                {
                    try
                    {
                        // The file is opened in the default share mode, so a license file held
                        // open elsewhere may fail to load.
                        System.IO.FileStream fIS = System.IO.File.Open(value, System.IO.FileMode.Open);
                        this.data = new byte[fIS.Length];
                        // A single Read may return fewer bytes than asked; the return value is not
                        // checked.
                        fIS.Read(this.data, 0, this.data.Length);
                        fIS.Close();
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.ToString());
                        // Any failure, not just a missing file, is reported as a LicenseException
                        // naming the path.
                        throw new LicenseException("Could not open specified file (" + value + ")!");
                    }
                }
            }
            /// <summary>
            /// The raw byte array containing the license, also settable by the client,
            /// but only if they know what they are doing.
            /// </summary>
            public byte[] Data
            {
                // Only this assembly can read the bytes back; clients may set them but not get
                // them.
                internal get 
                { 
                    return data; 
                }

                set 
                { 
                    this.data = value; 
                }
            }
        }

        public bool isLicenseExpired()
        {
            // This checks the native library's license state; it takes no player handle.
            return NativeMethods.AVIsLicenseExpired();
        }

        /// <summary>
        /// Primary constructor for a player that supplies only a handler for the video stream.
        /// </summary>
        ///
        /// <param name="lic">
        /// The license data that this player is required to know.
        /// </param>
        ///
        /// <param name="vid">
        /// The video receiving instance.
        /// </param>
        /// 
        /// <param name="sr">
        /// The state receiver for the player.
        /// </param>
        ///
        public Player(License lic, IVideoReceiver vid , IStateReceiver sr=null)
        {
            // StateReceiver must be set before init, since init only builds the state monitor when
            // a receiver is present.
            this.StateReceiver = sr;
            // Each flag tells AVInit whether to register the callback for that data type; a null
            // receiver disables its callback.
            init(lic == null ? null : lic.Data, vid == null ? false : true, false, false, false, false, false, false);
            // The receiver is assigned after AVInit, so a callback that arrives during init finds
            // no receiver and is dropped.
            this.video = vid;
        }

        public Player(License lic, IVideoReceiver2 vid, IStateReceiver sr = null)
        {
            this.StateReceiver = sr;
            // IVideoReceiver2 uses only the frame-ready callback; the plain video callback is
            // turned off.
            init(lic == null ? null : lic.Data, false, false, false, false, false, false, vid == null ? false : true);
            this.frameReady = vid;
        }


        public Player(License lic, IVideoReceiver vid, IDataReceiver aud, IStateReceiver sr = null)
            : this(lic, vid, null)
        {
            this.StateReceiver = sr;
            // The native player from the chained constructor is destroyed before this second
            // init replaces avHandle.
            NativeMethods.AVDestroy(this.avHandle);
            init(lic == null ? null : lic.Data, vid == null ? false : true, aud == null ? false : true, false, false, false, false, false);
            this.video = vid; this.audio = aud;
        }

        public Player(License lic, IVideoReceiver2 vid, IDataReceiver aud, IStateReceiver sr = null)
            : this(lic, vid, null)
        {
            this.StateReceiver = sr;
            NativeMethods.AVDestroy(this.avHandle);
            init(lic == null ? null : lic.Data, false, aud == null ? false : true, false, false, false, false, vid == null ? false : true);
            this.frameReady = vid; 
            this.audio = aud;
        }


        public Player(License lic, IVideoReceiver vid, IDataReceiver aud, IParsedReceiver pklv, IAnnotationReceiver ann = null, IStateReceiver sr = null)
        {
            this.StateReceiver = sr;
            init(lic == null ? null : lic.Data, vid == null ? false : true, aud == null ? false : true, pklv == null ? false : true, false, ann == null ? false : true, false, false);
            // meta is left null; this overload takes no metadata receiver.
            this.video = vid; this.audio = aud; this.klv = pklv; this.annot = ann; this.meta = null;
        }

        public Player(License lic, IVideoReceiver2 vid, IDataReceiver aud, IParsedReceiver pklv, IAnnotationReceiver ann = null, IStateReceiver sr = null)
        {
            this.StateReceiver = sr;
            init(lic == null ? null : lic.Data, false, aud == null ? false : true, pklv == null ? false : true, false, ann == null ? false : true, false, vid == null ? false : true);
            this.frameReady = vid; this.audio = aud; this.klv = pklv; this.annot = ann; this.meta = null;
        }


        public Player(License lic, IVideoReceiver vid, IDataReceiver aud, IParsedReceiver pklv, IMetadataReceiver mr, IAnnotationReceiver ann = null, IStateReceiver sr = null)
        {
            this.StateReceiver = sr;
            // The metadata flag is set only when a metadata receiver is given.
            init(lic == null ? null : lic.Data, vid == null ? false : true, aud == null ? false : true, pklv == null ? false : true, false, ann == null ? false : true, mr==null ? false : true, false);
            this.video = vid; this.audio = aud; this.klv = pklv; this.annot = ann; this.meta = mr;
        }


        public Player(License lic, IVideoReceiver2 vid, IDataReceiver aud, IParsedReceiver pklv, IMetadataReceiver mr, IAnnotationReceiver ann = null, IStateReceiver sr = null)
        {
            this.StateReceiver = sr;
            init(lic == null ? null : lic.Data, false, aud == null ? false : true, pklv == null ? false : true, false, ann == null ? false : true, mr == null ? false : true, vid == null ? false : true);
            this.frameReady = vid; this.audio = aud; this.klv = pklv; this.annot = ann; this.meta = mr;
        }

        public Player(License lic, IVideoReceiver vid, IDataReceiver aud, IDataReceiver rklv, IAnnotationReceiver ann, IStateReceiver sr = null)
        {
            this.StateReceiver = sr;
            // Raw KLV and parsed KLV are exclusive per constructor; this one enables only raw.
            init(lic == null ? null : lic.Data, vid == null ? false : true, aud == null ? false : true, false, rklv == null ? false : true, ann == null ? false : true, false, false);
            this.video = vid; this.audio = aud; this.annot = ann; this.raw_klv = rklv; this.meta = null;
        }

        public Player(License lic, IVideoReceiver2 vid, IDataReceiver aud, IDataReceiver rklv, IAnnotationReceiver ann, IStateReceiver sr = null)
        {
            this.StateReceiver = sr;
            init(lic == null ? null : lic.Data, false, aud == null ? false : true, false, rklv == null ? false : true, ann == null ? false : true, false, vid == null ? false : true);
            this.frameReady = vid; this.audio = aud; this.annot = ann; this.raw_klv = rklv; this.meta = null;
        }


        public Player(License lic, IVideoReceiver vid, IDataReceiver aud, IDataReceiver rklv, IMetadataReceiver mr, IAnnotationReceiver ann, IStateReceiver sr = null)
        {
            this.StateReceiver = sr;
            init(lic == null ? null : lic.Data, vid == null ? false : true, aud == null ? false : true, false, rklv == null ? false : true, ann == null ? false : true, mr==null ? false : true, false);
            this.video = vid; this.audio = aud; this.annot = ann; this.raw_klv = rklv; this.meta = mr;
        }

        public Player(License lic, IVideoReceiver2 vid, IDataReceiver aud, IDataReceiver rklv, IMetadataReceiver mr, IAnnotationReceiver ann, IStateReceiver sr = null)
        {
            this.StateReceiver = sr;
            init(lic == null ? null : lic.Data, false, aud == null ? false : true, false, rklv == null ? false : true, ann == null ? false : true, mr == null ? false : true, vid == null ? false : true);
            this.frameReady = vid; this.audio = aud; this.annot = ann; this.raw_klv = rklv; this.meta = mr;
        }


        /// <summary>
        /// Destructor deconstructs the owned native player.
        /// </summary>
        ~Player()
        {
            // Any player still holding a native handle is destroyed here, loaded or not.
            if (!Destroyed) Destroy();
        }

        private void init()
        {
            // The delegate is kept in a field so the garbage collector does not reclaim it while
            // native code still holds the callback pointer.
            this.avCallback = new av_callback(Callback);
            // One delegate serves every data type; Callback switches on the type code passed by
            // the native side.
            this.avHandle = NativeMethods.AVInit(this.license, this.license != null ? this.license.Length : 0, bVid ? avCallback : null, bAud ? avCallback : null, bPKlv ? avCallback : null,
                bRKlv ? avCallback : null, bAnnot ? avCallback : null, bMeta ? avCallback : null, bFrameReady ? avCallback : null);
            // The log delegate is also held in a field so it stays alive for the native log hook.
            this.avLogCallback = new av_log_callback(LogCallback);
            // The log hook is global; the last player to init receives every player's log
            // messages.
            NativeMethods.AvLogHookInit(avLogCallback);
            // The monitor is only created when a state receiver is set; otherwise mon stays null.
            if (this.StateReceiver != null)
                this.mon = new StateMonitor(this);
            if (this.mon != null)
                this.mon.Start();
            // The replay buffer defaults to 20000 ms, about 20 one-second segments.
            this.replayBufferLength = 20000;
            this.recordingSink = null;
            // The streaming-bytes hook is always registered, so every player feeds the recorder
            // when one exists.
            NativeMethods.AVHookInit(this.avHandle, AvCallTypes.AVCALL_STREAMING_BYTES, this.avCallback);
        }

        private void init(byte[] lic, bool vid, bool aud, bool pklv, bool rklv, bool annot, bool meta, bool frameReady)
        {
            // The license is stored so a later init from Load or Duplicate can pass it again.
            this.license = lic;
            this.bVid = vid;
            this.bAud = aud;
            this.bPKlv = pklv;
            this.bRKlv = rklv;
            this.bAnnot = annot;
            this.bMeta = meta;
            this.bFrameReady = frameReady;
            init();
            // A zero handle means AVInit failed; it is reported as a license failure whatever the
            // cause.
            if (this.avHandle == IntPtr.Zero)
            {
                // lic is a byte array, so the message shows its type name rather than its
                // contents.
                throw new LicenseException("License " + lic + " specifies an invalid or missing license!");
            }
        }

        /// <summary>
        /// Sets the frame window.
        /// </summary>
        ///
        /// <returns></returns>
        public Boolean SetFrameWindow(Rectangle sourceRegion, Size outputSize)
        {
            // Rectangle gives x, y, width, height in that order, matching the native signature
            // rather than the documented x, y, h, w order.
            return NativeMethods.AVSetFrameWindow(this.avHandle, sourceRegion.X, sourceRegion.Y, sourceRegion.Width, sourceRegion.Height, outputSize.Width, outputSize.Height);
        }
        /// <summary>
        /// Clear the previously set frame window.
        /// </summary>
        ///
        /// <see cref="Player.SetFrameWindow"/>
        public void ClearFrameWindow()
        {
            NativeMethods.AVClearFrameWindow(this.avHandle);
        }
        
        /// <summary>Returns the source region and output size of the frame window.</summary>
        public void GetFrameWindow(out Rectangle sourceRegion, out Size outputSize)
        {
            sourceRegion = new Rectangle();
            sourceRegion.X = NativeMethods.AVGetFrameWindowX(this.avHandle);
            sourceRegion.Y = NativeMethods.AVGetFrameWindowY(this.avHandle);
            sourceRegion.Width = NativeMethods.AVGetFrameWindowWidth(this.avHandle);
            sourceRegion.Height = NativeMethods.AVGetFrameWindowHeight(this.avHandle);

            outputSize = new Size();
            outputSize.Width = NativeMethods.AVGetFrameWindowOutputWidth(this.avHandle);
            outputSize.Height = NativeMethods.AVGetFrameWindowOutputHeight(this.avHandle);
        }


        /// <summary>
        /// Indicates to the player what frames can be skipped to optimize for speed.
        /// <see cref="FrameSkip"/>
        /// </summary>
        public FrameSkip FrameSkip
        {
            set
            {
                NativeMethods.AVSetFrameSkip(this.avHandle, value);
            }
            get
            {
                return NativeMethods.AVGetFrameSkip(this.avHandle);
            }
        }

        /// <summary>
        /// Indicates whether the player can drop frames, using
        /// the most recent receive frame semantics, if the player cannot keep up with
        /// the nominal frame rate.
        /// <see cref="Player.FrameSkip"/>
        /// </summary>
        public Boolean FrameDrop
        {
            set
            {
                NativeMethods.AVSetFrameDropEnabled(this.avHandle, value);
            }
            get
            {
                return NativeMethods.AVGetFrameDropEnabled(this.avHandle);
            }
        }

        /// <summary>
        /// Gets and sets the hint telling the player that raw frames rather than
        /// windowed frames will be accessed.
        /// </summary>
        public Boolean PreferRawFrameAccessHint
        {
            get
            {
                // Any native value other than 1 reads as false.
                return NativeMethods.AVGetFrameAccessHint(this.avHandle) == 1;
            }
            set
            {
                NativeMethods.AVSetFrameAccessHint(this.avHandle, value ? 1 : 0);
            }
        }

        /// <summary>
        /// Enables support for trick play by retaining frames for later
        /// replay. May be resource intensive.
        /// </summary>
        ///
        /// <param name="e">
        /// True to enable support.
        /// </param>
        ///
        /// <see cref="IsTrickplayEnabled"/>
        /// <see cref="SetTrickplayBufferSize"/>
        public void SetTrickplayEnabled(Boolean e)
        {
            NativeMethods.AVSetTrickplayEnabled(this.avHandle, e);
        }

        /// <summary>
        /// Check to see if trickplay is enabled.
        /// </summary>
        ///
        /// <returns>
        /// True if trickplay is enabled.
        /// </returns>
        ///
        /// <see cref="SetTrickplayEnabled"/>
        /// <see cref="SetTrickplayBufferSize"/>
        public Boolean IsTrickplayEnabled()
        {
            return NativeMethods.AVIsTrickplayEnabled(this.avHandle);
        }

        /// <summary>
        /// When trickplay is enabled, indicates how large of a rewind buffer
        /// to retain.
        /// </summary>
        ///
        /// <param name="s">
        /// The size, in bytes, of the trickplay buffer.
        /// </param>
        ///
        /// <see cref="SetTrickplayEnabled"/>
        /// <see cref="IsTrickplayEnabled"/>
        public void SetTrickplayBufferSize(long s)
        {
            NativeMethods.AVSetTrickplayBufferSize(this.avHandle, s);
        }

        /// <summary>
        /// The handle may change on Load, so callers must read it again rather than keep it.
        /// </summary>
        internal IntPtr Handle { get { return this.avHandle; } }

        /// <summary>
        /// Public access to the state delivery framework.
        /// </summary>
        ///
        /// <returns>
        /// IstateReceiver interface to receive state information.
        /// </returns>
        public IStateReceiver StateReceiver { get { return this.stateReceiver; } set { this.stateReceiver = value; } }

        /// <summary>Return the mixer structure.</summary>
        public Mixer AnnotationMixer
        {
            get
            {
                if (this.annoMixer != null)
                    return this.annoMixer;
                // The mixer is created lazily and kept, so its Player reference stays this
                // instance across reloads.
                return this.annoMixer = new Mixer(this);
            }
        }

        /// <summary>
        /// Destroy the player.
        /// </summary>
        public void Destroy()
        {
            // Locking the player makes the monitor and recorder threads, which test their
            // references under the same lock, exit on their next pass.
            lock(this)
            {
                if (this.mon != null)
                {
                    // Clearing mon rather than aborting lets the monitor thread exit by itself on
                    // its next check.
                    this.mon = null;
                }
                if (this.recordingSink != null)
                {
                    this.recordingSink.Close();
                    this.recordingSink = null;
                    // The replay length is zeroed only when a recording sink was open.
                    this.replayBufferLength = 0;
                }
                if (this.recorder != null)
                {
                    // Stop wakes the recorder so it can see it is no longer the player's recorder
                    // and clean up its segments.
                    this.recorder.Stop(); 
                    this.recorder = null;
                }
                // The native player is destroyed under the lock so no monitor poll uses the handle
                // mid-destroy.
                NativeMethods.AVDestroy(this.avHandle);
                // Zeroing the handle is what Destroyed and State check to know the player is gone.
                this.avHandle = IntPtr.Zero;
            }
        }

        public Boolean Load(String loc, Boolean bCacheMetaIfAvail = false, Boolean separateKLVProcessor = false, int timeout = 5000)
        {
            if (Loaded)
            {
                // Trick play settings are read from the old handle before Destroy, since they
                // would be lost with it.
                bool trick = this.IsTrickplayEnabled();
                long trickSize = NativeMethods.AVGetTrickplayBufferSize(avHandle);
                // Reloading destroys and rebuilds the native player instead of reusing the loaded
                // one.
                Destroy();
                this.init();
                this.SetTrickplayEnabled(trick);
                this.SetTrickplayBufferSize(trickSize);
                // After a reload the raw frame access hint is always set true, even if the client
                // had cleared it.
                this.PreferRawFrameAccessHint = true;
            }
            else if (this.Destroyed) this.init(); // called by dup; avoid redundant init call

            // AVLoad blocks until the source is ready or the timeout in milliseconds passes.
            Boolean result = NativeMethods.AVLoad(this.avHandle, loc, separateKLVProcessor, timeout);
            if (result)
            {
                if (System.Text.RegularExpressions.Regex.IsMatch(loc, @"udp\:\/\/([\d\.]+)?\:\d+"))
                {
                    this.recorder = new Recorder(this);
                    this.recorder.Start();
                }

                Boolean hasMeta = false;
                // hasMeta becomes true whenever there is at least one track, whatever its type.
                foreach (ITrackInfo info in this.TrackInfo)
                {
                    TrackType type = info.Type;
                    hasMeta = true;
                }

                if (bCacheMetaIfAvail && hasMeta)
                {
                    // While this flag is set, Callback does not deliver parsed KLV, metadata or
                    // empty annotation events, and watches for the stop condition.
                    this.bDoNotConveyMeta = true;
                    // Each AVHookInit returns the previous hook, so it can be restored after the
                    // pre-scan; null removes a hook, and the metadata hook stays when metadata is
                    // wanted so its stop check can run.
                    av_callback v = NativeMethods.AVHookInit(this.avHandle, Player.AvCallTypes.AVCALL_VIDEO, null);
                    av_callback a = NativeMethods.AVHookInit(this.avHandle, Player.AvCallTypes.AVCALL_AUDIO, null);
                    av_callback r = NativeMethods.AVHookInit(this.avHandle, Player.AvCallTypes.AVCALL_DATA_RAW, null);
                    av_callback d = NativeMethods.AVHookInit(this.avHandle, Player.AvCallTypes.AVCALL_METADATA, this.bMeta ? this.avCallback : null);
                    // Playback runs until Stop is called, on corner point data or after five
                    // seconds of stream time.
                    this.Play();
                    while (!this.Stopped)
                    {
                        if (this.PositionInfo.Current - this.PositionInfo.Start >= 5000000000)
                            this.Stop();
                        Thread.Sleep(30);
                    }
                    this.bDoNotConveyMeta = false;
                    // The original hooks are restored in the same types they were removed from.
                    NativeMethods.AVHookInit(this.avHandle, Player.AvCallTypes.AVCALL_VIDEO, v);
                    NativeMethods.AVHookInit(this.avHandle, Player.AvCallTypes.AVCALL_AUDIO, a);
                    NativeMethods.AVHookInit(this.avHandle, Player.AvCallTypes.AVCALL_DATA_RAW, r);
                    NativeMethods.AVHookInit(this.avHandle, Player.AvCallTypes.AVCALL_METADATA, d);
                }

                if (this.bAnnot)
                {
                    // The annotation hook is registered only after load; AVInit does not receive
                    // it.
                    NativeMethods.AVHookInit(this.avHandle, AvCallTypes.AVCALL_ANNOTATION, this.avCallback);
                }

                if (result)
                {
                    // The bitmap is sized from the loaded stream's video dimensions.
                    this.bmpToSend = new Bitmap(this.VideoInfo.Width, this.VideoInfo.Height, PixelFormat.Format24bppRgb);
                }
            }

            return result;
        }
        
        internal Boolean Load(Player who)
        {
            // This copies load state from the other player's handle, which must still be loaded
            // and not destroyed.
            Boolean result = NativeMethods.AVLoadFromPrior(this.avHandle, who.avHandle);
            if (result)
            {
                this.bmpToSend = new Bitmap(this.VideoInfo.Width, this.VideoInfo.Height, PixelFormat.Format24bppRgb);
            }

            if(this.StateReceiver != null)
            {
                // The monitor is created here rather than in init so a duplicated player reports
                // state once loaded.
                this.mon = new StateMonitor(this);
                this.mon.StateReceiver = this.StateReceiver;
                this.mon.Start(); 
            }
            return result;
        }

        /// <summary>Duplicate the player using the same configuration as this player except for directing the output to the supplied receivers.</summary>
        public Player Duplicate(IVideoReceiver vid, IDataReceiver aud = null, IDataReceiver rklv = null, IAnnotationReceiver ann = null, IStateReceiver sr = null)
        {
            if (Loaded)
            {
                // The license bytes come from this player, so the duplicate uses the same license.
                License lic = new License(license);
                Player ret = new Player(lic, vid, aud, rklv, ann, sr);
                // On a failed load the new player is not destroyed before null is returned.
                if (ret.Load(this))
                    return ret;
            }

            return null;
        }

        /// <summary>
        /// Returns whether the player has been destroyed.
        /// </summary>
        public Boolean Destroyed
        {
            get
            {
                // This tests only whether the handle is zero, so an init that failed but did not
                // throw also counts as destroyed.
                return this.avHandle == IntPtr.Zero;
            }
        }

        /// <summary>
        /// Returns whether the player is ready to start playing.
        /// </summary>
        /// <remarks>
        /// This should only be called after Load() has returned,
        /// prior to that point it has not been established that
        /// this condition holds.  Therefor this method is not useful
        /// during the loading phase.
        /// </remarks>
        public Boolean Loaded
        {
            get
            {
                // The handle is checked first so a destroyed player never calls into native code.
                return this.avHandle != IntPtr.Zero && NativeMethods.AVLoaded(this.avHandle);
            }
        }

        /// <summary>
        /// Gets the player state.
        /// <see cref="PlaybackState"/>
        /// </summary>
        ///
        /// <returns>
        /// The state of the player, or PLAYBACK_UNLOADED if the player has been destroyed.
        /// </returns>
        public PlaybackState State
        {
            get 
            {
                // After Destroy this returns PLAYBACK_UNLOADED without touching native code, which
                // the monitor and recorder rely on.
                return (this.avHandle == IntPtr.Zero) ? PlaybackState.PLAYBACK_UNLOADED : NativeMethods.AVState(this.avHandle); 
            }
        }

        /// <summary>
        /// Indicates to the native player to start play back of the current stream.
        /// </summary>
        public void Play()
        {
            NativeMethods.AVPlay(this.avHandle);
        }

        /// <summary>
        /// Indicates to the native player to stop play back
        /// </summary>
        public void Stop()
        {
            NativeMethods.AVStop(this.avHandle);
        }

        /// <summary>
        /// Returns whether the player has stopped playing.
        /// </summary>
        public Boolean Stopped
        {
            get
            {
                return NativeMethods.AVStopped(this.avHandle);
            }
        }

        /// <summary>
        /// Indicates to the native player to pause the stream at the
        /// current playback position.
        /// </summary>
        public void Pause()
        {
            NativeMethods.AVPause(this.avHandle);
        }

        /// <summary>
        /// Returns whether the player is paused.
        /// </summary>
        public Boolean Paused
        {
            get
            {
                return NativeMethods.AVPaused(this.avHandle);
            }
        }

        /// <summary>
        /// Indicates to the native player to continue along in it's playback
        /// from a paused state.
        /// </summary>
        public void Continue()
        {
            NativeMethods.AVContinue(this.avHandle);
        }

        /// <summary>
        /// Indicates to the native player to seek to a given position.
        /// </summary>
        public long Seek(Int64 whereto)
        {
            return this.Seek(whereto, false);
        }

        /// <summary>
        /// Indicates to the native player to seek to a given position.
        /// </summary>
        public long Seek(Int64 whereto, Boolean precise)
        {
            // Positions are integer nanoseconds; precise false seeks to the nearest key frame.
            return NativeMethods.AVSeek(this.avHandle, whereto, precise);
        }

        /// <summary>
        /// Indicates to the native player to play forward at a faster rate.
        /// </summary>
        ///
        /// <returns>
        /// The speed in multples of playback.
        /// </returns>
        public double FastFwd()
        {
            return NativeMethods.AVFaster(this.avHandle, true);
        }

        /// <summary>
        /// Indicates to the native player to play in reverse at a faster rate.
        /// Reverse version of <see cref="FastFwd"/>.
        /// </summary>
        ///
        /// <returns>
        /// The reverse speed multiple
        /// </returns>
        /// 
        public double FastRev()
        {
            return NativeMethods.AVFaster(this.avHandle, false);
        }

        /// <summary>
        /// Indicates to the native player to step forward one frame.  The opposite
        /// is <see cref="StepRev"/>.
        /// </summary>
        public void StepFwd()
        {
            NativeMethods.AVStep(this.avHandle, true);
        }

        /// <summary>
        /// Indicates to the native player to step back one frame.  The opposite
        /// is <see cref="StepFwd"/>
        /// </summary>
        public void StepRev()
        {
            NativeMethods.AVStep(this.avHandle, false);
        }

        /// <summary>
        /// Indicates to the native player to play in forward direction at a
        /// lesser rate.
        /// </summary>
        ///
        /// <returns>
        /// The factor by which the playback speed is multiplied
        /// </returns>
        public double SlowFwd()
        {
            return NativeMethods.AVSlower(this.avHandle, true);
        }

        /// <summary>
        /// Indicates to the native player to play in reverse direction at
        /// a lesser speed.
        /// </summary>
        ///
        /// <returns>
        /// The factor by which the playback speed is multiplied
        /// </returns>
        public double SlowRev()
        {
            return NativeMethods.AVSlower(this.avHandle, false);
        }

        /// <summary>
        /// Gets and sets the playback rate directly.  Negative indicates
        /// reverse playback, and the playback rate is a multiple of normal
        /// of 1.0.
        /// </summary>
        public double Rate
        {
            get
            {
                return NativeMethods.AVGetRate(this.avHandle);
            }
            set
            {
                NativeMethods.AVSetRate(this.avHandle, value);
            }
        }

        /// <summary>
        /// Request the native player to prepare a copy of the currently playing
        /// stream on the local file system from now until the time specified
        /// by the subsequent EndSlice() method.
        /// </summary>
        ///
        /// <param name="dest">URL of the destination to slice the stream into.</param>
        ///
        /// <see cref="EndSlice"/>
        public void BeginSlice(String dest)
        {
            NativeMethods.AVBeginSlice(this.avHandle, dest);
        }

        /// <summary>
        /// End a slicing job, see BeginSlice.
        /// </summary>
        ///
        /// <see cref="BeginSlice"/>
        public void EndSlice()
        {
            NativeMethods.AVEndSlice(this.avHandle);
        }

        /// <summary>
        /// Request the native player to prepare a copy of the currently playing
        /// stream on the local file system from given start time to given end time.
        /// </summary>
        ///
        /// <param name="dest">
        /// URL of the destination to slice the stream into.
        /// </param>
        ///
        /// <param name="startTime">
        /// The start time of the slice.
        /// </param>
        ///
        /// <param name="endTime">
        /// The end time of the slice.
        /// </param>
        ///
        /// <param name="exact">
        /// Whether the times are to be considered inclusive.
        /// </param>
        ///
        /// <see cref="BeginSlice"/>
        public void Slice(String dest, long startTime, long endTime, Boolean exact = false)
        {
           // The times are cut to int, so values beyond Int32.MaxValue overflow.
           NativeMethods.AVSlice(this.avHandle, dest, (int)startTime, (int)endTime, exact);
        }

        /// <summary>
        /// Request the native player to take a still snapshot of the currently playing
        /// stream on the current frame and write that to a file.
        /// </summary>
        ///
        /// <param name="dest">The file to write the snapshot to.</param>
        public void Snap(String dest)
        {
            NativeMethods.AVSnap(this.avHandle, dest, null);
        }

        public void Snap(String dest, double[] cornerLatLon)
        {
            NativeMethods.AVSnap(this.avHandle, dest, cornerLatLon);
        }

        /// <summary>
        /// Request the native video to dump the current frame in a Bitmap object.  
        /// </summary>
        ///
        /// <params name="output">Output, a Bitmap.</params>
        ///
        /// <returns>Bool - True if the input Bitmap was used or no frame was ready, false if the output is newly allocated.</returns>
        public bool GetFrame(Bitmap input, out Bitmap output)
        {
            // The frame lock is held across read and copy, so the native side cannot change the
            // frame mid-copy.
            NativeMethods.AVAcquireFrameLock(this.avHandle);
            try
            {
                // The width and height out-parameters need native memory, since AVGetFrame writes
                // through raw pointers.
                IntPtr width = Marshal.AllocHGlobal(4);
                IntPtr height = Marshal.AllocHGlobal(4);
                IntPtr pFrame;
                int w, h;
                try
                {
                    pFrame = NativeMethods.AVGetFrame(this.avHandle, width, height);
                    // With no frame ready, output is null and true is returned, the same result as
                    // reusing the input.
                    if (pFrame == IntPtr.Zero)
                    {
                        // no frame ready
                        output = null;
                        return true;
                    }
                    w = Marshal.ReadInt32(width);
                    h = Marshal.ReadInt32(height);
                }
                finally
                {
                    Marshal.FreeHGlobal(width);
                    Marshal.FreeHGlobal(height);
                }

                // The input bitmap is reused only when its size matches the frame exactly;
                // otherwise a new one is allocated.
                if (input == null || input.Width != w || input.Height != h)
                {
                    output = new Bitmap(w, h, PixelFormat.Format24bppRgb);
                }
                else output = input;

                BitmapData bitmapData = null;
                try
                {
                    bitmapData = output.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);

                    // The frame has rows of exactly w * 3 bytes, so each row is copied into its
                    // possibly padded bitmap row.
                    for (int row = 0; row < h; row++)
                        NativeMethods.CopyMemory(IntPtr.Add(bitmapData.Scan0, row * bitmapData.Stride), IntPtr.Add(pFrame, row * w * 3), w * 3);
                    // True means the caller's bitmap was filled; false means output is a new
                    // bitmap the caller now owns.
                    return output == input;
                }
                catch (Exception e)
                {
                    System.Diagnostics.Trace.WriteLine(e.ToString());
                    // A failed copy still returns the usual reuse flag, so callers cannot tell a
                    // failed copy from a good one.
                    return output == input;
                }
                finally
                {
                    if (bitmapData != null)
                        output.UnlockBits(bitmapData);
                }
            }
            finally
            {
                NativeMethods.AVReleaseFrameLock(this.avHandle);
            }
        }

        /// <summary>
        /// Request the native video to dump the current frame in a byte buffer. 
        /// </summary>
        ///
        /// <params name="rgb24">
        /// Native pointer to writable buffer, or zero to allocate a new one.
        /// Free it by passing to ReleaseFramePointer().
        /// </params>
        ///
        /// <params name="bufSize">
        /// On input, the size of rgb24. On output, the size of the internal frame.
        /// </params>
        ///
        /// <params name="width">
        /// On output, the width of the frame in pixels.
        /// </params>
        ///
        /// <params name="height">
        /// On output, the height of the frame in pixels. 
        /// </params>
        ///
        /// <returns>
        /// True if the output is reallocated or no frame was ready, or false if the input <paramref name="rgb24"/> was used.
        /// </returns>
        ///
        public bool GetFrame(ref IntPtr rgb24, ref int bufSize, out int width, out int height)
        {
            NativeMethods.AVAcquireFrameLock(this.avHandle);
            try
            {
                IntPtr wPtr = Marshal.AllocHGlobal(4);
                IntPtr hPtr = Marshal.AllocHGlobal(4);
                IntPtr pFrame;
                try
                {
                    pFrame = NativeMethods.AVGetFrame(this.avHandle, wPtr, hPtr);
                    // Width and height are read before the null check, so they are set even when
                    // no frame is ready.
                    width = Marshal.ReadInt32(wPtr);
                    height = Marshal.ReadInt32(hPtr);

                    if (pFrame == IntPtr.Zero)
                    {
                        // no frame ready
                        if (rgb24 != IntPtr.Zero)
                        {
                            // A caller buffer is dropped without being freed when no frame is
                            // ready; the caller must keep its own reference to free it.
                            rgb24 = IntPtr.Zero;
                        }
                        bufSize = 0;
                        return true;
                    }
                }
                finally
                {
                    Marshal.FreeHGlobal(wPtr);
                    Marshal.FreeHGlobal(hPtr);
                }

                bool realloc = false;
                // The buffer is reused only if it holds a full 24-bit frame; e.g. 640 x 480 needs
                // 921600 bytes.
                if (rgb24 == IntPtr.Zero || bufSize < 3 * width * height)
                {
                    // The old buffer is not freed when replaced; the caller must release it with
                    // ReleaseFramePointer.
                    rgb24 = Marshal.AllocHGlobal(3 * width * height);
                    bufSize = 3 * width * height;
                    realloc = true;
                }

                NativeMethods.CopyMemory(rgb24, pFrame, width * height * 3);
                // True means rgb24 now points to a new buffer that the caller must free with
                // ReleaseFramePointer.
                return realloc;
            }
            finally
            {
                NativeMethods.AVReleaseFrameLock(this.avHandle);
            }
        }

        /// <summary>Request the native video to dump the current frame in a WriteableBitmap object.</summary>
        ///
        /// <params name="output">Output, a WriteableBitmap.</params>
        ///
        /// <returns>Bool - True if the input bitmap was used or no frame was ready, false if the output is newly allocated.</returns>
        public bool GetFrame(System.Windows.Media.Imaging.WriteableBitmap input, out System.Windows.Media.Imaging.WriteableBitmap output)
        {
            NativeMethods.AVAcquireFrameLock(this.avHandle);
            try
            {
                IntPtr width = Marshal.AllocHGlobal(4);
                IntPtr height = Marshal.AllocHGlobal(4);
                IntPtr pFrame;
                int w, h;
                try
                {
                    pFrame = NativeMethods.AVGetFrame(this.avHandle, width, height);
                    if (pFrame == IntPtr.Zero)
                    {
                        // no frame ready
                        output = null;
                        return true;
                    }
                    w = Marshal.ReadInt32(width);
                    h = Marshal.ReadInt32(height);
                }
                finally
                {
                    Marshal.FreeHGlobal(width);
                    Marshal.FreeHGlobal(height);
                }

                if (input == null || input.PixelWidth != w || input.PixelHeight != h)
                {
                    // The new bitmap uses 1 DPI and Bgr24 to match the 24-bit frame layout.
                    output = new System.Windows.Media.Imaging.WriteableBitmap(w, h, 1, 1, System.Windows.Media.PixelFormats.Bgr24, null);
                }
                else output = input;

                // Stride is w * 3 with no row padding; e.g. 640 wide gives 1920 bytes per row.
                output.WritePixels(new System.Windows.Int32Rect(0, 0, w, h), pFrame, w * 3 * h, w * 3);
                return (output == input);
            }
            finally
            {
                NativeMethods.AVReleaseFrameLock(this.avHandle);
            }
        }

        /// <summary>
        /// Request raw video data from the native video.
        /// </summary>
        ///
        /// <param name="consumer">
        /// The code that will handle the data which may be null to just acquire the lock.
        /// </param>
        public void AccessRawFrame(IRawFrameConsumer consumer)
        {
            NativeMethods.AVAcquireFrameLock(this.avHandle);
            try
            {
                // The raw frame is valid only while the frame lock is held, so the consumer must
                // copy what it needs before returning.
                IntPtr pFrame = NativeMethods.AVGetRawFrame(this.avHandle);
                // A null consumer just takes and releases the lock.
                if (consumer != null)
                    consumer.RawFrame(pFrame);
            }
            finally
            {
                NativeMethods.AVReleaseFrameLock(this.avHandle);
            }
        }

        /// <summary>
        /// Releases an allocated frame pointer.
        /// </summary>
        ///
        /// <param name="frameRgb24">
        /// The pointer being freed.
        /// </param>
        /// 
        public static void ReleaseFramePointer(ref IntPtr frameRgb24)
        {
            // A zero pointer is ignored, so calling this twice is harmless.
            if (frameRgb24 != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(frameRgb24);
                // The caller's pointer is zeroed so it is not freed again.
                frameRgb24 = IntPtr.Zero;
            }
        }

        /// <summary>
        /// Request dest file to be created, to record from now or from previousSeconds ago.
        /// </summary>
        ///
        /// <param name="dest">The file to create</param>
        ///
        /// <param name="previousSeconds">The previous second time range</param>
        ///
        /// <returns>False if no recorder is active, true otherwise</returns>
        ///
        /// <exception cref="IOException"></exception>
        public bool Record(String dest, int previousSeconds)
        {
            lock (this)
            {
                // Without a recorder (non-UDP sources) nothing is recorded and false is returned.
                if (this.recorder == null) return false;
                if (recordingSink != null)
                    recordingSink.Close();
                // Any earlier recording is closed first, so only one recording runs at a time.
                recordingSink = null;

                // A null dest just stops the current recording and returns true.
                if (dest != null)
                {
                    try
                    {
                        recordingSink = new FileStream(dest, FileMode.Create);
                        try
                        {
                            // Holding the buffers lock stops the recorder worker from rotating
                            // segments while they are copied.
                            lock (recorder.buffers)
                            {
                                // previousSeconds picks how many of the newest one-second segments
                                // go first, plus the open segment.
                                recorder.GetReplayBufferNoSync(recordingSink, previousSeconds);
                            }
                        }
                        catch (IOException ioe)
                        {
                            // abandon replay buffer
                            Console.WriteLine("IO error prepending replay buffer to recording");
                            Console.WriteLine(ioe);
                        }
                        // After this, the recorder worker adds each new chunk to the file while
                        // holding the player lock.
                        return true;
                    }
                    catch (IOException ioe)
                    {
                        // If the file cannot be created the sink stays null and the error goes
                        // back to the caller.
                        recordingSink = null;
                        throw ioe;
                    }
                }
                else return true;
            }
        }

        /// <summary>
        /// Gets and sets a hint to the recorder as per how long it can anticipate the replay buffer being.
        /// </summary>
        ///
        /// <returns>A long, which is the current replay buffer length in milliseconds.</returns>
        public long ReplayBufferLength
        {
            get
            {
                lock (this) { return this.replayBufferLength; }
            }
            set
            {
                // The recorder reads this under the same player lock, once per chunk, when pruning
                // segments.
                lock (this) { this.replayBufferLength = value; }
            }
        }

        /// <summary>
        /// Request the replay buffer written to a temporary file; this is only available
        /// if the current player is in UDP ingestion mode.
        /// </summary>
        ///
        /// <returns>
        /// The file name that has been generated by the replay event, or null.
        /// </returns>
        public String GetReplayBuffer()
        {
            lock (this)
            {
                return (recorder == null) ? null : recorder.GetReplayBuffer();
            }
        }

        /// <summary>
        /// Request the currrent frame as a series of red, green, and blue components and
        /// convert it into a byte buffer.
        /// </summary>
        public byte[] RGB
        {
            get
            {
                IntPtr data = NativeMethods.AVGetRGBPlane(this.avHandle);
                if (data != IntPtr.Zero)
                {
                    // The size assumes a 24-bit RGB plane at the loaded video's full size, e.g.
                    // 640 x 480 gives 921600 bytes.
                    int size = VideoInfo.Width * VideoInfo.Height * 3;
                    byte[] arr = new byte[size];
                    Marshal.Copy(data, arr, 0, size);
                    return arr;
                }
                return null;
            }
        }

        /// <summary>Get a managed buffer specification object.</summary>
        public IBufferSpecification BufferCapacity
        {
            get
            {
                // A new spec is made on each read, but it reads the handle at use time.
                return new BufferSpec(this);
            }
        }

        /// <summary>Handle the log hook.</summary>
        private void LogCallback(IntPtr avc, int level, [MarshalAs(UnmanagedType.LPStr)] String msg)
        {
            // The log file is created on the first message, so Log stays null until then.
            if (logOut == null)
            {
                String tmpLog = System.IO.Path.GetTempPath() + "\\AvDLLInterop.ff.{0}.log";
                int tmpNumber = 0;
                String tmpLogF = String.Format(tmpLog, tmpNumber);
                // The number goes up until an unused name is found, e.g. .0.log, then .1.log.
                while (System.IO.File.Exists(tmpLogF))
                {
                    tmpLogF = String.Format(tmpLog, ++tmpNumber);
                }
                this.logOut = new StreamWriter(this.logSrc = System.IO.File.Open(tmpLogF, FileMode.OpenOrCreate, FileAccess.ReadWrite));
                // The reader shares the writer's stream, so reading and writing move the same file
                // position.
                logIn = new StreamReader(logSrc);
            }

            // Newlines are removed so each native message takes exactly one line.
            logOut.WriteLine(msg.Replace("\n", ""));
            // Flushing each message keeps the file current if the process ends suddenly.
            logOut.Flush();
        }

        /// <summary>
        /// Get the name of the native log.
        /// </summary>
        ///
        /// <returns>The file name of the native log.</returns>
        public String LogFileName
        {
            get
            {
                return NativeMethods.AVLogFileName();
            }
        }

        /// <summary>
        /// Returns information about the video stream.
        /// </summary>
        ///
        /// <returns>
        /// A transient object providing properties regarding the video stream.
        /// </returns>
        public IVideoInfo VideoInfo
        {
            get
            {
                return new VideoInfoImpl(this.avHandle);
            }
        }

        /// <summary>Returns information about the audio stream.</summary>
        ///
        /// <returns>A transient object that has the audio stream info in it.</returns>
        public IAudioInfo AudioInfo
        {
            get { return new AudioInfoImpl(this.avHandle); }
        }

        /// <summary>Returns the current position of the player.</summary>
        public IPositionInfo PositionInfo
        {
            get { return new PositionInfoImpl(this.avHandle); }
        }

        /// <summary>Information about the tracks contained in the video.</summary>
        public ITrackInfo[] TrackInfo
        {
            get
            {
                // The array size comes from the native track count; each entry queries its type
                // when read.
                ITrackInfo[] ret = new ITrackInfo[NativeMethods.AVTrackCount(this.avHandle)];
                for (int i = 0; i < ret.Length; i++)
                {
                    ret[i] = new TrackInfoImpl(avHandle, i);
                }

                return ret;
            }
        }

        /// <summary>Gets the filter set for this player.</summary>
        public IFilterSet Filters
        {
            get
            {
                return new FilterSet(avHandle);
            }
        }

        /// <summary>
        /// This is the native callback.  The parameters to this function
        /// get relayed to the receivers that have been provided for each type.
        /// </summary>
        /// <params name="eType">
        /// The callback type.
        /// </params>  
        /// <params name="pFrame">
        /// The pointer to payload, to be cast per type.
        /// </params>              
        /// <params name="iSizeSpec">
        /// Size specification.
        /// </params>                         
        private void Callback(AvCallTypes eType, IntPtr pFrame, int iSizeSpec)
        {
            // handle binary types, and delegate them
            if (eType == AvCallTypes.AVCALL_AUDIO || eType == AvCallTypes.AVCALL_DATA_RAW)
            {
                // Audio and raw KLV payloads are copied to managed arrays before the native buffer
                // is released at the end.
                byte[] allo = new byte[iSizeSpec];
                Marshal.Copy(pFrame, allo, 0, iSizeSpec);
                if (eType == AvCallTypes.AVCALL_AUDIO && this.audio != null)
                    this.audio.Receive(allo);
                if (eType == AvCallTypes.AVCALL_DATA_RAW && this.raw_klv != null)
                    this.raw_klv.Receive(allo);
            }

            // handle the video receipt
            if (eType == AvCallTypes.AVCALL_VIDEO)
            {
                if (this.video != null)
                {
                    // iSizeSpec packs width in the high 16 bits and height in the low 16; e.g.
                    // 0x028001E0 is 640 x 480.
                    int height = iSizeSpec & 0xFFFF;
                    int width = (iSizeSpec >> 16) & 0xFFFF;
                    BitmapData bitmapData = null;
                    // A new bitmap is made for every frame, and the receiver takes ownership of
                    // it.
                    Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format24bppRgb);
                    
                    try
                    {
                        bitmapData = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
                        // The source is a 24-bit frame with no row padding, so each row is copied
                        // into its possibly padded bitmap row.
                        for (int row = 0; row < height; row++)
                            NativeMethods.CopyMemory(IntPtr.Add(bitmapData.Scan0, row * bitmapData.Stride), IntPtr.Add(pFrame, row * width * 3), width * 3);
                    }
                    catch (Exception e)
                    {
                        System.Diagnostics.Trace.WriteLine(e.ToString());
                    }
                    finally
                    {
                        if (bitmap != null)
                            bitmap.UnlockBits(bitmapData);
                    }
                    // The bitmap goes to the receiver even if the copy failed.
                    this.video.Receive(bitmap);
                }
            }

            // video -- frame ready
            if (eType == AvCallTypes.AVCALL_FRAME_READY)
            {
                if (this.frameReady != null)
                {
                    this.frameReady.FrameReady();
                }
            }
            

            // handle the parsed KLV types
            if (eType == AvCallTypes.AVCALL_DATA && this.klv != null)
            {
                LinkedList<KLVData> datas = new LinkedList<KLVData>();
                Dictionary<KLVData, uint> uids = new Dictionary<KLVData, uint>();
                KLVDataListEntry ent = KLVDataListEntry.Init(pFrame);
                bool cornerSeen = false;
                // The list ends at the sentinel entry, whose p_name is null.
                while (ent.p_name != null)
                {
                    // An entry whose UID matches an earlier one updates that item instead of
                    // adding a new one.
                    IEnumerable<KLVData> se = datas.Where(en => (uids[en] == ent.UID));
                    KLVData rDat = null;
                    if (se.Count() == 0)
                    {
                        rDat = new KLVData();
                        datas.AddLast(rDat);
                        uids[rDat] = ent.UID;
                    }
                    else
                    {
                        rDat = se.ElementAt(0);
                    }
                    // UIDs missing from the definitions table throw KeyNotFoundException here,
                    // inside the native callback.
                    rDat.SystemType = MetaDataDefinition.DEFINITIONS[(MetaDataUID)ent.UID].systemType;
                    rDat.Description = ent.p_name;
                    rDat.Key = ent.ULKey;
                    switch (ent.Type)
                    {
                        case KLVDataType.KLV_INT:
                            rDat.Value = ent.Data.i_data;
                            break;
                        case KLVDataType.KLV_LONGINT:
                            if (MetaDataDefinition.DEFINITIONS[(MetaDataUID)ent.UID].systemType == typeof(DateTime))
                            {
                                DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0);
                                try
                                {
                                    // The value is read as microseconds since 1970; e.g. 1000000
                                    // gives one second after the epoch.
                                    DateTime nDt = dt.AddMilliseconds(ent.Data.ll_data / 1000);
                                    rDat.Value = nDt;
                                }
                                catch (ArgumentOutOfRangeException)
                                {
                                    //otherwise, try the simpler form
                                    try
                                    {
                                        // If the epoch form is out of range the value is tried as
                                        // raw .NET ticks.
                                        DateTime nDt = new DateTime(ent.Data.ll_data);
                                        rDat.Value = nDt;
                                    }
                                    catch (ArgumentOutOfRangeException) {
                                        // A value that fits neither form drops the item from the
                                        // result.
                                        datas.Remove(rDat);
                                    }
                                }
                            }
                            else
                            {
                                rDat.Value = ent.Data.ll_data;
                            }
                            break;
                        case KLVDataType.KLV_DOUBLE:
                            rDat.Value = ent.Data.d_data;
                            break;
                        case KLVDataType.KLV_STRING:
                            rDat.Value = ent.Data.StringData;
                            break;
                        case KLVDataType.KLV_BINARY:
                            rDat.Value = ent.BinaryData;
                            break;
                    }
                    // UIDs 19 to 26 are the corner points that end the metadata pre-scan.
                    if (ent.UID >= 19 && ent.UID <= 26)
                        cornerSeen = true;
                    // Next must be read even when an item was dropped, or the loop would repeat
                    // the same entry.
                    ent = ent.Next;
                }

                if (!bDoNotConveyMeta)
                    this.klv.Receive(datas.ToArray());
                else
                {
                    foreach (KLVData cur in datas)
                    {
                        // This tests whether any entry of the list carried a corner point.
                        if (cornerSeen)
                        {
                            this.bDoNotConveyMeta = false;
                            this.Stop();
                            break;
                        }
                        else if (this.PositionInfo.Current - this.PositionInfo.Start >= 5000000000)
                        {
                            this.bDoNotConveyMeta = false;
                            this.Stop();
                            break;
                        }
                    }
                }
            }

            if (eType == AvCallTypes.AVCALL_METADATA && this.meta != null)
            {
                LinkedList<MetaData> datas = new LinkedList<MetaData>();
                MetaDataPayload mdp = MetaDataPayload.Init(pFrame);
                KLVDataListEntry ent = mdp.Entries;
                while (ent.p_name != null)
                {
                    // The same UID update rule as parsed KLV applies here.
                    IEnumerable<MetaData> se = datas.Where(en => (en.Identifier == (MetaDataUID)ent.UID));
                    MetaData rDat = null;
                    if (se.Count() == 0)
                    {
                        rDat = new MetaData();
                        datas.AddLast(rDat);
                    }
                    else
                    {
                        rDat = se.ElementAt(0);
                    }
                    rDat.Description = ent.p_name;
                    rDat.Identifier = (MetaDataUID)ent.UID;
                    // ESD sources are always labeled ISO 646; other sources take the format from
                    // the definitions table.
                    if (mdp.SourceType == MetadataSourceType.SOURCE_ESD)
                        rDat.Format = "ISO 646";
                    else
                        rDat.Format = MetaDataDefinition.DEFINITIONS[rDat.Identifier].format;
                    switch (ent.Type)
                    {
                        case KLVDataType.KLV_INT:
                            rDat.Value = ent.Data.i_data;
                            break;
                        case KLVDataType.KLV_LONGINT:
                            if (MetaDataDefinition.DEFINITIONS[(MetaDataUID)ent.UID].systemType == typeof(DateTime))
                            {
                                DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0);
                                try
                                {
                                    DateTime nDt = dt.AddMilliseconds(ent.Data.ll_data / 1000);
                                    rDat.Value = nDt;
                                }
                                catch (ArgumentOutOfRangeException)
                                {
                                    //otherwise, try the simpler form
                                    try
                                    {
                                        DateTime nDt = new DateTime(ent.Data.ll_data);
                                        rDat.Value = nDt;
                                    }
                                    catch (ArgumentOutOfRangeException) {
                                        datas.Remove(rDat);
                                    }
                                }
                            }
                            else
                            {
                                rDat.Value = ent.Data.ll_data;
                            }
                            break;
                        case KLVDataType.KLV_DOUBLE:
                            rDat.Value = ent.Data.d_data;
                            break;
                        case KLVDataType.KLV_STRING:
                            rDat.Value = ent.Data.StringData;
                            break;
                        case KLVDataType.KLV_BINARY:
                            rDat.Value = ent.BinaryData;
                            break;
                    }
                    ent = ent.Next;
                }
                if (!bDoNotConveyMeta)
                    this.meta.Receive(datas.ToArray(), mdp.SourceType, mdp.SourceData);
                else
                {
                    foreach (MetaData cur in datas)
                    {
                        // The first corner latitude or longitude seen stops the pre-scan, since
                        // the snapshot corners are then known.
                        if (cur.Identifier == MetaDataUID.UID_CORNER_LATITUDE_POINT_1
                            || cur.Identifier== MetaDataUID.UID_CORNER_LONGITUDE_POINT_1
                            || cur.Identifier == MetaDataUID.UID_CORNER_LATITUDE_POINT_2
                            || cur.Identifier == MetaDataUID.UID_CORNER_LONGITUDE_POINT_2
                            || cur.Identifier == MetaDataUID.UID_CORNER_LATITUDE_POINT_3
                            || cur.Identifier == MetaDataUID.UID_CORNER_LONGITUDE_POINT_3
                            || cur.Identifier == MetaDataUID.UID_CORNER_LATITUDE_POINT_4
                            || cur.Identifier == MetaDataUID.UID_CORNER_LONGITUDE_POINT_4
                            )
                        {
                            this.bDoNotConveyMeta = false;
                            this.Stop();
                            break;
                        }
                        else if (this.PositionInfo.Current - this.PositionInfo.Start >= 5000000000)
                        {
                            this.bDoNotConveyMeta = false;
                            this.Stop();
                            break;
                        }
                    }
                }
            }

            // annotations
            if (eType == AvCallTypes.AVCALL_ANNOTATION)
            {
                // Annotation callbacks assume annot is set; the hook is only registered when an
                // annotation receiver was given.
                AnnotationEvent evt = AnnotationEvent.Init(pFrame);
                if (evt.Length != 0)
                {
                    AnnotationData[] array = new AnnotationData[evt.Length];
                    for (int i = 0; i < array.Length; i++)
                    {
                        byte[] dataArray = null;
                        // For deleted events, or zero-length entries, the payload is not copied
                        // and data stays null.
                        if (evt[i].length != 0 && evt.Type != AnnotationEventType.DELETED)
                        {
                            dataArray = new byte[evt[i].length];
                            Marshal.Copy(evt[i].data, dataArray, 0, dataArray.Length);
                        }
                        // The native data pointer is passed with the copy, so receivers can match
                        // later events by pointer.
                        array[i] = new AnnotationData(evt[i].data, dataArray, evt[i].x, evt[i].y);
                    }
                    this.annot.Receive(evt.Type, array);
                }
                else if (!bDoNotConveyMeta)
                    this.annot.Receive(evt.Type, null);
            }

            if (eType == AvCallTypes.AVCALL_STREAMING_BYTES)
            {
                // Streaming bytes reach the recorder only for UDP sources, since only those create
                // one.
                if (this.recorder != null)
                {
                    byte[] arr = new byte[iSizeSpec];
                    // The bytes are copied because the native buffer is released right after this
                    // method.
                    Marshal.Copy(pFrame, arr, 0, iSizeSpec);
                    this.recorder.MediaBytesReceived(arr);
                }
            }
            
            // Every callback type is released at the end, so receivers must not keep the native
            // pointers they were given.
            NativeMethods.AVRelease(this.avHandle, eType, pFrame);
        }

        /// <summary>Sets the directory where replay buffers are stored.</summary>
        public static void SetReplayBufferDir(String s)
        {
            // The directory is static and shared by every player.
            Recorder.ReplayBufferDir = s;
        }

        /// <summary>
        /// Access the native log from the player.
        /// </summary>
        ///
        /// <returns>
        /// StreamReader over the log file written by the log hook, or null if
        /// no message has been logged yet.
        /// </returns>
        public TextReader Log
        {
            get
            {
                return this.logIn;
            }
        }

        private IntPtr avHandle;
        private av_callback avCallback;
        private av_log_callback avLogCallback;
        private IDataReceiver raw_klv;
        private IParsedReceiver klv;
        private IDataReceiver audio;
        private IVideoReceiver video;
        private IVideoReceiver2 frameReady;
        private IAnnotationReceiver annot;
        private IMetadataReceiver meta;
        private StateMonitor mon;
        private Mixer annoMixer;
        private IStateReceiver stateReceiver;
        private Recorder recorder;
        private long replayBufferLength;
        private FileStream recordingSink;
        private byte[] license;
        private bool bVid, bAud, bPKlv, bRKlv, bAnnot, bMeta, bFrameReady;
        private bool bDoNotConveyMeta;
        private System.Drawing.Bitmap bmpToSend;
        private System.IO.Stream logSrc;
        private System.IO.StreamWriter logOut;
        private System.IO.StreamReader logIn;
    }
}
