/*
 * Looks up games and launchers in catalog XML through GameCatalog, stamps each with the requested
 * ServiceRegion, and fetches their data through a US4GameInfoStream. Every method creates its own
 * CancellationTokenSource that cancels after CANCELLATION_TIMEOUT. No method lets an exception
 * out. A TaskCanceledException is logged as "timeout", any other exception is logged as an error,
 * and in both cases the method returns null. So callers must treat null as failure.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using GameUpdateService;
using Fenberia.Controls;
using Fenberia.Controls.Enums;
using Fenberia.Data;

using AldeNo;

namespace GameInfoService.ServiceProviders
{
    public class US4GameInfoProvider : GameInfoServiceProviderBase
    {
        /// <summary>
        /// In milliseconds (1,000,000 ms, about 16.7 minutes).
        /// </summary>
        private const double CANCELLATION_TIMEOUT = 1000000;

        public US4GameInfoProvider()
        {
            // One catalog instance is created per provider and shared by every method for lookups.
            this.GameCatalog = new GameCatalog();
        }

        public GameCatalog GameCatalog { get; }

        public async override Task<GameInfo> GetGameAsync(string catalogXml, string gameKey, ServiceRegion serviceRegion)
        {
            try
            {
                var cancelSource = new CancellationTokenSource();
                // The timer starts before the catalog lookup, so the lookup time also counts
                // toward the limit.
                cancelSource.CancelAfter(TimeSpan.FromMilliseconds(CANCELLATION_TIMEOUT));

                Game game = this.GameCatalog.GetGame(gameKey, catalogXml);
                if (game == null)
                {
                    // Thrown inside the try, so it is caught below, logged as an error, and turns
                    // into a null result.
                    throw new ArgumentNullException(nameof(game));
                }

                // The stream is built from this game, so the region must be set before the stream
                // is created.
                game.ServiceRegion = serviceRegion;
                using var us4Stream = new US4GameInfoStream(game);
                GameInfo gameResult = await us4Stream.GetGameAsync(gameKey, cancelSource.Token, UpdateInfoType.GameInfo);
                if (gameResult == null)
                {
                    // Returning here skips Close, but the using declaration still disposes the
                    // stream.
                    return null;
                }

                us4Stream.Close();
                return gameResult;
            }
            catch (TaskCanceledException)
            {
                // Cancellation is logged at Info level, not as an error.
                Logger.Instance.Info("timeout");
            }
            catch (Exception x)
            {
                Logger.Instance.Error(x);
            }

            return null;
        }

        public async override Task<GameInfo> GetLauncherAsync(string catalogXml, ServiceRegion serviceRegion, string launcherId = null)
        {
            try
            {
                var cancelSource = new CancellationTokenSource();
                cancelSource.CancelAfter(TimeSpan.FromMilliseconds(CANCELLATION_TIMEOUT));

                // The launcher is chosen by catalog and region only.
                var launcher = this.GameCatalog.GetLauncher(catalogXml, serviceRegion);

                if (launcher == null)
                {
                    throw new ArgumentNullException(nameof(launcher));
                }

                // The launcherId argument is overwritten with the catalog launcher's GameId, so
                // the value the caller passes has no effect on the request.
                launcherId = launcher.GameId;
                using var us4Stream = new US4GameInfoStream(launcher);
                GameInfo response = await us4Stream.GetGameAsync(launcherId, cancelSource.Token, UpdateInfoType.Launcher);
                us4Stream.Close();

                return response;
            }
            catch (TaskCanceledException)
            {
                Logger.Instance.Info("timeout");
            }
            catch (Exception x)
            {
                Logger.Instance.Error(x);
            }

            return null;
        }

        public async override Task<GameInfo> GetLauncherFromServerAsync(string gameId, string updateServer, ServiceRegion serviceRegion)
        {
            try
            {
                var cancelSource = new CancellationTokenSource();
                cancelSource.CancelAfter(TimeSpan.FromMilliseconds(CANCELLATION_TIMEOUT));
                // No catalog lookup happens here: a bare Game holding just the id and region is
                // built so the stream can be created.
                Game game = new Game();
                game.GameId = gameId;
                game.ServiceRegion = serviceRegion;

                // updateServer is passed to the stream directly, instead of coming from a catalog
                // entry.
                using var us4Stream = new US4GameInfoStream(game, updateServer);
                GameInfo response = await us4Stream.GetGameAsync(game.GameId, cancelSource.Token, UpdateInfoType.Launcher);
                us4Stream.Close();

                return response;
            }
            catch (TaskCanceledException)
            {
                Logger.Instance.Info("timeout");
            }
            catch (Exception x)
            {
                Logger.Instance.Error(x);
            }

            return null;
        }

        public async override Task<IList<Game>> GetGameCatalogAsync(string catalogXml, ServiceRegion serviceRegion)
        {
            try
            {
                var cancelSource = new CancellationTokenSource();
                // One token covers the whole loop, so the limit bounds the total time for all
                // games and test-server games together, not each request.
                cancelSource.CancelAfter(TimeSpan.FromMilliseconds(CANCELLATION_TIMEOUT));

                var games = this.GameCatalog.GetGameCatalog(catalogXml);
                foreach (var game in games)
                {
                    game.ServiceRegion = serviceRegion;
                    using var gameUs4Stream = new US4GameInfoStream(game);
                    // The returned GameInfo is discarded. The requests run one after another, in
                    // catalog order.
                    await gameUs4Stream.GetGameAsync(game.GameId, cancelSource.Token, UpdateInfoType.GameInfo);
                    gameUs4Stream.Close();

                    // Each test-server game gets the same region and its own stream, after its
                    // parent game is fetched.
                    foreach (var testGame in game.TestServerGames)
                    {
                        testGame.ServiceRegion = serviceRegion;
                        using var testGameUs4Stream = new US4GameInfoStream(testGame);
                        await testGameUs4Stream.GetGameAsync(testGame.GameId, cancelSource.Token, UpdateInfoType.GameInfo);
                        testGameUs4Stream.Close();
                    }
                }

                // The Game objects from the catalog are returned. If any single fetch fails or
                // times out, the catch blocks make the whole result null.
                return games;
            }
            catch (TaskCanceledException)
            {
                Logger.Instance.Info("timeout");
            }
            catch (Exception x)
            {
                Logger.Instance.Error(x);
            }

            return null;
        }
    }
}
