// Stand-in for the host's device kernel (SystemManager) and the instrument: commands go to a plain
// instrument that prints them; methods, sequences and scouting run on a worker thread on the run clock,
// and the events below tell the control screen what happens.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using CDSystem.Command.Business;
using CDSystem.Database.DbOperation;
using CDSystem.Parameter;
using CDSystem.Sensor;

namespace CDSystem.Command
{
    /// <summary>The instrument: prints each command it receives and takes a moment to carry it out.</summary>
    internal class Instrument
    {
        public bool Connected { get; set; }

        public void Execute(CommandKeyEnum key, List<object> parameters)
        {
            Console.WriteLine("{0:HH:mm:ss.fff} {1} {2}", DateTime.Now, key, string.Join(", ", parameters));
            Thread.Sleep(50);
        }
    }

    public class SystemManager
    {
        private static readonly SystemManager _instance = new SystemManager();
        private readonly Instrument _instrument = new Instrument();
        private volatile bool _stop, _nextPhase, _skipWait, _nextMethod;

        public static SystemManager GetInstance()
        {
            return _instance;
        }

        public event Action<bool> ConnectionChanged;
        public event Action<string> RunStateChanged;
        /// <summary>A command was carried out by the instrument: key, parameters, time.</summary>
        public event Action<CommandKeyEnum, List<object>, DateTime> CommandSent;
        public event Action<MethodItem> MethodStarted;
        /// <summary>A command of the running method was carried out: its index and state.</summary>
        public event Action<int, string> CommandExecuted;
        public event Action<MethodItem> MethodEnded;
        public event Action<List<MethodItem>> SequenceStarted;
        public event Action<SequenceItem> SequenceChanged;
        public event Action<List<MethodItem>> ScoutingStarted;
        public event Action<SequenceItem> ScoutingChanged;
        public event Action OpenSequenceWinRequested;
        public event Action OpenScoutingWinRequested;

        public bool IsConnected { get { return _instrument.Connected; } }

        /// <summary>The device's business objects by role, from the device configuration.</summary>
        public Dictionary<BusinessRoleEnum, object> BusinessDic
        {
            get
            {
                var config = DataStore.Current.DeviceConfig ?? new DeviceConfig();
                return config.Roles.ToDictionary(r => r, r => r == BusinessRoleEnum.TempControl
                    ? new DeteBusiness { WaveLength = config.WaveLengths, Signals = config.WaveLengths.Select((w, i) => SignalEnum.UV1 + i).ToList() }
                    : (object)r);
            }
        }

        public List<AirSensorItem> AirSensorItems
        {
            get { return (DataStore.Current.DeviceConfig ?? new DeviceConfig()).AirSensors; }
        }

        public void Connect()
        {
            _instrument.Connected = true;
            ConnectionChanged?.Invoke(true);
        }

        public void Disconnect()
        {
            _instrument.Connected = false;
            ConnectionChanged?.Invoke(false);
        }

        public void ExecuteByLog(CommandKeyEnum key, string source)
        {
            ExecuteByManual(key, new object[] { source });
        }

        /// <summary>Sends a command and applies the run controls it carries.</summary>
        public void ExecuteByManual(CommandKeyEnum key, object[] parameters, string description = "")
        {
            switch (key)
            {
                case CommandKeyEnum.Pause:
                    PauseManager.Pause();
                    RunStateChanged?.Invoke("Paused");
                    break;
                case CommandKeyEnum.Hold:
                    PauseManager.Pause();
                    RunStateChanged?.Invoke("Held");
                    break;
                case CommandKeyEnum.ContinueRun:
                    PauseManager.Continue();
                    RunStateChanged?.Invoke(SystemParam.RunType.ToString());
                    break;
                case CommandKeyEnum.SetNextPhase:
                    _nextPhase = true;
                    break;
                case CommandKeyEnum.StopRun:
                    _stop = true;
                    PauseManager.Continue();
                    break;
            }
            Send(key, parameters.ToList());
        }

        private void Send(CommandKeyEnum key, List<object> parameters)
        {
            _instrument.Execute(key, parameters);
            CommandSent?.Invoke(key, parameters, DateTime.Now);
        }

        public void ExecuteMethod(MethodItem item)
        {
            StartRun(() => RunMethod(item));
        }

