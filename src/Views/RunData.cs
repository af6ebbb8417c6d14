using System.Configuration;
using System.Runtime.CompilerServices;

namespace CDSystem.DeviceControl.Views
{
    /// <summary>
    /// User settings of the run data pane: whether each cell is shown, by the name of its SignalEnum
    /// member (RunDataView reads and writes them by that name), and the colour mode.
    /// </summary>
    public sealed class RunData : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized marks this one instance as thread-synchronized and hands back the same
        /// object, so the cast back to RunData holds. Every reader and writer shares Default, so a
        /// change made through it is seen everywhere without a reload.
        /// </summary>
        public static RunData Default { get; } = (RunData)Synchronized(new RunData());

        /// <summary>
        /// CallerMemberName fills name with the calling property's own name, so Device's getter
        /// reads the key Device. Renaming a property therefore renames its key: lookups by
        /// SignalEnum name then miss it, and values saved under the old name are no longer read.
        /// </summary>
        private bool Get([CallerMemberName] string name = null)
        {
            // The indexer gives the stored value, or on first read the DefaultSettingValue text
            // converted to the property's type, so "True" becomes true; unboxing to bool throws
            // InvalidCastException if a non-bool property ever calls this, and a name with no
            // declared setting throws SettingsPropertyNotFoundException.
            return (bool)this[name];
        }

        /// <summary>
        /// Set mirrors Get: the key comes from the calling setter's name, and the bool is stored
        /// under it.
        /// </summary>
        private void Set(bool value, [CallerMemberName] string name = null)
        {
            // Writing through the indexer raises SettingChanging, which a handler can cancel, and
            // then PropertyChanged; the new value stays in memory until Save is called on the
            // instance.
            this[name] = value;
        }

