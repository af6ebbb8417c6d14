using CDSystem.DeviceControl.Views;

namespace CDSystem.DeviceControl
{
    /// <summary>
    /// Holds the control screen for the menu parts; set by the screen when it is built.
    /// </summary>
    public static class ObjectManager
    {
        public static InstrumentControlView InstrumentControlView { get; set; }
    }
}
