using System;
using System.Runtime.Serialization;

namespace DORTATOR
{
	/// <summary>
	/// Denotes a general exception thrown by a DORTATOR Product in the ASC framework.
	/// </summary>
	/// <remarks>
	/// <para>
	/// This is a general exception that all DORTATOR Products throw for handled exceptions. Programs 
	/// catching this exception know that the Product to which the exception belongs 
	/// was the target of the exception.
	/// </para>
	/// <para>
	/// Example of simple DortatorException handling code:
	/// </para>
	/// <code>
	/// try
	/// {
	///     ProductInstance.SomeMethod();
	/// }
	/// catch (DortatorException dortatorEx)
	/// {
	///     Console.WriteLine("Application caught exception: {0}", dortatorEx.Message);
	/// }
	/// </code>
	/// </remarks>
	[Serializable()]
	public class DortatorException : Exception
	{
		/// <summary>
		/// Constructs a new instance of the <see cref="DortatorException"/> class.
		/// </summary>
		public DortatorException() : base() {}

		/// <summary>
		/// Constructs a new instance of the <see cref="DortatorException"/> class with a 
		/// specified error message.
		/// </summary>
		/// <param name="message">The message to display upon exception.</param>
		public DortatorException(string message) : base(message) {}

		/// <summary>
		/// Constructs a new instance of the <see cref="DortatorException"/> class with a 
		/// specified error message and inner exception.
		/// </summary>
		/// <param name="message">The message to display upon exception.</param>
		/// <param name="innerException">Inner exception data.</param>
		public DortatorException(string message, Exception innerException) : base(message, innerException) {}

		/// <summary>
		/// Protected class constructor used for serialization.
		/// </summary>
		protected DortatorException(SerializationInfo info, StreamingContext context) : base (info, context) {}
	}
}
