/*
 * Exercises three run-window view models by feeding them hand-built SequenceItem events and
 * reading the rows they expose. Sequence rows track a state, a run count and a delay countdown;
 * scouting rows go from Issued to Completed; command lines receive states through a background
 * worker. Event builds one event, and WaitFor polls until a condition holds, so the asserts after
 * it see values the view models change asynchronously.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using CDSystem.Command;
using CDSystem.DeviceControl.ViewModel;
using CDSystem.Parameter;
using Xunit;

namespace CDSystem.DeviceControl.Tests
{
    public class RunWindowTests
    {
        /// <summary>
        /// The method index selects the row and the run index the repetition within it; MethodItem
        /// may stay null where the view model does not read it.
        /// </summary>
        private static SequenceItem Event(EventTypeEnum type, int method, int run, MethodItem item = null)
        {
            return new SequenceItem { EventType = type, CurrentMethodIndex = method, CurrentRunIndex = run, MethodItem = item };
        }

        private static void WaitFor(Func<bool> condition)
        {
            // At most 300 tries 10 ms apart, about 3 seconds; on timeout it returns quietly and
            // the following assert reports the failure.
            for (int i = 0; i < 300 && !condition(); i++) Thread.Sleep(10);
        }

        [Fact]
        public void SequenceRowsFollowTheSequenceEvents()
        {
            // Times 2 means two runs of this row, and DelayTime 1 is expected to show as a Delay
            // of 60 once a run starts.
            var first = new MethodItem { MethodName = "Wash", Times = 2, DelayTime = 1, ResultFileName = "Seq" };
            var second = new MethodItem { MethodName = "Inject", Times = 1 };
            var viewModel = new SequenceCtrlViewModel();
            viewModel.InitCommandCollection(new List<MethodItem> { first, second });
            var rows = viewModel.MethodCollection;
            // SequenceName is taken from the ResultFileName that only the first method carries.
            Assert.Equal("Seq", viewModel.SequenceName);

            // Starting run 0 marks row 0 Issued and sets its run count to 1.
            viewModel.UpdateMethodState(Event(EventTypeEnum.MethodStart, 0, 0, first));
            Assert.Equal("Issued", rows[0].State);
            Assert.Equal(1, rows[0].CurrentTime);
            // The countdown runs on its own; waiting until it drops below 60 and then expecting 59
            // checks that it moves one step at a time.
            WaitFor(() => rows[0].Delay < 60);
            Assert.Equal(59, rows[0].Delay);
            // SkipTimer is expected to run the countdown down to 0.
            viewModel.SkipTimer();
            WaitFor(() => rows[0].Delay == 0);
            Assert.Equal(0, rows[0].Delay);

            viewModel.UpdateMethodState(Event(EventTypeEnum.MethodEnd, 0, 0, first));
            // The second run of row 0 raises the count to 2 and restarts the delay at 60.
            viewModel.UpdateMethodState(Event(EventTypeEnum.MethodStart, 0, 1, first));
            Assert.Equal(2, rows[0].CurrentTime);
            Assert.Equal(60, rows[0].Delay);
            // Ending the last of the two runs leaves Delay at 0.
            viewModel.UpdateMethodState(Event(EventTypeEnum.MethodEnd, 0, 1, first));
            Assert.Equal(0, rows[0].Delay);
            // Starting method 1 completes row 0 and issues row 1.
            viewModel.UpdateMethodState(Event(EventTypeEnum.MethodStart, 1, 0, second));
            Assert.Equal("Completed", rows[0].State);
            Assert.Equal("Issued", rows[1].State);
            viewModel.UpdateMethodState(Event(EventTypeEnum.MethodEnd, 1, 0, second));
            // After Completed every row is Completed and the run counts stay at 2 and 1.
            viewModel.UpdateMethodState(Event(EventTypeEnum.Completed, 1, 0, second));

            Assert.All(rows, row => Assert.Equal("Completed", row.State));
            Assert.Equal(new[] { 2, 1 }, rows.Select(r => r.CurrentTime));
        }

        [Fact]
        public void ScoutingRunsAreIssuedThenCompleted()
        {
            var viewModel = new ScoutingCtrlViewModel();
            // Rows are named Run1, Run2 by position, whatever the items hold; ScoutingName comes
            // from the first item's ResultFileName.
            viewModel.InitCommandCollection(new List<MethodItem> { new MethodItem { ResultFileName = "Scout" }, new MethodItem() });
            var rows = viewModel.MethodCollection;
            Assert.Equal(new[] { "Run1", "Run2" }, rows.Select(r => r.MethodName));
            Assert.Equal("Scout", viewModel.ScoutingName);

            // For scouting, MethodEnd rather than MethodStart issues a row; rows not reached keep
            // an empty state.
            viewModel.UpdateMethodState(Event(EventTypeEnum.MethodEnd, 0, 0));
            Assert.Equal(new[] { "Issued", "" }, rows.Select(r => r.State));
            // Completed finishes row 0, and the MethodEnd for index 1 then issues row 1.
            viewModel.UpdateMethodState(Event(EventTypeEnum.Completed, 0, 0));
            viewModel.UpdateMethodState(Event(EventTypeEnum.MethodEnd, 1, 0));
            Assert.Equal(new[] { "Completed", "Issued" }, rows.Select(r => r.State));
            viewModel.UpdateMethodState(Event(EventTypeEnum.Completed, 1, 0));
            Assert.Equal(new[] { "Completed", "Completed" }, rows.Select(r => r.State));
        }

        [Fact]
        public void CommandListShowsEachCommandAndTheStatesTheWorkerApplies()
        {
            var viewModel = new CommandsQueueViewModel();
            viewModel.InitCommandCollection(new List<CommandItem>
            {
                new CommandItem { CommandString = "Elution", Level = 0, BreakPoint = 1 },
                new CommandItem { CommandString = "Wash", Level = 2, BreakPoint = 1.5 }
            });
            var lines = viewModel.CommandCollection;
            // A Level 2 line starts with "-" and twelve spaces, then ◼, the break point with two
            // decimals and the command text.
            Assert.Equal("-" + new string(' ', 12) + "◼ 1.50 Wash", lines[1].Name);
            Assert.Equal(1.5, lines[1].BreakPoint);

            // States reach the lines only through the worker, so each push is followed by a wait.
            viewModel.StartWorker();
            viewModel.PushState(1, "Done");
            WaitFor(() => lines[1].State == "Done");
            Assert.Equal("Done", lines[1].State);

            // Stopped and started again at once, as when the next run begins.
            viewModel.StopWorker();
            viewModel.StartWorker();
            // Gives the restarted worker time to run before the next push.
            Thread.Sleep(100);
            viewModel.PushState(1, "Again");
            WaitFor(() => lines[1].State == "Again");
            Assert.Equal("Again", lines[1].State);

            viewModel.PushState(2, "Done");
            viewModel.PushState(0, "Done");
            Thread.Sleep(200);
            Assert.Equal("", lines[0].State);
            // Stopping the worker keeps its thread from outliving the test.
            viewModel.StopWorker();
        }
    }
}
