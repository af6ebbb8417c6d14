/*
 * Manual-control-group menu entry that opens the instrument manual control window as a non-modal
 * window owned by the main window and styled with the current theme. It does nothing without a
 * device configuration, or while the startup service flags the window as already open.
 */
using CDSystem.Command;
using CDSystem.Common;
using CDSystem.Core;
using CDSystem.DeviceControl.Model;
using CDSystem.Parameter;

namespace CDSystem.DeviceControl.Menu
{
    [CDSystem.Core.MenuPartAttribute(BaseMenu = "ManualControlGroup")]
    public class ManualControlMenuPart : CDSystem.Core.MenuPart
    {
        public ManualControlMenuPart()
            : base("ManualControlNode")
        {
            this.Icon = "touchmode_32x32.png";
            this.SizeForm = "Large";
            // Enabled regardless of user permission, unlike the sequence and scouting entries in
            // the same group.
            this.IsEanbled = true;
        }

        public override void Execute()
        {
            if (!IoC.Get<IStartupLoadService>().IsHasDeviceConfig() || IoC.Get<IStartupLoadService>().isOpenManualControl) return;
            // The flag is set before the window is built, so a second click during construction
            // also returns early.
            IoC.Get<IStartupLoadService>().isOpenManualControl = true;
            MethodEdit.Views.InstrumentManualControl icw = new CDSystem.MethodEdit.Views.InstrumentManualControl(CDSystem.Parameter.CommandKeyEnum.InstrumentManualControl);
            icw.Owner = System.Windows.Application.Current.MainWindow;
            Delta.Windows.Shared.SkinStorage.SetVisualStyle(icw, XamlHeper.ThemeStyle);
            icw.Show();
        }
    }
}
