namespace SelraNia.Client.Common.Interfaces.ClientProxy.Commands
{
    /// <summary>
    /// Marks a command object that is passed by value to the client process, which fills in its
    /// result and hands it back.
    /// </summary>
    public interface IRemotingCommand
    {
    }
}
