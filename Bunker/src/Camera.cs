using System;
using Microsoft.DirectX;

namespace Bunker
{
    /// <summary>
    /// A free camera: a position, two angles (radianh around the up axis, radianv above the
    /// horizon) and the point it looks at.
    /// </summary>
    class Camera
    {
        public float speed;
        public float x, y, z;
        public float radianv, radianh;
        public Vector3 Position;
        public Vector3 LookAt;
        public Vector3 UpVector = new Vector3(0, 0, 1);

        /// <summary>
        /// Sets LookAt one unit from Position in the direction of the two angles.
        /// </summary>
        public void ComputePosition()
        {
            LookAt = new Vector3(
                Position.X + (float)(Math.Cos(radianv) * Math.Cos(radianh)),
                Position.Y + (float)(Math.Cos(radianv) * Math.Sin(radianh)),
                Position.Z + (float)Math.Sin(radianv));
        }

        /// <summary>
        /// Moves steps times speed along the view direction (negative steps move back).
        /// </summary>
        public void Move(int steps)
        {
            float d = steps * speed;
            Position = new Vector3(
                Position.X + (float)(Math.Cos(radianv) * Math.Cos(radianh)) * d,
                Position.Y + (float)(Math.Cos(radianv) * Math.Sin(radianh)) * d,
                Position.Z + (float)Math.Sin(radianv) * d);
            x = Position.X;
            y = Position.Y;
            z = Position.Z;
            ComputePosition();
        }
    }
}
