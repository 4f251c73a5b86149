using System;
using System.IO;
using EvsarixHost;

namespace Evsarix.Tests
{
	// Starts the game as the README's start command does, in a data folder of its own, and drives it
	// with the host's typed commands. Everything the game prints (Debug.Log) and the commands answer
	// is kept in Log.
	public sealed class GameHost : IDisposable
	{
		public readonly StringWriter Log = new StringWriter();
		public readonly string DataFolder;
		readonly TextWriter console;
		Session session;

		public GameHost(string scene = null, bool debugConsole = false, string dataFolder = null)
		{
			DataFolder = dataFolder ?? Path.Combine(Path.GetTempPath(), "evsarix-test-" + Guid.NewGuid().ToString("N"));
			console = Console.Out;
			Console.SetOut(Log);
			Start(scene, debugConsole);
		}

		void Start(string scene, bool debugConsole)
		{
			session = new Session(Log);
			session.Start(DataFolder, scene, debugConsole);
		}

		// Runs the commands and returns what was printed meanwhile.
		public string Run(params string[] commands)
		{
			int from = Log.GetStringBuilder().Length;
			foreach (string command in commands)
				session.Execute(command);
			return Log.GetStringBuilder().ToString(from, Log.GetStringBuilder().Length - from);
		}

		// The screen alone, without what background servers print meanwhile.
		public string Screen()
		{
			return Session.Screen();
		}

		// Quits and starts the game again on the same data folder, as a player who reopens it.
		public void Restart(string scene = null, bool debugConsole = false)
		{
			session.Execute("quit");
			Start(scene, debugConsole);
		}

		public void Dispose()
		{
			session.Execute("quit");
			Console.SetOut(console);
			try {
				Directory.Delete(DataFolder, true);
			} catch (IOException) {
			}
		}
	}
}
