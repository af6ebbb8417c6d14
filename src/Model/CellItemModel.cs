/*
 * Bindable display cell holding a title, a value, show and edit flags and four color names,
 * raising a change notification in every setter. CellShowState is derived from the show and edit
 * flags, so both of their setters also notify it and bindings on it refresh.
 */
namespace CDSystem.DeviceControl.Model
{
    using Delta.Windows.Shared;

    public class CellItemModel : NotificationObject
    {
        #region 变量
        /// <summary>
        /// Title and value start as empty strings rather than null.
        /// </summary>
        private string _field = "";
        private string _data = "";
        /// <summary>
        /// Both flags start false, so a new cell's CellShowState is false.
        /// </summary>
        private bool _show = false;
        private bool _editing = false;

        /// <summary>
        /// Header colors default to black on light gray and value colors to white on black, held as
        /// color names.
        /// </summary>
        private string _foreColor1 = "Black";
        private string _backColor1 = "LightGray";
        private string _foreColor2 = "White";
        private string _backColor2 = "Black";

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
        public string Data
        {
            get { return _data; }
            set { _data = value; this.RaisePropertyChanged("Data"); }
        }

        /// <summary>
        /// 是否随数据显示
        /// </summary>
        public bool IsShow
        {
            get { return _show; }
            // Notifying CellShowState here keeps bindings on the derived property in step with
            // IsShow.
            set { _show = value; this.RaisePropertyChanged("IsShow"); this.RaisePropertyChanged("CellShowState"); }
        }

        /// <summary>
        /// IsShow和_editing
        /// </summary>
        public bool CellShowState
        {
            get
            {
                // True when either flag is set, that is, when shown or when being edited while not
                // shown; false only when both are false.
                if (_show)
                    return true;
                else
                {
                    if (_editing)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// 是否可编辑
        /// </summary>
        public bool IsEditing
        {
            get { return _editing; }
            // As with IsShow, a change here can change CellShowState, so both are notified.
            set { _editing = value; this.RaisePropertyChanged("IsEditing"); this.RaisePropertyChanged("CellShowState"); }
        }

        /// <summary>
        /// 标题区字体颜色
        /// </summary>
        public string HeaderForeColor
        {
            get { return _foreColor1; }
            set { _foreColor1 = value; this.RaisePropertyChanged("HeaderForeColor"); }
        }

        /// <summary>
        /// 标题区背景颜色
        /// </summary>
        public string HeaderBackColor
        {
            get { return _backColor1; }
            set { _backColor1 = value; this.RaisePropertyChanged("HeaderBackColor"); }
        }

        /// <summary>
        /// 数值区域字体颜色
        /// </summary>
        public string ValueForeColor
        {
            get { return _foreColor2; }
            set { _foreColor2 = value; this.RaisePropertyChanged("ValueForeColor"); }
        }

        /// <summary>
        /// 数值区背景颜色
        /// </summary>
        public string ValueBackColor
        {
            get { return _backColor2; }
            set { _backColor2 = value; this.RaisePropertyChanged("ValueBackColor"); }
        }
        #endregion 属性
    }
}
