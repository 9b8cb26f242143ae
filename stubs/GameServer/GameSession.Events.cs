// Stand-in for the game server: Blood Castle and Chaos Castle (State.Events). Four times a second
// a character that arrived on a castle map opens its event or joins it, and the events go on.
// Blood Castle: `stbl` (minutes;monsters), `infmon` (kills), `blst` 2 when they are down (the gate
// opens) with `newmon` for the guards behind it, `blst` 3 when those are down, `bloodEnd` when the
// time is up; one who comes while it runs hears `bloodCatMes` and goes back to the start.
// Chaos Castle: `stcc` (minutes;characters left), `infmoncc` (characters left), `ccst` for each of
// its four rounds with a `50` countdown to the round's end (noticeclass, text 64 "Closes in");
// when the time is up all go back to the start.
using System;
using System.Collections.Generic;
using System.Threading;

namespace GameServer
{
    public partial class GameSession
    {
        private Timer eventTimer;
        private CastleEvent inEvent;
        private int arrivedMap = -1;

        private void EventTick()
        {
            foreach (CastleEvent e in state.Events.ToArray())
            {
                RunEvent(e);
            }
            if (Character == null || Character.Map != arrivedMap)
            {
                inEvent = null;
                arrivedMap = -1;
            }
            if (Character == null || !Shown || Character.Dead || arrivedMap == Character.Map)
            {
                return;
            }
            arrivedMap = Character.Map;
            Castle c = state.CastleOf(Character.Map);
            if (c == null)
            {
                return;
            }
            CastleEvent running = state.Events.Find(e => e.Map == Character.Map);
            if (running != null && c.Blood)
            {
                Send(GamePacket.Element("bloodCatMes"));
                GoHome();
                return;
            }
            inEvent = running ?? state.OpenEvent(c, Character.Map, Character.X, Character.Y);
            string minutes = Math.Ceiling((inEvent.End - DateTime.UtcNow).TotalSeconds / 60) + ";";
            if (c.Blood)
            {
                Send(GamePacket.Element("stbl", "data", minutes + inEvent.Monsters.Count));
                return;
            }
            Send(GamePacket.Element("stcc", "dat", minutes + Left(inEvent)), GamePacket.Element("ccst", "st", inEvent.Round), RoundNotice(inEvent));
        }

        private void RunEvent(CastleEvent e)
        {
            List<GameSession> present = Present(e);
            if (present.Count == 0)
            {
                state.CloseEvent(e);
                return;
            }
            DateTime now = DateTime.UtcNow;
            int fell = state.TakeFallen(e);
            if (e.Castle.Blood)
            {
                if (fell > 0)
                {
                    Tell(present, GamePacket.Element("infmon", "dat", e.Kills));
                }
                if (fell > 0 && e.Monsters.Count == 0)
                {
                    e.Round++;
                    Tell(present, GamePacket.Element("blst", "st", e.Round));
                    if (e.Round == 2)
                    {
                        e.Kills = 0;
                        state.AddEventMonsters(e);
                        Tell(present, GamePacket.Element("newmon", "data", e.Monsters.Count));
                    }
                }
                if (now >= e.End)
                {
                    Tell(present, GamePacket.Element("bloodEnd"));
                    state.CloseEvent(e);
                }
                return;
            }
            if (fell > 0)
            {
                Tell(present, GamePacket.Element("infmoncc", "dat", present.Count + e.Monsters.Count + ","));
            }
            if (now >= e.End)
            {
                Tell(present, GamePacket.Element("50", "type", 1, "str", "Chaos Castle is over"));
                state.CloseEvent(e);
                foreach (GameSession s in present)
                {
                    s.GoHome();
                }
            }
            else if (now >= e.RoundEnd)
            {
                e.Round++;
                Tell(present, GamePacket.Element("ccst", "st", e.Round), RoundNotice(e));
            }
        }

        private List<GameSession> Present(CastleEvent e)
        {
            return tcp.Sessions.FindAll(s => s.inEvent == e && s.Character != null && s.Character.Map == e.Map);
        }

        // The characters and monsters still in a Chaos Castle.
        private int Left(CastleEvent e)
        {
            return Present(e).Count + e.Monsters.Count;
        }

        private static string RoundNotice(CastleEvent e)
        {
            return GamePacket.Element("50", "type", 999, "str", 64, "callFrom", (int)Math.Ceiling((e.RoundEnd - DateTime.UtcNow).TotalSeconds));
        }

        private static void Tell(List<GameSession> sessions, params string[] elements)
        {
            foreach (GameSession s in sessions)
            {
                s.Send(elements);
            }
        }

        private void GoHome()
        {
            Hide();
            inView.Clear();
            walking = false;
            Character.Map = state.Start.Map;
            Character.X = state.Start.X;
            Character.Y = state.Start.Y;
            Send(GamePacket.Element("5", "dt", Character.Map + " " + Character.X + " " + Character.Y));
        }
    }
}
