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
	}

	public struct Matrix
	{
	}
}
