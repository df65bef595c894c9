/*
 * Device creation settings held in private fields that nothing in the struct assigns, so Create
 * yields an all-zero value, including a zero window handle.
 */
namespace Jaldefen.Graphics.D3DUT.Interop;

using System;

internal struct DeviceCreationParameters
{
    private uint AdapterOrdinal;
    private DevType DeviceType;
    private IntPtr hFocusWindow;
    private uint BehaviorFlags;
    public static DeviceCreationParameters Create()
    {
        return new DeviceCreationParameters();
    }
}
