/*
 * Backs the instrument control panel: it holds the run log, alarm log and system variable
 * statuses, and a method folder tree whose double-click starts a run. A double-click collects the
 * approved methods under the current project's Method folder, opens the start dialog through
 * StartRunViewModel, and StartRun then turns the chosen method into MethodItem lists for
 * SystemManager as a single method, scouting, sequence or autosampler run. LogItem converts a
 * timestamp into time, volume and column volumes measured from the first injection.
 * StartRunViewModel groups methods by start type and builds the result file name from a token
 * rule.
 */
using CDSystem.Core.Services;
using CDSystem.DeviceControl.Model;
using CDSystem.MethodEdit.ViewModel;
using CDSystem.Common;
using CDSystem.Command;
using CDSystem.Core;
using CDSystem.DeviceControl.Views;
using CDSystem.Main.ViewManager.CommandModel;
using CDSystem.Main.ViewManager.ViewModels;
using CDSystem.Parameter;
using DiagramDesigner;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using CDSystem.Database.DbOperation;
using Delta.Windows.Shared;
using System.Windows;
using CDSystem.Common.Interface;
using CDSystem.Main.ViewManager.CommandViewModel;
using System.Data;
using CDSystem.Sensor;
using CDSystem.Command.AutomationKernel.Sequencer.ActionModel;
using CDSystem.MethodEdit.View;
namespace CDSystem.DeviceControl.ViewModel
{
    /// <summary>
    /// Exported through MEF under IInstrmentControlViewModel, so importers ask for the interface
    /// rather than this class.
    /// </summary>
    [Export(typeof(IInstrmentControlViewModel))]
    public class InstrumentControlViewModel : INPCBase, IInstrmentControlViewModel
    {
        int _timeWidth = 0;
        int _volumeWidth = 0;
        int _cvWidth = 0;

        /// <summary>
        /// Field initializers run before this body, so _folderModel already exists when
        /// InitFolderModel attaches the double-click command to it.
        /// </summary>
        public InstrumentControlViewModel()
        {
            RunLogs = new ObservableCollection<LogItem>();
            AlarmLogs = new ObservableCollection<LogItem>();
            SystemVarStatuses = new ObservableCollection<SystemVarItem>();
            InitFolderModel();
        }
        public ObservableCollection<LogItem> RunLogs { get; set; }

        public int TimeWidth
        {
            get { return _timeWidth; }
            set
            {
                _timeWidth = value;
                NotifyChanged("TimeWidth");
            }
        }
        public int VolumeWidth
        {
            get { return _volumeWidth; }
            set
            {
                _volumeWidth = value;
                NotifyChanged("VolumeWidth");
            }
        }
        public int CVWidth
        {
            get { return _cvWidth; }
            set
            {
                _cvWidth = value;
                NotifyChanged("CVWidth");
            }
        }

        public ObservableCollection<LogItem> AlarmLogs { get; set; }
        public ObservableCollection<SystemVarItem> SystemVarStatuses { get; set; }

        public CommandsQueueViewModel CommandsQueueViewModel { get; set; } = new CommandsQueueViewModel();

        /// <summary>
        /// The tree hides its context menu; FolderFileNames below reads and replaces this model's
        /// collection.
        /// </summary>
        FolderViewModel _folderModel = new FolderViewModel() { IsShowContext = false };
        public FolderViewModel FolderModel { get { return _folderModel; } }

        /// <summary>
        /// DoubleFolderClick clears and refills this list on every double-click, and LMDList hands
        /// out this same instance, so anyone holding it sees the contents change.
        /// </summary>
        List<Method> lmdList = new List<Method>();
        public List<Method> LMDList
        {
            get { return lmdList; }
        }

        public ObservableCollection<TreeNode> FolderFileNames
        {
            get { return _folderModel.FolderFileNames; }
            set
            {
                _folderModel.FolderFileNames = value;
            }
        }

