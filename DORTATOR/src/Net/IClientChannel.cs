/*
 * Monitor channel that can also send a text message.
 */
namespace DORTATOR.Net
{
    public interface IClientChannel:IMonitorChannel
    {
        
        void sendMsg(string msg);
        
    }
}
