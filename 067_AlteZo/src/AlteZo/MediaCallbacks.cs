/*
 * Declares the marshaling layouts of native consumer callback structs and the static callbacks
 * that forward native events to managed consumers. Each struct pairs an opaque pointer with Cdecl
 * function pointers. Each CallbackRedirect method casts the object behind opaque to its consumer
 * interface, copies the native data (a struct, an array, raw bytes or an ANSI string) into managed
 * form and calls the matching consumer method. ReadArray is the shared array copier, and the
 * annotation callbacks use it too.
 */
using System;
using System.Runtime.InteropServices;

namespace AlteZo
{
    /// <summary>
    /// Sequential layout keeps the opaque pointer first and the callbacks after it, as the native
    /// side reads them.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct VideoConsumer_C_s
    {
        internal IntPtr opaque;
        /// <summary>
        /// FunctionPtr marshals the delegate as a plain native function pointer.
        /// </summary>
        [MarshalAs(UnmanagedType.FunctionPtr)]
        internal mediaVideoFrameDelegate mediaVideoFrame;

        /// <summary>
        /// frame points to a native VideoFrameData_s.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void mediaVideoFrameDelegate(IntPtr opaque, IntPtr frame);
    }

    /// <summary>
    /// The first three callbacks of MetadataInjectorStatusUpdateConsumer_C_s, in the same order.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct StatusUpdateConsumer_C_s
    {
        internal IntPtr opaque;
        /// <summary>
        /// Reusing these delegate types keeps the signatures identical to the larger struct's
        /// callbacks.
        /// </summary>
        [MarshalAs(UnmanagedType.FunctionPtr)]
        internal MetadataInjectorStatusUpdateConsumer_C_s.mediaStreamExtentsUpdateDelegate mediaStreamExtentsUpdate;
        [MarshalAs(UnmanagedType.FunctionPtr)]
        internal MetadataInjectorStatusUpdateConsumer_C_s.mediaEOFDelegate mediaEOF;
        [MarshalAs(UnmanagedType.FunctionPtr)]
        internal MetadataInjectorStatusUpdateConsumer_C_s.mediaFatalErrorDelegate mediaFatalError;
    }

    /// <summary>
    /// The native callbacks of the consumer structs. Each finds its managed consumer through the
    /// IUnknown pointer that was stored in opaque, copies the native data and hands it on.
    /// </summary>
    internal static class CallbackRedirect
    {
        internal static void mediaVideoFrame(IntPtr opaque, IntPtr frame)
        {
            VideoConsumer consumer = (VideoConsumer)Marshal.GetObjectForIUnknown(opaque);
            // PtrToStructure copies the frame, so the consumer does not read native memory after
            // the callback returns.
            consumer.mediaVideoFrame((VideoFrameData_s)Marshal.PtrToStructure(frame, typeof(VideoFrameData_s)));
        }

        internal static void mediaKLVData(IntPtr opaque, IntPtr data)
        {
            KLVConsumer consumer = (KLVConsumer)Marshal.GetObjectForIUnknown(opaque);
            consumer.mediaKLVData((KLVData_s)Marshal.PtrToStructure(data, typeof(KLVData_s)));
        }

        internal static void mediaESDData(IntPtr opaque, IntPtr esd, int len)
        {
            ESDConsumer consumer = (ESDConsumer)Marshal.GetObjectForIUnknown(opaque);
            // len is passed on unchanged alongside the copied array.
            consumer.mediaESDData(ReadArray<ESDClosedCaptionData_s>(esd, len), len);
        }

        internal static void mediaBytes(IntPtr opaque, int length, IntPtr bytes)
        {
            MediaConsumer consumer = (MediaConsumer)Marshal.GetObjectForIUnknown(opaque);
            byte[] data = new byte[length];
            // Copies exactly length bytes; a negative length throws when the array is created.
            Marshal.Copy(bytes, data, 0, length);
            consumer.mediaBytes(length, data);
        }

        internal static void mediaStreamExtentsUpdate(IntPtr opaque, int startMillis, int endMillis)
        {
            StatusUpdateConsumer consumer = (StatusUpdateConsumer)Marshal.GetObjectForIUnknown(opaque);
            consumer.mediaStreamExtentsUpdate(startMillis, endMillis);
        }

        internal static void mediaEOF(IntPtr opaque)
        {
            StatusUpdateConsumer consumer = (StatusUpdateConsumer)Marshal.GetObjectForIUnknown(opaque);
            consumer.mediaEOF();
        }

        internal static void mediaFatalError(IntPtr opaque, IntPtr info)
        {
            StatusUpdateConsumer consumer = (StatusUpdateConsumer)Marshal.GetObjectForIUnknown(opaque);
            // PtrToStringAnsi gives null for a zero pointer, so the consumer can receive a null
            // message.
            consumer.mediaFatalError(Marshal.PtrToStringAnsi(info));
        }

        /// <summary>
        /// Copies len structs laid out one after another in native memory.
        /// </summary>
        internal static T[] ReadArray<T>(IntPtr first, int len) where T : struct
        {
            // A negative len gives an empty array instead of an exception.
            T[] items = new T[len < 0 ? 0 : len];
            // The marshaled size is the stride between items; e.g. with a 24-byte struct, item 2
            // is read at first + 48.
            int size = Marshal.SizeOf(typeof(T));
            for (int i = 0; i < items.Length; i++)
            {
                // Each item is copied separately by offsetting the base pointer.
                items[i] = (T)Marshal.PtrToStructure(first + i * size, typeof(T));
            }
            return items;
        }
    }
}
