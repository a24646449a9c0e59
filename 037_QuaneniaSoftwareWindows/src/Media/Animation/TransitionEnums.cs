using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace QuaneniaSoftware.Windows.Media.Animation {

	/// <summary>
	/// Represents the method that will handle the <see cref="TransitionPresenter.SelectTransition" /> event.
	/// </summary>
	/// <param name="presenter">The related presenter.</param>
	/// <param name="fromContent">The Content of the element before the transition.</param>
	/// <param name="toContent">The Content of the element after the transition.</param>
	/// <returns>
	/// The <see cref="Transition" /> to use.
	/// </returns>
	public delegate Transition SelectTransitionCallback(TransitionPresenter presenter, object? fromContent, object? toContent);

	/// <summary>
	/// Specifies the supported directions for the demoing animation.
	/// </summary>
	public enum TransitionDirection {

		/// <summary>
		/// Default transition direction.
		/// </summary>
		Default,

		/// <summary>
		/// Transition down.
		/// </summary>
		Down,

		/// <summary>
		/// Transition up.
		/// </summary>
		Up,

		/// <summary>
		/// Transition from backward to forward.
		/// </summary>
		[SuppressMessage("ReSharper", "InconsistentNaming")]
		Forward,

		/// <summary>
		/// Transition from forward to backward.
		/// </summary>
		[SuppressMessage("ReSharper", "InconsistentNaming")]
		Backward,

		/// <summary>
		/// Transition diagonally from upper left to lower right.
		/// </summary>
		[SuppressMessage("ReSharper", "InconsistentNaming")]
		ForwardDown,

		/// <summary>
		/// Transition diagonally from lower left to upper right.
		/// </summary>
		[SuppressMessage("ReSharper", "InconsistentNaming")]
		ForwardUp,

		/// <summary>
		/// Transition diagonally from upper right to lower left.
		/// </summary>
		[SuppressMessage("ReSharper", "InconsistentNaming")]
		BackwardDown,

		/// <summary>
		/// Transition diagonally from lower right to upper left.
		/// </summary>
		[SuppressMessage("ReSharper", "InconsistentNaming")]
		BackwardUp
	}

	/// <summary>
	/// Specifies the modes a transition can have.
	/// </summary>
	public enum TransitionMode {

		/// <summary>
		/// The transition is in mode.
		/// </summary>
		[SuppressMessage("ReSharper", "InconsistentNaming")]
		In,

		/// <summary>
		/// The transition is out mode.
		/// </summary>
		[SuppressMessage("ReSharper", "InconsistentNaming")]
		Out
	}
}
