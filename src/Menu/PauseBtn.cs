/*
 * Control-group menu entry placed after Run that gives a click buzz and sends the Pause command as
 * a manual action through the SystemManager singleton.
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
    [CDSystem.Core.MenuPartAttribute(BaseMenu = "ControlGroup", PreviousMenu = "RunLabel")]
public class PauseBtn : CDSystem.Core.MenuPart
{
    public PauseBtn() : base("PauseLabel")
    {
            this.Icon = "pause_32x32.png";
            this.SizeForm = "Large";
            // Enabled only if the current user holds MethodPause; this is read once, when the
            // button is built.
            this.IsEanbled = Parameter.SystemParam.CurrentUser.GetPermission(Parameter.OperateItemEnum.MethodPause);
    }

    public override void Execute()
    {
        //蜂鸣反馈
        CDSystem.Command.Business.BuzzerControlBusiness.BuzzerControl(BuzzTypeEnum.Click, 0);
        SystemManager.GetInstance().ExecuteByManual(CommandKeyEnum.Pause, new object[] { "Manual" }, "");
    }
}
}
