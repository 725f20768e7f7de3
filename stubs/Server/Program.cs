// Stand-in for the game's web API server: the console entry, `dotnet run --project stubs/Server -- --port 8765 [--data DIR]`.
namespace GameApiServer;

public static class Program
{
	public static int Main(string[] args)
	{
		int port = 8765;
		string data = null;
		for (int i = 0; i < args.Length; i += 2)
		{
			if (i + 1 >= args.Length) { Console.Error.WriteLine("usage: Server [--port N] [--data DIR]"); return 2; }
			if (args[i] == "--port") port = int.Parse(args[i + 1]);
			else if (args[i] == "--data") data = args[i + 1];
			else { Console.Error.WriteLine("usage: Server [--port N] [--data DIR]"); return 2; }
		}
		using var server = new GameServer(data);
		server.Start(port);
		Console.WriteLine($"Game API stand-in on {server.BaseUrl} (data {server.DataDir}, posts in {server.PostedFile})");
		var done = new ManualResetEventSlim();
		Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
		AppDomain.CurrentDomain.ProcessExit += (s, e) => done.Set();
		done.Wait();
		return 0;
	}
}
