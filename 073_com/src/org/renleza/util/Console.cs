/*
 * Debug helpers that render any object through TextUtilities.toString. println writes the text to
 * standard output after a "---- " marker. printlnst prints the text as the message of a stack
 * trace.
 */
using System;
using System.Runtime.CompilerServices;
using IKVM.Attributes;
using java.io;
using java.lang;
using java.nio.charset;

namespace org.renleza.util
{
    [global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Super, true)]
    internal class Console : global::java.lang.Object
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(3)]
        public Console()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[]
        {
            159, 141, 98, 127, 13
        })]
        public static void println(object o)
        {
            java.lang.System.@out.println(new StringBuilder().append("---- ").append(TextUtilities.toString(o)).toString());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[]
        {
            159, 140, 98, 115
        })]
        public static void printlnst(object o)
        {
            // The Throwable is created but never thrown. Creating it records the current call
            // stack, so printStackTrace shows where printlnst was called, and Java writes that
            // trace to standard error.
            new java.lang.Throwable(TextUtilities.toString(o)).printStackTrace();
        }
    }
}
