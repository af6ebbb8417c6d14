// Stand-in for the host program's parameters (CDSystem.Parameter): the run state, the current user, the
// flow and column values the logs are computed from, the enums this module names, and the run items.
using System.Collections.Generic;

namespace CDSystem.Parameter
{
    public enum RunTypeEnum { Idle, Method, Manual, Debug, Simulation }

    public enum OperateItemEnum { MethodRun, MethodStop, MethodPause, ManualSequence, StartMethod }

    public enum BuzzTypeEnum { Click }

    public enum InjectionMode { PartialFill }

    public enum CommandKeyEnum
    {
        Buzzer, Pause, ContinueRun, Hold, SetNextPhase, StopRun, SetInjectMethod, SetSampleBlockSize,
        ValveA1A2, ValveB1B2, ValveA1A2B1B2, InjectValve, ColumnSelectValve, SelectOutlet, ValveFc,
        SwitchSampleInjectPos, SwitchSampleInletPos, EXT1InletValve, EXT2InletValve, UvValveOutlet,
        LABROBOT_GET_NEXT_VIAL, InstrumentManualControl
    }

    public enum SignalEnum
    {
        Device, Connect, RunState, Loop, Volume, Time, DynamicVolume, DynamicTime, DynamicVolumeCV,
        CurMethodName, CurPhase, UV1, UV2, UV3, UV4, UV1_Slope, UV2_Slope, UV3_Slope, UVEx, Fluor, Cond,
        Cond_Ext, CondPercent, Cond_Temp, CondTempExt1, pH, pHExt1, SysPreColumnPressure,
        SysDeltaColumnPressure, SysPostColumnPressure, SysPressureA, SysPressureB, SysPressureAEx1,
        SysPressureBEx2, SamplePressure, PercentB, AirSensorA, AirSensorB, AirSensorSampleInlet,
        AirSensorSampleInlet_S1, AirSensorSampleInlet_S2, AirSensorSampleInlet_S3, AirSensorExt1_S1,
        AirSensorExt2_S1, CurFlowSpeed, SysFlowRateA, SysFlowRateB, SysFlowLine, SysFlowLineA,
        SysFlowLineB, SampleFlow, SampleLine, Concentration, BedComplete, Temp1, Temp2, Temp3, FracTemp,
        RI, RI_Temp, Fc1, Fc2, Fc3, Fc5, InletAValvePos, InletBValvePos, InjectValvePos, ColumnValvePos,
        OutletValvePos, TubeValvePos, SampleInjectValvePos, SampleInletValvePos, BufferValveEx1Pos,
        BufferValveEx2Pos, AsiRunStatus, AsiDeviceStatus, EluentA_Comp, EluentB_Comp, FlowAlarm
    }

    public enum BusinessRoleEnum
    {
        SysFlowA, SysFlowB, SampleFlow, TempControl, RI, ColumnOven, ConductivityExt, Conductivity,
        ConductivityInAttemp, ConductivityInExt1, SysInletA, SysInletB, SysInletC, SysInletD,
        SampleInletSys, SampleInletExt1, MixerB, SampleMix, ColumnValve, SysOutlet, CollectorOutlet,
        TubeValve, ASISystem, BufferEx1ValvePos, BufferEx2ValvePos
    }

    public class User
    {
        public string UserName { get; set; } = string.Empty;
        public List<OperateItemEnum> Operations { get; set; } = new List<OperateItemEnum>();

        /// <summary>True when the operation is among the user's granted ones.</summary>
        public bool GetPermission(OperateItemEnum operation)
        {
            return Operations.Contains(operation);
        }
    }

    public class BaseOnItem
    {
        /// <summary>Column volume in ml.</summary>
        public double ColumnVolume { get; set; } = 1;
    }

    public static class SystemParam
    {
        public static RunTypeEnum RunType { get; set; } = RunTypeEnum.Idle;
        public static User CurrentUser { get; set; } = new User();
        /// <summary>Configured flow rate in ml/min.</summary>
        public static double FlowRate { get; set; }
        public static BaseOnItem BaseOnItem { get; } = new BaseOnItem();
        public static double VolumeBeforeChange { get; set; }
        public static double CvBeforeChange { get; set; }
        public static double FirstInjectTime { get; set; }
        public static double FirstInjectVolume { get; set; }
        public static double FirstInjectCV { get; set; }

        public static double GetVolumeByTime(double minute)
        {
            return minute * FlowRate;
        }
    }

    public static class CollectionParam
    {
        public static bool SupportTempControl { get; set; }
    }

    /// <summary>One command of a method run, flattened from the phase tree.</summary>
    public class CommandItem
    {
        public string CommandString { get; set; }
        /// <summary>Nesting level: 0 for a phase, deeper for its commands and blocks.</summary>
        public int Level { get; set; }
        /// <summary>Minutes on the run clock at which the command is sent.</summary>
        public double BreakPoint { get; set; }
        /// <summary>The command sent to the instrument; null for a phase or block line.</summary>
        public CommandKeyEnum? CommandKey { get; set; }
        public List<object> Parameters { get; set; } = new List<object>();
    }

    /// <summary>One run handed to the system manager.</summary>
    public class MethodItem
    {
        public int MethodId { get; set; }
        public string MethodName { get; set; }
        public string XType { get; set; }
        public List<CommandItem> Commands { get; set; } = new List<CommandItem>();
        public string ResultFileName { get; set; }
        public bool ResultFileIncludeDatetime { get; set; }
        public string SavePath { get; set; }
        public int Times { get; set; } = 1;
        /// <summary>Wait before the run, in minutes.</summary>
        public int DelayTime { get; set; }
        public string Sample { get; set; }
    }
}
