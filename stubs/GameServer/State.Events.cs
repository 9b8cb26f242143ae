// Stand-in for the game server's events: Blood Castle on maps 11-19 and Chaos Castle on maps 30-39.
// An event starts when a character arrives on a castle map where none runs, lasts the castle's
// seconds and brings the castle's monsters (`castle blood|chaos SECONDS MONSTER COUNT LEVEL`).
using System;
using System.Collections.Generic;

namespace GameServer
{
    public class Castle
    {
        public bool Blood;
        public int Seconds;
        public int MonsterId;
        public int Count;
        public int Level;
    }

    public class CastleEvent
    {
        public Castle Castle;
        public int Map;
        public int X;
        public int Y;
        public DateTime Start;
        // Blood Castle: 1 its monsters, 2 the gate open and the guards, 3 the guards down.
        // Chaos Castle: the round, 1 to 4.
        public int Round = 1;
        public int Kills;
        public List<Monster> Monsters = new List<Monster>();

        public DateTime End
        {
            get { return Start.AddSeconds(Castle.Seconds); }
        }

        // Chaos Castle: when the round ends; the fourth ends with the event.
        public DateTime RoundEnd
        {
            get { return Start.AddSeconds(Castle.Seconds * Round / 4.0); }
        }
    }

    public partial class State
    {
        public Castle BloodCastle = new Castle { Blood = true, Seconds = 900, Count = 1, Level = 1 };
        public Castle ChaosCastle = new Castle { Seconds = 900, Count = 1, Level = 1 };
        public List<CastleEvent> Events = new List<CastleEvent>();
        private int nextEventSid = 1000;

        private void AddCastle(string[] w)
        {
            Castle c = w[1] == "blood" ? BloodCastle : ChaosCastle;
            c.Seconds = int.Parse(w[2]);
            c.MonsterId = int.Parse(w[3]);
            c.Count = int.Parse(w[4]);
            c.Level = int.Parse(w[5]);
        }

        public Castle CastleOf(int map)
        {
            if (map >= 11 && map < 20)
            {
                return BloodCastle;
            }
            if (map >= 30 && map < 40)
            {
                return ChaosCastle;
            }
            return null;
        }

        public CastleEvent OpenEvent(Castle c, int map, int x, int y)
        {
            CastleEvent e = new CastleEvent { Castle = c, Map = map, X = x, Y = y, Start = DateTime.UtcNow };
            Events.Add(e);
            AddEventMonsters(e);
            return e;
        }

        // The castle's monsters in rows of three a few steps ahead of where the event opened.
        public void AddEventMonsters(CastleEvent e)
        {
            for (int i = 0; i < e.Castle.Count; i++)
            {
                Monster m = new Monster { Sid = nextEventSid++, Id = e.Castle.MonsterId, Map = e.Map, HomeX = e.X - 1 + i % 3, HomeY = e.Y + 3 + i / 3, Level = e.Castle.Level };
                m.X = m.HomeX;
                m.Y = m.HomeY;
                m.Life = m.MaxLife;
                if (nextEventSid == 10000)
                {
                    nextEventSid = 1000;
                }
                e.Monsters.Add(m);
                Monsters.Add(m);
            }
        }

        // Takes the event's fallen monsters away for good; returns how many fell.
        public int TakeFallen(CastleEvent e)
        {
            List<Monster> fallen = e.Monsters.FindAll(m => m.Life <= 0);
            foreach (Monster m in fallen)
            {
                e.Monsters.Remove(m);
                Monsters.Remove(m);
            }
            e.Kills += fallen.Count;
            return fallen.Count;
        }

        public void CloseEvent(CastleEvent e)
        {
            foreach (Monster m in e.Monsters)
            {
                Monsters.Remove(m);
            }
            e.Monsters.Clear();
            Events.Remove(e);
        }
    }
}
