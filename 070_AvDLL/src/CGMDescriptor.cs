using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace AvDLL
{
    /// <summary>
    /// An abstract class for a CGM Complex Graphics Metafile Element.  
    /// This class is truly abstract.  Therefore it only contains properties that all messages share.
    /// </summary>
    public abstract class CGMDescriptor
    {
        /// <summary>
        /// This class keeps track of our native pointer.  
        /// Therefore, handle will be passed as a param with messages for native code on the outgoing side.
        /// Incoming messages will set the handle so we can just simply set and query it. 
        /// There is no need to create access functions (e.g. GetHandle, SetHandle is fine.)
        /// </summary>
        private IntPtr annotHandle = new IntPtr();
        //------------------Public Interface---------------------

        public abstract void Move(Int32 x, Int32 y, Boolean hereafter);

        //Though not currently advertised, you can pass in partial shape arrays.
        //Remember, shapes[0] is always [Tick] 232, Annotation List Update.
        public abstract void Modify(Object[] shapes, Boolean hereafter);

        /// <summary>
        /// The flag chooses whether the removal applies only here or everywhere; its exact scope is
        /// left to each subclass.
        /// </summary>
        public abstract void Delete(Boolean globally);

        /// <summary>
        /// Subclasses read this to pass the native pointer with outgoing messages, and set it when
        /// an incoming message names the annotation.
        /// </summary>
        protected IntPtr Handle
        {
            get
            {
                // Returns IntPtr.Zero until something assigns a handle, so a zero value means no
                // native annotation is linked yet.
                return annotHandle;
            }
            set
            {
                // Stores the pointer as given with no check; a zero or stale value is passed on to
                // native code unchanged.
                annotHandle = value;
            }
        }
    }
}
