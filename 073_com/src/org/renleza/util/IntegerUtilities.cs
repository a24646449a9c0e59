/*
 * Holds a three-way integer comparison.
 */
using System.Runtime.CompilerServices;

namespace org.renleza.util
{
	[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Super, true)]
	internal class IntegerUtilities : global::java.lang.Object
	{   
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [global::IKVM.Attributes.LineNumberTable(3)]
        public IntegerUtilities() : 
				base()
		{
			
		}

		[global::IKVM.Attributes.LineNumberTable(5)]
		public static int compare(int i1, int i2)
		{
			// Uses comparisons instead of subtraction, so compare(int.MinValue, 1) gives -1 rather
			// than overflowing into a positive result.
			return (int)(i1 < i2 ? -1 : ((i1 == i2) ? 0 : 1));
		}
	}
}
