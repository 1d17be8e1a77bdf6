// Stand-in for MvvmLight's RelayCommand (assembly GalaSoft.MvvmLight), which no package registry serves:
// a command running an action, handing on to CommunityToolkit.Mvvm's RelayCommand.
using System;
using System.Windows.Input;

namespace GalaSoft.MvvmLight.Command
{
    public sealed class RelayCommand : ICommand
    {
        private readonly CommunityToolkit.Mvvm.Input.RelayCommand command;

        public RelayCommand(Action execute)
        {
            command = new CommunityToolkit.Mvvm.Input.RelayCommand(execute);
        }

        public event EventHandler CanExecuteChanged
        {
            add { command.CanExecuteChanged += value; }
            remove { command.CanExecuteChanged -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return command.CanExecute(parameter);
        }

        public void Execute(object parameter)
        {
            command.Execute(parameter);
        }
    }
}
