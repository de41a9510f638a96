// Stand-in for AsyncAwaitBestPractices.MVVM's IAsyncCommand, IAsyncCommand<T>, AsyncCommand and
// AsyncCommand<T>: ICommands that run a Task-returning method, fire-and-forget from Execute, with
// exceptions going to onException. CanExecute accepts any parameter.
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace AsyncAwaitBestPractices.MVVM
{
    public interface IAsyncCommand : ICommand
    {
        Task ExecuteAsync();
    }

    public interface IAsyncCommand<T> : ICommand
    {
        Task ExecuteAsync(T parameter);
    }

    public abstract class BaseAsyncCommand
    {
        readonly Func<object, bool> _canExecute;

        protected BaseAsyncCommand(Func<object, bool> canExecute, Action<Exception> onException, bool continueOnCapturedContext)
        {
            _canExecute = canExecute ?? (_ => true);
            OnException = onException;
            ContinueOnCapturedContext = continueOnCapturedContext;
        }

        // What can execute never changes here, so there is nothing to raise.
        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        protected Action<Exception> OnException { get; }

        protected bool ContinueOnCapturedContext { get; }

        public bool CanExecute(object parameter) => _canExecute(parameter);
    }

    public class AsyncCommand : BaseAsyncCommand, IAsyncCommand
    {
        readonly Func<Task> _execute;

        public AsyncCommand(Func<Task> execute, Func<object, bool> canExecute = null, Action<Exception> onException = null, bool continueOnCapturedContext = false)
            : base(canExecute, onException, continueOnCapturedContext)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        public Task ExecuteAsync() => _execute();

        // The parameter is ignored.
        public void Execute(object parameter) => ExecuteAsync().SafeFireAndForget(OnException, ContinueOnCapturedContext);
    }

    public class AsyncCommand<T> : BaseAsyncCommand, IAsyncCommand<T>
    {
        readonly Func<T, Task> _execute;

        public AsyncCommand(Func<T, Task> execute, Func<object, bool> canExecute = null, Action<Exception> onException = null, bool continueOnCapturedContext = false)
            : base(canExecute, onException, continueOnCapturedContext)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        public Task ExecuteAsync(T parameter) => _execute(parameter);

        public void Execute(object parameter)
        {
            if (parameter is T value)
                ExecuteAsync(value).SafeFireAndForget(OnException, ContinueOnCapturedContext);
            else if (parameter == null && default(T) == null)
                ExecuteAsync(default).SafeFireAndForget(OnException, ContinueOnCapturedContext);
            else
                throw new InvalidCastException($"{nameof(AsyncCommand<T>)} needs a parameter of type {typeof(T).FullName}, not {parameter?.GetType().FullName ?? "null"}.");
        }
    }
}
