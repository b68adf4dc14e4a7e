/*
 * Creates a .NET Remoting proxy to a message queue service whose address is read from
 * Config/mq_config.xml. MQ_Parameters loads and caches the settings per instance, and MQ_URL
 * builds the service URL from them. The first time any instance asks, MessageQueue registers a
 * client channel for that URL and creates the proxy. A static field then shares that proxy across
 * instances.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting;
using DORTATOR.Utility;
using System.Runtime.Remoting.Messaging;
using System.Collections;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Channels.Http;
using DORTATOR.Interface;

namespace DORTATOR.Net
{
    public class RemoteHelper
    {
        // One proxy for the process: its client channel can be registered only once.
        private static IMessageQueue _mq = null;

        private ParametersHelper ph = null;
        private ILogService _sysLogger = null;

        public RemoteHelper(ILogService log) {
            _sysLogger = log;
        }
        public ParametersHelper MQ_Parameters
        {
            get
            {
                if (ph != null) return ph;

                IDataTransform dt = new DefaultDataTransform();

                string content = Tool.loadFile("Config/mq_config.xml");

                ph = (ParametersHelper)dt.toObject(content, typeof(ParametersHelper));
                return ph;
            }
        }



        /// <summary>
        /// 根据配置获得MQ代理连接地址
        /// </summary>
        public string MQ_URL
        {
            get {
                string protocol = MQ_Parameters["MQ_Protocol"].ToString();
                                 
                protocol = protocol.ToLower();
                if (protocol.IndexOf("://") < 0) protocol += "://";
                

                string url = protocol + MQ_Parameters["MQ_Server"].ToString()+":"; 
                
                url = url + MQ_Parameters["MQ_Server_Port"].ToString() + "/MQ_Helper";
 
                _sysLogger.DEBUG("MQ--->" + url);

                return url;

            }
        }
        private void registerChannel(string url) {
            
            ///解决传递复杂对象的问题,第一步,格式化器用binary
            BinaryServerFormatterSinkProvider provider = new BinaryServerFormatterSinkProvider();
            BinaryClientFormatterSinkProvider provider2 = new BinaryClientFormatterSinkProvider();
            // Full lets this channel's server formatter accept any serializable type, so complex
            // objects can be passed in both directions.
            provider.TypeFilterLevel = TypeFilterLevel.Full;
            IDictionary dictionary = new Hashtable();
            dictionary["name"] = AppDomain.CurrentDomain.FriendlyName;
            // Port 0 lets the system choose a free port for this channel's listening side.
            dictionary["port"] = 0;

            //根据要注册的协议类型,在此处理
            IChannel channel = null;

            // Any URL containing "tcp", anywhere in it, selects a TCP channel; every other URL
            // gets HTTP.
            if(url.IndexOf("tcp")>=0)        
               channel = new TcpChannel(dictionary, provider2, provider);
            else
               channel = new HttpChannel(dictionary, provider2, provider);

            RemotingConfiguration.RegisterWellKnownClientType(typeof(IMessageQueue), url);
            
           
            
            ChannelServices.RegisterChannel(channel);

        }


        public IMessageQueue MessageQueue
        {
            get { 
 
                if(_mq==null)
                {
                    string url = this.MQ_URL;

                    registerChannel(url); 

                    // GetObject only builds the proxy; the service is first contacted on the first
                    // call made through it.
                    _mq = (IMessageQueue)Activator.GetObject(typeof(IMessageQueue), url);
                    _sysLogger.DEBUG("MQ 客户端建立成功!");
                }
                return _mq ;
            } 

        }
    }

}
