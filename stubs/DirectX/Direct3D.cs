// Stand-in for Managed DirectX 1.1's Microsoft.DirectX.Direct3D: creating a device succeeds and
// keeps the states it is given; nothing is drawn. Only the members the programs use.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.DirectX.Direct3D
{
	public enum DeviceType { Hardware = 1, Reference, Software }

	[Flags]
	public enum CreateFlags { SoftwareVertexProcessing = 0x20, HardwareVertexProcessing = 0x40, PureDevice = 0x10 }

	public enum SwapEffect { Discard = 1, Flip, Copy }

	public enum DepthFormat { Unknown = 0, D16 = 80, D24S8 = 75 }

	public enum Cull { None = 1, Clockwise, CounterClockwise }

	public enum Blend { SourceAlpha = 5, InvSourceAlpha }

	public enum TextureFilter { None, Point, Linear }

	[Flags]
	public enum VertexFormats { Position = 0x2, Normal = 0x10, Diffuse = 0x40, Specular = 0x80, Texture1 = 0x100 }

	[Flags]
	public enum ClearFlags { Target = 1, ZBuffer = 2, Stencil = 4 }

	public enum PrimitiveType { PointList = 1, LineList, LineStrip, TriangleList, TriangleStrip, TriangleFan }

	public struct Material
	{
		public Color Diffuse;
		public Color Ambient;
		public Color Specular;
	}

	public class Transforms
	{
		public Matrix World;
		public Matrix View;
		public Matrix Projection;
	}

	public class PresentParameters
	{
		public bool Windowed;
		public SwapEffect SwapEffect;
		public bool EnableAutoDepthStencil;
		public DepthFormat AutoDepthStencilFormat;
	}

	/// <summary>
	/// What the device can do. The stand-in has no hardware: no hardware vertex processing,
	/// while every blend and filter state is accepted.
	/// </summary>
	public class Caps
	{
		public DeviceCapabilities DeviceCaps = new DeviceCapabilities();
		public BlendCapabilities SourceBlendCaps = new BlendCapabilities();
		public FilterCapabilities TextureFilterCaps = new FilterCapabilities();
	}

	public class DeviceCapabilities
	{
		public bool SupportsHardwareTransformAndLight = false;
		public bool SupportsPureDevice = false;
	}

	public class BlendCapabilities
	{
		public bool SupportsSourceAlpha = true;
		public bool SupportsInverseSourceAlpha = true;
	}

	public class FilterCapabilities
	{
		public bool SupportsMinifyLinear = true;
		public bool SupportsMagnifyLinear = true;
		public bool SupportsMipMapLinear = true;
	}

	public class AdapterInformation
	{
		public int Adapter;
	}

	public class AdapterList
	{
		public AdapterInformation Default = new AdapterInformation();
	}

	public static class Manager
	{
		public static AdapterList Adapters = new AdapterList();

		/// <summary>
		/// Every adapter and device type gets the same fixed capabilities here, whereas the real
		/// Manager asks the adapter's driver for them.
		/// </summary>
		public static Caps GetDeviceCaps(int adapter, DeviceType deviceType)
		{
			return new Caps();
		}
	}

	public class RenderStates
	{
		public Cull CullMode;
		public bool Lighting;
		public bool ZBufferEnable;
		public bool ZBufferWriteEnable;
		public Blend SourceBlend;
		public Blend DestinationBlend;
		public Color Ambient;
	}

	public class SamplerStates
	{
		public TextureFilter MinFilter;
		public TextureFilter MagFilter;
		public TextureFilter MipFilter;
	}

	/// <summary>
	/// A device on the given window; it keeps its render and sampler states and draws nothing.
	/// </summary>
	public class Device : IDisposable
	{
		public Caps DeviceCaps = new Caps();
		public RenderStates RenderState = new RenderStates();
		public SamplerStates[] SamplerState = new SamplerStates[16];

		/// <summary>
		/// Nothing in this stub ever raises DeviceReset, while the real device raises it each time
		/// the device is reset.
		/// </summary>
		public event EventHandler DeviceReset;

		/// <summary>
		/// Every argument is ignored, so creating a device never fails here; in DirectX a device
		/// that cannot be created makes the constructor throw.
		/// </summary>
		public Device(int adapter, DeviceType deviceType, Control renderWindow, CreateFlags behaviorFlags, PresentParameters presentationParameters)
		{
			for (int i = 0; i < SamplerState.Length; i++) SamplerState[i] = new SamplerStates();
		}

		public Transforms Transform = new Transforms();
		public Material Material;
		public VertexFormats VertexFormat;

		public void Clear(ClearFlags flags, Color color, float zdepth, int stencil) { }

		public void BeginScene() { }

		public void DrawUserPrimitives(PrimitiveType primitiveType, int primitiveCount, object vertexStreamZeroData) { }

		public void EndScene() { }

		public void Present() { }

		public void Dispose() { }
	}
}
