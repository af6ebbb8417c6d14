/*
 * Drives the run-control menu buttons against the shared SystemManager singleton and checks the
 * events and values they produce. Each test's constructor runs Host.Start, so the sample data,
 * host services and current user are in place first. Event handlers are attached before the action
 * and detached before the asserts, so a failing assert never leaves a handler on the singleton for
 * later tests.
 */
using System;
using System.Collections.Generic;
using CDSystem.Command;
using CDSystem.DeviceControl.Menu;
using CDSystem.DeviceControl.ViewModel;
using CDSystem.Parameter;
using Xunit;

namespace CDSystem.DeviceControl.Tests
{
    public class RunControlTests
    {
        public RunControlTests()
        {
            Host.Start();
        }

        [Fact]
        public void ConnectLeavesTheInstrumentConnected()
        {
            // Disconnecting first gives a known starting state; otherwise the asserts could pass
            // without ConnectBtn doing anything.
            SystemManager.GetInstance().Disconnect();
            // Nullable, so if ConnectionChanged never fires the value stays null and Assert.True
            // fails.
            bool? reported = null;
            Action<bool> onChange = connected => reported = connected;
            SystemManager.GetInstance().ConnectionChanged += onChange;

            new ConnectBtn().Execute();

            SystemManager.GetInstance().ConnectionChanged -= onChange;
            Assert.True(SystemManager.GetInstance().IsConnected);
            Assert.True(reported);
        }

        [Fact]
        public void EachRunControlSendsItsKeyAsManualAfterABuzzerClick()
        {
            var sent = new List<string>();
            // Each entry is the key, a colon, then the parameters joined by commas; key Pause with
            // the single parameter Manual gives "Pause:Manual".
            Action<CommandKeyEnum, List<object>, DateTime> onSent = (key, parameters, time) => sent.Add(key + ":" + string.Join(",", parameters));
            SystemManager.GetInstance().CommandSent += onSent;
            var nextPhase = new NextPhaseBtn();

            new PauseBtn().Execute();
            new ContinueBtn().Execute();
            new HoldBtn().Execute();
            nextPhase.Execute();

            SystemManager.GetInstance().CommandSent -= onSent;
            // Each button's command is expected to follow its own Buzzer click, in the order the
            // buttons ran.
            Assert.Equal(new[]
            {
                "Buzzer:Click,0", "Pause:Manual", "Buzzer:Click,0", "ContinueRun:Manual",
                "Buzzer:Click,0", "Hold:Manual", "Buzzer:Click,0", "SetNextPhase:Manual"
            }, sent);
            // After it sends SetNextPhase, the next-phase button is expected to be disabled; the
            // property name is used as declared.
            Assert.False(nextPhase.IsEanbled);
        }

        [Fact]
        public void LogItemCountsFromTheFirstInjectionOnTheRunClock()
        {
            SystemParam.FlowRate = 1.5;
            SystemParam.BaseOnItem.ColumnVolume = 5;
            SystemParam.FirstInjectTime = 0.5;
            SystemParam.FirstInjectVolume = 0.75;
            SystemParam.FirstInjectCV = 0.1;
            // Taken before PauseManager.Start, so the run clock starts at or just after this
            // moment; the two-decimal tolerance covers the gap.
            var start = DateTime.Now;
            PauseManager.Start();

            // The expected values fit elapsed minutes less the first injection: time 2 − 0.5 =
            // 1.5, volume 1.5 × 2 − 0.75 = 2.25, CV 3 / 5 − 0.1 = 0.5.
            var item = new LogItem(start.AddMinutes(2), "ValveA1A2 A1");

            Assert.Equal(1.5, item.Time, 2);
            Assert.Equal(2.25, item.Volume, 2);
            Assert.Equal(0.5, item.CV, 2);
            Assert.StartsWith("ValveA1A2 A1 ", item.Description);
        }
    }
}
