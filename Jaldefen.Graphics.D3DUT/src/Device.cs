/*
 * Wraps a native graphics device, whose handle lives in a shared DeviceCache, and forwards each
 * call through InteropD3D, turning the integer result code it returns into a managed exception.
 * Many getters answer from the cache without asking the native device, including render, sampler
 * and texture states, transforms, bound textures, render targets, material and scissor rectangle.
 * Setters that bind a resource call the native side first; only if that succeeds do they dispose
 * the previously cached wrapper and store a shallow copy of the new one. Shallow copies share one
 * cache, so every Device or resource wrapper built from it sees the same handle and state.
 * PreReset and PostReset are called as a pair: the first notifies auto-managed resources and
 * lost-device listeners and resets the cache, and the second restores cache defaults before
 * notifying those resources and listeners again.
 */
namespace Jaldefen.Graphics.D3DUT 
{
    using System;
    using System.Diagnostics;
    using System.Runtime.InteropServices;
    using Jaldefen.Graphics.D3DUT.Interop;

    /// <summary>
    /// Every member reaches the native device through this.cache, cast to DeviceCache where
    /// device-specific fields are needed. Instances therefore carry no state of their own, and any
    /// two Device objects over the same cache behave identically.
    /// </summary>
    public class Device : Base
    {

        #region Constructors

        /// <summary>
        /// Only used for things that need to create a class locally
        /// without making Device.cache public.  Or vice versa.
        /// </summary>
        internal Device(DeviceCache cache) : base(cache) { }

        #endregion

        #region Protected Functions

        /// <summary>
        /// Returns a new Device over the very same cache object rather than duplicating it. State
        /// set through either wrapper is visible through the other, and both share one native
        /// handle.
        /// </summary>
        internal override Base CreateShallowCopy()
        {
            return new Device(this.cache as DeviceCache);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose (disposing);
        }

        #endregion

        #region Public Functions

        /// <summary>
        /// Any code that Common.Success rejects becomes an InvalidCallException carrying the raw
        /// code. Most methods here reserve that exception for the InvalidCall code alone and report
        /// other failures as D3DUTException.
        /// </summary>
        public void BeginScene()
        {
            int retval = InteropD3D.D3DDevice_BeginScene(this.cache.handle);
            if(!Common.Success(retval))
                throw new InvalidCallException(retval);
        }

        /// <summary>
        /// Only InvalidCall and OutOfVideoMemory are turned into exceptions here. Any other code,
        /// successful or not, returns normally without being reported.
        /// </summary>
        public void BeginStateBlock()
        {
            int retval = InteropD3D.D3DDevice_BeginStateBlock(this.cache.handle);
            switch((ResultCode)retval)
            {
                case ResultCode.InvalidCall:
                    throw new InvalidCallException(retval);
                case ResultCode.OutOfVideoMemory:
                    throw new OutOfVideoMemoryException(retval);
            }
        }

        /// <summary>
        /// Compares the code with Success exactly, not through Common.Success. The result is true
        /// only for that one value, and every other code, such as DeviceLost or DeviceNotReset,
        /// gives false.
        /// </summary>
        public bool CheckCooperativeLevel()
        {
            int retval = InteropD3D.D3DDevice_TestCooperativeLevel(this.cache.handle);
            if(retval == (int)ResultCode.Success)
                return true;
            return false;
        }

        /// <summary>
        /// Same test as the parameterless overload, but it hands back the code itself. A caller can
        /// then tell a lost device apart from one that is ready to be reset.
        /// </summary>
        public bool CheckCooperativeLevel(out ResultCode result)
        {
            result = (ResultCode)InteropD3D.D3DDevice_TestCooperativeLevel(this.cache.handle);
            if(result == ResultCode.Success)
                return true;
            return false;
        }

       /// <summary>
       /// Automatically clears the entire render target depending
       /// on the clear flags.
       /// </summary>
        public void Clear(ClearFlags flags, Color color, float zdepth, int stencil)
        {
            // Builds one rectangle that covers the whole of render target 0 and clears only inside
            // it. For an 800x600 target this gives Rectangle(0, 0, 800, 600), sent as a
            // one-element array. Slot 0 of the cached render targets must hold a surface, or
            // reading its Description fails.
            Rectangle rect;

            {
                // The target comes from the cached render-target table, not from a native query.
                // It reflects the last successful SetRenderTarget call for index 0.
                Surface target = (this.cache as DeviceCache).renderTargets[0];
                rect = new Rectangle(0, 0, target.Description.Width, target.Description.Height);
            }
            this.Clear(flags, color.ToArgb(), zdepth, stencil, new Rectangle[]{rect});
        }

        /// <summary>
        /// Converts the colour with ToArgb and passes the rectangle array through unchanged,
        /// including null, to the integer-colour overload.
        /// </summary>
        public void Clear(ClearFlags flags, Color color, float zdepth, int stencil, Rectangle[] rect)
        {
            this.Clear(flags,  color.ToArgb(), zdepth, stencil, rect);
        }

        /// <summary>
        /// Clears the rectangles of the render target, depth and stencil buffers named by the flags;
        /// a null or empty array clears them whole. The colour is an ARGB integer.
        /// </summary>
        public void Clear(ClearFlags flags, int color, float zdepth, int stencil, Rectangle[] rect)
        {
            int retval;
            unsafe
            {
                // Under C# fixed rules, a null or zero-length array yields a null pointer. A count
                // of 0 with a null pointer is what asks the native call to clear the whole
                // targets.
                fixed (Rectangle* pRect = rect)
                {
                    // The rectangle count is 0 for a null array and the array length otherwise;
                    // for example, two rectangles give a count of 2. The flags, colour and stencil
                    // are reinterpreted bit for bit as unsigned values.
                    retval = InteropD3D.D3DDevice_Clear(this.cache.handle, (uint)(rect == null ? 0 : rect.Length), pRect,
                                                        (uint)flags, (uint)color, zdepth, (uint)stencil);
                }
            }
            // InvalidCall gets its own exception type. Any other failure is reported with the text
            // from TranslateResultCode behind an "Internal: " prefix.
            if (retval == (int)ResultCode.InvalidCall)
                throw new InvalidCallException(retval);
            if (!Common.Success(retval))
                throw new D3DUTException("Internal: " + Common.TranslateResultCode(retval));
        }

        /// <summary>
        /// Converts the Color with ToArgb and defers to the integer overload.
        /// </summary>
        public void ColorFill(Surface surface, Rectangle rect, Color color)
        {
            this.ColorFill(surface, rect, color.ToArgb());
        }

        public void ColorFill(Surface surface, Rectangle rect, int color)
        {
            // The rectangle is passed by reference, but it is the method's own by-value copy, so
            // the caller's Rectangle is never changed by the native side.
            int retval = InteropD3D.D3DDevice_ColorFill(this.cache.handle, surface.Handle, ref rect, (uint)color);
            if(retval ==  (int)ResultCode.InvalidCall)
                throw new InvalidCallException(retval);
            if(!Common.Success(retval))
                throw new D3DUTException("Internal: " + Common.TranslateResultCode(retval));
        }



