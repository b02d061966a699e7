// Stand-in for the Google Play Games plugin: the types named by src/GooglePlayGames/Native/IClientImpl.cs (shapes only; nothing implements that contract here) (not the real plugin).
namespace GooglePlayGames
{
    internal interface TokenClient
    {
    }
}

namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
    }

    public enum CommonStatusCodes
    {
    }

    public enum Gravity
    {
    }

    public class PlayerStats
    {
    }
}

namespace GooglePlayGames.Native.PInvoke
{
    internal abstract class PlatformConfiguration
    {
    }
}
