// Stand-in for the game server's world: the monsters of data/monster.xml placed on the maps by the
// settings (`monster ID MAP X Y LEVEL`), the life and mana the characters have lost, and the rules
// of a fight: damage, experience and level.
using System;
using System.Collections.Generic;

namespace GameServer
{
    public partial class Character
    {
        public int Hurt;
        public int Spent;
        public bool Dead;
        public DateTime RebornAt;
    }

    public class Monster
    {
        public int Sid;
        public int Id;
        public int Map;
        public int HomeX;
        public int HomeY;
        public int X;
        public int Y;
        public int Level;
        public int Life;
        // When the monster next acts: walks, attacks or, dead, comes back.
        public DateTime Next;

        public int MaxLife
        {
            get { return 25 * Level; }
        }
    }

    public partial class State
    {
        public List<Monster> Monsters = new List<Monster>();

        private void AddMonster(string[] w)
        {
            Monster m = new Monster { Sid = Monsters.Count, Id = int.Parse(w[1]), Map = int.Parse(w[2]), HomeX = int.Parse(w[3]), HomeY = int.Parse(w[4]), Level = int.Parse(w[5]) };
            m.X = m.HomeX;
            m.Y = m.HomeY;
            m.Life = m.MaxLife;
            Monsters.Add(m);
        }

        public static double Distance(int x1, int y1, int x2, int y2)
        {
            return Math.Sqrt((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2));
        }

        // A learned skill (skillClass.loadMySkill): id level key dmgmin dmgmax mana count
        // xuyentuong range dist, records separated by ','. Null when the character lacks it.
        public static string[] FindSkill(Character c, int id)
        {
            foreach (string r in c.Skills.Split(','))
            {
                string[] f = r.Split(' ');
                if (f.Length > 9 && f[0] == id.ToString())
                {
                    return f;
                }
            }
            return null;
        }

        public static int Damage(Character c, string[] skill)
        {
            if (skill == null)
            {
                return c.Str / 4 + c.Level / 10;
            }
            return (int.Parse(skill[3]) + int.Parse(skill[4])) / 2 + c.Ene / 4;
        }

        public static int Damage(Monster m)
        {
            return 3 * m.Level;
        }

        // Adds the experience of a kill; true when the level went up.
        public bool GainExp(Character c, Monster m)
        {
            bool up = false;
            c.Exp += 50L * m.Level;
            while (c.Exp >= NextExp(c))
            {
                c.Level++;
                c.Points += 5;
                up = true;
            }
            return up;
        }
    }
}
