/*
 * Bindable log entry made of a title and a log text, each starting as an empty string and raising
 * a change notification for its own property when set.
 */
namespace CDSystem.DeviceControl.Model
{
    using Delta.Windows.Shared;

    public class LogItemModel : NotificationObject
    {
        #region 变量
        private string _field = "";
        private string _log = "";
        #endregion 变量

        #region 属性

        /// <summary>
        /// 显示标题
        /// </summary>
        public string Field
        {
            get { return _field; }
            set { _field = value; this.RaisePropertyChanged("Field"); }
        }

        /// <summary>
        /// 显示数据
        /// </summary>
        public string LogStr
        {
            get { return _log; }
            set { _log = value; this.RaisePropertyChanged("LogStr"); }
        }
        #endregion 属性
    }
}
