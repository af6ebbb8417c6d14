/*
 * Check button that shows or hides the flow scheme pane by resizing the instrument control view's
 * grid. Unchecking sets its column to zero and collapses the whole lower row once the log book and
 * status columns are also zero. Checking keeps a visible curve row at 2 star and reopens a
 * collapsed lower row at 1 star. It then sets this column to 2 star and any visible sibling column
 * to 1 star.
 */
using CDSystem.Command;
using CDSystem.Core;
using CDSystem.DeviceControl.Model;
using CDSystem.DeviceControl.Views;
using CDSystem.Parameter;

namespace CDSystem.DeviceControl.Menu
{
    /// <summary>
    /// Check button for the flow scheme pane, which sits in column flowSchemeColumn of lowerRow.
    /// </summary>
    [CDSystem.Core.MenuPartAttribute(BaseMenu = "ViewGroup", PreviousMenu = "LogBook")]
    public class FlowSchemeBtn : CDSystem.Core.MenuPart
    {
        public FlowSchemeBtn() : base("FlowScheme")
        {
            this.ConType = (int)(ConnectionTypeEnum.Check);
            this.IsChecked = true;
            this.Icon = "chartsshowlegend_32x32.png";
            this.SizeForm = "Large";
        }

        public override void Execute()
        {
            if (!IsChecked)
            {
                ObjectManager.InstrumentControlView.flowSchemeColumn.Width = new System.Windows.GridLength(0);
                // Zero width on both siblings means nothing is left in the lower row, so its
                // height goes to zero too.
                if ( ObjectManager.InstrumentControlView.logBookColumn.Width.Value == 0 &&  ObjectManager.InstrumentControlView.statusColumn.Width.Value == 0)
                {
                    ObjectManager.InstrumentControlView.lowerRow.Height = new System.Windows.GridLength(0);
                }
            }
            else
            {
                // A hidden curve row stays hidden; only a visible one is reset to 2 star.
                if (ObjectManager.InstrumentControlView.curvesRow.Height.Value > 0)
                {
                    ObjectManager.InstrumentControlView.curvesRow.Height = new System.Windows.GridLength(2, System.Windows.GridUnitType.Star);
                }
                // Reopen the lower row if it was collapsed so that the column being shown has
                // room.
                if (ObjectManager.InstrumentControlView.lowerRow.Height.Value == 0)
                {
                    ObjectManager.InstrumentControlView.lowerRow.Height = new System.Windows.GridLength(1, System.Windows.GridUnitType.Star);
                }


                // Example: with all three columns shown, widths of 2, 1 and 1 star give the flow
                // scheme half the row and the log book and status a quarter each.
                ObjectManager.InstrumentControlView.flowSchemeColumn.Width = new System.Windows.GridLength(2, System.Windows.GridUnitType.Star);
                if (ObjectManager.InstrumentControlView.logBookColumn.Width.Value > 0)
                {
                    ObjectManager.InstrumentControlView.logBookColumn.Width = new System.Windows.GridLength(1, System.Windows.GridUnitType.Star);
                }

                if (ObjectManager.InstrumentControlView.statusColumn.Width.Value > 0)
                {
                    ObjectManager.InstrumentControlView.statusColumn.Width = new System.Windows.GridLength(1, System.Windows.GridUnitType.Star);
                }
            }
        }
    }
}
