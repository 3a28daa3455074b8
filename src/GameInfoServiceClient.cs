/*
 * Wraps an IGameInfoServiceProvider passed to the constructor and exposes it through a property
 * that only the constructor sets.
 */
using GameInfoService.Agents;
using GameInfoService.Interfaces;
using Fenberia.Data.Annotations;

namespace GameInfoService
{
    public class GameInfoServiceClient : IGameInfoServiceClient
    {
        public GameInfoServiceClient([NotNull]IGameInfoServiceProvider provider)
        {
            this.ServiceProvider = provider;
        }

        public IGameInfoServiceProvider ServiceProvider { get; private set; }
    }
}
