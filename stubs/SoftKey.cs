// Stand-in for the SDK of the USB licence dongle (testkey.SoftKey), a device this host does not have.
// It holds only what SoftKeyCheckPage calls, and always answers that no dongle is found.
namespace testkey
{
    public class SoftKey
    {
        public int CheckKeyByReadEprom()
        {
            return -1;
        }
    }
}
