/*
 * Manager keeps a single native manager object, created by the static constructor the first time
 * the type is used, and the static members reach it through GlobalHandle. Each Check method casts
 * the adapter index and managed enums to interop types, calls the native function, and turns the
 * returned code into a bool with Interop.Common.Success. Overloads with out parameters also hand
 * back the raw code, and for multisampling the quality level count. The adapter list is built once
 * under a lock and then shared. GetDeviceCaps throws on failure instead of returning a code, and
 * Dispose releases the native handle and then zeroes it.
 */
using System;

namespace Jaldefen.Graphics.D3DUT
{
    /// <summary>
    /// Wraps a native D3D_Manager object
    /// </summary>
    public sealed class Manager : Base
    {

        #region Constructor

        // The singleton manager
        private static Manager manager = null;

        // Private constructor, callable only by self.
        // A dummy cache is handed to the base class and
        // the native handle is stored in it afterwards.

        private Manager()
            : base(new DummyCache())
        {
            // Create resource
            cache.handle = Interop.InteropD3D.D3D_Create();

            // Make sure...
            if (cache.handle.Equals(IntPtr.Zero))
                throw new D3DUTException(1);
        }

        // Create the singleton manager
        static Manager()
        {
            // The static constructor runs once, before any static member is first used; if
            // D3D_Create returns a zero handle, the D3DUTException reaches callers wrapped in a
            // TypeInitializationException, and the type stays unusable for the rest of the app
            // domain.
            manager = new Manager();
        }

        #endregion

        #region Destructor

        // Releases the native manager
        protected override void Dispose(bool disposing)
        {
            // Release native resource if we haven't
            if (Handle != IntPtr.Zero)
                Interop.InteropD3D.D3D_Release(cache.handle);

            // Explicitly clear the native handle
            cache.handle = IntPtr.Zero;

            base.Dispose(disposing);
        }

        #endregion

        #region Copying

        // Manager can't be copied, so we return null
        internal override Base CreateShallowCopy()
            { return null; }

        #endregion

        // Access manager globally
        internal static IntPtr GlobalHandle
            { get { return manager.Handle; } }
        /// <summary>
        /// Both accessors return the single instance built by the static constructor, so callers
        /// share one native handle and must not dispose it while other code still makes queries.
        /// </summary>
        internal static Manager GlobalManager
            { get { return manager; } }

        /// <summary>
        /// The adapter list is built lazily on first access and then reused. Nothing rebuilds or
        /// clears it.
        /// </summary>
        private static AdapterListCollection adapters = null;

        /// <summary>
        /// Get all available adapter list
        /// </summary>
        /// <value>Accesses global adapter list object</value>
        public static AdapterListCollection Adapters
        {
            // Every read takes the lock, not only the first one, so all concurrent callers receive
            // the same AdapterListCollection instance.
            get
            {
                // Locking on typeof(Manager) stops two threads from both finding adapters null and
                // each building a separate list.
                lock (typeof(Manager))
                {
                    // If the AdapterListCollection constructor throws, adapters stays null, so the
                    // next access tries to build the list again.
                    if (adapters == null)
                        adapters = new AdapterListCollection(GlobalHandle);

                    return adapters;
                }
            }
        }

        /// <summary>
        /// The adapter index is cast to uint without a range check, so a negative value such as -1
        /// reaches native code as 4294967295. The out result keeps the raw code so callers can tell
        /// one failure from another.
        /// </summary>
        public static bool CheckDepthStencilMatch(int adapter,
            DeviceType deviceType, Format adapterFormat,
            Format renderTargetFormat, DepthFormat depthStencilFormat,
            out int result)
        {
            // DepthFormat is cast to the same Interop.Format type as the colour formats, because
            // the native call takes one format type for all three.
            result = Interop.InteropD3D.D3D_CheckDepthStencilMatch(GlobalHandle,
                 (uint)adapter, (Interop.DevType)deviceType,
                 (Interop.Format)adapterFormat,
                 (Interop.Format)renderTargetFormat,
                 (Interop.Format)depthStencilFormat);

             return Interop.Common.Success(result);
        }

