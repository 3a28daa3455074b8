/*
 * Runs the provider end to end against the stub update server. One listener on a free loopback
 * port serves updates.xml from the test output folder, and a catalog that points every entry at it
 * drives each lookup. The tests check versions per region, each region's own launcher, a directly
 * named server, catalog listing with the region set on games and test servers, and which failures
 * give null.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Fenberia.Data;
using GameInfoService.Interfaces;
using GameInfoService.ServiceProviders;
using Xunit;

namespace GameInfoService.Tests
{
    public class LookupTests
    {
        /// <summary>
        /// Static initializers run in textual order, so Server must stay above Catalog, which
        /// embeds it; the listener starts once, when the class is initialized.
        /// </summary>
        private static readonly string Server = StartServer();

        private static readonly string Catalog = $@"<Catalog>
  <Game Id=""alpha"" Server=""{Server}""><TestServer Id=""alpha-test"" Server=""{Server}"" /></Game>
  <Game Id=""beta"" Server=""{Server}"" />
  <Launcher Id=""launcher-eu"" Region=""Europe"" Server=""{Server}"" />
  <Launcher Id=""launcher-na"" Region=""NorthAmerica"" Server=""{Server}"" />
</Catalog>";

        // The provider as callers reach it: through the client that holds it.
        private static IGameInfoServiceProvider Provider => new GameInfoServiceClient(new US4GameInfoProvider()).ServiceProvider;

        private static int FreePort()
        {
            // Binding port 0 lets the OS choose a free port; the socket is stopped so that the
            // stub can bind the port, or nothing listens on it.
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            var port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            return port;
        }

        private static string StartServer()
        {
            var server = "127.0.0.1:" + FreePort();
            // updates.xml must be copied beside the test assembly, and the prefix needs the
            // trailing slash that HttpListener requires.
            UpdateServer.Program.Start(System.IO.Path.Combine(AppContext.BaseDirectory, "updates.xml"), $"http://{server}/");
            return server;
        }

        [Fact]
        public async Task GetGameAsync_answers_the_servers_version_for_the_key_in_that_region()
        {
            // The same key is looked up in two regions; the region goes into the URL path, so each
            // lookup reaches a different updates.xml entry.
            Assert.Equal("1.4.0", (await Provider.GetGameAsync(Catalog, "alpha", ServiceRegion.Europe)).Version);
            Assert.Equal("1.3.2", (await Provider.GetGameAsync(Catalog, "alpha", ServiceRegion.NorthAmerica)).Version);
        }

        [Fact]
        public async Task GetLauncherAsync_picks_the_regions_own_launcher()
        {
            var europe = await Provider.GetLauncherAsync(Catalog, ServiceRegion.Europe);
            var northAmerica = await Provider.GetLauncherAsync(Catalog, ServiceRegion.NorthAmerica);
            Assert.Equal(("launcher-eu", "3.2.0"), (europe.GameId, europe.Version));
            Assert.Equal(("launcher-na", "3.1.7"), (northAmerica.GameId, northAmerica.Version));
        }

        [Fact]
        public async Task GetLauncherFromServerAsync_asks_the_named_server()
        {
            // Skips the catalog: the id, server and region are given directly.
            var launcher = await Provider.GetLauncherFromServerAsync("launcher-na", Server, ServiceRegion.NorthAmerica);
            Assert.Equal("3.1.7", launcher.Version);
        }

        [Fact]
        public async Task GetGameCatalogAsync_lists_games_and_test_servers_in_the_region()
        {
            var games = await Provider.GetGameCatalogAsync(Catalog, ServiceRegion.NorthAmerica);
            Assert.Equal(new[] { "alpha", "beta" }, games.Select(game => game.GameId));
            var testGame = Assert.Single(games[0].TestServerGames);
            Assert.Equal("alpha-test", testGame.GameId);
            Assert.All(games.Append(testGame), game => Assert.Equal(ServiceRegion.NorthAmerica, game.ServiceRegion));
        }

        [Fact]
        public async Task Failures_give_null_and_an_empty_catalog_an_empty_list()
        {
            // This is a free port with no listener, so connecting to it fails.
            var down = "127.0.0.1:" + FreePort();
            Assert.Null(await Provider.GetGameAsync(Catalog, "gamma", ServiceRegion.Europe));
            Assert.Null(await Provider.GetLauncherAsync("<Catalog><Launcher Id=\"launcher-eu\" Region=\"Europe\" /></Catalog>", ServiceRegion.NorthAmerica));
            Assert.Null(await Provider.GetLauncherFromServerAsync("launcher-xx", Server, ServiceRegion.Europe));
            // Catalog text that cannot be parsed is expected to give null rather than throw.
            Assert.Null(await Provider.GetGameCatalogAsync("not xml", ServiceRegion.Europe));
            Assert.Null(await Provider.GetGameCatalogAsync(Catalog.Replace(Server, down), ServiceRegion.Europe));
            // With no Game elements, the result is an empty list, not null.
            Assert.Empty(await Provider.GetGameCatalogAsync("<Catalog />", ServiceRegion.Europe));
        }
    }
}
