/*
 * Keeps one TCP connection to a host and port and reconnects after failures. On success a connect
 * attempt raises OnConnected and starts an asynchronous receive loop. On failure it closes the
 * socket, raises OnDisconnect and enables a timer that retries every retrySeconds. Each complete
 * message is raised through OnReceived with index 0. A failed read or send reconnects at once,
 * while close() detaches the socket so its pending read ends without a reconnect.
 */
using System;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Timers;

namespace DORTATOR.Net
{
    public class SocketClient:IClientChannel 
    {
        private  DataPacketMgr m_dataPacket;
        private IAsyncResult m_result;
        private AsyncCallback m_pfnCallBack ;

        private Socket m_clientSocket;

        private string m_host;
        private int m_port;

        private System.Timers.Timer _timer;

        private void connectToServer() {
            try
            {
                // Disabling first stops queued Elapsed events from starting another attempt; only
                // the failure path below turns the timer back on.
                _timer.Enabled = false;

                open();

                if (m_clientSocket.Connected)
                {
                    if (OnConnected != null) OnConnected("连接成功");
                    WaitForData();
                }
                 
            }catch{ 
                m_clientSocket.Close();

                _timer.Enabled = true;

                string s = "\n连接失败, 请检查服务器是否运行?\n" + m_host + "：" + m_port;

                if (OnDisconnect != null)
                {
                    OnDisconnect(s);
                }
                
            }
        }



        public virtual bool Opened
        {
            get {
                return m_clientSocket != null && m_clientSocket.Connected;
            }
        }

        public SocketClient(string host, int port, int retrySeconds) {
            m_host = host;
            m_port = port;

            _timer = new System.Timers.Timer();
            _timer.Interval = retrySeconds*1000; 
            _timer.Elapsed += new ElapsedEventHandler(_timer_Elapsed);

            connectToServer();
        }

        private void WaitForData()
        {
            try
            {

                // The packet is the async state, so the callback reads from the socket this
                // receive was started on, even after open() has replaced m_clientSocket.
                m_result = m_clientSocket.BeginReceive(m_dataPacket.DataBuffer, 0, m_dataPacket.DataBuffer.Length, SocketFlags.None, m_pfnCallBack, m_dataPacket);                
            }
            catch 
            {
                retry(); 
            }
        }

        private void OnDataReceived(IAsyncResult asyn)
        {

            try
            {
                DataPacketMgr packet = (DataPacketMgr)asyn.AsyncState;


                int iRx = packet.CurrentSocket.EndReceive(asyn);
                //收到0字节:服务器关闭了连接
                if (iRx == 0) throw new SocketException((int)SocketError.ConnectionReset);
                string s = packet.getData(iRx);
                try
                {
                    // getData(0) drains any further complete messages from the same read; handler
                    // exceptions are only written to the console, so the receive loop continues.
                    while (OnReceived != null && s!=string.Empty ) { OnReceived(s, 0); s = packet.getData(0); }
                }
                catch (Exception ex) { Console.WriteLine(ex.Message); }

                
                WaitForData();
            }
            catch
            { 
                //close()关闭的或重连时换下的socket不再重连
                if (((DataPacketMgr)asyn.AsyncState).CurrentSocket == m_clientSocket)
                    retry();    
            }
            
          
        } 
        public event StateChangedCallback OnConnected;
        public event DataReceivedCallback OnReceived;
        public event StateChangedCallback OnDisconnect; 

       
        private string GetIP()
        {

            // Takes the first address returned for the host; with none, the empty result makes
            // IPAddress.Parse in open() throw.
            IPHostEntry ipEntry = Dns.GetHostByName(m_host);



            String strAddr = "" ; 
            foreach(IPAddress addr in ipEntry.AddressList) {
                strAddr = addr.ToString();
                break;
            }

            return strAddr ;

        }

        #region IMonitorChannel 成员
        public virtual void open()
        {
            // The new socket is stored before the old one is closed, so the old socket's pending
            // read fails on a socket that no longer matches and does not call retry().
            Socket oldSocket = m_clientSocket;
            m_clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            if (oldSocket != null) oldSocket.Close();
            IPAddress ipAddress = IPAddress.Parse(GetIP());
            IPEndPoint ipEndpoint = new IPEndPoint(ipAddress, m_port);
            
            //连接到服务器
            m_dataPacket = new DataPacketMgr(m_clientSocket);
            // Blocks until connected; the fresh DataPacketMgr made for this socket starts with no
            // pending text from the previous connection.
            m_clientSocket.Connect(ipEndpoint);

            m_pfnCallBack =new AsyncCallback( this.OnDataReceived);
        }

        private void retry() {

            if (OnDisconnect != null) OnDisconnect("接收数据失败!" + m_host + "：" + m_port);  
            
            connectToServer(); 
             
        }

        public  virtual void close()
        {
            _timer.Enabled = false;

            if (m_clientSocket != null)
            {
                Socket socket = m_clientSocket;
                // Clearing the field before closing makes the pending read's callback see a
                // different socket and skip the reconnect.
                m_clientSocket = null;
                socket.Close();
                

            } 
        }

        #endregion

        #region  IClientChannel 成员

        public virtual void sendMsg(string msg)
        {
            try
            {
                
                byte[] b = DataPacketMgr.GetBytes(DataPacketMgr.ToBase64String(msg));
                // With no socket the message is dropped silently; a send failure goes through
                // retry().
                if (m_clientSocket != null)
                {

                    m_clientSocket.Send(b);
                }
            }
            catch {
                retry(); 
            }
            
        }
        #endregion

        private void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // An Elapsed event already queued when the timer was disabled is ignored.
            if (_timer.Enabled)
            {
                connectToServer();
            }
        }
    }
}
