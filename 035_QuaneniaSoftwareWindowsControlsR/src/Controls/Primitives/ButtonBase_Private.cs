/*
 * Packs the button's state bits into one enum field; FlagManager tests and sets single bits, and
 * ButtonBase creates it with CanExecute already set.
 */
namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives {
	using System;

	/// <summary>
    /// Represents the base class for button controls.
    /// </summary>
    public abstract partial class ButtonBase : ControlBase {
		[Flags]
		private enum Flags {
			CanExecute = 0x00000001,
			IsSpaceKeyDown = 0x00000002,
		}

		private class FlagManager {
			private Flags flags;
			
			public FlagManager() { }
			public FlagManager(Flags flags) {
				this.flags = flags;
			}

			internal bool GetFlag(Flags flag) {
				// True only when every bit in flag is set, so flags 0x1 tested against 0x3 gives
				// false.
				return ((this.flags & flag) == flag);
			}

			internal void SetFlag(Flags flag, bool set) {
				if (set)
					this.flags |= flag;
				else
					this.flags &= ~flag;
			}
		}
    }
}
