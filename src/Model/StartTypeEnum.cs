/*
 * Start kinds with values 0 to 3; StartTypeIntConverter compares these numbers.
 */
namespace CDSystem.DeviceControl.Model
{
    public enum StartTypeEnum
    {
        Method,
        Sequence,
        Scouting,
        AutoSampler
    }
}
