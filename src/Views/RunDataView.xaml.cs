/*
 * Builds and maintains a panel of labelled value cells, one per signal, shown through the
 * itemsControl element. The constructor first fills two lookup tables, one for label text and one
 * for the unit or initial text of each signal. Init_rundata then decides which signals get a cell,
 * using the business roles and air-sensor items reported by SystemManager, and binds the cells.
 * After that, callers push readings through UpdateRunData, which appends the unit, and valve
 * positions through UpdateBy. They can relabel UV channels with ResetWaveLength and toggle
 * visibility and edit mode. _rundata and Cells hold the same CellItemModel instances, so writing
 * to a model reaches the bound view, and EditComplete and ChangeColorMode persist choices to
 * RunData.Default settings.
 */
using CDSystem.Command;
using CDSystem.Command.Business;
using CDSystem.Common;
using CDSystem.Core;
using CDSystem.DeviceControl.Model;
using CDSystem.Main.ViewManager;
using CDSystem.Parameter;
using CDSystem.Sensor;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;

namespace CDSystem.DeviceControl.Views
{
    /// <summary>
    /// RunDataView.xaml 的交互逻辑
    /// </summary>
    public partial class RunDataView : UserControl
    {
        /// <summary>
        /// Label text per signal. Init_rundata and ResetWaveLength index it directly, so every
        /// signal that can get a cell must have an entry here or a KeyNotFoundException is thrown.
        /// </summary>
        private Dictionary<SignalEnum, string> _signalTexts = new Dictionary<SignalEnum, string>();
        /// <summary>
        /// Unit suffix per signal, such as "MPa" or "ml/min". Init_rundata uses it as the starting
        /// Data of a cell, and UpdateRunData appends it to each reading. Every signal that can get
        /// a cell needs an entry here as well.
        /// </summary>
        private Dictionary<SignalEnum, string> _dataInitial = new Dictionary<SignalEnum, string>();
        /// <summary>
        /// The cells that exist for this device, keyed by signal. A key's presence is what the
        /// public update methods test before writing, so absent hardware is silently ignored.
        /// </summary>
        private Dictionary<SignalEnum, CellItemModel> _rundata = new Dictionary<SignalEnum, CellItemModel>();
        /// <summary>
        /// The collection bound as ItemsSource. It holds the same model objects as _rundata, so
        /// property changes on a model show without touching this collection.
        /// </summary>
        private ObservableCollection<CellItemModel> Cells { get; set; }

        public RunDataView()
        {
            // InitializeComponent must run first because itemsControl is created by it and is
            // assigned below.
            InitializeComponent();

            // Both lookup tables must be filled before Init_rundata, whose final loop reads them
            // for every added signal.
            InitSignalTexts();
            InitDataInitial();

            Init_rundata();

            // Built from a snapshot of the dictionary values, so a cell added to _rundata later
            // only appears if it is also added to Cells, as AddTempCtrlModel does.
            Cells = new ObservableCollection<CellItemModel>(_rundata.Values);
            itemsControl.ItemsSource = Cells;

            // Applies the saved color mode to every cell. ChangeColorMode also writes the mode
            // back and saves settings, so this runs a save on every construction.
            ChangeColorMode((ColorMode)RunData.Default.ColorMode);
        }

        /// <summary>
        /// 在方法版面中存在温控信息，则重新加入到界面。
        /// </summary>
        public void AddTempCtrlModel()
        {
            // Returning early keeps repeated calls from throwing, since Dictionary.Add throws on a
            // duplicate key.
            if (_rundata.ContainsKey(SignalEnum.FracTemp)) return;
            if (CollectionParam.SupportTempControl)
            {
                // This cell gets only its Field. It is created after Init_rundata's labelling
                // loop, so it takes no unit or saved visibility from that loop.
                CellItemModel model = new CellItemModel()
                {
                    Field = "FracTemp",
                };

                _rundata.Add(SignalEnum.FracTemp, model);
                // Added to both the dictionary and the bound collection so the new cell is both
                // updatable by signal and visible in the panel.
                Cells.Add(model);
            }
        }

