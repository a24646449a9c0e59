/*
 * An unchecked exception with no message or data of its own; because it derives from
 * RuntimeException, Java callers need not declare it.
 */
namespace com.esri.tool
{
	[global::System.Serializable]
	public class OperationCanceled : global::java.lang.RuntimeException
	{
		private const long serialVersionUID = 4604085292689845082L;

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(3)]
		public OperationCanceled()
		{
		}

		/// <summary>
		/// Lets .NET serialization rebuild the exception from the stored state in the base class.
		/// </summary>
		[global::IKVM.Attributes.HideFromJava]
		protected OperationCanceled(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}
	}
}
