// Stand-in for the Unity engine: the value types and maths the game scripts use.
using System;
using N = System.Numerics;

namespace UnityEngine;

public struct Vector2(float x, float y)
{
    public float x = x;
    public float y = y;

    public static Vector2 zero => new Vector2();

    public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
    public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

    /// <summary>
    /// Prints each float in the default full format, where Unity rounds vector components to a
    /// fixed number of decimals.
    /// </summary>
    public override string ToString() => "(" + x + ", " + y + ")";
}

public struct Vector3(float x, float y, float z)
{
    public float x = x;
    public float y = y;
    public float z = z;

    public static Vector3 zero => new Vector3();
    public static Vector3 one => new Vector3(1, 1, 1);

    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

    internal N.Vector3 ToNumerics() => new N.Vector3(x, y, z);

    public override string ToString() => "(" + x + ", " + y + ", " + z + ")";
}

// Rotation is not modelled: every quaternion, the default one included, is the identity
public struct Quaternion;

public struct Matrix4x4
{
    internal readonly N.Matrix4x4 _matrix;

    internal Matrix4x4(N.Matrix4x4 matrix) => _matrix = matrix;

    public static Matrix4x4 identity => new Matrix4x4(N.Matrix4x4.Identity);

    public Vector3 MultiplyPoint(Vector3 point)
    {
        // Transform does no divide by w, unlike Unity's MultiplyPoint; for the affine matrices
        // built here the results agree.
        N.Vector3 result = N.Vector3.Transform(point.ToNumerics(), _matrix);
        return new Vector3(result.X, result.Y, result.Z);
    }
}

public struct Rect(float x, float y, float width, float height)
{
    public float x = x;
    public float y = y;
    public float width = width;
    public float height = height;

    public override string ToString() => "(x:" + x + ", y:" + y + ", width:" + width + ", height:" + height + ")";
}

public struct Color(float r, float g, float b, float a)
{
    public float r = r;
    public float g = g;
    public float b = b;
    public float a = a;

    public static Color white => new Color(1, 1, 1, 1);

    public override string ToString() => "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")";
}

public struct LayerMask
{
    private int _mask;

    public static implicit operator int(LayerMask mask) => mask._mask;
    public static implicit operator LayerMask(int mask) => new LayerMask { _mask = mask };
}

public static class Mathf
{
    public const float Rad2Deg = (float)(180 / Math.PI);

    public static float Abs(float f) => Math.Abs(f);
    public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
}