        /// <summary>
        /// Same native call as the overload above, but the raw result code is discarded and only
        /// success or failure is returned.
        /// </summary>
        public static bool CheckDepthStencilMatch(int adapter,
            DeviceType deviceType, Format adapterFormat,
            Format renderTargetFormat, DepthFormat depthStencilFormat)
        {
            int result = Interop.InteropD3D.D3D_CheckDepthStencilMatch(GlobalHandle,
                 (uint)adapter, (Interop.DevType)deviceType,
                 (Interop.Format)adapterFormat,
                 (Interop.Format)renderTargetFormat,
                 (Interop.Format)depthStencilFormat);

            return Interop.Common.Success(result);
        }

        /// <summary>
        /// Usage is passed as a raw uint, so combined flag values reach native code unchanged.
        /// </summary>
        public static bool CheckDeviceFormat(int adapter, DeviceType deviceType,
            Format adapterFormat, Usage usage, ResourceType resourceType, 
            Format checkFormat, out int result)
        {
            result = Interop.InteropD3D.D3D_CheckDeviceFormat(GlobalHandle, (uint)adapter,
                (Interop.DevType)deviceType, (Interop.Format)adapterFormat, (uint)usage,
                (Interop.ResourceType)resourceType, (Interop.Format)checkFormat);
            
            return Interop.Common.Success(result);
        }

        public static bool CheckDeviceFormat(int adapter, DeviceType deviceType,
            Format adapterFormat, Usage usage, ResourceType resourceType,
            Format checkFormat)
        {
            int result = Interop.InteropD3D.D3D_CheckDeviceFormat(GlobalHandle, (uint)adapter,
                (Interop.DevType)deviceType, (Interop.Format)adapterFormat, (uint)usage,
                (Interop.ResourceType)resourceType, (Interop.Format)checkFormat);

            return Interop.Common.Success(result);
        }

        /// <summary>
        /// This overload lets a depth format be checked through the same native function by casting
        /// DepthFormat to Interop.Format.
        /// </summary>
        public static bool CheckDeviceFormat(int adapter, DeviceType deviceType,
            Format adapterFormat, Usage usage, ResourceType resourceType,
            DepthFormat checkFormat, out int result)
        {
            result = Interop.InteropD3D.D3D_CheckDeviceFormat(GlobalHandle, (uint)adapter,
                (Interop.DevType)deviceType, (Interop.Format)adapterFormat, (uint)usage,
                (Interop.ResourceType)resourceType, (Interop.Format)checkFormat);

            return Interop.Common.Success(result);
        }

        public static bool CheckDeviceFormat(int adapter, DeviceType deviceType,
            Format adapterFormat, Usage usage, ResourceType resourceType,
            DepthFormat checkFormat)
        {
            int result = Interop.InteropD3D.D3D_CheckDeviceFormat(GlobalHandle, (uint)adapter,
                (Interop.DevType)deviceType, (Interop.Format)adapterFormat, (uint)usage,
                (Interop.ResourceType)resourceType, (Interop.Format)checkFormat);

            return Interop.Common.Success(result);
        }

        /// <summary>
        /// Reports whether the device can convert sourceFormat to targetFormat; the out overload
        /// also exposes the raw code.
        /// </summary>
        public static bool CheckDeviceFormatConversion(int adapter,
            DeviceType deviceType, Format sourceFormat, Format targetFormat,
            out int result)
        {
            result = Interop.InteropD3D.D3D_CheckDeviceFormatConversion(GlobalHandle, (uint)adapter,
                (Interop.DevType)deviceType, (Interop.Format)sourceFormat,
                (Interop.Format)targetFormat);

            return Interop.Common.Success(result);
        }

