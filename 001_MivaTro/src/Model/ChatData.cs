/*
 * Bindable holder for one chat line's text, announcing each change through
 * RaisePropertyChanged("info").
 */
namespace MivaTro.Model
{
    public class ChatData : NotificationBase
    {
        private string _info;
        public string info
        {
            get { return _info; }
            set
            {
                _info = value;
                RaisePropertyChanged("info");
            }
        }
    }
}
