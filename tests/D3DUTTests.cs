/*
 * Tests for the D3DUT graphics wrapper: the adapter queries on Manager, the Runtime's device,
 * event loop, menus and display modes, and the Device's drawing, resources, states and lost-device
 * recovery. Every test builds its own runtime, most through NewRuntime. Tests that need window
 * input go through Run. Run writes the input lines to a temporary file, points the process-wide
 * D3DUT_INPUT variable at it and lets the loop run until the first Idle stops it. The event
 * handlers append to a log, and the test then compares that log with the expected order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using Jaldefen.Graphics.D3DUT;
using Xunit;

namespace Jaldefen.Tests
{
	/// <summary>
	/// The D3DUT tests share the stand-in's D3DUT_INPUT variable, so they never run at the same time.
	/// </summary>
	[CollectionDefinition("D3DUT", DisableParallelization = true)]
	public class D3DUTCollection { }

	/// <summary>
	/// Shared setup for the D3DUT tests: one helper builds a runtime with its device, the other
	/// feeds it scripted input.
	/// </summary>
	static class D3DUTHelper
	{
		/// <summary>
		/// A 320x240 windowed runtime with its device.
		/// </summary>
		public static Runtime NewRuntime(out Device device)
		{
			Runtime runtime = new Runtime(320, 240, "test");
			// CreateDevice has to come before Device is read; a runtime without a device also
			// refuses Run, as the second test shows.
			runtime.CreateDevice();
			device = runtime.Device;
			return runtime;
		}

		/// <summary>
		/// Runs the loop over the given input lines ("code param1 param2 param3") and stops on the first Idle.
		/// </summary>
		public static void Run(Runtime runtime, params string[] input)
		{
			// Each line becomes one input event for the loop: a numeric code followed by three
			// parameters.
			string file = Path.GetTempFileName();
			File.WriteAllLines(file, input);
			// The loop only returns once something calls Stop. Hooking Idle means every scripted
			// event is handled before the loop ends.
			IdleEventHandler stop = delegate(Runtime sender) { sender.Stop(); };
			runtime.Idle += stop;
			// The variable is set only around this one Run call, so a runtime run without this
			// helper reads no scripted input.
			Environment.SetEnvironmentVariable("D3DUT_INPUT", file);
			try
			{
				runtime.Run();
			}
			finally
			{
				// The cleanup runs even when Run throws. Otherwise a later test would inherit this
				// input file or a second stop handler on the same runtime.
				Environment.SetEnvironmentVariable("D3DUT_INPUT", null);
				runtime.Idle -= stop;
				File.Delete(file);
			}
		}
	}

	[Collection("D3DUT")]
	public class D3DUTTests
	{
		[Fact]
		public void ManagerChecksTheAdaptersDisplayModeAndHandsBackCodesLevelsAndCaps()
		{
			DisplayMode mode = Manager.Adapters[0].CurrentDisplayMode;
			// a windowed device needs the desktop's format, which the library reads as adapter 0's mode
			Assert.True(Manager.CheckDeviceType(0, DeviceType.Hardware, mode.Format, Format.A8R8G8B8, true));
			int result, levels;
			// Four-sample multisampling on adapter 0 passes, and it reports exactly one quality
			// level.
			Assert.True(Manager.CheckDeviceMultiSampleType(0, DeviceType.Hardware, mode.Format, true, MultiSampleType.FourSamples, out result, out levels));
			Assert.Equal(1, levels);
			// An R5G6B5 target paired with a D24S8 depth format is refused, and the out code
			// carries NotAvailable rather than an exception.
			Assert.False(Manager.CheckDepthStencilMatch(0, DeviceType.Hardware, mode.Format, Format.R5G6B5, DepthFormat.D24S8, out result));
			Assert.Equal((int)ResultCode.NotAvailable, result);
			// Adapter 1 exists, so its caps come back with ordinal 1; adapter 2 does not, so its
			// caps request throws.
			Assert.Equal(1, Manager.GetDeviceCaps(1, DeviceType.Reference).AdapterOrdinal);
			Assert.Throws<D3DUTException>(() => Manager.GetDeviceCaps(2, DeviceType.Hardware));
			// The two adapters report different monitors.
			Assert.NotEqual(Manager.GetAdapterMonitor(0), Manager.GetAdapterMonitor(1));
		}

		[Fact]
		public void RuntimeCreatesItsDeviceRunsItsLoopAndRaisesItsEvents()
		{
			using (Runtime runtime = new Runtime(320, 240, "test"))
			{
				// Run needs a device, so it throws before CreateDevice.
				Assert.Throws<D3DUTException>(() => runtime.Run());
				Device created = null;
				// DeviceCreated hands over the same device that Runtime.Device later returns.
				runtime.DeviceCreated += delegate(Runtime sender, Device device) { created = device; };
				runtime.CreateDevice();
				Assert.Equal(created.Handle, runtime.Device.Handle);
				// A runtime creates its device only once; a second call throws.
				Assert.Throws<D3DUTException>(() => runtime.CreateDevice());

				List<string> events = new List<string>();
				runtime.Resized += delegate { events.Add("Resized " + runtime.Size.Width); };
				runtime.Paint += delegate { events.Add("Paint"); };
				runtime.Idle += delegate { events.Add("Idle"); };
				// the user makes the window 640x480
				D3DUTHelper.Run(runtime, "1 640 480 0");
				// The first Resized still reports 320, before the scripted resize arrives. A Paint
				// follows, then code 1 resizes to 640x480, and the first Idle stops the loop.
				Assert.Equal(new[] { "Resized 320", "Paint", "Resized 640", "Idle" }, events);
				// The resize also resizes the back buffer, so its height follows the window's 480.
				Assert.Equal(480, runtime.Device.GetBackBuffer(0, 0, BackBufferType.Mono).Description.Height);

				events.Clear();
				// Outside the loop, Repaint and a Size assignment raise their events at once and
				// in call order. The new size also reaches render target 0 (100 high).
				runtime.Repaint();
				runtime.Size = new Size(200, 100);
				Assert.Equal(new[] { "Paint", "Resized 200" }, events);
				Assert.Equal(100, runtime.Device.GetRenderTarget(0).Description.Height);
			}
		}

		[Fact]
		public void InputReachesTheHandlersAndTheAttachedMenuClicksASubmenuItem()
		{
			Device device;
			using (Runtime runtime = D3DUTHelper.NewRuntime(out device))
			{
				List<string> log = new List<string>();
				runtime.MouseDown += (s, e) => log.Add("down " + e.Button + " " + e.X + "," + e.Y);
				runtime.MouseUp += (s, e) => log.Add("up " + e.Button);
				runtime.MouseMove += (s, e) => log.Add("move " + e.X + "," + e.Y);
				runtime.MouseWheel += (s, e) => log.Add("wheel " + e.Delta);
				runtime.KeyDown += (s, e) => log.Add("keydown " + e.KeyCode);
				runtime.KeyUp += (s, e) => log.Add("keyup " + e.KeyCode);

				Menu menu = new Menu(runtime), sub = new Menu(runtime);
				MenuItem clicked = null;
				// Ids count up in Add order across both menus, so the submenu's item gets 3 before
				// its parent entry "More" gets 4.
				menu.Add(new TextMenuItem("Hello", item => log.Add("Hello")));    // id 1
				menu.Add(new SeparatorMenuItem());                                 // id 2
				TextMenuItem deep = new TextMenuItem("Deep", item => clicked = item);
				sub.Add(deep);                                                     // id 3
				menu.Add(new TextMenuItem("More", sub));                           // id 4
				// Only the right button opens this menu. The scripted right-button press and
				// release still reach the MouseDown and MouseUp handlers.
				runtime.AttachMenu(menu, MouseButton.Right);

				// The logged results give the codes: 4 is button down at (5, 6) with button 2
				// (Right), 5 is button up, 10 clicks menu id 3, 6 is a move, 7 a wheel of 120, and
				// 8 and 9 are key down and up for key 65.
				D3DUTHelper.Run(runtime, "4 5 6 2", "5 5 6 2", "10 3 0 0", "6 7 8 0", "7 0 0 120", "8 65 0 0", "9 65 0 0");
				// "Hello" is missing from the log, so the menu click ran only the handler of item
				// 3.
				Assert.Equal(new[] { "down Right 5,6", "up Right", "move 7,8", "wheel 120", "keydown A", "keyup A" }, log);
				Assert.Same(deep, clicked);
			}
		}

		[Fact]
		public void RuntimeEnumeratesOutputModesAndSwitchesToFullscreenAndBack()
		{
			Device device;
			using (Runtime runtime = D3DUTHelper.NewRuntime(out device))
			{
				// Output ids are plain strings, one for each adapter.
				Assert.Equal(new[] { "OUTPUT0", "OUTPUT1" }, runtime.GetOutputDeviceIDs());
				OutputDisplayModeDesc request = new OutputDisplayModeDesc { Width = 800, Height = 600 };
				// A Size search for 800x600 returns every format at that size, X8R8G8B8 first, and
				// all with height 600.
				OutputDisplayModeDesc[] modes = runtime.EnumOutputModes("OUTPUT0", request, DisplayModeSearchFlags.Size);
				Assert.Equal(new[] { Format.X8R8G8B8, Format.R5G6B5 }, Array.ConvertAll(modes, m => m.Format));
				Assert.All(modes, m => Assert.Equal(600, m.Height));

				// The fullscreen switch resizes both the runtime and its back buffer to the mode's
				// 800x600.
				runtime.SwitchToFullscreen(new DisplayMode { Width = 800, Height = 600, RefreshRate = 60, Format = Format.X8R8G8B8 });
				Assert.Equal(new Size(800, 600), runtime.Size);
				Assert.Equal(800, runtime.Device.GetBackBuffer(0, 0, BackBufferType.Mono).Description.Width);
				runtime.SwitchToWindowed();
				// Going back to windowed yields 400x300, not the 320x240 the runtime started with.
				Assert.Equal(new Size(400, 300), runtime.Size);
			}
		}

		[Fact]
		public void DeviceDrawsAFrameFromAStreamWithTheStrideOfItsVertexFormat()
		{
			Device device;
			using (Runtime runtime = D3DUTHelper.NewRuntime(out device))
			{
				VertexFormats format = VertexFormats.Position | VertexFormats.Diffuse;   // 16 bytes a vertex
				// The buffer holds exactly 4 vertices: 4 × 16 = 64 bytes.
				VertexBuffer vertices = new VertexBuffer(device, 4 * 16, Usage.WriteOnly, format, Pool.Managed);
				// Six indices of 2 bytes each. The last argument true picks 16-bit indices, while
				// false gives IndexThirtyTwo, as the next test shows.
				IndexBuffer indices = new IndexBuffer(device, 6 * 2, Usage.WriteOnly, Pool.Managed, true);
				device.Clear(ClearFlags.Target | ClearFlags.ZBuffer | ClearFlags.Stencil, Color.Black, 1.0f, 0);
				device.BeginScene();
				device.VertexFormat = format;
				device.SetStreamSource(0, vertices, 0);
				device.Indices = indices;
				// A strip of 2 triangles takes 2 + 2 = 4 vertices. From vertex 0 that is vertices
				// 0..3, which fill the 64 bytes exactly.
				device.DrawPrimitives(PrimitiveType.TriangleStrip, 0, 2);
				// a fifth vertex of 16 bytes is past the buffer's end
				Assert.Throws<InvalidCallException>(() => device.DrawPrimitives(PrimitiveType.TriangleStrip, 1, 2));
				// An indexed list of 2 triangles reads 6 indices, the whole index buffer, over
				// vertices 0..3.
				device.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, 4, 0, 2);
				// One triangle needs 3 vertices. Each is 16 bytes, or 4 floats, so the array holds
				// 3 × 4 floats.
				device.DrawUserPrimitives(PrimitiveType.TriangleList, 1, new float[3 * 4]);
				// The same triangles drawn from user memory, once with 16-bit indices (true) and
				// once with 32-bit indices (false).
				device.DrawIndexedUserPrimitives(PrimitiveType.TriangleList, 0, 4, 2, new short[] { 0, 1, 2, 2, 1, 3 }, true, new float[4 * 4]);
				device.DrawIndexedUserPrimitives(PrimitiveType.TriangleList, 0, 4, 2, new int[] { 0, 1, 2, 2, 1, 3 }, false, new float[4 * 4]);
				device.EndScene();
				device.Present();
			}
		}

		[Fact]
		public void DeviceMakesDescribesAndBindsResources()
		{
			Device device;
			using (Runtime runtime = D3DUTHelper.NewRuntime(out device))
			{
				Texture texture = new Texture(device, 64, 32, 0, Usage.None, Format.A8R8G8B8, Pool.Managed);
				CubeTexture cube = new CubeTexture(device, 16, 1, Usage.None, Format.X8R8G8B8, Pool.Managed);
				device.SetTexture(0, texture);
				device.SetTexture(1, cube);
				Assert.Equal(texture.Handle, device.GetTexture(0).Handle);
				// Stage 0 holds a 2D texture, so asking it for a cube texture gives null instead
				// of throwing.
				Assert.Null(device.GetCubeTexture(0));
				Assert.Equal(cube.Handle, device.GetCubeTexture(1).Handle);

				VertexBuffer vertices = new VertexBuffer(device, 96, Usage.None, VertexFormats.Position, Pool.Default);
				Assert.Equal(VertexFormats.Position, vertices.Description.VertexFormat);
				Assert.Equal(96, vertices.Description.Size);
				IndexBuffer indices = new IndexBuffer(device, 40, Usage.None, Pool.Default, false);
				// Passing false for the index size gives a 32-bit index format.
				Assert.Equal(Format.IndexThirtyTwo, indices.Description.Format);
				device.Indices = indices;
				Assert.Equal(indices.Handle, device.Indices.Handle);

				SurfaceDescription desc = device.CreateOffscreenPlainSurface(32, 16, Format.R5G6B5, Pool.SystemMemory).Description;
				Assert.Equal(new object[] { 32, 16, Format.R5G6B5, Pool.SystemMemory }, new object[] { desc.Width, desc.Height, desc.Format, desc.Pool });
				Surface target = device.CreateRenderTarget(128, 64, Format.A8R8G8B8, MultiSampleType.TwoSamples, 0, false);
				Assert.Equal(MultiSampleType.TwoSamples, target.Description.MultiSampleType);
				device.SetRenderTarget(1, target);
				Assert.Equal(target.Handle, device.GetRenderTarget(1).Handle);
				Surface depth = device.CreateDepthStencilSurface(320, 240, DepthFormat.D16, MultiSampleType.None, 0, true);
				// The depth format comes back as a surface Format with the same numeric value as
				// DepthFormat.D16.
				Assert.Equal((int)DepthFormat.D16, (int)depth.Description.Format);
				device.DepthStencilSurface = depth;
				Assert.Equal(depth.Handle, device.DepthStencilSurface.Handle);
				// Assigning null unbinds the depth-stencil surface, and reading it back then gives
				// null.
				device.DepthStencilSurface = null;
				Assert.Null(device.DepthStencilSurface);
				Surface back = device.GetBackBuffer(0, 0, BackBufferType.Mono);
				// The back buffer takes the runtime's 320x240 with render-target usage, and it is
				// what render target 0 returns.
				Assert.Equal(new object[] { 320, 240, Usage.RenderTarget }, new object[] { back.Description.Width, back.Description.Height, back.Description.Usage });
				Assert.Equal(back.Handle, device.GetRenderTarget(0).Handle);

				// the device refuses a size of zero, and the exception carries its code
				foreach (Action create in new Action[] { () => new Texture(device, 0, 32, 1, Usage.None, Format.A8R8G8B8, Pool.Managed),
					() => new CubeTexture(device, 0, 1, Usage.None, Format.X8R8G8B8, Pool.Managed), () => new IndexBuffer(device, 0, Usage.None, Pool.Managed, true) })
					Assert.Equal((int)ResultCode.InvalidCall, Assert.Throws<InvalidCallException>(create).ErrorCode);
			}
		}

		[Fact]
		public void DeviceKeepsItsStageStatesTransformsMaterialAndShaderConstants()
		{
			Device device;
			using (Runtime runtime = D3DUTHelper.NewRuntime(out device))
			{
				// Fresh sampler and texture stage states start at 1 before anything is set.
				Assert.Equal(1, device.GetSamplerStageStateInt32(3, SamplerStageStates.AddressU));
				device.SetSamplerState(3, SamplerStageStates.MipMapLevelOfDetailBias, -0.5f);
				Assert.Equal(-0.5f, device.GetSamplerStageStateSingle(3, SamplerStageStates.MipMapLevelOfDetailBias));
				Assert.Equal(1, device.GetTextureStageStateInt32(1, TextureStageStates.ColorOperation));
				device.SetTextureStageState(1, TextureStageStates.ColorOperation, 4);
				Assert.Equal(4, device.GetTextureStageStateInt32(1, TextureStageStates.ColorOperation));

				Matrix world = Matrix.Identity;
				world.M41 = 5;
				device.SetTransform(TransformType.World, world);
				Assert.Equal(5, device.GetTransform(TransformType.World).M41);
				// The View transform starts as the identity, so its M11 is 1.
				Assert.Equal(1, device.Transform[TransformType.View].M11);
				device.Material = new Material { Power = 8 };
				Assert.Equal(8, device.Material.Power);
				device.ScissorRectangle = new Rectangle(10, 10, 100, 50);
				Assert.Equal(new Rectangle(10, 10, 100, 50), device.ScissorRectangle);
				// The default gamma ramp ends at the full 16-bit value 65535.
				Assert.Equal(65535, device.GetGammaRamp(0).Green[255]);

				// counts are of values, four to a register; the last registers (255 float, 15 int) can be read
				device.SetVertexShaderConstant(254, new float[] { 1, 2, 3, 4, 5, 6, 7, 8 });
				// Eight floats written from register 254 fill registers 254 and 255. Reading 4
				// values from 255 therefore gives the second half, 5..8.
				Assert.Equal(new float[] { 5, 6, 7, 8 }, device.GetVertexShaderSingleConstant(255, 4));
				device.SetVertexShaderConstant(15, new int[] { 9, 8, 7, 6 });
				Assert.Equal(new int[] { 9, 8, 7, 6 }, device.GetVertexShaderInt32Constant(15, 4));
				device.SetVertexShaderConstant(1, new bool[] { true, false, true });
				// Three Booleans written from register 1 leave register 0 false, so reading from
				// register 0 shows false, true, false, true.
				Assert.Equal(new bool[] { false, true, false, true }, device.GetVertexShaderBooleanConstant(0, 4));
				// a stream's Boolean constants are 4-byte values, read on from where the last call ended
				GCHandle flags = GCHandle.Alloc(new int[] { 1, 0, 1 }, GCHandleType.Pinned);
				// The stream covers the pinned array's 12 bytes, which are three 4-byte values.
				GraphicsStream stream = new GraphicsStream(flags.AddrOfPinnedObject(), 12);
				// The vertex shader's registers 4 and 5 take the first two values (1, 0). The
				// pixel shader's register 0 then takes the third.
				device.SetVertexShaderConstantBoolean(4, stream, 2);
				device.SetPixelShaderConstantBoolean(0, stream, 1);
				// The handle is freed only after both calls, because the stream reads straight
				// from the pinned address.
				flags.Free();
				// Three 4-byte values were read in total, so the stream sits at its end.
				Assert.Equal(12, stream.Position);
				Assert.Equal(new bool[] { true, false }, device.GetVertexShaderBooleanConstant(4, 2));
				device.SetStreamSourceFrequency(1, 3);
				Assert.Equal(3, device.GetStreamSourceFrequency(1));
			}
		}

		[Fact]
		public void DeviceUpdatesASurfaceEvictsManagedResourcesAndSurvivesALostDevice()
		{
			Device device;
			using (Runtime runtime = D3DUTHelper.NewRuntime(out device))
			{
				Surface plain = device.CreateOffscreenPlainSurface(64, 64, Format.X8R8G8B8, Pool.Default);
				Surface system = device.CreateOffscreenPlainSurface(16, 16, Format.X8R8G8B8, Pool.SystemMemory);
				// the whole 16x16 source fits at (48, 48), not at (50, 50)
				device.UpdateSurface(system, plain, new Point(48, 48));
				// 48 + 16 = 64 reaches exactly the 64x64 surface's edge, while 50 + 16 = 66 would
				// pass it.
				Assert.Throws<InvalidCallException>(() => device.UpdateSurface(system, plain, new Point(50, 50)));

				int memory = device.AvailableTextureMemory;
				Texture texture = new Texture(device, 256, 256, 1, Usage.None, Format.A8R8G8B8, Pool.Managed);
				device.EvictManagedResources();
				// After eviction the reported memory equals what it was before the managed 256x256
				// texture was made.
				Assert.Equal(memory, device.AvailableTextureMemory);

				// the device is lost (code 0), a mouse click tries to present, the next Paint resets it
				List<string> log = new List<string>();
				device.DeviceLost += delegate { log.Add("lost"); };
				// The reset handler logs the Lighting state and whether texture stage 0 is empty.
				// This shows which state survives a reset.
				device.DeviceReset += delegate { log.Add("reset " + device.RenderState.Lighting + " " + (device.GetTexture(0) == null)); };
				runtime.MouseDown += delegate
				{
					log.Add("cooperative " + device.CheckCooperativeLevel());
					try { device.Present(); } catch (DeviceLostException) { log.Add("present lost"); }
				};
				// Both values are changed from their defaults before the loss so the reset's
				// effect can be seen: the expected "reset True True" means Lighting is back on and
				// the texture is unbound.
				device.RenderState.Lighting = false;
				device.SetTexture(0, texture);
				Assert.True(device.CheckCooperativeLevel());
				// Code 0 loses the device, code 4 is a button press that runs the MouseDown
				// handler, and code 2 is the Paint that resets the device.
				D3DUTHelper.Run(runtime, "0 0 0 0", "4 0 0 1", "2 0 0 0");
				// "lost" comes after "present lost", so the failed Present does not raise
				// DeviceLost itself. That event comes only just before DeviceReset.
				Assert.Equal(new[] { "cooperative False", "present lost", "lost", "reset True True" }, log);
				Assert.True(device.CheckCooperativeLevel());
				// After the reset, render target 0 is again the runtime's back buffer, and Present
				// works once more.
				Assert.Equal(runtime.Device.GetBackBuffer(0, 0, BackBufferType.Mono).Handle, device.GetRenderTarget(0).Handle);
				device.Present();
			}
		}
	}
}
