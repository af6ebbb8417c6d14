using CDSystem.Command;
using CDSystem.Core;
using CDSystem.DeviceControl.Model;
using CDSystem.DeviceControl.Views;
using CDSystem.DeviceControl.ViewModel;
using CDSystem.MethodEdit.Views;
using CDSystem.Parameter;

namespace CDSystem.DeviceControl.Menu
{
    /// <summary>
    /// Check button for the log book pane, which sits in column ctest0 of the lower row test2.
    /// </summary>
    [CDSystem.Core.MenuPartAttribute(BaseMenu = "ViewGroup", PreviousMenu = "Curves")]
    public class LogBookBtn : CDSystem.Core.MenuPart
    {
        public LogBookBtn() : base("LogBook")
        {
            this.ConType = (int)(ConnectionTypeEnum.Check);
            this.IsChecked = true;
            this.Icon = "pageorientationlandscape_32x32.png";
            this.SizeForm = "Large";
        }

        public override void Execute()
        {
            // The tab control's visibility follows the check state; column width is handled below.
            ObjectManager.InstrumentControlView.tabControl1.Visibility = IsChecked ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            if (!IsChecked)
            {
                // Collapse the log column; the lower row collapses only when the flow and status
                // columns are also zero.
                ObjectManager.InstrumentControlView.ctest0.Width = new System.Windows.GridLength(0);
                if (ObjectManager.InstrumentControlView.ctes1.Width.Value == 0 && ObjectManager.InstrumentControlView.ctest2.Width.Value == 0)
                {
                    ObjectManager.InstrumentControlView.test2.Height = new System.Windows.GridLength(0);
                }
            }
            else
            {
                // Restore the curve row's 2* share only if it is shown.
                if (ObjectManager.InstrumentControlView.test1.Height.Value > 0)
                {
                    ObjectManager.InstrumentControlView.test1.Height = new System.Windows.GridLength(2, System.Windows.GridUnitType.Star);
                }
                // Reopen the lower row if every pane in it was hidden.
                if (ObjectManager.InstrumentControlView.test2.Height.Value == 0)
                {
                    ObjectManager.InstrumentControlView.test2.Height = new System.Windows.GridLength(1, System.Windows.GridUnitType.Star);
                }
                   
                // Log and status take 1* and flow 2* when visible; hidden columns stay at zero.
                ObjectManager.InstrumentControlView.ctest0.Width = new System.Windows.GridLength(1, System.Windows.GridUnitType.Star);
                if (ObjectManager.InstrumentControlView.ctest2.Width.Value > 0)
                {
                    ObjectManager.InstrumentControlView.ctest2.Width = new System.Windows.GridLength(1, System.Windows.GridUnitType.Star);
                }

                if (ObjectManager.InstrumentControlView.ctes1.Width.Value > 0)
                {
                    ObjectManager.InstrumentControlView.ctes1.Width = new System.Windows.GridLength(2, System.Windows.GridUnitType.Star);
                }
            } 
        }
    }
}
