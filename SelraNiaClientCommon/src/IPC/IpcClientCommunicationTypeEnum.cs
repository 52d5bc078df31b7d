/*
 * Chooses between one-way and two-way communication for an IPC client.
 */
namespace SelraNia.Client.Common.IPC
{
    public enum IpcClientCommunicationTypeEnum
    {
        OneWayCommunication,
        TwoWayCommunication
    }
}
