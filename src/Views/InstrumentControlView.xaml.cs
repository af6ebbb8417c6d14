using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using CDSystem.Command;
using CDSystem.Common;
using CDSystem.Core;
using CDSystem.Core.Services;
using CDSystem.Database.DbOperation;
using CDSystem.DeviceControl.ViewModel;
using CDSystem.Driver.Core.Interface;
using CDSystem.Main.ViewManager.CommandModel;
using CDSystem.Parameter;
using CDSystem.Sensor;
using Delta.Windows.Shared;

namespace CDSystem.DeviceControl.Views
{
    /// <summary>
    /// The instrument control screen: run data, curves, log book, flow scheme and status panes beside
    /// the method navigator. It follows the system manager's events and the live signal queues, and
    /// hands every change to its panes on the UI thread.
    /// </summary>
    public partial class InstrumentControlView : UserControl
    {
        private readonly SequenceCtrlViewModel _sequenceViewModel = new SequenceCtrlViewModel();
        private readonly ScoutingCtrlViewModel _scoutingViewModel = new ScoutingCtrlViewModel();
        private SequenceCtrlWindow _sequenceWindow;
        private ScoutingCtrlWindow _scoutingWindow;

        public InstrumentControlView()
        {
            InitializeComponent();
            ViewModel = new InstrumentControlViewModel();
            DataContext = ViewModel;
            ObjectManager.InstrumentControlView = this;
            Loaded += (s, e) => LoadNavigator();

            var manager = SystemManager.GetInstance();
            var commands = ViewModel.CommandsQueueViewModel;
            manager.ConnectionChanged += connected => OnUi(() => ShowStatus(SignalEnum.Connect, "Connect", connected ? "Online" : "Offline"));
            manager.RunStateChanged += state => OnUi(() => ShowStatus(SignalEnum.RunState, "Run Status", state));
            manager.CommandSent += (key, parameters, time) => OnUi(() =>
            {
                ViewModel.RunLogs.Add(new LogItem(time, key + " " + string.Join(", ", parameters)));
                runDataView.UpdateBy(key, parameters);
            });
            manager.MethodStarted += item => OnUi(() =>
            {
                commands.InitCommandCollection(item.Commands);
                commands.StartWorker();
                runDataView.DisplayBlockItem();
                runDataView.UpdateRunData(SignalEnum.CurMethodName, item.MethodName);
            });
            manager.CommandExecuted += commands.PushState;
            manager.MethodEnded += item => OnUi(() =>
            {
                commands.StopWorker();
                runDataView.HiddenBlockItem();
            });
            manager.SequenceStarted += methods => OnUi(() =>
            {
                _sequenceViewModel.InitCommandCollection(methods);
                ShowWindow(ref _sequenceWindow, () => new SequenceCtrlWindow(_sequenceViewModel));
            });
            manager.SequenceChanged += item => OnUi(() => _sequenceViewModel.UpdateMethodState(item));
            manager.ScoutingStarted += methods => OnUi(() =>
            {
                _scoutingViewModel.InitCommandCollection(methods);
                ShowWindow(ref _scoutingWindow, () => new ScoutingCtrlWindow(_scoutingViewModel));
            });
            manager.ScoutingChanged += item => OnUi(() => _scoutingViewModel.UpdateMethodState(item));
            manager.OpenSequenceWinRequested += () => OnUi(() => ShowWindow(ref _sequenceWindow, () => new SequenceCtrlWindow(_sequenceViewModel)));
            manager.OpenScoutingWinRequested += () => OnUi(() => ShowWindow(ref _scoutingWindow, () => new ScoutingCtrlWindow(_scoutingViewModel)));

            Task.Factory.StartNew(ReadSignals, TaskCreationOptions.LongRunning);
        }

        public InstrumentControlViewModel ViewModel { get; private set; }

        /// <summary>
        /// Folder of the results of the run last started.
        /// </summary>
        public string ResultDir { get; set; }

        /// <summary>
        /// Clears the run and alarm logs before a method run.
        /// </summary>
        public void Reset()
        {
            ViewModel.RunLogs.Clear();
            ViewModel.AlarmLogs.Clear();
        }

        /// <summary>
        /// Empties the live signal queues and the logs, so a replayed simulation is cleared.
        /// </summary>
        public void ResetReferences()
        {
            SignalData data;
            foreach (var queue in GlobalSensorData.SignalDatasDic.Values)
                while (queue.TryTake(out data)) { }
            Reset();
        }

        private void OnUi(Action action)
        {
            Dispatcher.BeginInvoke(action);
        }

        private void ShowStatus(SignalEnum signal, string name, string status)
        {
            runDataView.UpdateRunData(signal, status);
            var item = ViewModel.SystemVarStatuses.FirstOrDefault(s => s.Id == signal.ToString());
            if (item == null) ViewModel.SystemVarStatuses.Add(item = new SystemVarItem { Id = signal.ToString(), Name = name });
            item.Status = status;
        }

        /// <summary>
        /// One window of each kind, owned by the main window, shown again after it was hidden.
        /// </summary>
        private static void ShowWindow<T>(ref T window, Func<T> create) where T : Window
        {
            if (window == null)
            {
                window = create();
                window.Owner = Application.Current.MainWindow;
                SkinStorage.SetVisualStyle(window, XamlHeper.ThemeStyle);
            }
            window.Show();
        }

        /// <summary>
        /// Takes the live signals from every queue: the latest value of each kind goes to the run data
        /// pane, each flow alarm to the alarm log.
        /// </summary>
        private void ReadSignals()
        {
            while (true)
            {
                foreach (var pair in GlobalSensorData.SignalDatasDic)
                {
                    SignalData data, last = null;
                    while (pair.Value.TryTake(out data))
                    {
                        var alarm = last = data;
                        if (pair.Key == SignalEnum.FlowAlarm) OnUi(() => ViewModel.AlarmLogs.Add(new LogItem(alarm.DateTime, Convert.ToString(alarm.Value))));
                    }
                    if (last == null || pair.Key == SignalEnum.FlowAlarm) continue;
                    var text = last.Value is double ? ((double)last.Value).ToString("0.00") : Convert.ToString(last.Value);
                    OnUi(() => runDataView.UpdateRunData(pair.Key, text));
                }
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// Fills the navigator with the project's Method folder tree; a node's Id is its folder's id.
        /// </summary>
        private void LoadNavigator()
        {
            var methodFolder = FolderBLL.CreateFolderIfNoExists(IoC.Get<IProjectService>().CurrentProjectPath, "Method");
            var root = new TreeNode { Id = methodFolder.Id, ShowText = methodFolder.Description, Path = "/Method", FileType = "Directory", IsExpanded = true };
            AddFolders(root);
            ViewModel.FolderFileNames.Clear();
            ViewModel.FolderFileNames.Add(root);
        }

        private static void AddFolders(TreeNode node)
        {
            foreach (var folder in FolderBLL.GetChildFolders(node.Id))
            {
                var child = new TreeNode { Id = folder.Id, Parent = node, ShowText = folder.Description, Path = node.Path + "/" + folder.Description, FileType = "Directory" };
                node.Children.Add(child);
                AddFolders(child);
            }
        }
    }
}
