/*
 * Bindable item for a multi-select check-box list. It holds an integer id, the text shown and the
 * checked flag, and each setter notifies bound views.
 */
using Prism.Mvvm;

namespace WELTEVIA.Model
{
    /// <summary>
    /// 复选框基类模型
    /// </summary>
   public class MultiCbxBaseData:BindableBase
    {
        private int _id;
       /// <summary>
       /// 数据id
       /// </summary>
        public int ID
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged("ID");
            }
        }
        private string _viewName;
       /// <summary>
       /// 显示名称
       /// </summary>
        public string ViewName
        {
            get { return _viewName; }
            set
            {
                _viewName = value;
                OnPropertyChanged("ViewName");
            }
        }
        private bool _isCheck;
       /// <summary>
       /// 是否选择
       /// </summary>
        public bool IsCheck
        {
            get { return _isCheck; }
            set
            {
                // There is no equality check, so setting IsCheck to its current value still raises
                // a notification.
                _isCheck = value;
                OnPropertyChanged("IsCheck");
            }
        }
    }
}
