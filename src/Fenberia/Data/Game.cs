using System.Collections.Generic;

namespace Fenberia.Data
{
    /// <summary>
    /// A catalog entry: a game or launcher and the update server (host:port) that holds its details.
    /// </summary>
    public class Game
    {
        public string GameId { get; set; }

        public ServiceRegion ServiceRegion { get; set; }

        public string UpdateServer { get; set; }

        public IList<Game> TestServerGames { get; } = new List<Game>();
    }
}
