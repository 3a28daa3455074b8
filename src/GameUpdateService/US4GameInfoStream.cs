/*
 * Fetches one game's or launcher's details from an update server over HTTP. The constructor fixes
 * the game and the server, and each GetGameAsync builds its URL from the request type, the game's
 * region at call time and the id. Close or Dispose releases the HttpClient each stream owns.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Fenberia.Controls.Enums;
using Fenberia.Data;

namespace GameUpdateService
{
    /// <summary>
    /// One stream to an update server: GET http://{server}/{type}/{region}/{id}, answered by an
    /// element with Id and Version attributes, or 404 when the server does not know the id.
    /// </summary>
    public class US4GameInfoStream : IDisposable
    {
        private readonly HttpClient client = new HttpClient();
        private readonly Game game;
        private readonly string server;

        public US4GameInfoStream(Game game)
            : this(game, game.UpdateServer)
        {
        }

        public US4GameInfoStream(Game game, string server)
        {
            this.game = game;
            this.server = server;
        }

        public async Task<GameInfo> GetGameAsync(string id, CancellationToken token, UpdateInfoType updateInfoType)
        {
            var uri = $"http://{this.server}/{updateInfoType}/{this.game.ServiceRegion}/{Uri.EscapeDataString(id)}";
            using var response = await this.client.GetAsync(uri, token);
            // A 404 means the server does not know the id and gives null; any other failure status
            // throws at EnsureSuccessStatusCode below.
            if (response.StatusCode == HttpStatusCode.NotFound)
            {
                return null;
            }

            response.EnsureSuccessStatusCode();
            var element = XElement.Parse(await response.Content.ReadAsStringAsync(token));
            return new GameInfo { GameId = (string)element.Attribute("Id"), Version = (string)element.Attribute("Version") };
        }

        public void Close()
        {
            this.client.Dispose();
        }

        public void Dispose()
        {
            this.Close();
        }
    }
}
