namespace DORTATOR.Interface
{
	/// <summary>
	/// IMessageQueueWebService的接口
	/// </summary>
	public interface IMessageQueueWebService
	{
		/// <summary>
		/// MessageQueue的接口
		/// </summary>
		/// <param name="ServiceName"></param>
		/// <param name="dto"></param>
		/// <returns></returns>
		bool sendRequestToQueue(string ServiceName, string dto);

		/// <summary>
		/// MessageQueue的接口
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		string receieveResultFromQueue(string id);

		/// <summary>
		/// MessageQueue的接口
		/// </summary>
		/// <param name="ServiceName"></param>
		/// <returns></returns>
		string receieveRequestFromQueue(string ServiceName);

		/// <summary>
		/// MessageQueue的接口
		/// </summary>
		/// <param name="id"></param>
		/// <param name="data"></param>
		/// <returns></returns>
		bool sendResultToQueue(string id, string data);
	}
}
