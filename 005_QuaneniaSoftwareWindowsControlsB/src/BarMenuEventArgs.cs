namespace QuaneniaSoftware.Windows.Controls.Bars;

using global::System.Windows;
using global::System.Windows.Controls;

/// <summary>
/// Represents event arguments for a bar menu event.
/// </summary>
public class BarMenuEventArgs : CancelRoutedEventArgs {

	/// <summary>
	/// Initializes a new instance of the <see cref="BarMenuEventArgs"/> class.
	/// </summary>
	/// <param name="kind">The <see cref="BarMenuKind"/> that specifies the kind of menu event that is occurring.</param>
	public BarMenuEventArgs(BarMenuKind kind) : base() {
		// Kind is fixed at construction, while Menu and Owner stay null until a handler or raiser
		// sets them.
		this.Kind = kind;
	}

	/// <summary>
	/// Gets the <see cref="BarMenuKind"/> that specifies the kind of menu event  that is occurring.
	/// </summary>
	/// <value>The <see cref="BarMenuKind"/> that specifies the kind of menu event that is occurring.</value>
	public BarMenuKind Kind { get; }

	/// <summary>
	/// Gets or sets the menu that is about to be populated.
	/// </summary>
	/// <value>The menu that is about to be populated.</value>
	public ItemsControl? Menu { get; set; }

	/// <summary>
	/// Gets or sets the logical parent of the menu that is about to be populated.
	/// </summary>
	/// <value>The logical parent of the menu that is about to be populated.</value>
	public object? Owner { get; set; }
}
