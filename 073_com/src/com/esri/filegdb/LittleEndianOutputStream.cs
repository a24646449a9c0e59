/*
 * Writes Java primitive values and strings to a wrapped stream in little-endian order, least
 * significant byte first, and counts every byte it writes so size() can report the total. Most
 * methods send bytes straight to the wrapped stream and then add their number to written.
 * writeBoolean goes through write(int), and writeFloat and writeDouble go through writeInt and
 * writeLong, so their bytes are counted once, by the method they call. writeUTF departs from the
 * byte order: its two-byte length prefix goes out high byte first.
 */
using System;

namespace com.esri.filegdb
{
	[IKVM.Attributes.Modifiers(IKVM.Attributes.Modifiers.Super)]
	internal class LittleEndianOutputStream : java.io.FilterOutputStream
	{
		/// <summary>
		/// Counts the bytes written through this object, starting at 0. Bytes written to the
		/// wrapped stream by other code are not counted.
		/// </summary>
		protected internal int written;
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining | System.Runtime.CompilerServices.MethodImplOptions.Synchronized), IKVM.Attributes.Throws(new string[] { "java.io.IOException" }), IKVM.Attributes.LineNumberTable(new byte[]
		{
			159,
			132,
			130,
			109,
			111
		})]
		public override void write(int b)
		{
			// Only the low 8 bits of b reach the stream, following OutputStream.write(int).
			this.@out.write(b);
			this.written++;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining), IKVM.Attributes.Throws(new string[] { "java.io.IOException" }), IKVM.Attributes.LineNumberTable(new byte[]
		{
			159,
			110,
			66,
			115,
			117,
			118,
			118,
			143
		})]
		public virtual void writeInt(int i)
		{
			// Least significant byte first, so 0x12345678 goes out as 78 56 34 12. The shift is
			// arithmetic, but & 255 keeps one byte each time, so -2 gives FE FF FF FF.
			this.@out.write(i & 255);
			this.@out.write(i >> 8 & 255);
			this.@out.write(i >> 16 & 255);
			this.@out.write(i >> 24 & 255);
			this.written += 4;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining), IKVM.Attributes.Throws(new string[] { "java.io.IOException" }), IKVM.Attributes.LineNumberTable(new byte[]
		{
			159,
			106,
			98,
			116,
			118,
			119,
			119,
			119,
			119,
			119,
			119,
			143
		})]
		public virtual void writeLong(long l)
		{
			// Same order over eight bytes, so 1L goes out as 01 followed by seven 00 bytes. Each
			// shift is done on the long before the cast, so the high half is reached.
			this.@out.write((int)l & 255);
			this.@out.write((int)(l >> 8) & 255);
			this.@out.write((int)(l >> 16) & 255);
			this.@out.write((int)(l >> 24) & 255);
			this.@out.write((int)(l >> 32) & 255);
			this.@out.write((int)(l >> 40) & 255);
			this.@out.write((int)(l >> 48) & 255);
			this.@out.write((int)(l >> 56) & 255);
			this.written += 8;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining), IKVM.Attributes.LineNumberTable(new byte[]
		{
			159,
			135,
			162,
			106
		})]
		public LittleEndianOutputStream(java.io.OutputStream @out) : base(@out)
		{
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining | System.Runtime.CompilerServices.MethodImplOptions.Synchronized), IKVM.Attributes.Throws(new string[] { "java.io.IOException" }), IKVM.Attributes.LineNumberTable(new byte[]
		{
			159,
			128,
			130,
			111,
			111
		})]
		public override void write(byte[] data, int offset, int length)
		{
			// Calls the wrapped stream directly instead of the base class, whose array write goes
			// through write(int) one byte at a time. That route would add to written for every
			// byte, and this line would then count them a second time.
			this.@out.write(data, offset, length);
			this.written += length;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining), IKVM.Attributes.Throws(new string[] { "java.io.IOException" }), IKVM.Attributes.LineNumberTable(new byte[]
		{
			159,
			124,
			97,
			67,
			109,
			138
		})]
		public virtual void writeBoolean(bool b)
		{
			// Goes through write(int), which does the counting, so written grows by one in either
			// case.
			int flag = b ? 1 : 0;
			if (flag != 0)
			{
				this.write(1);
				return;
			}
			this.write(0);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining), IKVM.Attributes.Throws(new string[] { "java.io.IOException" }), IKVM.Attributes.LineNumberTable(new byte[]
		{
			159,
			121,
			98,
			109,
			111
		})]
		public virtual void writeByte(int b)
		{
			this.@out.write(b);
			this.written++;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining), IKVM.Attributes.Throws(new string[] { "java.io.IOException" }), IKVM.Attributes.LineNumberTable(new byte[]
		{
			159,
			118,
			130,
			115,
			117,
			143
		})]
		public virtual void writeShort(int s)
		{
			// Low byte, then high byte, with bits above 16 dropped: 0x12345 writes 45 23.
			this.@out.write(s & 255);
			this.@out.write(s >> 8 & 255);
			this.written += 2;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining), IKVM.Attributes.Throws(new string[] { "java.io.IOException" }), IKVM.Attributes.LineNumberTable(new byte[]
		{
			159,
			114,
			98,
			115,
			117,
			143
		})]
		public virtual void writeChar(int c)
		{
			// Same layout as writeShort, so 'A' (0x41) writes 41 00.
			this.@out.write(c & 255);
			this.@out.write(c >> 8 & 255);
			this.written += 2;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining), IKVM.Attributes.Throws(new string[] { "java.io.IOException" }), IKVM.Attributes.LineNumberTable(new byte[]
		{
			159,
			101,
			130,
			144
		})]
		public void writeFloat(float f)
		{
			// written is updated inside writeInt. floatToIntBits maps every NaN to one bit
			// pattern.
			this.writeInt(java.lang.Float.floatToIntBits(f));
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining), IKVM.Attributes.Throws(new string[] { "java.io.IOException" }), IKVM.Attributes.LineNumberTable(new byte[]
		{
			159,
			98,
			162,
			144
		})]
		public void writeDouble(double d)
		{
			// written is updated inside writeLong, eight bytes per value.
			this.writeLong(java.lang.Double.doubleToLongBits(d));
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining), IKVM.Attributes.Throws(new string[] { "java.io.IOException" }), IKVM.Attributes.LineNumberTable(new byte[]
		{
			159,
			94,
			162,
			104,
			103,
			52,
			167,
			111
		})]
		public virtual void writeBytes(string s)
		{
			int length = s.Length;
			int i = 0;
			while (i < length)
			{
				// The sbyte cast keeps only the low 8 bits of each char, so 'A' writes 41 and a
				// char above 255 loses its high byte. The count is one byte per char.
				this.@out.write((int)((sbyte)s[i]));
				i++;
			}
			this.written += length;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining), IKVM.Attributes.Throws(new string[] { "java.io.IOException" }), IKVM.Attributes.LineNumberTable(new byte[]
		{
			159,
			89,
			130,
			104,
			103,
			105,
			115,
			245,
			61,
			231,
			69,
			145
		})]
		public virtual void writeChars(string s)
		{
			int length = s.Length;
			int i = 0;
			while (i < length)
			{
				int ch = (int)s[i];
				// Two bytes per char, low byte first, with no length prefix.
				this.@out.write(ch & 255);
				this.@out.write(ch >> 8 & 255);
				i++;
			}
			this.written += length * 2;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining), IKVM.Attributes.Throws(new string[] { "java.io.IOException" }), IKVM.Attributes.LineNumberTable(new byte[]
		{
			159,
			82,
			98,
			104,
			131,
			103,
			105,
			112,
			111,
			229,
			60,
			231,
			71,
			148,
			117,
			115,
			108,
			107,
			108,
			147,
			106,
			122,
			121,
			119,
			177,
			121,
			119,
			239,
			50,
			236,
			82,
			145
		})]
		public virtual void writeUTF(string s)
		{
			int length = s.Length;
			int utfLength = 0;
			// This first pass only sizes the output. Chars 1 to 127 take one byte, 0 and 128 to
			// 2047 take two, and anything above 2047, surrogate halves included, takes three.
			for (int i = 0; i < length; i++)
			{
				int ch = (int)s[i];
				if (ch >= 1 && ch <= 127)
				{
					utfLength++;
				}
				else if (ch > 2047)
				{
					utfLength += 3;
				}
				else
				{
					utfLength += 2;
				}
			}
			// The length must fit the two-byte prefix. A longer result throws before anything is
			// written, so the stream and the count stay unchanged.
			if (utfLength > 65535)
			{
				throw new java.io.UTFDataFormatException();
			}
			// The prefix is high byte first, unlike the rest of this class, so a 5-byte result
			// writes 00 05.
			this.@out.write(utfLength >> 8 & 255);
			this.@out.write(utfLength & 255);
			for (int j = 0; j < length; j++)
			{
				int ch = (int)s[j];
				if (ch >= 1 && ch <= 127)
				{
					this.@out.write(ch);
				}
				else if (ch > 2047)
				{
					// Three-byte form: U+20AC gives E2 82 AC. The count grows by 2 here because
					// the final line already counts one byte per char.
					this.@out.write(224 | (ch >> 12 & 15));
					this.@out.write(128 | (ch >> 6 & 63));
					this.@out.write(128 | (ch & 63));
					this.written += 2;
				}
				else
				{
					// Two-byte form, also used for char 0, which comes out as C0 80 rather than a
					// zero byte. 'é' (0xE9) gives C3 A9.
					this.@out.write(192 | (ch >> 6 & 31));
					this.@out.write(128 | (ch & 63));
					this.written++;
				}
			}
			// Adds one byte per char plus the two prefix bytes, which together with the loop's
			// extra bytes equals utfLength + 2. For "é" that is 1 + 1 + 2 = 4.
			this.written += length + 2;
		}
		[IKVM.Attributes.LineNumberTable(286)]
		public virtual int size()
		{
			return this.written;
		}
	}
}
