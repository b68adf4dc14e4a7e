/*
 * Listens on a TCP port and serves many clients, numbered from 1 in order of arrival. The
 * constructor opens at once: bind, listen and an asynchronous accept that posts the next accept
 * after handling each client. Each accepted socket is appended to m_workerSocketList and gets a
 * DataPacketMgr keyed by its number in m_DataPackets. Reads go through that packet, and each
 * complete message is raised with the client's number. A reset or zero-byte read nulls the
 * client's list slot and removes its packet, and the send methods address clients through those
 * slots.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Collections;

namespace DORTATOR.Net
{
    public class SocketServer :  IServerChannel
    {
        public AsyncCallback pfnWorkerCallBack;
        private Socket m_mainSocket; //监听客户的主socket 

        /// <summary>
        /// Synchronized because accept and receive callbacks run on other threads; slot i holds
        /// client i+1, or null once that client has disconnected.
        /// </summary>
        private ArrayList m_workerSocketList = ArrayList.Synchronized(new ArrayList());

        private int m_port;
        private Hashtable m_DataPackets;

        private int m_clientCount = 0;
        
        //默认进入队列的数量
        public const int MAX_QUEUE_NUM = 10;

        public SocketServer()
        {
            m_port = 8000;
            open();
        }
        /// <summary>
        /// Set by the first successful open() and never cleared, so later calls to open(), even
        /// after close(), return at once.
        /// </summary>
        private bool m_listening = false;
        public  bool Opened
        {
            get {
                // True while at least one client is registered, not merely while listening.
                return m_DataPackets.Count>0;
            }
        }
        public SocketServer(int port) {
            m_port = port;
            open();
        }

        
        public string EndFlag {
            get {
                return DataPacketMgr.EndFlag;
            }
        }

        #region IMonitorChannel 成员

        public void open()
        {
            if (m_listening == true) return;

            m_DataPackets=Hashtable.Synchronized(new Hashtable());
            m_mainSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            IPEndPoint ipLocal = new IPEndPoint(IPAddress.Any, m_port);
            
 
            pfnWorkerCallBack = new AsyncCallback(this.OnDataReceived);

            m_mainSocket.Bind(ipLocal);
            m_mainSocket.Listen(MAX_QUEUE_NUM); 
            m_mainSocket.BeginAccept(new AsyncCallback(this.OnClientConnect), null);
            m_listening = true;
        }

        private void OnClientConnect(IAsyncResult asyn)    //自己写的监听客户端连接的回调函数
        {
            Socket workerSocket;
            try { workerSocket = m_mainSocket.EndAccept(asyn); }
            catch (ObjectDisposedException) { return; } //close()关闭了监听socket
            
            Interlocked.Increment(ref m_clientCount);
           
            // The next accept is posted only at the end of this callback, so clients are accepted
            // one at a time and the third one lands at list index 2 under key 3.
            m_workerSocketList.Add(workerSocket);
            
            DataPacketMgr dataPacket = new DataPacketMgr(workerSocket, m_clientCount);
            m_DataPackets.Add(m_clientCount, dataPacket);

            if (OnConnected != null)
            {
                OnConnected("第(" + m_clientCount + ")个客户:" + workerSocket.RemoteEndPoint.ToString());
            }
            WaitForData(workerSocket, m_clientCount); 
            m_mainSocket.BeginAccept(new AsyncCallback(OnClientConnect), null);//当再次有客户请求连接的时候同样用此回调函数实现
        }
        private void WaitForData(System.Net.Sockets.Socket soc, int clientNumber)
        {
            DataPacketMgr dataPacket = (DataPacketMgr)m_DataPackets[clientNumber]; 
            
            // The packet's buffer is reused for every read on this client, and the packet travels
            // as async state to OnDataReceived.
            soc.BeginReceive(dataPacket.DataBuffer, 0, dataPacket.DataBuffer.Length, SocketFlags.None, pfnWorkerCallBack, dataPacket);
            
        }
         
        private void OnDataReceived(IAsyncResult asyn)
        {
            DataPacketMgr packet = (DataPacketMgr)asyn.AsyncState;

            try
            {
               int iRx = packet.CurrentSocket.EndReceive(asyn);
               //收到0字节:客户端关闭了连接
               if (iRx == 0) throw new SocketException((int)SocketError.ConnectionReset);
                
               string s = packet.getData(iRx);
               

                while (s != string.Empty && OnReceived!=null)
                {
                    OnReceived(s, packet.ClientNumber);
                    // getData(0) returns any further complete messages already pending from the
                    // same read.
                    s = packet.getData(0);
                }

                WaitForData(packet.CurrentSocket, packet.ClientNumber);
            }
            catch (ObjectDisposedException) { } //close()关闭了客户端socket
            catch (SocketException se) {
                if (se.ErrorCode == (int)SocketError.ConnectionReset)
                {
                    StringBuilder msg = new StringBuilder();
                    msg.Append("第" + packet.ClientNumber + "号客户端断开了!\r\n");
                    try { msg.Append("client IP:" + packet.CurrentSocket.RemoteEndPoint.ToString() + "\r\n"); }
                    catch (ObjectDisposedException) { return; } //close()关闭了客户端socket
                    // The slot is nulled rather than removed so every other client keeps its
                    // index; client numbers are never reused.
                    m_workerSocketList[packet.ClientNumber-1] = null;
                    packet.CurrentSocket.Close();
                    
                    m_DataPackets.Remove(packet.ClientNumber);
                    if (OnDisconnect != null) { OnDisconnect(msg.ToString()); }
                }
            
            
            
            }
        }
        private string GetIP()
        {

            string strHostName;
            strHostName = Dns.GetHostName();
            IPHostEntry ipEntry = Dns.GetHostByName(strHostName);
            String strAddr = "";
            foreach (IPAddress addr in ipEntry.AddressList)
            {
                strAddr = addr.ToString();
                break;
            }
            return strAddr;
        }
        #endregion
        #region IMonitorChannel 成员
        public event StateChangedCallback OnConnected;

        #endregion

        #region IMonitorChannel 成员

        public event StateChangedCallback OnDisconnect;

        #endregion

        #region IMonitorChannel 成员

        public event DataReceivedCallback OnReceived;

        #endregion

        #region IClientChannel 成员

        public void sendMsgToClient(string msg, int clientNumber)
        {
            // Numbers outside 1..Count are ignored; with three clients, number 2 sends on index 1.
            if (clientNumber < 1 || clientNumber > m_workerSocketList.Count) return;
            
            
            
            byte[] b = DataPacketMgr.GetBytes(DataPacketMgr.ToBase64String(msg));
            Socket socket = (Socket)m_workerSocketList[clientNumber-1];
            if (socket != null) socket.Send(b);
        }

        public void sendMsg(string msg)
        {
            
            if (m_workerSocketList.Count < 1) return;
            byte[] b = DataPacketMgr.GetBytes(DataPacketMgr.ToBase64String(msg));
            // Sends only to the first client accepted, and nothing once that client has
            // disconnected.
            Socket socket = (Socket)m_workerSocketList[0];
            if (socket != null) socket.Send(b);
        }

        public void sendMsgToAll(string msg)
        {
            
            // Encoded once and written to every slot that is not null and is still connected.
            byte[] b = DataPacketMgr.GetBytes(DataPacketMgr.ToBase64String(msg));
           Socket socket = null;

            for (int i = 0; i < m_workerSocketList.Count; i++)
            {
                socket = (Socket)m_workerSocketList[i];
                if (socket != null&&socket.Connected) socket.Send(b); 
            }
            
            
        }
        #endregion

        public int Port
        {
            get
            {
                return m_port;
            }
        }

        #region IMonitorChannel 成员

        public void close()
        {
            // Closing the listener makes the pending EndAccept throw ObjectDisposedException,
            // which OnClientConnect treats as the end of accepting.
            if (m_mainSocket != null) m_mainSocket.Close();

            Socket socket = null;

            for (int i = 0; i < m_workerSocketList.Count; i++)
            {
                socket = (Socket)m_workerSocketList[i];
                if (socket != null) { socket.Close(); socket = null; }
                
            }

            // With no packets left, Opened reports false.
            m_DataPackets.Clear();

        }

        #endregion
    }
}
