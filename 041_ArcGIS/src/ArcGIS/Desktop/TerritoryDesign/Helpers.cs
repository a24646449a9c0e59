/*
 * Helper routines for the Territory Design add-in. They load a cursor from a stream, optionally at
 * a chosen size through the Win32 LoadImage call. They convert numbers and database values,
 * treating NaN and DBNull specially. They run an action inside a map's operation manager and then
 * remove its undo entry, and they wrap solution actions with a progress dialog and
 * permission-error handling. The wrappers swallow every exception, so callers such as
 * CreateTerritoryOperation detect failure only through flags they set inside the action.
 */
using  System;
using  System.IO;
using  System.Runtime.InteropServices;
using  System.Windows.Input;
using  System.Windows.Interop;
using  Microsoft.Win32.SafeHandles;
using  ArcGIS.Core.CIM;
using  ArcGIS.Desktop.Framework;
using  ArcGIS.Desktop.Framework.Threading.Tasks;
using  ArcGIS.Desktop.Internal.Mapping;
using  ArcGIS.Desktop.Mapping;
using  System.Runtime.CompilerServices;
using  ArcGIS.Desktop.TerritoryDesign.LocalResources;

namespace ArcGIS.Desktop.TerritoryDesign
{
    public partial class Helpers
    {
        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern System.IntPtr LoadImage(System.IntPtr hinst, string lpszName, uint uType, int cxDesired, int cyDesired, uint fuLoad);

        /// <summary>
        /// Owns a cursor handle from LoadImage so that DestroyCursor is called when the WPF cursor
        /// releases it.
        /// </summary>
        private sealed class SafeCursorHandle : SafeHandleZeroOrMinusOneIsInvalid
        {
            [DllImport("user32.dll", SetLastError = true)]
            private static extern bool DestroyCursor(System.IntPtr handle);

            internal SafeCursorHandle(IntPtr handle)
                : base(true)
            {
                this.SetHandle(handle);
            }

            protected override bool ReleaseHandle()
            {
                // Exceptions from DestroyCursor are ignored and the handle is zeroed; release
                // always reports success.
                if (!this.IsInvalid)
                {
                    try
                    {
                        DestroyCursor(handle);
                    }
                    catch { }
                    this.handle = IntPtr.Zero;
                }
                return true;
            }
        }

        public static Cursor LoadCursorFromStream(Stream cursorStream, int desiredSize = 0)
        {
            Cursor res = null;
            string fileName = String.Empty;
            try
            {
                // A size of 0 lets WPF read the cursor straight from the stream at its own size.
                if (desiredSize == 0)
                {
                    res = new Cursor(cursorStream);
                }
                else
                {
                    // LoadImage can only read from a file here, so the stream is first copied to a
                    // temporary file.
                    fileName = System.IO.Path.GetTempFileName();
                    using (BinaryReader reader = new BinaryReader(cursorStream))
                    using (FileStream writer = new FileStream(fileName, FileMode.Open, FileAccess.Write, FileShare.None))
                    {
                        // Copies in 4096-byte chunks until a read comes back short. Example: a
                        // 5000-byte stream writes 4096 bytes, then the next read returns 904, the
                        // loop ends and the last 904 bytes are written.
                        byte[] buffer = reader.ReadBytes(4096);
                        int count = buffer.Length;
                        while (count >= 4096)
                        {
                            writer.Write(buffer, 0, 4096);
                            count = reader.Read(buffer, 0, 4096);
                        }
                        writer.Write(buffer, 0, count);
                    }

                    // Read the cursor from disk with LoadImage instead of as a cursor.
                    // This way we can set the desired cursor size.
                    const uint IMAGE_CURSOR = 2;
                    const uint LR_LOADFROMFILE = 16;
                    var cx = desiredSize;
                    var cy = desiredSize;
                    var handle = LoadImage(System.IntPtr.Zero, fileName, IMAGE_CURSOR, cx, cy, LR_LOADFROMFILE);

                    // A zero handle means LoadImage failed, and the method returns null.
                    if (handle != IntPtr.Zero)
                        res = CursorInteropHelper.Create(new SafeCursorHandle(handle));
                }
            }
            catch
            {
                // Any failure in loading or copying yields null instead of an exception.
                res = null;
            }
            finally
            {
                // The temporary file is deleted whether loading succeeded or not; fileName is
                // still empty when the size-0 path was used.
                if (!String.IsNullOrWhiteSpace(fileName))
                    File.Delete(fileName);
            }
            return res;
        }

