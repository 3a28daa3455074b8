using GameInfoService.Interfaces;

namespace GameInfoService.Agents
{
    /// <summary>
    /// Callers reach the lookups through the client's provider.
    /// </summary>
    public interface IGameInfoServiceClient
    {
        IGameInfoServiceProvider ServiceProvider { get; }
    }
}
