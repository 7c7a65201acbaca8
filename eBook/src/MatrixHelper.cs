/*
 * Static helpers that change a Silverlight Matrix in place through ref parameters: rotation about
 * the origin, rotation about a point, and translation. Each rotation builds its own matrix and
 * multiplies it onto the right of the existing one. With row vectors, this means the rotation is
 * applied after the transform already held.
 */
using System;
using System.Windows.Media;
using System.Windows;
namespace eBook
{
    public static class MatrixHelper
    {
        public static void Rotate(ref Matrix matrix, double angle)
        {
            Matrix rotationMatrix = CreateRotationMatrix(angle, 0, 0);
            // The existing matrix goes on the left, so the rotation comes after it.
            matrix = Multiply(ref matrix, ref rotationMatrix);
        }

        public static void RotateAt(ref Matrix matrix, double angle, Point center)
        {
            Matrix rotationMatrix = CreateRotationMatrix(angle, center.X, center.Y);
            matrix = Multiply(ref matrix, ref rotationMatrix);
        }

        public static void Translate(ref Matrix matrix, double translateX, double translateY)
        {
            // Adding to the offsets is the same as appending a pure translation, because a
            // translation leaves M11 to M22 unchanged.
            matrix.OffsetX += translateX;
            matrix.OffsetY += translateY;
        }

        private static Matrix Multiply(ref Matrix matrix1, ref Matrix matrix2)
        {
            // This is the 3x3 affine product with an implicit third column of (0,0,1). A point p
            // becomes p times matrix1, then times matrix2.
            return new Matrix(
                matrix1.M11 * matrix2.M11 + matrix1.M12 * matrix2.M21,
                matrix1.M11 * matrix2.M12 + matrix1.M12 * matrix2.M22,
                matrix1.M21 * matrix2.M11 + matrix1.M22 * matrix2.M21,
                matrix1.M21 * matrix2.M12 + matrix1.M22 * matrix2.M22,
                matrix1.OffsetX * matrix2.M11 + matrix1.OffsetY * matrix2.M21 + matrix2.OffsetX,
                matrix1.OffsetX * matrix2.M12 + matrix1.OffsetY * matrix2.M22 + matrix2.OffsetY);
        }

        private static Matrix CreateRotationMatrix(double degrees, double centerX, double centerY)
        {
            double angle = degrees * Math.PI / 180;
            double sin = Math.Sin(angle);
            double cos = Math.Cos(angle);
            // These offsets keep the center fixed. For 90° about (10,0): cos is 0 and sin is 1, so
            // offsetX is 10 and offsetY is -10. The point (10,0) then maps to (0+0+10, 10+0-10),
            // which is (10,0).
            double offsetX = centerX * (1 - cos) + centerY * sin;
            double offsetY = centerY * (1 - cos) - centerX * sin;

            Matrix matrix = new Matrix(cos, sin, -sin, cos, offsetX, offsetY);

            return matrix;
        }
    }
}
