/*
 * Hidden Help-group entry named Simulation that replays saved signal data into the live sensor
 * queues. On a background task, it deserializes a ResultViewModel from a fixed path and gathers
 * the points of every curve whose name matches a SignalEnum member. It sorts those points by Time,
 * then adds them one by one, with a 1 ms sleep between, to the per-kind BlockingCollection in
 * GlobalSensorData.SignalDatasDic.
 */
using CDSystem.Core;
using CDSystem.Parameter;
using System;
using System.Collections.Generic;
using System.Linq;

using System.Collections.Concurrent;
using CDSystem.Driver.Core.Interface;
using CDSystem.Chart.ViewModel;
using CDSystem.Chart.Model.DataObject;
using CDSystem.Main.ViewManager.ViewModel;
using System.Threading.Tasks;
using CDSystem.Sensor;
using CDSystem.Common;
namespace CDSystem.DeviceControl.Menu
{
    [CDSystem.Core.MenuPartAttribute(BaseMenu = "HelpGroup", PreviousMenu = "LockLabel")]
    public class TestBtn : CDSystem.Core.MenuPart
    {
        public TestBtn() : base("Simulation")
        {
            this.Icon = "Run_32x32.png";
            this.SizeForm = "Large";
            this.IsVisible = false;
        }

        public override void Execute()
        {

            // Execute returns at once; the replay runs on a separate task.
            Task.Factory.StartNew(() =>
            {

                ResultViewModel result = Main.ViewManager.CommandViewModel.SerializeUnits.DeSerialize<ResultViewModel>("D:\\aaa1111\\Data");

                int i = 0;
                DateTime dt = DateTime.Now;
                List<SignalItem> list = new List<SignalItem>();

                // Curve names are compared with the enum member names, so curves with other names
                // are skipped.
                string[] signalNames = Enum.GetNames(typeof(SignalEnum));
                foreach (var curve in result.DataViewModels.DataModels)
                {

                        if (signalNames.Contains(curve.CurveName))
                            list.AddRange(curve.Datas);

                
                }
                // Points from all curves are merged into one time order, so different kinds
                // interleave.
                var query = list.OrderBy(w => w.Time).ToList();


                // Feeds one point per millisecond of sleep; the loop ends after the last point, and
                // a result with no signal curves replays nothing.
                if (query.Count == 0) return;
                while (true)
                {
                    System.Threading.Thread.Sleep(1);
                    SignalItem item = query[i];
                    // Kind is cast directly to SignalEnum and selects the queue.
                    SignalEnum kind = (SignalEnum)item.Kind;

                    BlockingCollection<SignalData> signalDatas = new BlockingCollection<SignalData>();
                    // Uses the existing queue for this kind, or registers a new one, so each kind
                    // has one queue in the dictionary.
                    if (GlobalSensorData.SignalDatasDic.ContainsKey(kind))
                    {
                        signalDatas = GlobalSensorData.SignalDatasDic[kind];
                    }
                    else
                    {
                        GlobalSensorData.SignalDatasDic.TryAdd(kind, signalDatas);
                    }

                    // These three kinds carry text, so their SignalString is queued; all other
                    // kinds queue the numeric Signal.
                    if (kind == SignalEnum.EluentA_Comp || kind == SignalEnum.EluentB_Comp || kind == SignalEnum.FlowAlarm
                    )
                    {
                        // Time is read as minutes from the click: an item.Time of 1.5 stamps the
                        // point at dt plus 90 seconds.
                        signalDatas.Add(new SignalData { DateTime = dt.AddMinutes(item.Time), SignalName = kind, Value = item.SignalString });
                    }
                    else
                    {
                        signalDatas.Add(new SignalData { DateTime = dt.AddMinutes(item.Time), SignalName = kind, Value = item.Signal });
                    }
                    i++;
                    // Stops after the last index, which is count minus one.
                    if (i > query.Count - 1)
                        return;
                }


            });
        }
    }
}
