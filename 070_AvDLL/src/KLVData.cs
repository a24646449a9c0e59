/*
 * Holds one KLV item: a raw byte key, a description, the .NET type of its value and the value
 * itself as an object, with setters reachable only inside the assembly.
 */
using System;

namespace AvDLL
{
    public class KLVData : IMetaData
    {
        private byte[] id;
        private string desc;
        private Type type;
        private object data;

		public byte[] Key
        {
            get {return this.id;}
            internal set {this.id = value;}
        }

        public string Description
        {
            get {return this.desc;}
            internal set {this.desc = value;}
        }

        public Type SystemType
        {
            get {return this.type;}
            internal set {this.type = value;}
        }

        public Object Value
        {
            get {return this.data;}
            internal set {this.data = value;}
        }
    }
}
