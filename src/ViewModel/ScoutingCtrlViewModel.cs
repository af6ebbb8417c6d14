/*
 * Keeps the bindable list of run rows for a scouting run, named Run1, Run2 and so on, and marks
 * their state as sequence events arrive. UpdateMethodState maps each event to a state. UpdateState
 * writes it to the row and remembers the row last touched, so that a completion can also close it.
 * ScoutingName is raised through PropertyChanged so the bound title follows the first method's
 * result file name.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;

using CDSystem.Parameter;
using CDSystem.Command;
using CDSystem.DeviceControl.Model;

namespace CDSystem.DeviceControl.ViewModel
{
    public class ScoutingCtrlViewModel : INotifyPropertyChanged
    {
        #region Field
        /// <summary>
        /// Row that most recently received a state; cleared after every event that is not
        /// MethodEnd.
        /// </summary>
        private MethodRowItem _lastMethod = null;

        private string _name = String.Empty;
        #endregion

        #region Constructor
        public ScoutingCtrlViewModel()
        {
            this.MethodCollection = new ObservableCollection<MethodRowItem>();
        }
        #endregion

        #region Properties
        public ObservableCollection<MethodRowItem> MethodCollection { private set; get; }

        public string ScoutingName
        {
            get { return _name; }
            set
            {
                _name = value;
                NotifyPropertyChanged("ScoutingName");
            }
        }
        #endregion

        #region Methods
        public void InitCommandCollection(List<MethodItem> methods)
        {
            MethodCollection.Clear();

            // An empty list leaves the collection empty and the name unchanged, and keeps
            // methods[0] from being read.
            if (0 == methods.Count) return;
            for (int i = 0; i < methods.Count; i++)
            {
                //UI顯示的MethodName，也是SaveId，由順序排序使用，不會異動
                MethodRowItem row = new MethodRowItem(methods[i]) { MethodIndex = i };
                // Names are one-based, so the row at index 0 shows Run1.
                row.MethodName = String.Format("Run{0}", (i + 1));

                MethodCollection.Add(row);
            }

            this.ScoutingName = methods[0].ResultFileName;
        }

        /// <summary>
        /// 更新Queue的狀態
        /// </summary>
        /// <param name="methodIndex"></param>
        /// <param name="state"></param>
        private void UpdateState(int methodIndex, string state)
        {
            MethodRowItem method = MethodCollection[methodIndex];

            method.State = state;
            // After MethodEnd for row 1 sets it Issued, a following completion event for row 2
            // marks both row 2 and row 1 Completed.
            if (_lastMethod != null && "Completed" == state) _lastMethod.State = state;

            _lastMethod = method;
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

        #region Scouting Control
        internal void UpdateMethodState(SequenceItem sequence)
        {
            // A MethodEnd event shows the row as Issued; any other event type is taken as
            // completion.
            if (EventTypeEnum.MethodEnd == sequence.EventType)
                UpdateState(sequence.CurrentMethodIndex, "Issued");
            else
            {
                UpdateState(sequence.CurrentMethodIndex,"Completed");
                // Cleared after completion so the next event does not reach back to a finished
                // row.
                _lastMethod = null;
            }
        }
        #endregion
    }
}