        /// <summary>
        /// Chooses which signals get a cell from the roles present in manager.BusinessDic and from
        /// CheckExist, then labels them in a final pass. Any signal added here must have entries in
        /// _signalTexts, in _dataInitial and as a boolean setting in RunData.Default named after
        /// the enum member, or the final loop throws.
        /// </summary>
        private void Init_rundata()
        {
            var manager = SystemManager.GetInstance();

            // The device name comes from the startup configuration service and is set once here.
            // UpdateRunData may later overwrite it, because Device is a key in _rundata.
            _rundata.Add(SignalEnum.Device, new CellItemModel() 
            { 
                Field = "Device", 
                Data = IoC.Get<IStartupLoadService>().DeviceConfig.DeviceName,
                IsShow = RunData.Default.Device,
            });
            // Device, Connect and RunState keep the values set in these initializers, because the
            // final loop skips them. Volume is skipped too.
            _rundata.Add(SignalEnum.Connect, new CellItemModel() 
            { 
                Field = "Connect",
                Data = "Offline",
                IsShow = RunData.Default.Connect,
            });
            _rundata.Add(SignalEnum.RunState, new CellItemModel() 
            { 
                Field = "Run Status", 
                Data = "",
                IsShow = RunData.Default.RunState,
            });

            // Volume keeps "0.00" and its initializer label because the final loop skips it.
            _rundata.Add(SignalEnum.Volume, new CellItemModel()
            {
                Field = "Volume",
                Data = "0.00",
                IsShow = RunData.Default.Volume,
            });
            // Time and the following block entries are not skipped by the final loop. That loop
            // replaces their Field, Data and IsShow, so Time's Data becomes the "min" unit text.
            _rundata.Add(SignalEnum.Time, new CellItemModel()
            {
                Field = "Time",
                Data = "0.00",
                IsShow = RunData.Default.Time,
            });
            _rundata.Add(SignalEnum.CurMethodName, new CellItemModel() 
            { 
                Field = "Method Name", 
                Data = "",
                IsShow = RunData.Default.CurMethodName,
            });
            _rundata.Add(SignalEnum.CurPhase, new CellItemModel() 
            { 
                Field = "Current Phase", 
                Data = "",
                IsShow = RunData.Default.CurPhase,
            });
            _rundata.Add(SignalEnum.DynamicVolume, new CellItemModel()
            {
                Field = "Block Volume",
                Data = "0.00",
                IsShow = RunData.Default.DynamicVolume,
            });
            _rundata.Add(SignalEnum.DynamicTime, new CellItemModel()
            {
                Field = "Block Time",
                Data = "0.00",
                IsShow = RunData.Default.DynamicTime,
            });
            _rundata.Add(SignalEnum.DynamicVolumeCV, new CellItemModel()
            {
                Field = "Block CV",
                Data = "0.00",
                IsShow = RunData.Default.DynamicVolumeCV,
            });

    
            // Cells created without initializers are filled entirely by the final loop: label from
            // _signalTexts, Data from _dataInitial and visibility from settings. CurFlowSpeed,
            // SysFlowLine, PercentB and SysPressureA are added unconditionally.
            _rundata.Add(SignalEnum.CurFlowSpeed, new CellItemModel());
            if (manager.BusinessDic.ContainsKey(BusinessRoleEnum.SysFlowA))
                _rundata.Add(SignalEnum.SysFlowRateA, new CellItemModel());
            if (manager.BusinessDic.ContainsKey(BusinessRoleEnum.SysFlowB))
                _rundata.Add(SignalEnum.SysFlowRateB, new CellItemModel());
            _rundata.Add(SignalEnum.SysFlowLine, new CellItemModel());
            if (manager.BusinessDic.ContainsKey(BusinessRoleEnum.SysFlowA))
                _rundata.Add(SignalEnum.SysFlowLineA, new CellItemModel());
            if (manager.BusinessDic.ContainsKey(BusinessRoleEnum.SysFlowB))
                _rundata.Add(SignalEnum.SysFlowLineB, new CellItemModel());

            // The sample flow role brings both a flow cell and a linear-flow cell. It also brings
            // SamplePressure further down.
            if (manager.BusinessDic.ContainsKey(BusinessRoleEnum.SampleFlow))
            {
                _rundata.Add(SignalEnum.SampleFlow, new CellItemModel());
                _rundata.Add(SignalEnum.SampleLine, new CellItemModel());
            }
            _rundata.Add(SignalEnum.PercentB, new CellItemModel());

            // The UV channels are read from the Signals list of the object registered under the
            // TempControl role, cast to ISignal. UV1 and UV2 each bring a slope cell, while UV3
            // and UV4 do not.
            if (manager.BusinessDic.ContainsKey(BusinessRoleEnum.TempControl))
            {
                var tempSignal = manager.BusinessDic[BusinessRoleEnum.TempControl] as ISignal;
                if (tempSignal.Signals.Contains(SignalEnum.UV1))
                {
                    _rundata.Add(SignalEnum.UV1, new CellItemModel());
                    _rundata.Add(SignalEnum.UV1_Slope, new CellItemModel());
                }
                if (tempSignal.Signals.Contains(SignalEnum.UV2))
                {
                    _rundata.Add(SignalEnum.UV2, new CellItemModel());
                    _rundata.Add(SignalEnum.UV2_Slope, new CellItemModel());
                }
                if (tempSignal.Signals.Contains(SignalEnum.UV3))
                {
                    _rundata.Add(SignalEnum.UV3, new CellItemModel());
                }

                if (tempSignal.Signals.Contains(SignalEnum.UV4))
                {
                    _rundata.Add(SignalEnum.UV4, new CellItemModel());
                }
            }
            // An RI role brings both the RI reading and its temperature.
            if (manager.BusinessDic.ContainsKey(BusinessRoleEnum.RI))
            {
                _rundata.Add(SignalEnum.RI, new CellItemModel());
                _rundata.Add(SignalEnum.RI_Temp, new CellItemModel());
            }
            if (manager.BusinessDic.ContainsKey(BusinessRoleEnum.ColumnOven))
                _rundata.Add(SignalEnum.Temp2, new CellItemModel());
            // The external conductivity role contributes three cells at once: conductivity, its
            // temperature and pH.
            if (manager.BusinessDic.ContainsKey(BusinessRoleEnum.ConductivityExt))
            {
                _rundata.Add(SignalEnum.Cond_Ext, new CellItemModel());
                _rundata.Add(SignalEnum.CondTempExt1, new CellItemModel());
                _rundata.Add(SignalEnum.pHExt1, new CellItemModel());
            }
            // A single Cond cell is shared by three possible conductivity roles. The Contains
            // checks keep it from being added twice when more than one of these roles is present.
            if (manager.BusinessDic.ContainsKey(BusinessRoleEnum.Conductivity) ||
                manager.BusinessDic.ContainsKey(BusinessRoleEnum.ConductivityInAttemp) || 
                manager.BusinessDic.ContainsKey(BusinessRoleEnum.ConductivityInExt1))
                _rundata.Add(SignalEnum.Cond, new CellItemModel());
            // Cond_Temp appears only with the Ext1 role, and pH appears with either the Attemp or
            // the Ext1 role.
            if (manager.BusinessDic.ContainsKey(BusinessRoleEnum.ConductivityInExt1))
                _rundata.Add(SignalEnum.Cond_Temp, new CellItemModel());
            if (manager.BusinessDic.ContainsKey(BusinessRoleEnum.ConductivityInAttemp) ||
                manager.BusinessDic.ContainsKey(BusinessRoleEnum.ConductivityInExt1))
            {
                _rundata.Add(SignalEnum.pH, new CellItemModel());
            }

            _rundata.Add(SignalEnum.SysPressureA, new CellItemModel());
            // The column and auxiliary pressure cells and the air-sensor cells are gated by
            // CheckExist. That method looks through the air-sensor item lists rather than the
            // business roles.
            if (CheckExist(SignalEnum.SysPreColumnPressure))
            {
                _rundata.Add(SignalEnum.SysPreColumnPressure, new CellItemModel());
            }
            if (CheckExist(SignalEnum.SysPostColumnPressure)) _rundata.Add(SignalEnum.SysPostColumnPressure, new CellItemModel());
            if (CheckExist(SignalEnum.SysDeltaColumnPressure)) _rundata.Add(SignalEnum.SysDeltaColumnPressure, new CellItemModel());
            if (manager.BusinessDic.ContainsKey(BusinessRoleEnum.SampleFlow))
                _rundata.Add(SignalEnum.SamplePressure, new CellItemModel());

            if (CheckExist(SignalEnum.AirSensorA)) _rundata.Add(SignalEnum.AirSensorA, new CellItemModel());
            if (CheckExist(SignalEnum.AirSensorB)) _rundata.Add(SignalEnum.AirSensorB, new CellItemModel());
            if (CheckExist(SignalEnum.AirSensorSampleInlet)) _rundata.Add(SignalEnum.AirSensorSampleInlet, new CellItemModel());
            if (CheckExist(SignalEnum.SysPressureAEx1)) _rundata.Add(SignalEnum.SysPressureAEx1, new CellItemModel());
            if (CheckExist(SignalEnum.SysPressureBEx2)) _rundata.Add(SignalEnum.SysPressureBEx2, new CellItemModel());
            if (CheckExist(SignalEnum.AirSensorSampleInlet_S1)) _rundata.Add(SignalEnum.AirSensorSampleInlet_S1, new CellItemModel());
            if (CheckExist(SignalEnum.AirSensorSampleInlet_S2)) _rundata.Add(SignalEnum.AirSensorSampleInlet_S2, new CellItemModel());
            if (CheckExist(SignalEnum.AirSensorSampleInlet_S3)) _rundata.Add(SignalEnum.AirSensorSampleInlet_S3, new CellItemModel());

            // One InletA cell stands for either or both of the SysInletA and SysInletB roles.
            if (manager.BusinessDic.ContainsKey(BusinessRoleEnum.SysInletA) ||
                manager.BusinessDic.ContainsKey(BusinessRoleEnum.SysInletB))
            {
                // posName is "A11" when both SysInletA and SysInletB roles exist and "A1" when
                // only one does. The two branches below agree, so which role is checked first does
                // not change the result.
                string posName = "";
                if (manager.BusinessDic.ContainsKey(BusinessRoleEnum.SysInletA))
                {
                    if (manager.BusinessDic.ContainsKey(BusinessRoleEnum.SysInletB))
                        posName = "A11";
                    else
                        posName = "A1";
                }
                if (manager.BusinessDic.ContainsKey(BusinessRoleEnum.SysInletB))
                {
                    if (manager.BusinessDic.ContainsKey(BusinessRoleEnum.SysInletA))
                        posName = "A11";
                    else
                        posName = "A1";
                }
                _rundata.Add(SignalEnum.InletAValvePos,
                    new CellItemModel()
                    {
                        Field = "InletA",
                        Data = posName,
                        IsShow = RunData.Default.InletAValvePos,
                    });
            }
            // Same scheme for InletB: "B11" when both SysInletC and SysInletD exist, and "B1" when
            // only one does.
            if (manager.BusinessDic.ContainsKey(BusinessRoleEnum.SysInletC) ||
                manager.BusinessDic.ContainsKey(BusinessRoleEnum.SysInletD))
            {
                string posName = "";
                if (manager.BusinessDic.ContainsKey(BusinessRoleEnum.SysInletC))
                {
                    if (manager.BusinessDic.ContainsKey(BusinessRoleEnum.SysInletD))
                        posName = "B11";
                    else
                        posName = "B1";
                }
                if (manager.BusinessDic.ContainsKey(BusinessRoleEnum.SysInletD))
                {
                    if (manager.BusinessDic.ContainsKey(BusinessRoleEnum.SysInletC))
                        posName = "B11";
                    else
                        posName = "B1";
                }
                _rundata.Add(SignalEnum.InletBValvePos,
                    new CellItemModel()
                    {
                        Field = "InletB",
                        Data = posName,
                        IsShow = RunData.Default.InletBValvePos,
                    });
            }


            // Either the system or the Ext1 sample inlet role produces the single SampleInlet
            // cell.
            if (manager.BusinessDic.ContainsKey(BusinessRoleEnum.SampleInletSys) ||
                manager.BusinessDic.ContainsKey(BusinessRoleEnum.SampleInletExt1))
                _rundata.Add(SignalEnum.SampleInletValvePos,
                    new CellItemModel()
                    {
                        Field = "SampleInlet",
                        Data = "Buffer",
                        IsShow = RunData.Default.SampleInletValvePos,
                    });
            // The inject valve cell is gated by the MixerB role.
            if (manager.BusinessDic.ContainsKey(BusinessRoleEnum.MixerB))
                _rundata.Add(SignalEnum.InjectValvePos,
                    new CellItemModel()
                    {
                        Field = "InjectValve",
                        Data = "ManualLoad",
                        IsShow = RunData.Default.InjectValvePos,
                    });
            if (manager.BusinessDic.ContainsKey(BusinessRoleEnum.SampleMix))
                _rundata.Add(SignalEnum.SampleInjectValvePos,
                    new CellItemModel()
                    {
                        Field = "SampleInject",
                        Data = "ManualLoad",
                        IsShow = RunData.Default.SampleInjectValvePos,
                    });
            if (manager.BusinessDic.ContainsKey(BusinessRoleEnum.ColumnValve))
                _rundata.Add(SignalEnum.ColumnValvePos,
                    new CellItemModel()
                    {
                        Field = "ColumnSelectValve",
                        Data = "Bypass",
                        IsShow = RunData.Default.ColumnValvePos,
                    });
            if (manager.BusinessDic.ContainsKey(BusinessRoleEnum.SysOutlet) ||
                manager.BusinessDic.ContainsKey(BusinessRoleEnum.CollectorOutlet))
                _rundata.Add(SignalEnum.OutletValvePos, 
                    new CellItemModel() 
                    { 
                        Field = "Outlet",
                        Data = "Out-Waste",
                        IsShow = RunData.Default.OutletValvePos,
                    });
            // The tube valve role adds both its position cell and the Fc1 cell. UpdateBy writes
            // ValveFc commands to the Fc1 cell.
            if (manager.BusinessDic.ContainsKey(BusinessRoleEnum.TubeValve))
            {
                _rundata.Add(SignalEnum.TubeValvePos, new CellItemModel());
                _rundata.Add(SignalEnum.Fc1, new CellItemModel());
            }
            // The ASISystem role brings two status cells: device status and run status.
            if (manager.BusinessDic.ContainsKey(BusinessRoleEnum.ASISystem))
            {
                _rundata.Add(SignalEnum.AsiDeviceStatus, new CellItemModel());
                _rundata.Add(SignalEnum.AsiRunStatus, new CellItemModel());
            }

            if (manager.BusinessDic.ContainsKey(BusinessRoleEnum.BufferEx1ValvePos))
                _rundata.Add(SignalEnum.BufferValveEx1Pos,
                    new CellItemModel()
                    {
                        Field = "BufferValveEx1",
                        Data = "Ex1_Inlets1",
                        IsShow = RunData.Default.BufferValveEx1Pos,
                    });
            if (manager.BusinessDic.ContainsKey(BusinessRoleEnum.BufferEx2ValvePos))
                _rundata.Add(SignalEnum.BufferValveEx2Pos,
                    new CellItemModel()
                    {
                        Field = "BufferValveEx2",
                        Data = "Ex2_Inlets1",
                        IsShow = RunData.Default.BufferValveEx2Pos,
                    });
            // Final labelling pass. Device, Connect, RunState, Loop and Volume keep their
            // initializer values, and every other cell is reset from the two lookup tables and
            // from settings.
            foreach (var item in _rundata)
            {
                if (item.Key == SignalEnum.Device ||
                    item.Key == SignalEnum.Connect ||
                    item.Key == SignalEnum.RunState ||
                    item.Key == SignalEnum.Loop ||
                    item.Key == SignalEnum.Volume) continue;

                var key = _signalTexts[item.Key];
                // UV1 and UV2 get the configured wavelength appended to their label. For example,
                // a WaveLength list of [280, 254] gives "UV1-280" and "UV2-254", and a list with
                // one entry labels only UV1.
                if ((item.Key == SignalEnum.UV1 || item.Key == SignalEnum.UV2) &&
                    manager.BusinessDic.ContainsKey(BusinessRoleEnum.TempControl))
                {
                    // Reads the wavelength list from the TempControl role object, cast to
                    // DeteBusiness. The null check and the Count checks below handle a missing
                    // list or a list too short for the channel.
                    var list = (manager.BusinessDic[BusinessRoleEnum.TempControl] as DeteBusiness).WaveLength;
                    if (list != null)
                    {
                        if (item.Key == SignalEnum.UV1 && list.Count > 0)
                        {
                            key += "-" + list[0];
                        }
                        else if (item.Key == SignalEnum.UV2 && list.Count > 1)
                        {
                            key += "-" + list[1];
                        }
                    }
                }

                item.Value.Field = key;
                item.Value.Data = _dataInitial[item.Key];
                // The settings indexer returns object, so the setting named after the enum member
                // must hold a bool for this cast to succeed.
                item.Value.IsShow = (bool)RunData.Default[item.Key.ToString()];
            }
        }