        /// <summary>
        /// Must run before a double-click on the tree can start anything; the constructor calls it
        /// once.
        /// </summary>
        public void InitFolderModel()
        {
            _folderModel.DoubleClickCommand = new DelegateCommand(DoubleFolderClick, CanDoubleFolderClick);
        }
        private bool CanDoubleFolderClick(object obj)
        {
            return true;
        }
        /// <summary>
        /// Walks the folder tree depth-first from parentFolder, adding each child's approved method
        /// to lmdList. A folder that has an approved method counts as a leaf, so its subfolders are
        /// not searched; a folder without one is recursed into. A null or empty child list ends
        /// that branch.
        /// </summary>
        void LoadFolderMethods(Folder parentFolder)
        {
            var folders = FolderBLL.GetChildFolders(parentFolder.Id);
            if (folders == null || folders.Count == 0) return;

            foreach (var f in folders)
            {
                var m = MethodBll.GetApprovedMethod(f.Id);
                if (m != null)
                {
                    lmdList.Add(m);
                    continue;
                }
                LoadFolderMethods(f);
            }
        }
  
        /// <summary>
        /// Starts a run from a double-clicked tree node. Anything that is not a TreeNode, and the
        /// Debug and Simulation run types, return without action. The approved-method list is
        /// rebuilt from the project's "Method" folder on each click before matching.
        /// </summary>
        private void DoubleFolderClick(object obj)
        {
            if (!(obj is TreeNode)) return;

            if (SystemParam.RunType == RunTypeEnum.Debug || SystemParam.RunType == RunTypeEnum.Simulation) return;

            var tn = obj as TreeNode;
            var currentProject = IoC.Get<IProjectService>().CurrentProjectPath;
            var methodFolders = FolderBLL.CreateFolderIfNoExists(currentProject, "Method");

            lmdList.Clear();
            LoadFolderMethods(methodFolders);
            // The node matches when its Id equals the method's FolderId, that is, the node is the
            // folder holding that method.
            var lmd = lmdList.Find(p => p.FolderId == tn.Id);
            if (lmd == null)
            {
                string message = Application.Current.FindResource("Msg_DCApprovedMethod").ToString();
                string caption = Application.Current.FindResource("Msg_FailInfo").ToString();
                // The OK/Cancel result is not read; either button ends the attempt.
                MessageBox.Show(message, caption, MessageBoxButton.OKCancel, MessageBoxImage.Error);
                return;
            }

            // The view model receives every approved method and sorts them by start type itself.
            // StartType is set before SelectedMethod because it swaps the Methods list, and the
            // later selection then builds the file name.
            var viewModel = new StartRunViewModel(LMDList);
            // Scouting takes precedence: a method with a MethodScout object starts as scouting
            // whatever its MethodType.
            if (lmd.MethodScout != null) viewModel.StartType = StartTypeEnum.Scouting;
            else if (lmd.MethodType == MethodType.Sequence) viewModel.StartType = StartTypeEnum.Sequence;
            else if (lmd.MethodType == MethodType.AutoSampler) viewModel.StartType = StartTypeEnum.AutoSampler;
            else viewModel.StartType = StartTypeEnum.Method;

            viewModel.SelectedMethod = lmd;
            StartRun(viewModel);
        }

