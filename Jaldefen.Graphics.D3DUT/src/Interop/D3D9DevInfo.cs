/*
 * Five sequential-layout structs of float fields, each with a static Create that returns an
 * instance with every field zero. The types share no state and call nothing. Sequential layout
 * fixes field order for interop marshalling, so reordering, adding or retyping a field shifts
 * which native bytes each field maps to.
 */
using System.Runtime.InteropServices;

namespace Jaldefen.Graphics.D3DUT.Interop {
    /// <summary>
    /// Five 4-byte floats, 20 bytes in all, in declaration order.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct D3DDEVINFO_D3D9BANDWIDTHTIMINGS {
        public float MaxBandwidthUtilized;
        public float FrontEndUploadMemoryUtilizedPercent;
        public float VertexRateUtilizedPercent;
        public float TriangleSetupRateUtilizedPercent;
        public float FillRateUtilizedPercent;

        /// <summary>
        /// The explicit zeros equal the default value, so Create and new give the same result; the
        /// initializer only makes the zero start visible.
        /// </summary>
        public static D3DDEVINFO_D3D9BANDWIDTHTIMINGS Create() {
            return new D3DDEVINFO_D3D9BANDWIDTHTIMINGS() {
                MaxBandwidthUtilized = 0,
                FrontEndUploadMemoryUtilizedPercent = 0,
                VertexRateUtilizedPercent = 0,
                TriangleSetupRateUtilizedPercent = 0,
                FillRateUtilizedPercent = 0
            };
        }

    }

    /// <summary>
    /// Two floats, 8 bytes; both fields sit in this order in native memory.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct D3DDEVINFO_D3D9CACHEUTILIZATION {
        public float TextureCacheHitRate;
        public float PostTransformVertexCacheHitRate;

        public static D3DDEVINFO_D3D9CACHEUTILIZATION Create() {
            return new D3DDEVINFO_D3D9CACHEUTILIZATION() {
                TextureCacheHitRate = 0,
                PostTransformVertexCacheHitRate = 0
            };
        }
    }

    /// <summary>
    /// Five floats, 20 bytes; renaming a field is harmless, but moving one changes the data it
    /// receives.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct D3DDEVINFO_D3D9INTERFACETIMINGS {
        public float WaitingForGPUToUseApplicationResourceTimePercent;
        public float WaitingForGPUToAcceptMoreCommandsTimePercent;
        public float WaitingForGPUToStayWithinLatencyTimePercent;
        public float WaitingForGPUExclusiveResourceTimePercent;
        public float WaitingForGPUOtherTimePercent;

        /// <summary>
        /// Every field starts at zero, the same as default construction.
        /// </summary>
        public static D3DDEVINFO_D3D9INTERFACETIMINGS Create() {
            return new D3DDEVINFO_D3D9INTERFACETIMINGS() {
                WaitingForGPUToUseApplicationResourceTimePercent = 0,
                WaitingForGPUToAcceptMoreCommandsTimePercent = 0,
                WaitingForGPUToStayWithinLatencyTimePercent = 0,
                WaitingForGPUExclusiveResourceTimePercent = 0,
                WaitingForGPUOtherTimePercent = 0
            };
        }

    }

    /// <summary>
    /// Four floats, 16 bytes in declaration order.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct D3DDEVINFO_D3D9PIPELINETIMINGS {
        public float VertexProcessingTimePercent;
        public float PixelProcessingTimePercent;
        public float OtherGPUProcessingTimePercent;
        public float GPUIdleTimePercent;

        public static D3DDEVINFO_D3D9PIPELINETIMINGS Create() {
            return new D3DDEVINFO_D3D9PIPELINETIMINGS() {
                VertexProcessingTimePercent = 0,
                PixelProcessingTimePercent = 0,
                OtherGPUProcessingTimePercent = 0,
                GPUIdleTimePercent = 0
            };
        }
    }

    /// <summary>
    /// Two floats, 8 bytes in declaration order.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct D3DDEVINFO_D3D9STAGETIMINGS {
        public float MemoryProcessingPercent;
        public float ComputationProcessingPercent;

        /// <summary>
        /// Like the other Create methods here, returns all fields zero.
        /// </summary>
        public static D3DDEVINFO_D3D9STAGETIMINGS Create() {
            return new D3DDEVINFO_D3D9STAGETIMINGS() {
                MemoryProcessingPercent = 0,
                ComputationProcessingPercent = 0
            };
        }
    }
}
