/*
 * Keeps a cache array of render-state values beside a native device and pushes each write to that
 * device through InteropD3D.D3DDevice_SetRenderState. Every public property turns a
 * RenderStateType member into an int index. Its setter goes to the bool, int or inherited float
 * overload of Set, and its getter reads the same index through GetBool, GetInt or GetFloat. Enum
 * values are cast to int and Color values are packed with ToArgb before they reach Set. The
 * constructor runs SetDefault once, with ignoreErrors raised, and later writes throw on a failed
 * call. The states array, the ignoreErrors flag and device.handle are shared by every writer.
 */
using Jaldefen.Graphics.D3DUT.Interop;

namespace Jaldefen.Graphics.D3DUT {
    /// <summary>
    /// Properties hold no state of their own. Each one reads and writes a single slot by index, so
    /// two properties on the same index, such as Ambient and AmbientColor or FogColor and
    /// FogColorValue, always report the same stored value. Apart from the casts and Color packing,
    /// the only logic is in SetDefault, the two Set overloads and the FogDensity range check.
    /// </summary>
    public sealed class RenderStateManager : StateManager {
        #region Construction
        /// <summary>
        /// Creating the manager sends every default in SetDefault to the native device, so after
        /// construction the cache and the device agree for each state listed there.
        /// </summary>
        internal RenderStateManager(DeviceCache device)
            : base(device, 255) {
                // This runs after the base constructor has returned, so states and device are
                // already assigned when the first Set inside SetDefault indexes the array and
                // reads device.handle.
                SetDefault();
        }
        #endregion

