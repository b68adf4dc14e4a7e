/*
 * Contract for a channel that opens and closes, reporting connection, incoming data and
 * disconnection through events.
 */
using System.Net.Sockets;

namespace DORTATOR.Net
{
    public interface IMonitorChannel
    {
        void open();
       

        event StateChangedCallback OnConnected;

        event DataReceivedCallback OnReceived;

        event StateChangedCallback OnDisconnect;

        void close();

        bool Opened { get; }

    }
}
