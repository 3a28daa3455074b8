using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Fenberia.Data
{
    /// <summary>
    /// Reads catalog text: Game elements with TestServer children, and Launcher elements that name
    /// their Region. Each has an Id and the Server that holds its details. Bad text throws.
    /// </summary>
    public class GameCatalog
    {
        public Game GetGame(string gameKey, string catalogXml)
        {
            return this.GetGameCatalog(catalogXml).FirstOrDefault(game => game.GameId == gameKey);
        }

        public Game GetLauncher(string catalogXml, ServiceRegion serviceRegion)
        {
            var element = XDocument.Parse(catalogXml).Root.Elements("Launcher")
                .FirstOrDefault(launcher => (string)launcher.Attribute("Region") == serviceRegion.ToString());
            if (element == null)
            {
                return null;
            }

            var game = Read(element);
            game.ServiceRegion = serviceRegion;
            return game;
        }

        public IList<Game> GetGameCatalog(string catalogXml)
        {
            return XDocument.Parse(catalogXml).Root.Elements("Game").Select(Read).ToList();
        }

        private static Game Read(XElement element)
        {
            var game = new Game { GameId = (string)element.Attribute("Id"), UpdateServer = (string)element.Attribute("Server") };
            foreach (var testServer in element.Elements("TestServer"))
            {
                game.TestServerGames.Add(Read(testServer));
            }

            return game;
        }
    }
}
