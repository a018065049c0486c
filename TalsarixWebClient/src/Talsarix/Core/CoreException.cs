/*
 * Exception base type whose four constructors pass straight to Exception. The protected
 * serialization constructor lets derived types such as ResourceNotFoundException deserialize.
 */
using System;

namespace Talsarix.Core
{
	[Serializable]
	public class CoreException : Exception
	{
		public CoreException()
		{
		}

		public CoreException(string message) : base(message)
		{
		}

		public CoreException(string message, Exception innerException) : base(message, innerException)
		{
		}

		protected CoreException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}
	}
}
