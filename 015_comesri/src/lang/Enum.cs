using System;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;

namespace com.esri.lang
{


/// <summary>
/// This class is introduced for Java like enum definitions.
/// </summary>
/// <remarks>
/// The problem why we cannot use the pure Java type C# enums is
/// because in C# you cannot specify an enum to have
/// members with additional fields.
/// <br>
/// Concrete implementations must override the string() and Ordinal()
/// method.
/// </remarks>
/// <seealso cref= AbstractEnum </seealso>
internal abstract class Enum
{
	/// <summary>
	/// Returns ordinal number.
	/// </summary>
	/// <returns> ordinal </returns>
	internal abstract int Ordinal();
}
}

namespace com.esri.lang
{

/// <summary>
/// Ease the pain of implementing enum in java by implementing a lot of defaults.
/// </summary>
internal abstract class AbstractEnum : Enum
{
	/// <summary>
	/// Ordinal is assigned per concrete type in construction order, starting at 0.
	/// </summary>
	private readonly int index;
	protected AbstractEnum() : base()
	{
		// The check and the increment are separate steps, so two threads constructing the same
		// type at once can receive the same ordinal.
		if (type2ordinal.TryGetValue(this.GetType(), out index))
		{
			index = ++type2ordinal[this.GetType()];
		}
		else
		{
			type2ordinal[this.GetType()] = 0;
		}
	}

	/// <summary>
	/// Returns the ordinal value of this enum instance.
	/// 
	/// Added for C# compatibility.
	/// </summary>
	/// <returns> an int value corresponding to the ordinal value. </returns>
	internal override int Ordinal()
	{
		return index;
	}

	/// <summary>
	/// Stores the last ordinal handed out for each concrete type, for the lifetime of the process.
	/// </summary>
	private static readonly ConcurrentDictionary<Type, int> type2ordinal = new ConcurrentDictionary<Type, int>();
}
}
