// Stand-in for the host program's device kernel types (CDSystem.Command, .Sensor, .Driver.Core.Interface,
// .Chart): run clock, sequence events, business objects, signal queues and signal points.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using CDSystem.Driver.Core.Interface;
using CDSystem.Parameter;
using CDSystem.Sensor;

namespace CDSystem.Command
{
    public enum EventTypeEnum { MethodStart, MethodEnd, Completed }

    /// <summary>One event of a sequence or scouting run.</summary>
    public class SequenceItem
    {
        public EventTypeEnum EventType { get; set; }
        public int CurrentMethodIndex { get; set; }
        public int CurrentRunIndex { get; set; }
        public MethodItem MethodItem { get; set; }
    }

    /// <summary>The run clock: minutes since the run started, standing still while paused or held.</summary>
    public static class PauseManager
    {
        private static readonly object _sync = new object();
        private static DateTime? _start;
        private static DateTime? _pausedAt;
        private static TimeSpan _offset;

        public static void Start()
        {
            lock (_sync) { _start = DateTime.Now; _pausedAt = null; _offset = TimeSpan.Zero; }
        }

        public static void Pause()
        {
            lock (_sync) { if (_pausedAt == null) _pausedAt = DateTime.Now; }
        }

        public static void Continue()
        {
            lock (_sync)
            {
                if (_pausedAt == null) return;
                _offset -= DateTime.Now - _pausedAt.Value;
                _pausedAt = null;
            }
        }

        /// <summary>Moves the clock forward, as a skipped phase does.</summary>
        public static void Skip(double minutes)
        {
            lock (_sync) _offset += TimeSpan.FromMinutes(minutes);
        }

        public static double Convert2MinuteX(DateTime time)
        {
            lock (_sync)
            {
                if (_start == null) return 0;
                if (_pausedAt.HasValue && time > _pausedAt.Value) time = _pausedAt.Value;
                return (time - _start.Value + _offset).TotalMinutes;
            }
        }
    }
}

namespace CDSystem.Command.Business
{
    public static class BuzzerControlBusiness
    {
        /// <summary>Sends a buzzer command of that type and count to the instrument.</summary>
        public static void BuzzerControl(BuzzTypeEnum type, int times)
        {
            SystemManager.GetInstance().ExecuteByManual(CommandKeyEnum.Buzzer, new object[] { type, times });
        }
    }

    /// <summary>The UV detector: its wavelengths and the UV signals it gives.</summary>
    public class DeteBusiness : ISignal
    {
        public List<int> WaveLength { get; set; } = new List<int>();
        public List<SignalEnum> Signals { get; set; } = new List<SignalEnum>();
    }
}

namespace CDSystem.Command.AutomationKernel.Sequencer.ActionModel
{
    /// <summary>One entry of a sequence method's queue.</summary>
    public class MethodQueueItem
    {
        public int MethodId { get; set; }
        public string MethodName { get; set; }
        public int Times { get; set; } = 1;
        public int DelayTime { get; set; }
        public string SampleName { get; set; }
    }
}

namespace CDSystem.MethodEdit.View
{
    /// <summary>One row of an autosampler method's queue.</summary>
    public class AutoSamplerItem
    {
        public int MethodId { get; set; }
        public string MethodName { get; set; }
        public string SampleName { get; set; }
        public int InjectTimes { get; set; } = 1;
        public double InjectVolume { get; set; }
        public int LoadingNumber { get; set; }
        public int Number { get; set; }
    }
}

namespace CDSystem.Sensor
{
    public interface ISignal
    {
        List<SignalEnum> Signals { get; }
    }

    public class AirSensorItem : ISignal
    {
        public List<SignalEnum> Signals { get; set; } = new List<SignalEnum>();
    }

    /// <summary>The live signal queues, one per signal kind, that drivers fill and views read.</summary>
    public static class GlobalSensorData
    {
        public static ConcurrentDictionary<SignalEnum, BlockingCollection<SignalData>> SignalDatasDic { get; } =
            new ConcurrentDictionary<SignalEnum, BlockingCollection<SignalData>>();
    }
}

namespace CDSystem.Driver.Core.Interface
{
    public class SignalData
    {
        public DateTime DateTime { get; set; }
        public SignalEnum SignalName { get; set; }
        public object Value { get; set; }
    }
}

namespace CDSystem.Chart.Model.DataObject
{
    /// <summary>One point of a curve: Time in minutes from the run start.</summary>
    public class SignalItem
    {
        public double Time { get; set; }
        public int Kind { get; set; }
        public double Signal { get; set; }
        public string SignalString { get; set; }
    }
}

namespace CDSystem.Chart.ViewModel
{
    using CDSystem.Chart.Model.DataObject;

    public class CurveModel
    {
        public string CurveName { get; set; }
        public List<SignalItem> Datas { get; set; } = new List<SignalItem>();
    }

    public class ChartViewModel
    {
        public List<CurveModel> DataModels { get; set; } = new List<CurveModel>();
    }
}
