namespace Solribex.Presentation.View
{
    /// <summary>
    /// How an execution of a <see cref="SynchronizedCommand"/> behaves towards an execution of the same command still running.
    /// </summary>
    public enum SynchronizationBehavior
    {
        /// <summary>
        /// Starts at once, beside the executions still running.
        /// </summary>
        Asynchronous,

        /// <summary>
        /// Waits for the running executions of the command to end, then starts; executions run one at a time, in order.
        /// </summary>
        WaitOtherOperation,
    }
}