        /// <summary>
        /// Shows the start dialog modally over the main window and, only when it returns true,
        /// reloads the dialog's final SelectedMethod, which may differ from the one passed in, and
        /// builds MethodItem lists for SystemManager. A null from loading or deserializing the top
        /// method returns without executing.
        /// </summary>
        public void StartRun(StartRunViewModel viewModel)
        {
            StartRunView view = new StartRunView(viewModel);
            view.Owner = Application.Current.MainWindow;
            Delta.Windows.Shared.SkinStorage.SetVisualStyle(view, XamlHeper.ThemeStyle);
            var res = view.ShowDialog();
            if (res != true) return;


            var method = MethodBll.GetMethod(viewModel.SelectedMethod.MethodId);
            if (method == null) return;

            // Set before the start type is examined, so the result directory changes even when a
            // later step returns early.
            ObjectManager.InstrumentControlView.ResultDir = viewModel.ResultSavePath;
            PhaseModeObject phaseList = null;
            // Sequence and autosampler methods store a list of rows in MethodObj rather than a
            // phase tree, so only the other two types parse a PhaseModeObject here; for scouting
            // the parent's tree only has to parse, and each run uses its child's tree.
            if (viewModel.StartType != StartTypeEnum.Sequence && viewModel.StartType != StartTypeEnum.AutoSampler)
            {
                phaseList = method.MethodObj.DeSerializeXml<PhaseModeObject>();
                if (phaseList == null) return;
            }
            switch (viewModel.StartType)
            {
                case StartTypeEnum.Method:
                    var itemsList = new List<CommandItem>();
                    // The phase tree is flattened into itemsList, with the first phase's command
                    // also passed in; that command's CommandTag becomes the run's XType.
                    CommandItemsNodesHelper.AddCommandItems(phaseList.Children, ref itemsList, phaseList.Children[0].Command);
                    ObjectManager.InstrumentControlView.Reset();
                    SystemManager.GetInstance().ExecuteMethod(new MethodItem()
                    {
                        ResultFileName = viewModel.FileNameBase,
                        ResultFileIncludeDatetime = viewModel.IncludeDateTime,
                        SavePath = viewModel.ResultSavePath,
                        Commands = itemsList,
                        MethodId = method.MethodId,
                        MethodName = method.MethodName,
                        XType = phaseList.Children[0].Command.CommandTag
                    });

                    break;
                case StartTypeEnum.Scouting:
                    // One MethodItem per child method, each run once with no delay, all sharing
                    // the dialog's file name base, date flag and save path.
                    var scoutingSubMethods = new List<MethodItem>();
                    var methods = MethodBll.GetMethodsByParentMethodId(viewModel.SelectedMethod.MethodId);
                    for (int i = 0; i < methods.Count; i++)
                    {
                        // Each run's XType and commands come from its own child method's phase tree;
                        // a child that fails to deserialize is skipped, as in a sequence.
                        phaseList = methods[i].MethodObj.DeSerializeXml<PhaseModeObject>();
                        if (phaseList == null) continue;
                        MethodItem item = new MethodItem()
                        {
                            ResultFileIncludeDatetime = viewModel.IncludeDateTime,
                            ResultFileName = viewModel.FileNameBase,
                            Times = 1,
                            SavePath = viewModel.ResultSavePath,
                            DelayTime = 0,
                            MethodName = methods[i].MethodName,
                            MethodId = methods[i].MethodId,
                            XType = phaseList.Children[0].Command.CommandTag
                        };
                        var scoutCmds = new List<CommandItem>();
                        CommandItemsNodesHelper.AddCommandItems(phaseList.Children, ref scoutCmds, phaseList.Children[0].Command);
                        item.Commands = scoutCmds;
                        scoutingSubMethods.Add(item);
                    }
                    SystemManager.GetInstance().ExecuteScouting(scoutingSubMethods);
                    break;
                case StartTypeEnum.Sequence:
                    // Each queue row names a sub-method with its repeat count, delay and sample;
                    // the row's own MethodName is used, not the loaded sub-method's.
                    var seqSubMethods = new List<MethodItem>();

                    var seqQueueItems = method.MethodObj.DeSerializeXml<List<MethodQueueItem>>();
                    if (seqQueueItems == null || seqQueueItems.Count == 0) return;

                    foreach (var im in seqQueueItems)
                    {
                        var subMethod = MethodBll.GetMethod(im.MethodId);
                        // A sub-method that cannot be loaded ends the whole start with nothing
                        // executed, while one whose phase tree fails to parse is only skipped.
                        if (subMethod == null) return;

                        var tmpPhaseObj = subMethod.MethodObj.DeSerializeXml<PhaseModeObject>();
                        if (tmpPhaseObj == null) { continue; }
                        var seqCmds = new List<CommandItem>();
                        CommandItemsNodesHelper.AddCommandItems(tmpPhaseObj.Children, ref seqCmds, tmpPhaseObj.Children[0].Command);
                        seqSubMethods.Add(new MethodItem()
                        {
                            ResultFileIncludeDatetime = viewModel.IncludeDateTime,
                            ResultFileName = viewModel.FileNameBase,
                            Commands = seqCmds,
                            Times = im.Times,
                            SavePath = viewModel.ResultSavePath,
                            DelayTime = im.DelayTime,
                            MethodName = im.MethodName,
                            MethodId = im.MethodId,
                            Sample = im.SampleName,
                            XType = tmpPhaseObj.Children[0].Command.CommandTag
                        });
                    }
                    // If every row was skipped, ExecuteSequence still receives an empty list.
                    SystemManager.GetInstance().ExecuteSequence(seqSubMethods);
                    break;
                case StartTypeEnum.AutoSampler:
                    var autoSamplerSubMethods = new List<MethodItem>();

                    // Rows supply the injection count as Times; DelayTime is not set for
                    // autosampler runs.
                    var autoSamplerItems = method.MethodObj.DeSerializeXml<ObservableCollection<AutoSamplerItem>>();
                    if (autoSamplerItems == null || autoSamplerItems.Count == 0) return;

                    foreach (var autoSamplerItem in autoSamplerItems)
                    {
                        var subMethod = MethodBll.GetMethod(autoSamplerItem.MethodId);
                        // Handled as in the sequence branch: a missing sub-method aborts the
                        // start, a bad phase tree skips the row.
                        if (subMethod == null) return;

                        var tmpPhaseObj = subMethod.MethodObj.DeSerializeXml<PhaseModeObject>();
                        if (tmpPhaseObj == null) { continue; }

                        // Writes this row's injection volume, loading number and block size into
                        // the freshly parsed tree before flattening, so the commands carry per-row
                        // values; the tree is parsed anew for each row, so rows do not affect one
                        // another.
                        UpdateAutoSamplerCommand(tmpPhaseObj, autoSamplerItem);

                        var autoSamplerCmds = new List<CommandItem>();
                        CommandItemsNodesHelper.AddCommandItems(tmpPhaseObj.Children, ref autoSamplerCmds, tmpPhaseObj.Children[0].Command);
                        autoSamplerSubMethods.Add(new MethodItem()
                        {
                            ResultFileIncludeDatetime = viewModel.IncludeDateTime,
                            ResultFileName = viewModel.FileNameBase,
                            Commands = autoSamplerCmds,
                            Times = autoSamplerItem.InjectTimes,
                            SavePath = viewModel.ResultSavePath,
                            MethodName = autoSamplerItem.MethodName,
                            MethodId = autoSamplerItem.MethodId,
                            Sample = autoSamplerItem.SampleName,
                            XType = tmpPhaseObj.Children[0].Command.CommandTag
                        });
                    }
                    // Autosampler runs go through the same ExecuteSequence entry as sequences.
                    SystemManager.GetInstance().ExecuteSequence(autoSamplerSubMethods);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Finds commands by phase name and command name and writes parameters by position.
        /// SetInjectMethod gets InjectVolume at index 1, and when its index 0 value's text equals
        /// PartialFill it also gets LoadingNumber at index 2. Number is written at index 1 of the
        /// SetSampleBlockSize command in "MethodSettings" and of the same command in
        /// "SampleApplication/Block4", and only when both are found.
        /// </summary>
        private void UpdateAutoSamplerCommand(PhaseModeObject phaseList, AutoSamplerItem autoSamplerItem)
        {
            var methodSettingsPhase = phaseList.Children.ToList().Find(p => p.Name == "MethodSettings");
            var sampleApplicationPhase = phaseList.Children.ToList().Find(p => p.Name == "SampleApplication");
            var injectMethodCommand = methodSettingsPhase.Children.ToList().Find(p => p.Command.CommandName == CommandKeyEnum.SetInjectMethod.ToString());
            var setSampleBlockSizeCommand = methodSettingsPhase.Children.ToList().Find(p => p.Command.CommandName == CommandKeyEnum.SetSampleBlockSize.ToString());
            var blockPhase = sampleApplicationPhase.Children.ToList().Find(p => p.Name == "SampleApplication/Block4");
            var setNumberCommand = blockPhase.Children.ToList().Find(p => p.Command.CommandName == CommandKeyEnum.SetSampleBlockSize.ToString());

            if (injectMethodCommand != null)
            {
                injectMethodCommand.Command.Parameters[1].Value = autoSamplerItem.InjectVolume;
                if (injectMethodCommand.Command.Parameters[0].Value.ToString() == InjectionMode.PartialFill.ToString())
                    injectMethodCommand.Command.Parameters[2].Value = autoSamplerItem.LoadingNumber;
            }

            if (setSampleBlockSizeCommand != null && setNumberCommand != null)
            {
                setSampleBlockSizeCommand.Command.Parameters[1].Value = autoSamplerItem.Number;
                setNumberCommand.Command.Parameters[1].Value = autoSamplerItem.Number;
            }
        }
    }

    /// <summary>
    /// A named status entry for display; Status is kept in the _value field, every setter notifies,
    /// and IsSystemSignal defaults to true.
    /// </summary>
    public class SystemVarItem : INPCBase
    {
        private string _name = string.Empty;
        private string _value = string.Empty;
        public bool IsSystemSignal { get; set; } = true;
        public SystemVarItem() { }

        public string Id { get; set; }
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                NotifyChanged("Name");
            }
        }

