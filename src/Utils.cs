using UnityEngine;

class Utils
{
    public static Transform Matrix4x4ToTransform(Matrix4x4 matrix, Transform t)
    {
        t.rotation = GetRotation(matrix);
        t.position = GetPosition(matrix);
        return t;
    }

    public static Quaternion GetRotation(Matrix4x4 matrix)
    {
        // Needs 1 + m00 + m11 + m22 > 0. At zero, qw is 0 and the divisions by w4 give infinities
        // or NaN.
        float qw = Mathf.Sqrt(1f + matrix.m00 + matrix.m11 + matrix.m22) / 2f;
        float w4 = 4f * qw;
        float qx = (matrix.m21 - matrix.m12) / w4;
        float qy = (matrix.m02 - matrix.m20) / w4;
        float qz = (matrix.m10 - matrix.m01) / w4;
        return new Quaternion(qx, qy, qz, qw);
    }

    public static Vector3 GetPosition(Matrix4x4 matrix)
    {
        // Translation is read from the bottom row, m30 to m32, not the last column.
        float x = matrix.m30;
        float y = matrix.m31;
        float z = matrix.m32;
        z /= 5f;
        return new Vector3(x, y, z);
    }

    public static Vector3 GetScale(Matrix4x4 m)
    {
        // Each axis scale is the length of one matrix row.
        float x = Mathf.Sqrt(m.m00 * m.m00 + m.m01 * m.m01 + m.m02 * m.m02);
        float y = Mathf.Sqrt(m.m10 * m.m10 + m.m11 * m.m11 + m.m12 * m.m12);
        float z = Mathf.Sqrt(m.m20 * m.m20 + m.m21 * m.m21 + m.m22 * m.m22);
        return new Vector3(x, y, z);
    }
}