        /// <summary>
        /// Writes a fixed value for each render state, one Set call per state, so the cache starts
        /// from known values instead of whatever the device held. Native errors are not raised
        /// while this runs, so one rejected state does not stop the ones after it. A rejected state
        /// still keeps its default in the cache, because Set writes the cache before it calls the
        /// device.
        /// </summary>
        internal override void SetDefault() {
            // This must be set before the first Set call below. Otherwise any state the device
            // rejects would throw and leave the rest of the defaults unapplied.
            ignoreErrors = true;
            #region Default
            // A float literal cannot convert to int or bool, so this call binds to the inherited
            // float overload of Set instead of the two overloads declared in this class. The same
            // applies to every other float default below.
            Set((int)RenderStateType.D3DRS_POINTSCALE_A, 1.0f);
            // A bool literal picks the bool overload below, which stores 1 or 0 in the slot and
            // sends the same number to the device.
            Set((int)RenderStateType.D3DRS_POINTSCALEENABLE, false);
            Set((int)RenderStateType.D3DRS_POINTSPRITEENABLE, false);
            Set((int)RenderStateType.D3DRS_POINTSIZE_MIN, 1.0f);
            // Enum members are cast to int here, so the cache holds the enum's numeric code.
            // AmbientMaterialSource and the other ColorSource properties cast that code back when
            // they are read.
            Set((int)RenderStateType.D3DRS_EMISSIVEMATERIALSOURCE, (int)ColorSource.Material);
            Set((int)RenderStateType.D3DRS_AMBIENTMATERIALSOURCE, (int)ColorSource.Material);
            Set((int)RenderStateType.D3DRS_SPECULARMATERIALSOURCE, (int)ColorSource.Color2);
            Set((int)RenderStateType.D3DRS_DIFFUSEMATERIALSOURCE, (int)ColorSource.Color1);
            Set((int)RenderStateType.D3DRS_NORMALIZENORMALS, false);
            Set((int)RenderStateType.D3DRS_LOCALVIEWER, true);
            Set((int)RenderStateType.D3DRS_COLORVERTEX, false);
            // A plain 0 is written here instead of a FogMode member. FogVertexMode and
            // FogTableMode therefore read back (FogMode)0 until they are changed.
            Set((int)RenderStateType.D3DRS_FOGVERTEXMODE, 0);
            // Ambient and AmbientColor share this slot, so both start at 0 after construction.
            Set((int)RenderStateType.D3DRS_AMBIENT, 0);
            Set((int)RenderStateType.D3DRS_LIGHTING, true);
            Set((int)RenderStateType.D3DRS_CLIPPING, true);
            // Each of the sixteen wrap slots gets 0. The Wrap0 to Wrap15 properties read that back
            // as (WrapCoordinates)0.
            Set((int)RenderStateType.D3DRS_WRAP0, 0);
            Set((int)RenderStateType.D3DRS_WRAP1, 0);
            Set((int)RenderStateType.D3DRS_WRAP2, 0);
            Set((int)RenderStateType.D3DRS_WRAP3, 0);
            Set((int)RenderStateType.D3DRS_WRAP4, 0);
            Set((int)RenderStateType.D3DRS_WRAP5, 0);
            Set((int)RenderStateType.D3DRS_WRAP6, 0);
            Set((int)RenderStateType.D3DRS_WRAP7, 0);
            Set((int)RenderStateType.D3DRS_WRAP8, 0);
            Set((int)RenderStateType.D3DRS_WRAP9, 0);
            Set((int)RenderStateType.D3DRS_WRAP10, 0);
            Set((int)RenderStateType.D3DRS_WRAP11, 0);
            Set((int)RenderStateType.D3DRS_WRAP12, 0);
            Set((int)RenderStateType.D3DRS_WRAP13, 0);
            Set((int)RenderStateType.D3DRS_WRAP14, 0);
            Set((int)RenderStateType.D3DRS_WRAP15, 0);
            // TextureFactor has no Color wrapper, so this 0 is also exactly what the property
            // returns.
            Set((int)RenderStateType.D3DRS_TEXTUREFACTOR, 0);
            // -1 has every bit set in two's complement, so the stencil masks cover all bits.
            Set((int)RenderStateType.D3DRS_STENCILMASK, -1);
            Set((int)RenderStateType.D3DRS_STENCILWRITEMASK, -1);
            // ReferenceStencil reads this slot and starts at 0. StencilFunction is set to Always
            // on the next line, so with these defaults the stencil comparison does not depend on
            // the reference.
            Set((int)RenderStateType.D3DRS_STENCILREF, 0);
            // The front-face stencil defaults written here and on the next lines are repeated for
            // the counter-clockwise slots further down, so both faces start with the same Always
            // and Keep settings.
            Set((int)RenderStateType.D3DRS_STENCILFUNC, (int)Compare.Always);
            Set((int)RenderStateType.D3DRS_STENCILPASS, (int)StencilOperation.Keep);
            Set((int)RenderStateType.D3DRS_STENCILZFAIL, (int)StencilOperation.Keep);
            Set((int)RenderStateType.D3DRS_STENCILFAIL, (int)StencilOperation.Keep);
            // Stencil testing starts off, even though the mask, reference, function and operations
            // above are already filled in.
            Set((int)RenderStateType.D3DRS_STENCILENABLE, false);
            Set((int)RenderStateType.D3DRS_RANGEFOGENABLE, false);
            // A density of 1.0 is at the upper edge of the inclusive range that the FogDensity
            // setter accepts. The default is written directly through Set, so it does not go
            // through that check.
            Set((int)RenderStateType.D3DRS_FOGDENSITY, 1.0f);
            // FogEnd is 1.0 and FogStart, on the next line, is 0.0, so the fog range starts as 0
            // to 1.
            Set((int)RenderStateType.D3DRS_FOGEND, 1.0f);
            Set((int)RenderStateType.D3DRS_FOGSTART, 0.0f);
            Set((int)RenderStateType.D3DRS_FOGTABLEMODE, 0);
            Set((int)RenderStateType.D3DRS_SPECULARENABLE, false);
            Set((int)RenderStateType.D3DRS_FOGENABLE, false);
            Set((int)RenderStateType.D3DRS_ALPHABLENDENABLE, false);
            Set((int)RenderStateType.D3DRS_DITHERENABLE, false);
            // AlphaFunction Always together with ALPHAREF 0 on the next line means the alpha test
            // has no effect, and it is switched off anyway a few lines below.
            Set((int)RenderStateType.D3DRS_ALPHAFUNC, (int)Compare.Always);
            Set((int)RenderStateType.D3DRS_ALPHAREF, 0);
            // ZBufferFunction reads this back as Compare.LessEqual. Together with ZENABLE and
            // ZWRITEENABLE, both written as true, depth testing and depth writes start on.
            Set((int)RenderStateType.D3DRS_ZFUNC, (int)Compare.LessEqual);
            // CullMode reads this back as Cull.CounterClockwise.
            Set((int)RenderStateType.D3DRS_CULLMODE, (int)Cull.CounterClockwise);
            // DESTBLEND Zero and SRCBLEND One on the next line give the colour blend factors that
            // take the source as it is. Alpha blending itself starts off through ALPHABLENDENABLE.
            Set((int)RenderStateType.D3DRS_DESTBLEND, (int)Blend.Zero);
            Set((int)RenderStateType.D3DRS_SRCBLEND, (int)Blend.One);
            Set((int)RenderStateType.D3DRS_LASTPIXEL, true);
            Set((int)RenderStateType.D3DRS_ALPHATESTENABLE, false);
            Set((int)RenderStateType.D3DRS_ZWRITEENABLE, true);
            // The separate alpha-blend slots get the same Add, One and Zero values as the colour
            // ones, so switching SEPARATEALPHABLENDENABLE on without other changes keeps the same
            // factors.
            Set((int)RenderStateType.D3DRS_BLENDOPALPHA, (int)BlendOperation.Add);
            Set((int)RenderStateType.D3DRS_DESTBLENDALPHA, (int)Blend.Zero);
            Set((int)RenderStateType.D3DRS_SRCBLENDALPHA, (int)Blend.One);
            Set((int)RenderStateType.D3DRS_SEPARATEALPHABLENDENABLE, false);
            Set((int)RenderStateType.D3DRS_DEPTHBIAS, 0);
            Set((int)RenderStateType.D3DRS_SRGBWRITEENABLE, false);
            // BlendFactor and BlendFactorColor share this slot and start at 0.
            Set((int)RenderStateType.D3DRS_BLENDFACTOR, 0);
            // 15 has the four lowest bits set.
            Set((int)RenderStateType.D3DRS_COLORWRITEENABLE3, 15);
            Set((int)RenderStateType.D3DRS_COLORWRITEENABLE2, 15);
            Set((int)RenderStateType.D3DRS_COLORWRITEENABLE1, 15);
            // The counter-clockwise stencil slots copy the front-face defaults, and
            // TWOSIDEDSTENCILMODE starts off a few lines below.
            Set((int)RenderStateType.D3DRS_CCW_STENCILFUNC, (int)Compare.Always);
            Set((int)RenderStateType.D3DRS_CCW_STENCILPASS, (int)StencilOperation.Keep);
            Set((int)RenderStateType.D3DRS_CCW_STENCILZFAIL, (int)StencilOperation.Keep);
            Set((int)RenderStateType.D3DRS_CCW_STENCILFAIL, (int)StencilOperation.Keep);
            Set((int)RenderStateType.D3DRS_TWOSIDEDSTENCILMODE, false);
            // Adaptive tessellation starts off. Its W, Z, Y and X parameters get 0, 1, 0 and 0,
            // and both tessellation levels get 1.0.
            Set((int)RenderStateType.D3DRS_ENABLEADAPTIVETESSELLATION, false);
            Set((int)RenderStateType.D3DRS_ADAPTIVETESS_W, 0.0f);
            Set((int)RenderStateType.D3DRS_ADAPTIVETESS_Z, 1.0f);
            Set((int)RenderStateType.D3DRS_ADAPTIVETESS_Y, 0.0f);
            Set((int)RenderStateType.D3DRS_ADAPTIVETESS_X, 0.0f);
            Set((int)RenderStateType.D3DRS_MAXTESSELLATIONLEVEL, 1.0f);
            Set((int)RenderStateType.D3DRS_MINTESSELLATIONLEVEL, 1.0f);
            Set((int)RenderStateType.D3DRS_ANTIALIASEDLINEENABLE, false);
            // This is an int literal, so it goes through the int overload, like DEPTHBIAS above.
            Set((int)RenderStateType.D3DRS_SLOPESCALEDEPTHBIAS, 0);
            Set((int)RenderStateType.D3DRS_SCISSORTESTENABLE, false);
            Set((int)RenderStateType.D3DRS_NORMALDEGREE, (int)DegreeType.Linear);
            Set((int)RenderStateType.D3DRS_POSITIONDEGREE, (int)DegreeType.Linear);
            Set((int)RenderStateType.D3DRS_BLENDOP, (int)BlendOperation.Add);
            Set((int)RenderStateType.D3DRS_TWEENFACTOR, 0.0f);
            // The first render target's write mask gets the same 15 as the three extra
            // COLORWRITEENABLE slots above, so all four start with the same mask.
            Set((int)RenderStateType.D3DRS_COLORWRITEENABLE, 15);
            Set((int)RenderStateType.D3DRS_INDEXEDVERTEXBLENDENABLE, false);
            // Point sizes start with a minimum of 1.0, a size of 1.0 and this maximum of 64.0.
            Set((int)RenderStateType.D3DRS_POINTSIZE_MAX, 64.0f);
            // This is stored as 1 through the bool overload, and DebugMonitorTokenEnabled reads it
            // back as true.
            Set((int)RenderStateType.D3DRS_DEBUGMONITORTOKEN, true);
            // PatchEdgeStyle reads this back as PatchEdge.Discrete.
            Set((int)RenderStateType.D3DRS_PATCHEDGESTYLE, (int)PatchEdge.Discrete);
            // -1 has every bit set, so no sample is masked out.
            Set((int)RenderStateType.D3DRS_MULTISAMPLEMASK, -1);
            Set((int)RenderStateType.D3DRS_MULTISAMPLEANTIALIAS, true);
            // PointScaleC and PointScaleB, on the next line, get 0.0, while PointScaleA was set to
            // 1.0 at the top of the method.
            Set((int)RenderStateType.D3DRS_POINTSCALE_C, 0.0f);
            Set((int)RenderStateType.D3DRS_POINTSCALE_B, 0.0f);
            // No property in this class reads or writes this slot, so after this default it
            // changes only through the internal Set methods.
            Set((int)RenderStateType.D3DRS_CLIPPLANEENABLE, 0);
            // VertexBlend reads this plain 0 back as (VertexBlend)0.
            Set((int)RenderStateType.D3DRS_VERTEXBLEND, 0);
            Set((int)RenderStateType.D3DRS_FOGCOLOR, 0);
            // ShadeMode reads this back as ShadeMode.Gouraud.
            Set((int)RenderStateType.D3DRS_SHADEMODE, (int)ShadeMode.Gouraud);
            Set((int)RenderStateType.D3DRS_ZENABLE, true);
            Set((int)RenderStateType.D3DRS_POINTSIZE, 1.0f);
            // FILLMODE is the last default, and ignoreErrors is cleared only after it. The order
            // of the calls above does not matter to the cache, because each call touches its own
            // slot.
            Set((int)RenderStateType.D3DRS_FILLMODE, (int)FillMode.Solid);
            #endregion
            // This restores normal behaviour, so later property writes raise InvalidCallException
            // when the device call fails. It must stay the last step, and no Set call may follow
            // it inside this method.
            ignoreErrors = false;
        }

