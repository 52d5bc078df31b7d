/*
 * Declares the public class ABRemotingInterface, which has no members.
 */
namespace SelraNia.Client.Logic
{
    public class ABRemotingInterface
    {

    }
}
