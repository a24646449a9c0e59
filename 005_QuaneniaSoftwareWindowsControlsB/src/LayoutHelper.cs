using System;
using System.Reflection;
using System.Windows;
using System.Windows.Media;

namespace QuaneniaSoftware.Windows.Controls.Bars {
	/// <summary>
	/// Provides helper functionality for layout.
	/// </summary>
	internal static class LayoutHelper {
		/// <summary>
		/// Reflection results are cached in statics; the flags make a failed lookup run only once
		/// instead of on every call.
		/// </summary>
		private static MethodInfo propagateResumeLayoutMethodInfo;
		private static FieldInfo visualFlagsFieldInfo;
		private static bool hasCheckedForPropagateResumeLayoutMethodInfo, hasCheckedForVisualFlagsFieldInfo;

		/// <summary>
		/// Ensures that when layout is resumed for a parent visual element that its child visual element will have its layout resumed too.
		/// </summary>
		/// <param name="parent">The parent visual element that was newly added.</param>
		/// <param name="child">The child visual element that was newly added.</param>
		public static void EnsureLayoutResumedOnChild(this Visual parent, Visual child) {
			// Arguments are checked before the lookups so null input never triggers reflection.
			if (parent == null)
				throw new ArgumentNullException(nameof(parent));
			if (child == null)
				throw new ArgumentNullException(nameof(child));

			// Get undocumented PropagateResumeLayout method
			if ((propagateResumeLayoutMethodInfo == null) && !hasCheckedForPropagateResumeLayoutMethodInfo) {
				hasCheckedForPropagateResumeLayoutMethodInfo = true;
				try {
					propagateResumeLayoutMethodInfo = typeof(UIElement).GetMethod("PropagateResumeLayout", BindingFlags.NonPublic | BindingFlags.Static, null, new Type[] { typeof(Visual), typeof(Visual) }, null);
				}
				catch { }
			}

			// Get undocumented _flags field
			if ((visualFlagsFieldInfo == null) && !hasCheckedForVisualFlagsFieldInfo) {
				hasCheckedForVisualFlagsFieldInfo = true;
				try {
					visualFlagsFieldInfo = typeof(Visual).GetField("_flags", BindingFlags.Instance | BindingFlags.NonPublic);
				}
				catch { }
			}

			// Without the method nothing happens; without the field the flags read as null and the
			// call is skipped too.
			if (propagateResumeLayoutMethodInfo != null) {
				var flags = visualFlagsFieldInfo?.GetValue(child);
				// Bit 8 of the visual's private flags is taken as the layout-suspended state;
				// resume is propagated only when the child is still suspended.
				if ((flags != null) && (((uint)flags & 8) == 8)) // VisualFlags.IsLayoutSuspended
					propagateResumeLayoutMethodInfo.Invoke(null, new object[] { parent, child });
			}
		}
	}
}
