/*
 * Reports which DeviceSize category applies to the current device.
 */
using LeaseMiles.Common.Model;

namespace LeaseMiles.Common.Interfaces
{
    public interface IDeviceSize
    {
        DeviceSize GetDeviceSize();
    }
}