        public string Status
        {
            get { return _value; }
            set
            {
                _value = value;
                NotifyChanged("Status");
            }
        }
    }


    /// <summary>
    /// A log entry stamped with run position: the constructor converts the clock time to minutes,
    /// then to volume and column volumes, and stores each relative to the first injection.
    /// </summary>
    public class LogItem : INPCBase
    {
        double _minute = 0;
        double _volume = 0;
        double _cv = 0;
        public LogItem(DateTime time, string description)
        {
            var minute = PauseManager.Convert2MinuteX(time);
            var vol = SystemParam.GetVolumeByTime(minute);
            // CV is the volume distance from VolumeBeforeChange in column volumes plus
            // CvBeforeChange; for example volume 12, VolumeBeforeChange 2, ColumnVolume 5 and
            // CvBeforeChange 1 give 3. Abs makes volumes on either side of VolumeBeforeChange
            // count the same.
            var cv = Math.Abs(vol - SystemParam.VolumeBeforeChange) / SystemParam.BaseOnItem.ColumnVolume + SystemParam.CvBeforeChange;
            // Subtracting the first-injection values makes injection the zero point, so results
            // can be negative; minute 7.5 with FirstInjectTime 2 gives Time 5.5.
            Time = minute - SystemParam.FirstInjectTime;
            Volume = vol - SystemParam.FirstInjectVolume;
            CV = cv - SystemParam.FirstInjectCV;
            // The clock time is appended in the current culture's long time format.
            Description = description + " " + time.ToLongTimeString();
        }
        public LogItem() { }
        public string Description { get; set; }
        /// <summary>
        /// /using minute as unit
        /// </summary>
        public double Time
        {
            get { return _minute; }
            set
            {
                _minute = value;
                NotifyChanged("Time");
            }
        }
        public double Volume
        {
            get { return _volume; }
            set
            {
                _volume = value;
                NotifyChanged("Volume");
            }
        }

