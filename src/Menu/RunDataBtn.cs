/*
 * Check button that shows or hides the run data pane. When checked, the row height becomes Auto,
 * sizing to its content, and runDataView fills its items. When unchecked, the row goes to zero
 * height and the items are cleared, so a hidden pane holds no data.
 */
using CDSystem.Command;
using CDSystem.Core;
using CDSystem.DeviceControl.Model;
using CDSystem.DeviceControl.Views;
using CDSystem.DeviceControl.ViewModel;
using CDSystem.MethodEdit.Views;
using CDSystem.Parameter;
using System.Windows;

namespace CDSystem.DeviceControl.Menu
{
    /// <summary>
    /// Check button for the run data pane, held in row runDataRow.
    /// </summary>
    [CDSystem.Core.MenuPartAttribute(BaseMenu = "ViewGroup")]
    public class RunDataBtn : CDSystem.Core.MenuPart
        {
            public RunDataBtn() 
                : base("RunData")
            {
                this.ConType = (int)(ConnectionTypeEnum.Check);
                this.IsChecked = true;
                this.Icon = "gaugestylelinearhorizontal_32x32.png";
                this.SizeForm="Large";
            }

            public override void Execute()
            {
                if (IsChecked)
                {
                        // Auto, unlike the star rows the other view buttons use, so this row takes
                        // exactly its content height and is not part of the 2:1 curve/lower split.
                        ObjectManager.InstrumentControlView.runDataRow.Height = new System.Windows.GridLength(1, System.Windows.GridUnitType.Auto);
                        ObjectManager.InstrumentControlView.runDataView.InitItems();
                }
                else
                {
                    ObjectManager.InstrumentControlView.runDataRow.Height = new System.Windows.GridLength(0);
                        ObjectManager.InstrumentControlView.runDataView.ClearItems();
                }
            }
        }
}
