/*
 * Holds one display row for a command: the constructor builds an indented, breakpoint-prefixed
 * label in Name and stores the breakpoint. Every setter raises PropertyChanged so a bound view
 * refreshes.
 */
using System.ComponentModel;

namespace CDSystem.DeviceControl.Model
{
   public class CommandStr : INotifyPropertyChanged
    {
        private string name = string.Empty;
        private double _breakpoint;
        private string _state = "";
        /// <summary>
        /// Each level adds six spaces after the leading dash, and the breakpoint is formatted with
        /// two decimals in the current culture. Example: level 2, breakpoint 1.5 and "Wash" give
        /// "-", twelve spaces, then "◼ 1.50 Wash". A level of 0 or less adds no indent.
        /// </summary>
        public CommandStr(string cmdString,int level,double breakpoint) 
        {
            string indent = "";
            for (int i = 0; i < level; i++)
            {
                indent += "      ";
            }
            Name ="-"+ indent + "◼ " +breakpoint.ToString("0.00")+" "+cmdString;
            BreakPoint = breakpoint;
        }
        /// <summary>
        /// The parameterless form leaves BreakPoint at 0 and State empty.
        /// </summary>
        public CommandStr()
        {
            Name = "device";
        }

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
                NotifyPropertyChanged("Name");
            }
        }
        public double BreakPoint
        {
            get
            {
                return _breakpoint;
            }
            set
            {
                _breakpoint = value;
                NotifyPropertyChanged("BreakPoint");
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
        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
