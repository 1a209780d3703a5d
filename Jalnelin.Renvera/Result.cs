using System;
using System.Collections;

namespace Jalnelin.Renvera
{
	/// <summary>
	/// The outcome of a validation: a success, or the messages of what failed
	/// </summary>
	public class Result
	{
		private ArrayList _messages = new ArrayList();

		public Result()
		{
		}

		public Result(string message)
		{
			AddMessage(message);
		}

		public void AddMessage(string message)
		{
			_messages.Add(message);
		}

		public bool Success
		{
			get { return _messages.Count == 0; }
		}

		/// <summary>
		/// The messages on separate lines, "" when there are none
		/// </summary>
		public string Message
		{
			get { return String.Join(Environment.NewLine, (string[])_messages.ToArray(typeof(string))); }
		}
	}
}
