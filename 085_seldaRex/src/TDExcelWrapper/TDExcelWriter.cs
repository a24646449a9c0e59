/*
 * Exposes a COM-visible spreadsheet writer that passes each call on to an internal writer object
 * it owns. Init creates that object and opens the book, AddRow streams rows through it, and Close
 * finishes it and drops the reference. The calls must come in that order, and a second Init needs
 * a Close first. Disposing or finalizing closes an open writer without saving.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Policy;

namespace seldaRex.TDExcelWrapper {
    [ComVisible(true), ClassInterface(ClassInterfaceType.None), Guid("D3DAD55B-33B8-4117-B246-EC25708A7D04")]
    public sealed class TDExcelWriter : IDisposable, ITDExcelWriter {
        private seldaRex.TDExcelWriter.TDExcelWriterInternal _writer;
        private AppDomain _app;
        private string _currentAssemblyPath;

        ~TDExcelWriter() {
            Dispose();
        }

        public void Dispose() {
            // Exceptions from the close are swallowed, so disposing never throws; a writer that is
            // not initialized is left alone.
            if (_IsInitialized()) {
                try {
                    Close(false);
                    GC.SuppressFinalize(this);
                } catch (Exception) { }
            }
        }

        public void Init([In, MarshalAs(UnmanagedType.BStr)] string bookPath,
                         [In, MarshalAs(UnmanagedType.BStr)] string sheetName,
                         [In, MarshalAs(UnmanagedType.Bool)] bool overwriteOutput,
                         [In, Out, MarshalAs(UnmanagedType.I4)] ref int errCode) {
            // A null path or sheet name fails here with a NullReferenceException rather than the
            // ArgumentException.
            if (bookPath.Length == 0 || sheetName.Length == 0) {
                throw new ArgumentException();
            }
            if (_IsInitialized()) {
                throw new InvalidOperationException();
            }
            try {
                // This runtime has a single application domain, so the internal writer is made
                // in the current one.
                _writer = new seldaRex.TDExcelWriter.TDExcelWriterInternal();
                _writer.Init(bookPath, sheetName, overwriteOutput);
            } catch (Exception) {
                // The error code is read before Dispose because the internal Dispose resets it to
                // zero; errCode is left unchanged if the constructor itself threw.
                if (_writer != null) {
                    errCode = _writer.ErrorCode;
                    _writer.Dispose();
                    _writer = null;
                }
                throw;
            }
        }

        public void Close([In, MarshalAs(UnmanagedType.VariantBool)] bool needSave) {
            if (!_IsInitialized()) {
                throw new InvalidOperationException();
            }
            // Close(false) discards the sheet that Init added; afterwards Initialized is false and
            // Init may run again.
            _writer.Close(needSave);
            _writer.Dispose();
            _writer = null;
        }

        public bool Initialized {
            get {
                return _IsInitialized();
            }
        }

        public void AddRow([In(), Out(), MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] ref string[] values) {
            if (!_IsInitialized()) {
                throw new InvalidOperationException();
            }
            _writer.AddRow(ref values);
        }

        private Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args) {
            return Assembly.LoadFrom(_currentAssemblyPath);
        }

        private bool _IsInitialized() {
            // Reading the internal Initialized property also clears the internal error code.
            return _writer != null && _writer.Initialized;
        }
    }
}
