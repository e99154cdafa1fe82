/*
 * Timer firing modes and a pair holding the minimum and maximum period.
 */
namespace DalneTec.SST.Common
{
    public enum TimerMode
    {
        OneShot,
        Periodic
    }

    public struct TimerCaps
    {
        public int periodMin;
        public int periodMax;
    }
}
