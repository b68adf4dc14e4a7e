/*
 * Console entry point that reads the port, cleanup minutes and retry count from
 * Config/mq_config.xml, starts the remoting queue, and attaches a socket gateway to it two ports
 * higher. It then keeps the process alive until "q" is entered.
 */
using System;
using DORTATOR.Utility;
using DORTATOR.MMQ;

namespace DORTATOR.MMQ
{
    //MMQ主程序
    class Starter
    {
       [STAThread]
        static void Main(string[] args)
        {            
            DefaultDataTransform transform = new DefaultDataTransform();
            string reqText = Tool.loadFile("Config/mq_config.xml", true);          
            ParametersHelper phelper = transform.toObject(reqText,typeof(ParametersHelper)) as ParametersHelper;
            // These casts unbox, so each configured value must already be stored as an int.
            int MQ_Port = (int)phelper["MQ_Server_Port"];
            int CHECK_MIN = (int)phelper["Check_Minute"];
            int MQ_MaxTryNum = (int)phelper["MQ_MaxTryNum"];
            DefaultMessageQueue mq = new DefaultMessageQueue(MQ_Port,CHECK_MIN,MQ_MaxTryNum);
            new SocketDataGateWay( mq, MQ_Port+2);
            do
            {
              
               
            } while (Console.ReadLine() != "q");           
        }
    }
}