        /// <summary>
        /// The depth format is cast numerically to Interop.Format, so the two enums must share
        /// their underlying values. The boolean goes through Common.BoolToInt, and the final
        /// pointer argument is always zero.
        /// </summary>
        public Surface CreateDepthStencilSurface(int width, int height, DepthFormat format,
                                                 MultiSampleType multiSample, int multiSampleQuality,
                                                 bool discard)
        {
            IntPtr surface = IntPtr.Zero;
            Interop.Format f = (Interop.Format)format;
            int retval = InteropD3D.D3DDevice_CreateDepthStencilSurface(this.cache.handle, (uint)width, (uint)height,
                                                                        f, multiSample, (uint)multiSampleQuality, 
                                                                        Common.BoolToInt(discard), 
                                                                        ref surface, IntPtr.Zero);
            // Known failure codes map to dedicated exceptions. OutOfMemory becomes the framework's
            // OutOfMemoryException, which carries no result code.
            switch ((ResultCode)retval)
            {
                case ResultCode.OutOfMemory:
                    throw new OutOfMemoryException();
                case ResultCode.OutOfVideoMemory:
                    throw new OutOfVideoMemoryException(retval);
                case ResultCode.NotAvailable:
                    throw new NotAvailableException(retval);
                case ResultCode.InvalidCall:
                    throw new InvalidCallException(retval);
            }
            // Any remaining non-success code, one the switch did not name, ends up here with its
            // translated text.
            if (!Common.Success(retval))
            {
                throw new D3DUTException("Internal: " + Common.TranslateResultCode(retval));
            }
            // The new native surface is registered with this device's cache through
            // SurfaceCache.FromHandle, so the returned wrapper is tied to this device.
            return new Surface(SurfaceCache.FromHandle(this.cache as DeviceCache, surface));
        }

        /// <summary>
        /// Format and pool are both cast by numeric value to their interop enums before the native
        /// call. The final pointer argument is zero.
        /// </summary>
        public Surface CreateOffscreenPlainSurface(int width, int height, Format format, Pool pool)
        {
            IntPtr surface = IntPtr.Zero;
            Interop.Format f = (Interop.Format)format;
            Interop.Pool p = (Interop.Pool)pool;
            int retval = InteropD3D.D3DDevice_CreateOffscreenPlainSurface(this.cache.handle, (uint)width, (uint)height,
                                                                           f, p, ref surface, IntPtr.Zero);
            if (retval ==  (int)ResultCode.InvalidCall)
                throw new InvalidCallException(retval);
            if (!Common.Success(retval))
            {
                throw new D3DUTException("Internal: " + Common.TranslateResultCode(retval));
            }
            return new Surface(SurfaceCache.FromHandle(this.cache as DeviceCache, surface));
        }

        /// <summary>
        /// Same pattern as CreateDepthStencilSurface, except that the lockable flag is turned into
        /// 1 or 0 inline.
        /// </summary>
        public Surface CreateRenderTarget(int width, int height, Format format, 
                                          MultiSampleType multiSample, int multiSampleQuality,
                                          bool lockable)
        {
            Interop.Format f = (Interop.Format)format;
            IntPtr surface = IntPtr.Zero;
            int retval = InteropD3D.D3DDevice_CreateRenderTarget(this.cache.handle, (uint)width, (uint)height, f,
                                                                 multiSample, (uint)multiSampleQuality, lockable?1:0, ref
                                                                 surface, IntPtr.Zero);
            switch ((ResultCode)retval)
            {
                case ResultCode.OutOfMemory:
                    throw new OutOfMemoryException();
                case ResultCode.OutOfVideoMemory:
                    throw new OutOfVideoMemoryException(retval);
                case ResultCode.NotAvailable:
                    throw new NotAvailableException(retval);
                case ResultCode.InvalidCall:
                    throw new InvalidCallException(retval);
            }
            return new Surface(SurfaceCache.FromHandle(this.cache as DeviceCache, surface));

        }

        /// <summary>
        /// The patch handle is reinterpreted as unsigned, so a negative int reaches the native side
        /// as a large value.
        /// </summary>
        public void DeletePatch(int handle)
        {
            int retval = InteropD3D.D3DDevice_DeletePatch(this.cache.handle, (uint)handle);
            if (retval ==  (int)ResultCode.InvalidCall)
                throw new InvalidCallException(retval);
            if (!Common.Success(retval))
            {
                throw new D3DUTException("Internal: " + Common.TranslateResultCode(retval));
            }
        }


        /// <summary>
        /// Draws a primitive from a buffer source, using an index
        /// buffer to reference vertices in the vertex buffer.
        /// 
        /// The stream at 0, the vertex format, and the index format
        /// must all be set before rendering.  This is done by calling:
        /// 1) Device.SetStreamSource(0/***, VertexBuffer instance, ... ***/);
        /// 2) Device.VertexFormat = VertexFormats.***;
        /// 3) Device.Indices = IndexBuffer instance
        /// 
        /// To render indexed primitives from user memory, use Device.DrawIndexedUserPrimitives.
        /// </summary>
        /// <param name="primitiveType">What to render.</param>
        /// <param name="baseVertex">Offset from the start of the vertex buffer to the first vertex.</param>
        /// <param name="minVertexIndex">Minimum index value for vertices in the buffer.</param>
        /// <param name="numVertices">number of vertices used from the buffer.</param>
        /// <param name="startIndex">Index value to start reading vertices from the buffer.</param>
        /// <param name="primCount">Number of primitives to render.</param>
        public void DrawIndexedPrimitives(
            PrimitiveType primitiveType, 
            int baseVertex, 
            int minVertexIndex, 
            int numVertices, 
            int startIndex, 
            int primCount
            )
        {
            // The cast's result is used for the handle. The draw relies on the stream source, FVF
            // and index buffer already bound on the native device.
            DeviceCache device = this.cache as DeviceCache;

            // baseVertex stays signed, while the other counts are cast to uint. A negative
            // minVertexIndex of -1, for example, arrives as 4294967295.
            int retval = InteropD3D.D3DDevice_DrawIndexedPrimitive(
                device.handle, 
                primitiveType, 
                baseVertex,
                (uint)minVertexIndex, 
                (uint)numVertices, 
                (uint)startIndex, 
                (uint)primCount
                );
            // Every failure, whatever its code, is reported as an InvalidCallException carrying
            // the raw code.
            if (!Common.Success(retval))
            {
                throw new InvalidCallException(retval);
            }
        }

        
        /// <summary>
        /// Copies the indicated index data and vertex data, in the info that is to be rendered
        /// into internal D3D structures.
        /// </summary>
        /// <param name="primitiveType">What to render.</param>
        /// <param name="minVertexIndex">Minimum vertex index.</param>
        /// <param name="numVertexIndices">Number of vertices.</param>
        /// <param name="primitiveCount">Number of primitives to render.</param>
        /// <param name="indexData">Indices used to offset into the vertex data. This is in the "format"
        /// given by the next parameter.  If it is true, the array is an array of short, else
        /// the array is of int.  It is recommended that 16bit indices be used when possible</param>
        /// <param name="sixteenBitIndices">Indicates that the array is to be considered 16bit indices</param>
        /// <param name="vertexStreamZeroData">The source data being copied from indexed by the 
        /// first argument, and strideSize bytes will be copied starting where the indexing says
        /// to.</param>
        public void DrawIndexedUserPrimitives(
            PrimitiveType primitiveType,
            int minVertexIndex,
            int numVertexIndices,
            int primitiveCount,
            object indexData,
            bool sixteenBitIndices,
            object vertexStreamZeroData
            )
        {
            DeviceCache device = this.cache as DeviceCache;
            // The flag chooses between 16- and 32-bit index formats. indexData must be an array
            // whose element size matches, such as short[] with true and int[] with false, or the
            // native side reads the indices at the wrong width.
            Interop.Format indexFormat = sixteenBitIndices?Interop.Format.Index16:Interop.Format.Index32;

            // Pinning stops the garbage collector from moving the vertex array while native code
            // reads it through a raw pointer. GCHandle.Alloc with Pinned throws for objects that
            // are not blittable.
            GCHandle gch = GCHandle.Alloc(vertexStreamZeroData, GCHandleType.Pinned);
            IntPtr vsZeroData = gch.AddrOfPinnedObject();

            GCHandle indexGch;
            try
            {
                // The index array is pinned second. If this pin fails, the catch block below
                // releases the vertex pin before rethrowing, so no handle is left allocated.
                indexGch = GCHandle.Alloc(indexData, GCHandleType.Pinned);
            }
            catch
            {
                // the vertex array is unpinned when the index array cannot be pinned
                gch.Free();
                throw;
            }
            IntPtr indexDataPtr = indexGch.AddrOfPinnedObject();

            // The vertex stride comes from the cached VertexFormat, so that property must describe
            // the layout of vertexStreamZeroData before this call.
            int retval = InteropD3D.D3DDevice_DrawIndexedPrimitiveUP(
                device.handle,
                primitiveType,
                (uint)minVertexIndex,
                (uint) numVertexIndices,
                (uint)primitiveCount,
                indexDataPtr,
                indexFormat,
                vsZeroData,
                (uint)Common.FVFStride(device.vertexFormat)
                );

            // unpin our arrays
            gch.Free();
            // Both pins are released before the result is examined, so a failing draw does not
            // leave pinned arrays behind.
            indexGch.Free();

            // InvalidCall becomes InvalidCallException; any other failure becomes a D3DUTException
            // with translated text.
            if (retval == (int)ResultCode.InvalidCall)
                throw new InvalidCallException(retval);
            if (!Common.Success(retval))
            {
                throw new D3DUTException("Internal: " + Common.TranslateResultCode(retval));
            }
        }

