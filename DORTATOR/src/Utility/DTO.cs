/*
 * Carries one request and its response between services. DTO holds request and response
 * parameters, optional DataSets and timestamps under a TransactionID. NotifyArgs is the broadcast
 * notice naming the requested service along with the sender's address. setInputData stamps
 * RequestTime and returns the ID, and setOutputData stamps HandleTime.
 */
using System;
using System.Xml.Serialization;
using System.Data;
namespace DORTATOR.Utility
{
 	[XmlRoot("DATA")]
	[Serializable]
	public class DTO:EventArgs
	{	
		public Parameter[] RequestArgs=null;
        public DataSet InputData =null;
		
		
		public Parameter[] ResponseArgs=null;
		public DataSet OutputData = null;
        
        //记录服务请求过程
        public string TransactionID="";
        
        /// <summary>
        /// MinValue and MaxValue mark a request not yet submitted or handled; the setters replace
        /// them with the current time.
        /// </summary>
        public DateTime RequestTime=DateTime.MinValue;
        public DateTime HandleTime=DateTime.MaxValue;

		public DTO():base()
		{
            // Each new DTO gets a fresh GUID string as its transaction ID, which BaseService uses
            // as the reply key.
            TransactionID=Guid.NewGuid().ToString();	
		}

        /// <summary>
        /// Shallow copy: the arrays and DataSets are shared with aDto, and the ID is kept rather
        /// than regenerated.
        /// </summary>
        public DTO(DTO aDto):base()
        {
            TransactionID=aDto.TransactionID;		
            RequestArgs=aDto.RequestArgs;	
            
            RequestTime=aDto.RequestTime;
            InputData=aDto.InputData;		
            
            ResponseArgs=aDto.ResponseArgs;	
            HandleTime=aDto.HandleTime;
            OutputData=aDto.OutputData;		
        }       

        public string  setInputData(Parameter[] args, DataSet ds)
        {
            RequestArgs=args;
            RequestTime=DateTime.Now;
            InputData=ds;
            return this.TransactionID;
        }

        public void setOutputData(Parameter[] args, DataSet ds)
        {
			ResponseArgs=args;
            HandleTime=DateTime.Now;
			OutputData=ds;
		}
	}

    [Serializable]
    public class NotifyArgs:EventArgs
    {
        private string _agencyName;
        private string _serviceName;

        public NotifyArgs():base()
        {
           _agencyName=GetIpAddress();  
        }
        public string AgencyName
        {
            get
            {
                return _agencyName;
            }
        }
        public string RequestServiceName
        {
            get
            {
                return _serviceName;
            }
            set
            {
                _serviceName=value;
            }
        }

        /// <summary>
        /// Takes the first address the DNS lookup returns for the local host name; this becomes
        /// AgencyName.
        /// </summary>
        private string GetIpAddress()
        {
            System.Net.IPHostEntry ipHost = System.Net.Dns.GetHostByName(System.Net.Dns.GetHostName());
            return ipHost.AddressList[0].ToString();
        }

        private string GetHostName()
        {
            return System.Net.Dns.GetHostName();
        }

    }

}
