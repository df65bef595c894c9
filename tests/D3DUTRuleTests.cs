/*
 * Exercises the D3DUT device and runtime: render-state defaults and round trips, menus attached to
 * key and mouse combinations, key tracking, error codes of refused calls and switching between
 * windowed and fullscreen. Most tests build a runtime and device through D3DUTHelper and replay
 * input events with D3DUTHelper.Run.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Jaldefen.Graphics.D3DUT;
using Xunit;

namespace Jaldefen.Tests
{
	/// <summary>
	/// Tests in one xUnit collection run one after another, not in parallel.
	/// </summary>
	[Collection("D3DUT")]
	public class D3DUTRuleTests
	{
		[Fact]
		public void RenderStateManagerStartsAtTheDefaultsAndKeepsEachValueKind()
		{
			Device device;
			using (Runtime runtime = D3DUTHelper.NewRuntime(out device))
			{
				RenderStateManager states = device.RenderState;
				// The defaults cover each kind of value the manager holds: booleans, enums, ints,
				// floats and colours.
				Assert.True(states.Lighting && states.ZBufferEnable && states.ZBufferWriteEnable && states.Clipping);
				Assert.False(states.AlphaBlendEnable || states.FogEnable || states.StencilEnable);
				Assert.Equal(Cull.CounterClockwise, states.CullMode);
				Assert.Equal(FillMode.Solid, states.FillMode);
				Assert.Equal(ShadeMode.Gouraud, states.ShadeMode);
				Assert.Equal(new[] { Blend.One, Blend.Zero }, new[] { states.SourceBlend, states.DestinationBlend });
				Assert.Equal(Compare.LessEqual, states.ZBufferFunction);
				// -1 as an int has every bit set.
				Assert.Equal(-1, states.StencilMask);
				Assert.Equal(ColorWriteEnable.Red | ColorWriteEnable.Green | ColorWriteEnable.Blue | ColorWriteEnable.Alpha, states.ColorWriteEnable);
				Assert.Equal(64.0f, states.PointSizeMax);
				Assert.Equal(1.0f, states.FogDensity);
				Assert.Equal(0, states.Ambient.ToArgb());

				// Values set through the manager must read back the same through the device's
				// typed getters.
				states.AlphaBlendEnable = true;
				states.FogEnd = 100.5f;
				states.ZBufferFunction = Compare.Greater;
				states.FogColor = Color.Red;
				Assert.True(device.GetRenderStateBoolean(RenderStates.AlphaBlendEnable));
				Assert.Equal(100.5f, device.GetRenderStateSingle(RenderStates.FogEnd));
				Assert.Equal((int)Compare.Greater, device.GetRenderStateInt32(RenderStates.ZBufferFunction));
				Assert.Equal(Color.Red.ToArgb(), states.FogColorValue);
				// A refused assignment must not change the stored value.
				Assert.Throws<InvalidCallException>(() => states.FogDensity = 1.5f);
				Assert.Equal(1.0f, states.FogDensity);
			}
		}

		[Fact]
		public void AttachMenuMatchesKeysInAnyOrderAndReplacesARepeatedAttach()
		{
			Device device;
			using (Runtime runtime = D3DUTHelper.NewRuntime(out device))
			{
				List<string> log = new List<string>();
				Menu first = new Menu(runtime), second = new Menu(runtime);
				first.Add(new TextMenuItem("First", item => log.Add("First")));      // id 1
				second.Add(new TextMenuItem("Second", item => log.Add("Second")));   // id 2
				runtime.AttachMenu(first, Key.Control, Key.M);
				// Attaching a menu to the same keys in another order replaces the earlier attach,
				// and the same holds for the middle button on the next lines.
				runtime.AttachMenu(second, Key.M, Key.Control);
				runtime.AttachMenu(first, MouseButton.Middle);
				runtime.AttachMenu(second, MouseButton.Middle);
				// An attach with no keys, or with MouseButton.None, throws.
				Assert.Throws<D3DUTException>(() => runtime.AttachMenu(first));
				Assert.Throws<D3DUTException>(() => runtime.AttachMenu(first, MouseButton.None));

				// M then Control shows the second menu, where only item 2 can be selected;
				// then the middle button shows the second menu again
				D3DUTHelper.Run(runtime, "8 77 0 0", "8 17 0 0", "10 1 0 0", "10 2 0 0", "5 0 0 3", "10 1 0 0", "10 2 0 0");
				// First never appears, so the replaced attach no longer reacts.
				Assert.Equal(new[] { "Second", "Second" }, log);
			}
		}

		[Fact]
		public void ReleasingTheMiddleOfThreePressedKeysKeepsTheOthers()
		{
			Device device;
			using (Runtime runtime = D3DUTHelper.NewRuntime(out device))
			{
				List<string> log = new List<string>();
				runtime.KeyDown += (s, e) => log.Add(e.KeyCode.ToString());
				Menu menu = new Menu(runtime);
				menu.Add(new TextMenuItem("Item", item => log.Add("menu")));         // id 1
				runtime.AttachMenu(menu, Key.A, Key.C, Key.D);

				// A, B, C down; B up; C again (still held, not reported); D down completes A+C+D
				D3DUTHelper.Run(runtime, "8 65 0 0", "8 66 0 0", "8 67 0 0", "9 66 0 0", "8 67 0 0", "8 68 0 0", "10 1 0 0");
				// Each key appears once in the KeyDown log, and the menu fires after D because A
				// and C are still held.
				Assert.Equal(new[] { "A", "B", "C", "D", "menu" }, log);
			}
		}

		[Fact]
		public void DeviceTurnsARefusedCallIntoInvalidCallExceptionWithItsCode()
		{
			Device device;
			using (Runtime runtime = D3DUTHelper.NewRuntime(out device))
			{
				// no state block is being recorded
				InvalidCallException e = Assert.Throws<InvalidCallException>(() => device.EndStateBlock());
				// The exception carries the code of the refused call.
				Assert.Equal((int)ResultCode.InvalidCall, e.ErrorCode);
			}
		}

		[Fact]
		public void FullscreenTakesTheDesktopModeAndRefusesANewSizeAndWindowedTakesTheGivenDepthFormat()
		{
			using (Runtime runtime = new Runtime(320, 240, "test"))
			{
				// Fullscreen throws until CreateDevice has been called.
				Assert.Throws<D3DUTException>(() => runtime.SwitchToFullscreen());
				runtime.CreateDevice();
				// A display mode with a size other than the desktop's is refused.
				Assert.Throws<D3DUTException>(() => runtime.SwitchToFullscreen(new DisplayMode { Width = 800, Height = 600 }));
				runtime.SwitchToWindowed();
				Assert.Equal(new Size(320, 240), runtime.Size);
				runtime.SwitchToFullscreen();
				// In fullscreen, setting Size throws and the size stays at the desktop mode, 1024
				// by 768 here.
				Assert.Throws<D3DUTException>(() => runtime.Size = new Size(640, 480));
				Assert.Equal(new Size(1024, 768), runtime.Size);
				// The depth surface is D24S8 when no format was given.
				Assert.Equal(DepthFormat.D24S8, (DepthFormat)runtime.Device.DepthStencilSurface.Description.Format);
				runtime.SwitchToWindowed(DepthFormat.D16);
				Assert.Equal(DepthFormat.D16, (DepthFormat)runtime.Device.DepthStencilSurface.Description.Format);
			}
		}

		[Fact]
		public void RuntimeSizeRefusesANegativeSizeAndKeepsItsOwn()
		{
			Device device;
			using (Runtime runtime = D3DUTHelper.NewRuntime(out device))
			{
				Assert.Throws<D3DUTException>(() => runtime.Size = new Size(10, -1));
				// The refused size leaves the runtime at the 320 by 240 that
				// D3DUTHelper.NewRuntime gives it.
				Assert.Equal(new Size(320, 240), runtime.Size);
			}
		}
	}
}
