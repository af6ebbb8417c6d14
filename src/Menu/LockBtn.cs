/*
 * Help-group menu entry that opens a LockView showing the current user's name and blocks in
 * ShowDialog until that window closes.
 */
using CDSystem.Command;
using CDSystem.Core;
using CDSystem.DeviceControl.Views;
using CDSystem.MethodEdit.Views;
using CDSystem.Parameter;

namespace CDSystem.DeviceControl.Menu
{
    [CDSystem.Core.MenuPartAttribute(BaseMenu = "HelpGroup")]
    public class LockBtn : CDSystem.Core.MenuPart
    {
        public LockBtn() : base("LockLabel")
        {
            this.Icon = "locknavigation_32x32.png";
            this.SizeForm = "Large";
        }

        public override void Execute()
        {
            LockView lockview = new LockView();
            // SystemParam.CurrentUser must be set before this runs, or this line throws.
            lockview.currentUser.Text = SystemParam.CurrentUser.UserName;
            lockview.ShowDialog();
        }
    }
}
