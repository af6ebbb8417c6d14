/*
 * Named color modes with declared values 0 to 4.
 */
namespace CDSystem.DeviceControl.Views
{
    public enum ColorMode
    {
        Clasic,
        Light,
        Yellow,
        Orange,
        Green
    }
}
