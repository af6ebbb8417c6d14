/*
 * Control-group menu entry placed after Continue that gives a click buzz and sends the Hold
 * command as a manual action through the SystemManager singleton.
 */
using CDSystem.Command;
using CDSystem.Command.Business;
using CDSystem.Core;
using CDSystem.DeviceControl.Model;
using CDSystem.DeviceControl.Views;
using CDSystem.MethodEdit.Views;
using CDSystem.Parameter;

namespace CDSystem.DeviceControl.Menu
{
    [CDSystem.Core.MenuPartAttribute(BaseMenu = "ControlGroup", PreviousMenu = "ContinueLabel")]
    public class HoldBtn : CDSystem.Core.MenuPart
    {
        public HoldBtn() : base("HoldLabel")
        {
            this.Icon = "hold.png";
            this.SizeForm = "Large";
        }

        public override void Execute()
        {
            //蜂鸣反馈
            BuzzerControlBusiness.BuzzerControl(BuzzTypeEnum.Click, 0);
            SystemManager.GetInstance().ExecuteByManual(CommandKeyEnum.Hold, new object[] { "Manual" }, "");
        }
    }
}
