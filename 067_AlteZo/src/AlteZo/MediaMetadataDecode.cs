/*
 * Wraps a native metadata decoder and encoder behind managed calls. An instance holds a native
 * handle created in the constructor and released by Dispose. Its decode overloads copy either one
 * KLV packet or a null-terminated pointer array of caption records into native memory, then copy
 * each returned item into a dictionary keyed by id. Static decodeKLV and decodeESD do the same
 * without a handle, and decodeKLV's native block is recorded until
 * releaseDecodedMetadataItemArray. encodeKLV copies items out to the native encoder and returns a
 * KLV record whose key and value are freed by releaseEncodedKLVData.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace AlteZo {
    public class MediaMetadataDecode {
        [ DllImport("altezo.dll",CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr MediaMetadataDecode_create();
        [ DllImport("altezo.dll",CallingConvention = CallingConvention.Cdecl)]
        static extern void MediaMetadataDecode_destroy(IntPtr iface);
        [ DllImport("altezo.dll",CallingConvention = CallingConvention.Cdecl)]
        static extern void MediaMetadataDecode_clear(IntPtr iface);
        [ DllImport("altezo.dll",CallingConvention = CallingConvention.Cdecl)]
        static extern int MediaMetadataDecode_decode(IntPtr iface, MetadataSourceTypes source_type, IntPtr srcData, ref IntPtr decoded);
        [ DllImport("altezo.dll",CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr MediaMetadataDecode_get(IntPtr iface, MetadataItemIDs id);
        [ DllImport("altezo.dll",CallingConvention = CallingConvention.Cdecl)]
        static extern int MediaMetadataDecode_getCurrentItems(IntPtr iface, ref IntPtr decoded);
        [ DllImport("altezo.dll",CallingConvention = CallingConvention.Cdecl)]
        static extern int MediaMetadataDecode_decodeKLV(IntPtr klv, ref IntPtr decoded);
        [ DllImport("altezo.dll",CallingConvention = CallingConvention.Cdecl)]
        static extern int MediaMetadataDecode_decodeESD(IntPtr esd, ref IntPtr decoded);
        [ DllImport("altezo.dll",CallingConvention = CallingConvention.Cdecl) ]
        static extern void MediaMetadataDecode_releaseDecodedMetadataItemArray(IntPtr decoded);
        [ DllImport("altezo.dll",CallingConvention = CallingConvention.Cdecl)]
        static extern void MediaMetadataDecode_releaseDecodedMetadataItemPointerArray(IntPtr decoded);

        /// <summary>
        /// Native decoder handle from the constructor, passed to every instance call until Dispose.
        /// </summary>
        private IntPtr cmetadata;
        /// <summary>
        /// Maps each array returned by decodeKLV to the native block it was read from. Arrays use
        /// reference equality, so only that exact array object finds its entry. Every access
        /// happens inside a lock on the dictionary itself.
        /// </summary>
        private static readonly Dictionary<DecodedMetadataItem_s[], IntPtr> nativeKLVArrays = new Dictionary<DecodedMetadataItem_s[], IntPtr>();

        public static Double extractDouble(DecodedMetadataItem_s value) {
            if(value.value_type != MetadataValueTypes.METADATA_VALTYPE_FLOAT)
                throw new System.ArgumentException("type did not match request: expected float");
            return BitConverter.ToDouble(BitConverter.GetBytes(value.value),0);
        }
        public static int extractInt(DecodedMetadataItem_s value) {
            if(value.value_type != MetadataValueTypes.METADATA_VALTYPE_INT)
                throw new System.ArgumentException("type did not match request: expected int");
            // ToInt32 reads only the first 4 of the 8 bytes, which on a little-endian machine are
            // the low half. The int constructor sign-extends, so -1 is stored with all 64 bits set
            // and its first 4 bytes read back as -1.
            return BitConverter.ToInt32(BitConverter.GetBytes(value.value),0);
        }
        public static Int64 extractLong(DecodedMetadataItem_s value) {
            if(value.value_type != MetadataValueTypes.METADATA_VALTYPE_LONG)
                throw new System.ArgumentException("type did not match request: expected long");
            return BitConverter.ToInt64(BitConverter.GetBytes(value.value),0);
        }
        public static String extractString(DecodedMetadataItem_s value) {
            if(value.value_type != MetadataValueTypes.METADATA_VALTYPE_ASCII)
                throw new System.ArgumentException("type did not match request: expected string");
            // A null raw pointer gives an empty string instead of a copy.
            if(value.raw == IntPtr.Zero) return "";
            byte[] tmp = new byte[value.raw_len];
            // raw_len counts bytes, not characters, and the bytes are decoded as UTF-8 without
            // expecting a terminator.
            Marshal.Copy(value.raw, tmp, 0, value.raw_len);
            return System.Text.Encoding.UTF8.GetString(tmp);
        }
        public static byte[] extractRaw(DecodedMetadataItem_s value) {
            if(value.value_type != MetadataValueTypes.METADATA_VALTYPE_BINARY)
                throw new System.ArgumentException("type did not match request: expected string");
            byte[] tmp = new byte[value.raw_len];
            // The bytes are copied into a new managed array, so the result does not depend on the
            // native buffer after this returns.
            Marshal.Copy(value.raw, tmp, 0, value.raw_len);
            return tmp;
        }

        public MediaMetadataDecode()
        {
             cmetadata = MediaMetadataDecode_create();
        }

        public void Dispose()
        {
            // The handle is not reset here, so the instance should not be used after this call.
            MediaMetadataDecode_destroy(cmetadata);
        }

        public void clear()
        {
            MediaMetadataDecode_clear(cmetadata);
        }

        /// <summary>
        /// The KLV struct is marshalled into a temporary native block because the native call takes
        /// a pointer. The result maps item id to a copied item.
        /// </summary>
        public Dictionary<MetadataItemIDs,DecodedMetadataItem_s> decode(KLVData_s klv)
        {
            Dictionary<MetadataItemIDs,DecodedMetadataItem_s> mp = new Dictionary<MetadataItemIDs, DecodedMetadataItem_s>();
            IntPtr decoded = new IntPtr();

            // Freed at the end, after the native call and after every item has been copied out.
            IntPtr klvInNative = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(KLVData_s))); //dont forget FreeHGlobal
            Marshal.StructureToPtr(klv,klvInNative,false);

            // The return value is the number of slots in the pointer array written to decoded.
            // Zero means nothing is read and nothing is released.
            int nItems = MediaMetadataDecode_decode(this.cmetadata, MetadataSourceTypes.METADATA_SRCTYPE_KLV, klvInNative, ref decoded);
            if(nItems != 0)
            {
                for(int i = 0; i < nItems; i++)
                {
                    // decoded is an array of item pointers, so slot i sits at i times the pointer
                    // size; on a 64-bit process slot 3 is at byte offset 24.
                    IntPtr dItemPtr = Marshal.ReadIntPtr(decoded,Marshal.SizeOf(typeof(IntPtr))*i);
                    // Copies the item's fields; raw in the copy still points at native memory.
                    DecodedMetadataItem_s item = (DecodedMetadataItem_s)Marshal.PtrToStructure(dItemPtr, typeof(DecodedMetadataItem_s));

                    // Assignment by index means a later item with the same id replaces an earlier
                    // one, so the dictionary can hold fewer than nItems entries.
                    mp[item.id] = item;
                }
                // Called only after every slot has been read; slots must not be read after this
                // line.
                MediaMetadataDecode_releaseDecodedMetadataItemPointerArray(decoded);

            }

            Marshal.FreeHGlobal(klvInNative);

            return mp;
        }

        /// <summary>
        /// The native side takes a pointer array ending in a null slot, so esd.Length+1 slots are
        /// allocated. For 3 records that is 4 slots, the last set to zero.
        /// </summary>
        public Dictionary<MetadataItemIDs, DecodedMetadataItem_s> decode(ESDClosedCaptionData_s[] esd)
        {
            IntPtr decoded = new IntPtr();

            //esd array of pointers to ESDClosedCaptionData_s allocated in native memory
            IntPtr esdInNative = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(IntPtr))*(esd.Length+1));
            for(int i = 0; i < esd.Length; i++)
            {
                IntPtr esdDataPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(ESDClosedCaptionData_s)));
                Marshal.StructureToPtr(esd[i],esdDataPtr,false);
                Marshal.WriteIntPtr(esdInNative, i*Marshal.SizeOf(typeof(IntPtr)), esdDataPtr);
            }
            // The null terminator marks the end, since no count is passed with this source type.
            Marshal.WriteIntPtr(esdInNative,esd.Length*Marshal.SizeOf(typeof(IntPtr)),IntPtr.Zero);

            int nItems = MediaMetadataDecode_decode(this.cmetadata, MetadataSourceTypes.METADATA_SRCTYPE_ESD, esdInNative, ref decoded);
            Dictionary<MetadataItemIDs,DecodedMetadataItem_s> mp = new Dictionary<MetadataItemIDs,DecodedMetadataItem_s>();
            if(nItems != 0)
            {
                for(int i = 0; i < nItems; i++)
                {
                    IntPtr dItemPtr = Marshal.ReadIntPtr(decoded,Marshal.SizeOf(typeof(IntPtr))*i);
                    DecodedMetadataItem_s item = (DecodedMetadataItem_s)Marshal.PtrToStructure(dItemPtr, typeof(DecodedMetadataItem_s));

                    mp[item.id] = item;
                }
                MediaMetadataDecode_releaseDecodedMetadataItemPointerArray(decoded);

            }
            // Frees each per-record block written above. The terminator slot is not visited.
            for(int i = 0; i < esd.Length; i++)
            {
                IntPtr esdDataPtr = Marshal.ReadIntPtr(esdInNative,i*Marshal.SizeOf(typeof(IntPtr)));
                if(esdDataPtr != IntPtr.Zero)
                    Marshal.FreeHGlobal(esdDataPtr);
            }

            //cleanup all allocated native data
            Marshal.FreeHGlobal(esdInNative);
            return mp;
        }

        public DecodedMetadataItem_s this[MetadataItemIDs id]
        {
            get
            {
                // Copies the item the native side returns for this id; the returned pointer is not
                // released here.
                return (DecodedMetadataItem_s)Marshal.PtrToStructure(MediaMetadataDecode_get(this.cmetadata, id), typeof(DecodedMetadataItem_s));
            }
        }

        public Dictionary<MetadataItemIDs,DecodedMetadataItem_s> getCurrentItems()
        {
            IntPtr decoded = new IntPtr();


            // Same pointer-array layout as decode, read from whatever the native decoder currently
            // holds.
            int nItems = MediaMetadataDecode_getCurrentItems(this.cmetadata, ref decoded);
            Dictionary<MetadataItemIDs, DecodedMetadataItem_s> mp = new Dictionary<MetadataItemIDs, DecodedMetadataItem_s>();
            for(int i = 0; i < nItems; i++)
            {
                IntPtr dItemPtr = Marshal.ReadIntPtr(decoded,Marshal.SizeOf(typeof(IntPtr))*i);
                DecodedMetadataItem_s item = (DecodedMetadataItem_s)Marshal.PtrToStructure(dItemPtr, typeof(DecodedMetadataItem_s));

                mp[item.id] = item;

            }
            // Released only when at least one item came back.
            if(nItems != 0)
                MediaMetadataDecode_releaseDecodedMetadataItemPointerArray(decoded);

            return mp;
        }
        
        /// <summary>
        /// Unlike the other calls, the native side returns one contiguous array of structs, not an
        /// array of pointers. That block is not released here. It is recorded against the returned
        /// managed array so releaseDecodedMetadataItemArray can hand it back.
        /// </summary>
        public static int decodeKLV(KLVData_s klv, ref DecodedMetadataItem_s[] decoded)
        {
            IntPtr klvInNative = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(KLVData_s))); //dont forget FreeHGlobal
            Marshal.StructureToPtr(klv,klvInNative,false);

            IntPtr outPtr = new IntPtr();
            int retVal = MediaMetadataDecode_decodeKLV(klvInNative,ref outPtr);
            decoded = new DecodedMetadataItem_s[retVal];
            // Must be recorded before the loop, because the loop advances outPtr. With 2 items,
            // outPtr ends at base plus twice the struct size, which is not the block's address.
            if(outPtr != IntPtr.Zero)
                lock(nativeKLVArrays) nativeKLVArrays[decoded] = outPtr;
            for(int i = 0; i < retVal; i++)
            {
                DecodedMetadataItem_s item = (DecodedMetadataItem_s)Marshal.PtrToStructure(outPtr,typeof(DecodedMetadataItem_s));
                // Steps to the next struct, so item i is read from base plus i times the struct
                // size.
                outPtr += Marshal.SizeOf(typeof(DecodedMetadataItem_s));
                decoded[i] = item;
            }

            Marshal.FreeHGlobal(klvInNative);

            return retVal;
        }

        /// <summary>
        /// Builds the same null-terminated input as the instance ESD decode. The output pointer
        /// array is released before returning, so nothing is added to nativeKLVArrays. Passing the
        /// resulting array to releaseDecodedMetadataItemArray therefore returns early.
        /// </summary>
        public static int decodeESD(ESDClosedCaptionData_s[] esd, ref DecodedMetadataItem_s[] decoded)
        {

            IntPtr decodedPtr = new IntPtr();

            //esd array of pointers to ESDClosedCaptionData_s allocated in native memory
            IntPtr esdInNative = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(IntPtr))*(esd.Length+1));
            for(int i = 0; i < esd.Length; i++)
            {
                IntPtr esdDataPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(ESDClosedCaptionData_s)));
                Marshal.StructureToPtr(esd[i],esdDataPtr,false);
                Marshal.WriteIntPtr(esdInNative, i*Marshal.SizeOf(typeof(IntPtr)), esdDataPtr);
            }
            Marshal.WriteIntPtr(esdInNative,esd.Length*Marshal.SizeOf(typeof(IntPtr)),IntPtr.Zero);

            int nItems = MediaMetadataDecode_decodeESD(esdInNative, ref decodedPtr);
            // The array is sized from the native count, so a count of zero yields an empty array.
            decoded = new DecodedMetadataItem_s[nItems];
            for(int i = 0; i < nItems; i++)
            {
                IntPtr dItemPtr = Marshal.ReadIntPtr(decodedPtr,Marshal.SizeOf(typeof(IntPtr))*i);
                DecodedMetadataItem_s item = (DecodedMetadataItem_s)Marshal.PtrToStructure(dItemPtr, typeof(DecodedMetadataItem_s));
                decoded[i] = item;
            }
            if(nItems != 0)
                MediaMetadataDecode_releaseDecodedMetadataItemPointerArray(decodedPtr);
            for(int i = 0; i < esd.Length; i++)
            {
                IntPtr esdDataPtr = Marshal.ReadIntPtr(esdInNative,i*Marshal.SizeOf(typeof(IntPtr)));
                if(esdDataPtr != IntPtr.Zero)
                    Marshal.FreeHGlobal(esdDataPtr);
            }
            Marshal.FreeHGlobal(esdInNative);

            
            return nItems;
        }

        public static void releaseDecodedMetadataItemArray(DecodedMetadataItem_s[] decoded)
        {
            IntPtr nativeArray;
            lock(nativeKLVArrays)
            {
                // An array not produced by decodeKLV, or one already released, returns here
                // without a native call.
                if(!nativeKLVArrays.TryGetValue(decoded, out nativeArray)) return;
                // The entry is removed inside the lock before the native release. Two callers with
                // the same array cannot both get the block.
                nativeKLVArrays.Remove(decoded);
            }
            MediaMetadataDecode_releaseDecodedMetadataItemArray(nativeArray);
        }
    }

    /// <summary>
    /// Marshalled sequentially by StructureToPtr and PtrToStructure, so field order and types must
    /// match the native item layout.
    /// </summary>
    public struct DecodedMetadataItem_s
    {
        public MetadataItemIDs id;
        public MetadataValueTypes value_type;
        public readonly IntPtr raw; //default marshalling for IntPtr should be possible
        public Int32 raw_len;
        /// <summary>
        /// Holds the bit pattern of an int, long or double; value_type says which.
        /// </summary>
        public UInt64 value; //union of possible value types. Can use BitConverter to convert back to the correct type

        /// <summary>
        /// raw is a fresh AllocHGlobal copy of the bytes, owned by whoever holds the item.
        /// </summary>
        public DecodedMetadataItem_s(MetadataItemIDs itemId, byte[] rawBytes)
        {
            this.id = itemId;
            this.value_type = MetadataValueTypes.METADATA_VALTYPE_BINARY;
            this.raw = Marshal.AllocHGlobal(rawBytes.Length);
            Marshal.Copy(rawBytes,0,raw,rawBytes.Length);
            this.raw_len = rawBytes.Length;
            this.value = 0;

        }
        public DecodedMetadataItem_s(MetadataItemIDs itemId, String rawString)
        {
            this.id = itemId;
            this.value_type = MetadataValueTypes.METADATA_VALTYPE_ASCII;
            // Byte count, so a multibyte character counts more than once: "é" gives raw_len 2. No
            // terminator is added.
            this.raw_len = Encoding.UTF8.GetByteCount(rawString);
            this.raw = Marshal.AllocHGlobal(this.raw_len);
            Marshal.Copy(Encoding.UTF8.GetBytes(rawString),0,raw,this.raw_len);
            this.value = 0;
        }
        public DecodedMetadataItem_s(MetadataItemIDs itemId, int val)
        {
            this.id = itemId;
            this.value_type = MetadataValueTypes.METADATA_VALTYPE_INT;
            this.raw = IntPtr.Zero;
            this.raw_len = 0;
            // The int is widened to Int64 first, so negative values are sign-extended before their
            // bits are stored.
            this.value = BitConverter.ToUInt64(BitConverter.GetBytes((Int64)val),0);
        }
        public DecodedMetadataItem_s(MetadataItemIDs itemId, Int64 val)
        {
            this.id = itemId;
            this.value_type = MetadataValueTypes.METADATA_VALTYPE_LONG;
            this.raw = IntPtr.Zero;
            this.raw_len = 0;
            this.value = BitConverter.ToUInt64(BitConverter.GetBytes(val),0);
        }
        public DecodedMetadataItem_s(MetadataItemIDs itemId, Double val)
        {
            this.id = itemId;
            this.value_type = MetadataValueTypes.METADATA_VALTYPE_FLOAT;
            this.raw = IntPtr.Zero;
            this.raw_len = 0;
            this.value = BitConverter.ToUInt64(BitConverter.GetBytes(val),0);
        }
    }

    /// <summary>
    /// Exposes only static members; the private constructor prevents instances.
    /// </summary>
    public class MediaMetadataEncode
    {
        [ DllImport("altezo.dll",CallingConvention = CallingConvention.Cdecl)]
        static extern int MediaMetadataEncode_encodeKLV(IntPtr klv, IntPtr decoded, int len);
        [ DllImport("altezo.dll",CallingConvention = CallingConvention.Cdecl) ]
        static extern void MediaMetadataEncode_releaseEncodedKLVData(IntPtr klv);

        private MediaMetadataEncode() { }

        public void Dispose()
        { }

        //is assuming the value pointer that needs cleanup is allocated in .NET properly
        public static KLVData_s encodeKLV(Byte[] ulKey, DecodedMetadataItem_s[] decoded)
        {
            // The key must be exactly 16 bytes, because exactly 16 are copied below.
            if(ulKey.Length != 16) throw new MediaException();

            KLVData_s klvData = new KLVData_s();
            int nItems = decoded.Length;

            // This key block stays attached to the returned record and is freed by
            // releaseEncodedKLVData, or here if encoding fails.
            klvData.key = Marshal.AllocHGlobal(16);
            Marshal.Copy(ulKey,0,klvData.key,16);
            klvData.length = 0;
            klvData.value = IntPtr.Zero;

            // The native encoder writes the encoded length and value into this struct, which is
            // why it is read back after the call.
            IntPtr klvInNative = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(KLVData_s)));
            Marshal.StructureToPtr(klvData,klvInNative,false);

            //will be an array pointing to structs allocated in native memory
            IntPtr itemsInNative = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(IntPtr))*decoded.Length);
            for(int i = 0; i < nItems; i++)
            {
                IntPtr decodedPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(DecodedMetadataItem_s)));
                Marshal.StructureToPtr(decoded[i],decodedPtr,false);
                Marshal.WriteIntPtr(itemsInNative, i*Marshal.SizeOf(typeof(IntPtr)), decodedPtr);
            }
            // Zero means success; any other value frees the key and the struct block, then throws.
            int retVal = MediaMetadataEncode_encodeKLV(klvInNative,itemsInNative,nItems);

            //cleanup native memory
            for(int i = 0; i < nItems; i++)
            {
                // Frees each per-item copy. Native memory behind an item's own raw pointer is not
                // freed here.
                IntPtr decodedPtr = Marshal.ReadIntPtr(itemsInNative, i*Marshal.SizeOf(typeof(IntPtr)));
                if(decodedPtr != IntPtr.Zero)
                    Marshal.FreeHGlobal(decodedPtr);
            }
            Marshal.FreeHGlobal(itemsInNative);

            if(retVal != 0)
            {
                Marshal.FreeHGlobal(klvInNative);
                Marshal.FreeHGlobal(klvData.key);
                klvData.key = IntPtr.Zero;
                throw new MediaException();
            }
            //now donate it to managed memory///////
            KLVData_s returnData = (KLVData_s)Marshal.PtrToStructure(klvInNative, typeof(KLVData_s));
            Marshal.FreeHGlobal(klvInNative);

            // Only length and value are taken from the read-back copy; the key is already the
            // block allocated above.
            klvData.length = returnData.length;
            klvData.value = returnData.value;

            return klvData;
        }
        /// <summary>
        /// Takes the record by ref so the caller's copy is zeroed. value goes back to the native
        /// release, because the encoder produced it. key is freed with FreeHGlobal, because
        /// encodeKLV allocated it. Zeroed fields make a second call do nothing.
        /// </summary>
        public static void releaseEncodedKLVData(ref KLVData_s klv)
        {
            if(klv.value != IntPtr.Zero)
            {
                IntPtr klvInNative = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(KLVData_s))); //dont forget FreeHGlobal
                Marshal.StructureToPtr(klv,klvInNative,false);
                MediaMetadataEncode_releaseEncodedKLVData(klvInNative);
                Marshal.FreeHGlobal(klvInNative);
                klv.value = IntPtr.Zero;
                klv.length = 0;
            }
            if(klv.key != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(klv.key);
                klv.key = IntPtr.Zero;
            }
        }
    }
}
