/*
 * Holds one annotation as a handle, a raw byte payload and an x/y position, with setters reachable
 * only inside the assembly. Equality and hashing rest on the handle alone, so two instances with
 * the same handle count as equal whatever their data, type or position.
 */
using System;

namespace AvDLL
{
	public class AnnotationData
	{
		private IntPtr handle;
		private byte[] data;
		/// <summary>
		/// The constructor does not set this, so it keeps the enum's default value until assigned
		/// through Type.
		/// </summary>
		private AnnotationType type;

		private int x;
		private int y;

        internal AnnotationData(IntPtr handle, byte[] dat, int xpos, int ypos)
        {
            this.handle = handle;
            this.data = dat;
            this.x = xpos;
            this.y = ypos;
        }

        public IntPtr Handle
        {
            get { return this.handle; }
            internal set { this.handle = value; }
        }

		public AnnotationType Type
		{
            get {return this.type;}
            internal set {this.type = value;}
		}

        public byte[] Data
		{
            get {return this.data;}
            internal set {this.data = value;}
		}

		public int X
		{
            get {return this.x;}
            internal set {this.x = value;}
		}

		public int Y
		{
            get {return this.y;}
            internal set {this.y = value;}
		}

        /// <summary>
        /// Hashes only the handle, matching Equals so that equal instances share a hash code.
        /// </summary>
        public override int GetHashCode()
        {
            return Handle.GetHashCode();
        }

        public override bool Equals(Object obj)
        {
            // If parameter is null return false.
            if (obj == null)
            {
                return false;
            }

            // If parameter cannot be cast to AnnotationData return false.
            AnnotationData p = obj as AnnotationData;
            // The cast to object forces a plain reference null check on the result of the as cast.
            if ((System.Object)p == null)
            {
                return false;
            }

            // Return true if the fields match:
            return (Handle == p.Handle);
        }
    }
}
