/*
 * Check button that shows or hides the run status pane by toggling statusMsg's visibility and
 * resizing the grid. Unchecking zeroes its column and may collapse the lower row. Checking keeps a
 * visible curve row at 2 star, reopens a collapsed lower row at 1 star and gives status 1 star. It
 * also resets any visible log book to 1 star and flow scheme to 2 star.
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
    /// Check button for the status pane, which sits in column statusColumn of lowerRow.
    /// </summary>
    [CDSystem.Core.MenuPartAttribute(BaseMenu = "ViewGroup", PreviousMenu = "FlowScheme")]
    public class RunStatusBtn : CDSystem.Core.MenuPart
    {
        public RunStatusBtn() : base("RunStatus")
        {
            this.ConType = (int)(ConnectionTypeEnum.Check);
            this.IsChecked = true;
            this.Icon = "chartsshowlegend_32x32.png";
            this.SizeForm = "Large";
        }

        public override void Execute()
        {
            // Visibility is set first and follows the check state on both branches.
            ObjectManager.InstrumentControlView.statusMsg.Visibility = IsChecked ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            if (!IsChecked)
            {
                // Collapse this column; the whole lower row collapses only when logBookColumn and
                // flowSchemeColumn are already zero.
                ObjectManager.InstrumentControlView.statusColumn.Width = new System.Windows.GridLength(0);
                if (ObjectManager.InstrumentControlView.flowSchemeColumn.Width.Value == 0 && ObjectManager.InstrumentControlView.logBookColumn.Width.Value == 0)
                {
                    ObjectManager.InstrumentControlView.lowerRow.Height = new System.Windows.GridLength(0);
                }
            }
            else
            {
                // A hidden curve row is left at zero; only a visible one is reset.
                if (ObjectManager.InstrumentControlView.curvesRow.Height.Value > 0)
                {
                    ObjectManager.InstrumentControlView.curvesRow.Height = new System.Windows.GridLength(2, System.Windows.GridUnitType.Star);
                }

                // The lower row must be reopened when collapsed; otherwise the status column would
                // get width but no height.
                if (ObjectManager.InstrumentControlView.lowerRow.Height.Value == 0)
                {
                    ObjectManager.InstrumentControlView.lowerRow.Height = new System.Windows.GridLength(1, System.Windows.GridUnitType.Star);
                }
                    
                // Example: with all three panes shown, flow scheme gets 2 star and log book and
                // status 1 star each, so status takes a quarter of the row width.
                ObjectManager.InstrumentControlView.statusColumn.Width = new System.Windows.GridLength(1, System.Windows.GridUnitType.Star);
                if (ObjectManager.InstrumentControlView.logBookColumn.Width.Value > 0)
                {
                    ObjectManager.InstrumentControlView.logBookColumn.Width = new System.Windows.GridLength(1, System.Windows.GridUnitType.Star);
                }

                // Flow scheme keeps its double weight whichever button reopened the row.
                if (ObjectManager.InstrumentControlView.flowSchemeColumn.Width.Value > 0)
                {
                    ObjectManager.InstrumentControlView.flowSchemeColumn.Width = new System.Windows.GridLength(2, System.Windows.GridUnitType.Star);
                }
            }
        }
    }
}
