/*
 * Wraps a native metadata injector. The constructor creates the native object and stores static
 * redirect callbacks in the sink and status structs. setOutputSink and setStatusUpdateConsumer put
 * a COM pointer to the caller's object in those structs, copy them into unmanaged blocks allocated
 * once, and register the blocks. The open methods attach a file, multicast or RTSP source. Output
 * bytes come back through dataSinkRedirect, KLV data goes in through the KLVRedirector that
 * getKLVInjector builds from a native function table, and Dispose destroys the native injector and
 * frees the blocks and COM references.
 */
using System;
using System.Runtime.InteropServices;

namespace AlteZo
{
    public class MetadataInjector
    {
        /// <summary>
        /// Adapts the native KLV injector struct to both managed interfaces by calling its function
        /// pointers with the struct's own opaque value.
        /// </summary>
        private class KLVRedirector : KLVInjector, KLVConsumer
        {
            private KLVInjector_C_s injector;
            public virtual void mediaKLVData(KLVData_s data)
            {
                // data is a by-value copy, and its address is what the native function receives.
                this.injector.mediaKLVData(this.injector.opaque, ref data);
            }
            public virtual void combineKLV(bool enabled)
            {
                // The boolean goes to native as 1 or 0.
                this.injector.combineKLV(this.injector.opaque, enabled ? 1 : 0);
            }
            public KLVRedirector(KLVInjector_C_s c)
            {
                this.injector = c;
            }
        }
        [DllImport("altezo.dll", EntryPoint = "MetadataInjector_create", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr MetadataInjector_create(int sync);
        [DllImport("altezo.dll", EntryPoint = "MetadataInjector_destroy", CallingConvention = CallingConvention.Cdecl)]
        private static extern int MetadataInjector_destroy(IntPtr injector);
        [DllImport("altezo.dll", EntryPoint = "MetadataInjector_getKLVInjector", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr MetadataInjector_getKLVInjector(IntPtr inj);
        [DllImport("altezo.dll", EntryPoint = "MetadataInjector_setMinimumLatency", CallingConvention = CallingConvention.Cdecl)]
        private static extern int MetadataInjector_setMinimumLatency(IntPtr inj, int latencyMillis);
        [DllImport("altezo.dll", EntryPoint = "MetadataInjector_setOutputSink", CallingConvention = CallingConvention.Cdecl)]
        private static extern int MetadataInjector_setOutputSink(IntPtr inj, IntPtr sink);
        [DllImport("altezo.dll", EntryPoint = "MetadataInjector_setStatusUpdateConsumer", CallingConvention = CallingConvention.Cdecl)]
        private static extern int MetadataInjector_setStatusUpdateConsumer(IntPtr inj, IntPtr consumer);
        [DllImport("altezo.dll", EntryPoint = "MetadataInjector_openFile", CallingConvention = CallingConvention.Cdecl)]
        private static extern int MetadataInjector_openFile(IntPtr inj, string file);
        [DllImport("altezo.dll", EntryPoint = "MetadataInjector_openRtsp", CallingConvention = CallingConvention.Cdecl)]
        private static extern int MetadataInjector_openRtsp(IntPtr inj, string addr, uint timeout);
        [DllImport("altezo.dll", EntryPoint = "MetadataInjector_openStream", CallingConvention = CallingConvention.Cdecl)]
        private static extern int MetadataInjector_openStream(IntPtr inj, string mcastAddr, int port, int timeout);
        [DllImport("altezo.dll", EntryPoint = "MetadataInjector_close", CallingConvention = CallingConvention.Cdecl)]
        private static extern int MetadataInjector_close(IntPtr inj);
        public MetadataInjector(bool syncMetadata)
        {
            klvinjector = null;
            // The native handle is stored as returned, and the sync flag is sent as 1 or 0.
            this.cinjector = MetadataInjector_create(syncMetadata ? 1 : 0);
            this.sink.dataSinkWrite = dataSinkRedirect;
            this.status_consume.mediaStreamExtentsUpdate = CallbackRedirect.mediaStreamExtentsUpdate;
            this.status_consume.mediaEOF = CallbackRedirect.mediaEOF;
            this.status_consume.mediaFatalError = CallbackRedirect.mediaFatalError;
            // The status callbacks combine the shared CallbackRedirect handlers with the two
            // injector-specific redirects defined below.
            this.status_consume.mediaOpened = mediaOpenedRedirect;
            this.status_consume.mediaTimeUpdate = mediaTimeUpdateRedirect;
        }
        public void Dispose()
        {
            // Marshaled contents are freed before the native injector is destroyed. FreeHGlobal on
            // a zero pointer does nothing, so blocks that were never allocated are passed over,
            // and zeroing the fields stops a repeat call from freeing them again.
            if (statusConsumerPtr != IntPtr.Zero)
            {
                Marshal.DestroyStructure(statusConsumerPtr, typeof(MetadataInjectorStatusUpdateConsumer_C_s));
            }
            if (sinkPtr != IntPtr.Zero)
            {
                Marshal.DestroyStructure(sinkPtr, typeof(MultiplexerDataSink_C_s));
            }
            MetadataInjector_destroy(this.cinjector);
            Marshal.FreeHGlobal(statusConsumerPtr);
            Marshal.FreeHGlobal(sinkPtr);
            statusConsumerPtr = IntPtr.Zero;
            sinkPtr = IntPtr.Zero;
            // The COM references taken in the setters are released last and zeroed.
            if (status_consume.opaque != IntPtr.Zero)
            {
                Marshal.Release(status_consume.opaque);
                status_consume.opaque = IntPtr.Zero;
            }
            if (sink.opaque != IntPtr.Zero)
            {
                Marshal.Release(sink.opaque);
                sink.opaque = IntPtr.Zero;
            }
        }

        public KLVInjector getKLVInjector()
        {
            // The redirector is built once and cached.
            if(klvinjector != null)
            {
                return klvinjector;
            }
            IntPtr ik = MetadataInjector_getKLVInjector(this.cinjector);
            if (ik == System.IntPtr.Zero)
            {
                throw new MediaException();
            }
            // The native function table is copied into a managed struct once, so later changes to
            // the native table are not seen.
            KLVInjector_C_s cinj = (KLVInjector_C_s)Marshal.PtrToStructure(ik, typeof(KLVInjector_C_s));
            klvinjector = new KLVRedirector(cinj);
            return klvinjector;
        }

        public void setMinimumLatency(int latencyMillis)
        {
            MetadataInjector_setMinimumLatency(this.cinjector, latencyMillis);
        }
        
        MultiplexerDataSink_C_s sink;
        IntPtr sinkPtr;
                
        public void setOutputSink(MultiplexerDataSink _sink)
        {
            // The previous COM pointer is kept so it can be released after the new one has been
            // written to the block.
            IntPtr oldSink = this.sink.opaque;
            this.sink.opaque = Marshal.GetIUnknownForObject(_sink);
            if (this.sinkPtr == IntPtr.Zero)
            {
                this.sinkPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(MultiplexerDataSink_C_s)));
            }
            Marshal.StructureToPtr(this.sink, this.sinkPtr, false);
            if (oldSink != IntPtr.Zero)
            {
                Marshal.Release(oldSink);
            }
            // The block is registered only after it is up to date. A nonzero status throws, and
            // the new consumer stays stored.
            if (MetadataInjector_setOutputSink(this.cinjector, this.sinkPtr) != 0)
            {
                throw new MediaException();
            }
        }
        
        private MetadataInjectorStatusUpdateConsumer_C_s status_consume;
        private IntPtr statusConsumerPtr;
        public void setStatusUpdateConsumer(MetadataInjectorStatusUpdateConsumer consumer)
        {
            // Follows the same sequence as setOutputSink: keep the old pointer, write the new
            // struct, release the old reference, then register the block.
            IntPtr oldConsumer = status_consume.opaque;
            status_consume.opaque = Marshal.GetIUnknownForObject(consumer);
            if (statusConsumerPtr == IntPtr.Zero)
            {
                statusConsumerPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(MetadataInjectorStatusUpdateConsumer_C_s)));
            }
            Marshal.StructureToPtr(status_consume, statusConsumerPtr, false);
            if (oldConsumer != IntPtr.Zero)
            {
                Marshal.Release(oldConsumer);
            }
            if (MetadataInjector_setStatusUpdateConsumer(cinjector, statusConsumerPtr) != 0)
            {
                throw new MediaException();
            }
        }

