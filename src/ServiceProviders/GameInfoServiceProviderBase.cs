/*
 * Abstract base that restates all four IGameInfoServiceProvider members as abstract, so a subclass
 * must implement each one and callers can still hold it as the interface.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Fenberia.Data;
using GameInfoService.Interfaces;

namespace GameInfoService.ServiceProviders
{
    public abstract class GameInfoServiceProviderBase : IGameInfoServiceProvider
    {
        /// <summary>
        /// Protected and empty, so the class can be created only through a subclass and adds no
        /// state of its own.
        /// </summary>
        protected GameInfoServiceProviderBase()
        {
        }

        public abstract Task<GameInfo> GetGameAsync(string catalogXml, string gameKey, ServiceRegion serviceRegion);

        public abstract Task<GameInfo> GetLauncherAsync(string catalogXml, ServiceRegion serviceRegion, string launcherId = null);

        public abstract Task<IList<Game>> GetGameCatalogAsync(string catalogXml, ServiceRegion serviceRegion);

        public abstract Task<GameInfo> GetLauncherFromServerAsync(string launcherId, string server, ServiceRegion serviceRegion);
    }
}
