using CDSystem.Common;
using CDSystem.Core;
using CDSystem.Core.Services;
using CDSystem.Database.DbOperation;
using CDSystem.Parameter;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CDSystem.DeviceControl.Tests
{
    /// <summary>
    /// Does what the start does before the module runs: loads the sample data file, registers the
    /// host services and sets the current user.
    /// </summary>
    internal static class Host
    {
        public static void Start()
        {
            DataStore.Load("demo.xml");
            IoC.Register<IStartupLoadService>(new StartupLoadService());
            IoC.Register<IProjectService>(new ProjectService());
            SystemParam.CurrentUser = DataStore.Current.CurrentUser;
            SystemParam.FlowRate = DataStore.Current.DeviceConfig.FlowRate;
            SystemParam.BaseOnItem.ColumnVolume = DataStore.Current.DeviceConfig.ColumnVolume;
        }
    }
}
