using System;
using System.Collections;
using Jaldefen.Graphics.D3DUT.Interop;

namespace Jaldefen.Graphics.D3DUT
{
	/// <summary>
	/// A cache of device states, one int slot per state (a float is kept as its bits), that
	/// sends every change to the device.
	/// </summary>
	public abstract class StateManager
	{
		internal DeviceCache device;
		internal int[] states;
		/// <summary>
		/// While set, a state the device rejects does not throw.
		/// </summary>
		internal bool ignoreErrors = false;

		internal StateManager(DeviceCache device, int count)
		{
			this.device = device;
			states = new int[count];
		}

		/// <summary>
		/// Sets every state to its Direct3D default.
		/// </summary>
		internal abstract void SetDefault();

		internal virtual void Set(int state, bool value)
		{
			Set(state, value ? 1 : 0);
		}

		internal abstract void Set(int state, int value);

		internal unsafe void Set(int state, float value)
		{
			Set(state, *(int*)&value);
		}

		internal bool GetBool(int state)
		{
			return states[state] != 0;
		}

		internal int GetInt(int state)
		{
			return states[state];
		}

		internal unsafe float GetFloat(int state)
		{
			int value = states[state];
			return *(float*)&value;
		}
	}

	/// <summary>
	/// The states of one sampler.
	/// </summary>
	public sealed class SamplerStateManager : StateManager
	{
		private int sampler;

		internal SamplerStateManager(DeviceCache device, int sampler) : base(device, 14)
		{
			this.sampler = sampler;
		}

		internal override void SetDefault()
		{
			// wrap addressing, black border, point filtering without mipmaps, anisotropy 1
			int[] defaults = { 0, 1, 1, 1, 0, 1, 1, 0, 0, 0, 1, 0, 0, 0 };
			ignoreErrors = true;
			for (int i = 1; i < defaults.Length; i++)
				Set(i, defaults[i]);
			ignoreErrors = false;
		}

		internal override void Set(int state, int value)
		{
			states[state] = value;
			int hr = InteropD3D.D3DDevice_SetSamplerState(device.handle, (uint)sampler, (uint)state, value);
			if (!Common.Success(hr) && !ignoreErrors)
				throw new InvalidCallException(hr);
		}
	}

	/// <summary>
	/// The states of one texture stage.
	/// </summary>
	public sealed class TextureStateManager : StateManager
	{
		private int stage;

		internal TextureStateManager(DeviceCache device, int stage) : base(device, 33)
		{
			this.stage = stage;
		}

		internal override void SetDefault()
		{
			ignoreErrors = true;
			// the first stage modulates the texture with the diffuse colour; the others are off
			Set((int)TextureStageStates.ColorOperation, stage == 0 ? 4 : 1);
			Set((int)TextureStageStates.ColorArgument1, 2);
			Set((int)TextureStageStates.ColorArgument2, 1);
			Set((int)TextureStageStates.AlphaOperation, stage == 0 ? 2 : 1);
			Set((int)TextureStageStates.AlphaArgument1, 2);
			Set((int)TextureStageStates.AlphaArgument2, 1);
			for (int i = (int)TextureStageStates.BumpEnvironmentMaterial00; i <= (int)TextureStageStates.BumpEnvironmentMaterial11; i++)
				Set(i, 0);
			Set((int)TextureStageStates.TextureCoordinateIndex, stage);
			Set((int)TextureStageStates.BumpEnvironmentLuminanceScale, 0);
			Set((int)TextureStageStates.BumpEnvironmentLuminanceOffset, 0);
			Set((int)TextureStageStates.TextureTransform, 0);
			Set((int)TextureStageStates.ColorArgument0, 1);
			Set((int)TextureStageStates.AlphaArgument0, 1);
			Set((int)TextureStageStates.ResultArgument, 1);
			Set((int)TextureStageStates.Constant, 0);
			ignoreErrors = false;
		}

		internal override void Set(int state, int value)
		{
			states[state] = value;
			int hr = InteropD3D.D3DDevice_SetTextureStageState(device.handle, (uint)stage, (uint)state, value);
			if (!Common.Success(hr) && !ignoreErrors)
				throw new InvalidCallException(hr);
		}
	}

	/// <summary>
	/// The states of every sampler of a device.
	/// </summary>
	public sealed class SamplerStateManagerCollection
	{
		private SamplerStateManager[] samplers;

		internal SamplerStateManagerCollection(DeviceCache device, int count)
		{
			samplers = new SamplerStateManager[count];
			for (int i = 0; i < count; i++)
				samplers[i] = new SamplerStateManager(device, i);
		}

