/*
 * View-group check button placed after RunStatus that docks the view's Navigator pane while
 * checked and hides it while unchecked, through DockingManager.SetState. It starts checked, and
 * with no access modifier the class is internal to its assembly.
 */
using CDSystem.Command;
using CDSystem.Core;
using CDSystem.DeviceControl.Model;
using CDSystem.DeviceControl.Views;
using CDSystem.Parameter;
using Delta.Windows.Tools.Controls;
using System.Windows;

namespace CDSystem.DeviceControl.Menu
{
    [CDSystem.Core.MenuPartAttribute(BaseMenu = "ViewGroup", PreviousMenu = "RunStatus")]
    class OpenMethodNavigatorTab : CDSystem.Core.MenuPart
    {
        public OpenMethodNavigatorTab()
            : base("OpenDCMethodNavigatorTab")
        {
            this.SizeForm = "Large";
            this.ConType = (int)(ConnectionTypeEnum.Check);
            this.IsChecked = true;
            this.Icon = "icon-open-doc-32.png";
        }

        public override void Execute()
        {
            // Only the dock state changes; the Navigator pane itself is neither created nor
            // removed here.
            if (IsChecked)
                Delta.Windows.Tools.Controls.DockingManager.SetState(ObjectManager.InstrumentControlView.Navigator, Delta.Windows.Tools.Controls.DockState.Dock);
            else
                Delta.Windows.Tools.Controls.DockingManager.SetState(ObjectManager.InstrumentControlView.Navigator, Delta.Windows.Tools.Controls.DockState.Hidden);
       }
    }
}
