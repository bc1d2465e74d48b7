/*
 * Exception type for randomization failures; each constructor only passes its arguments to the
 * matching Exception constructor.
 */
using System;
using System.Runtime.Serialization;

namespace MetroidRando
{
	[Serializable]
	public class RandomizationException : Exception
	{
		public RandomizationException()
		{
		}

		public RandomizationException(string message)
			: base(message)
		{
		}

		public RandomizationException(string message, Exception inner)
			: base(message, inner)
		{
		}

		/// <summary>
		/// Rebuilds the exception from serialized data when the Serializable type is deserialized.
		/// </summary>
		protected RandomizationException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
