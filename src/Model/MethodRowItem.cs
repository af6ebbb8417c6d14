/*
 * Wraps one method run as a bindable row. The constructor copies name, sample, repeat count and a
 * delay from a MethodItem, and each setter raises PropertyChanged so a view follows updates to
 * progress fields such as CurrentTime and State.
 */
using System.ComponentModel;
using CDSystem.Parameter;

namespace CDSystem.DeviceControl.Model
{
    public class MethodRowItem : INotifyPropertyChanged
    {
        private string name = string.Empty;
        /// <summary>
        /// With the parameterless constructor TotalTimes stays 1 and CurrentTime 0; the other
        /// constructor overwrites TotalTimes with the method's Times.
        /// </summary>
        private int _totalTimes = 1;
        private int _time = 0;
        private long _delay;
        private string _state = "";
        private string _sample = "";
        /// <summary>
        /// Set by callers; nothing in this class reads it.
        /// </summary>
        public int MethodIndex { get; set; } = 0;
        public MethodRowItem(MethodItem method)
        {
            MethodName = method.MethodName;
            // DelayTime is scaled by 60, so a DelayTime of 2 becomes a Delay of 120.
            Delay = method.DelayTime * 60;
            Sample = method.Sample;
            TotalTimes = method.Times;
        }
        /// <summary>
        /// Only sets the placeholder name; Delay stays 0 and Sample empty.
        /// </summary>
        public MethodRowItem()
        {
            MethodName = "device";
        }

        public string MethodName
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
                NotifyPropertyChanged("MethodName");
            }
        }
        public int TotalTimes
        {
            get
            {
                return _totalTimes;
            }
            set
            {
                _totalTimes = value;
                NotifyPropertyChanged("TotalTimes");
            }
        }
        public int CurrentTime
        {
            get
            {
                return _time;
            }
            set
            {
                _time = value;
                NotifyPropertyChanged("CurrentTime");
            }
        }
        public long Delay
        {
            get
            {
                return _delay;
            }
            set
            {
                _delay = value;
                NotifyPropertyChanged("Delay");
            }
        }
        public string State
        {
            get
            {
                return _state;
            }
            set
            {
                _state = value;
                NotifyPropertyChanged("State");
            }
        }

        public string Sample
        {
            get
            {
                return _sample;
            }
            set
            {
                _sample = value;
                NotifyPropertyChanged("Sample");
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the event only when a handler is attached; property names are passed as literal
        /// strings, so renaming a property means changing its string too.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
