/*
 * Code-behind for the scouting control window, which binds to a passed-in ScoutingCtrlViewModel
 * and forwards its buttons to SystemManager. Closing only hides the window, so one instance and
 * its view model live on between runs.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using CDSystem.DeviceControl.ViewModel;
using Delta.Windows.Shared;
using CDSystem.Command;
using CDSystem.Parameter;

namespace CDSystem.DeviceControl.Views
{
    /// <summary>
    /// ScoutingCtrlWindow.xaml 的互動邏輯
    /// </summary>
    public partial class ScoutingCtrlWindow : ChromelessWindow
    {
        ScoutingCtrlViewModel _methodQueueViewModel;

        public ScoutingCtrlWindow(ScoutingCtrlViewModel viewmodel)
        {
            InitializeComponent();
            _methodQueueViewModel = viewmodel;
            this.DataContext = _methodQueueViewModel;
        }

        private void Next_Click(object sender, RoutedEventArgs e)
        {
            // Next acts only in manual run mode, where it issues the get-next-vial command with
            // the argument Manual; in any other mode the click does nothing.
            if (SystemParam.RunType == RunTypeEnum.Manual) SystemManager.GetInstance().ExecuteByManual(CommandKeyEnum.LABROBOT_GET_NEXT_VIAL, new object[] { "Manual" });
        }

        private void stop_Click(object sender, RoutedEventArgs e)
        {
            SystemManager.GetInstance().StopSequence();
        }

        private void close_Click(object sender, RoutedEventArgs e)
        {
            this.Hide();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Cancelling the close keeps the window object usable for the next Show.
            e.Cancel = true;
            this.Hide();
        }
    }
}