        /// <summary>
        /// A bool is stored as 1 or 0 in both the cache and the device, and GetBool reads that slot
        /// back. The cache is written before the native call, so a failed call still leaves the new
        /// value cached, whether or not the error is thrown.
        /// </summary>
        internal override void Set(int state, bool value) {
            // Only the upper bound is checked here. The index comes from a RenderStateType value,
            // so adding an enum member at or above states.Length makes every write to it throw.
            if (state >= states.Length) {
                // The throw happens before any cache or device write, so an out-of-range index
                // leaves states untouched. This exception is raised even while ignoreErrors is
                // set.
                throw new InvalidCallException("State index out of range.");
            }
            // hr holds the HRESULT returned by the native call. Common.Success decides whether it
            // counts as a failure.
            int hr;
            // Both branches write the same number to the cache and to the device. For example,
            // true stores 1 in states[state] and then sends 1, and false stores 0 and sends 0.
            if (value) {
                states[state] = 1;
                // The int index is cast back to RenderStateType for the native call, so the index
                // and the enum member must keep the same numeric value.
                hr = InteropD3D.D3DDevice_SetRenderState(device.handle, (RenderStateType)state, 1);
            } else {
                states[state] = 0;
                hr = InteropD3D.D3DDevice_SetRenderState(device.handle, (RenderStateType)state, 0);
            }
            // A failed HRESULT is ignored only while ignoreErrors is set. In every other case the
            // caller gets InvalidCallException carrying that code.
            if (!Common.Success(hr) && !ignoreErrors) {
                // The exception is thrown after the cache write, so the caller sees the error, but
                // the slot already holds the new 1 or 0.
                throw new InvalidCallException(hr);
            }
        }

        /// <summary>
        /// Enum-typed properties cast to int and end here, so any int reaches the device unchecked.
        /// The cached slot changes before the device call and keeps the new value even if the call
        /// fails and this method throws.
        /// </summary>
        internal  override void Set(int state, int value) {
            if (state >= states.Length) {
                // As in the bool overload, only the upper bound is tested, and the array stays
                // unchanged on this path.
                throw new InvalidCallException("State index out of range.");
            }
            // The cache is updated before the device call, so GetInt returns this value even when
            // the next call fails.
            states[state] = value;
            // The value is passed through unchanged. Masks, colours and enum codes share this
            // path.
            int hr = InteropD3D.D3DDevice_SetRenderState(device.handle, (RenderStateType)state, value);
            if (!Common.Success(hr) && !ignoreErrors) {
                // While ignoreErrors is set, as it is during SetDefault, a failed hr is dropped
                // and the method returns normally.
                throw new InvalidCallException(hr);
            }
        }

        #region Properties
        /// <summary>
        /// Adaptive tessellation parameters are plain floats passed through the inherited float
        /// overload, with no range check. SetDefault sets W, X and Y to 0.0 and Z to 1.0.
        /// </summary>
        public float AdaptiveTessellateW {
            get { return GetFloat((int)RenderStateType.D3DRS_ADAPTIVETESS_W); }
            set { Set((int)RenderStateType.D3DRS_ADAPTIVETESS_W, value); }
        }

        public float AdaptiveTessellateX {
            get { return GetFloat((int)RenderStateType.D3DRS_ADAPTIVETESS_X); }
            set { Set((int)RenderStateType.D3DRS_ADAPTIVETESS_X, value); }
        }

