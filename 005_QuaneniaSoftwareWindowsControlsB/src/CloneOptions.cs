namespace QuaneniaSoftware.Windows.Controls.Bars;

using System;

/// <summary>
/// Contains options that determine behavior across clone operations.
/// </summary>
public class CloneOptions {
	/// <summary>
	/// Gets or sets the type of object to create.
	/// </summary>
	/// <value>The type of object to create.</value>
	public Type? CloneType { get; set; }

	/// <summary>
	/// Gets or sets a value indicating whether to ignore the <c>ICloneable</c> interface on objects being cloned, using this service to create the cloned object.
	/// </summary>
	/// <value>
	/// <c>true</c> to ignore the <c>ICloneable</c> interface; otherwise, <c>false</c> to call any implemented <c>ICloneable</c>
	/// method to create the clone.  The default value is <c>false</c>.
	/// </value>
	public bool IgnoreCloneableObjects { get; set; }

	/// <summary>
	/// Gets or sets a value indicating whether to reuse <c>Freezable</c> objects during clone operations when they can be frozen.
	/// </summary>
	/// <value>
	/// <c>true</c> causes <c>Freezable</c> objects to be reused within a clone operation;
	/// otherwise, <c>false</c>.  The default value is <c>true</c>.
	/// </value>
	public bool ReuseFreezables { get; set; } = true;

	/// <summary>
	/// Gets or sets the factory method used to create a new instance of the type of object being cloned.
	/// </summary>
	/// <value>The factory method used to create a new instance of the type of object being cloned.</value>
	public Func<object?>? InstanceFactory { get; set; }

	/// <summary>
	/// Gets or sets a value indicating whether to use the original object instance when the type of the
	/// object being cloned is not cloneable, has no applicable <c>InstanceFactory</c>, and <c>CloneType</c>
	/// is <c>null</c>.
	/// </summary>
	/// <value>
	/// If <c>true</c>, the original object instance is used; otherwise, <c>null</c> is used. The default value is <c>true</c>.
	/// </value>
	public bool UseOriginalObjectWhenCloneUnavailable { get; set; } = true;
}
