/*
 * CoreException subtype for a missing resource. Only the single-string constructor builds its own
 * message, from the resource name.
 */
using System;
using System.Runtime.CompilerServices;
namespace Talsarix.Core
{
	[Serializable()]
	public class ResourceNotFoundException : CoreException
	{

		/// <summary>
		/// The argument is a resource name, not a message: "logo.png" becomes "Resource not found :
		/// logo.png".
		/// </summary>
		public ResourceNotFoundException(string resource) : base("Resource not found : " + resource)
		{
		}

		public ResourceNotFoundException()
		{
		}
		/// <summary>
		/// Unlike the constructor above, this message is used exactly as given.
		/// </summary>
		public ResourceNotFoundException(string message, Exception innerException) : base(message, innerException)
		{
		}
		protected ResourceNotFoundException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}
	}

}
