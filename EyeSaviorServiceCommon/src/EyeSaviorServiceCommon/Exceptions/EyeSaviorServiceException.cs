/*
 * Service-level exception type that only forwards its two constructors to Exception.
 */
using System;

namespace EyeSaviorServiceCommon.Exceptions
{
	/// <summary>
	/// Исключение выбрасываемое сервисом.
	/// </summary>
	public class EyeSaviorServiceException : Exception
	{
		public EyeSaviorServiceException():base()
		{ }

		public EyeSaviorServiceException(string message):base(message)
		{ }
	}
}
