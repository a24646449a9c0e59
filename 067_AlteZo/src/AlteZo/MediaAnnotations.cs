/*
 * Wraps a native annotations object and forwards its change callbacks to a managed
 * AnnotationUpdateConsumer. The constructor fills a callback struct with static redirect methods.
 * setUpdateConsumer stores a COM IUnknown for the consumer in the struct's opaque field, marshals
 * the struct into unmanaged memory and registers that block with the native side. Each redirect
 * turns opaque back into the consumer, copies the native annotation array with
 * CallbackRedirect.ReadArray and calls the matching consumer method. Dispose releases the IUnknown
 * and frees the block.
 */
using System;
using System.Runtime.InteropServices;

namespace AlteZo
{
    /// <summary>
    /// One annotation of a media stream; data points to its native bytes (CGM for ANNOTYPE_CGM).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct MediaAnnotation_s
    {
        /// <summary>
        /// Sequential layout keeps these fields in declared order, which must match the native
        /// struct.
        /// </summary>
        public MediaAnnotationType type;
        public int id;
        public IntPtr data;
        public uint length;
        public int timestamp_millis;
    }

    /// <summary>
    /// The annotations of one processor. Changes to them are reported to an
    /// AnnotationUpdateConsumer through AnnotationUpdateConsumer_C_s.
    /// </summary>
    public class MediaAnnotations
    {
        /// <summary>
        /// Cdecl must match the calling convention of the native export.
        /// </summary>
        [DllImport("altezo.dll", EntryPoint = "MediaAnnotations_setUpdateConsumer", CallingConvention = CallingConvention.Cdecl)]
        private static extern void MediaAnnotations_setUpdateConsumer(IntPtr annos, IntPtr consumer);

        private IntPtr cannotations;
        /// <summary>
        /// This field holds the redirect delegates, which keeps them referenced for as long as this
        /// object lives.
        /// </summary>
        private AnnotationUpdateConsumer_C_s update_consume;
        /// <summary>
        /// Stays zero until the first setUpdateConsumer call; Dispose checks it to know whether
        /// anything needs freeing.
        /// </summary>
        private IntPtr updateConsumerPtr;

        internal MediaAnnotations(IntPtr annos)
        {
            this.cannotations = annos;
            this.update_consume.annotationsAdded = annotationsAddedRedirect;
            this.update_consume.annotationsDeleted = annotationsDeletedRedirect;
            this.update_consume.annotationsAllDeleted = annotationsAllDeletedRedirect;
            this.update_consume.annotationsUpdating = annotationsUpdatingRedirect;
            this.update_consume.annotationsUpdated = annotationsUpdatedRedirect;
        }

        public void setUpdateConsumer(AnnotationUpdateConsumer consumer)
        {
            // GetIUnknownForObject adds a reference to the consumer's COM interface, and Dispose
            // releases it.
            this.update_consume.opaque = Marshal.GetIUnknownForObject(consumer);
            if (this.updateConsumerPtr == IntPtr.Zero)
            {
                this.updateConsumerPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(AnnotationUpdateConsumer_C_s)));
                // false because the new block holds no earlier marshaled data that would need
                // freeing.
                Marshal.StructureToPtr(this.update_consume, this.updateConsumerPtr, false);
            }
            else
            {
                // true frees what the earlier marshaling put in the block before the struct is
                // written over it.
                Marshal.StructureToPtr(this.update_consume, this.updateConsumerPtr, true);
            }
            // The native side keeps this pointer, so the block must stay allocated while callbacks
            // can still arrive.
            MediaAnnotations_setUpdateConsumer(this.cannotations, this.updateConsumerPtr);
        }

        public void Dispose()
        {
            if (this.updateConsumerPtr != IntPtr.Zero)
            {
                Marshal.Release(this.update_consume.opaque);
                // DestroyStructure frees the marshaled contents before FreeHGlobal frees the block
                // itself.
                Marshal.DestroyStructure(this.updateConsumerPtr, typeof(AnnotationUpdateConsumer_C_s));
                Marshal.FreeHGlobal(this.updateConsumerPtr);
                // Resetting the pointer makes a second Dispose call do nothing.
                this.updateConsumerPtr = IntPtr.Zero;
            }
        }

        private static AnnotationUpdateConsumer Consumer(IntPtr opaque)
        {
            // Maps the IUnknown stored in opaque back to the managed consumer object.
            return (AnnotationUpdateConsumer)Marshal.GetObjectForIUnknown(opaque);
        }

        private static void annotationsAddedRedirect(IntPtr opaque, IntPtr annos, int len)
        {
            // The array is copied out of native memory, so the consumer works only with managed
            // copies.
            Consumer(opaque).annotationsAdded(CallbackRedirect.ReadArray<MediaAnnotation_s>(annos, len), len);
        }

        private static void annotationsDeletedRedirect(IntPtr opaque, IntPtr annos, int len)
        {
            Consumer(opaque).annotationsDeleted(CallbackRedirect.ReadArray<MediaAnnotation_s>(annos, len), len);
        }

        private static void annotationsAllDeletedRedirect(IntPtr opaque)
        {
            Consumer(opaque).annotationsAllDeleted();
        }

        private static void annotationsUpdatingRedirect(IntPtr opaque, IntPtr annos, int len)
        {
            Consumer(opaque).annotationsUpdating(CallbackRedirect.ReadArray<MediaAnnotation_s>(annos, len), len);
        }

        private static void annotationsUpdatedRedirect(IntPtr opaque, IntPtr annos, int len)
        {
            Consumer(opaque).annotationsUpdated(CallbackRedirect.ReadArray<MediaAnnotation_s>(annos, len), len);
        }
    }
}
