/*
 * Server channel that can send to one numbered client or all.
 */
namespace DORTATOR.Net
{
    public interface IServerChannel :IClientChannel
    {
        void sendMsgToAll(string msg);

        void sendMsgToClient(string msg, int clientNumber);

        int Port { get; }
        
    }
}
