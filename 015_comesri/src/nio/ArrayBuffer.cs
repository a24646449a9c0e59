using System;

namespace com.esri.nio
{
	//We maintain our own array of bytes. We also maintain an offset that
	//is the index in the array from where the data begins.  This way, it
	//will be easy to interface with the array passing in the offset to the
	//write function.
	
	internal sealed class ArrayBuffer
	{
		/// <summary>
		/// Never assigned in the capacity constructor, so it stays 0 there; only the copy
		/// constructor carries over a source offset.
		/// </summary>
		private readonly int mOffset;
		private readonly byte[] mBuffer;

		internal ArrayBuffer(int capacity)
		{
			this.mBuffer = new byte[capacity];
		}
		
		/// <summary>
		/// Deep copy: the new instance gets its own byte array, so writes do not reach the source
		/// buffer.
		/// </summary>
		internal ArrayBuffer(ArrayBuffer buf)
		{
			this.mOffset = buf.mOffset;
			this.mBuffer = new byte[buf.mBuffer.Length];
			Array.Copy(buf.mBuffer, this.mBuffer, buf.mBuffer.Length);
		}

		
		internal byte[] Buffer
		{
			get { return this.mBuffer; }
		}
		
		
		internal int ByteOffset
		{
			get { return this.mOffset; }
		}
		
		internal int ByteLength
		{
			get { return this.mBuffer.Length; }
		}


		internal void Set(int i, byte v)
		{
			this.mBuffer[i] = v;
		}
		
		internal byte Get(int i)
		{
			return this.mBuffer[i];
		}
	}
}