        public float AdaptiveTessellateY {
            get { return GetFloat((int)RenderStateType.D3DRS_ADAPTIVETESS_Y); }
            set { Set((int)RenderStateType.D3DRS_ADAPTIVETESS_Y, value); }
        }

        public float AdaptiveTessellateZ {
            get { return GetFloat((int)RenderStateType.D3DRS_ADAPTIVETESS_Z); }
            set { Set((int)RenderStateType.D3DRS_ADAPTIVETESS_Z, value); }
        }
        
        /// <summary>
        /// Like every bool property here, the setter stores 1 or 0 through the bool overload, and
        /// the getter reads the slot through GetBool.
        /// </summary>
        public bool AlphaBlendEnable {
            get { return GetBool((int)RenderStateType.D3DRS_ALPHABLENDENABLE); }
            set { Set((int)RenderStateType.D3DRS_ALPHABLENDENABLE, value); }
        }

        /// <summary>
        /// The getter casts the stored int back to BlendOperation without checking it. An int that
        /// names no member reads back as an undefined enum value, not as an error. The same holds
        /// for every enum property in this class.
        /// </summary>
        public BlendOperation AlphaBlendOperation {
            get { return (BlendOperation)GetInt((int)RenderStateType.D3DRS_BLENDOPALPHA); }
            set { Set((int)RenderStateType.D3DRS_BLENDOPALPHA, (int)value); }
        }
        
        /// <summary>
        /// SetDefault leaves this at Blend.Zero and AlphaSourceBlend at Blend.One.
        /// </summary>
        public Blend AlphaDestinationBlend {
            get { return (Blend)GetInt((int)RenderStateType.D3DRS_DESTBLENDALPHA); }
            set { Set((int)RenderStateType.D3DRS_DESTBLENDALPHA, (int)value); }
        }

        public Compare AlphaFunction {
            get { return (Compare)GetInt((int)RenderStateType.D3DRS_ALPHAFUNC); }
            set { Set((int)RenderStateType.D3DRS_ALPHAFUNC, (int)value); }
        }

        public Blend AlphaSourceBlend {
            get { return (Blend)GetInt((int)RenderStateType.D3DRS_SRCBLENDALPHA); }
            set { Set((int)RenderStateType.D3DRS_SRCBLENDALPHA, (int)value); }
        }

        public bool AlphaTestEnable {
            get { return GetBool((int)RenderStateType.D3DRS_ALPHATESTENABLE); }
            set { Set((int)RenderStateType.D3DRS_ALPHATESTENABLE, value); }
        }

        /// <summary>
        /// The colour is packed with Color.ToArgb into the same slot that AmbientColor reads.
        /// Opaque black, for example, packs to 0xFF000000, which is -16777216 as an int. The
        /// default of 0 reads back as fully transparent black.
        /// </summary>
        public Color Ambient {
            // FromArgb takes the stored int as a packed ARGB value, so this getter returns the
            // colour that ToArgb produced in the setter.
            get { return Color.FromArgb(GetInt((int)RenderStateType.D3DRS_AMBIENT)); }
            // ToArgb packs the colour into one int before the int overload stores it, and the
            // packed form is also what reaches the device.
            set { Set((int)RenderStateType.D3DRS_AMBIENT, value.ToArgb()); }
        }

        /// <summary>
        /// This shares its slot with Ambient. A write through either property is seen by the other.
        /// </summary>
        public int AmbientColor {
            // This reads the same slot as Ambient without unpacking it.
            get { return GetInt((int)RenderStateType.D3DRS_AMBIENT); }
            set { Set((int)RenderStateType.D3DRS_AMBIENT, value); }
        }

        public ColorSource AmbientMaterialSource {
            get { return (ColorSource)GetInt((int)RenderStateType.D3DRS_AMBIENTMATERIALSOURCE); }
            set { Set((int)RenderStateType.D3DRS_AMBIENTMATERIALSOURCE, (int)value); }
        }
        
        public bool AntiAliasedLineEnable {
            get { return GetBool((int)RenderStateType.D3DRS_ANTIALIASEDLINEENABLE); }
            set { Set((int)RenderStateType.D3DRS_ANTIALIASEDLINEENABLE, value); }
        }
                
        /// <summary>
        /// This uses the same packing as Ambient and shares its slot with BlendFactorColor.
        /// </summary>
        public Color BlendFactor {
            // BlendFactor packs and unpacks through ToArgb and FromArgb, like Ambient.
            get { return Color.FromArgb(GetInt((int)RenderStateType.D3DRS_BLENDFACTOR)); }
            set { Set((int)RenderStateType.D3DRS_BLENDFACTOR, value.ToArgb()); }
        }

        /// <summary>
        /// This is the raw packed form of BlendFactor, in the same slot.
        /// </summary>
        public int BlendFactorColor {
            // This is the raw packed value. A write here changes what BlendFactor returns.
            get { return GetInt((int)RenderStateType.D3DRS_BLENDFACTOR); }
            set { Set((int)RenderStateType.D3DRS_BLENDFACTOR, value); }
        }

        public BlendOperation BlendOperation {
            get { return (BlendOperation)GetInt((int)RenderStateType.D3DRS_BLENDOP); }
            set { Set((int)RenderStateType.D3DRS_BLENDOP, (int)value); }
        }

        public bool Clipping {
            // SetDefault writes true here, so clipping starts on.
            get { return GetBool((int)RenderStateType.D3DRS_CLIPPING); }
            set { Set((int)RenderStateType.D3DRS_CLIPPING, value); }
        }
       
        public bool ColorVertex {
            get { return GetBool((int)RenderStateType.D3DRS_COLORVERTEX); }
            set { Set((int)RenderStateType.D3DRS_COLORVERTEX, value); }
        }

        /// <summary>
        /// These are flags. Values can be combined with bitwise OR before the cast to int.
        /// </summary>
        public ColorWriteEnable ColorWriteEnable {
            // The stored int is cast straight back to the flags type, so a combined value such as
            // 15 reads back as the same combination.
            get { return (ColorWriteEnable)GetInt((int)RenderStateType.D3DRS_COLORWRITEENABLE); }
            set { Set((int)RenderStateType.D3DRS_COLORWRITEENABLE, (int)value); }
        }

