/*
 * Connects managed mesh data to a native rule-based generator. NativeMeshWrapper is a sequentially
 * laid-out struct whose strings and arrays marshal as BSTRs and SAFEARRAYs, so one instance can be
 * passed to the native generate calls by reference and also read back from native pointers.
 * PRTToolbox converts bool attributes to bytes and calls a native entry point. It then walks the
 * native result, which is either a chain of wrapper structs or a buffer of length-prefixed
 * records, wraps each part in a managed result, and returns the native memory to the matching
 * dispose call. Rule-file info for .rpk packages is cached in a concurrent dictionary shared by
 * all callers.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using com.esri.prt;

namespace com.esri.prt {
    // Native version of PRT's MultipatchEditor::MeshWrapper.
    //
    // All unused (default) member values are null.  In particular, texCoords
    // and tcIndices are null if hasTextures() would return false.
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct NativeMeshWrapper : IMeshWrapper {
        /// <summary>
        /// With sequential layout, the order and marshalled types of these fields fix the native
        /// layout, so reordering or retyping one changes what the native side reads. This pointer
        /// links to the next wrapper in a native result chain, and Generate follows it until it is
        /// zero.
        /// </summary>
        internal nint next;

        [MarshalAs(UnmanagedType.BStr)]
        internal string name;

        /// <summary>
        /// Flat coordinate triples. VertexCount divides the length by 3, so 12 floats give 4
        /// vertices.
        /// </summary>
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R4)]
        internal float[] vertices;

        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
        internal int[] indices;

        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R4)]
        internal float[] texCoords;

        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
        internal int[] tcIndices;

        /// <summary>
        /// One entry per face, since FaceCount is simply the length of this array.
        /// </summary>
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
        internal int[] counts;

        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        internal string[] materials;

        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
        internal int[] materialsStartFaces;

        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
        internal int[] holes;

        /// <summary>
        /// CreateMeshWrapper sizes this array to one more than the face count. FromNative reads
        /// entries from it until it meets a negative one.
        /// </summary>
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
        internal int[] removedFaces;  // Not used as input.

        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        internal string[] bReportsKeys;  // Not used as input.

        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I1)]
        internal byte[] bReportsVals;  // Not used as input.

        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        internal string[] dReportsKeys;  // Not used as input.

        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)]
        internal double[] dReportsVals;  // Not used as input.

        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        internal string[] sReportsKeys;  // Not used as input.

        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        internal string[] sReportsVals;  // Not used as input.

        internal bool valid;  // Not used as input.

        /// <summary>
        /// Sets geometry without texturing. Passing nulls to SetMaterials clears any texture arrays
        /// and installs the single default material.
        /// </summary>
        public void Set(float[] vertices, int[] indices, int[] counts, int[] holes) {
            this.vertices = vertices;
            this.indices = indices;
            this.counts = counts;
            this.holes = holes;
            SetMaterials(null, null, null, null);
        }

        /// <summary>
        /// Slot 0 of each jagged array holds the geometry. Slot 1 of vertexAttr and indices holds
        /// the texture coordinates and texture indices, counts[1] holds the material start faces
        /// and counts[2] the holes, and a missing slot becomes null. For example, counts of length
        /// 2 gives start faces but no holes.
        /// </summary>
        public void Set(float[][] vertexAttr, int[][] indices, int[][] counts, com.esri.lib3d.buffers.C3DMaterial[] materials) {
            this.vertices = vertexAttr[0];
            this.indices = indices[0];
            this.counts = counts[0];
            holes = counts.Length <= 2 ? null : counts[2];
            SetMaterials
            (
                vertexAttr.Length <= 1    ?   null : vertexAttr[1],
                indices.Length    <= 1    ?   null : indices   [1],
                counts.Length     <= 1    ?   null : counts    [1],
                materials
            );
        }

        /// <summary>
        /// When at least one material is given, texture arrays and start faces are kept as passed
        /// and each material is stored as its ToString text, filled from the last index down.
        /// Otherwise any texture data is dropped even if supplied, and a one-entry name array
        /// holding null is paired with start faces from ArrayUtilities.CountUp(1).
        /// </summary>
        private void SetMaterials(float[] texCoords, int[] tcIndices, int[] matrialsStartFaces, com.esri.lib3d.buffers.C3DMaterial[] materials) {
            if (materials != null && materials.Length > 0) {
                this.texCoords = texCoords;
                this.tcIndices = tcIndices;
                this.materials = new string[materials.Length];
                for (var i = materials.Length; --i >= 0;) {
                    this.materials[i] = materials[i].ToString();
                }
                this.materialsStartFaces = matrialsStartFaces;
            } else {
                this.texCoords = null;
                this.tcIndices = null;
                this.materials = new string[1];
                this.materialsStartFaces = com.esri.util.ArrayUtilities.CountUp(1);
            }
        }

        /// <summary>
        /// Integer division, so a length that is not a multiple of 3 ignores the trailing floats;
        /// 10 floats give 3 vertices.
        /// </summary>
        public readonly int VertexCount => vertices.Length/3;
        public readonly bool HasHoles => holes != null;
        public readonly bool HasTextures => texCoords != null;
        public readonly int EdgeCount => indices.Length;

        /// <summary>
        /// These explicit members are reached only through an IMeshWrapper reference, so the struct
        /// is boxed and the setters change the boxed copy, not a struct held elsewhere.
        /// </summary>
        readonly string   IMeshWrapper.Name => name;
        int[]             IMeshWrapper.Counts { readonly get => counts; set => counts = value; }
        readonly int      IMeshWrapper.FaceCount => counts.Length;
        readonly int[]    IMeshWrapper.Holes => holes;
        int[]             IMeshWrapper.VIndices { readonly get => indices; set => indices = value; }
        int[]             IMeshWrapper.TcIndices { readonly get => tcIndices; set => tcIndices = value; }
        float[]           IMeshWrapper.TexCoords { readonly get => texCoords; set => texCoords = value; }
        readonly string[] IMeshWrapper.MaterialNames => materials;
        int[]             IMeshWrapper.MaterialStartFaces { readonly get => materialsStartFaces; set => materialsStartFaces = value; }
        float[]           IMeshWrapper.Vertices { readonly get => vertices; set => vertices = value; }

        /// <summary>
        /// True after either Set overload, because SetMaterials assigns a non-null array on both
        /// branches. A default instance reports false.
        /// </summary>
        public readonly bool HasMaterials => materials != null;
    }

    /// <summary>
    /// Holds no state except the rule-file cache, which all threads share.
    /// </summary>
    internal static class PRTToolbox {
        /// <summary>
        /// Keyed by the exact string passed to GetRuleFileInfo. Only keys ending in .rpk are ever
        /// stored.
        /// </summary>
        private static readonly System.Collections.Concurrent.ConcurrentDictionary<string, com.esri.cga.RuleFileInfo> ruleFileInfos = new();

        /// <summary>
        /// Frees a single native wrapper node. Generate calls it on each node after copying that
        /// node into managed memory.
        /// </summary>
        [DllImport("MappingCoreLib.dll", EntryPoint = "PRTUtil_MultipatchEditorDispose", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern void PRTUtil_MultipatchEditorDispose([ In ] nint mesh /*MeshWrapper**/);
        /// <summary>
        /// Takes the input struct by reference and returns the head of a native chain of wrapper
        /// structs linked through next, or zero when there is none.
        /// </summary>
        [DllImport("MappingCoreLib.dll", EntryPoint = "PRTUtil_MultipatchEditorGenerate", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern nint PRTUtil_MultipatchEditorGenerate(
            [ In ] ref NativeMeshWrapper input,
            [ In, MarshalAs(UnmanagedType.LPWStr) ] string rpkURL,
            [ In, MarshalAs(UnmanagedType.LPWStr) ] string ruleFile,
            [ In, MarshalAs(UnmanagedType.LPWStr) ] string startRule,
            [ In, MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr) ] string[] bAttrKeys,
            [ In, MarshalAs(UnmanagedType.LPArray) ] byte[] bAttrVals,
            int bAttrCount,
            [ In, MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr) ] string[] dAttrKeys,
            [ In, MarshalAs(UnmanagedType.LPArray) ] double[] dAttrVals,
            int dAttrCount,
            [ In, MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr) ] string[] sAttrKeys,
            [ In, MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr) ] string[] sAttrVals,
            int sAttrCount);
        /// <summary>
        /// Returns one native byte buffer of length-prefixed records rather than a struct chain.
        /// Callers release it with PRTUtil_MultipatchEditorDispose_uint8_t_p.
        /// </summary>
        [DllImport("MappingCoreLib.dll", EntryPoint = "PRTUtil_MultipatchEditorGenerate2", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern nint PRTUtil_MultipatchEditorGenerate2(
            [ In ] ref NativeMeshWrapper input,
            [ In, MarshalAs(UnmanagedType.LPWStr) ] string rpkURL,
            [ In, MarshalAs(UnmanagedType.LPWStr) ] string ruleFile,
            [ In, MarshalAs(UnmanagedType.LPWStr) ] string startRule,
            [ In, MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr) ] string[] bAttrKeys,
            [ In, MarshalAs(UnmanagedType.LPArray) ] byte[] bAttrVals,
            int bAttrCount,
            [ In, MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr) ] string[] dAttrKeys,
            [ In, MarshalAs(UnmanagedType.LPArray) ] double[] dAttrVals,
            int dAttrCount,
            [ In, MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr) ] string[] sAttrKeys,
            [ In, MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr) ] string[] sAttrVals,
            int sAttrCount);
        /// <summary>
        /// Like the call above, but the input mesh arrives as a byte buffer framed in the same
        /// record format that the result uses.
        /// </summary>
        [DllImport("MappingCoreLib.dll", EntryPoint = "PRTUtil_MultipatchEditorGenerate3", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern nint PRTUtil_MultipatchEditorGenerate3(
            [ In ] byte[] input,
            [ In, MarshalAs(UnmanagedType.LPWStr) ] string rpkURL,
            [ In, MarshalAs(UnmanagedType.LPWStr) ] string ruleFile,
            [ In, MarshalAs(UnmanagedType.LPWStr) ] string startRule,
            [ In, MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr) ] string[] bAttrKeys,
            [ In, MarshalAs(UnmanagedType.LPArray) ] byte[] bAttrVals,
            int bAttrCount,
            [ In, MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr) ] string[] dAttrKeys,
            [ In, MarshalAs(UnmanagedType.LPArray) ] double[] dAttrVals,
            int dAttrCount,
            [ In, MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr) ] string[] sAttrKeys,
            [ In, MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr) ] string[] sAttrVals,
            int sAttrCount);
        /// <summary>
        /// The returned BSTR is marshalled to a managed string, which GetRuleFileInfo passes into
        /// the RuleFileInfo constructor.
        /// </summary>
        [DllImport("MappingCoreLib.dll", EntryPoint = "PRTUtil_MultipatchEditorRuleFileInfo", CharSet = CharSet.Unicode, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.BStr)]
        private static extern string PRTUtil_MultipatchEditorRuleFileInfo(
            [ In, MarshalAs(UnmanagedType.LPWStr) ] string ruleFileURI);
        [DllImport("MappingCoreLib.dll", EntryPoint = "PRTUtil_MultipatchEditorMerge", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern nint PRTUtil_MultipatchEditorMerge([In] byte[] inputs, [In] bool mergeOverlapsOnly, [In] bool unify);
        /// <summary>
        /// Frees a byte buffer returned by a native generate call. Each GenerateMultipatch overload
        /// calls it once on the saved start pointer after reading the records.
        /// </summary>
        [DllImport("MappingCoreLib.dll", EntryPoint = "PRTUtil_MultipatchEditorDispose_uint8_t_p", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern void PRTUtil_MultipatchEditorDispose_uint8_t_p([In] nint data /*uint8_t**/);

        /// <summary>
        /// Copies removed-face indices into the caller's array and stops after the first negative
        /// entry, which is itself copied and marks the end. A null array skips the copy entirely.
        /// The struct is then returned boxed as IMeshWrapper.
        /// </summary>
        private static IMeshWrapper FromNative(NativeMeshWrapper nativeMeshWrapper, ref int[] removedFaces) {
            if (removedFaces != null) {
                for (int i = 0; i < removedFaces.Length; ++i) {
                    removedFaces[i] = nativeMeshWrapper.removedFaces[i];
                    if (removedFaces[i] < 0)
                        break;
                }
            }
            return nativeMeshWrapper;
        }

        internal static PRTResult[] Generate(NativeMeshWrapper input, string rpkURL, string ruleFile, string startRule, string[] bAttrKeys, bool[] bAttrVals, string[] dAttrKeys, double[] dAttrVals, string[] sAttrKeys, string[] sAttrVals) {
            // Left null, so FromNative skips the removed-face copy for every node.
            var removedFaces = (int[])null;  // Currently not used as a return value.
            // The native side takes bool attributes as bytes, 1 for true and 0 for false; for
            // example, {true, false} becomes {1, 0}.
            var bAttrVals_ = new byte[bAttrVals.Length];
            for (var i = 0; i < bAttrVals_.Length; ++i ) {
                bAttrVals_[i] = (byte)(bAttrVals[i] ? 1 : 0);
            }
            // Each attribute count is taken from its key array, so each value array must be at
            // least as long as its keys. A null rpkURL is sent as an empty string.
            var nativeMeshWrapper = PRTUtil_MultipatchEditorGenerate(ref input, rpkURL ?? "", ruleFile, startRule, bAttrKeys, bAttrVals_, bAttrKeys.Length,
                dAttrKeys, dAttrVals, dAttrKeys.Length, sAttrKeys, sAttrVals, sAttrKeys.Length);
            var results = new List<PRTResult>();
            // Each node is copied into a managed struct, turned into a result with its report
            // arrays, and disposed; the loop then moves to the next pointer saved in that copy.
            for (var nativeMeshWrapper_ = nativeMeshWrapper; nativeMeshWrapper_ != nint.Zero; ) {
                var meshWrapper = (NativeMeshWrapper)Marshal.PtrToStructure(nativeMeshWrapper_, typeof(NativeMeshWrapper));
                results.Add(PRTResult.Create(FromNative(meshWrapper, ref removedFaces),
                    meshWrapper.bReportsKeys, meshWrapper.bReportsVals,
                    meshWrapper.dReportsKeys, meshWrapper.dReportsVals,
                    meshWrapper.sReportsKeys, meshWrapper.sReportsVals));
                // Disposal happens only after PtrToStructure has copied the node and its arrays,
                // and next is read from the managed copy, so the freed node is not read again.
                PRTUtil_MultipatchEditorDispose(nativeMeshWrapper_);
                nativeMeshWrapper_ = meshWrapper.next;
            }
            return results.ToArray();
        }

        /// <summary>
        /// The native result is one buffer of records, each an 8-byte length followed by that many
        /// bytes. Each record is handed to newShapeBufferWrapper as a pointer and a length, and the
        /// report arrays are left empty.
        /// </summary>
        internal static PRTMultipatchResult[] GenerateMultipatch(NativeMeshWrapper input, string rpkURL, string ruleFile,
                                                                 string startRule, string[] bAttrKeys, bool[] bAttrVals,
                                                                 string[] dAttrKeys, double[] dAttrVals, string[] sAttrKeys, string[] sAttrVals,
                                                                 Func<nint, int, com.esri.tool.ShapeBufferWrapper> newShapeBufferWrapper) {
            var bAttrVals_ = new byte[bAttrVals.Length];
            for (var i = 0; i < bAttrVals_.Length; ++i ) {
                bAttrVals_[i] = (byte)(bAttrVals[i] ? 1 : 0);
            }
            var nativeMeshWrapper = PRTUtil_MultipatchEditorGenerate2(ref input, rpkURL ?? "", ruleFile, startRule, bAttrKeys, bAttrVals_, bAttrKeys.Length,
                dAttrKeys, dAttrVals, dAttrKeys.Length, sAttrKeys, sAttrVals, sAttrKeys.Length);
            var results = new List<PRTMultipatchResult>();
            if (nativeMeshWrapper != nint.Zero) {
                // Keeps the start pointer for disposal, because nativeMeshWrapper is advanced past
                // each record.
                var data = nativeMeshWrapper;
                // A length of zero or less ends the loop. For example, with lengths 40 then 0, the
                // first record's data starts at offset 8 with 40 bytes, the next header is read at
                // 8+40=48, and it stops there.
                while (Marshal.ReadInt64(nativeMeshWrapper) > 0) {
                    var len = (int)Marshal.ReadInt64(nativeMeshWrapper);
                    // The pointer refers into the native buffer that is freed after the loop, so
                    // nothing the wrapper keeps may point there once this method returns.
                    results.Add(new(newShapeBufferWrapper(nativeMeshWrapper + 8, len), Array.Empty<string>(), Array.Empty<byte>(), Array.Empty<string>(), Array.Empty<double>(), Array.Empty<string>(), Array.Empty<string>()));
                    nativeMeshWrapper += len + 8;
                }
                PRTUtil_MultipatchEditorDispose_uint8_t_p(data);
            }
            return results.ToArray();
        }

        /// <summary>
        /// Frames the input as a single record in the same shape the results use: a length written
        /// with WriteLong, the bytes, then a zero length as terminator. The result buffer is then
        /// read exactly as in the overload above.
        /// </summary>
        internal static PRTMultipatchResult[] GenerateMultipatch(byte[] input, string rpkURL, string ruleFile, string startRule,
                                                                 string[] bAttrKeys, bool[] bAttrVals,
                                                                 string[] dAttrKeys, double[] dAttrVals, string[] sAttrKeys, string[] sAttrVals,
                                                                 Func<nint, int, com.esri.tool.ShapeBufferWrapper> newShapeBufferWrapper) {
            // Both streams are disposed when the method exits, after stream.ToArray has produced
            // the buffer passed to the native call.
            using var stream = new System.IO.MemoryStream();
            using var writer = new com.esri.filegdb.LittleEndianOutputStream(stream);
            writer.WriteLong(input.Length);
            writer.Write(input);
            writer.WriteLong(0L);
            var bAttrVals_ = new byte[bAttrVals.Length];
            for (var i = 0; i < bAttrVals_.Length; ++i) {
                bAttrVals_[i] = (byte)(bAttrVals[i] ? 1 : 0);
            }
            var nativeMeshWrapper = PRTUtil_MultipatchEditorGenerate3(stream.ToArray(), rpkURL ?? "", ruleFile, startRule, bAttrKeys, bAttrVals_, bAttrKeys.Length,
                dAttrKeys, dAttrVals, dAttrKeys.Length, sAttrKeys, sAttrVals, sAttrKeys.Length);
            var results = new List<PRTMultipatchResult>();
            if (nativeMeshWrapper != nint.Zero) {
                var data = nativeMeshWrapper;
                while (Marshal.ReadInt64(nativeMeshWrapper) > 0) {
                    var len = (int)Marshal.ReadInt64(nativeMeshWrapper);
                    results.Add(new(newShapeBufferWrapper(nativeMeshWrapper + 8, len), Array.Empty<string>(), Array.Empty<byte>(), Array.Empty<string>(), Array.Empty<double>(), Array.Empty<string>(), Array.Empty<string>()));
                    nativeMeshWrapper += len + 8;
                }
                PRTUtil_MultipatchEditorDispose_uint8_t_p(data);
            }
            return results.ToArray();
        }

        /// <summary>
        /// Reads only the first record and points the given result at it through SetBuffer, so at
        /// most one result comes back. Any later records are not read but are freed along with the
        /// buffer.
        /// </summary>
        internal static PRTMultipatchResult[] GenerateMultipatch(NativeMeshWrapper input, string rpkURL, string ruleFile,
                                                                 string startRule, string[] bAttrKeys, bool[] bAttrVals,
                                                                 string[] dAttrKeys, double[] dAttrVals,
                                                                 string[] sAttrKeys, string[] sAttrVals, com.esri.tool.ShapeBufferWrapper result) {
            var bAttrVals_ = new byte[bAttrVals.Length];
            for (var i = 0; i < bAttrVals_.Length; ++i ) {
                bAttrVals_[i] = (byte)(bAttrVals[i] ? 1 : 0);
            }
            var nativeMeshWrapper = PRTUtil_MultipatchEditorGenerate2(ref input, rpkURL ?? "", ruleFile, startRule, bAttrKeys, bAttrVals_, bAttrKeys.Length,
                dAttrKeys, dAttrVals, dAttrKeys.Length, sAttrKeys, sAttrVals, sAttrKeys.Length);
            var results = new List<PRTMultipatchResult>();
            if (nativeMeshWrapper != nint.Zero) {
                var data = nativeMeshWrapper;
                // A length of zero or less means no record, and the result array is then empty.
                if (Marshal.ReadInt64(nativeMeshWrapper) > 0) {
                    var len = (int)Marshal.ReadInt64(nativeMeshWrapper);
                    // SetBuffer receives a pointer into memory freed two lines below, so result
                    // must not rely on that memory afterwards.
                    results.Add(new(result.SetBuffer(nativeMeshWrapper + 8, len), Array.Empty<string>(), Array.Empty<byte>(), Array.Empty<string>(), Array.Empty<double>(), Array.Empty<string>(), Array.Empty<string>()));
                }
                PRTUtil_MultipatchEditorDispose_uint8_t_p(data);
            }
            return results.ToArray();
        }

        /// <summary>
        /// A NativeMeshWrapper is unboxed and returned as it is, keeping whatever removedFaces it
        /// already had. Any other mesh is copied field by field, with optional arrays set to null
        /// when the matching Has flag is false. removedFaces gets one slot more than the face
        /// count, so 5 faces give 6 slots.
        /// </summary>
        internal static NativeMeshWrapper CreateMeshWrapper(IMeshWrapper mesh) {
            return mesh is NativeMeshWrapper ? (NativeMeshWrapper)mesh : new() {
                name                     = mesh.Name,
                vertices                 = mesh.Vertices,
                indices                  = mesh.VIndices,
                texCoords                = mesh.HasTextures  ? mesh.TexCoords         : null,
                tcIndices                = mesh.HasTextures  ? mesh.TcIndices         : null,
                counts                   = mesh.Counts,
                holes                    = mesh.HasHoles     ? mesh.Holes             : null,
                materials                = mesh.HasMaterials ? mesh.MaterialNames     : null,
                materialsStartFaces      = mesh.HasMaterials ? mesh.MaterialStartFaces: null,
                removedFaces             = new int[mesh.FaceCount + 1]
            };
        }

        /// <summary>
        /// Names ending in .rpk are cached. A hit returns the stored info. On a miss, the native
        /// call gets "rpk:" + path + "!/" + the rule file from PRTJob.GetRuleFile, and the result
        /// is stored. Any other string is queried directly on each call and never cached. Two
        /// threads that miss the same key may both make the native call, and the later assignment
        /// wins.
        /// </summary>
        internal static com.esri.cga.RuleFileInfo GetRuleFileInfo(string rpkURIorCGB) {
            // An ordinal, case-sensitive comparison, so a name ending in ".RPK" is neither wrapped
            // in the rpk: form nor cached.
            var cgac = rpkURIorCGB.EndsWith(".rpk", StringComparison.Ordinal);
            if (!ruleFileInfos.TryGetValue(rpkURIorCGB, out var ruleFileInfo) || !cgac) {
                ruleFileInfo = new(rpkURIorCGB, PRTUtil_MultipatchEditorRuleFileInfo(cgac ? "rpk:" + rpkURIorCGB + "!/" + PRTJob.GetRuleFile(rpkURIorCGB) : rpkURIorCGB));
                if (cgac) {
                    ruleFileInfos[rpkURIorCGB] = ruleFileInfo;
                }
            }
            return ruleFileInfo;
        }
    }
}
