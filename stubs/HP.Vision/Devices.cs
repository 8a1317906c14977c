// Stand-in for the client's hardware device library (HP.Vision.HW.Devices).
namespace HP.Vision.HW.Devices
{
    /// <summary>A device that a diagnostic result may name.</summary>
    public interface IDeviceItem
    {
    }
}
