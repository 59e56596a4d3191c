/// <summary>
/// Which address Config.serverIP gives. LocalServer is this machine, where the game-server
/// stand-in runs.
/// </summary>
public enum ServerType
{
    BetaServer,
    BJServer,
    SGServer,
    YBServer,
    CCServer,
    LocalServer,
}
