using System;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Threading;

namespace IxreLix
{
	/// <summary>
	/// In-memory debug log that keeps the most recent messages of the current session.
	/// </summary>
	internal class DebugLog
	{
		/// <summary>
		/// Set by the most recently constructed DebugLog; until one exists, Log discards messages
		/// and the getters return placeholder text.
		/// </summary>
		private static DebugLog instance = null;

		// Sequence number of the messages logged within the same timestamp.
		private int sequence = 1;

		// The timestamp of the last logged message.
		private string lastTimestamp = "";

		// The logged messages.
		private ConcurrentQueue<string> messages = new ConcurrentQueue<string>();

		/// <summary>
		/// Constructor
		/// </summary>
		public DebugLog()
		{
			instance = this;
		}

		/// <summary>
		/// Summary:
		///     Logs a message into the internal log maintained by this class.
		///     
		/// Parameters:
		///   text:
		///     A message describing an interesting event.
		/// 
		/// This method uses extra memory. Do not use heavily.
		/// </summary>
		public static void Log(string text)
		{
			if (instance != null)
				instance.Append(text);
		}

		/// <summary>
		/// Returns all logged messages, one per line.
		/// </summary>
		public static string GetAll()
		{
			if (instance != null)
				return instance.JoinAll();
			return "<no DebugLog instance found in the current session>";
		}

		/// <summary>
		/// Returns the most recent logged messages, one per line.
		/// </summary>
		public static string GetRecent()
		{
			if (instance != null)
				return instance.JoinRecent();
			return "<no DebugLog instance found in the current session>";
		}

		// Synchronized, so that two threads logging at once read and set the sequence in turn.
		[MethodImpl(MethodImplOptions.Synchronized)]
		private void Append(string text)
		{
			// Drops one oldest entry per append once past 10000, so the queue stays near 10001
			// messages.
			if (instance.messages.Count > 10000)
			{
				string oldest;
				instance.messages.TryDequeue(out oldest);
			}
			// Minute precision with a 12-hour "hh", so 1 am and 1 pm share a stamp; the sequence
			// restarts at 1 whenever the stamp changes.
			var nt = DateTime.Now.ToString("yyyyMMdd-hh:mm");
			sequence = nt == lastTimestamp ? sequence+1 : 1;
			var tid = Thread.CurrentThread.ManagedThreadId;
			instance.messages.Enqueue(String.Format("[{0}:{1:0000}:{2:0000}] {3}",nt,sequence,tid,text));
			lastTimestamp = nt;
		}

		private string JoinAll()
		{
			return string.Join("\n", messages.ToArray());
		}

		private string JoinRecent()
		{
			// One snapshot, so that messages logged meanwhile by another thread change no count.
			var array = messages.ToArray();
			// With 1200 messages this returns entries 700 to 1199; with fewer than 500 it returns
			// all.
			var tail = Math.Min(500, array.Length);
			return string.Join("\n", array, array.Length - tail, tail);
		}
	}
}
