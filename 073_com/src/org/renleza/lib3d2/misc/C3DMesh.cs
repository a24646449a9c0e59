/*
 * Declares a mesh type with no members of its own beyond a nested Group class; each Group only
 * keeps the mesh passed to its constructor.
 */
namespace org.renleza.lib3d2.misc {
    using IKVM.Attributes;

    [Modifiers(Modifiers.Super)]
    class C3DMesh : java.lang.Object {
        [LineNumberTable(6)]
        public C3DMesh()
        {
        }

        [InnerClass(null, Modifiers.Public | Modifiers.Final)]
        [Modifiers(Modifiers.Final | Modifiers.Super)]
        internal sealed class Group : java.lang.Object {
            [LineNumberTable(7)]
            public Group(C3DMesh mesh)
            {
                this.mesh = mesh;
            }

            [Modifiers(Modifiers.Final | Modifiers.Synthetic)]
            internal C3DMesh mesh;
        }
    }
}