        public ColorWriteEnable ColorWriteEnable1 {
            // ColorWriteEnable1 to ColorWriteEnable3 each have their own slot, separate from
            // ColorWriteEnable, and all four start at 15.
            get { return (ColorWriteEnable)GetInt((int)RenderStateType.D3DRS_COLORWRITEENABLE1); }
            set { Set((int)RenderStateType.D3DRS_COLORWRITEENABLE1, (int)value); }
        }

        public ColorWriteEnable ColorWriteEnable2 {
            get { return (ColorWriteEnable)GetInt((int)RenderStateType.D3DRS_COLORWRITEENABLE2); }
            set { Set((int)RenderStateType.D3DRS_COLORWRITEENABLE2, (int)value); }
        }

        public ColorWriteEnable ColorWriteEnable3 {
            get { return (ColorWriteEnable)GetInt((int)RenderStateType.D3DRS_COLORWRITEENABLE3); }
            set { Set((int)RenderStateType.D3DRS_COLORWRITEENABLE3, (int)value); }
        }

        public StencilOperation CounterClockwiseStencilFail {
            // The counter-clockwise stencil properties mirror StencilFail, StencilFunction,
            // StencilPass and StencilZBufferFail, each on its own slot.
            get { return (StencilOperation)GetInt((int)RenderStateType.D3DRS_CCW_STENCILFAIL); }
            set { Set((int)RenderStateType.D3DRS_CCW_STENCILFAIL, (int)value); }
        }

        public Compare CounterClockwiseStencilFunction {
            get { return (Compare)GetInt((int)RenderStateType.D3DRS_CCW_STENCILFUNC); }
            set { Set((int)RenderStateType.D3DRS_CCW_STENCILFUNC, (int)value); }
        }

        public StencilOperation CounterClockwiseStencilPass {
            get { return (StencilOperation)GetInt((int)RenderStateType.D3DRS_CCW_STENCILPASS); }
            set { Set((int)RenderStateType.D3DRS_CCW_STENCILPASS, (int)value); }
        }

        public StencilOperation CounterClockwiseStencilZBufferFail {
            get { return (StencilOperation)GetInt((int)RenderStateType.D3DRS_CCW_STENCILZFAIL); }
            set { Set((int)RenderStateType.D3DRS_CCW_STENCILZFAIL, (int)value); }
        }

        public Cull CullMode {
            // SetDefault starts this at Cull.CounterClockwise.
            get { return (Cull)GetInt((int)RenderStateType.D3DRS_CULLMODE); }
            set { Set((int)RenderStateType.D3DRS_CULLMODE, (int)value); }
        }

        public bool DebugMonitorTokenEnabled {
            get { return GetBool((int)RenderStateType.D3DRS_DEBUGMONITORTOKEN); }
            set { Set((int)RenderStateType.D3DRS_DEBUGMONITORTOKEN, value); }
        }

        /// <summary>
        /// The getter reads the slot through GetFloat. The default written in SetDefault went
        /// through the int overload.
        /// </summary>
        public float DepthBias {
            // The value read here comes back through GetFloat and is written through the inherited
            // float overload.
            get { return GetFloat((int)RenderStateType.D3DRS_DEPTHBIAS); }
            set { Set((int)RenderStateType.D3DRS_DEPTHBIAS, value); }
        }

        public Blend DestinationBlend {
            get { return (Blend)GetInt((int)RenderStateType.D3DRS_DESTBLEND); }
            set { Set((int)RenderStateType.D3DRS_DESTBLEND, (int)value); }
        }

        public ColorSource DiffuseMaterialSource {
            // SetDefault uses Color1 for the diffuse source, Color2 for specular, and Material for
            // ambient and emissive.
            get { return (ColorSource)GetInt((int)RenderStateType.D3DRS_DIFFUSEMATERIALSOURCE); }
            set { Set((int)RenderStateType.D3DRS_DIFFUSEMATERIALSOURCE, (int)value); }
        }

        public bool DitherEnable {
            get { return GetBool((int)RenderStateType.D3DRS_DITHERENABLE); }
            set { Set((int)RenderStateType.D3DRS_DITHERENABLE, value); }
        }

        public ColorSource EmissiveMaterialSource {
            get { return (ColorSource)GetInt((int)RenderStateType.D3DRS_EMISSIVEMATERIALSOURCE); }
            set { Set((int)RenderStateType.D3DRS_EMISSIVEMATERIALSOURCE, (int)value); }
        }

        public bool EnableAdaptiveTessellation {
            get { return GetBool((int)RenderStateType.D3DRS_ENABLEADAPTIVETESSELLATION); }
            set { Set((int)RenderStateType.D3DRS_ENABLEADAPTIVETESSELLATION, value); }
        }

        public FillMode FillMode {
            // SetDefault starts this at FillMode.Solid.
            get { return (FillMode)GetInt((int)RenderStateType.D3DRS_FILLMODE); }
            set { Set((int)RenderStateType.D3DRS_FILLMODE, (int)value); }
        }

        /// <summary>
        /// This shares its slot with FogColorValue. The colour is packed with ToArgb and read back
        /// with FromArgb.
        /// </summary>
        public Color FogColor {
            get { return Color.FromArgb(GetInt((int)RenderStateType.D3DRS_FOGCOLOR)); }
            // ToArgb gives one int with alpha in the top byte. For example, alpha 255, red 128,
            // green 0, blue 0 packs to 0xFF800000, which is stored as -8388608.
            set { Set((int)RenderStateType.D3DRS_FOGCOLOR, value.ToArgb()); }
        }

        /// <summary>
        /// This is the raw packed form of FogColor.
        /// </summary>
        public int FogColorValue {
            // This is the raw form of the FogColor slot. Writing -8388608 here makes FogColor
            // return that same colour.
            get { return GetInt((int)RenderStateType.D3DRS_FOGCOLOR); }
            set { Set((int)RenderStateType.D3DRS_FOGCOLOR, value); }
        }

        /// <summary>
        /// This is the only setter that checks its range before writing.
        /// </summary>
        public float FogDensity {
            // Reads go through GetFloat with no range check. Only the setter enforces 0 to 1.
            get { return GetFloat((int)RenderStateType.D3DRS_FOGDENSITY); }
            set {
                // The range is inclusive: both 0 and 1 are accepted, and the check happens before
                // any cache or device write. A rejected value leaves the cached density unchanged.
                if (value < 0 || value > 1) {
                    // For example, 1.5 and -0.1 both throw here, while 0.0, 0.5 and 1.0 go on to
                    // Set.
                    throw new InvalidCallException("FogDensity out of range.");
                }
                // This is the inherited float overload, so its error handling follows the same
                // ignoreErrors flag.
                Set((int)RenderStateType.D3DRS_FOGDENSITY, value); 
            }
        }

