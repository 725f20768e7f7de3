/*
 * Converts a 4x4 transform matrix into Unity rotation, position and scale values, and can write
 * the rotation and position onto a Transform.
 */
using UnityEngine;

class Utils
{
    public static Transform Matrix4x4ToTransform(Matrix4x4 matrix, Transform t)
    {
        // Scale is not applied, and the same Transform passed in is returned.
        t.rotation = GetRotation(matrix);
        t.position = GetPosition(matrix);
        return t;
    }

    public static Quaternion GetRotation(Matrix4x4 matrix)
    {
        // Near a half turn qw comes near 0, so the largest of x, y and z is taken first instead.
        if (matrix.m00 + matrix.m11 + matrix.m22 <= 0f)
        {
            // Branching on the largest diagonal element keeps the square root argument well above
            // zero. E.g. a half turn about X (m00=1, m11=m22=-1) gives x4=4 and the quaternion
            // (1,0,0,0).
            if (matrix.m00 > matrix.m11 && matrix.m00 > matrix.m22)
            {
                float x4 = 2f * Mathf.Sqrt(1f + matrix.m00 - matrix.m11 - matrix.m22);
                return new Quaternion(x4 / 4f, (matrix.m01 + matrix.m10) / x4, (matrix.m02 + matrix.m20) / x4, (matrix.m21 - matrix.m12) / x4);
            }
            if (matrix.m11 > matrix.m22)
            {
                float y4 = 2f * Mathf.Sqrt(1f + matrix.m11 - matrix.m00 - matrix.m22);
                return new Quaternion((matrix.m01 + matrix.m10) / y4, y4 / 4f, (matrix.m12 + matrix.m21) / y4, (matrix.m02 - matrix.m20) / y4);
            }
            float z4 = 2f * Mathf.Sqrt(1f + matrix.m22 - matrix.m00 - matrix.m11);
            return new Quaternion((matrix.m02 + matrix.m20) / z4, (matrix.m12 + matrix.m21) / z4, z4 / 4f, (matrix.m10 - matrix.m01) / z4);
        }
        // Positive-trace path: the identity gives qw=1, w4=4 and zero x, y and z. The result is a
        // unit quaternion only when the upper 3x3 block is a pure rotation.
        float qw = Mathf.Sqrt(1f + matrix.m00 + matrix.m11 + matrix.m22) / 2f;
        float w4 = 4f * qw;
        float qx = (matrix.m21 - matrix.m12) / w4;
        float qy = (matrix.m02 - matrix.m20) / w4;
        float qz = (matrix.m10 - matrix.m01) / w4;
        return new Quaternion(qx, qy, qz, qw);
    }

    public static Vector3 GetPosition(Matrix4x4 matrix)
    {
        // Translation is read from the last column, m03 to m23.
        float x = matrix.m03;
        float y = matrix.m13;
        float z = matrix.m23;
        return new Vector3(x, y, z);
    }

    /// <summary>
    /// Signs are lost, so a mirrored axis reports a positive scale.
    /// </summary>
    public static Vector3 GetScale(Matrix4x4 m)
    {
        // Each axis scale is the length of one matrix column.
        float x = Mathf.Sqrt(m.m00 * m.m00 + m.m10 * m.m10 + m.m20 * m.m20);
        float y = Mathf.Sqrt(m.m01 * m.m01 + m.m11 * m.m11 + m.m21 * m.m21);
        float z = Mathf.Sqrt(m.m02 * m.m02 + m.m12 * m.m12 + m.m22 * m.m22);
        return new Vector3(x, y, z);
    }
}
