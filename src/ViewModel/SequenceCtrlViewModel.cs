/*
 * Tracks the progress of a method sequence in a bindable list of rows and runs a per-method
 * countdown shown in the current row's Delay. UpdateMethodState is the entry point for sequence
 * events. A start moves the current row forward and, when the method has a delay, restarts the
 * timer worker; an end or any other event passes through UpdateState. The timer worker and the UI
 * thread share _currentMethod and the stop flag, the latter guarded by its own lock, and SkipTimer
 * lets the window cut a countdown short.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Threading.Tasks;
using System.Threading;

using CDSystem.Parameter;
using CDSystem.Command;
using CDSystem.DeviceControl.Model;

namespace CDSystem.DeviceControl.ViewModel
{
    public class SequenceCtrlViewModel : INotifyPropertyChanged
    {
        #region Field
        private string _name = String.Empty;

        /// <summary>
        /// Row for the method now running; null before the first start and after a completion
        /// event.
        /// </summary>
        private MethodRowItem _currentMethod = null;

        private bool _stopFlag = false;
        private readonly object _stopFlagLock = new object();

        /// <summary>
        /// Counts the delay down; each new delayed method cancels and restarts it.
        /// </summary>
        private BackgroundWorker _timerWorker = new BackgroundWorker();
        #endregion

        #region Constructor
        public SequenceCtrlViewModel()
        {
            this.MethodCollection = new ObservableCollection<MethodRowItem>();

            _timerWorker.DoWork += _timerWorker_DoWork;
            _timerWorker.WorkerSupportsCancellation = true;
        }

        /// <summary>
        /// Ticks roughly once a second, lowering Delay by one until it reaches zero, e.g. a Delay
        /// of 120 ends after about 120 ticks. The worker also ends on cancel, on the stop flag, or
        /// when no current row is set.
        /// </summary>
        private void _timerWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            while (true)
            {
                // The tick is split in two halves so a stop or cancel is seen within about half a
                // second instead of a full second.
                Thread.Sleep(500);
                if (_timerWorker.CancellationPending) return;

                if (StopFlag)
                {
                    var stopped = _currentMethod;
                    // A stop zeroes the shown countdown before the worker ends.
                    if (stopped != null) stopped.Delay = 0;
                    return;
                }

                Thread.Sleep(499);
                if (_timerWorker.CancellationPending) return;

                // One read of the current row, which the UI thread may replace or clear meanwhile.
                var current = _currentMethod;
                if (current == null) return;
                if (current.Delay > 0) current.Delay--;
                if (0 == current.Delay) return;
            }
        }
        #endregion

        #region Properties
        public ObservableCollection<MethodRowItem> MethodCollection { private set; get; }

        public string SequenceName
        {
            get { return _name; }
            set
            {
                _name = value;
                NotifyPropertyChanged("SequenceName");
            }
        }
        #endregion

        #region Methods
        public void InitCommandCollection(List<MethodItem> methods)
        {
            MethodCollection.Clear();

            // Empty input leaves no rows, keeps the old name and avoids reading methods[0].
            if (0 == methods.Count) return;
            for (int i = 0; i < methods.Count; i++)
            {
                //UI顯示的MethodName，也是SaveId，由順序排序使用，不會異動
                MethodRowItem row = new MethodRowItem(methods[i]) { MethodIndex = i };
                
                MethodCollection.Add(row);
            }

            this.SequenceName = methods[0].ResultFileName;
        }

        /// <summary>
        /// Issued
        /// </summary>
        /// <param name="methodIndex"></param>
        /// <param name="currentIndex"></param>
        private void StartNew(int methodIndex, int currentIndex)
        {
            // The first start always takes row 0 and run 1, whatever index the event carries.
            if (_currentMethod == null)
            {
                _currentMethod = MethodCollection[0];
                _currentMethod.CurrentTime = 1;
                _currentMethod.State = "Issued";
            }
            else
            {
                // Only a move to a later method completes the old row; a repeat of the same method
                // just updates its run count.
                if (methodIndex > _currentMethod.MethodIndex)
                {
                    _currentMethod.State = "Completed";

                    _currentMethod = MethodCollection[methodIndex];
                    _currentMethod.State = "Issued";
                }

                // CurrentTime is one-based, so run index 2 shows as 3.
                _currentMethod.CurrentTime = currentIndex + 1;
            }
        }

        /// <summary>
        /// 更新Queue的狀態
        /// </summary>
        /// <param name="methodIndex"></param>
        /// <param name="runIndex"></param>
        /// <param name="state"></param>
        private void UpdateState(int methodIndex, int runIndex, string state)
        {
            // The state is written into the row held in _currentMethod, and only then does the row
            // at methodIndex become current; on Issued the held row's countdown is cleared and its
            // run number recorded.
            MethodRowItem method = MethodCollection[methodIndex];
            
            if (state == "Issued")
            {
                _currentMethod.Delay = 0;
                _currentMethod.CurrentTime = runIndex + 1;
            }
            _currentMethod.State = state;

            _currentMethod = method;
        }
        #endregion

        #region PropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged(String propertyName)
        {
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region SequenceSkip
        /// <summary>
        /// Reads and writes go through a lock because the timer worker reads the flag while the UI
        /// thread sets it.
        /// </summary>
        private bool StopFlag
        {
            set
            {
                lock(_stopFlagLock)
                {
                    _stopFlag = value;
                }
            }
            get
            {
                lock(_stopFlagLock)
                {
                    return _stopFlag;
                }
            }
        }

        public void SkipTimer()
        {
            StopFlag = true;
        }
        #endregion

        internal void UpdateMethodState(SequenceItem sequence)
        {
            if (EventTypeEnum.MethodStart == sequence.EventType)
            {
                StartNew(sequence.CurrentMethodIndex, sequence.CurrentRunIndex);
                if (sequence.MethodItem.DelayTime > 0)
                {
                    // Clears a stop left from an earlier skip so the new countdown runs.
                    StopFlag = false;
                    // Each unit of DelayTime is 60 ticks of about one second, so a DelayTime of 2
                    // counts down from 120.
                    _currentMethod.Delay = sequence.MethodItem.DelayTime * 60;

                    // A busy worker is cancelled and restarted off the UI thread once it has
                    // ended, so RunWorkerAsync is not called while it is still busy.
                    if (_timerWorker.IsBusy)
                    {
                        _timerWorker.CancelAsync();
                        Task.Factory.StartNew(() =>
                        {
                            while (_timerWorker.IsBusy) Thread.Sleep(100);
                            _timerWorker.RunWorkerAsync();
                        });
                    }
                    else _timerWorker.RunWorkerAsync();
                }
            }
            else if (EventTypeEnum.MethodEnd == sequence.EventType)
                UpdateState(sequence.CurrentMethodIndex, sequence.CurrentRunIndex, "Issued");
            else
            {
                UpdateState(sequence.CurrentMethodIndex, sequence.CurrentRunIndex, "Completed");
                // Cleared so the next start begins again from row 0 in StartNew.
                _currentMethod = null;
            }
        }
    }
}