        /// <summary>
        /// Converts the specified <see cref="value">value</see> according to this <see cref="numberFormat">number format</see>.
        /// </summary>
        /// <param name="value">Numerical input value.</param>
        /// <returns>Text that is formatted based on this NumberFormat.</returns>
        public static string FieldValueToString(CIMNumberFormat numberFormat, double value, string overrideNullValue)
        {
            // NaN gets the override text only when an override is given; with a null override, NaN
            // goes to the number formatter like any other value.
            if (overrideNullValue != null && Double.IsNaN(value))
                return overrideNullValue;
            return NumberFormat.ValueToString(numberFormat, value);
        }


        /// <summary>
        /// Check if database object is null or empty.
        /// </summary>
        public static bool IsObjectNullOrEmpty(object value)
        {
            // DBNull counts as empty, the same as a null reference.
            return null == value || DBNull.Value.Equals(value);
        }

        public static double ToDoubleOrNAN(object o)
        {
            double res = Double.NaN;
            if (null != o)
            {
                try
                {
                    // Values that cannot be converted, for example the string "abc", are caught
                    // and give NaN, as null does.
                    res = Convert.ToDouble(o);
                }
                catch
                {
                    res = Double.NaN;
                }
            }
            return res;
        }

        /// <summary>
        /// Discard all operations that action makes in map.
        /// </summary>
        /// <param name="map">Map whose operations should be discarded. If map is null, ActiveMapView will be used</param>
        /// <param name="action">Action function</param>
        public static void DiscardActionUndoOperations(Map map, Action action)
        {
            if (null == map)
            {
                IInternalMappingModule mappingModule = FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule;
                map = mappingModule?.ActiveMapView?.Map;
            }
            // With no map available the action still runs, but with no undo handling.
            if (null == map)
            {
                action?.Invoke();
                return;
            }
            try
            {
                // The action's edits are grouped into one composite operation under a marker name,
                // so that exact entry can be found again on the undo stack.
                map.OperationManager.CreateCompositeOperation(action, "_TD_action_");
            }
            finally
            {
                // Runs even if the action throws; only a top undo entry carrying the marker name
                // is removed, so edits made by the action leave no trace in the undo history.
                ArcGIS.Desktop.Framework.Contracts.Operation op = map.OperationManager.PeekUndo();
                if (null != op && op.Name.Equals("_TD_action_"))
                {
                    map.OperationManager.RemoveUndoOperation(op);
                }
            }
        }

        /// <summary>
        /// Wrap Territory Design solution execution with progress dialog
        /// </summary>
        /// <param name="progress">progress message</param>
        /// <param name="delayedProgress">should be progress dialog shown delayed</param>
        /// <param name="action">executted action</param>
        public static void WrapTDSolutionOperation(string progress, bool delayedProgress, Action action)
        {
            // The dialog is disposed when the action ends or fails, because exceptions are caught
            // inside the using block.
            using (var progressDialog = new ProgressDialog(progress, delayedProgress))
            {
                progressDialog.Show();
                try
                {
                    TerritoryDesignModel.HandlePermissionError(action);
                }
                catch { }
            }
        }

        // Run action with no progress dialog. If exception is thrown it will be handled accordingly
        public static void WrapTDSolutionOperation(Action action)
        {
            try
            {
                TerritoryDesignModel.HandlePermissionError(action);
            }
            catch { }
        }
    }
}
