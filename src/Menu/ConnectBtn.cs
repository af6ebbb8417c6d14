/*
 * Connection-group menu entry whose Execute asks the SystemManager singleton to connect, with no
 * check of the current state first.
 */
using CDSystem.Command;
using CDSystem.Core;
using CDSystem.DeviceControl.Views;
using CDSystem.MethodEdit.Views;
using CDSystem.Parameter;

namespace CDSystem.DeviceControl.Menu
{
    [CDSystem.Core.MenuPartAttribute(BaseMenu = "ConnectionGroup")]
    public class ConnectBtn : CDSystem.Core.MenuPart
    {
        public ConnectBtn() : base("ConnectLabel")
        {
            this.Icon = "navigationbar_32x32.png";
            this.SizeForm = "Large";
        }

        public override void Execute()
        {
            SystemManager.GetInstance().Connect();
        }
    }
}
