/*
 * Hidden Help-group menu entry placed after the Simulation entry; running it calls ResetReferences
 * on the shared instrument control view.
 */
using CDSystem.Command;
using CDSystem.Core;
using CDSystem.DeviceControl.Model;
using CDSystem.DeviceControl.Views;
using CDSystem.DeviceControl.ViewModel;
using CDSystem.MethodEdit.Views;
using CDSystem.Parameter;

namespace CDSystem.DeviceControl.Menu
{
    [CDSystem.Core.MenuPartAttribute(BaseMenu = "HelpGroup", PreviousMenu = "Simulation")]
    public class ClearBtn : CDSystem.Core.MenuPart
    {
        public ClearBtn() : base("Clear")
        {
            this.Icon = "Run_32x32.png";
            this.SizeForm = "Large";
            // Hidden from the menu at construction, as TestBtn is.
            this.IsVisible = false;
        }

        public override void Execute()
        {
            ObjectManager.InstrumentControlView.ResetReferences();
        }
    }
}
