/*
 * Control-group menu entry placed after Pause that gives a click buzz and then sends the
 * ContinueRun command as a manual action through the SystemManager singleton.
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
    [CDSystem.Core.MenuPartAttribute(BaseMenu = "ControlGroup", PreviousMenu = "PauseLabel")]
    public class ContinueBtn : CDSystem.Core.MenuPart
    {
        public ContinueBtn()
            : base("ContinueLabel")
        {
            this.Icon = "Continue_32x32.png";
            this.SizeForm = "Large";
        }

        public override void Execute()
        {
            //蜂鸣反馈
            BuzzerControlBusiness.BuzzerControl(BuzzTypeEnum.Click, 0);
            // Same call shape as Hold, Pause, Next phase and Stop: one "Manual" argument and an
            // empty final string.
            SystemManager.GetInstance().ExecuteByManual(CommandKeyEnum.ContinueRun, new object[] { "Manual" }, "");
        }
    }
}
