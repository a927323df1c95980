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
	/// A row-major 4x4 transform, computed as Direct3D does; the device only keeps it.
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
			Vector3 z = Normalize(Sub(cameraPosition, cameraTarget));
			Vector3 x = Normalize(Cross(cameraUpVector, z));
			Vector3 y = Cross(z, x);
			Matrix m = Identity;
			m.M11 = x.X; m.M21 = x.Y; m.M31 = x.Z; m.M41 = -Dot(x, cameraPosition);
			m.M12 = y.X; m.M22 = y.Y; m.M32 = y.Z; m.M42 = -Dot(y, cameraPosition);
			m.M13 = z.X; m.M23 = z.Y; m.M33 = z.Z; m.M43 = -Dot(z, cameraPosition);
			return m;
		}

		public static Matrix PerspectiveFovRH(float fieldOfViewY, float aspectRatio, float znearPlane, float zfarPlane)
		{
			Matrix m = new Matrix();
			m.M22 = (float)(1 / Math.Tan(fieldOfViewY / 2));
			m.M11 = m.M22 / aspectRatio;
			m.M33 = zfarPlane / (znearPlane - zfarPlane);
			m.M34 = -1;
			m.M43 = znearPlane * zfarPlane / (znearPlane - zfarPlane);
			return m;
		}

		static Vector3 Sub(Vector3 a, Vector3 b) { return new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
		static float Dot(Vector3 a, Vector3 b) { return a.X * b.X + a.Y * b.Y + a.Z * b.Z; }
		static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X); }
		static Vector3 Normalize(Vector3 a)
		{
			float l = (float)Math.Sqrt(Dot(a, a));
			return l == 0 ? a : new Vector3(a.X / l, a.Y / l, a.Z / l);
		}
	}
}
