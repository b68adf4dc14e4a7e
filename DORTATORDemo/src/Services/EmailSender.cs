/*
 * Turns request DTOs into outgoing emails. Requests come in two ways: getRequest polls the message
 * queue for this service's name, and broadcast notifications go through handle. Both paths place
 * the request in a local synchronized queue and reply with a confirmation. A one-second timer, and
 * any notification naming this service, call run. Each run takes at most one request from the
 * message queue and sends at most one queued email through SmtpClient. Start must come before
 * Stop, because Stop detaches the broadcast handler that Start attaches.
 */
using System;
using System.Collections.Generic;
using DORTATOR.Interface;
using DORTATOR.Utility;
using System.Collections;
using System.Timers;
using System.Net.Mail;
using Castle.Core;

namespace DORTATOR.Demo.Services
{
    public class EmailSender:IService, IStartable
    {
        #region field
        private Timer _timer;
        private IMessageQueue _mq;
        private bool _Started = false;
        private bool _Stopped = false;
        /// <summary>
        /// Shared by handle, which enqueues, and run, which dequeues, from the timer thread and the
        /// notification thread.
        /// </summary>
        private Queue _queue = Queue.Synchronized(new Queue());
        private string _serviceName = "dortator.email_sender";
        #endregion

        public EmailSender()
        {
            _mq = SimpleContainer.MessageQueue;
            // The interval is in milliseconds, and the timer stays disabled until Start enables
            // it.
            _timer = new Timer(1000);
            _timer.Elapsed += new ElapsedEventHandler(timer_Elapsed);
        }
        BroadCastEventWrapper wrapper = null;
        public void attach(BroadCastEventHandler func)
        {
            // Only the first call subscribes; later calls are ignored while a wrapper exists.
            if (wrapper == null)
            {
                wrapper = new BroadCastEventWrapper();
                wrapper.OnLocalBroadCast += new BroadCastEventHandler(func);
                _mq.OnBroadCast += new BroadCastEventHandler(wrapper.BroadCasting);
            }
        }

        public void detach()
        {
            // Removal matches the delegate added in attach by target and method, so wrapper must
            // already exist.
            _mq.OnBroadCast -= new BroadCastEventHandler(wrapper.BroadCasting);
        }

        #region IService 成员
        public string ServiceName
        {
            get { return _serviceName; }
        }
        public virtual void Start()
        {
            // Guards against logging and attaching twice.
            if (_Started)
            {
                return;
            }
            SimpleContainer.SysLogger.DEBUG("email_sender Started");
            _timer.Enabled = true;
            _Started = true;
            attach(new BroadCastEventHandler(handle));
            
        }
        public virtual void Stop()
        {
            SimpleContainer.SysLogger.DEBUG("email_sender Stopped");
            _Stopped = true;
            _timer.Enabled = false;
            detach();
        }

        public virtual DTO handle(DTO data)
        {
            _queue.Enqueue(data);
            DTO ret = new DTO(data);
            // Reads RequestArgs[0], so every request needs at least one argument.
            ret.setOutputData(new Parameter[] { new Parameter("Msg", "Put msg to queue-->" + data.RequestArgs[0].Value) },null);
            return ret;
        }

        #endregion

        #region 实际工作
        protected virtual bool send(ParametersHelper ph)
        {
            // Any exception, whether from reading the values or from sending, becomes false rather
            // than propagating, and run only logs it.
            bool ret = true;
            try
            {
                // Host, port and sender come from system.net/mailSettings in App.config.
                MailMessage msg = new MailMessage();
                msg.To.Add(ph["To"].ToString());
                msg.Subject = ph["Subject"].ToString();
                msg.Body = ph["Body"].ToString();
                new SmtpClient().Send(msg);
            }
            catch
            {
                ret = false;
            }
            return ret;
        }
        private void getRequest()
        {
            // A null result means no pending request for this service.
            DTO data = _mq.receieveRequestFromQueue(ServiceName);

            if (data != null)
            {
                data = handle(data);
                // The reply is sent back under the request's own transaction ID.
                _mq.sendResultToQueue(data.TransactionID, data);
            }
           
        }
        protected void run()
        {
            // Polling comes before dequeuing, so a request fetched now can be mailed in the same
            // run: with an empty local queue and one pending request, this call enqueues it and
            // the lines below send it.
            getRequest();

            // Count and Dequeue under one lock: the timer and a notification can run this at once.
            DTO data;
            lock (_queue.SyncRoot)
            {
                if (_queue.Count < 1) return;
                data = (DTO)_queue.Dequeue();
            }
            ParametersHelper ph = new ParametersHelper(data.RequestArgs);
            SimpleContainer.SysLogger.DEBUG(ph.ToString());
            if (send(ph))
                SimpleContainer.SysLogger.DEBUG("OK!");
            else
                SimpleContainer.SysLogger.DEBUG("FAIL!");
        }

        public virtual void handle(NotifyArgs arg)
        {
            // Notifications addressed to other services are ignored.
            if (arg.RequestServiceName != ServiceName) return;
            run();
        }


        #endregion

        public virtual bool Started
        {
            get { return _Started; }
        }

        public virtual bool Stopped
        {
            get { return _Stopped; }
        }

        private void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Each tick processes at most one request and one email.
            run();
        }
    }
}