        public double CV
        {
            get { return _cv; }
            set
            {
                _cv = value;
                NotifyChanged("CV");
            }
        }
    }

    /// <summary>
    /// Backs the start dialog: it groups approved methods by start type, derives the result file
    /// name from a token rule, and exposes the save path, base name and date flag that StartRun
    /// reads after the dialog closes.
    /// </summary>
    public class StartRunViewModel : INotifyPropertyChanged
    {
        public bool IncludeDateTime { get; set; } = true;
        public string FileNameBase { get; set; } = string.Empty;
        /// <summary>
        /// Method lists per start type, filled once in the constructor; StartType only switches
        /// between them. A method with MethodScout is in the Scouting list and can also be in the
        /// list for its MethodType.
        /// </summary>
        Dictionary<StartTypeEnum, List<Method>> _methodsBuffer = new Dictionary<StartTypeEnum, List<Method>>();
        string _fileName = string.Empty;
        string _sample = string.Empty;
        string _rule = string.Empty;
        StartTypeEnum _startType = StartTypeEnum.Method;
        string _savePath = string.Empty;
        List<Method> _methods = new List<Method>();
        Method _selected = null;
        public StartRunViewModel(List<Method> methods)
        {
            //save all method-typed methods;
            _methodsBuffer.Add(StartTypeEnum.Method, methods.Where(w => w.MethodType == MethodType.Method).ToList());
            _methodsBuffer.Add(StartTypeEnum.Sequence, methods.Where(w => w.MethodType == MethodType.Sequence).ToList());
            _methodsBuffer.Add(StartTypeEnum.Scouting, methods.Where(w => w.MethodScout != null).ToList());
            _methodsBuffer.Add(StartTypeEnum.AutoSampler, methods.Where(w => w.MethodType == MethodType.AutoSampler).ToList());
            var resultDir = IoC.Get<IStartupLoadService>().RunResultDir;
            var currentProject = IoC.Get<IProjectService>().CurrentProjectPath;
            // With no stored run result directory, the path is a slash, the project's description,
            // then "/Result".
            ResultSavePath = string.IsNullOrEmpty(resultDir) ?
                "/" + CDSystem.Database.DbOperation.FolderBLL.GetDescription(currentProject) + "/" + "Result" : resultDir;

            // NameRule is set while SelectedMethod is still null, so no file name is built yet;
            // the first SelectedMethod assignment below does that. An empty stored rule falls back
            // to "%m%D", method name plus date.
            NameRule = IoC.Get<IStartupLoadService>().ResultRules;
            if (string.IsNullOrEmpty(NameRule)) NameRule = "%m%D";

            // Starts on the plain-method list; with no plain methods SelectedMethod stays null and
            // FileName empty.
            Methods = _methodsBuffer[StartTypeEnum.Method];
            if (Methods.Count > 0)
                SelectedMethod = Methods[0];
        }
        public string SampleName
        {
            get { return _sample; }
            set
            {
                // The new sample is stored first so that GetFormatString's %Q substitution uses
                // it.
                _sample = value; if (_rule != string.Empty && SelectedMethod != null) FileName = GetFormatString(NameRule, SelectedMethod.MethodName);
                OnPropertyChanged("SampleName");
            }
        }

