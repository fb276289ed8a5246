// Stand-in of Xamarin.iOS's CoreAnimation: a layer keeps its 3D transform; nothing is drawn.
using System.Numerics;

namespace CoreAnimation
{
    public class CALayer
    {
        public CATransform3D Transform { get; set; } = CATransform3D.Identity;
    }

    public struct CATransform3D
    {
        public Matrix4x4 Matrix;

        public static CATransform3D Identity => new CATransform3D { Matrix = Matrix4x4.Identity };

        public nfloat m34
        {
            get => Matrix.M34;
            set => Matrix.M34 = (float)value;
        }

        /// <summary>
        /// Rotates by angle (radians) about the axis (x, y, z), before this transform.
        /// </summary>
        public CATransform3D Rotate(nfloat angle, nfloat x, nfloat y, nfloat z)
        {
            var rotation = Matrix4x4.CreateFromAxisAngle(Vector3.Normalize(new Vector3((float)x, (float)y, (float)z)), (float)angle);
            return new CATransform3D { Matrix = rotation * Matrix };
        }
    }
}
