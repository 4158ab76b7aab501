using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Windows.Input;

namespace MivaTro
{
    public class CustomCommand : ICommand
    {
        public Action<object> ExecuteAction { get; set; }
        public Func<object, bool> CanExecuteAction { get; set; }

        public event EventHandler CanExecuteChanged;
        public void Execute(object param)
        {
            if (ExecuteAction != null)
                ExecuteAction(param);
        }
        public bool CanExecute(object param)
        {
            return (CanExecuteAction != null && CanExecuteAction(param));
        }

    }
}