        /// <summary>
        /// 确认信号是否存在
        /// </summary>
        /// <param name="signal"></param>
        /// <returns></returns>
        public bool CheckExist(SignalEnum signal)
        {
            // Walks every air-sensor item and returns true on the first whose Signals list
            // contains the signal. The result is false when no item has it or when the list is
            // empty.
            var manager = SystemManager.GetInstance();
            foreach (AirSensorItem item in manager.AirSensorItems)
            {
                if (item.Signals.Contains(signal)) return true;
            }
            return false;
        }

        /// <summary>
        /// 重新设置波长
        /// </summary>
        /// <param name="waveLengths">如果界面指定了波长，可能只有部分的波长有指定</param>
        public void ResetWaveLength(List<object> waveLengths)
        {
            // A null list leaves every label unchanged.
            if (waveLengths == null) return;
            // Each channel is relabelled only when its cell exists, the list is long enough and
            // the entry is not -1. Here -1 means that channel was not specified. Short-circuiting
            // means Convert.ToInt32 only runs on entries that are in range. For example, [280, -1,
            // 214] relabels UV1 to "UV1-280", leaves UV2 as it was and relabels UV3 to "UV3-214"
            // if that cell exists.
            if (_rundata.ContainsKey(SignalEnum.UV1) && waveLengths.Count > 0 &&
                Convert.ToInt32(waveLengths[0]) != -1)
            {
                // The label is rebuilt from the base text in _signalTexts, so repeated calls
                // replace the suffix instead of stacking it.
                _rundata[SignalEnum.UV1].Field = _signalTexts[SignalEnum.UV1] + "-" + waveLengths[0];
            }
            if (_rundata.ContainsKey(SignalEnum.UV2) && waveLengths.Count > 1 &&
                Convert.ToInt32(waveLengths[1]) != -1)
            {
                _rundata[SignalEnum.UV2].Field = _signalTexts[SignalEnum.UV2] + "-" + waveLengths[1];
            }
            if (_rundata.ContainsKey(SignalEnum.UV3) && waveLengths.Count > 2 &&
                Convert.ToInt32(waveLengths[2]) != -1)
            {
                _rundata[SignalEnum.UV3].Field = _signalTexts[SignalEnum.UV3] + "-" + waveLengths[2];
            }
            if (_rundata.ContainsKey(SignalEnum.UV4) && waveLengths.Count > 3 &&
                Convert.ToInt32(waveLengths[3]) != -1)
            {
                _rundata[SignalEnum.UV4].Field = _signalTexts[SignalEnum.UV4] + "-" + waveLengths[3];
            }
        }

