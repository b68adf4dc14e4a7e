/*
 * Runs one named service against a message queue. On construction it subscribes to the queue's
 * broadcast through a wrapper, and each broadcast naming this service makes it pull one request,
 * validate it, call the overridable handler and push back a response. Subclasses override
 * checkParameters, handle and getErrorCode, and check() is the driver that combines them. Each
 * reply that is sent carries an ErrorCode parameter: 0 on success, -1 for rejected parameters, or
 * the value from getErrorCode when handling throws. Replies go out under the request's
 * TransactionID.
 */
using System;

using DORTATOR.Interface;
using DORTATOR.Utility;

namespace DORTATOR.Services
{
	public  class BaseService:IService
	{
		private string _serviceName="dortator.base_service";
        private IMessageQueue _mq;
        protected ILogService Logger;

        /// <summary>
        /// Holds the single subscription. attach subscribes only while this is null, so repeated
        /// attach calls add no second handler, and detach clears it so attach can subscribe again.
        /// </summary>
        private BroadCastEventWrapper wrapper=null;

        public BaseService(string ServiceName,IMessageQueue mq,ILogService log)
        {
            _serviceName=ServiceName;
            _mq=mq;
            Logger=log;
            // Subscribes during construction, so the service reacts to broadcasts as soon as it
            // exists.
            attach(new BroadCastEventHandler(handle));
        }
        protected void attach(BroadCastEventHandler func)
        {
            if(wrapper==null)
            {
                wrapper=new BroadCastEventWrapper();
                wrapper.OnLocalBroadCast+=new DORTATOR.Interface.BroadCastEventHandler(func);
                // The queue invokes the wrapper, which then invokes the local handler; detach
                // removes this queue subscription.
                _mq.OnBroadCast+=new BroadCastEventHandler(wrapper.BroadCasting);		
                Logger.DEBUG(_serviceName+"订阅了事件！");
            }
        }
        protected void detach()
        {
			try
			{
				_mq.OnBroadCast-=new BroadCastEventHandler(wrapper.BroadCasting);		
				wrapper=null;
				Logger.DEBUG(_serviceName+"取消了订阅！");
			}
			catch
			{
				
			}
        }
        
        public string ServiceName
        {
            get
            {
                return _serviceName;
            }
           
        }

        public virtual DTO handle(DTO data)
        {
            return null;
        }

        /// <summary>
        /// Maps exception types to reply codes: 1001 for a null reference, 1002 for division by
        /// zero and 9999 for anything else. Override to add more.
        /// </summary>
        public virtual int  getErrorCode(Exception ex)
        {
            if(ex is NullReferenceException)
            {
                return 1001;
            }
            else if(ex is DivideByZeroException)
            {
                return 1002;
            }
            else
            {
                return 9999;
            }
        }

        /// <summary>
        /// An empty result means the parameters are valid. Any other string is appended to an
        /// InvalidParameters: message, and the request is rejected with ErrorCode -1 before handle
        /// runs.
        /// </summary>
        public virtual String checkParameters(ParametersHelper ph)
        {
            return String.Empty;
        }

        /// <summary>
        /// Replaces the response arguments with the error parameters, clears the output data, then
        /// queues the reply. A queue failure here is logged at INFO and swallowed.
        /// </summary>
        private void sendError(DTO d,ParametersHelper ph)
        {
            try
            {
                d.setOutputData(ph.Items,null);
				
                _mq.sendResultToQueue(d.TransactionID,d);			
            }
            catch
            {
                Logger.INFO("MMQ发生异常！");
            }
        }

        protected void check()
        {
            ParametersHelper ph;

            // Takes one pending request for this service; there is nothing to do if the queue
            // returns null.
            DTO data=_mq.receieveRequestFromQueue(ServiceName);
            if(data==null)
                return;

            ph = new ParametersHelper(data.RequestArgs);	
            try
            {
                Logger.DEBUG("INPUT:"+ph.ToString());

                String s_pvalid=checkParameters(ph);
                if(s_pvalid!=String.Empty)
                {
                    ph=new ParametersHelper();
                    ph.addParameter(new Parameter("ErrorCode",-1));
                    ph.addParameter(new Parameter("ErrorMsg","InvalidParameters:"+s_pvalid));
                    sendError(data,ph);	
                    return;
                }

                data=handle(data)	;

                if(null!=data)
                {
                    // The handler's ResponseArgs are copied into a helper so ErrorCode 0 can be
                    // added or overwritten, then written back with the handler's OutputData, which
                    // also stamps HandleTime. If ResponseArgs is null, building the helper throws
                    // and the catch replies with code 1001.
                    ph = new ParametersHelper(data.ResponseArgs);
                    ph.addParameter(new Parameter("ErrorCode",0));//表示成功			

                    data.setOutputData(ph.Items,data.OutputData);

                    _mq.sendResultToQueue(data.TransactionID,data);					
                    Logger.DEBUG("OUTPUT:"+ph.ToString());
                }
                else
                {
                    // A null result from handle sends no reply at all.
                    Logger.DEBUG(_serviceName+"handle return null!");
                }
            }
            catch(Exception ex)
            {
                // On any exception the reply carries the mapped code plus the message and stack
                // trace, separated by |.
                ph=new ParametersHelper();
                ph.addParameter(new Parameter("ErrorCode",getErrorCode(ex)));
                ph.addParameter(new Parameter("ErrorMsg",ex.Message+"|"+ex.StackTrace));

                Logger.ERROR(_serviceName+"发生异常！",ex);
                sendError(data,ph);	
            }				
        }		

        /// <summary>
        /// Broadcasts reach every subscribed service; only the one whose name matches the request
        /// name goes on to read the queue.
        /// </summary>
        protected void handle(NotifyArgs arg)
        {
            if(arg.RequestServiceName!=ServiceName)
                return;

            Logger.DEBUG("收到服务请求："+arg.RequestServiceName);

            check();
        }
	}
}
