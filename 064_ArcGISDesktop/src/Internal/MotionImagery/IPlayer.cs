/*
 * Declares the COM interface of one player: setup, stream and playback queries, opening and
 * probing sources, and transport control. Each member takes its own native vtable slot in the
 * order written, and so does each property getter and setter, so adding or moving one shifts every
 * later slot. Every bool result uses one-byte marshaling instead of the COM default VARIANT_BOOL.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.MotionImagery
{
    [ComImport]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("682E31A3-260A-4741-B212-59A203B276F4")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IPlayer
    {
        /// <summary>
        /// ID is read and written as a four-byte integer, the same type that
        /// IPlayerService.CreatePlayer takes.
        /// </summary>
        int ID
        {
            [return: MarshalAs(UnmanagedType.I4)]
            get;
            [param: MarshalAs(UnmanagedType.I4)]
            set;
        }

        void SetInitialState(
            int repositoryID,
            string mapURI,
            string videoURI);

        /// <summary>
        /// The string array is returned as a SAFEARRAY, which is the default for arrays in COM
        /// interface methods.
        /// </summary>
        string[] GetIndicatorXMLs();

        void PutIndicatorsXML(
            MotionImageryProductType type,
            string xml);

        void StartPacketProfiling();

        void StopPacketProfiling();

        bool IsHLS
        {
            [return: MarshalAs(UnmanagedType.I1)]
            get;
        }

        bool IsDash
        {
            [return: MarshalAs(UnmanagedType.I1)]
            get;
        }

        bool IsLive
        {
            [return: MarshalAs(UnmanagedType.I1)]
            get;
        }

        bool HasKLV
        {
            [return: MarshalAs(UnmanagedType.I1)]
            get;
        }

        bool HasVideo
        {
            [return: MarshalAs(UnmanagedType.I1)]
            get;
        }

        bool HasAudio
        {
            [return: MarshalAs(UnmanagedType.I1)]
            get;
        }

        TimeInfo TimeInfo { get; }

        StreamState StreamState { get; }

        PlaybackState PlaybackState { get; }

        void Close();

        [return: MarshalAs(UnmanagedType.I1)]
        bool Open(string source);

        [return: MarshalAs(UnmanagedType.I1)]
        bool Ping(string source);

        INativePropertySet Probe(string source);

        /// <summary>
        /// Both strings are out values, so the native side allocates them and the marshaler
        /// converts and frees them; IPlayerService has a version that also takes a repository ID
        /// and a video URI.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        bool GetSourceAndScheme(out string source, out string scheme);

        INativePropertySet GetProgramInfo(ProgramInfoFilter filter);

        int GetErrorInfo(out string message);

        string GetLiveBufferPath();

        double Rate
        {
            [return: MarshalAs(UnmanagedType.R8)]
            get;
            [param: MarshalAs(UnmanagedType.R8)]
            set;
        }

        bool CanSeek
        {
            [return: MarshalAs(UnmanagedType.I1)]
            get;
        }

        void Stop();

        void Play();

        void Pause();

        void StepForward();

        void StepBackward();

        void JumpToStart();

        void JumpToEnd([In][MarshalAs(UnmanagedType.I1)] bool toLive);

        void Seek(long target, SeekType type, [In][MarshalAs(UnmanagedType.I1)] bool block);
    }
}
