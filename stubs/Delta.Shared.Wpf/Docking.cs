// Stand-in for the third-party WPF control suite (Delta.Windows.Tools.Controls): the docking state of a pane.
using System.Windows;

namespace Delta.Windows.Tools.Controls
{
    public enum DockState
    {
        Dock,
        Hidden
    }

    /// <summary>Shows a docked pane, or collapses a hidden one.</summary>
    public static class DockingManager
    {
        public static void SetState(UIElement element, DockState state)
        {
            element.Visibility = state == DockState.Hidden ? Visibility.Collapsed : Visibility.Visible;
        }
    }
}
