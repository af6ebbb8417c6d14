/*
 * Control-group menu entry placed after Hold that gives a click buzz, sends the SetNextPhase
 * command as a manual action, and then disables itself.
 */
using CDSystem.Command;
using CDSystem.Core;
using CDSystem.DeviceControl.Model;
using CDSystem.DeviceControl.Views;
using CDSystem.MethodEdit.Views;
using CDSystem.Parameter;

namespace CDSystem.DeviceControl.Menu
{
    [CDSystem.Core.MenuPartAttribute(BaseMenu = "ControlGroup", PreviousMenu = "HoldLabel")]
public class NextPhaseBtn : CDSystem.Core.MenuPart
{
    public NextPhaseBtn() : base("NextPhaseLabel")
    {
        this.Icon = "Next_32x32.png";
        this.SizeForm = "Large";
    }

    public override void Execute()
    {
        //蜂鸣反馈
        CDSystem.Command.Business.BuzzerControlBusiness.BuzzerControl(BuzzTypeEnum.Click, 0);
        // The button disables itself after sending; nothing in this class enables it again.
        SystemManager.GetInstance().ExecuteByManual(CommandKeyEnum.SetNextPhase, new object[] { "Manual" }, "");
        //界面相应降低release到设定执行完
        this.IsEanbled = false;
    }
}
}
