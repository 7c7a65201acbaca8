/*
 * Converts a Transform into its Matrix. A group gives its combined Value, rotation, translation
 * and scale are built by hand from an identity start, skew throws, and any other value, null
 * included, gives the identity.
 */
using System.Windows;
using System.Windows.Media;


namespace eBook.Utility.PathAnimation
{
    public class TransformHelper
    {
        ///<summary>
        /// Extract the Affine transformation associated with the Transform
        ///</summary>
        public static Matrix GetTransformValue(Transform Transform)
        {
            Matrix resultValue = Matrix.Identity;
            if (Transform is TransformGroup)
            {
                TransformGroup transGroup = Transform as TransformGroup;
                resultValue =transGroup.Value;
            }
            else if (Transform is RotateTransform)
            {
                RotateTransform rotTransform = Transform as RotateTransform;
                // Only Angle is read. Example: 90 degrees gives M11 ≈ 0, M12 = 1, M21 = -1 and M22
                // ≈ 0.
                double radianAngle = rotTransform.Angle * System.Math.PI / 180;

                resultValue.M11= System.Math.Cos(radianAngle);
                resultValue.M12 = System.Math.Sin(radianAngle);

                resultValue.M21= -resultValue.M12;
                resultValue.M22 = resultValue.M11;
            }
            else if (Transform is TranslateTransform)
            {
                TranslateTransform traTransform = Transform as TranslateTransform;
                resultValue.OffsetX = traTransform.X;
                resultValue.OffsetY = traTransform.Y;
            }
            else if (Transform is ScaleTransform)
            {
                ScaleTransform scaleTransform = Transform as ScaleTransform;
                // Only ScaleX and ScaleY are read; the offsets stay 0 from the identity start.
                resultValue.M11 = scaleTransform.ScaleX;
                resultValue.M12 = 0; 
                resultValue.M21 = 0;
                resultValue.M22 = scaleTransform.ScaleY;
                /*
                  ScaleX 0
                  0  ScaleY
                */
            }
            else if (Transform is SkewTransform)
            {
              throw new System.Exception("Sorry Skew not implemented");  
            }

            return resultValue;
        }
    }
}