        public void openFile(string file)
        {
            if (MetadataInjector_openFile(this.cinjector, file) != 0)
            {
                throw new MediaException();
            }
        }
        
        public void openStream(string mcastAddr, int port, int timeout)
        {
            if (MetadataInjector_openStream(this.cinjector, mcastAddr, port, timeout) != 0)
            {
                throw new MediaException();
            }
        }

        public void openRtsp(string addr, uint timeout)
        {
            if (MetadataInjector_openRtsp(this.cinjector, addr, timeout) != 0)
            {
                throw new MediaException();
            }
        }
        
        public void close()
        {
            // The native status from close is ignored.
            MetadataInjector_close(this.cinjector);
        }

        private static int dataSinkRedirect(IntPtr buf, int len, IntPtr opaque)
        {
            // opaque is the COM pointer stored by setOutputSink, turned back into the managed
            // sink.
            MultiplexerDataSink sink = (MultiplexerDataSink)Marshal.GetObjectForIUnknown(opaque);
            // len bytes are copied into a new array, so the sink never touches the native buffer,
            // and a len of 0 gives it an empty array. The sink's return value goes back to the
            // native side.
            byte[] data = new byte[len];
            Marshal.Copy(buf, data, 0, len);
            return sink.dataSinkWrite(data, len);
        }
        
        private static void mediaOpenedRedirect(IntPtr opaque, int mediaTimeMillis)
        {
            // opaque is the pointer stored by setStatusUpdateConsumer, turned back into the
            // managed consumer.
            MetadataInjectorStatusUpdateConsumer consumer =
                (MetadataInjectorStatusUpdateConsumer)Marshal.GetObjectForIUnknown(opaque);
            consumer.mediaOpened(mediaTimeMillis);
        }
        private static void mediaTimeUpdateRedirect(IntPtr opaque, int mediaTimeMillis)
        {
            MetadataInjectorStatusUpdateConsumer consumer =
                (MetadataInjectorStatusUpdateConsumer)Marshal.GetObjectForIUnknown(opaque);
            consumer.mediaTimeUpdate(mediaTimeMillis);
        }
        /// <summary>
        /// Native handle from the constructor, passed to every native call.
        /// </summary>
        private IntPtr cinjector;
        private KLVRedirector klvinjector;
    }
}