        /// <summary>
        /// Renders from the active data source.  The source must be
        /// set by one of the SetStreamSource methods before calling
        /// this function.
        /// </summary>
        /// <param name="primitiveType">What is to be drawn.</param>
        /// <param name="startVertex">Where to start drawing in the vertex buffer.</param>
        /// <param name="primitiveCount">Number of primitives to render.</param>
        public void DrawPrimitives(
            PrimitiveType primitiveType,
            int startVertex, 
            int primitiveCount)
        {
            // Draws from whatever stream source is currently bound on the native device. The
            // cached stream table is not consulted here.
            DeviceCache device = this.cache as DeviceCache;
            int retval = InteropD3D.D3DDevice_DrawPrimitive(device.handle,
                                                     primitiveType, 
                                                     (uint)startVertex, 
                                                     (uint)primitiveCount);
            if (retval ==  (int)ResultCode.InvalidCall)
                throw new InvalidCallException(retval);
            // Unlike most failures in this class, this one is passed to D3DUTException as the
            // numeric code rather than as translated text.
            if (!Common.Success(retval))
                throw new D3DUTException(retval);
        }

        /// <summary>
        /// Takes vertices straight from a managed array instead of a vertex buffer.
        /// </summary>
        public void DrawUserPrimitives(PrimitiveType primitiveType, Int32 primitiveCount, Object vertexStreamZeroData)
        {
            DeviceCache device = this.cache as DeviceCache;
            // The vertex data is pinned only for the duration of the native call.
            GCHandle gch = GCHandle.Alloc(vertexStreamZeroData, GCHandleType.Pinned);
            IntPtr vsZeroData = gch.AddrOfPinnedObject();
            // The stride comes from the cached VertexFormat, so that property must match the
            // element layout of the array.
            int retval = InteropD3D.D3DDevice_DrawPrimitiveUP(device.handle, 
                                                              primitiveType, (uint)primitiveCount, vsZeroData,
                                                              (uint)Common.FVFStride(device.vertexFormat));
            // The pin is released before the result is checked, so the handle is freed even when
            // the draw fails.
            gch.Free();
            if (retval ==  (int)ResultCode.InvalidCall)
                throw new InvalidCallException(retval);
            if (!Common.Success(retval))
            {
                throw new D3DUTException(retval);
            }
        }

        public void EndScene()
        {
            // Same error mapping as most calls here: InvalidCall gets its own type, and any other
            // failure becomes D3DUTException.
            int retval = InteropD3D.D3DDevice_EndScene(this.cache.handle);
            if (retval ==  (int)ResultCode.InvalidCall)
                throw new InvalidCallException(retval);
            if (!Common.Success(retval))
            {
                throw new D3DUTException("Internal: " + Common.TranslateResultCode(retval));
            }
        }

        /// <summary>
        /// Returns a wrapper registered in this device's cache through StateBlockCache.FromHandle,
        /// holding the handle that the native call wrote into block.
        /// </summary>
        public StateBlock EndStateBlock()
        {
            IntPtr block = IntPtr.Zero;
            int retval = InteropD3D.D3DDevice_EndStateBlock(this.cache.handle, ref block);
            if (retval ==  (int)ResultCode.InvalidCall)
                throw new InvalidCallException(retval);
            if (!Common.Success(retval))
            {
                throw new D3DUTException("Internal: " + Common.TranslateResultCode(retval));
            }
            return new StateBlock(StateBlockCache.FromHandle(this.cache as DeviceCache, block));
        }

        /// <summary>
        /// Only OutOfVideoMemory has a dedicated exception here; other failures carry translated
        /// text.
        /// </summary>
        public void EvictManagedResources()
        {
            int retval = InteropD3D.D3DDevice_EvictManagedResources(this.cache.handle);
            if(retval == (int)ResultCode.OutOfVideoMemory)
                throw new OutOfVideoMemoryException(retval);
            if(!Common.Success(retval))
            {
                throw new D3DUTException("Internal: " + Common.TranslateResultCode(retval));
            }
        }

        /// <summary>
        /// Queries the native device on every call and wraps the returned handle in a new Surface
        /// through SurfaceCache.FromHandle. The back-buffer type enum is cast numerically.
        /// </summary>
        public Surface GetBackBuffer(int swapChain, int backBuffer, BackBufferType backBufferType)
        {
            IntPtr surface = IntPtr.Zero;
            Interop.BackBufferType type = (Interop.BackBufferType)backBufferType;
            int retval = InteropD3D.D3DDevice_GetBackBuffer(this.cache.handle, (uint)swapChain, (uint)backBuffer, type, ref surface);
            if (retval ==  (int)ResultCode.InvalidCall)
                throw new InvalidCallException(retval);
            if (!Common.Success(retval))
            {
                throw new D3DUTException("Internal: " + Common.TranslateResultCode(retval));
            }
            return new Surface(SurfaceCache.FromHandle(this.cache as DeviceCache, surface));
        }

        /// <summary>
        /// Reads the cached texture table without a native query. The as-cast yields null both for
        /// an empty stage and for a stage holding another kind of texture.
        /// </summary>
        public CubeTexture GetCubeTexture(int stage)
        {
            DeviceCache device = this.cache as DeviceCache;

            return device.textures[stage] as CubeTexture;
        }

        /// <summary>
        /// Gets the frontbuffer of the swapchain indicated, and returns it in the surface
        /// given.  The surface must have the same width and height of the frontbuffer
        /// being grabbed.
        /// </summary>
        /// <param name="swapChain">Swap chain count</param>
        /// <param name="buffer">Surface to receive the frontbuffer contents.</param>
        public void GetFrontBufferData(int swapChain, Surface buffer)
        {
            // DeviceLost is reported separately, so a caller can respond to a lost device rather
            // than treat it as a bad argument.
            int retval = InteropD3D.D3DDevice_GetFrontBufferData(this.cache.handle, (uint)swapChain, buffer.Handle);
            switch ((ResultCode)retval)
            {
                case ResultCode.DeviceLost:
                    throw new DeviceLostException(retval);
                case ResultCode.InvalidCall:
                    throw new InvalidCallException(retval);
            }
            if (!Common.Success(retval))
            {
                throw new D3DUTException("Internal: " + Common.TranslateResultCode(retval));
            }
        }

