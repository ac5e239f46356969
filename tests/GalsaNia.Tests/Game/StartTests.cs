/*
 * Checks start-up through GameRig: a normal start fills IEvoLevelManager from the server and logs
 * it, while a null server answer for getEvoLevels leaves the manager uninitialised and logs an
 * error.
 */
using System.Linq;
using GalsaNia.Quatatia.Modules.EvoLevel;
using Xunit;

namespace GalsaNia.Tests.Game
{
    [Collection("UnityEngine")]
    public class StartTests
    {
        [Fact]
        public void StartInitialisesEvoLevelsFromTheServer()
        {
            using (var game = new GameRig())
            {
                game.Start();
                Assert.True(game.RunUntil(() => game.Service<IEvoLevelManager>().IsInitialized));

                var evoLevels = game.Service<IEvoLevelManager>();
                Assert.Equal(25, evoLevels.GetEvoLevelData(2).PopulationLimit);
                // A level with no data gives null rather than throwing.
                Assert.Null(evoLevels.GetEvoLevelData(9));
                Assert.Contains("Log: [Bootstrap]EvoLevelManager initialised", game.Log);
                Assert.Equal(1920, Bootstrap.StartWidth);
            }
        }

        [Fact]
        public void ServerErrorLeavesEvoLevelsUninitialisedAndLogsIt()
        {
            using (var game = new GameRig())
            {
                // The null answer for getEvoLevels is registered before Start, so the first
                // request already fails.
                game.Data("getEvoLevels", null);
                game.Start();

                // Waits on the error line rather than on IsInitialized, which is expected to stay
                // false on this path.
                Assert.True(game.RunUntil(() => game.Log.Any(each => each.StartsWith("Error: [EvoLevels]Error during getEvoLevels"))));
                Assert.False(game.Service<IEvoLevelManager>().IsInitialized);
            }
        }
    }
}
