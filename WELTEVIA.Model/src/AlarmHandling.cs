/*
 * Holds the record of how an alarm event was dealt with: who handled it, the message left, the
 * handling way chosen, when it was processed, and the ID of the event it belongs to. Each setter
 * stores the value and then raises PropertyChanged under the property's own name, so bound views
 * refresh while a handler fills the record in.
 */
using Prism.Mvvm;
using System;
using WELTEVIA.Fenrolia;

namespace WELTEVIA.Model
{
    public class AlarmHandling : BindableBase
    {
        private User _handler;//处理人
        private string _handleContent;//处理内容（留言）
        private AlarmHandleWay _way;//处理方式
        private DateTime _processTime;//处理时间
        /// <summary>
        /// Holds the event's ID as a string, not an EventInfo reference, so getting back to the
        /// event means looking it up by this ID.
        /// </summary>
        private string _eventInfoID;//报警事件ID
        private string takeType; //后门处理方式（已核实，已出警）
        public User Handler
        {
            get
            {
                return _handler;
            }

            set
            {
                _handler = value;
                this.OnPropertyChanged("Handler");
            }
        }
        public string HandleContent
        {
            get
            {
                return _handleContent;
            }

            set
            {
                _handleContent = value;
                this.OnPropertyChanged("HandleContent");
            }
        }
        public AlarmHandleWay Way
        {
            get
            {
                return _way;
            }

            set
            {
                _way = value;
                this.OnPropertyChanged("Way");
            }
        }
        public DateTime ProcessTime
        {
            get
            {
                return _processTime;
            }

            set
            {
                _processTime = value;
                this.OnPropertyChanged("ProcessTime");
            }
        }

        public string EventInfoID
        {
            get { return _eventInfoID; }
            set { _eventInfoID = value; this.OnPropertyChanged("EventInfoID"); }
        }

        public string TakeType
        {
            get { return takeType; }
            set { takeType = value;this.OnPropertyChanged("TakeType"); }
        }

    }
}
