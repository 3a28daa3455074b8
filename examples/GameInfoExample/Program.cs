// Does what a caller does: a client around the US4 provider, then one lookup through it.
// Arguments: <catalog.xml> <region> game <key> | launcher | catalog | server <launcherId> <host:port>
using System;
using System.IO;
using System.Linq;
using Fenberia.Data;
using GameInfoService;
using GameInfoService.ServiceProviders;

var client = new GameInfoServiceClient(new US4GameInfoProvider());
var catalogXml = File.ReadAllText(args[0]);
var region = Enum.Parse<ServiceRegion>(args[1]);
GameInfo info = null;
switch (args[2])
{
    case "game":
        info = await client.ServiceProvider.GetGameAsync(catalogXml, args[3], region);
        break;
    case "launcher":
        info = await client.ServiceProvider.GetLauncherAsync(catalogXml, region);
        break;
    case "server":
        info = await client.ServiceProvider.GetLauncherFromServerAsync(args[3], args[4], region);
        break;
    case "catalog":
        var games = await client.ServiceProvider.GetGameCatalogAsync(catalogXml, region);
        if (games != null)
        {
            foreach (var game in games)
            {
                Console.WriteLine($"{game.GameId} test servers: {string.Join(", ", game.TestServerGames.Select(test => test.GameId))}");
            }

            return;
        }

        break;
}

Console.WriteLine(info == null ? "not found" : $"{info.GameId} {info.Version}");
