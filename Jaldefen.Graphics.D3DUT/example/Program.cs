/*
 * Exercises the library once from start to end: it prints adapter 0's current display mode and
 * whether A8R8G8B8 textures can be made with it, then opens a 320×240 runtime and creates its
 * device. It makes a texture, an index buffer and a render target and prints what each reports,
 * then sets three render states and reads them back. A one-item menu goes on the right button, and
 * the Idle handler draws one triangle, presents it and calls Stop. The using block disposes the
 * runtime when Main leaves it.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using Jaldefen.Graphics.D3DUT;

namespace Jaldefen.Graphics.D3DUT.Example
{
	/// <summary>
	/// A transformed, coloured vertex (VertexFormats.Transformed | VertexFormats.Diffuse).
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	struct ColoredVertex
	{
		/// <summary>
		/// Four floats then an int, 20 bytes in sequential layout, which matches Common.FVFStride
		/// for Transformed | Diffuse (16 + 4); X and Y are pixel positions, and Z 0.5 with Rhw 1
		/// gives a mid depth.
		/// </summary>
		public float X, Y, Z, Rhw;
		public int Color;

		public ColoredVertex(float x, float y, Color color)
		{
			X = x; Y = y; Z = 0.5f; Rhw = 1;
			Color = color.ToArgb();
		}
	}

	/// <summary>
	/// Shows the library in use: an adapter, a runtime with its device, a few resources and
	/// render states, one frame drawn from Idle, and a menu on the right mouse button. What a
	/// user does comes from the file named by D3DUT_INPUT.
	/// </summary>
	class Program
	{
		static void Main(string[] args)
		{
			DisplayMode mode = Manager.Adapters[0].CurrentDisplayMode;
			Console.WriteLine("Adapter 0 display mode: {0}x{1} {2} Hz {3}", mode.Width, mode.Height, mode.RefreshRate, mode.Format);
			Console.WriteLine("A8R8G8B8 textures supported: {0}",
				Manager.CheckDeviceFormat(0, DeviceType.Hardware, mode.Format, Usage.None, ResourceType.Textures, Format.A8R8G8B8));

			using (Runtime runtime = new Runtime(320, 240, "D3DUT example"))
			{
				runtime.DeviceCreated += delegate(Runtime sender, Device created)
				{
					Console.WriteLine("Device created on adapter {0}", created.DeviceCaps.AdapterOrdinal);
				};
				runtime.CreateDevice();
				Device device = runtime.Device;

				// As a Direct3D 9 level count, 0 asks for every mip level down to 1×1, which for
				// 64×64 is 7 (64, 32, 16, 8, 4, 2, 1).
				Texture texture = new Texture(device, 64, 64, 0, Usage.None, Format.A8R8G8B8, Pool.Managed);
				Console.WriteLine("Texture 64x64: {0} levels", texture.LevelCount);
				IndexBuffer indices = new IndexBuffer(device, 6 * sizeof(short), Usage.WriteOnly, Pool.Managed, true);
				Console.WriteLine("Index buffer: {0} bytes, {1}", indices.Description.Size, indices.Description.Format);
				Surface target = device.CreateRenderTarget(128, 128, Format.X8R8G8B8, MultiSampleType.None, 0, false);
				SurfaceDescription desc = target.Description;
				Console.WriteLine("Render target: {0}x{1} {2} {3}", desc.Width, desc.Height, desc.Format, desc.Usage);

				device.RenderState.Lighting = false;
				device.RenderState.CullMode = Cull.None;
				device.RenderState.Ambient = Color.Red;
				Console.WriteLine("Render states: Lighting {0}, CullMode {1}, Ambient {2:X8}, ZBufferEnable {3}",
					device.RenderState.Lighting, device.RenderState.CullMode, device.RenderState.Ambient.ToArgb(),
					device.RenderState.ZBufferEnable);

				Menu menu = new Menu(runtime);
				menu.Add(new TextMenuItem("Say hello", delegate(MenuItem item)
				{
					Console.WriteLine("Menu item selected: hello");
				}));
				runtime.AttachMenu(menu, MouseButton.Right);

				ColoredVertex[] triangle = {
					new ColoredVertex(160, 20, Color.Red),
					new ColoredVertex(300, 220, Color.Green),
					new ColoredVertex(20, 220, Color.Blue)
				};
				runtime.Idle += delegate(Runtime sender)
				{
					device.Clear(ClearFlags.Target | ClearFlags.ZBuffer, Color.Black, 1.0f, 0);
					device.BeginScene();
					device.VertexFormat = VertexFormats.Transformed | VertexFormats.Diffuse;
					// The count is of primitives, not vertices: a triangle list takes three
					// vertices for each triangle, so these 3 make 1.
					device.DrawUserPrimitives(PrimitiveType.TriangleList, 1, triangle);
					device.EndScene();
					device.Present();
					Console.WriteLine("Frame drawn: one triangle on {0}x{1}", sender.Size.Width, sender.Size.Height);
					// Stop is called from the first Idle call, so the loop is asked to end after a
					// single frame.
					sender.Stop();
				};
				runtime.Run();
				Console.WriteLine("Stopped");
			}
		}
	}
}
