/*
 * Drives a native multiplexer from managed code. Track setters pass format structs, converted by
 * toC, through temporary native blocks. They wrap the consumer callback tables the native side
 * returns in redirectors, which marshal each frame or KLV packet for one call. Output flows back
 * through a static delegate placed in a native sink struct, together with an IUnknown pointer for
 * the managed sink. Each setter accepts one call, and Dispose destroys the native multiplexer
 * before releasing the sink block and its reference.
 */
using System;
using System.Runtime.InteropServices;

namespace AlteZo {
    public class MediaMultiplexer {

        /// <summary>
        /// Wraps the native video callback table so managed code can push frames as if to a managed
        /// consumer.
        /// </summary>
        private class VideoRedirector : VideoConsumer {
            private VideoConsumer_C_s consumer;
            public virtual void mediaVideoFrame(VideoFrameData_s frame) {
                // The frame is copied into a native block that is freed right after the callback
                // returns, so it is valid only during the call.
                IntPtr framePtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(VideoFrameData_s)));
                Marshal.StructureToPtr(frame,framePtr,false);
                // The table's opaque value is passed back as the first argument, as each table
                // entry expects.
                consumer.mediaVideoFrame(consumer.opaque,framePtr);
                Marshal.FreeHGlobal(framePtr);
            }
            public VideoRedirector(VideoConsumer_C_s c) { consumer = c; }
        }
        private class KLVRedirector : KLVConsumer {
            private KLVConsumer_C_s consumer;
            /// <summary>
            /// Same pattern as the video redirector: copy the packet to a temporary native block,
            /// call the table entry with opaque, then free the block.
            /// </summary>
            public virtual void mediaKLVData(KLVData_s data) {
                IntPtr dataPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(KLVData_s)));
                Marshal.StructureToPtr(data,dataPtr,false);
                consumer.mediaKLVData(consumer.opaque,dataPtr);
                Marshal.FreeHGlobal(dataPtr);
            }
            public KLVRedirector(KLVConsumer_C_s c) { consumer = c; }
        }

        [ DllImport("altezo.dll",CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr MediaMultiplexer_create();
        [ DllImport("altezo.dll",CallingConvention = CallingConvention.Cdecl)]
        static extern int MediaMultiplexer_setNumTracks(IntPtr mux, int numTracks);
        [ DllImport("altezo.dll",CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr MediaMultiplexer_setKLVTrack(IntPtr mux, IntPtr fmt);
        [ DllImport("altezo.dll",CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr MediaMultiplexer_setVideoTrack(IntPtr mux, IntPtr infmt, IntPtr outfmt);
        [ DllImport("altezo.dll",CallingConvention = CallingConvention.Cdecl)]
        static extern int MediaMultiplexer_setOutputSink(IntPtr mux, IntPtr sink);
        [ DllImport("altezo.dll",CallingConvention = CallingConvention.Cdecl)]
        static extern int MediaMultiplexer_open(IntPtr mux);
        [ DllImport("altezo.dll",CallingConvention = CallingConvention.Cdecl)]
        static extern int MediaMultiplexer_destroy(IntPtr mux);

        /// <summary>
        /// A non-null redirector marks its track as set and blocks a second set call.
        /// </summary>
        private VideoRedirector vidconsumer;
        private KLVRedirector klvconsumer;
        private MultiplexerDataSink_C_s sink;
        /// <summary>
        /// Native copy of sink; zero until setOutputSink runs.
        /// </summary>
        private IntPtr sinkPtr;
        private IntPtr cmultiplexer;

        public MediaMultiplexer()
        {
            this.vidconsumer = null;
            this.klvconsumer = null;


            this.cmultiplexer = MediaMultiplexer_create();
            this.sinkPtr = IntPtr.Zero;

            // Keeping the delegate in a field of this object keeps it referenced while the native
            // side may hold its function pointer.
            this.sink.dataSinkWrite = new MultiplexerDataSink_C_s.dataSinkWriteDelegate(dataSinkRedirect);
        }

        public void Dispose()
        {
            // The native multiplexer is destroyed first, so it no longer uses the sink when the
            // sink block and reference are released.
            MediaMultiplexer_destroy(this.cmultiplexer);
            if(this.sinkPtr != IntPtr.Zero) {
                // Releases anything StructureToPtr allocated for the struct's fields before the
                // block itself is freed.
                Marshal.DestroyStructure(this.sinkPtr,typeof(MultiplexerDataSink_C_s));
                Marshal.FreeHGlobal(this.sinkPtr);
                this.sinkPtr = IntPtr.Zero;
            }
            if(this.sink.opaque != IntPtr.Zero) {
                // Balances the reference added by GetIUnknownForObject in setOutputSink.
                Marshal.Release(this.sink.opaque);
                this.sink.opaque = IntPtr.Zero;
            }
        }

        public void setNumTracks(int numTracks)
        {
            MediaMultiplexer_setNumTracks(this.cmultiplexer,numTracks);
        }

        public KLVConsumer setKLVTrack(KLVEncodingFormat fmt)
        {
            // Only one KLV track per multiplexer.
            if(this.klvconsumer != null)
                throw new MediaException();

            KLVEncodingFormat_C_s c = new KLVEncodingFormat_C_s();
            fmt.toC(ref c);

            IntPtr fmtPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(KLVEncodingFormat_C_s)));
            Marshal.StructureToPtr(c,fmtPtr,false);

            IntPtr consumerC = MediaMultiplexer_setKLVTrack(this.cmultiplexer,fmtPtr);
            // The format block is freed as soon as the call returns, whether or not it succeeded.
            Marshal.FreeHGlobal(fmtPtr); fmtPtr = IntPtr.Zero;
            if(consumerC == IntPtr.Zero)
                throw new MediaException();

            // A zero return means failure. Otherwise the native table is copied into the
            // redirector.
            this.klvconsumer = new KLVRedirector((KLVConsumer_C_s)Marshal.PtrToStructure(consumerC,typeof(KLVConsumer_C_s)));

            return this.klvconsumer;
        }
        public VideoConsumer setVideoTrack(VideoMediaFormat infmt, VideoEncodingFormat outfmt)
        {
            if(this.vidconsumer != null)
                throw new MediaException();
            VideoMediaFormat_C_s i = new VideoMediaFormat_C_s();
            infmt.toC(ref i);
            VideoEncodingFormat_C_s o = new VideoEncodingFormat_C_s();
            outfmt.toC(ref o);
            

            IntPtr iPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(VideoMediaFormat_C_s)));
            Marshal.StructureToPtr(i, iPtr, false);
            IntPtr oPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(VideoEncodingFormat_C_s)));
            Marshal.StructureToPtr(o, oPtr, false);

            IntPtr consumerC = MediaMultiplexer_setVideoTrack(this.cmultiplexer,iPtr,oPtr);
            Marshal.FreeHGlobal(iPtr); iPtr = IntPtr.Zero;
            Marshal.FreeHGlobal(oPtr); oPtr = IntPtr.Zero;
            if(consumerC == IntPtr.Zero)
                throw new MediaException();
            
            this.vidconsumer = new VideoRedirector((VideoConsumer_C_s)Marshal.PtrToStructure(consumerC,typeof(VideoConsumer_C_s)));

            return this.vidconsumer;
        }

        public void setOutputSink(MultiplexerDataSink _sink)
        {
            // Only one sink per multiplexer.
            if(this.sinkPtr != IntPtr.Zero)
                throw new MediaException();
            // This IUnknown pointer is how the static dataSinkRedirect finds the managed sink; its
            // added reference is released in Dispose.
            this.sink.opaque = Marshal.GetIUnknownForObject(_sink);
            this.sinkPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(MultiplexerDataSink_C_s)));
            // Marshalled after opaque is set, so the native copy carries both the delegate and the
            // pointer.
            Marshal.StructureToPtr(this.sink, this.sinkPtr,false);

            // On failure sinkPtr stays set, so a later call also throws and Dispose still frees
            // the block.
            if(MediaMultiplexer_setOutputSink(this.cmultiplexer,this.sinkPtr) != 0)
                throw new MediaException();
        }

        public void open()
        {
            if(MediaMultiplexer_open(this.cmultiplexer) != 0)
                throw new MediaException();
        }

        /// <summary>
        /// Static so the delegate needs no instance; the sink comes from opaque. A length of zero
        /// or less returns 0 without calling the sink. Otherwise len bytes are copied into a
        /// managed array, and the sink's return value goes back to the native caller.
        /// </summary>
        private static int dataSinkRedirect(IntPtr bufPtr, int len, IntPtr opaque){
            if(len <= 0) return 0;
            MultiplexerDataSink sink;
            try{
                // A COMException here returns 0 instead of propagating into native code.
                sink = (MultiplexerDataSink)Marshal.GetObjectForIUnknown(opaque);
            }catch (System.Runtime.InteropServices.COMException){
                //Is not a MultiplexerDataSink
                return 0;
            }
            byte[] buf = new byte[len];
            Marshal.Copy(bufPtr,buf,0,len);
            return sink.dataSinkWrite(buf, len);
        }

    }
}
