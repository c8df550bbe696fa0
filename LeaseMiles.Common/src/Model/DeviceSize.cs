/*
 * Named size categories from XSmall to ExtraLarge, plus Unknow, returned through IDeviceSize.
 */
namespace LeaseMiles.Common.Model
{
    public enum DeviceSize
    {
        XSmall,
        Small,
        Medium,
        Large,
        ExtraLarge,
        Unknow
    }
}
