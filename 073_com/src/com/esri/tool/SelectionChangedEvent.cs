/*
 * Wraps a selection as a fixed snapshot: the constructor copies the set's elements into an array
 * once, so later changes to the set do not reach the event.
 */
using System.Runtime.CompilerServices;
using IKVM.Attributes;
using java.lang;
using java.util;

namespace com.esri.tool
{
    public class SelectionChangedEvent : Object
    {
        [Modifiers(Modifiers.Private | Modifiers.Final)] private object[] selection;

        [MethodImpl(MethodImplOptions.NoInlining)]
        [Signature("(Ljava/util/Set<+Ljava/lang/Object;>;)V")]
        [LineNumberTable(new byte[] { 159, 140, 66, 105, 109 })]
        public SelectionChangedEvent(Set selection)
        {
            this.selection = selection.toArray();
        }

        [LineNumberTable(13)]
        public virtual object[] getSelection()
        {
            // Returns the stored array itself, so writes by one caller are seen by the next.
            return selection;
        }
    }
    
}
