/*
 * Collects row state updates from any thread in a queue and applies them to a bindable list of
 * command rows on one background worker. InitCommandCollection fills the list from command items,
 * and PushState enqueues an index with a state. The worker is started by StartWorker and stopped
 * by StopWorker; it dequeues each pair and writes the state into the matching row. The list refill
 * and each row write take the same lock, so the worker never writes into a list that is only
 * partly rebuilt.
 */
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;

using CDSystem.Parameter;
using CDSystem.DeviceControl.Model;

namespace CDSystem.DeviceControl.ViewModel
{
    public class CommandsQueueViewModel
    {
        #region Field
        /// <summary>
        /// Cancellable worker that drains the queue; it is only run again once IsBusy is false.
        /// </summary>
        private BackgroundWorker _worker = new BackgroundWorker();

        /// <summary>
        /// Pending updates, each a row index paired with the state text to show.
        /// </summary>
        private ConcurrentQueue<KeyValuePair<int, string>> _queues = new ConcurrentQueue<KeyValuePair<int, string>>();

        // Held while the list is refilled and while the worker checks and sets a row.
        private readonly object _collectionLock = new object();
        #endregion

        #region Constructor
        public CommandsQueueViewModel()
        {
            this.CommandCollection = new ObservableCollection<CommandStr>();

            _worker.WorkerSupportsCancellation = true;
            _worker.DoWork += _worker_DoWork;
        }

        public void StartWorker()
        {
            // A worker that is still stopping from the run before is started again once it has
            // ended, as the next run of a sequence starts at once.
            if (_worker.IsBusy && _worker.CancellationPending)
                System.Threading.Tasks.Task.Run(() => { while (_worker.IsBusy) System.Threading.Thread.Sleep(10); _worker.RunWorkerAsync(); });
            // Any other busy worker is left running, so a second start call while it runs has no
            // effect.
            if (_worker.IsBusy) return;
            _worker.RunWorkerAsync();
        }

        public void StopWorker()
        {
            if (!_worker.IsBusy) return;
            // Only requests a stop; the loop sees it at the end of its current pass, within about
            // 10 ms.
            _worker.CancelAsync();
        }

        private void _worker_DoWork(object sender, DoWorkEventArgs e)
        {
            do
            {
                // Polls every 10 ms instead of blocking on the queue, so a cancel request is seen
                // promptly.
                System.Threading.Thread.Sleep(10);

                KeyValuePair<int, string> pair;
                if (_queues.Count > 0 && _queues.TryDequeue(out pair))
                {
                    lock (_collectionLock)
                    {
                        // An index outside the list, e.g. 5 when only 3 rows exist, ends the
                        // worker's run instead of skipping the pair, and StartWorker is needed to
                        // resume.
                        if (pair.Key > this.CommandCollection.Count - 1 || pair.Key < 0) return;
                        CommandCollection[pair.Key].State = pair.Value;
                    }
                }
            }
            while (!_worker.CancellationPending);
        }
        #endregion

        #region Properties
        public ObservableCollection<CommandStr> CommandCollection { private set; get; }
        #endregion

        #region Methods
        public void InitCommandCollection(List<CommandItem> commands)
        {
            lock (_collectionLock)
            {
                CommandCollection.Clear();
                foreach (CommandItem item in commands)
                {
                    CommandCollection.Add(new CommandStr(item.CommandString, item.Level, item.BreakPoint));
                }
            }
        }
        #endregion

        #region Press Stop
        public void PushState(int index, string state)
        {
            _queues.Enqueue(new KeyValuePair<int, string>(index, state));
        }
        #endregion
    }
}