        public static bool CheckDeviceFormatConversion(int adapter,
            DeviceType deviceType, Format sourceFormat, Format targetFormat)
        {
            int result = Interop.InteropD3D.D3D_CheckDeviceFormatConversion(GlobalHandle, (uint)adapter,
                (Interop.DevType)deviceType, (Interop.Format)sourceFormat,
                (Interop.Format)targetFormat);

            return Interop.Common.Success(result);
        }

        public static bool CheckDeviceMultiSampleType(int adapter,
            DeviceType deviceType, Format surfaceFormat, bool windowed,
            MultiSampleType multiSampleType, out int result,
            out int qualityLevels)
        {
            // levels starts at 0 and is filled by the native call through ref; if the call never
            // writes it, the caller gets 0 quality levels.
            uint levels = 0;

            // windowed is turned into an int by BoolToInt, and multiSampleType is passed without a
            // cast, unlike the other enum arguments.
            result = Interop.InteropD3D.D3D_CheckDeviceMultiSampleType(GlobalHandle, (uint)adapter,
                (Interop.DevType)deviceType, (Interop.Format)surfaceFormat,
                Interop.Common.BoolToInt(windowed),
                multiSampleType, ref levels);

            // The count is copied before success is checked, so after a failed call qualityLevels
            // still holds whatever value levels has.
            qualityLevels = (int)levels;

            return Interop.Common.Success(result);
        }

        public static bool CheckDeviceMultiSampleType(int adapter,
            DeviceType deviceType, Format surfaceFormat, bool windowed,
            MultiSampleType multiSampleType)
        {
            // levels is needed only because the native signature takes it by ref; its value is
            // discarded here.
            uint levels = 0;

            int result = Interop.InteropD3D.D3D_CheckDeviceMultiSampleType(GlobalHandle, (uint)adapter,
                (Interop.DevType)deviceType, (Interop.Format)surfaceFormat,
                Interop.Common.BoolToInt(windowed),
                multiSampleType, ref levels);

            return Interop.Common.Success(result);
        }

        public static bool CheckDeviceType(int adapter, DeviceType checkType,
            Format displayFormat, Format backBufferFormat, bool windowed,
            out int result)
        {
            // Checks the pair of display and back buffer formats for the given device type, in
            // windowed or full screen mode.
            result = Interop.InteropD3D.D3D_CheckDeviceType(GlobalHandle, (uint)adapter,
                (Interop.DevType)checkType, (Interop.Format)displayFormat,
                (Interop.Format)backBufferFormat, Interop.Common.BoolToInt(windowed));

            return Interop.Common.Success(result);
        }

        public static bool CheckDeviceType(int adapter, DeviceType checkType,
            Format displayFormat, Format backBufferFormat, bool windowed)
        {
            int result = Interop.InteropD3D.D3D_CheckDeviceType(GlobalHandle, (uint)adapter,
                (Interop.DevType)checkType, (Interop.Format)displayFormat,
                (Interop.Format)backBufferFormat, Interop.Common.BoolToInt(windowed));

            return Interop.Common.Success(result);
        }

        public static IntPtr GetAdapterMonitor(int adapter)
        {
            // The monitor handle is returned as is; no result code is checked, so any failure
            // shows only in the pointer's value.
            return Interop.InteropD3D.D3D_GetAdapterMonitor(GlobalHandle,
                (uint)adapter);
        }

        public static Caps GetDeviceCaps(int adapter, DeviceType deviceType)
        {
            // The struct is prepared by Interop.Caps.Create before it is passed by ref for the
            // native call to fill.
            Interop.Caps caps = Interop.Caps.Create();

            int result = Interop.InteropD3D.D3D_GetDeviceCaps
                (GlobalHandle, (uint)adapter, (Interop.DevType)deviceType, ref caps);

            // Unlike the Check methods, a failed caps query throws, carrying the raw result code
            // in the exception.
            if (!Interop.Common.Success(result))
                throw new D3DUTException(result);

            // The filled interop struct is wrapped in a managed Caps object for the caller.
            return new Caps(caps);
        }
    }

}
