/// <summary>
/// Where the game's server is; by default stubs/LogServer on this machine.
/// </summary>
public static class NetWorkManager
{
    public static string baseUrl = "http://localhost:5080";
}