        /// <summary>
        /// ColorMode spells its key out and casts to int because Get and Set handle only bool. The
        /// text must stay equal to the property name, since the settings system binds each key to
        /// the property of that name. The "0" default reads back as 0.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("0")]
        public int ColorMode { get { return (int)this["ColorMode"]; } set { this["ColorMode"] = value; } }
        /// <summary>
        /// Each flag from here on follows one pattern: user scope makes it writable at run time and
        /// stored per user, and the "True" default shows the cell until the user hides it. A new
        /// cell needs a property named exactly like its SignalEnum member.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")] public bool Device { get { return Get(); } set { Set(value); } }
        [UserScopedSetting, DefaultSettingValue("True")] public bool Connect { get { return Get(); } set { Set(value); } }
        [UserScopedSetting, DefaultSettingValue("True")] public bool RunState { get { return Get(); } set { Set(value); } }
        [UserScopedSetting, DefaultSettingValue("True")] public bool Volume { get { return Get(); } set { Set(value); } }
        [UserScopedSetting, DefaultSettingValue("True")] public bool Time { get { return Get(); } set { Set(value); } }
        [UserScopedSetting, DefaultSettingValue("True")] public bool CurMethodName { get { return Get(); } set { Set(value); } }
        [UserScopedSetting, DefaultSettingValue("True")] public bool CurPhase { get { return Get(); } set { Set(value); } }
        [UserScopedSetting, DefaultSettingValue("True")] public bool DynamicVolume { get { return Get(); } set { Set(value); } }
        [UserScopedSetting, DefaultSettingValue("True")] public bool DynamicTime { get { return Get(); } set { Set(value); } }
        [UserScopedSetting, DefaultSettingValue("True")] public bool DynamicVolumeCV { get { return Get(); } set { Set(value); } }
        [UserScopedSetting, DefaultSettingValue("True")] public bool CurFlowSpeed { get { return Get(); } set { Set(value); } }
        [UserScopedSetting, DefaultSettingValue("True")] public bool SysFlowRateA { get { return Get(); } set { Set(value); } }
        [UserScopedSetting, DefaultSettingValue("True")] public bool SysFlowRateB { get { return Get(); } set { Set(value); } }
        [UserScopedSetting, DefaultSettingValue("True")] public bool SysFlowLine { get { return Get(); } set { Set(value); } }
        [UserScopedSetting, DefaultSettingValue("True")] public bool SysFlowLineA { get { return Get(); } set { Set(value); } }
        [UserScopedSetting, DefaultSettingValue("True")] public bool SysFlowLineB { get { return Get(); } set { Set(value); } }
        [UserScopedSetting, DefaultSettingValue("True")] public bool SampleFlow { get { return Get(); } set { Set(value); } }
        [UserScopedSetting, DefaultSettingValue("True")] public bool SampleLine { get { return Get(); } set { Set(value); } }
        [UserScopedSetting, DefaultSettingValue("True")] public bool PercentB { get { return Get(); } set { Set(value); } }
        /// <summary>
        /// Names such as UV1_Slope and pHExt1 keep their underscores and letter case as written,
        /// since each key must match its signal's name.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")] public bool UV1 { get { return Get(); } set { Set(value); } }
        [UserScopedSetting, DefaultSettingValue("True")] public bool UV1_Slope { get { return Get(); } set { Set(value); } }
        [UserScopedSetting, DefaultSettingValue("True")] public bool UV2 { get { return Get(); } set { Set(value); } }
        [UserScopedSetting, DefaultSettingValue("True")] public bool UV2_Slope { get { return Get(); } set { Set(value); } }
        [UserScopedSetting, DefaultSettingValue("True")] public bool UV3 { get { return Get(); } set { Set(value); } }
        [UserScopedSetting, DefaultSettingValue("True")] public bool UV4 { get { return Get(); } set { Set(value); } }
        [UserScopedSetting, DefaultSettingValue("True")] public bool RI { get { return Get(); } set { Set(value); } }
        [UserScopedSetting, DefaultSettingValue("True")] public bool RI_Temp { get { return Get(); } set { Set(value); } }
        [UserScopedSetting, DefaultSettingValue("True")] public bool Temp2 { get { return Get(); } set { Set(value); } }
        [UserScopedSetting, DefaultSettingValue("True")] public bool Cond_Ext { get { return Get(); } set { Set(value); } }
        [UserScopedSetting, DefaultSettingValue("True")] public bool CondTempExt1 { get { return Get(); } set { Set(value); } }
        [UserScopedSetting, DefaultSettingValue("True")] public bool pHExt1 { get { return Get(); } set { Set(value); } }
        [UserScopedSetting, DefaultSettingValue("True")] public bool Cond { get { return Get(); } set { Set(value); } }
        [UserScopedSetting, DefaultSettingValue("True")] public bool Cond_Temp { get { return Get(); } set { Set(value); } }
        [UserScopedSetting, DefaultSettingValue("True")] public bool pH { get { return Get(); } set { Set(value); } }
        [UserScopedSetting, DefaultSettingValue("True")] public bool SysPressureA { get { return Get(); } set { Set(value); } }
        [UserScopedSetting, DefaultSettingValue("True")] public bool SysPreColumnPressure { get { return Get(); } set { Set(value); } }
        [UserScopedSetting, DefaultSettingValue("True")] public bool SysPostColumnPressure { get { return Get(); } set { Set(value); } }
        [UserScopedSetting, DefaultSettingValue("True")] public bool SysDeltaColumnPressure { get { return Get(); } set { Set(value); } }
        [UserScopedSetting, DefaultSettingValue("True")] public bool SamplePressure { get { return Get(); } set { Set(value); } }
        [UserScopedSetting, DefaultSettingValue("True")] public bool AirSensorA { get { return Get(); } set { Set(value); } }
        [UserScopedSetting, DefaultSettingValue("True")] public bool AirSensorB { get { return Get(); } set { Set(value); } }
        [UserScopedSetting, DefaultSettingValue("True")] public bool AirSensorSampleInlet { get { return Get(); } set { Set(value); } }
        [UserScopedSetting, DefaultSettingValue("True")] public bool SysPressureAEx1 { get { return Get(); } set { Set(value); } }
        [UserScopedSetting, DefaultSettingValue("True")] public bool SysPressureBEx2 { get { return Get(); } set { Set(value); } }
        [UserScopedSetting, DefaultSettingValue("True")] public bool AirSensorSampleInlet_S1 { get { return Get(); } set { Set(value); } }
        [UserScopedSetting, DefaultSettingValue("True")] public bool AirSensorSampleInlet_S2 { get { return Get(); } set { Set(value); } }
        [UserScopedSetting, DefaultSettingValue("True")] public bool AirSensorSampleInlet_S3 { get { return Get(); } set { Set(value); } }
        [UserScopedSetting, DefaultSettingValue("True")] public bool InletAValvePos { get { return Get(); } set { Set(value); } }
        [UserScopedSetting, DefaultSettingValue("True")] public bool InletBValvePos { get { return Get(); } set { Set(value); } }
        [UserScopedSetting, DefaultSettingValue("True")] public bool SampleInletValvePos { get { return Get(); } set { Set(value); } }
        [UserScopedSetting, DefaultSettingValue("True")] public bool InjectValvePos { get { return Get(); } set { Set(value); } }
        [UserScopedSetting, DefaultSettingValue("True")] public bool SampleInjectValvePos { get { return Get(); } set { Set(value); } }
        [UserScopedSetting, DefaultSettingValue("True")] public bool ColumnValvePos { get { return Get(); } set { Set(value); } }
        [UserScopedSetting, DefaultSettingValue("True")] public bool OutletValvePos { get { return Get(); } set { Set(value); } }
        [UserScopedSetting, DefaultSettingValue("True")] public bool TubeValvePos { get { return Get(); } set { Set(value); } }
        [UserScopedSetting, DefaultSettingValue("True")] public bool Fc1 { get { return Get(); } set { Set(value); } }
        [UserScopedSetting, DefaultSettingValue("True")] public bool AsiDeviceStatus { get { return Get(); } set { Set(value); } }
        [UserScopedSetting, DefaultSettingValue("True")] public bool AsiRunStatus { get { return Get(); } set { Set(value); } }
        [UserScopedSetting, DefaultSettingValue("True")] public bool BufferValveEx1Pos { get { return Get(); } set { Set(value); } }
        [UserScopedSetting, DefaultSettingValue("True")] public bool BufferValveEx2Pos { get { return Get(); } set { Set(value); } }
        [UserScopedSetting, DefaultSettingValue("True")] public bool FracTemp { get { return Get(); } set { Set(value); } }
    }
}
