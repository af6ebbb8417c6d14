/*
 * Check button that shows or hides the log book pane by toggling tabControl1's visibility and
 * resizing the grid. Unchecking zeroes its column and collapses the lower row when the flow scheme
 * and status columns are zero as well. Checking reopens the lower row if needed, keeps a visible
 * curve row at 2 star and gives this column 1 star. It also resets visible siblings to 1 star for
 * status and 2 star for flow scheme, the same weights FlowSchemeBtn and RunStatusBtn use.
 */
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
    /// Check button for the log book pane, which sits in column logBookColumn of lowerRow.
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
            // Visibility follows the check state on both branches and is set before any sizes
            // change.
            ObjectManager.InstrumentControlView.tabControl1.Visibility = IsChecked ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            if (!IsChecked)
            {
                ObjectManager.InstrumentControlView.logBookColumn.Width = new System.Windows.GridLength(0);
                if (ObjectManager.InstrumentControlView.flowSchemeColumn.Width.Value == 0 && ObjectManager.InstrumentControlView.statusColumn.Width.Value == 0)
                {
                    ObjectManager.InstrumentControlView.lowerRow.Height = new System.Windows.GridLength(0);
                }
            }
            else
            {
                // Only a visible curve row is reset; a zero-height one stays hidden.
                if (ObjectManager.InstrumentControlView.curvesRow.Height.Value > 0)
                {
                    ObjectManager.InstrumentControlView.curvesRow.Height = new System.Windows.GridLength(2, System.Windows.GridUnitType.Star);
                }
                if (ObjectManager.InstrumentControlView.lowerRow.Height.Value == 0)
                {
                    // A collapsed lower row is reopened at 1 star so the returning column is
                    // visible.
                    ObjectManager.InstrumentControlView.lowerRow.Height = new System.Windows.GridLength(1, System.Windows.GridUnitType.Star);
                }
                   
                // Example: with the flow scheme hidden and status shown, log book and status get 1
                // star each, an even split of the row.
                ObjectManager.InstrumentControlView.logBookColumn.Width = new System.Windows.GridLength(1, System.Windows.GridUnitType.Star);
                if (ObjectManager.InstrumentControlView.statusColumn.Width.Value > 0)
                {
                    ObjectManager.InstrumentControlView.statusColumn.Width = new System.Windows.GridLength(1, System.Windows.GridUnitType.Star);
                }

                if (ObjectManager.InstrumentControlView.flowSchemeColumn.Width.Value > 0)
                {
                    ObjectManager.InstrumentControlView.flowSchemeColumn.Width = new System.Windows.GridLength(2, System.Windows.GridUnitType.Star);
                }
            } 
        }
    }
}