        public string NameRule
        {
            get { return _rule; }
            set
            {
                _rule = value;

                if (_rule != string.Empty && SelectedMethod != null) FileName = GetFormatString(_rule, SelectedMethod.MethodName);
                // Every rule change is written back to the startup service's ResultRules, the same
                // value the constructor reads.
                IoC.Get<IStartupLoadService>().ResultRules = _rule;
                OnPropertyChanged("NameRule");
            }
        }
        public string FileName
        {
            get { return _fileName; }
            set
            {
                _fileName = value;
                OnPropertyChanged("FileName");
            }
        }

        /// <summary>
        /// Swapping the list neither clears SelectedMethod nor raises a change for StartType; only
        /// Methods notifies.
        /// </summary>
        public StartTypeEnum StartType
        {
            get { return _startType; }
            set
            {
                _startType = value;
                Methods = _methodsBuffer[_startType];
            }
        }


        public string ResultSavePath
        {
            get { return _savePath; }
            set
            {
                _savePath = value;
                OnPropertyChanged("ResultSavePath");
            }
        }
        public List<Method> Methods
        {
            get { return _methods; }
            set
            {
                _methods = value;
                OnPropertyChanged("Methods");
            }
        }
        public Method SelectedMethod
        {
            get { return _selected; }
            set
            {
                _selected = value;
                if (NameRule != null && _selected != null) FileName = GetFormatString(NameRule, _selected.MethodName);
                OnPropertyChanged("SelectedMethod");
            }
        }

        /// <summary>
        /// Builds the file name from rule tokens and, as side effects, sets IncludeDateTime and
        /// FileNameBase. %D is removed and turns the date flag on; %m, %n, %e and %Q become the
        /// method name, the fixed "001", the device name and the sample name. FileNameBase keeps
        /// the name without the date, and the returned name adds a yy-MM-dd HH.mm.ss timestamp;
        /// "%m_%n%D" with method "Assay" gives base "Assay_001".
        /// </summary>
        private string GetFormatString(string rule, string methodName)
        {
            if (rule.Contains("%D"))
            {
                rule = rule.Replace("%D", "");
                IncludeDateTime = true;
            }
            else
            {
                IncludeDateTime = false;
            }
            rule = rule.Replace("%m", methodName);
            rule = rule.Replace("%n", "001");
            rule = rule.Replace("%e", IoC.Get<IStartupLoadService>().DeviceConfig.DeviceName);
            rule = rule.Replace("%Q", SampleName);
            FileNameBase = rule;
            if (IncludeDateTime) rule += DateTime.Now.ToString("yy-MM-dd HH.mm.ss");
            return rule;
        }
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
