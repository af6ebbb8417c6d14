/*
 * Code-behind for the sequence control window, binding to a SequenceCtrlViewModel and passing
 * Next, Stop and Skip to SystemManager. Stop and Skip also end the view model's delay countdown,
 * and closing only hides the window so it can be shown again.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using CDSystem.DeviceControl.ViewModel;
using Delta.Windows.Shared;
using CDSystem.Command;

namespace CDSystem.DeviceControl.Views
{
    /// <summary>
    /// SequenceCtrlWindow.xaml 的互動邏輯
    /// </summary>
    public partial class SequenceCtrlWindow : ChromelessWindow
    {
        SequenceCtrlViewModel _methodQueueViewModel;

        public SequenceCtrlWindow(SequenceCtrlViewModel viewmodel)
        {
            InitializeComponent();
            _methodQueueViewModel = viewmodel;
            this.DataContext = _methodQueueViewModel;
        }

        private void Next_Click(object sender, RoutedEventArgs e)
        {
            SystemManager.GetInstance().NextMethod();
        }

        private void stop_Click(object sender, RoutedEventArgs e)
        {
            // The countdown is stopped first so the display does not keep ticking while the
            // sequence stops.
            _methodQueueViewModel.SkipTimer();
            SystemManager.GetInstance().StopSequence();
        }

        private void Skip_Click(object sender, RoutedEventArgs e)
        {
            SystemManager.GetInstance().SkipWait();
            // The wait is skipped in the system first, then the shown countdown is set to zero.
            _methodQueueViewModel.SkipTimer();
        }

        private void close_Click(object sender, RoutedEventArgs e)
        {
            this.Hide();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Cancelling the close keeps this instance and its bindings for reuse.
            e.Cancel = true;
            this.Hide();
        }
    }
}
