// Stand-in for the event's REST server (not the real one). Entry point: binds 127.0.0.1 on the port given by
// `--port N` (or `--port=N`), else the MELBETOR_PORT environment variable, else 5080; `--seed PATH` picks another seed file.
namespace MelbeTor.StandIn;

internal static class Program
{
    public static async Task Main(string[] args)
    {
        int port = int.TryParse(Environment.GetEnvironmentVariable("MELBETOR_PORT"), out var p) ? p : 5080;
        string seed = null;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--port" && i + 1 < args.Length) port = int.Parse(args[++i]);
            else if (args[i].StartsWith("--port=")) port = int.Parse(args[i]["--port=".Length..]);
            else if (args[i] == "--seed" && i + 1 < args.Length) seed = args[++i];
        }
        var app = StandInServer.Build(port, seed);
        await app.StartAsync();
        Console.WriteLine("Stand-in event server (not the real one) listening on " + string.Join(", ", app.Urls));
        await app.WaitForShutdownAsync();
    }
}