        /// <summary>Each entry, each repeat: MethodStart, the delay, MethodEnd, the run; Completed at the end.</summary>
        public void ExecuteSequence(List<MethodItem> methods)
        {
            SequenceStarted?.Invoke(methods);
            StartRun(() =>
            {
                int last = 0, run = 0;
                for (int m = 0; m < methods.Count && !_stop; m++)
                {
                    _nextMethod = false;
                    for (int r = 0; r < methods[m].Times && !_stop && !_nextMethod; r++)
                    {
                        last = m;
                        Raise(SequenceChanged, EventTypeEnum.MethodStart, m, r, methods[m]);
                        _skipWait = false;
                        var until = DateTime.Now.AddMinutes(methods[m].DelayTime);
                        while (!_stop && !_skipWait && !_nextMethod && DateTime.Now < until) Thread.Sleep(10);
                        if (_stop || _nextMethod) break;
                        Raise(SequenceChanged, EventTypeEnum.MethodEnd, m, r, methods[m]);
                        RunMethod(methods[m], "_Run" + ++run);
                    }
                }
                if (methods.Count > 0) Raise(SequenceChanged, EventTypeEnum.Completed, last, 0, methods[last]);
            });
        }

        /// <summary>Each run: MethodEnd as it is issued, the run, Completed when it ends.</summary>
        public void ExecuteScouting(List<MethodItem> methods)
        {
            ScoutingStarted?.Invoke(methods);
            StartRun(() =>
            {
                for (int i = 0; i < methods.Count && !_stop; i++)
                {
                    Raise(ScoutingChanged, EventTypeEnum.MethodEnd, i, 0, methods[i]);
                    RunMethod(methods[i], "_Run" + (i + 1));
                    Raise(ScoutingChanged, EventTypeEnum.Completed, i, 0, methods[i]);
                }
            });
        }

        public void StopSequence()
        {
            ExecuteByManual(CommandKeyEnum.StopRun, new object[] { "Manual" });
        }

        public void NextMethod()
        {
            _nextMethod = true;
        }

        public void SkipWait()
        {
            _skipWait = true;
        }

        public void OpenSequenceWin()
        {
            OpenSequenceWinRequested?.Invoke();
        }

        public void OpenScoutingWin()
        {
            OpenScoutingWinRequested?.Invoke();
        }

        private void Raise(Action<SequenceItem> handler, EventTypeEnum type, int method, int run, MethodItem item)
        {
            handler?.Invoke(new SequenceItem { EventType = type, CurrentMethodIndex = method, CurrentRunIndex = run, MethodItem = item });
        }

        private void StartRun(Action run)
        {
            _stop = false;
            _nextMethod = false;
            SystemParam.RunType = RunTypeEnum.Method;
            new Thread(() =>
            {
                run();
                SystemParam.RunType = RunTypeEnum.Idle;
                RunStateChanged?.Invoke(SystemParam.RunType.ToString());
            }) { IsBackground = true }.Start();
        }

        /// <summary>Sends each command when the run clock reaches its breakpoint, then stores the result; runs of a sequence or scouting are numbered "_Run1", "_Run2"...</summary>
        private void RunMethod(MethodItem item, string runSuffix = "")
        {
            _nextPhase = false;
            PauseManager.Start();
            RunStateChanged?.Invoke(SystemParam.RunType.ToString());
            MethodStarted?.Invoke(item);
            var commands = item.Commands;
            for (int i = 0; i < commands.Count && !_stop && !_nextMethod; i++)
            {
                while (!_stop && !_nextPhase && PauseManager.Convert2MinuteX(DateTime.Now) < commands[i].BreakPoint) Thread.Sleep(10);
                if (_stop) break;
                if (_nextPhase)
                {
                    // The rest of the current phase is skipped: the clock moves on to the next phase's start.
                    _nextPhase = false;
                    int next = commands.FindIndex(i, c => c.Level == 0);
                    if (next < 0) break;
                    PauseManager.Skip(Math.Max(0, commands[next].BreakPoint - PauseManager.Convert2MinuteX(DateTime.Now)));
                    i = next;
                }
                if (commands[i].CommandKey.HasValue) Send(commands[i].CommandKey.Value, commands[i].Parameters);
                CommandExecuted?.Invoke(i, "Done");
            }
            // The method ends a moment after its last command, as the instrument finishes it.
            Thread.Sleep(100);
            string name = item.ResultFileName + (item.ResultFileIncludeDatetime ? DateTime.Now.ToString("yy-MM-dd HH.mm.ss") : "") + runSuffix;
            ChromatogramResultBLL.Save(item.SavePath, name, item.MethodId);
            MethodEnded?.Invoke(item);
        }
    }
}
