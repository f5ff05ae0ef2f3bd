namespace CaldaRen
{
    /// <summary>
    /// Runs one command call together with its attached hooks.
    /// </summary>
    public interface ICommandExecutor
    {
        void Execute();
    }
}