        public GammaRamp GetGammaRamp(int swapChain)
        {
            // The native call fills this zero-initialised interop struct in place, and FromInterop
            // converts it into the public GammaRamp type.
            Interop.GammaRamp ramp = new Interop.GammaRamp();
            InteropD3D.D3DDevice_GetGammaRamp(this.cache.handle, (uint)swapChain, ref ramp);
            return GammaRamp.FromInterop(ramp);
        }

        public override int GetHashCode()
        {
            // Hashing the native handle gives every wrapper over the same cache, shallow copies
            // included, the same hash code.
            return this.cache.handle.GetHashCode();
        }

        public bool GetRenderStateBoolean(RenderStates state)
        {
            // Read from the cache's render-state manager, not from the native device.
            return (this.cache as DeviceCache).renderStates.GetBool((int)state);
        }

        public int GetRenderStateInt32(RenderStates state)
        {
            // Reads the same cached manager as the Boolean overload, but as an integer.
            return (this.cache as DeviceCache).renderStates.GetInt((int)state);
        }

        /// <summary>
        /// Gets the floating point value of an indicated render state.
        /// </summary>
        /// <param name="state">Render state to get.</param>
        /// <returns>Floating point representation of the render state.</returns>
        public float GetRenderStateSingle(RenderStates state)
        {
            // Same cached lookup, interpreted as a float.
            DeviceCache device = this.cache as DeviceCache;
            return device.renderStates.GetFloat((int)state);
        }

        public Surface GetRenderTarget(int renderTargetIndex)
        {
            DeviceCache device = this.cache as DeviceCache;
            // Hands out a shallow copy of the cached surface. A caller who disposes it leaves the
            // wrapper that the cache holds for this index untouched.
            return device.renderTargets[renderTargetIndex].CreateShallowCopy() as Surface;
        }

        public bool GetSamplerStageStateBoolean(int stage, SamplerStageStates state)
        {
            // Sampler states are cached per stage; stage selects the manager and state the entry
            // within it.
            return (this.cache as DeviceCache).samplerStates[stage].GetBool((int)state);
        }

        /// <summary>
        /// Same per-stage cached lookup, read as an integer.
        /// </summary>
        public int GetSamplerStageStateInt32(int stage, SamplerStageStates state)
        {
            return (this.cache as DeviceCache).samplerStates[stage].GetInt((int)state);
        }

        /// <summary>
        /// Same per-stage cached lookup, read as a float.
        /// </summary>
        public float GetSamplerStageStateSingle(int stage, SamplerStageStates state)
        {
            return (this.cache as DeviceCache).samplerStates[stage].GetFloat((int)state);
        }

        public int GetStreamSourceFrequency(int streamNumber)
        {
            uint divider = 0;
            // Unlike the sampler and texture getters, this one asks the native device. The divider
            // arrives as an unsigned value and is returned reinterpreted as int.
            int retval = InteropD3D.D3DDevice_GetStreamSourceFreq(this.cache.handle, (uint)streamNumber, ref divider);
            if (retval == (int)ResultCode.InvalidCall)
                throw new InvalidCallException(retval);
            if (!Common.Success(retval))
            {
                throw new D3DUTException("Internal: " + Common.TranslateResultCode(retval));
            }
            return (int)divider;
        }

        /// <summary>
        /// Returns the BaseTexture object for the indicated texture stage.
        /// </summary>
        /// <param name="stage"> Texture stage to check, valid values [0, 7].</param>
        /// <returns> The base texture object for the indicated stage stored in a texture
        /// object, or null if the stage is not set.</returns>
        public Texture GetTexture(int stage)
        {
            DeviceCache device = this.cache as DeviceCache;
            // The as-cast returns null when the stage holds a cube texture or any other
            // non-Texture type, as well as when it is empty.
            return device.textures[stage] as Texture;
        }

        public bool GetTextureStageStateBoolean(int stage, TextureStageStates state)
        {
            // Texture stage states come from the cache's per-stage managers, not from a native
            // query.
            return (this.cache as DeviceCache).textureStates[stage].GetBool((int)state);
        }

        public int GetTextureStageStateInt32(int stage, TextureStageStates state)
        {
            // Same per-stage cached lookup, read as an integer.
            return (this.cache as DeviceCache).textureStates[stage].GetInt((int)state);
        }

        public float GetTextureStageStateSingle(int stage, TextureStageStates state)
        {
            // Same per-stage cached lookup, read as a float.
            return (this.cache as DeviceCache).textureStates[stage].GetFloat((int)state);
        }

        public Matrix GetTransform(TransformType state)
        {
            DeviceCache device = this.cache as DeviceCache;
            // Uses the cached Transforms indexer, which is the same collection the Transform
            // property exposes.
            return device.transforms[state];
        }

        /// <summary>
        /// Boolean constants travel as one int per register, so a separate int buffer is read and
        /// then folded into a bool array.
        /// </summary>
        public bool[] GetVertexShaderBooleanConstant(int startRegister, int constantCount)
        {
            bool[] temp = new bool[constantCount];

            unsafe
            {
                int[] booleanConstants = new int[constantCount];
                int retval;

                // Taking the address of element 0 means constantCount must be at least 1; with 0
                // the index throws before any native call.
                fixed(int *pBooleanConstants = &booleanConstants[0])
                {
                    retval = InteropD3D.D3DDevice_GetVertexShaderConstantB(this.cache.handle, (uint)startRegister,
                                                                           pBooleanConstants, (uint)constantCount);
                }

                if (retval == (int)ResultCode.InvalidCall)
                    throw new InvalidCallException(retval);
                if (!Common.Success(retval))
                {
                    throw new D3DUTException("Internal: " + Common.TranslateResultCode(retval));
                }
                for (int i = 0; i < constantCount; i++)
                {
                    // Any nonzero int counts as true; for example, native values {0, 1, 5} become
                    // {false, true, true}.
                    temp[i] = (booleanConstants[i] == 0) ? false : true;
                }
                
            }

            return temp;
        }

        /// <summary>
        /// The returned array holds constantCount ints, but the native side is asked for
        /// constantCount / 4 registers of four ints each.
        /// </summary>
        public int[] GetVertexShaderInt32Constant(int startRegister, int constantCount)
        {
            int[] temp;
            unsafe
            {
                temp = new int[constantCount];
                int retval;

                fixed (int* pIntConstant = &temp[0])
                {
                    // Integer division truncates: a constantCount of 8 requests 2 registers and
                    // fills all 8 ints, while 6 requests 1 register, filling 4 ints and leaving
                    // the last 2 at zero.
                    retval = InteropD3D.D3DDevice_GetVertexShaderConstantI(this.cache.handle, (uint)startRegister,
                                                                           pIntConstant, (uint)constantCount / 4);
                }
                if (retval == (int)ResultCode.InvalidCall)
                    throw new InvalidCallException(retval);
                if (!Common.Success(retval))
                {
                    throw new D3DUTException("Internal: " + Common.TranslateResultCode(retval));
                }    
            }
            return temp;
        }

