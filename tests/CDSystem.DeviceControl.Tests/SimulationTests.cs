/*
 * Writes a saved result file holding three curves, runs the TestBtn simulation and checks what it
 * replays into GlobalSensorData.SignalDatasDic. Curve builds points whose Signal is time × 10 and
 * whose SignalString is "text " plus the time. UV1 points are expected as numbers in time order,
 * the FlowAlarm point as its text, and the Cond curve not at all.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using CDSystem.Chart.Model.DataObject;
using CDSystem.Chart.ViewModel;
using CDSystem.DeviceControl.Menu;
using CDSystem.Main.ViewManager.ViewModel;
using CDSystem.Parameter;
using CDSystem.Sensor;
using Xunit;

namespace CDSystem.DeviceControl.Tests
{
    public class SimulationTests
    {
        /// <summary>
        /// Points keep the order of the times given, so unsorted times test that the replay sorts
        /// them.
        /// </summary>
        private static CurveModel Curve(string name, SignalEnum kind, params double[] times)
        {
            return new CurveModel
            {
                CurveName = name,
                Datas = times.Select(t => new SignalItem { Time = t, Kind = (int)kind, Signal = t * 10, SignalString = "text " + t }).ToList()
            };
        }

        [Fact]
        public void SimulationReplaysTheSignalCurvesInTimeOrder()
        {
            // The path the simulation names; off Windows it is a file of that name in the working folder.
            const string path = "D:\\aaa1111\\Data";
            var saved = new ResultViewModel();
            // Times given out of order, 0.5 before 0.1.
            saved.DataViewModels.DataModels.Add(Curve("UV1", SignalEnum.UV1, 0.5, 0.1));
            saved.DataViewModels.DataModels.Add(Curve("FlowAlarm", SignalEnum.FlowAlarm, 0.2));
            saved.DataViewModels.DataModels.Add(Curve("Notes", SignalEnum.Cond, 0.3));
            // XmlSerializer writes the whole ResultViewModel to the path the simulation reads.
            using (var stream = File.Create(path)) new XmlSerializer(typeof(ResultViewModel)).Serialize(stream, saved);
            // Cleared so that the count below includes only this replay.
            GlobalSensorData.SignalDatasDic.Clear();
            var start = DateTime.Now;

            new TestBtn().Execute();

            // Polls for up to about 3 seconds until three values have arrived: two UV1 and one
            // FlowAlarm.
            for (int i = 0; i < 300 && GlobalSensorData.SignalDatasDic.Values.Sum(q => q.Count) < 3; i++) Thread.Sleep(10);
            // Deleted before the asserts, so a failing assert does not leave the file behind.
            File.Delete(path);
            var uv = GlobalSensorData.SignalDatasDic[SignalEnum.UV1].ToArray();
            // 0.1 × 10 = 1.0 and 0.5 × 10 = 5.0, in time order.
            Assert.Equal(new object[] { 1.0, 5.0 }, uv.Select(d => d.Value));
            // 0.5 − 0.1 = 0.4 minutes apart, the same gap as the curve times.
            Assert.Equal(0.4, (uv[1].DateTime - uv[0].DateTime).TotalMinutes, 6);
            // The first point lands about 0.1 minute after start; the upper bound allows 0.6
            // seconds of delay.
            Assert.InRange((uv[0].DateTime - start).TotalMinutes, 0.1, 0.11);
            var alarm = GlobalSensorData.SignalDatasDic[SignalEnum.FlowAlarm].Single();
            Assert.Equal("text 0.2", alarm.Value);
            Assert.False(GlobalSensorData.SignalDatasDic.ContainsKey(SignalEnum.Cond));
        }
    }
}
