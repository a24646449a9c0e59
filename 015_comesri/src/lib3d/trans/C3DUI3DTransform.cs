extern alias comlib;

using System;
namespace com.esri.lib3d.trans;

using static com.esri.math.Matrix4x4fExtensions;
using Vector3Df = comlib::com.esri.math.Vector3Df;
using Editor3DState = com.esri.tool.Editor3DState;

/// <summary>
/// A transform that combines one or two translations, a rotation, a scale, and the controller's local space.
/// </summary>
internal class C3DUI3DTransform
{
    private readonly Editor3DState est;

    protected readonly Vector3Df trn = new();
    private readonly Vector3Df rot = new(), origin = new(), scl = new(1.0f, 1.0f, 1.0f);
    private readonly Matrix4x4f basis = Matrix4x4f.Identity(), inverseBasis = Matrix4x4f.Identity(), tL2RSpace = new(), tR2LSpace = new(), tElement = new();
    private readonly float[] tLocalSpaceA = new float[16];
    private readonly Matrix4x4f tmpMatrix = new();

    /// <summary>
    /// Every setter raises this flag, and SetupMatrices rebuilds the matrices on the next read.
    /// Changing the vectors returned by Origin, T, R or S in place does not raise it.
    /// </summary>
    private bool update = true;

    internal C3DUI3DTransform(Editor3DState est)
    {
        this.est = est;
    }


    /// <summary>
    /// The origin of this transform - translation of the unit vector. This layer of translation is reversed out when converting data to world space
    /// thus allowing for the calculated centroid to be the new origin.
    /// </summary>
    internal Vector3Df Origin
    {
        get
        {
            return origin;
        }
        set
        {
            _ = origin.Set(value);
            update = true;
        }
    }

    /// <summary>
    /// The local coordinate system that's constructed by basis - all local dims must be orthogonal. A copy of the argument is made.
    /// </summary>
    internal Matrix4x4f Basis
    {
        set
        {
            basis.Set(value);
            // The inverse is kept next to the basis so tR2LSpace needs no inversion per rebuild.
            _ = basis.CreateInverse(inverseBasis);
            update = true;
        }
    }

    /// <summary>
    /// Derived classes override this method to provide sub-class-specific materialization within the local space of this transform.
    ///
    /// @param t usually the new translation (but could be ignored or be used for SNAPPING).
    /// @param dir a vector in the direction of the translation </summary>
    internal virtual void Translate(Vector3Df t, Vector3Df dir)
    {
        // The base version ignores dir.
        _ = trn.Set(t); // store translation so we can force changes during snapping.
        update = true;
    }

    /// <summary>
    /// <b>NOTE:</b> this matrix has NOT been inverted.
    /// </summary>
    /// <returns> a transform to local to world space </returns>
    internal Matrix4x4f LocalToWorldTransform
    {
        get
        {
            SetupMatrices();
            return tL2RSpace;
        }
    }

    /// <summary>
    /// <b>NOTE:</b> this matrix HAS been inverted.
    /// </summary>
    /// <returns> a transform to world space to local </returns>
    internal Matrix4x4f WorldToLocalSpaceTransform
    {
        get
        {
            SetupMatrices();
            return tR2LSpace;
        }
    }

    /// <summary>
    /// @return the local element's transform
    /// </summary>
    internal Matrix4x4f ElementTransform
    {
        get
        {
            SetupMatrices();
            return tElement;
        }
    }

    internal Vector3Df T
    {
        get
        {
            return trn; // the translation to the next element
        }
        set
        {
            _ = trn.Set(value);
            update = true;
        }
    }

    internal Vector3Df R
    {
        get
        {
            return rot; // the rotation of the element.
        }
        set
        {
            _ = rot.Set(value);
            update = true;
        }
    }

    internal Vector3Df S
    {
        get
        {
            return scl; // the scale of the element.
        }
        set
        {
            _ = scl.Set(value);
            update = true;
        }
    }

    /// <summary>
    /// Must be invoked before any matrix access.
    /// </summary>
    private void SetupMatrices()
    {
        if (update)
        {
            update = false;
            // local space
            _ = tL2RSpace.SetTranslate(origin.c[0], origin.c[1], origin.c[2]);
            _ = tL2RSpace.Multiply(basis);
            _ = tL2RSpace.ToArrayColumnFirst(tLocalSpaceA);
            // - local to R
            tR2LSpace.Set(inverseBasis);
            // Inverse basis, then minus origin, undoes the local-to-world mapping above.
            tR2LSpace.Translate(-origin.c[0], -origin.c[1], -origin.c[2], tmpMatrix);

            // local space to element
            tElement.Set(tL2RSpace);
            tElement.Translate(trn.c[0], trn.c[1], trn.c[2], tmpMatrix);
            _ = tElement.Rotate(Math.PI * rot.c[0] / 180.0d, 1, 0, 0, tmpMatrix);
            _ = tElement.Rotate(Math.PI * rot.c[1] / 180.0d, 0, 1, 0, tmpMatrix);
            _ = tElement.Rotate(Math.PI * rot.c[2] / 180.0d, 0, 0, 1, tmpMatrix);
            tElement.Scale(scl.c[0], scl.c[1], scl.c[2], tmpMatrix);
            // - to local
            _ = tElement.Multiply(tR2LSpace);
        }
    }

    /// <summary>
    /// {@inheritDoc} </summary>
    public override string ToString()
    {
        return "C3DUI3DTransform(" + comlib::com.esri.collections.CollectionUtilities.IdentityHashCode(this) + ")o=" + origin + ",t=" + trn + ",r=" + rot + ",s=" + scl;
    }
}
