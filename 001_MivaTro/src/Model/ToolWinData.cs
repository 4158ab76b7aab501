/*
 * Bindable state for a tool window: whether a button shows, whether live streaming is marked as
 * started, and the message window's visibility. Every setter stores the value and calls
 * RaisePropertyChanged with the property's name, with no equality check, so each assignment
 * notifies bound controls.
 */
using System.Windows;

namespace MivaTro.Model
{
    public class ToolWinData : NotificationBase
    {
        private bool _ShowBtn;

        public bool ShowBtn
        {
            get { return _ShowBtn; }
            set
            {
                _ShowBtn = value;
                RaisePropertyChanged("ShowBtn");
            }
        }

        private bool _StartLive;

        public bool StartLive
        {
            get { return _StartLive; }
            set
            {
                _StartLive = value;
                RaisePropertyChanged("StartLive");
            }
        }



        private Visibility _MessageWinVisibility;

        public Visibility MessageWinVisibility
        {
            get { return _MessageWinVisibility; }
            set
            {
                _MessageWinVisibility = value;
                RaisePropertyChanged("MessageWinVisibility");
            }
        }
    }
}
