/*
 * Check button that shows or hides the curve chart row of the instrument control view by resizing
 * grid rows. When checked, the curve row gets 2 star units, and the lower row, if still visible,
 * is reset to 1 star, so the two split the height 2:1. When unchecked, the curve row is set to
 * zero height. The other view buttons test these heights against zero to tell whether a pane is
 * shown, so zero works as the hidden marker.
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
        /// Check button for the curve pane, held in row curvesRow.
        /// </summary>
        [CDSystem.Core.MenuPartAttribute(BaseMenu = "ViewGroup",PreviousMenu="RunData")]
        public class CurvesBtn : CDSystem.Core.MenuPart
        {
            public CurvesBtn() 
                : base("Curves")
            {
                this.ConType = (int)(ConnectionTypeEnum.Check);
                this.IsChecked = true;
                this.Icon = "area_32x32.png";
                this.SizeForm = "Large";
            }

            public override void Execute()
            {
                if (IsChecked)
                {
                    ObjectManager.InstrumentControlView.curvesRow.Height = new System.Windows.GridLength(2, System.Windows.GridUnitType.Star);
                    // A lower row already at zero stays hidden; only a visible one is brought back
                    // to 1 star.
                    if (ObjectManager.InstrumentControlView.lowerRow.Height.Value > 0)
                    {
                        ObjectManager.InstrumentControlView.lowerRow.Height = new System.Windows.GridLength(1, System.Windows.GridUnitType.Star);
                    }
                }
                else
                {
                    ObjectManager.InstrumentControlView.curvesRow.Height = new System.Windows.GridLength(0);

                }
            }
        }
}
