/*
 * An exception type that survives binary serialization, plus a converter that flattens any other
 * exception into it.
 */
using System;
using System.Runtime.Serialization;

namespace Torrimex.RemotingCommon
{
	[Serializable]
	public class SerializableException : Exception
	{
		public SerializableException(string message) : base(message)
		{
		}

		protected SerializableException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		/// <summary>
		/// Keeps only the type name and message. For example, an InvalidOperationException "x"
		/// becomes "System.InvalidOperationException: x", and the stack and inner exception are
		/// dropped.
		/// </summary>
		public static Exception ConvertException(Exception e)
		{
			if(e is SerializableException)
				return e;
			return new SerializableException(e.GetType().FullName + ": " + e.Message);
		}
	}
}
