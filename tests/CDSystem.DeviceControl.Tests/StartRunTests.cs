/*
 * Checks StartRunViewModel, built from the approved methods in the sample data that Host.Start
 * loads. Setting NameRule is expected to rebuild the result name and store the rule on the startup
 * service, and setting StartType is expected to narrow the method list to one kind.
 */
using System.Linq;
using CDSystem.Common;
using CDSystem.Core;
using CDSystem.Database.DbOperation;
using CDSystem.DeviceControl.Model;
using CDSystem.DeviceControl.ViewModel;
using Xunit;

namespace CDSystem.DeviceControl.Tests
{
    public class StartRunTests
    {
        public StartRunTests()
        {
            Host.Start();
        }

        private static StartRunViewModel NewDialog()
        {
            // Only approved methods are offered, as the dialog would receive them.
            return new StartRunViewModel(DataStore.Current.Methods.Where(m => m.Approved).ToList());
        }

        [Fact]
        public void NameRuleGivesTheResultName()
        {
            var viewModel = NewDialog();
            viewModel.SampleName = "S1";

            // With this rule the base is method name, underscore, sample name, and %D turns on a
            // date-time suffix rather than adding text to the base.
            viewModel.NameRule = "%m_%Q%D";

            Assert.Equal("Wash_S1", viewModel.FileNameBase);
            Assert.True(viewModel.IncludeDateTime);
            Assert.StartsWith("Wash_S1", viewModel.FileName);
            // The suffix follows the base directly and has the length of "yy-MM-dd HH.mm.ss".
            Assert.Equal("Wash_S1".Length + "yy-MM-dd HH.mm.ss".Length, viewModel.FileName.Length);
            Assert.Equal("%m_%Q%D", IoC.Get<IStartupLoadService>().ResultRules);
            Assert.Equal("/Demo/Result", viewModel.ResultSavePath);

            // %n is expected to give "001" and %e "Demo instrument"; without %D there is no
            // suffix.
            viewModel.NameRule = "%m-%n-%e";

            Assert.False(viewModel.IncludeDateTime);
            Assert.Equal("Wash-001-Demo instrument", viewModel.FileName);
        }

        [Fact]
        public void StartTypeSwapsTheMethodListByKind()
        {
            // The bool key sorts false first, so sequence methods lead the list; the default list
            // still excludes them and selects Wash, which shows that selection is not just the
            // first entry.
            var methods = DataStore.Current.Methods.Where(m => m.Approved).OrderBy(m => m.MethodType != MethodType.Sequence).ToList();
            var viewModel = new StartRunViewModel(methods);

            Assert.Equal("Wash", viewModel.SelectedMethod.MethodName);
            Assert.Equal(new[] { "Wash", "Scouting", "Inject" }, viewModel.Methods.Select(m => m.MethodName));
            // Each StartType value leaves only the method of that kind.
            viewModel.StartType = StartTypeEnum.Sequence;
            Assert.Equal(new[] { "Sequence" }, viewModel.Methods.Select(m => m.MethodName));
            viewModel.StartType = StartTypeEnum.Scouting;
            Assert.Equal(new[] { "Scouting" }, viewModel.Methods.Select(m => m.MethodName));
            viewModel.StartType = StartTypeEnum.AutoSampler;
            Assert.Equal(new[] { "AutoSampler" }, viewModel.Methods.Select(m => m.MethodName));
        }
    }
}
