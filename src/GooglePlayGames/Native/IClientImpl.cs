/*
 * Contract for the native games-service client: build platform configuration and token clients,
 * fetch player stats and set where popups appear.
 */
using System.Runtime.CompilerServices;
using GooglePlayGames.BasicApi;
using GooglePlayGames.Native.PInvoke;
using GooglePlayGames.OurUtils;

namespace GooglePlayGames.Native
{
    internal interface IClientImpl
    {
        PlatformConfiguration CreatePlatformConfiguration(PlayGamesClientConfiguration clientConfig);

        TokenClient CreateTokenClient(bool reset);

        /// <summary>
        /// The stats result comes back through the callback, paired with a status code.
        /// </summary>
        void GetPlayerStats(System.IntPtr apiClientPtr, System.Action<CommonStatusCodes, GooglePlayGames.BasicApi.PlayerStats> callback);

        void SetGravityForPopups(System.IntPtr apiClient, Gravity gravity);
    }
}
