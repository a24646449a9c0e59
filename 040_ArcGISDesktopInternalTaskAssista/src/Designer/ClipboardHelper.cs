/*
 * Keeps one process-wide designer clipboard in static fields. CopyToClipboard stores the caller's
 * list by reference together with a cut flag, CanPaste reports whether a non-empty list is held,
 * and ClearClipboard empties the list and drops it.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.TaskAssistant.Designer
{
    internal static class ClipboardHelper
    {
        private static List<TaskAssistantXMLObject> _objects;
        private static bool _isCut = false;

        internal static void ClearClipboard()
        {
            if (_objects != null)
            {
                // This empties the same list object that the caller passed to CopyToClipboard, not
                // a copy of it.
                _objects.Clear();
            }

            _objects = null;
        }

        internal static void CopyToClipboard(List<TaskAssistantXMLObject> objects, bool IsCut)
        {
            _objects = objects;

            // ClearClipboard does not reset this flag, so IsCut keeps its last value after the
            // clipboard is cleared.
            _isCut = IsCut;
        }

        internal static bool IsCut
        {
            get
            {
                return _isCut;
            }
        }

        internal static List<TaskAssistantXMLObject> ClipboardContents
        {
            get
            {
                return _objects;
            }
        }

        internal static bool CanPaste
        {
            get
            {
                if (_objects == null)
                    return false;

                if (_objects.Count == 0)
                    return false;

                return true;
            }
        }
    }
}