        /// <summary>
        /// Forces the five method-block cells visible. This changes only the in-memory flags;
        /// nothing is persisted until EditComplete writes IsShow to settings.
        /// </summary>
        public void DisplayBlockItem()
        {
            // One key check covers all five cells, because Init_rundata always adds DynamicVolume
            // together with the other four.
            if (!_rundata.ContainsKey(SignalEnum.DynamicVolume)) return;
            _rundata[SignalEnum.DynamicVolume].IsShow = true;
            _rundata[SignalEnum.DynamicTime].IsShow = true;
            _rundata[SignalEnum.DynamicVolumeCV].IsShow = true;
            _rundata[SignalEnum.CurMethodName].IsShow = true;
            _rundata[SignalEnum.CurPhase].IsShow = true;
        }
        
        /// <summary>
        /// Mirror of DisplayBlockItem: hides the same five cells, also without persisting the
        /// change.
        /// </summary>
        public void HiddenBlockItem()
        {
            if (!_rundata.ContainsKey(SignalEnum.DynamicVolume)) return;
            _rundata[SignalEnum.DynamicVolume].IsShow = false;
            _rundata[SignalEnum.DynamicTime].IsShow = false;
            _rundata[SignalEnum.DynamicVolumeCV].IsShow = false;
            _rundata[SignalEnum.CurMethodName].IsShow = false;
            _rundata[SignalEnum.CurPhase].IsShow = false;
        }

