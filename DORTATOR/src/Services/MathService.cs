namespace DORTATOR.Services
{
	using System;

	using DORTATOR.Interface;
	using DORTATOR.Utility;
	
	/// <summary>
	/// 简单的数学服务 测试
	/// </summary>
	public class MathService : BaseService
	{
		/// <summary>
		/// 构造一个Service
		/// </summary>
		/// <param name="mq"></param>
		public MathService(IMessageQueue mq,ILogService log) : base("demo.math",mq, log)
		{
			
		}
		
		/// <summary>
		/// 运算
		/// </summary>
		/// <param name="op"></param>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <returns></returns>
		private int getResult(char op, int x, int y)
		{
			int ret = 0;
			// An operator other than + - * / falls through and yields 0.
			switch (op)
			{
				case '+':
					ret = x + y;
					break;
				case '-':
					ret = x - y;
					break;
				case '*':
					// Unchecked arithmetic wraps on overflow, for example int.MaxValue + 1 gives
					// int.MinValue.
					ret = x * y;
					break;
				case '/':
					// Integer division truncates toward zero, so 7/2 gives 3, and y = 0 throws
					// DivideByZeroException.
					ret = x / y;
					break;
			}
			return ret;
		}

		/// <summary>
		/// 业务逻辑处理接口实现
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		public override DTO handle(DTO data)
		{
			ParametersHelper ph = new ParametersHelper(data.RequestArgs);
			// 简单从F(x,y)解析出运算符
			int ret = getResult(ph["F(x,y)"].ToString()[1] // 从F(x,y)解析出运算符
				, int.Parse(ph["x"].ToString())
				, int.Parse(ph["y"].ToString())
				);
			// 组装输出结果
			ParametersHelper paraOut = new ParametersHelper();
			paraOut.addParameter(new Parameter("Result",ret.ToString()));
			// The same DTO is filled in and returned, so the caller receives the request together
			// with its result.
			data.setOutputData(paraOut.Items, null);
			
			// 如果正常计算完毕，返回原DTO对象，这个时候会包含处理结果
			return data;
		}

		/// <summary>
		/// 异常的错误代码，可以重载
		/// </summary>
		/// <param name="ex"></param>
		/// <returns></returns>
		public override int getErrorCode(Exception ex)
		{
			return base.getErrorCode(ex);
		}

		/// <summary>
		/// 校验提交参数
		/// </summary>
		/// <param name="ph"></param>
		/// <returns></returns>
		public override string checkParameters(ParametersHelper ph)
		{
			// An empty string means every required parameter is present; the first missing one is
			// reported.
			Parameter p = ph.getParameter("F(x,y)");
			if(null == p) return "没有定义函数！";
			p = ph.getParameter("x");
			if(null == p) return "没有x！";
			p = ph.getParameter("y");
			if(null == p) return "没有y！";

			return string.Empty;
		}
	}
}
