/*
 * Manual-control-group entry placed after SequenceControlNode that opens the scouting window
 * through the SystemManager singleton. It is enabled only for users holding the ManualSequence
 * permission, read once at construction.
 */
using CDSystem.Command;
using CDSystem.Core;
using CDSystem.Parameter;

namespace CDSystem.DeviceControl.Menu
{
    [CDSystem.Core.MenuPartAttribute(BaseMenu = "ManualControlGroup", PreviousMenu = "SequenceControlNode")]
    internal class ScoutingControlMenuPart : CDSystem.Core.MenuPart
    {
        public ScoutingControlMenuPart()
            : base("ScoutingControlNode")
        {
            this.Icon = "touchmode_32x32.png";
            this.SizeForm = "Large";
            this.IsEanbled = SystemParam.CurrentUser.GetPermission(OperateItemEnum.ManualSequence);
        }

        public override void Execute()
        {
            SystemManager.GetInstance().OpenScoutingWin();
        }
    }
}