        /// <summary>
        /// 清除数据状态栏的数据
        /// </summary>
        public void ClearItems()
        {
            // Detaching the source empties the panel but keeps the models. Updates continue to
            // land in _rundata, and InitItems shows them again.
            itemsControl.ItemsSource = null;
        }

        public void InitItems()
        {
            // Rebinds the same Cells instance, so values written while the panel was detached
            // appear at once.
            itemsControl.ItemsSource = Cells;
        }

        private void Edit_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            StartEdit();
        }

        private void Done_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            EditComplete();
        }

        private void ColorMode_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The menu item's Tag must be a string naming a ColorMode member. Enum.Parse throws on
            // any other text, and the cast throws if Tag is not a string.
            ChangeColorMode((ColorMode)Enum.Parse(typeof(ColorMode), (string)((MenuItem)sender).Tag));
        }

        /// <summary>
        /// Counts every cell, including hidden ones and a FracTemp cell added later, not just the
        /// cells shown.
        /// </summary>
        public int DataCellCount
        {
            get { return _rundata.Count; }
        }

        private void InitSignalTexts()
        {
            _signalTexts.Add(SignalEnum.UV1, "UV1");
            _signalTexts.Add(SignalEnum.UV2, "UV2");
            _signalTexts.Add(SignalEnum.UV3, "UV3");
            _signalTexts.Add(SignalEnum.UV4, "UV4");
            _signalTexts.Add(SignalEnum.Cond, "Conductivity");
            _signalTexts.Add(SignalEnum.Cond_Ext, "ConductivityExt");
            _signalTexts.Add(SignalEnum.CondPercent, "CondPercent");
            _signalTexts.Add(SignalEnum.SysPreColumnPressure, "PreColumnPress");
            _signalTexts.Add(SignalEnum.SysDeltaColumnPressure, "DeltaColumnPress");
            _signalTexts.Add(SignalEnum.SysPostColumnPressure, "PostColumnPress");
            _signalTexts.Add(SignalEnum.SysPressureA, "SystemPressure");
            _signalTexts.Add(SignalEnum.SysPressureB, "SystemPressureB");
            _signalTexts.Add(SignalEnum.PercentB, "PercentB");
            _signalTexts.Add(SignalEnum.pH, "pH");
            _signalTexts.Add(SignalEnum.AirSensorA, "AirSensorA");
            _signalTexts.Add(SignalEnum.AirSensorB, "AirSensorB");
            _signalTexts.Add(SignalEnum.AirSensorSampleInlet, "AirSensorSampleInlet");
            _signalTexts.Add(SignalEnum.AirSensorExt1_S1, "AirSensorExt1");
            _signalTexts.Add(SignalEnum.AirSensorExt2_S1, "AirSensorExt2");
            _signalTexts.Add(SignalEnum.CurFlowSpeed, "SystemFlow");
            _signalTexts.Add(SignalEnum.SysFlowRateA, "SysFlowRateA");
            _signalTexts.Add(SignalEnum.SysFlowRateB, "SysFlowRateB");
            _signalTexts.Add(SignalEnum.SysFlowLine, "SystemLineFlow");
            _signalTexts.Add(SignalEnum.SysFlowLineA, "SystemLinFlowA");
            _signalTexts.Add(SignalEnum.SysFlowLineB, "SystemLinFlowB");
            _signalTexts.Add(SignalEnum.Concentration, "Concentration");
            _signalTexts.Add(SignalEnum.BedComplete, "BedComplete");
            _signalTexts.Add(SignalEnum.Temp1, "Temperature");
            _signalTexts.Add(SignalEnum.Cond_Temp, "Cond_Temp");
            _signalTexts.Add(SignalEnum.Temp2, "ColumnOvenTemp");
            _signalTexts.Add(SignalEnum.Temp3, "AutoSamplerTemp");
            _signalTexts.Add(SignalEnum.FracTemp, "FracTemp");
            _signalTexts.Add(SignalEnum.RI, "RI");
            _signalTexts.Add(SignalEnum.RI_Temp, "RI_Temp");
            _signalTexts.Add(SignalEnum.UVEx, "ELSD");
            _signalTexts.Add(SignalEnum.Fluor, "FD");
            _signalTexts.Add(SignalEnum.UV1_Slope, "UV1_Slope");
            _signalTexts.Add(SignalEnum.UV2_Slope, "UV2_Slope");
            _signalTexts.Add(SignalEnum.UV3_Slope, "UV3_Slope");
            _signalTexts.Add(SignalEnum.Fc1, "FcValve1State");
            _signalTexts.Add(SignalEnum.Fc2, "FcValve2State");
            _signalTexts.Add(SignalEnum.Fc3, "FcValve3State");
            _signalTexts.Add(SignalEnum.Device, "Device");
            _signalTexts.Add(SignalEnum.Connect, "Connect");
            _signalTexts.Add(SignalEnum.RunState, "Run Status");
            _signalTexts.Add(SignalEnum.Loop, "Scouting No");
            _signalTexts.Add(SignalEnum.Volume, "Volume");
            _signalTexts.Add(SignalEnum.Time, "Time");
            _signalTexts.Add(SignalEnum.DynamicVolume, "Block Volume");
            _signalTexts.Add(SignalEnum.DynamicTime, "Block Time");
            _signalTexts.Add(SignalEnum.DynamicVolumeCV, "Block CV");
            _signalTexts.Add(SignalEnum.CurMethodName, "Method Name");
            _signalTexts.Add(SignalEnum.CurPhase, "Current Phase");
            _signalTexts.Add(SignalEnum.InletAValvePos, "InletA");
            _signalTexts.Add(SignalEnum.InletBValvePos, "InletB");
            _signalTexts.Add(SignalEnum.InjectValvePos, "Inject");
            _signalTexts.Add(SignalEnum.ColumnValvePos, "ColumnPosition");
            _signalTexts.Add(SignalEnum.OutletValvePos, "Outlet");
            _signalTexts.Add(SignalEnum.TubeValvePos, "TubePosition");
            _signalTexts.Add(SignalEnum.SampleInjectValvePos, "SampleInject");
            _signalTexts.Add(SignalEnum.SampleInletValvePos, "SampleInlet");
            _signalTexts.Add(SignalEnum.BufferValveEx1Pos, "BufferValve_EX1");
            _signalTexts.Add(SignalEnum.BufferValveEx2Pos, "BufferValve_EX2");
            _signalTexts.Add(SignalEnum.SampleFlow, "SampleFlow");
            _signalTexts.Add(SignalEnum.SampleLine, "SampleLineFlow");
            _signalTexts.Add(SignalEnum.SamplePressure, "SamplePressure");
            _signalTexts.Add(SignalEnum.SysPressureAEx1, "SamplePressureEx1");
            _signalTexts.Add(SignalEnum.SysPressureBEx2, "SamplePressureEx2");
            _signalTexts.Add(SignalEnum.AirSensorSampleInlet_S1, "AirSensorS1");
            _signalTexts.Add(SignalEnum.AirSensorSampleInlet_S2, "AirSensorS2");
            _signalTexts.Add(SignalEnum.AirSensorSampleInlet_S3, "AirSensorS3");
            _signalTexts.Add(SignalEnum.pHExt1, "pHExt");
            _signalTexts.Add(SignalEnum.CondTempExt1, "CondTempExt");
            _signalTexts.Add(SignalEnum.AsiRunStatus, "AsiRunStatus");
            _signalTexts.Add(SignalEnum.AsiDeviceStatus, "AsiDeviceStatus");
        }

        private void InitDataInitial()
        {
            _dataInitial.Add(SignalEnum.UV1, "mAU");
            _dataInitial.Add(SignalEnum.UV2, "mAU");
            _dataInitial.Add(SignalEnum.UV3, "mAU");
            _dataInitial.Add(SignalEnum.UV4, "mAU");
            _dataInitial.Add(SignalEnum.Cond, "mS/cm");
            _dataInitial.Add(SignalEnum.Cond_Ext, "mS/cm");
            _dataInitial.Add(SignalEnum.CondPercent, "%");
            _dataInitial.Add(SignalEnum.SysPreColumnPressure, "MPa");
            _dataInitial.Add(SignalEnum.SysDeltaColumnPressure, "MPa");
            _dataInitial.Add(SignalEnum.SysPostColumnPressure, "MPa");
            _dataInitial.Add(SignalEnum.SysPressureA, "MPa");
            _dataInitial.Add(SignalEnum.SysPressureB, "MPa");
            _dataInitial.Add(SignalEnum.SamplePressure, "MPa");
            _dataInitial.Add(SignalEnum.PercentB, "%");
            _dataInitial.Add(SignalEnum.pH, "pH");
            _dataInitial.Add(SignalEnum.AirSensorA, "");
            _dataInitial.Add(SignalEnum.AirSensorB, "");
            _dataInitial.Add(SignalEnum.AirSensorSampleInlet, "");
            _dataInitial.Add(SignalEnum.AirSensorExt1_S1, "");
            _dataInitial.Add(SignalEnum.AirSensorExt2_S1, "");
            _dataInitial.Add(SignalEnum.CurFlowSpeed, "ml/min");
            _dataInitial.Add(SignalEnum.SysFlowRateA, "ml/min");
            _dataInitial.Add(SignalEnum.SysFlowRateB, "ml/min");
            _dataInitial.Add(SignalEnum.SysFlowLine, "cm/h");
            _dataInitial.Add(SignalEnum.SampleFlow, "ml/min");
            _dataInitial.Add(SignalEnum.SampleLine, "cm/h");
            _dataInitial.Add(SignalEnum.SysFlowLineA, "cm/h");
            _dataInitial.Add(SignalEnum.SysFlowLineB, "cm/h");
            _dataInitial.Add(SignalEnum.Concentration, "");
            _dataInitial.Add(SignalEnum.BedComplete, "");
            _dataInitial.Add(SignalEnum.Temp1, "℃");
            _dataInitial.Add(SignalEnum.Cond_Temp, "℃");
            _dataInitial.Add(SignalEnum.Temp2, "℃");
            _dataInitial.Add(SignalEnum.Temp3, "℃");
            _dataInitial.Add(SignalEnum.FracTemp, "℃");
            _dataInitial.Add(SignalEnum.RI, "uRIU");
            _dataInitial.Add(SignalEnum.RI_Temp, "℃");
            _dataInitial.Add(SignalEnum.UVEx, "");
            _dataInitial.Add(SignalEnum.Fluor, "");
            _dataInitial.Add(SignalEnum.UV1_Slope, "");
            _dataInitial.Add(SignalEnum.UV2_Slope, "");
            _dataInitial.Add(SignalEnum.UV3_Slope, "");
            _dataInitial.Add(SignalEnum.Fc5, "");
            _dataInitial.Add(SignalEnum.Fc1, "");
            _dataInitial.Add(SignalEnum.Fc2, "");
            _dataInitial.Add(SignalEnum.Fc3, "");
            _dataInitial.Add(SignalEnum.Device, "");
            _dataInitial.Add(SignalEnum.Connect, "");
            _dataInitial.Add(SignalEnum.RunState, "");
            _dataInitial.Add(SignalEnum.Loop, "");
            _dataInitial.Add(SignalEnum.Volume, "ml");
            _dataInitial.Add(SignalEnum.Time, "min");
            _dataInitial.Add(SignalEnum.DynamicVolume, "ml");
            _dataInitial.Add(SignalEnum.DynamicTime, "min");
            _dataInitial.Add(SignalEnum.DynamicVolumeCV, "cv");
            _dataInitial.Add(SignalEnum.CurMethodName, "");
            _dataInitial.Add(SignalEnum.CurPhase, "");
            _dataInitial.Add(SignalEnum.InletAValvePos, "");
            _dataInitial.Add(SignalEnum.InletBValvePos, "");
            _dataInitial.Add(SignalEnum.InjectValvePos, "");
            _dataInitial.Add(SignalEnum.ColumnValvePos, "");
            _dataInitial.Add(SignalEnum.OutletValvePos, "");
            _dataInitial.Add(SignalEnum.TubeValvePos, "");
            _dataInitial.Add(SignalEnum.SampleInjectValvePos, "");
            _dataInitial.Add(SignalEnum.SampleInletValvePos, "");
            _dataInitial.Add(SignalEnum.BufferValveEx1Pos, "");
            _dataInitial.Add(SignalEnum.BufferValveEx2Pos, "");
            _dataInitial.Add(SignalEnum.SysPressureAEx1, "MPa");
            _dataInitial.Add(SignalEnum.SysPressureBEx2, "MPa");
            _dataInitial.Add(SignalEnum.AirSensorSampleInlet_S1, "");
            _dataInitial.Add(SignalEnum.AirSensorSampleInlet_S2, "");
            _dataInitial.Add(SignalEnum.AirSensorSampleInlet_S3, "");
            _dataInitial.Add(SignalEnum.pHExt1, "");
            _dataInitial.Add(SignalEnum.CondTempExt1, "℃");
            _dataInitial.Add(SignalEnum.AsiRunStatus, "");
            _dataInitial.Add(SignalEnum.AsiDeviceStatus, "");
        }

        /// <summary>
        /// Routes a valve or position command to the cell it affects and writes the first parameter
        /// as text, without a unit. Empty or null parameter lists are ignored.
        /// </summary>
        public void UpdateBy(CommandKeyEnum command, List<object> param)
        {
            if (param == null || param.Count < 1) return;

            // Device serves as a "no target" marker. Commands not matched below, and
            // UvValveOutlet, leave it in place, and the check after the switch then drops the
            // update.
            SignalEnum signal = SignalEnum.Device;
            switch (command)
            {
                case CommandKeyEnum.ValveA1A2:
                    signal = SignalEnum.InletAValvePos;
                    break;
                case CommandKeyEnum.ValveB1B2:
                    signal = SignalEnum.InletBValvePos;
                    break;
                // For the combined A/B valve command the target is chosen from the value itself:
                // text containing "A" goes to InletA and anything else to InletB.
                case CommandKeyEnum.ValveA1A2B1B2:
                    if (param[0].ToString().Contains("A")) signal = SignalEnum.InletAValvePos;
                    else signal = SignalEnum.InletBValvePos;
                    break;
                case CommandKeyEnum.InjectValve:
                    signal = SignalEnum.InjectValvePos;
                    break;
                case CommandKeyEnum.ColumnSelectValve:
                    signal = SignalEnum.ColumnValvePos;
                    break;
                case CommandKeyEnum.SelectOutlet:
                    signal = SignalEnum.OutletValvePos;
                    break;
                case CommandKeyEnum.ValveFc:
                    signal = SignalEnum.Fc1;
                    break;
                case CommandKeyEnum.SwitchSampleInjectPos:
                    signal = SignalEnum.SampleInjectValvePos;
                    break;
                case CommandKeyEnum.SwitchSampleInletPos:
                    signal = SignalEnum.SampleInletValvePos;
                    break;
                case CommandKeyEnum.EXT1InletValve:
                    signal = SignalEnum.BufferValveEx1Pos;
                    break;
                case CommandKeyEnum.EXT2InletValve:
                    signal = SignalEnum.BufferValveEx2Pos;
                    break;
                case CommandKeyEnum.UvValveOutlet:
                    break;
            }
            // Also drops commands for valves whose cell was never created on this device.
            if (signal == SignalEnum.Device || !_rundata.ContainsKey(signal))
                return;
            _rundata[signal].Data = param[0].ToString();
        }

        /// <summary>
        /// Writes a reading followed by its unit. For example, SysPressureA with "0.35" becomes
        /// "0.35MPa", and Cond with "12.1" becomes "12.1mS/cm". Signals without a cell are ignored.
        /// </summary>
        public void UpdateRunData(SignalEnum signal, string data)
        {
            if (!_rundata.ContainsKey(signal)) return;
            // Every key in _rundata also exists in _dataInitial, FracTemp included, so this lookup
            // does not fail for a cell that exists.
            _rundata[signal].Data = data + _dataInitial[signal];
        }

        /// <summary>
        /// Sets the editing flag on every cell, including hidden ones, so the item template can
        /// offer visibility choices while editing.
        /// </summary>
        public void StartEdit()
        {
            foreach (var item in _rundata)
            {
                item.Value.IsEditing = true;
            }
        }

        /// <summary>
        /// Ends editing and persists each cell's IsShow to the setting named after its signal, then
        /// saves once. Any cell in the dictionary, FracTemp included, needs a matching setting.
        /// </summary>
        public void EditComplete()
        {
            foreach (var item in _rundata)
            {
                item.Value.IsEditing = false;
                RunData.Default[item.Key.ToString()] = item.Value.IsShow;
            }
            RunData.Default.Save();
        }
        /// <summary>
        /// 数据栏颜色
        /// </summary>
        /// <param name="mode"></param>
        public void ChangeColorMode(ColorMode mode)
        {
            // These defaults are the Clasic palette. Clasic and any unmatched mode fall through
            // with them unchanged.
            var headerColor = "Black";
            var headerBackcolor = "LightGray";
            var valueColor = "White";
            var valueBackcolor = "Black";
            switch (mode)
            {
                case ColorMode.Clasic:
                    break;
                case ColorMode.Light:
                    headerColor = "Black";
                    headerBackcolor = "DeepSkyBlue";
                    valueColor = "Black";
                    valueBackcolor = "White";
                    break;
                case ColorMode.Yellow:
                    headerColor = "Black";
                    headerBackcolor = "Orange";
                    valueColor = "Black";
                    valueBackcolor = "White";
                    break;
                case ColorMode.Orange:
                    headerColor = "Black";
                    headerBackcolor = "LightGray";
                    valueColor = "Orange";
                    valueBackcolor = "Black";
                    break;
                case ColorMode.Green:
                    headerColor = "Black";
                    headerBackcolor = "LightGray";
                    valueColor = "Green";
                    valueBackcolor = "Black";
                    break;
                default:
                    break;
            }
            // Every cell gets the same four colors. A cell added later by AddTempCtrlModel keeps
            // its own colors until this method runs again.
            foreach (var item in _rundata)
            {
                item.Value.HeaderForeColor = headerColor;
                item.Value.HeaderBackColor = headerBackcolor;
                item.Value.ValueForeColor = valueColor;
                item.Value.ValueBackColor = valueBackcolor;
            }

            // The mode is stored as its integer value, matching the cast the constructor uses when
            // reading it back.
            RunData.Default.ColorMode = (int)mode;
            RunData.Default.Save();
        }
    }
}
