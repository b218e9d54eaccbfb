using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Solribex.Presentation.View
{
    /// <summary>
    /// Command a page binds to a button: each <see cref="Execute"/> runs the method once, synchronised with the
    /// executions of the same command still running as its <see cref="SynchronizationBehavior"/> says.
    /// </summary>
    public class SynchronizedCommand : ICommand
    {
        readonly Func<Task> method;
        readonly SynchronizationBehavior behavior;
        readonly bool disableWhileRunning;
        readonly SemaphoreSlim gate = new SemaphoreSlim(1, 1);
        int running;
        Task operation = Task.CompletedTask;

        /// <param name="method">Work of the command.</param>
        /// <param name="behavior">How an execution behaves towards one still running.</param>
        /// <param name="disableWhileRunning">The command cannot execute (<see cref="CanExecute"/> is false) while an execution runs or waits.</param>
        public SynchronizedCommand(Func<Task> method, SynchronizationBehavior behavior, bool disableWhileRunning = false)
        {
            this.method = method ?? throw new ArgumentNullException(nameof(method));
            this.behavior = behavior;
            this.disableWhileRunning = disableWhileRunning;
        }

        /// <param name="method">Work of the command.</param>
        /// <param name="behavior">How an execution behaves towards one still running.</param>
        /// <param name="disableWhileRunning">The command cannot execute (<see cref="CanExecute"/> is false) while an execution runs or waits.</param>
        public SynchronizedCommand(Action method, SynchronizationBehavior behavior, bool disableWhileRunning = false)
            : this(ToFunc(method), behavior, disableWhileRunning)
        {
        }

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// The last execution started (completed when none was); awaiting it waits for every execution started
        /// before it when they run one at a time. A failure of the method is kept in it.
        /// </summary>
        public Task Operation => Volatile.Read(ref operation);

        public bool CanExecute(object parameter) => !disableWhileRunning || Volatile.Read(ref running) == 0;

        /// <summary>
        /// Runs the method once; returns when the method has ended or has started to wait for something.
        /// </summary>
        public void Execute(object parameter)
        {
            if (Interlocked.Increment(ref running) == 1)
                RaiseCanExecuteChanged();
            Volatile.Write(ref operation, RunAsync());
        }

        async Task RunAsync()
        {
            bool waits = behavior == SynchronizationBehavior.WaitOtherOperation;
            try
            {
                if (waits)
                    await gate.WaitAsync();
                try
                {
                    await method();
                }
                finally
                {
                    if (waits)
                        gate.Release();
                }
            }
            finally
            {
                if (Interlocked.Decrement(ref running) == 0)
                    RaiseCanExecuteChanged();
            }
        }

        void RaiseCanExecuteChanged()
        {
            if (disableWhileRunning)
                CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        static Func<Task> ToFunc(Action method)
        {
            if (method is null)
                throw new ArgumentNullException(nameof(method));
            return () =>
            {
                method();
                return Task.CompletedTask;
            };
        }
    }
}
