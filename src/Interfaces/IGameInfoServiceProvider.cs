/*
 * Async operations of a game-info provider: one game, a launcher, the full catalog, or a launcher
 * from a named server, each for a ServiceRegion.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Fenberia.Data;

namespace GameInfoService.Interfaces
{
    public interface IGameInfoServiceProvider
    {
        Task<GameInfo> GetGameAsync(string catalogXml, string gameKey, ServiceRegion serviceRegion);

        /// <summary>
        /// launcherId is optional and defaults to null.
        /// </summary>
        Task<GameInfo> GetLauncherAsync(string catalogXml, ServiceRegion serviceRegion, string launcherId = null);

        Task<IList<Game>> GetGameCatalogAsync(string catalogXml, ServiceRegion serviceRegion);

        Task<GameInfo> GetLauncherFromServerAsync(string launcherId, string server, ServiceRegion serviceRegion);
    }
}
