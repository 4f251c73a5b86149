using System;
using System.IO;

namespace EvsarixHost
{
	// The start: `dotnet run --project host -- [--data DIR] [--scene NAME] [--debug-console] [--language NAME] [COMMANDFILE]`
	// reads one command a line from standard input (or the file) until `quit` or the end of input.
	public static class Program
	{
		public static int Main(string[] args)
		{
			string data = "data", scene = null, file = null, language = null;
			bool debugConsole = false;
			for (int i = 0; i < args.Length; i++) {
				switch (args[i]) {
				case "--data": data = args[++i]; break;
				case "--scene": scene = args[++i]; break;
				case "--debug-console": debugConsole = true; break;
				case "--language": language = args[++i]; break;
				default: file = args[i]; break;
				}
			}
			var session = new Session(Console.Out);
			session.Start(data, scene, debugConsole, language);
			TextReader input = file != null ? new StreamReader(file) : Console.In;
			string line;
			while ((line = input.ReadLine()) != null) {
				if (!session.Execute(line))
					return 0;
			}
			session.Execute("quit");
			return 0;
		}
	}
}
