/*
 * The base of the windows' view models and the command they bind their buttons to. A view model
 * holds its model, which the XAML binds through Model, and raises PropertyChanged when a property
 * set through SetPropertyValue gets a new value.
 */
namespace gartavo.ui
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Windows.Input;

    /// <summary>
    /// Базовый класс модели представления.
    /// </summary>
    public abstract class ViewModelBase<TModel> : INotifyPropertyChanged
    {
        /// <summary>
        /// Режим работы окна редактирования.
        /// </summary>
        public enum Mode
        {
            Create,
            EditSingle,
            EditMultiple
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public TModel Model { get; }

        protected ViewModelBase(TModel model)
        {
            Model = model;
        }

        /// <summary>
        /// Устанавливает значение поля и оповещает об изменении свойства.
        /// </summary>
        protected void SetPropertyValue<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return;
            }

            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// Команда, выполняющая переданное действие.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action _execute;

        private readonly Func<bool> _canExecute;

        public RelayCommand(Action execute, Func<bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        /// <summary>
        /// WPF asks again whenever input or focus changes.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute();
        }

        public void Execute(object parameter)
        {
            _execute();
        }
    }
}
