using System;
using System.Windows;

namespace QuaneniaSoftware.Windows.Media.Animation
{
	/// <summary>
	/// Represents an object responsible for choosing a <see cref="Transition"/> based upon the <see cref="TransitionPresenter"/> and transition content.
	/// </summary>
	public abstract class TransitionSelector : DependencyObject
	{
		/// <summary>
		/// Returns a transition to use, based upon the presenter and transition content.
		/// </summary>
		/// <param name="presenter">The <see cref="TransitionPresenter"/> instance using the selector.</param>
		/// <param name="fromContent">The transition content being transitioned from.</param>
		/// <param name="toContent">The transition content being transitioned to.</param>
		/// <returns>A <see cref="Transition"/> instance.</returns>
		/// <remarks>This method is overridable, allowing derived classes to provide custom animation selection logic.</remarks>
		public virtual Transition SelectTransition(TransitionPresenter presenter, Object fromContent, Object toContent) {
			// The base picks no transition and returns null, so callers have to accept null.
			// Derived selectors override this to choose from the presenter and both contents.
			return null;
		}
	}
}