        public float[] GetVertexShaderSingleConstant(int startRegister, int constantCount)
        {
            float[] temp = new float[constantCount];

            unsafe
            {
                int retval;

                // constantCount counts floats, four to a register, as the Set overloads do; it must
                // be at least 1 for the address of element 0 to exist.
                fixed (float* pFloats = &temp[0])
                {
                    // For example, a constantCount of 16 reads 4 registers starting at
                    // startRegister, filling all 16 floats of the result.
                    retval = InteropD3D.D3DDevice_GetVertexShaderConstantF(this.cache.handle, (uint)startRegister,
                                                                           pFloats, (uint)constantCount / 4);
                }
                if (retval == (int)ResultCode.InvalidCall)
                    throw new InvalidCallException(retval);
                if (!Common.Success(retval))
                {
                    throw new D3DUTException("Internal: " + Common.TranslateResultCode(retval));
                }
            }

            return temp;
        }

        public void Present()
        {
            // The four pointer arguments are all zero, which asks for the whole back buffer to be
            // shown in the device's own window with no dirty region.
            int retval = InteropD3D.D3DDevice_Present(this.cache.handle, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
            switch((ResultCode)retval)
            {
                case ResultCode.DeviceLost:
                    throw new DeviceLostException(retval);
                case ResultCode.InvalidCall:
                    throw new InvalidCallException(retval);
                // DeviceNotReset is reported with the same DeviceLostException as DeviceLost, so
                // callers see both states as one kind of loss.
                case ResultCode.DeviceNotReset:
                    throw new DeviceLostException(retval);
                case ResultCode.DriverInternalError:
                    throw new DriverInternalErrorException(retval);
            }
            if (!Common.Success(retval))
            {
                throw new D3DUTException("Internal: " + Common.TranslateResultCode(retval));
            }
        }

        /// <summary>
        /// Order matters: resources drop their device-bound state first, lost-device listeners are
        /// told next, and only then is the cache reset.
        /// </summary>
        internal void PreReset()
        {
            DeviceCache device = this.cache as DeviceCache;

            // Let all our auto-managed resources know that they should release
            // any unmanaged resources.
            foreach (IAutoResource res in device.autoResources.Values)
            {
                res.OnLostDevice();
            }

            // tell the device we're preparing to reset
            device.OnDeviceLost(this);

            // After the cache is reset, a full collection is forced and pending finalizers are
            // awaited. Finalizers of wrappers that are no longer referenced then run now, not
            // after the reset.
            device.ResetCache();
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        /// <summary>
        /// Must follow PreReset: it refills the cache that PreReset reset and then lets resources
        /// and listeners rebuild on the reset device.
        /// </summary>
        internal void PostReset()
        {
            DeviceCache device = this.cache as DeviceCache;

            // Defaults are restored before any resource is told about the reset, so OnResetDevice
            // handlers see the default cache state.
            device.SetCacheDefaults();

            foreach (IAutoResource res in device.autoResources.Values)
            {
                res.OnResetDevice();
            }

            // Listeners are notified last, after every auto-managed resource has been restored.
            device.OnDeviceReset(this);
        }

        /// <summary>
        /// Boolean constants are sent one int per register. Each bool becomes 1 or 0, and the
        /// register count equals the array length.
        /// </summary>
        public void SetPixelShaderConstant(int startRegister, bool[] constantData)
        {
            unsafe
            {
                int[] booleanConstants = new int[constantData.Length];
                for (int i = 0; i < constantData.Length; i++)
                    booleanConstants[i] = constantData[i] ? 1 : 0;

                int retval;
                // The array must contain at least one element, because element 0 is addressed
                // directly.
                fixed (int* pHandle = &booleanConstants[0])
                {
                    retval = InteropD3D.D3DDevice_SetPixelShaderConstantB(this.cache.handle, (uint)startRegister,
                                                                           pHandle, (uint)constantData.Length);
                }
                if (retval == (int)ResultCode.InvalidCall)
                    throw new InvalidCallException(retval);
                if (!Common.Success(retval))
                {
                    throw new D3DUTException("Internal: " + Common.TranslateResultCode(retval));
                }
            }            
        }

        /// <summary>
        /// The register count is the array length divided by 4; for example, 8 ints set 2
        /// registers, and leftover ints beyond a multiple of 4 are not sent.
        /// </summary>
        public void SetPixelShaderConstant(int startRegister, int[] constantData)
        {
            unsafe
            {
                int retval;
                fixed (int* pHandle = &constantData[0])
                {
                    retval = InteropD3D.D3DDevice_SetPixelShaderConstantI(this.cache.handle, (uint)startRegister,
                                                                           pHandle, (uint)constantData.Length / 4);
                }
                if (retval == (int)ResultCode.InvalidCall)
                    throw new InvalidCallException(retval);
                if (!Common.Success(retval))
                {
                    throw new D3DUTException("Internal: " + Common.TranslateResultCode(retval));
                }
            }
        }

        /// <summary>
        /// Same four-per-register rule for floats: 12 floats set 3 registers starting at
        /// startRegister.
        /// </summary>
        public void SetPixelShaderConstant(int startRegister, float[] constantData)
        {
            unsafe
            {
                int retval;
                fixed (float* pHandle = &constantData[0])
                {
                    retval = InteropD3D.D3DDevice_SetPixelShaderConstantF(this.cache.handle, (uint)startRegister,
                                                                           pHandle, (uint)constantData.Length / 4);
                }
                if (retval == (int)ResultCode.InvalidCall)
                    throw new InvalidCallException(retval);
                if (!Common.Success(retval))
                {
                    throw new D3DUTException("Internal: " + Common.TranslateResultCode(retval));
                }
            }
        }

        /// <summary>
        /// Reads straight from the stream's memory at its current Position, one int per Boolean
        /// register.
        /// </summary>
        public void SetPixelShaderConstantBoolean(int startRegister, GraphicsStream constantData, int numberRegisters)
        {
            unsafe
            {
                int retval;
                int* pHandle = (int*)((byte*)constantData.InternalDataPointer + constantData.Position);
                retval = InteropD3D.D3DDevice_SetPixelShaderConstantB(this.cache.handle, (uint)startRegister,
                                                                       pHandle, (uint)numberRegisters);
                // Position moves 4 bytes per register, so 3 registers advance it by 12. This
                // happens before the result is checked, so the stream moves forward even when the
                // call fails.
                constantData.Position += 4 * numberRegisters;
                if (retval == (int)ResultCode.InvalidCall)
                    throw new InvalidCallException(retval);
                if (!Common.Success(retval))
                {
                    throw new D3DUTException("Internal: " + Common.TranslateResultCode(retval));
                }
            }
        }

        /// <summary>
        /// Here numberRegisters is effectively a count of ints: the native call receives
        /// numberRegisters / 4 registers, and the stream advances 4 bytes per int.
        /// </summary>
        public void SetPixelShaderConstantInt32(int startRegister, GraphicsStream constantData, int numberRegisters)
        {
            unsafe
            {
                int retval;
                int* pHandle = (int*)((byte*)constantData.InternalDataPointer + constantData.Position);
                retval = InteropD3D.D3DDevice_SetPixelShaderConstantI(this.cache.handle, (uint)startRegister,
                                                                       pHandle, (uint)numberRegisters / 4);
                // For example, a numberRegisters of 8 sets 2 four-int registers and moves Position
                // forward by 32 bytes, exactly the 8 ints consumed.
                constantData.Position += 4 * numberRegisters;
                if (retval == (int)ResultCode.InvalidCall)
                    throw new InvalidCallException(retval);
                if (!Common.Success(retval))
                {
                    throw new D3DUTException("Internal: " + Common.TranslateResultCode(retval));
                }
            }
        }

        /// <summary>
        /// Same layout as the Int32 stream overload, with float data: numberRegisters counts
        /// floats, and numberRegisters / 4 registers are set.
        /// </summary>
        public void SetPixelShaderConstantSingle(int startRegister, GraphicsStream constantData, int numberRegisters)
        {
            unsafe
            {
                int retval;
                float* pHandle = (float*)((byte*)constantData.InternalDataPointer + constantData.Position);
                retval = InteropD3D.D3DDevice_SetPixelShaderConstantF(this.cache.handle, (uint)startRegister,
                                                                       pHandle, (uint)numberRegisters / 4);
                // For example, a numberRegisters of 12 sets 3 registers and advances Position by
                // 48 bytes, whether or not the native call succeeds.
                constantData.Position += 4 * numberRegisters;
                if (retval == (int)ResultCode.InvalidCall)
                    throw new InvalidCallException(retval);
                if (!Common.Success(retval))
                {
                    throw new D3DUTException("Internal: " + Common.TranslateResultCode(retval));
                }
            }
        }

        public void SetRenderState(RenderStates state, bool value)
        {
            DeviceCache device = this.cache as DeviceCache;
            // Writes through the cache's render-state manager; this method makes no direct native
            // call.
            device.renderStates.Set((int)state, value);
        }

        public void SetRenderState(RenderStates state, int value)
        {
            DeviceCache device = this.cache as DeviceCache;
            // Same route through the cached manager, with an integer value.
            device.renderStates.Set((int)state, value);
        }

        /// <summary>
        /// Sets the floating point value of an indicated render state.
        /// </summary>
        /// <param name="state"> Render state to set.</param>
        /// <param name="value">Value to set the render state to.</param>
        public void SetRenderState(RenderStates state, float value)
        {
            DeviceCache device = this.cache as DeviceCache;
            device.renderStates.Set((int)state, value);
        }

        /// <summary>
        /// The native binding is attempted first. Only on success is the previously cached wrapper
        /// for this index disposed and replaced.
        /// </summary>
        public void SetRenderTarget(int renderTargetIndex, Surface renderTarget)
        {
            DeviceCache device = this.cache as DeviceCache;
            int retval = InteropD3D.D3DDevice_SetRenderTarget(device.handle, renderTargetIndex, renderTarget.Handle);
            if (!Common.Success(retval))
            {
                throw new InvalidCallException(Common.TranslateResultCode(retval));
            }
            if (device.renderTargets[renderTargetIndex] != null)
            {
                device.renderTargets[renderTargetIndex].Dispose();
            }
            // The cache stores its own shallow copy, so disposing the caller's surface later does
            // not disturb what GetRenderTarget and Clear read.
            device.renderTargets[renderTargetIndex] = renderTarget.CreateShallowCopy() as Surface;
        }

        /// <summary>
        /// Sampler states are written through the cache's per-stage manager rather than directly to
        /// the native device.
        /// </summary>
        public void SetSamplerState(int stage, SamplerStageStates state, bool value)
        {
            (this.cache as DeviceCache).samplerStates[stage].Set((int)state, value);
        }

        /// <summary>
        /// Same per-stage route, with an integer value.
        /// </summary>
        public void SetSamplerState(int stage, SamplerStageStates state, int value)
        {
            (this.cache as DeviceCache).samplerStates[stage].Set((int)state, value);
        }

        /// <summary>
        /// Same per-stage route, with a float value.
        /// </summary>
        public void SetSamplerState(int stage, SamplerStageStates state, float value)
        {
            (this.cache as DeviceCache).samplerStates[stage].Set((int)state, value);
        }

        public void SetStreamSource(int streamNumber, VertexBuffer streamData, int offsetInBytes)
        {
            // The stride is derived from the buffer's own vertex format through Common.FVFStride,
            // so the buffer must have been created with a vertex format.
            this.SetStreamSource(streamNumber, streamData, offsetInBytes, 
                                 Common.FVFStride(streamData.Description.VertexFormat));
        }

        public void SetStreamSource(int streamNumber, VertexBuffer streamData, int offsetInBytes,
                                    int stride)
        {
            DeviceCache device = this.cache as DeviceCache;
            // offsetInBytes and stride are both byte counts and are cast to uint. The native
            // binding happens before the cached stream table is touched.
            int retval = InteropD3D.D3DDevice_SetStreamSource(device.handle, (uint)streamNumber, streamData.Handle,
                                                          (uint)offsetInBytes, (uint)stride);
            if (!Common.Success(retval))
            {
                throw new InvalidCallException(Common.TranslateResultCode(retval));
            }

            if (device.streamSources[streamNumber] != null)
            {
                device.streamSources[streamNumber].Dispose();
            }
            // Same ownership pattern as render targets: the old cached wrapper has been disposed,
            // and the cache now keeps its own shallow copy of the new buffer.
            device.streamSources[streamNumber] = streamData.CreateShallowCopy() as VertexBuffer;

        }

        public void SetStreamSourceFrequency(int streamNumber, int divider)
        {
            // Sent straight to the native device; the divider is not cached, which is why
            // GetStreamSourceFrequency queries natively.
            int retval = InteropD3D.D3DDevice_SetStreamSourceFreq(this.cache.handle, (uint)streamNumber, (uint)divider);
            if (retval == (int)ResultCode.InvalidCall)
                throw new InvalidCallException(retval);
            if (!Common.Success(retval))
            {
                throw new D3DUTException("Internal: " + Common.TranslateResultCode(retval));
            }
        }

        public void SetTexture(int stage, BaseTexture texture)
        {
            DeviceCache device = this.cache as DeviceCache;
            // A null texture passes a zero handle, which unbinds the stage on the native side.
            int retval = InteropD3D.D3DDevice_SetTexture(device.handle, (uint)stage, texture == null?IntPtr.Zero:texture.Handle);
            if (!Common.Success(retval))
            {
                throw new InvalidCallException(retval);
            }

            // After a successful bind, any wrapper previously cached for the stage is disposed
            // before the slot is overwritten.
            if (device.textures[stage] != null)
            {
                device.textures[stage].Dispose();
            }

            // A null texture leaves the slot null, so GetTexture and GetCubeTexture then return
            // null for that stage.
            if (texture != null)
            {
                device.textures[stage] = texture.CreateShallowCopy() as BaseTexture;
            }
            else
            {
                device.textures[stage] = null;
            }
        }

        /// <summary>
        /// Texture stage states go through the cache's per-stage managers, like sampler states.
        /// </summary>
        public void SetTextureStageState(int stage, TextureStageStates state, bool value)
        {
            (this.cache as DeviceCache).textureStates[stage].Set((int)state, value);
        }

        /// <summary>
        /// Same per-stage route, with an integer value.
        /// </summary>
        public void SetTextureStageState(int stage, TextureStageStates state, int value)
        {
            (this.cache as DeviceCache).textureStates[stage].Set((int)state, value);
        }

        /// <summary>
        /// Same per-stage route, with a float value.
        /// </summary>
        public void SetTextureStageState(int stage, TextureStageStates state, float value)
        {
            (this.cache as DeviceCache).textureStates[stage].Set((int)state, value);
        }

        public void SetTransform(TransformType state, Matrix matrix)
        {
            DeviceCache device = this.cache as DeviceCache;
            // Stored through the cached Transforms indexer, so GetTransform and the Transform
            // collection see the same value.
            device.transforms[state] = matrix;
        }

        /// <summary>
        /// Mirrors the pixel-shader Boolean overload: each bool becomes 1 or 0 in an int buffer,
        /// one per register, and the array must be non-empty.
        /// </summary>
        public void SetVertexShaderConstant(int startRegister, bool[] constantData)
        {
            unsafe
            {
                int[] booleanConstants = new int[constantData.Length];
                for (int i = 0; i < constantData.Length; i++)
                    booleanConstants[i] = constantData[i] ? 1 : 0;

                int retval;
                fixed (int* pHandle = &booleanConstants[0])
                {
                    retval = InteropD3D.D3DDevice_SetVertexShaderConstantB(this.cache.handle, (uint)startRegister,
                                                                           pHandle, (uint)constantData.Length);
                }
                if (retval == (int)ResultCode.InvalidCall)
                    throw new InvalidCallException(retval);
                if (!Common.Success(retval))
                {
                    throw new D3DUTException("Internal: " + Common.TranslateResultCode(retval));
                }
            }    
        }

        /// <summary>
        /// The register count is the length divided by 4; for example, 12 ints set 3 registers, and
        /// an array shorter than 4 sets none.
        /// </summary>
        public void SetVertexShaderConstant(int startRegister, int[] constantData)
        {
            unsafe
            {
                int retval;
                fixed (int* pHandle = &constantData[0])
                {
                    retval = InteropD3D.D3DDevice_SetVertexShaderConstantI(this.cache.handle, (uint)startRegister,
                                                                           pHandle, (uint)constantData.Length / 4);
                }
                if (retval == (int)ResultCode.InvalidCall)
                    throw new InvalidCallException(retval);
                if (!Common.Success(retval))
                {
                    throw new D3DUTException("Internal: " + Common.TranslateResultCode(retval));
                }
            }
        }

        /// <summary>
        /// Four floats per register: 16 floats set 4 registers beginning at startRegister.
        /// </summary>
        public void SetVertexShaderConstant(int startRegister, float[] constantData)
        {
            unsafe
            {
                int retval;
                fixed (float* pHandle = &constantData[0])
                {
                    retval = InteropD3D.D3DDevice_SetVertexShaderConstantF(this.cache.handle, (uint)startRegister,
                                                                           pHandle, (uint)constantData.Length / 4);
                }
                if (retval == (int)ResultCode.InvalidCall)
                    throw new InvalidCallException(retval);
                if (!Common.Success(retval))
                {
                    throw new D3DUTException("Internal: " + Common.TranslateResultCode(retval));
                }
            }
        }

        /// <summary>
        /// Reads numberRegisters ints from the stream's current position, one per register, then
        /// advances Position by 4 bytes each.
        /// </summary>
        public void SetVertexShaderConstantBoolean(int startRegister, GraphicsStream constantData, int numberRegisters)
        {
            unsafe
            {
                int retval;
                int* pHandle = (int*)((byte*)constantData.InternalDataPointer + constantData.Position);
                retval = InteropD3D.D3DDevice_SetVertexShaderConstantB(this.cache.handle, (uint)startRegister,
                                                                       pHandle, (uint)numberRegisters);
                constantData.Position += 4 * numberRegisters;
                if (retval == (int)ResultCode.InvalidCall)
                    throw new InvalidCallException(retval);
                if (!Common.Success(retval))
                {
                    throw new D3DUTException("Internal: " + Common.TranslateResultCode(retval));
                }
            }
        }

        /// <summary>
        /// As in the pixel-shader version, numberRegisters counts ints: 8 sets 2 registers and
        /// moves the stream 32 bytes.
        /// </summary>
        public void SetVertexShaderConstantInt32(int startRegister, GraphicsStream constantData, int numberRegisters)
        {
            unsafe
            {
                int retval;
                int* pHandle = (int*)((byte*)constantData.InternalDataPointer + constantData.Position);
                retval = InteropD3D.D3DDevice_SetVertexShaderConstantI(this.cache.handle, (uint)startRegister,
                                                                       pHandle, (uint)numberRegisters / 4);
                constantData.Position += 4 * numberRegisters;
                if (retval == (int)ResultCode.InvalidCall)
                    throw new InvalidCallException(retval);
                if (!Common.Success(retval))
                {
                    throw new D3DUTException("Internal: " + Common.TranslateResultCode(retval));
                }
            }
        }

        /// <summary>
        /// numberRegisters counts floats. The native call receives numberRegisters / 4 registers,
        /// and Position advances by 4 bytes per float whatever the result.
        /// </summary>
        public void SetVertexShaderConstantSingle(int startRegister, GraphicsStream constantData, int numberRegisters)
        {
            unsafe
            {
                int retval;
                float* pHandle = (float*)((byte*)constantData.InternalDataPointer + constantData.Position);
                retval = InteropD3D.D3DDevice_SetVertexShaderConstantF(this.cache.handle, (uint)startRegister,
                                                                       pHandle, (uint)numberRegisters / 4);
                constantData.Position += 4 * numberRegisters;
                if (retval == (int)ResultCode.InvalidCall)
                    throw new InvalidCallException(retval);
                if (!Common.Success(retval))
                {
                    throw new D3DUTException("Internal: " + Common.TranslateResultCode(retval));
                }
            }
        }

        /// <summary>
        /// If filter is linear or point, allows scaling.
        /// </summary>
        public void StretchRectangle(Surface sourceSurface, Rectangle sourceRectangle, Surface destSurface,
                                     Rectangle destRectangle, TextureFilter filter)
        {
            // The filter enum is cast numerically to the interop type. Both rectangles are passed
            // by reference, but they are the method's own by-value copies.
            Interop.TextureFilterType f = (Interop.TextureFilterType)filter;
            int retval = InteropD3D.D3DDevice_StretchRect(this.cache.handle, sourceSurface.Handle, ref sourceRectangle,
                                                          destSurface.Handle, ref destRectangle, f);
            if (retval == (int)ResultCode.InvalidCall)
                throw new InvalidCallException(retval);
            if (!Common.Success(retval))
            {
                throw new D3DUTException("Internal: " + Common.TranslateResultCode(retval));
            }
        }

        public void TestCooperativeLevel()
        {
            Trace.Fail("Not Implemented");
        }

        public void UpdateSurface(Surface sourceSurface, Rectangle sourceRect, Surface destinationSurface)
        {
            // Places the copied region at the top-left corner of the destination.
            this.UpdateSurface(sourceSurface, sourceRect, destinationSurface, new Point(0, 0));
        }

        public void UpdateSurface(Surface sourceSurface, Rectangle sourceRect, Surface destinationSurface, Point destPoint)
        {
            // The drawing Point is copied field by field into the interop POINT struct, which is
            // passed by reference to the native call.
            Interop.POINT interopDestPoint = new Interop.POINT();
            interopDestPoint.x = destPoint.X; interopDestPoint.y = destPoint.Y;
            int retval = InteropD3D.D3DDevice_UpdateSurface(this.cache.handle, sourceSurface.Handle, ref sourceRect,
                                                            destinationSurface.Handle, ref interopDestPoint);
            if (retval == (int)ResultCode.InvalidCall)
                throw new InvalidCallException(retval);
            if (!Common.Success(retval))
            {
                throw new D3DUTException("Internal: " + Common.TranslateResultCode(retval));
            }
        }

        public void UpdateSurface(Surface sourceSurface, Surface destinationSurface)
        {
            // The source rectangle covers the whole source surface; for example, a 256x128 surface
            // gives Rectangle(0, 0, 256, 128), placed at (0, 0).
            Rectangle srcRect = new Rectangle(0, 0, sourceSurface.Description.Width, sourceSurface.Description.Height);
            this.UpdateSurface(sourceSurface, srcRect, destinationSurface, new Point(0, 0));
        }

        public void UpdateSurface(Surface sourceSurface, Surface destinationSurface, Point destPoint)
        {
            // Same whole-surface source rectangle, placed at the caller's destination point.
            Rectangle srcRect = new Rectangle(0, 0, sourceSurface.Description.Width, sourceSurface.Description.Height);
            this.UpdateSurface(sourceSurface, srcRect, destinationSurface, destPoint);
        }


        #endregion

        #region Public Properties

        ///<summary>
        ///Retrieves the available texture memory for the device.
        ///</summary>
        public int AvailableTextureMemory
        {
            get
            {
                // Queried natively on every read; the value is the raw int returned by the native
                // call.
                return InteropD3D.D3DDevice_GetAvailableTextureMem(this.cache.handle);
            }
        }

        /// <summary>
        /// Gets or Sets the Depth Stencil Surface.
        /// </summary>
        public Surface DepthStencilSurface
        {
            get
            {
                // The caller gets a shallow copy, so disposing it leaves the cached depth-stencil
                // wrapper alive; null when none is set.
                DeviceCache device = this.cache as DeviceCache;
                return device.depthStencilRT == null ? null : device.depthStencilRT.CreateShallowCopy() as Surface;
            }
            // A null value unbinds the depth-stencil surface natively and clears the cached entry.
            // Otherwise the cache keeps its own shallow copy after disposing the old one.
            set
            {
                DeviceCache device = this.cache as DeviceCache;
                int retval = InteropD3D.D3DDevice_SetDepthStencilSurface(device.handle, value == null ? IntPtr.Zero : value.Handle);

                // The cache is touched only after the native call succeeds, so on failure the
                // previous depth-stencil wrapper stays cached.
                if (!Common.Success(retval))
                {
                    throw new InvalidCallException(Common.TranslateResultCode(retval));
                }

                if (device.depthStencilRT != null)
                {
                    device.depthStencilRT.Dispose();
                }

                if (value != null)
                {
                    device.depthStencilRT = value.CreateShallowCopy() as Surface;
                }
                else
                {
                    device.depthStencilRT = null;
                }
            }
        }

        /// <summary>
        /// Gets the capabilities of the device: its adapter, device type and limits.
        /// </summary>
        public Caps DeviceCaps
        {
            get
            {
                // Returns the capabilities stored in the cache; no native query is made.
                return (this.cache as DeviceCache).deviceCaps;
            }
        }

        public IndexBuffer Indices
        {
            get
            {
                DeviceCache device = this.cache as DeviceCache;
                // Hands out a shallow copy of the cached index buffer, so disposing the result
                // leaves the cached wrapper in place.
                return device.indexBuffer.CreateShallowCopy() as IndexBuffer;
            }
            set
            {
                DeviceCache device = this.cache as DeviceCache;
                // The native binding happens first, and the cache changes only after it succeeds.
                int retval = InteropD3D.D3DDevice_SetIndices(device.handle, value.Handle);
                if (!Common.Success(retval))
                {
                    throw new InvalidCallException(retval);
                }
                if (device.indexBuffer != null)
                {
                    device.indexBuffer.Dispose();
                }
                // The field is cleared right after the old wrapper is disposed, so it never refers
                // to a disposed wrapper while the new copy is being made.
                device.indexBuffer = null;
                device.indexBuffer = value.CreateShallowCopy() as IndexBuffer;
            }
        }

        /// <summary>
        /// Gets the lights collection for a device.  Since it is a collection,
        /// all its values are mutable, and do not need to be given back to the
        /// device after use.
        /// </summary>
        public LightsCollection Lights
        {
            get
            {
                DeviceCache cache = this.cache as DeviceCache;
                // Returns the cache's own collection rather than a copy, so changes made through
                // it persist on the device.
                return cache.lights;
            }
        }

        public Material Material
        {
            get
            {
                DeviceCache device = this.cache as DeviceCache;
                // Returns the material last stored by a successful set.
                return device.material;
            }
            set
            {
                // The native call receives the setter's own copy of the struct by reference. The
                // cache is updated only after the call succeeds.
                int retval = InteropD3D.D3DDevice_SetMaterial(this.cache.handle, ref value);
                if (!Common.Success(retval))
                {
                    throw new InvalidCallException(retval);
                }
                (this.cache as DeviceCache).material = value;
            }
        }

        public RenderStateManager RenderState
        {
            get
            {
                DeviceCache device = this.cache as DeviceCache;
                // Returns the live cached manager, the same one SetRenderState and the
                // GetRenderState methods use.
                return device.renderStates;
            }
        }

        public SamplerStateManagerCollection SamplerState
        {
            get
            {
                DeviceCache device = this.cache as DeviceCache;
                // Returns the live per-stage collection used by SetSamplerState and the
                // GetSamplerStageState methods.
                return device.samplerStates;
            }
        }

        public Rectangle ScissorRectangle
        {
            get
            {
                DeviceCache device = this.cache as DeviceCache;
                // Returns the rectangle cached by the last successful set.
                return device.scissorRect;
            }
            set
            {
                DeviceCache device = this.cache as DeviceCache;
                // Sent natively first; the cached rectangle is replaced only when the call
                // succeeds.
                int retval = InteropD3D.D3DDevice_SetScissorRect(this.cache.handle, ref value);
                if (!Common.Success(retval))
                {
                    throw new InvalidCallException(retval);
                }
                device.scissorRect = value;
            }
        }

        public TextureStateManagerCollection TextureState
        {
            get
            {
                DeviceCache device = this.cache as DeviceCache;
                // Returns the live per-stage collection used by SetTextureStageState and the
                // GetTextureStageState methods.
                return device.textureStates;
            }
        }

        /// <summary>
        /// Gets the transforms collection for a device.  Since it is a collection,
        /// all its values are mutable, and do not need to be given back to the
        /// device after use.
        /// </summary>
        public Transforms Transform
        {
            get
            {
                DeviceCache cache = this.cache as DeviceCache;
                // Returns the cache's own collection, the same one SetTransform and GetTransform
                // index into.
                return cache.transforms;
            }
        }

        public VertexFormats VertexFormat
        {
            get
            {
                DeviceCache device = this.cache as DeviceCache;
                // Returns the cached value, which DrawIndexedUserPrimitives and DrawUserPrimitives
                // use to compute their vertex stride.
                return device.vertexFormat;
            }
            set
            {
                DeviceCache device = this.cache as DeviceCache;
                // The cached format is written before the native SetFVF call, and the call
                // receives that cached value, reinterpreted as uint.
                device.vertexFormat = value;
                int retval = InteropD3D.D3DDevice_SetFVF(this.cache.handle, (uint)(int)device.vertexFormat);
                if (!Common.Success(retval))
                {
                    throw new InvalidCallException(retval);
                }
            }
        }

        #endregion

        #region Events
        /// <summary>
        /// Handlers are stored on the shared cache, so subscribing through any Device over that
        /// cache is the same as subscribing through this one. PreReset raises the lost notification
        /// through the cache.
        /// </summary>
        public event EventHandler DeviceLost
        {
            add
            {
                (this.cache as DeviceCache).DeviceLost += value;
            }
            remove
            {
                (this.cache as DeviceCache).DeviceLost -= value;
            }
        }

        /// <summary>
        /// Stored on the shared cache like DeviceLost. PostReset raises it through OnDeviceReset
        /// after the auto-managed resources have been restored.
        /// </summary>
        public event EventHandler DeviceReset
        {
            add
            {
                (this.cache as DeviceCache).DeviceReset += value;
            }
            remove
            {
                (this.cache as DeviceCache).DeviceReset -= value;
            }
        }
        #endregion

    }
}