		public SamplerStateManager this[int index]
		{
			get { return samplers[index]; }
		}

		internal void SetDefault()
		{
			foreach (SamplerStateManager sampler in samplers)
				sampler.SetDefault();
		}
	}

	/// <summary>
	/// The states of every texture stage of a device.
	/// </summary>
	public sealed class TextureStateManagerCollection
	{
		private TextureStateManager[] stages;

		internal TextureStateManagerCollection(DeviceCache device, int count)
		{
			stages = new TextureStateManager[count];
			for (int i = 0; i < count; i++)
				stages[i] = new TextureStateManager(device, i);
		}

		public TextureStateManager this[int index]
		{
			get { return stages[index]; }
		}

		internal void SetDefault()
		{
			foreach (TextureStateManager stage in stages)
				stage.SetDefault();
		}
	}

	/// <summary>
	/// The lights of a device.
	/// </summary>
	public sealed class LightsCollection
	{
		private DeviceCache device;
		private Light[] lights;
		private bool[] enabled;

		internal LightsCollection(DeviceCache device, int count)
		{
			this.device = device;
			lights = new Light[count];
			enabled = new bool[count];
		}

		/// <summary>
		/// The light at an index; setting it sends it to the device.
		/// </summary>
		public Light this[int index]
		{
			get { return lights[index]; }
			set
			{
				int hr = InteropD3D.D3DDevice_SetLight(device.handle, (uint)index, ref value);
				if (!Common.Success(hr))
					throw new InvalidCallException(hr);
				lights[index] = value;
			}
		}

		public bool IsEnabled(int index)
		{
			return enabled[index];
		}

		/// <summary>
		/// Turns the light at an index on or off.
		/// </summary>
		public void Enable(int index, bool enable)
		{
			int hr = InteropD3D.D3DDevice_LightEnable(device.handle, (uint)index, Common.BoolToInt(enable));
			if (!Common.Success(hr))
				throw new InvalidCallException(hr);
			enabled[index] = enable;
		}

		internal void SetDefault()
		{
			Array.Clear(lights, 0, lights.Length);
			Array.Clear(enabled, 0, enabled.Length);
		}
	}

	/// <summary>
	/// The transform matrices of a device.
	/// </summary>
	public sealed class Transforms
	{
		private DeviceCache device;
		private Hashtable matrices = new Hashtable();

		internal Transforms(DeviceCache device)
		{
			this.device = device;
		}

		/// <summary>
		/// The matrix of a transform, the identity until set; setting it sends it to the device.
		/// </summary>
		public Matrix this[TransformType type]
		{
			get
			{
				object matrix = matrices[type];
				return matrix == null ? Matrix.Identity : (Matrix)matrix;
			}
			set
			{
				int hr = InteropD3D.D3DDevice_SetTransform(device.handle, type, ref value);
				if (!Common.Success(hr))
					throw new InvalidCallException(hr);
				matrices[type] = value;
			}
		}

		internal void SetDefault()
		{
			matrices.Clear();
		}
	}

	/// <summary>
	/// The display adapters of the machine.
	/// </summary>
	public sealed class AdapterListCollection
	{
		private AdapterInformation[] adapters;

		internal AdapterListCollection(IntPtr d3d)
		{
			adapters = new AdapterInformation[InteropD3D.D3D_GetAdapterCount(d3d)];
			for (int i = 0; i < adapters.Length; i++)
				adapters[i] = new AdapterInformation(d3d, i);
		}

		public AdapterInformation this[int index]
		{
			get { return adapters[index]; }
		}
	}

	/// <summary>
	/// One display adapter.
	/// </summary>
	public sealed class AdapterInformation
	{
		private IntPtr d3d;
		private int adapter;

		internal AdapterInformation(IntPtr d3d, int adapter)
		{
			this.d3d = d3d;
			this.adapter = adapter;
		}

		/// <summary>
		/// The display mode the adapter shows now.
		/// </summary>
		public DisplayMode CurrentDisplayMode
		{
			get
			{
				Interop.DisplayMode mode = Interop.DisplayMode.Create();
				int hr = InteropD3D.D3D_GetAdapterDisplayMode(d3d, (uint)adapter, ref mode);
				if (!Common.Success(hr))
					throw new D3DUTException(hr);
				DisplayMode result = new DisplayMode();
				result.Width = (int)mode.Width;
				result.Height = (int)mode.Height;
				result.RefreshRate = (int)mode.RefreshRate;
				result.Format = (Format)mode.Format;
				return result;
			}
		}
	}
}