        public bool FogEnable {
            get { return GetBool((int)RenderStateType.D3DRS_FOGENABLE); }
            set { Set((int)RenderStateType.D3DRS_FOGENABLE, value); }
        }

        public float FogEnd {
            // FogEnd and FogStart are plain floats with no ordering check between them. SetDefault
            // starts them at 1.0 and 0.0.
            get { return GetFloat((int)RenderStateType.D3DRS_FOGEND); }
            set { Set((int)RenderStateType.D3DRS_FOGEND, value); }
        }

        public float FogStart {
            get { return GetFloat((int)RenderStateType.D3DRS_FOGSTART); }
            set { Set((int)RenderStateType.D3DRS_FOGSTART, value); }
        }

        public FogMode FogTableMode {
            // FogTableMode and FogVertexMode start as (FogMode)0, because SetDefault writes a
            // plain 0 to both.
            get { return (FogMode)GetInt((int)RenderStateType.D3DRS_FOGTABLEMODE); }
            set { Set((int)RenderStateType.D3DRS_FOGTABLEMODE, (int)value); }
        }

        public FogMode FogVertexMode {
            get { return (FogMode)GetInt((int)RenderStateType.D3DRS_FOGVERTEXMODE); }
            set { Set((int)RenderStateType.D3DRS_FOGVERTEXMODE, (int)value); }
        }

        public bool IndexedVertexBlendEnable {
            get { return GetBool((int)RenderStateType.D3DRS_INDEXEDVERTEXBLENDENABLE); }
            set { Set((int)RenderStateType.D3DRS_INDEXEDVERTEXBLENDENABLE, value); }
        }

        public bool LastPixel {
            // SetDefault writes true here.
            get { return GetBool((int)RenderStateType.D3DRS_LASTPIXEL); }
            set { Set((int)RenderStateType.D3DRS_LASTPIXEL, value); }
        }
        
        public bool Lighting {
            get { return GetBool((int)RenderStateType.D3DRS_LIGHTING); }
            set { Set((int)RenderStateType.D3DRS_LIGHTING, value); }
        }

        public bool LocalViewer {
            get { return GetBool((int)RenderStateType.D3DRS_LOCALVIEWER); }
            set { Set((int)RenderStateType.D3DRS_LOCALVIEWER, value); }
        }

        public float MaxTessellationLevel {
            // Both tessellation levels start at 1.0, and neither setter checks them against the
            // other.
            get { return GetFloat((int)RenderStateType.D3DRS_MAXTESSELLATIONLEVEL); }
            set { Set((int)RenderStateType.D3DRS_MAXTESSELLATIONLEVEL, value); }
        }

        public float MinTessellationLevel {
            get { return GetFloat((int)RenderStateType.D3DRS_MINTESSELLATIONLEVEL); }
            set { Set((int)RenderStateType.D3DRS_MINTESSELLATIONLEVEL, value); }
        }

        public bool MultiSampleAntiAlias {
            // SetDefault starts this at true.
            get { return GetBool((int)RenderStateType.D3DRS_MULTISAMPLEANTIALIAS); }
            set { Set((int)RenderStateType.D3DRS_MULTISAMPLEANTIALIAS, value); }
        }

        /// <summary>
        /// This is a bit mask, with one bit per sample. The default of -1 enables all of them.
        /// </summary>
        public int MultiSampleMask {
            // Any int is accepted, so a value such as 0x0000000F stores just the four low bits.
            get { return GetInt((int)RenderStateType.D3DRS_MULTISAMPLEMASK); }
            set { Set((int)RenderStateType.D3DRS_MULTISAMPLEMASK, value); }
        }

        public DegreeType NormalDegree {
            // NormalDegree and PositionDegree both start at DegreeType.Linear.
            get { return (DegreeType)GetInt((int)RenderStateType.D3DRS_NORMALDEGREE); }
            set { Set((int)RenderStateType.D3DRS_NORMALDEGREE, (int)value); }
        }

        public bool NormalizeNormals {
            get { return GetBool((int)RenderStateType.D3DRS_NORMALIZENORMALS); }
            set { Set((int)RenderStateType.D3DRS_NORMALIZENORMALS, value); }
        }

        public PatchEdge PatchEdgeStyle {
            get { return (PatchEdge)GetInt((int)RenderStateType.D3DRS_PATCHEDGESTYLE); }
            set { Set((int)RenderStateType.D3DRS_PATCHEDGESTYLE, (int)value); }
        }

        public float PointScaleA {
            // PointScaleA starts at 1.0, and PointScaleB and PointScaleC start at 0.0.
            get { return GetFloat((int)RenderStateType.D3DRS_POINTSCALE_A); }
            set { Set((int)RenderStateType.D3DRS_POINTSCALE_A, value); }
        }

        public float PointScaleB {
            get { return GetFloat((int)RenderStateType.D3DRS_POINTSCALE_B); }
            set { Set((int)RenderStateType.D3DRS_POINTSCALE_B, value); }
        }

        public float PointScaleC {
            get { return GetFloat((int)RenderStateType.D3DRS_POINTSCALE_C); }
            set { Set((int)RenderStateType.D3DRS_POINTSCALE_C, value); }
        }

        public bool PointScaleEnable {
            get { return GetBool((int)RenderStateType.D3DRS_POINTSCALEENABLE); }
            set { Set((int)RenderStateType.D3DRS_POINTSCALEENABLE, value); }
        }

        public float PointSize {
            // PointSize has no check against PointSizeMin or PointSizeMax here. The defaults are
            // 1.0, 1.0 and 64.0.
            get { return GetFloat((int)RenderStateType.D3DRS_POINTSIZE); }
            set { Set((int)RenderStateType.D3DRS_POINTSIZE, value); }
        }

        public float PointSizeMax {
            get { return GetFloat((int)RenderStateType.D3DRS_POINTSIZE_MAX); }
            set { Set((int)RenderStateType.D3DRS_POINTSIZE_MAX, value); }
        }

