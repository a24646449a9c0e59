using System;

namespace QuaneniaSoftware.Windows.Controls.Bars {
	/// <summary>
	/// Represents a weak event listener with a strongly-typed action.
	/// </summary>
	/// <typeparam name="TInstance">The type of instance being referenced by the weak reference.</typeparam>
	/// <typeparam name="TEventArgs">The type of <see cref="EventArgs"/> being used.</typeparam>
	internal class WeakEventListener<TInstance, TEventArgs>
		where TInstance : class
		where TEventArgs : EventArgs {

		/// <summary>
		/// Only a weak reference is held, so the listener does not keep the instance alive.
		/// </summary>
		private readonly WeakReference<TInstance> _weakInstance;

		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		/// <param name="instance">The instance being referenced by the weak reference.</param>
		/// <param name="onEventAction">An <see cref="EventAction"/> instance.</param>
		/// <param name="onDetachAction">An <see cref="Action"/> that removes the event handler from the event.</param>
		public WeakEventListener(TInstance instance, EventAction onEventAction, Action<WeakEventListener<TInstance, TEventArgs>> onDetachAction) {
			if (instance == null)
				throw new ArgumentNullException(nameof(instance));

			_weakInstance = new WeakReference<TInstance>(instance);
			this.OnEventAction = onEventAction ?? throw new ArgumentNullException(nameof(onEventAction));
			this.OnDetachAction = onDetachAction ?? throw new ArgumentNullException(nameof(onDetachAction));
		}

		/// <summary>
		/// Detaches the event
		/// </summary>
		public void Detach() {
			// Clearing both actions after the first call makes Detach run the detach action only
			// once.
			var onDetachAction = this.OnDetachAction;
			if (onDetachAction != null) {
				onDetachAction.Invoke(this);
				this.OnDetachAction = null;
				this.OnEventAction = null;
			}
		}

		/// <summary>
		/// Gets an <see cref="Action"/> to execute when detaching the event.
		/// </summary>
		public Action<WeakEventListener<TInstance, TEventArgs>> OnDetachAction { get; private set; }

		/// <summary>
		/// Executes the event action.
		/// </summary>
		/// <param name="source">The source object passed to the event.</param>
		/// <param name="eventArgs">The <see cref="EventArgs"/> instance.</param>
		public void OnEvent(object source, TEventArgs eventArgs) {
			// Once the instance has been collected, the next event detaches the listener instead
			// of calling the action.
			if (_weakInstance.TryGetTarget(out var strongInstance))
				this.OnEventAction?.Invoke(strongInstance, source, eventArgs);
			else
				this.Detach();
		}

		/// <summary>
		/// Gets an <see cref="EventAction"/> to execute when the event occurs.
		/// </summary>
		public EventAction OnEventAction { get; private set; }

		/// <summary>
		/// Defines a method to be called when an event occurs.
		/// </summary>
		/// <param name="instance">The instance being referenced by the weak reference.</param>
		/// <param name="source">The source of the event.</param>
		/// <param name="eventArgs">A <typeparamref name="TEventArgs"/> object that contains the event data.</param>
		public delegate void EventAction(TInstance instance, object source, TEventArgs eventArgs);
	}
}
