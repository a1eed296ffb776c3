// Stand-in for asking the display, a device, for its refresh rate: no display can be asked here,
// so it answers a plain 60 Hz.
namespace Tidbit
{
    public static class DisplayInfo
    {
        public static int GetHighestRefreshRate()
        {
            return 60;
        }
    }
}