        public float PointSizeMin {
            get { return GetFloat((int)RenderStateType.D3DRS_POINTSIZE_MIN); }
            set { Set((int)RenderStateType.D3DRS_POINTSIZE_MIN, value); }
        }

        public bool PointSpriteEnable {
            // SetDefault writes false here, so point sprites start off.
            get { return GetBool((int)RenderStateType.D3DRS_POINTSPRITEENABLE); }
            set { Set((int)RenderStateType.D3DRS_POINTSPRITEENABLE, value); }
        }

        public DegreeType PositionDegree {
            get { return (DegreeType)GetInt((int)RenderStateType.D3DRS_POSITIONDEGREE); }
            set { Set((int)RenderStateType.D3DRS_POSITIONDEGREE, (int)value); }
        }

        public bool RangeFogEnable {
            get { return GetBool((int)RenderStateType.D3DRS_RANGEFOGENABLE); }
            set { Set((int)RenderStateType.D3DRS_RANGEFOGENABLE, value); }
        }

        /// <summary>
        /// This is stored as a raw int with no range check here.
        /// </summary>
        public int ReferenceAlpha {
            // The value reaches the device unchanged through the int overload and starts at 0.
            get { return GetInt((int)RenderStateType.D3DRS_ALPHAREF); }
            set { Set((int)RenderStateType.D3DRS_ALPHAREF, value); }
        }

        /// <summary>
        /// This is stored as a raw int with no range check here.
        /// </summary>
        public int ReferenceStencil {
            // This starts at 0, the same as the STENCILREF default.
            get { return GetInt((int)RenderStateType.D3DRS_STENCILREF); }
            set { Set((int)RenderStateType.D3DRS_STENCILREF, value); }
        }

        public bool ScissorTestEnable {
            get { return GetBool((int)RenderStateType.D3DRS_SCISSORTESTENABLE); }
            set { Set((int)RenderStateType.D3DRS_SCISSORTESTENABLE, value); }
        }
        
        public bool SeparateAlphaBlendEnabled {
            get { return GetBool((int)RenderStateType.D3DRS_SEPARATEALPHABLENDENABLE); }
            set { Set((int)RenderStateType.D3DRS_SEPARATEALPHABLENDENABLE, value); }
        }

        public ShadeMode ShadeMode {
            // SetDefault starts this at ShadeMode.Gouraud.
            get { return (ShadeMode)GetInt((int)RenderStateType.D3DRS_SHADEMODE); }
            set { Set((int)RenderStateType.D3DRS_SHADEMODE, (int)value); }
        }

        /// <summary>
        /// The getter reads the slot through GetFloat. The default written in SetDefault went
        /// through the int overload.
        /// </summary>
        public float SlopeScaleDepthBias {
            // Reads come back through GetFloat, and writes go through the inherited float
            // overload.
            get { return GetFloat((int)RenderStateType.D3DRS_SLOPESCALEDEPTHBIAS); }
            set { Set((int)RenderStateType.D3DRS_SLOPESCALEDEPTHBIAS, value); }
        }

        public Blend SourceBlend {
            // SetDefault starts this at Blend.One and DestinationBlend at Blend.Zero.
            get { return (Blend)GetInt((int)RenderStateType.D3DRS_SRCBLEND); }
            set { Set((int)RenderStateType.D3DRS_SRCBLEND, (int)value); }
        }

        public bool SpecularEnable {
            get { return GetBool((int)RenderStateType.D3DRS_SPECULARENABLE); }
            set { Set((int)RenderStateType.D3DRS_SPECULARENABLE, value); }
        }

        public ColorSource SpecularMaterialSource {
            // SetDefault starts this at ColorSource.Color2.
            get { return (ColorSource)GetInt((int)RenderStateType.D3DRS_SPECULARMATERIALSOURCE); }
            set { Set((int)RenderStateType.D3DRS_SPECULARMATERIALSOURCE, (int)value); }
        }
        
        public bool SrgbWriteEnable {
            get { return GetBool((int)RenderStateType.D3DRS_SRGBWRITEENABLE); }
            set { Set((int)RenderStateType.D3DRS_SRGBWRITEENABLE, value); }
        }

        public bool StencilEnable {
            // SetDefault writes false here, so StencilEnable starts off even though the other
            // stencil slots have values.
            get { return GetBool((int)RenderStateType.D3DRS_STENCILENABLE); }
            set { Set((int)RenderStateType.D3DRS_STENCILENABLE, value); }
        }
        
        public StencilOperation StencilFail {
            get { return (StencilOperation)GetInt((int)RenderStateType.D3DRS_STENCILFAIL); }
            set { Set((int)RenderStateType.D3DRS_STENCILFAIL, (int)value); }
        }
        
        public Compare StencilFunction {
            // SetDefault starts this at Compare.Always.
            get { return (Compare)GetInt((int)RenderStateType.D3DRS_STENCILFUNC); }
            set { Set((int)RenderStateType.D3DRS_STENCILFUNC, (int)value); }
        }

        /// <summary>
        /// This is a raw bit mask. The default of -1 keeps all bits.
        /// </summary>
        public int StencilMask {
            // Writing 0xFF, for example, keeps only the low eight bits of the mask.
            get { return GetInt((int)RenderStateType.D3DRS_STENCILMASK); }
            set { Set((int)RenderStateType.D3DRS_STENCILMASK, value); }
        }

        public StencilOperation StencilPass {
            get { return (StencilOperation)GetInt((int)RenderStateType.D3DRS_STENCILPASS); }
            set { Set((int)RenderStateType.D3DRS_STENCILPASS, (int)value); }
        }

        public StencilOperation StencilZBufferFail {
            get { return (StencilOperation)GetInt((int)RenderStateType.D3DRS_STENCILZFAIL); }
            set { Set((int)RenderStateType.D3DRS_STENCILZFAIL, (int)value); }
        }

        /// <summary>
        /// Reads and writes the D3DRS_STENCILWRITEMASK slot.
        /// </summary>
        public int StencilWriteMask {
            // SetDefault writes -1 here, so every bit is set.
            get { return GetInt((int)RenderStateType.D3DRS_STENCILWRITEMASK); }
            set { Set((int)RenderStateType.D3DRS_STENCILWRITEMASK, value); }
        }

