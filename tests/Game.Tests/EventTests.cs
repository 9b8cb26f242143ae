/*
 * Event tests for the two castles. EnterCastle shortens the server's event to the given seconds,
 * enters a level-400 character and picks the castle from the map window. The tests then follow the
 * client's timer, counter and zone grid through the event. At its end they check that both client
 * and server have cleared the castle. The last test checks where a character left on map 30 comes
 * back.
 */
using System;
using UnityEngine;
using Xunit;
using static Game.Tests.Harness;

namespace Game.Tests
{
    public class EventTests
    {
        // A new level 400 knight of its own account, in the world and gone by the map window to a
        // castle (BloodCastle, ChaosCastle) whose event is made to last the given seconds.
        static void EnterCastle(string name, string castle, int seconds)
        {
            // Seconds must be set before entering, so the event this character joins lasts that
            // long.
            lock (Server.State)
            {
                (castle == "BloodCastle" ? Server.State.BloodCastle : Server.State.ChaosCastle).Seconds = seconds;
            }
            WorldTests.EnterNew(name, 16, c => c.Level = 400);
            Click("newUIByVelvevel/otherUI/mapbutton");
            Click("newUIByVelvevel/mapUI/panel/" + castle);
        }

        // Attacks the nearest monster until done.
        static void FightUntil(Func<bool> done)
        {
            Until(() =>
            {
                Click("newUIByVelvevel/chuotchuot/chuottrai");
                return done();
            }, 40);
        }

        static byte Zone(int x, int y)
        {
            return Config.myWorld.players.zones[x, y];
        }

        [Fact]
        public void BloodCastleShowsTheServersTimeAndKillsOpensTheGateAndEnds()
        {
            EnterCastle("Bloody", "BloodCastle", 20);
            Until(() => Shown("newUIByVelvevel/blood") && Config.dangLoadMap);
            Assert.StartsWith("00:5", Text("newUIByVelvevel/blood/time"));
            Assert.Equal("Monsters left: (0/2)", Text("newUIByVelvevel/blood/titlequai"));
            // The two gate cells are marked 4 on the client's own grid, so the test can see which
            // one a kill clears.
            Config.myWorld.players.zones[14, 70] = 4;
            Config.myWorld.players.zones[14, 77] = 4;
            FightUntil(() => Text("newUIByVelvevel/blood/titlequai") == "Monsters left: (1/2)");
            // Fighting on must clear [14,70] while [14,77] stays 4, so only the first cell opens.
            FightUntil(() => Zone(14, 70) == 0);
            Assert.Equal(4, Zone(14, 77));
            Until(() => Text("newUIByVelvevel/blood/titlequai") == "Monsters left: (0/2)");
            Until(() => !Shown("newUIByVelvevel/blood"), 30);
            Assert.False(bloodevent.startBlood);
            // At the end the client holds no live monster index, with every entry at -1, and the
            // server keeps no monster on map 11.
            Assert.All(Config.velvevelMonsterClass.arrIndexLive, i => Assert.Equal(-1, i));
            lock (Server.State)
            {
                Assert.DoesNotContain(Server.State.Monsters, m => m.Map == 11);
            }
        }

        [Fact]
        public void ChaosCastleShowsAngelsRingsTimeAndCountAndShrinksEachRound()
        {
            EnterCastle("Chaotic", "ChaosCastle", 20);
            Until(() => Shown("newUIByVelvevel/chaosinfo") && Shown("World/mapchaos/vong1"));
            Until(() => WorldTests.Me().agentagent != null && WorldTests.Me().agentagent.name == "ducagent");
            Assert.StartsWith("00:5", Text("newUIByVelvevel/chaosinfo/time"));
            Assert.Equal("Character: (4/4)", Text("newUIByVelvevel/chaosinfo/titlequai"));
            Assert.StartsWith("Closes in 00:00:0", Text("newUIByVelvevel/otherUI/noticerunning"));
            // A kill brings the count to 3 of 100, and the ring then shrinks. At vong2, [24,90] is
            // 3 and [25,90] is 0. At vong4 the 3 has moved to [28,90], and vong3 is not shown at
            // that point.
            FightUntil(() => Text("newUIByVelvevel/chaosinfo/titlequai") == "Character: (3/100)");
            Until(() => Shown("World/mapchaos/vong2"));
            Assert.True(Zone(24, 90) == 3 && Zone(25, 90) == 0);
            Until(() => Shown("World/mapchaos/vong4"));
            Assert.True(Zone(28, 90) == 3 && Zone(29, 90) == 0);
            Assert.False(Shown("World/mapchaos/vong3"));
            // Back on map 0, two more frames are given before the panel, the ring objects and the
            // agent are checked as gone.
            Until(() => Config.myMapId == 0 && Config.dangLoadMap, 30);
            Frames(2);
            Assert.False(Shown("newUIByVelvevel/chaosinfo"));
            Assert.False(Shown("World/mapchaos"));
            Assert.True(WorldTests.Me().agentagent == null);
        }

        [Fact]
        public void ACharacterThatQuitInChaosCastleEntersAtTheStart()
        {
            WorldTests.EnterNew("Quitter", 16, c => c.Map = 30);
            Assert.True(Config.myMapId == 0 && WorldTests.Me().Coord.x == 134 && WorldTests.Me().Coord.y == 127);
        }
    }
}
