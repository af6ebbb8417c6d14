/*
 * Control-group menu entry placed after Next phase that ends the current run after a Yes/No
 * confirmation, sending StopRun as a manual action and then disabling itself. It is enabled only
 * for users holding the MethodStop permission, read when the button is built.
 */
using CDSystem.Command;
using CDSystem.Core;
using CDSystem.DeviceControl.Views;
using CDSystem.MethodEdit.Views;
using CDSystem.Parameter;
using CDSystem.Command.Business;
using System.Windows;
using CDSystem.DeviceControl.Model;
using CDSystem.MsgBox;

namespace CDSystem.DeviceControl.Menu
{
    [CDSystem.Core.MenuPartAttribute(BaseMenu = "ControlGroup", PreviousMenu = "NextPhaseLabel")]
    public class StopBtn : CDSystem.Core.MenuPart
    {
        public StopBtn() : base("StopLabel")
        {
            this.Icon = "stop_32x32.png";
            this.SizeForm = "Large";
            this.IsEanbled = SystemParam.CurrentUser.GetPermission(OperateItemEnum.MethodStop);
        }

        public override void Execute()
        {
            // Any run type other than Method is named "manual" in the prompt.
            MessageBoxResult rslt = MsgBoxDialog.Show(System.Windows.Application.Current.MainWindow, "Are you sure to end " + (SystemParam.RunType == RunTypeEnum.Method ? "method" : "manual") + " run?"
                , "Question", MessageBoxButton.YesNo, MessageBoxImage.Question);
            // Answering No sends nothing and leaves the button enabled.
            if (rslt == MessageBoxResult.Yes)
            {
                SystemManager.GetInstance().ExecuteByManual(CommandKeyEnum.StopRun, new object[] { "Manual" }, "");
                //界面相应降低stop到设定执行完
                this.IsEanbled = false;
            }
        }
    }
}
