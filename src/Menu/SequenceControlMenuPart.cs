/*
 * Manual-control-group entry placed after ManualControlNode that opens the sequence window through
 * the SystemManager singleton. It is enabled only for users holding ManualSequence, read once at
 * construction.
 */
using CDSystem.Command;
using CDSystem.Core;
using CDSystem.Parameter;

namespace CDSystem.DeviceControl.Menu
{
    [CDSystem.Core.MenuPartAttribute(BaseMenu = "ManualControlGroup", PreviousMenu = "ManualControlNode")]
    internal class SequenceControlMenuPart : CDSystem.Core.MenuPart
    {
        public SequenceControlMenuPart()
            : base("SequenceControlNode")
        {
            this.Icon = "touchmode_32x32.png";
            this.SizeForm = "Large";
            this.IsEanbled = SystemParam.CurrentUser.GetPermission(OperateItemEnum.ManualSequence);
        }

        public override void Execute()
        {
            SystemManager.GetInstance().OpenSequenceWin();
        }
    }
}
