/*
 * Turns text messages arriving on a socket server into message queue calls. A message containing
 * "TID=" asks for a result: the ID between "TID=" and "</DATA>" is looked up, and when a result
 * exists its XML goes back to the same socket index. Any other message shaped "catalog|||xml" is
 * deserialized into a DTO and enqueued under that catalog.
 */
using System;
using DORTATOR.Net;
using DORTATOR.Interface;
using DORTATOR.Utility;

namespace DORTATOR
{
    class SocketDataGateWay
    {
        #region 定义变量
        private ILogService log;
        private IMessageQueue _mq;
        private IServerChannel _srv;
        private DefaultDataTransform _dt;
        private readonly int PORT;
        #endregion

        #region 初始化
        //构造函数
        public SocketDataGateWay(IMessageQueue mq)
        {   
            PORT = 8000;
            init(mq);
        }
        public SocketDataGateWay(IMessageQueue mq,int port)
        {
            PORT = port;
            init(mq);
        }
        //初始化
        private void init(IMessageQueue mq)
        {
            _mq = mq;
            log = new DefaultLogger();
            _dt = new DefaultDataTransform();
            _srv = new SocketServer(PORT);
            _srv.OnReceived += new DataReceivedCallback(srv_OnReceived);
            _srv.OnConnected += new StateChangedCallback(_srv_OnStateChanged);
            _srv.OnDisconnect += new StateChangedCallback(_srv_OnStateChanged);
            log.INFO("Data GW Started (Socket Port):" + PORT);
        }
        #endregion

        #region 事件处理
        void srv_OnReceived(string text,int curSocketIndex)
        {
            //MQ_Client发送请求(Package)
            int rqindex = text.IndexOf("TID=");
            int endindex = text.IndexOf("</DATA>");
            if (rqindex >= 0)
            {
                //得到交易号，获取交易结果
                string tid = text.Substring(rqindex + 4, endindex - rqindex - 4);
                DTO dto = _mq.receieveResultFromQueue(tid);
                if (dto != null) {                    
                    string resultText = _dt.toXml(dto);
                    _srv.sendMsgToClient(resultText, curSocketIndex);
                    return;
                }
            }
            else
            {
                int dvindex = text.IndexOf("|||");
                // Messages without the "|||" separator are dropped without a reply.
                if (dvindex < 0)
                {
                    return;
                }
                //添加Request到queue
                string catalog = text.Substring(0, dvindex);
                log.DEBUG("Socket_OnReceived:" + catalog);
                //得到请求信息
                string req = text.Substring(dvindex + 3, text.Length - dvindex - 3);
                log.DEBUG("Socket_OnReceived:" + req);
                _mq.sendRequestToQueue(catalog, _dt.toObject(req, typeof(DTO)) as DTO);
            }
        }

        void _srv_OnStateChanged(String text)
        {
            log.INFO(text);
        }
        #endregion
    }
}