        /// <summary>
        /// This is a raw packed int with no Color wrapper, unlike Ambient or FogColor.
        /// </summary>
        public int TextureFactor {
            // SetDefault starts this at 0, and the getter returns the stored int as it is.
            get { return GetInt((int)RenderStateType.D3DRS_TEXTUREFACTOR); }
            set { Set((int)RenderStateType.D3DRS_TEXTUREFACTOR, value); }
        }

        public float TweenFactor {
            // SetDefault starts this at 0.0 as a float.
            get { return GetFloat((int)RenderStateType.D3DRS_TWEENFACTOR); }
            set { Set((int)RenderStateType.D3DRS_TWEENFACTOR, value); }
        }

        public bool TwoSidedStencilMode {
            // SetDefault writes false here, so the counter-clockwise stencil slots have no effect
            // until it is set.
            get { return GetBool((int)RenderStateType.D3DRS_TWOSIDEDSTENCILMODE); }
            set { Set((int)RenderStateType.D3DRS_TWOSIDEDSTENCILMODE, value); }
        }

        public VertexBlend VertexBlend {
            // SetDefault writes a plain 0 here, which reads back as (VertexBlend)0.
            get { return (VertexBlend)GetInt((int)RenderStateType.D3DRS_VERTEXBLEND); }
            set { Set((int)RenderStateType.D3DRS_VERTEXBLEND, (int)value); }
        }

        public WrapCoordinates Wrap0 {
            // Each Wrap property maps to the one WRAP slot with the same digit, and all sixteen
            // start at (WrapCoordinates)0.
            get { return (WrapCoordinates)GetInt((int)RenderStateType.D3DRS_WRAP0); }
            set { Set((int)RenderStateType.D3DRS_WRAP0, (int)value); }
        }

        public WrapCoordinates Wrap1 {
            get { return (WrapCoordinates)GetInt((int)RenderStateType.D3DRS_WRAP1); }
            set { Set((int)RenderStateType.D3DRS_WRAP1, (int)value); }
        }

        public WrapCoordinates Wrap10 {
            // The properties are listed in text order, so Wrap10 comes before Wrap2. The index
            // used is still the one named in the enum member.
            get { return (WrapCoordinates)GetInt((int)RenderStateType.D3DRS_WRAP10); }
            set { Set((int)RenderStateType.D3DRS_WRAP10, (int)value); }
        }

        public WrapCoordinates Wrap11 {
            get { return (WrapCoordinates)GetInt((int)RenderStateType.D3DRS_WRAP11); }
            set { Set((int)RenderStateType.D3DRS_WRAP11, (int)value); }
        }

        public WrapCoordinates Wrap12 {
            get { return (WrapCoordinates)GetInt((int)RenderStateType.D3DRS_WRAP12); }
            set { Set((int)RenderStateType.D3DRS_WRAP12, (int)value); }
        }

        public WrapCoordinates Wrap13 {
            get { return (WrapCoordinates)GetInt((int)RenderStateType.D3DRS_WRAP13); }
            set { Set((int)RenderStateType.D3DRS_WRAP13, (int)value); }
        }

        public WrapCoordinates Wrap14 {
            get { return (WrapCoordinates)GetInt((int)RenderStateType.D3DRS_WRAP14); }
            set { Set((int)RenderStateType.D3DRS_WRAP14, (int)value); }
        }

        public WrapCoordinates Wrap15 {
            get { return (WrapCoordinates)GetInt((int)RenderStateType.D3DRS_WRAP15); }
            set { Set((int)RenderStateType.D3DRS_WRAP15, (int)value); }
        }

        public WrapCoordinates Wrap2 {
            get { return (WrapCoordinates)GetInt((int)RenderStateType.D3DRS_WRAP2); }
            set { Set((int)RenderStateType.D3DRS_WRAP2, (int)value); }
        }

        public WrapCoordinates Wrap3 {
            get { return (WrapCoordinates)GetInt((int)RenderStateType.D3DRS_WRAP3); }
            set { Set((int)RenderStateType.D3DRS_WRAP3, (int)value); }
        }

        public WrapCoordinates Wrap4 {
            get { return (WrapCoordinates)GetInt((int)RenderStateType.D3DRS_WRAP4); }
            set { Set((int)RenderStateType.D3DRS_WRAP4, (int)value); }
        }

        public WrapCoordinates Wrap5 {
            get { return (WrapCoordinates)GetInt((int)RenderStateType.D3DRS_WRAP5); }
            set { Set((int)RenderStateType.D3DRS_WRAP5, (int)value); }
        }

        public WrapCoordinates Wrap6 {
            get { return (WrapCoordinates)GetInt((int)RenderStateType.D3DRS_WRAP6); }
            set { Set((int)RenderStateType.D3DRS_WRAP6, (int)value); }
        }

        public WrapCoordinates Wrap7 {
            get { return (WrapCoordinates)GetInt((int)RenderStateType.D3DRS_WRAP7); }
            set { Set((int)RenderStateType.D3DRS_WRAP7, (int)value); }
        }

        public WrapCoordinates Wrap8 {
            get { return (WrapCoordinates)GetInt((int)RenderStateType.D3DRS_WRAP8); }
            set { Set((int)RenderStateType.D3DRS_WRAP8, (int)value); }
        }

        public WrapCoordinates Wrap9 {
            get { return (WrapCoordinates)GetInt((int)RenderStateType.D3DRS_WRAP9); }
            set { Set((int)RenderStateType.D3DRS_WRAP9, (int)value); }
        }
        public bool ZBufferEnable {
            // The bool overload sends 1 or 0 for this slot. SetDefault starts it at true.
            get { return GetBool((int)RenderStateType.D3DRS_ZENABLE); }
            set { Set((int)RenderStateType.D3DRS_ZENABLE, value); }
        }

        public Compare ZBufferFunction {
            // SetDefault starts this at Compare.LessEqual.
            get { return (Compare)GetInt((int)RenderStateType.D3DRS_ZFUNC); }
            set { Set((int)RenderStateType.D3DRS_ZFUNC, (int)value); }
        }

        public bool ZBufferWriteEnable {
            // SetDefault starts this at true, so depth writes are on after construction.
            get { return GetBool((int)RenderStateType.D3DRS_ZWRITEENABLE); }
            set { Set((int)RenderStateType.D3DRS_ZWRITEENABLE, value); }
        }
        #endregion
    }
}
