/*
 * Wraps a native media library in a managed class. Static factory methods call native create
 * functions that fill a handle, throw MediaException on a nonzero status, and pass the handle to
 * the private constructor. The constructor stores static CallbackRedirect handlers in per-instance
 * consumer structs. Each set*Consumer method then puts a COM pointer to the caller's object in its
 * struct, copies the struct into an unmanaged block allocated once, and hands the block to the
 * native processor. Most other instance methods forward to one native call with the stored handle
 * and turn int flags into bool. destroyProcessor frees the native processor first, and then
 * Dispose releases the consumer blocks and annotations.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace AlteZo
{
    /// <summary>
    /// Media kinds are passed to the native side as ints. NO_TYPE is -1, MOVIE is 0, and RAW
    /// through IMAGE take 1 to 4 in order.
    /// </summary>
    public enum MediaFileType
    {
        NO_TYPE = -1,
        MOVIE = 0,
        RAW,
        L3,
        STREAM,
        IMAGE
    }
    
    /// <summary>
    /// Snapshot formats for extractCurrentFrame, passed as ints. NO_SNAPSHOT_TYPE is -1, and
    /// SNAPSHOT through SEQUENCE take 0 to 4 in order.
    /// </summary>
    public enum SnapShotFileType 
    {
        NO_SNAPSHOT_TYPE = -1,
        SNAPSHOT=0,
        JPEG,
        DATA,
        TIFF,
        SEQUENCE,
    }

    /// <summary>
    /// Each instance holds one native processor handle in cprocessor and up to five unmanaged
    /// consumer blocks. Instances come only from the static factories, because the constructor is
    /// private.
    /// </summary>
    public class MediaProcessor
    {
        /// <summary>
        /// All imports use the Cdecl convention. The wrappers below treat a zero int result from
        /// the init, create and extract calls as success.
        /// </summary>
        [DllImport("altezo.dll", EntryPoint = "AlteZoInit", CallingConvention = CallingConvention.Cdecl)]
        private static extern int AlteZoInit(string license, UInt32 len);
        [DllImport("altezo.dll", EntryPoint = "MediaProcessor_getVersion", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr MediaProcessor_getVersion();
        [DllImport("altezo.dll", EntryPoint = "MediaProcessor_createFromFile", CallingConvention = CallingConvention.Cdecl)]
        private static extern int MediaProcessor_createFromFile(ref IntPtr p, string file);
        [DllImport("altezo.dll", EntryPoint = "MediaProcessor_createFromStream", CallingConvention = CallingConvention.Cdecl)]
        private static extern int MediaProcessor_createFromStream(ref IntPtr p, string mcastAddr, 
                int port, uint timeout, int bufferTime, uint maxByteSize, string tmp_dir, string local_addr);
        [DllImport("altezo.dll", EntryPoint = "MediaProcessor_createFromRtsp", CallingConvention = CallingConvention.Cdecl)]
        private static extern int MediaProcessor_createFromRtsp(ref IntPtr p, string addr, uint timeout, int bufferTime, uint maxByteSize, string tmp_dir);
        [DllImport("altezo.dll", EntryPoint = "MediaProcessor_createFromProcessor", CallingConvention = CallingConvention.Cdecl)]
        private static extern int MediaProcessor_createFromProcessor(ref IntPtr p, ref IntPtr sourceProc);
        [DllImport("altezo.dll", EntryPoint = "MediaProcessor_destroyProcessor", CallingConvention = CallingConvention.Cdecl)]
        private static extern void MediaProcessor_destroyProcessor(IntPtr proc);
        [DllImport("altezo.dll", EntryPoint = "MediaProcessor_getTrackInfo", CallingConvention = CallingConvention.Cdecl)]
        private static extern int MediaProcessor_getTrackInfo(IntPtr proc, ref IntPtr formats);
        [DllImport("altezo.dll", EntryPoint = "MediaProcessor_setVideoConsumer", CallingConvention = CallingConvention.Cdecl)]
        private static extern void MediaProcessor_setVideoConsumer(IntPtr proc, int tracknum, IntPtr consumer);
        [DllImport("altezo.dll", EntryPoint = "MediaProcessor_setKLVConsumer", CallingConvention = CallingConvention.Cdecl)]
        private static extern void MediaProcessor_setKLVConsumer(IntPtr proc, int tracknum, IntPtr consumer);
        [DllImport("altezo.dll", EntryPoint = "MediaProcessor_setESDConsumer", CallingConvention = CallingConvention.Cdecl)]
        private static extern void MediaProcessor_setESDConsumer(IntPtr proc, IntPtr consumer);
        [DllImport("altezo.dll", EntryPoint = "MediaProcessor_setStatusUpdateConsumer", CallingConvention = CallingConvention.Cdecl)]
        private static extern void MediaProcessor_setStatusUpdateConsumer(IntPtr proc, IntPtr consumer);
        [DllImport("altezo.dll", EntryPoint = "MediaProcessor_setMediaConsumer", CallingConvention = CallingConvention.Cdecl)]
        private static extern void MediaProcessor_setMediaConsumer(IntPtr proc, MediaFileType type, IntPtr consumer);
        [DllImport("altezo.dll", EntryPoint = "MediaProcessor_setStreamingBufferDiscardEnabled", CallingConvention = CallingConvention.Cdecl)]
        private static extern void MediaProcessor_setStreamingBufferDiscardEnabled(IntPtr proc, int discardEnabled);
        [DllImport("altezo.dll", EntryPoint = "MediaProcessor_isStreamingBufferDiscardEnabled", CallingConvention = CallingConvention.Cdecl)]
        private static extern int MediaProcessor_isStreamingBufferDiscardEnabled(IntPtr proc);
        [DllImport("altezo.dll", EntryPoint = "MediaProcessor_getAnnotations", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr MediaProcessor_getAnnotations(IntPtr proc);
        [DllImport("altezo.dll", EntryPoint = "MediaProcessor_getDuration", CallingConvention = CallingConvention.Cdecl)]
        private static extern int MediaProcessor_getDuration(IntPtr proc);
        [DllImport("altezo.dll", EntryPoint = "MediaProcessor_getBitRate", CallingConvention = CallingConvention.Cdecl)]
        private static extern float MediaProcessor_getBitRate(IntPtr proc);
        [DllImport("altezo.dll", EntryPoint = "MediaProcessor_getFrameRate", CallingConvention = CallingConvention.Cdecl)]
        private static extern float MediaProcessor_getFrameRate(IntPtr proc);
        [DllImport("altezo.dll", EntryPoint = "MediaProcessor_isStreaming", CallingConvention = CallingConvention.Cdecl)]
        private static extern int MediaProcessor_isStreaming(IntPtr proc);
        [DllImport("altezo.dll", EntryPoint = "MediaProcessor_setRate", CallingConvention = CallingConvention.Cdecl)]
        private static extern void MediaProcessor_setRate(IntPtr proc, float rate);
        [DllImport("altezo.dll", EntryPoint = "MediaProcessor_getRate", CallingConvention = CallingConvention.Cdecl)]
        private static extern float MediaProcessor_getRate(IntPtr proc);
        [DllImport("altezo.dll", EntryPoint = "MediaProcessor_setFrameDiscardEnabled", CallingConvention = CallingConvention.Cdecl)]
        private static extern void MediaProcessor_setFrameDiscardEnabled(IntPtr proc, int discard);
        [DllImport("altezo.dll", EntryPoint = "MediaProcessor_getFrameDiscardEnabled", CallingConvention = CallingConvention.Cdecl)]
        private static extern int MediaProcessor_getFrameDiscardEnabled(IntPtr proc);
        [DllImport("altezo.dll", EntryPoint = "MediaProcessor_setTime", CallingConvention = CallingConvention.Cdecl)]
        private static extern int MediaProcessor_setTime(IntPtr proc, int timeMillis);
        [DllImport("altezo.dll", EntryPoint = "MediaProcessor_getTime", CallingConvention = CallingConvention.Cdecl)]
        private static extern int MediaProcessor_getTime(IntPtr proc);
        [DllImport("altezo.dll", EntryPoint = "MediaProcessor_prefetch", CallingConvention = CallingConvention.Cdecl)]
        private static extern void MediaProcessor_prefetch(IntPtr proc);
        [DllImport("altezo.dll", EntryPoint = "MediaProcessor_start", CallingConvention = CallingConvention.Cdecl)]
        private static extern void MediaProcessor_start(IntPtr proc);
        [DllImport("altezo.dll", EntryPoint = "MediaProcessor_stop", CallingConvention = CallingConvention.Cdecl)]
        private static extern void MediaProcessor_stop(IntPtr proc);
        [DllImport("altezo.dll", EntryPoint = "MediaProcessor_isProcessing", CallingConvention = CallingConvention.Cdecl)]
        private static extern int MediaProcessor_isProcessing(IntPtr proc);
        [DllImport("altezo.dll", EntryPoint = "MediaProcessor_setStopTime", CallingConvention = CallingConvention.Cdecl)]
        private static extern int MediaProcessor_setStopTime(IntPtr proc, int millis);
        [DllImport("altezo.dll", EntryPoint = "MediaProcessor_extractCurrentFrame", CallingConvention = CallingConvention.Cdecl)]
        private static extern int MediaProcessor_extractCurrentFrame(IntPtr proc, SnapShotFileType type, string filename);
        [DllImport("altezo.dll", EntryPoint = "MediaProcessor_extractMediaClip", CallingConvention = CallingConvention.Cdecl)]
        private static extern int MediaProcessor_extractMediaClip(IntPtr proc, MediaFileType type, int timeStart, int timeEnd, string filename);
        [DllImport("altezo.dll", EntryPoint = "MediaProcessor_duplicateFrame", CallingConvention = CallingConvention.Cdecl)]
        private static extern VideoFrameData_s MediaProcessor_duplicateFrame(ref VideoFrameData_s f);
        [DllImport("altezo.dll", EntryPoint = "MediaProcessor_destroyDuplicateFrame", CallingConvention = CallingConvention.Cdecl)]
        private static extern void MediaProcessor_destroyDuplicateFrame(ref VideoFrameData_s f);

        /// <summary>
        /// Load the license and initialize the library. Call before other AlteZo functions.
        /// </summary>
        /// <param name="licenseData">The content of the license file, for instance </param>
        /// <param name="len">The number of bytes of data.</param>
        public static void AlteZoInitLibrary(string licenseData, UInt32 len)
        {
            // A nonzero status from the native init becomes a MediaException with no detail. On
            // success nothing is returned.
            if (AlteZoInit(licenseData, len) != 0)
            {
                throw new MediaException();
            }
        }

        public static string getVersion()
        {
            // The native string is copied into a managed string as ANSI text. A zero pointer
            // yields null.
            return Marshal.PtrToStringAnsi(MediaProcessor_getVersion());
        }
        
        public static MediaProcessor createFromFile(string file)
        {
            // The handle starts as zero and the native call fills it through ref. On a nonzero
            // status no wrapper is built, so there is no managed object to dispose.
            IntPtr p = new IntPtr();
            if (MediaProcessor_createFromFile(ref p, file) != 0)
            {
                throw new MediaException();
            }
            return new MediaProcessor(p);
        }
        
        public static MediaProcessor createFromStream(string mcastAddr, int port, 
                uint timeout, int bufferTime, uint maxByteSize, string tmp_dir)
        {
            // Forwards with a null local address, which is marshaled as a null string pointer, not
            // as an empty string.
            return MediaProcessor.createFromStream(mcastAddr, port, timeout, bufferTime, maxByteSize, tmp_dir, null);
        }

        /// <summary>
        ///  Create a MediaProcessor from a multicast stream
        /// </summary>
        /// <param name="mcastAddr">The multicast IP address</param>
        /// <param name="port">The port number</param>
        /// <param name="timeout">The duration to wait while searching for the first frame or metadata block before returning</param>
        /// <param name="bufferTime">The minimum number of milliseconds of media to store locally</param>
        /// <param name="maxByteSize">The maximum number of bytes of media data to store locally</param>
        /// <param name="tmp_dir">Directory for temporary files.</param>
        /// <param name="localAddress">The local IP address for setting the multicast source interface, or the empty string to let the system decide</param>
        /// <exception cref="MediaException">Thrown when the MediaProcessor cannot be created</exception>
        /// <returns>The MediaProcessor</returns>
        public static MediaProcessor createFromStream(string mcastAddr, int port, 
                uint timeout, int bufferTime, uint maxByteSize, string tmp_dir, string localAddress)
        {
            IntPtr p = new IntPtr();
            // All eight arguments go straight to the native create. timeout and maxByteSize are
            // unsigned, so negative values cannot be passed here.
            if (MediaProcessor_createFromStream(ref p, mcastAddr, port, timeout, bufferTime, maxByteSize, tmp_dir, localAddress) != 0)
            {
                throw new MediaException();
            }
            return new MediaProcessor(p);
        }

        /// <summary>
        /// Create a MediaProcessor from an RTSP source.  Will initially block until it connects or fails to do so.
        /// </summary>
        /// <param name="addr">The RTSP URL</param>
        /// <param name="timeout">The number of milliseconds to wait to receive media data after successful authentication and initialization of transport, before returning</param>
        /// <param name="bufferTime">The minimum number of milliseconds of media to store locally</param>
        /// <param name="maxByteSize">The maximum number of bytes of media data to store locally</param>
        /// <param name="tmp_dir">Directory for temporary files.</param>
        /// <exception cref="MediaException">Thrown when the MediaProcessor cannot be created</exception>
        /// <returns>The MediaProcessor</returns>
        public static MediaProcessor createFromRtsp(string addr,
                uint timeout, int bufferTime, uint maxByteSize, string tmp_dir)
        {
            IntPtr p = new IntPtr();
            // Follows the file factory: the native call fills p on success, and any nonzero status
            // becomes a MediaException.
            if (MediaProcessor_createFromRtsp(ref p, addr, timeout, bufferTime, maxByteSize, tmp_dir) != 0)
            {
                throw new MediaException();
            }
            return new MediaProcessor(p);
        }
        
        /// <summary>
        /// Create a each MediaProcessor attached to the same underlying data source.  The
        /// source MediaProcessor should not be artifically halted, seeked, or have its content otherwise modified.
        /// </summary>
        /// <param name="proc">Source MediaProcessor</param>
        /// <exception cref="MediaException">Thrown when the MediaProcessor cannot be created</exception>
        /// <returns>The MediaProcessor.</returns>
        public static MediaProcessor createFromProcessor(MediaProcessor proc)
        {
            IntPtr p = new IntPtr();
            // The source's handle field is passed by reference, so the native call receives the
            // address of that field. The new instance gets its own handle and its own consumer
            // blocks, and nothing is shared on the managed side.
            if (MediaProcessor_createFromProcessor(ref p, ref proc.cprocessor) != 0)
            {
                throw new MediaException();
            }
            return new MediaProcessor(p);
        }
        
        public static void destroyProcessor(MediaProcessor processor)
        {
            if (processor != null)
            {
                // The native processor is destroyed first, and then Dispose frees the managed-side
                // consumer blocks and annotations. A null argument does nothing.
                MediaProcessor_destroyProcessor(processor.cprocessor);
                processor.Dispose();
            }
        }
        
        public List<MediaFormat> getTrackInfo()
        {
            // Track formats are built once and cached in formats. If the native call reports zero
            // tracks, the list stays empty and the next call queries again.
            if (formats.Count == 0)
            {
                // build format list.
                IntPtr trackFormats = new IntPtr();
                // trackFormats receives an array of pointers, one per track, and the return value
                // is the number of entries to read.
                int num_tracks = MediaProcessor_getTrackInfo(cprocessor, ref trackFormats);
                for (int i = 0; i < num_tracks; i++)
                {
                    
                    // Element i sits at byte offset IntPtr size times i. For example, i = 2 in a
                    // 64-bit process gives offset 16. The data it points to is first read as the
                    // common header to learn its format type.
                    MediaFormat_C_s cf = (MediaFormat_C_s)Marshal.PtrToStructure(
                        Marshal.ReadIntPtr(trackFormats, Marshal.SizeOf(typeof(IntPtr)) * i),
                        typeof(MediaFormat_C_s));
                    // The same element pointer is passed again so translateFormat can reread it as
                    // the larger video struct when the type calls for it.
                    MediaFormat mf = this.translateFormat(ref cf,
                        Marshal.ReadIntPtr(trackFormats, Marshal.SizeOf(typeof(IntPtr)) * i));
                    formats.Add(mf);
                }
            }
            return formats;
        }

        /// <summary>
        /// Managed copy of the video consumer struct. The constructor sets its callback field, and
        /// each setVideoConsumer call sets its opaque field.
        /// </summary>
        private VideoConsumer_C_s vid_consume = new VideoConsumer_C_s();
        public void setVideoConsumer(int tracknum, VideoConsumer consumer)
        {
            // GetIUnknownForObject adds a COM reference to the consumer, and the resulting pointer
            // is stored as the struct's opaque value.
            vid_consume.opaque = Marshal.GetIUnknownForObject(consumer);
            // The unmanaged block is allocated only on the first call. Later calls refresh the
            // same block and hand it to the native side again.
            if (vidConsumerPtr == IntPtr.Zero)
            {
                vidConsumerPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(VideoConsumer_C_s)));
                // fDeleteOld is false here because the newly allocated block holds no earlier
                // marshaled data to free.
                Marshal.StructureToPtr(vid_consume, vidConsumerPtr, false);
            }
            else
            {
                // fDeleteOld is true so that the contents marshaled by the previous call are freed
                // before the block is overwritten.
                Marshal.StructureToPtr(vid_consume, vidConsumerPtr, true);
            }
            // The same block address is passed every time, so the native side finds the latest
            // struct contents at one location.
            MediaProcessor_setVideoConsumer(cprocessor, tracknum, vidConsumerPtr);
        }

        /// <summary>
        /// Uses the same allocate-once, overwrite-later pattern as setVideoConsumer, for the KLV
        /// struct of the given track.
        /// </summary>
        public void setKLVConsumer(int tracknum, KLVConsumer consumer)
        {
            klv_consume.opaque = Marshal.GetIUnknownForObject(consumer);
            if (klvConsumerPtr == IntPtr.Zero)
            {
                klvConsumerPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(KLVConsumer_C_s)));
                Marshal.StructureToPtr(klv_consume, klvConsumerPtr, false);
            }
            else
            {
                Marshal.StructureToPtr(klv_consume, klvConsumerPtr, true);
            }
            MediaProcessor_setKLVConsumer(cprocessor, tracknum, klvConsumerPtr);
        }

        /// <summary>
        /// Uses the same pattern, but the native setter takes no track number here.
        /// </summary>
        public void setESDConsumer(ESDConsumer consumer)
        {
            esd_consume.opaque = Marshal.GetIUnknownForObject(consumer);
            if (esdConsumerPtr == IntPtr.Zero)
            {
                esdConsumerPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(ESDConsumer_C_s)));
                Marshal.StructureToPtr(esd_consume, esdConsumerPtr, false);
            }
            else
            {
                Marshal.StructureToPtr(esd_consume, esdConsumerPtr, true);
            }
            MediaProcessor_setESDConsumer(cprocessor, esdConsumerPtr);
        }
        /// <summary>
        /// Unmanaged copy of vid_consume. It is zero until the first setVideoConsumer call, and
        /// Dispose resets it to zero.
        /// </summary>
        private IntPtr vidConsumerPtr;
        /// <summary>
        /// Managed KLV consumer struct. It keeps default values until the constructor sets its
        /// callback.
        /// </summary>
        private KLVConsumer_C_s klv_consume;
        private IntPtr klvConsumerPtr;
        private ESDConsumer_C_s esd_consume;
        private IntPtr esdConsumerPtr;
        /// <summary>
        /// Carries the three status callbacks that the constructor sets.
        /// </summary>
        private StatusUpdateConsumer_C_s status_consume = new StatusUpdateConsumer_C_s();
        /// <summary>
        /// Managed media consumer struct. Its callback is set in the constructor and its opaque
        /// field in setMediaConsumer.
        /// </summary>
        private MediaConsumer_C_s media_consume;
        private IntPtr mediaConsumerPtr;
        private IntPtr statusConsumerPtr;
        
        public void setStatusUpdateConsumer(StatusUpdateConsumer consumer)
        {
            // Same pattern as the other setters. The struct carries three callbacks, for extents
            // updates, end of file and fatal errors.
            status_consume.opaque = Marshal.GetIUnknownForObject(consumer);
            if (statusConsumerPtr == IntPtr.Zero)
            {
                statusConsumerPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(StatusUpdateConsumer_C_s)));
                Marshal.StructureToPtr(status_consume, statusConsumerPtr, false);
            }
            else
            {
                Marshal.StructureToPtr(status_consume, statusConsumerPtr, true);
            }
            MediaProcessor_setStatusUpdateConsumer(cprocessor, statusConsumerPtr);
        }

        /// <summary>
        /// The media file type is passed alongside the block. The single mediaConsumerPtr block is
        /// reused whatever the type, so each call overwrites the struct written by earlier calls.
        /// </summary>
        public void setMediaConsumer(MediaFileType type, MediaConsumer consumer)
        {
            media_consume.opaque = Marshal.GetIUnknownForObject(consumer);
            if (mediaConsumerPtr == IntPtr.Zero)
            {
                mediaConsumerPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(MediaConsumer_C_s)));
                Marshal.StructureToPtr(media_consume, mediaConsumerPtr, false);
            }
            else
            {
                Marshal.StructureToPtr(media_consume, mediaConsumerPtr, true);
            }
            MediaProcessor_setMediaConsumer(cprocessor, type, mediaConsumerPtr);
        }
        
        public void setStreamingBufferDiscardEnabled(bool discardEnabled)
        {
            // Native flags are ints, so true is sent as 1 and false as 0.
            MediaProcessor_setStreamingBufferDiscardEnabled(cprocessor, discardEnabled ? 1 : 0);
        }

        public bool isStreamingBufferDiscardEnabled()
        {
            // Any nonzero native reply reads as true.
            return MediaProcessor_isStreamingBufferDiscardEnabled(cprocessor) != 0 ? true : false;
        }

        public MediaAnnotations getAnnotations()
        {
            // Annotations are fetched once and cached. Later calls return the same wrapper, which
            // Dispose disposes.
            if (annos == null)
            {
                IntPtr irp = MediaProcessor_getAnnotations(cprocessor);
                annos = new MediaAnnotations(irp);
            }
            return annos;
        }
        
        public int getDuration()
        {
            // The native int is returned without conversion or checking, as are the rate and time
            // getters below.
            return MediaProcessor_getDuration(cprocessor);
        }
        
        public float getBitRate()
        {
            return MediaProcessor_getBitRate(cprocessor);
        }
        
        public float getFrameRate()
        {
            return MediaProcessor_getFrameRate(cprocessor);
        }
        
        public bool isStreaming()
        {
            return MediaProcessor_isStreaming(cprocessor) != 0;
        }
                
        public void setRate(float rate)
        {
            MediaProcessor_setRate(cprocessor, rate);
        }

        public float getRate()
        {
            return MediaProcessor_getRate(cprocessor);
        }
        
        public void setFrameDiscardEnabled(bool discard)
        {
            MediaProcessor_setFrameDiscardEnabled(cprocessor, discard ? 1 : 0);
        }

        public bool getFrameDiscardEnabled()
        {
            return MediaProcessor_getFrameDiscardEnabled(cprocessor) != 0;
        }
        
        public int setTime(int timeMillis)
        {
            // Returns the native status as is. The extract methods, by contrast, throw on a
            // nonzero status.
            return MediaProcessor_setTime(cprocessor, timeMillis);
        }

        public int getTime()
        {
            return MediaProcessor_getTime(cprocessor);
        }

        public void prefetch()
        {
            MediaProcessor_prefetch(cprocessor);
        }
        
        public void start()
        {
            MediaProcessor_start(cprocessor);
        }
        
        public void stop()
        {
            MediaProcessor_stop(cprocessor);
        }

        public bool isProcessing()
        {
            return MediaProcessor_isProcessing(cprocessor) != 0;
        }
        
        public bool setStopTime(int millis)
        {
            // Turns the native status into bool, and only zero counts as success.
            return MediaProcessor_setStopTime(cprocessor, millis) == 0;
        }
        
        public void extractCurrentFrame(SnapShotFileType type, string filename)
        {
            // A nonzero native status becomes a MediaException. The filename is passed on
            // unchanged.
            if (MediaProcessor_extractCurrentFrame(cprocessor, type, filename) != 0)
            {
                throw new MediaException();
            }
        }
        
        public void extractMediaClip(MediaFileType type, int timeStart, int timeEnd, string filename)
        {
            // timeStart and timeEnd are forwarded unchecked, so any ordering or range limit is
            // left to the native call.
            if (MediaProcessor_extractMediaClip(cprocessor, type, timeStart, timeEnd, filename) != 0)
            {
                throw new MediaException();
            }
        }
        
        /// <summary>
        /// Make a copy of the frame to circumvent Dispose and the planned destruction of the frame.
        /// Must be destroyed using destroyDuplicateFrame(..)
        /// </summary>
        /// <param name="frame">The frame to copy</param>
        /// <returns>The copy.</returns>
        public static VideoFrameData_s duplicateFrame(VideoFrameData_s frame)
        {
            // frame is a by-value copy, so ref passes the address of this local copy. The returned
            // struct is the one that must later go to destroyDuplicateFrame.
            return MediaProcessor_duplicateFrame(ref frame);
        }
        
        /// <summary>
        /// Destroy a duplicated frame.
        /// </summary>
        /// <param name="frame">The frame to destroy.</param>
        public static void destroyDuplicateFrame(VideoFrameData_s frame)
        {
            // Takes the struct by value and passes the local copy by reference, so the native call
            // does not update the caller's variable.
            MediaProcessor_destroyDuplicateFrame(ref frame);
        }

        /// <summary>
        /// Cache filled by getTrackInfo. It is returned directly, so all callers share this one
        /// list.
        /// </summary>
        private List<MediaFormat> formats = new List<MediaFormat>();

        /// <summary>
        /// Only the factories call this, right after a native create has succeeded. The handle is
        /// stored, and every consumer struct gets its static redirect callbacks before any setter
        /// marshals it, so each unmanaged block carries them from its first write.
        /// </summary>
        private MediaProcessor(IntPtr cp)
        {
            cprocessor = cp;
            annos = null;
            vid_consume.mediaVideoFrame = CallbackRedirect.mediaVideoFrame;
            klv_consume.mediaKLVData = CallbackRedirect.mediaKLVData;
            esd_consume.mediaESDData = CallbackRedirect.mediaESDData;
            media_consume.mediaBytes = CallbackRedirect.mediaBytes;
            status_consume.mediaStreamExtentsUpdate = CallbackRedirect.mediaStreamExtentsUpdate;
            status_consume.mediaEOF = CallbackRedirect.mediaEOF;
            status_consume.mediaFatalError = CallbackRedirect.mediaFatalError;
        }

        /// <summary>
        /// Frees only the managed-side resources. The native processor itself is destroyed by
        /// destroyProcessor, which calls this afterwards.
        /// </summary>
        public void Dispose()
        {
            if (annos != null)
                if (annos != null)
                    annos.Dispose();

            // For each block that was allocated, the COM reference held in opaque is released, the
            // marshaled contents and the block are freed, and the pointer is zeroed so a second
            // Dispose skips it.
            if (vidConsumerPtr != IntPtr.Zero)
            {
                Marshal.Release(vid_consume.opaque);
                Marshal.DestroyStructure(vidConsumerPtr, typeof(VideoConsumer_C_s));
                Marshal.FreeHGlobal(vidConsumerPtr);
                vidConsumerPtr = IntPtr.Zero;
            }
            if (klvConsumerPtr != IntPtr.Zero)
            {
                Marshal.Release(klv_consume.opaque);
                Marshal.DestroyStructure(klvConsumerPtr, typeof(KLVConsumer_C_s));
                Marshal.FreeHGlobal(klvConsumerPtr);
                klvConsumerPtr = IntPtr.Zero;
            }
            if (esdConsumerPtr != IntPtr.Zero)
            {
                Marshal.Release(esd_consume.opaque);
                Marshal.DestroyStructure(esdConsumerPtr, typeof(ESDConsumer_C_s));
                Marshal.FreeHGlobal(esdConsumerPtr);
                esdConsumerPtr = IntPtr.Zero;
            }
            if (mediaConsumerPtr != IntPtr.Zero)
            {
                Marshal.Release(media_consume.opaque);
                Marshal.DestroyStructure(mediaConsumerPtr, typeof(MediaConsumer_C_s));
                Marshal.FreeHGlobal(mediaConsumerPtr);
                mediaConsumerPtr = IntPtr.Zero;
            }
            if (statusConsumerPtr != IntPtr.Zero)
            {
                Marshal.Release(status_consume.opaque);
                Marshal.DestroyStructure(statusConsumerPtr, typeof(StatusUpdateConsumer_C_s));
                Marshal.FreeHGlobal(statusConsumerPtr);
                statusConsumerPtr = IntPtr.Zero;
            }
        }

        private MediaFormat translateFormat(ref MediaFormat_C_s cf, IntPtr cformat)
        {
            MediaFormat out_value;
            // Only format type 0 is reread from the original pointer as a VideoMediaFormat_C_s.
            // Any other type keeps the common header in a base MediaFormat.
            switch (cf.format_type)
            {
                case 0:
                    out_value = new VideoMediaFormat(
                        (VideoMediaFormat_C_s)Marshal.PtrToStructure(cformat, typeof(VideoMediaFormat_C_s)));
                    break;
                default:
                    out_value = new MediaFormat(cf);
                    break;
            }
            return out_value;
        }
        /// <summary>
        /// Native processor handle, set once by the constructor and passed to every native instance
        /// call.
        /// </summary>
        private IntPtr cprocessor;

        /// <summary>
        /// Filled lazily by getAnnotations and null until then.
        /// </summary>
        private MediaAnnotations annos;
    }
}
