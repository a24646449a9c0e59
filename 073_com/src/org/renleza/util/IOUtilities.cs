/*
 * Copies byte streams in 16384-byte chunks and reads whole streams into byte arrays. readFully and
 * the two-argument copy both go through the three-argument copy with closing turned on, so both
 * streams are closed afterwards. Closing goes through closeWithoutException, so an IOException
 * from close never replaces the copy's result or its exception.
 */
using System.Runtime.CompilerServices;

namespace org.renleza.util
{
	
	[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Super, true)]
	internal class IOUtilities : global::java.lang.Object
	{
		
		internal const int BUFFER_SZ = 16384;
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.Throws(new string[]{"java.io.IOException"})]
		[global::IKVM.Attributes.LineNumberTable(new byte[] {
			159, 139, 66, 103, 105
		})]
		public static byte[] readFully(global::java.io.InputStream @in)
		{
			// Closing this in-memory sink inside copy has no effect, so toByteArray still works
			// afterwards.
			global::java.io.ByteArrayOutputStream outt = new global::java.io.ByteArrayOutputStream();
			global::org.renleza.util.IOUtilities.copy(@in, ((global::java.io.OutputStream)outt));
			return ((byte[])(outt.toByteArray()));
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.Throws(new string[]{"java.io.IOException"})]
		[global::IKVM.Attributes.LineNumberTable(24)]
		public static long copy(global::java.io.InputStream @in, global::java.io.OutputStream @out)
		{
			// Closes both streams when done, whether the copy succeeds or fails.
			return (long)global::org.renleza.util.IOUtilities.copy(@in, @out, true);
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.Throws(new string[]{"java.io.IOException"})]
		[global::IKVM.Attributes.LineNumberTable(new byte[] {
			159, 133, 65, 67, 116, 116, 132, 108, 99, 112,
			106, 136, 103, 210, 100, 104, 136, 232, 60, 100,
			104, 232, 58, 104, 99, 137, 100, 104, 136
		})]
		public static long copy(global::java.io.InputStream @in, global::java.io.OutputStream @out, bool close)
		{
			// These checks run before the try block, so when either argument is null the other
			// stream stays open even if close is true.
			if (@in == null)
			{
				string text = "input is null";
				throw new global::java.io.IOException(text);
			}
			if (@out == null)
			{
				string text1 = "output is null";
				throw new global::java.io.IOException(text1);
			}
			long total = 0;
			try
			{
				byte[] buffer = new byte[BUFFER_SZ];
				int count = -1;
				// read may return fewer bytes than asked, and only count bytes are written. A
				// 40,000-byte input might arrive as 16,384, 16,384 and 7,232 bytes and return
				// 40,000; an empty input returns 0.
				while ((count = ((global::java.io.InputStream)(@in)).read(buffer, 0, buffer.Length)) != -1)
				{
					((global::java.io.OutputStream)(@out)).write(buffer, 0, count);
					total += (long)count;
				}
				((global::java.io.OutputStream)@out).flush();
				return total;
			}
			finally
			{
				// Runs after success or any exception. Close errors come back as return values and
				// are dropped, so they neither mask the copy's exception nor change the total.
				if (close)
				{
					global::org.renleza.util.IOUtilities.closeWithoutException(@in);
					global::org.renleza.util.IOUtilities.closeWithoutException(@out);
				}
			}
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[] {
			159, 128, 162, 134, 103, 120, 98
		})]
		public static global::java.io.IOException closeWithoutException(global::java.io.InputStream stream)
		{
			// A null stream means nothing to close and gives null, the same result as a clean
			// close.
			if (stream == null)
				return null;
			try
			{
				((global::java.io.InputStream)(stream)).close();
			}
			catch (global::java.io.IOException ex)
			{
				// The failure is handed back instead of thrown, so the caller decides whether to
				// act on it.
				return ex;
			}
			return null;
		}
		
		/// <summary>
		/// The OutputStream counterpart of the method above, with the same null and error handling.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[]
			{
				159, 125, 98, 134, 103, 120, 98
			})]
		public static global::java.io.IOException closeWithoutException(global::java.io.OutputStream stream)
		{
			if (stream == null)
				return null;
			try
			{
				((global::java.io.OutputStream)(stream)).close();
			}
			catch (global::java.io.IOException ex)
			{
				return ex;
			}
			return null;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(8)]
		public IOUtilities() : 
				base()
		{
			
		}
	}
}
