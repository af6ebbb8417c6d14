/*
 * Connection-group menu entry that disconnects the system, first ending any run in progress. When
 * idle, it asks for confirmation and disconnects at once. When a method or manual run is active,
 * it asks whether to end it, shows a busy window and sends the stop command on a background
 * worker. The worker's completion handler, back on the UI thread, then disconnects on success or
 * shows the error, and closes the busy window either way.
 */
using System.ComponentModel;
using System.Windows;
using CDSystem.Command;
using CDSystem.Core;
using CDSystem.DeviceControl.Views;
using CDSystem.MsgBox;
using CDSystem.Main.ViewManager;
using CDSystem.Main.ViewManager.View;
using CDSystem.Parameter;

namespace CDSystem.DeviceControl.Menu
{
    [CDSystem.Core.MenuPartAttribute(BaseMenu = "ConnectionGroup")]
    public class DisconnectBtn : CDSystem.Core.MenuPart
    {
        /// <summary>
        /// A new busy window is created for each stopping run and closed by the completion handler.
        /// </summary>
        private BusyWindow _busyWin;

        /// <summary>
        /// One worker is built in the constructor and reused for every stop, with both handlers
        /// attached once.
        /// </summary>
        BackgroundWorker _worker;
        public DisconnectBtn() : base("DisconnectLabel")
        {
            this.Icon = "disconnect.png";
            this.SizeForm = "Large";
            _worker = new BackgroundWorker();
            _worker.DoWork += Worker_DoWork;
            _worker.RunWorkerCompleted += Worker_RunWorkerCompleted;
        }

        public override void Execute()
        {
            // While the worker is still stopping the run, the disconnect that follows it is already
            // on its way.
            if (_worker.IsBusy) return;

            // Idle means nothing needs stopping, so disconnect runs directly on the UI thread
            // without the worker.
            if (SystemParam.RunType == RunTypeEnum.Idle)
            {
                MessageBoxResult rslt = MsgBoxDialog.Show(System.Windows.Application.Current.MainWindow, "Are you sure disconnect system?", "", MessageBoxButton.OKCancel, MessageBoxImage.Question);
                if (rslt == MessageBoxResult.Cancel) return;

                SystemManager.GetInstance().Disconnect();
            }
            else
            {
                // Any run type other than Method is described as "manual" in the prompt.
                MessageBoxResult rslt = MsgBoxDialog.Show(System.Windows.Application.Current.MainWindow, "System is running a " + (SystemParam.RunType == RunTypeEnum.Method ? "method" : "manual") + "!\r\n Are you sure to end it?",
              "Question", MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (rslt == MessageBoxResult.No) return;

                // The busy window is shown before the worker starts so the completion handler
                // always has a window to close.
                _busyWin = new BusyWindow();
                _busyWin.Owner = System.Windows.Application.Current.MainWindow;
                _busyWin.Show();
                _worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Runs on the UI thread after the stop command returns, so disconnect follows the stop; a
        /// stop that failed leaves the connection as it is and shows why.
        /// </summary>
        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error == null) SystemManager.GetInstance().Disconnect();
            else MsgBoxDialog.Show(System.Windows.Application.Current.MainWindow, e.Error.Message, "", MessageBoxButton.OK, MessageBoxImage.Error);
            _busyWin.Close();
        }

        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a worker thread; an exception thrown here reaches the completion handler as
            // e.Error instead of leading to a disconnect.
            SystemManager.GetInstance().ExecuteByLog(CommandKeyEnum.StopRun, "Manual");
        }
    }
}
