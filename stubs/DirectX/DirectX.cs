// Stand-in for Managed DirectX 1.1 (Microsoft.DirectX): the types the programs use, with no
// renderer behind them.
using System;

namespace Microsoft.DirectX
{
	/// <summary>
	/// The error DirectX calls throw.
	/// </summary>
	public class DirectXException : Exception
	{
		public DirectXException() { }

		public DirectXException(string message) : base(message) { }
	}

	public struct Vector3
	{
		public float X, Y, Z;

		public Vector3(float x, float y, float z) { X = x; Y = y; Z = z; }
	}

	/// <summary>
	/// A row-major 4x4 transform; the stand-in device only keeps it.
	/// </summary>
	public struct Matrix
	{
		public float M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44;

		public static Matrix Identity
		{
			get { Matrix m = new Matrix(); m.M11 = m.M22 = m.M33 = m.M44 = 1; return m; }
		}

		public static Matrix Translation(float x, float y, float z)
		{
			Matrix m = Identity; m.M41 = x; m.M42 = y; m.M43 = z; return m;
		}

		public static Matrix LookAtRH(Vector3 cameraPosition, Vector3 cameraTarget, Vector3 cameraUpVector)
		{
			return Identity;
		}

		public static Matrix PerspectiveFovRH(float fieldOfViewY, float aspectRatio, float znearPlane, float zfarPlane)
		{
			return Identity;
		}
	}
}
