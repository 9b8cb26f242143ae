// Stand-in for the game server: fights. Twice a second each player is shown the monsters near it
// (`99`, Monster.checkMonsterActive; one record an element, as the records of one element share a
// MuCoord), and the monsters of its map walk about (`98`), walk up to a character near them and
// attack it (`90` to the onlookers, `92` with the damage to the one hit), or come back after dying.
// Attacks the client reports (169 starts a normal attack, 175 lands one or casts a skill, 173 a
// skill's hit on a monster) answer `93`, `mdie`, `exp` and `xplv`; 221 a hit on a player in PK mode;
// 246 puts a skill on a hotkey. Worn items wear down in a fight (`doben`). A character at no life
// dies (`10`) and is reborn at the start (`13`, then `5`).
using System;
using System.Collections.Generic;
using System.Threading;

namespace GameServer
{
    public partial class GameSession
    {
        private const int ViewRange = 8;
        private const int ChaseRange = 5;
        private static readonly Random random = new Random();
        private readonly HashSet<Monster> inView = new HashSet<Monster>();
        private Timer combatTimer;

        private void Tick()
        {
            if (Character == null || !Shown)
            {
                inView.Clear();
                return;
            }
            DateTime now = DateTime.UtcNow;
            if (Character.Dead)
            {
                if (now >= Character.RebornAt)
                {
                    Reborn();
                }
                return;
            }
            List<string> records = new List<string>();
            foreach (Monster m in state.Monsters)
            {
                bool near = m.Map == Character.Map && m.Life > 0 && State.Distance(m.X, m.Y, Character.X, Character.Y) <= ViewRange;
                if (near && inView.Add(m))
                {
                    records.Add(GamePacket.Element("99", "data", m.Sid + " 1 0 " + m.Id + " " + m.X + " " + m.Y + " 0 0 0 500 " + m.Level + " " + m.MaxLife + " " + m.Life));
                    // The client builds a monster over the next frames; it acts a moment later.
                    if (m.Next < now.AddSeconds(1))
                    {
                        m.Next = now.AddSeconds(1);
                    }
                }
                else if (!near && inView.Remove(m))
                {
                    records.Add(GamePacket.Element("99", "data", m.Sid + " 0"));
                }
            }
            if (records.Count > 0)
            {
                Send(records.ToArray());
            }
            foreach (Monster m in state.Monsters)
            {
                if (m.Map == Character.Map && now >= m.Next)
                {
                    Act(m, now);
                }
            }
        }

        private List<GameSession> Onlookers(Monster m)
        {
            return tcp.Sessions.FindAll(s => s.Character != null && s.inView.Contains(m));
        }

        private void Act(Monster m, DateTime now)
        {
            if (m.Life <= 0)
            {
                m.Life = m.MaxLife;
                m.X = m.HomeX;
                m.Y = m.HomeY;
                m.Next = now.AddSeconds(1);
                return;
            }
            GameSession target = tcp.Sessions.Find(s => s.Character != null && s.Shown && !s.Character.Dead && s.Character.Map == m.Map
                && s.inView.Contains(m) && State.Distance(m.X, m.Y, s.Character.X, s.Character.Y) <= ChaseRange);
            if (target != null && State.Distance(m.X, m.Y, target.Character.X, target.Character.Y) <= 2)
            {
                m.Next = now.AddSeconds(2);
                foreach (GameSession s in Onlookers(m))
                {
                    s.Send(GamePacket.Element("90", "dt", m.Sid + " " + target.AIndex + " 0 " + m.X + " " + m.Y + " 0"));
                }
                target.Wound(m);
                return;
            }
            int x;
            int y;
            if (target != null)
            {
                m.Next = now.AddSeconds(1);
                x = m.X + Math.Sign(target.Character.X - m.X);
                y = m.Y + Math.Sign(target.Character.Y - m.Y);
            }
            else
            {
                m.Next = now.AddSeconds(3 + random.NextDouble() * 2);
                x = Math.Max(m.HomeX - 1, Math.Min(m.HomeX + 1, m.X + random.Next(-1, 2)));
                y = Math.Max(m.HomeY - 1, Math.Min(m.HomeY + 1, m.Y + random.Next(-1, 2)));
            }
            if (x == m.X && y == m.Y)
            {
                return;
            }
            string dt = m.Sid + " " + m.X + " " + m.Y + " " + x + " " + y + " " + m.Id + " 0 0 0 500 " + m.Level;
            m.X = x;
            m.Y = y;
            foreach (GameSession s in Onlookers(m))
            {
                s.Send(GamePacket.Element("98", "dt", dt, "path", x + "," + y + ";"));
            }
        }

        // showResultMonsterAttack: monster, target, damage, the target's life left, -, dodged.
        private void Wound(Monster m)
        {
            int damage = State.Damage(m);
            Character.Hurt = Math.Min(Character.Life, Character.Hurt + damage);
            Send(GamePacket.Element("92", "dt", m.Sid + " " + AIndex + " " + damage + " " + (Character.Life - Character.Hurt) + " 0 0"));
            Wear(false);
            DieAtNoLife();
        }

        // Now and then a worn weapon (slots 0-1, groups 0-5) loses durability as it hits, the armour
        // (the other slots below 7) as it is hit (`doben`: slot, durability, most).
        private void Wear(bool weapon)
        {
            foreach (KeyValuePair<int, Item> o in Character.Items)
            {
                if (o.Key < 7 && (o.Key < 2 && o.Value.Gr < 6) == weapon && o.Value.Durability > 0 && random.Next(3) == 0)
                {
                    o.Value.Durability--;
                    Send(GamePacket.Element("doben", "d", o.Key + " " + o.Value.Durability + " " + o.Value.MaxDurability));
                }
            }
        }

        private void DieAtNoLife()
        {
            if (Character.Hurt < Character.Life)
            {
                return;
            }
            Character.Dead = true;
            Character.RebornAt = DateTime.UtcNow.AddSeconds(3);
            string die = GamePacket.Element("10", "dt", AIndex.ToString());
            Send(die);
            ToOthers(die);
        }

        // 221: this player's skill hit another player, which the client allows in PK mode and on the
        // maps 30 to 39. The target and those who see it are shown the hit (`150`, playerbimatmau:
        // index, -, -, damage, -, -, six hit details, combo); the target's life falls (`61`).
        private void PlayerHit(byte[] p)
        {
            GameSession target = tcp.InWorld(GamePacket.Short(p, 4));
            if (Character == null || !Shown || Character.Dead || (pkOn != Character && (Character.Map < 30 || Character.Map >= 40))
                || target == null || target == this || !target.Shown || target.Character.Map != Character.Map || target.Character.Dead)
            {
                return;
            }
            int damage = State.Damage(Character, State.FindSkill(Character, GamePacket.Short(p, 6)));
            target.Character.Hurt = Math.Min(target.Character.Life, target.Character.Hurt + damage);
            string hit = GamePacket.Element("150", "dt", target.AIndex + " 0 0 " + damage + " 0 0 0 0 0 0 0 0 0");
            target.Send(hit, target.LifeElement());
            foreach (GameSession s in tcp.OnMap(Character.Map, target))
            {
                s.Send(hit);
            }
            target.DieAtNoLife();
        }

        private void Reborn()
        {
            Character.Dead = false;
            Character.Hurt = 0;
            Character.Spent = 0;
            string reborn = GamePacket.Element("13", "dt", AIndex + " 1");
            Send(reborn);
            ToOthers(reborn);
            GoHome();
            Send(LifeElement());
        }

        // 169: an attack starts; the others see the swing (`91c`: index, angle, speed) or the skill
        // cast (`91a`: index, monster clicked, speed, skill, angle, count).
        private void StartAttack(byte[] p)
        {
            if (Character == null || !Shown || Character.Dead)
            {
                return;
            }
            int skill = GamePacket.Short(p, 4);
            string start = skill == 0 ? GamePacket.Element("91c", "dt", AIndex + " " + GamePacket.Short(p, 12) + " 0")
                : GamePacket.Element("91a", "dt", AIndex + " " + GamePacket.Short(p, 16) + " 0 " + skill + " " + GamePacket.Short(p, 12) + " 1");
            ToOthers(start);
        }

        // 175: skill 0 lands a normal attack on the monster clicked; another skill is cast and costs
        // its mana. Its hits come as 173.
        private void Attack(byte[] p)
        {
            if (Character == null || !Shown || Character.Dead)
            {
                return;
            }
            int skill = GamePacket.Short(p, 4);
            if (skill == 0)
            {
                Monster m = state.Monsters.Find(x => x.Sid == GamePacket.Short(p, 16));
                if (m != null && inView.Contains(m) && m.Life > 0 && State.Distance(m.X, m.Y, Character.X, Character.Y) <= 2)
                {
                    Hit(m, State.Damage(Character, null), 0);
                }
                return;
            }
            string[] learned = State.FindSkill(Character, skill);
            if (learned != null && Character.Mana - Character.Spent >= int.Parse(learned[5]))
            {
                Character.Spent += int.Parse(learned[5]);
                Send(LifeElement());
            }
        }

        // 173: a skill of this player hit a monster.
        private void SkillHit(byte[] p)
        {
            if (Character == null || !Shown || Character.Dead)
            {
                return;
            }
            int skill = GamePacket.Short(p, 6);
            string[] learned = State.FindSkill(Character, skill);
            Monster m = state.Monsters.Find(x => x.Sid == GamePacket.Short(p, 4));
            if (learned != null && m != null && inView.Contains(m) && m.Life > 0)
            {
                Hit(m, State.Damage(Character, learned), skill);
            }
        }

        // 246: the skill goes on hotkey num (one-based), which no other skill keeps; the key is the
        // third field of the skill's record in lSkill.
        private void PutOnHotkey(int skill, int num)
        {
            if (Character == null || State.FindSkill(Character, skill) == null)
            {
                return;
            }
            string[] records = Character.Skills.Split(',');
            for (int i = 0; i < records.Length; i++)
            {
                string[] f = records[i].Split(' ');
                if (f.Length > 9 && (f[0] == skill.ToString() || f[2] == (num - 1).ToString()))
                {
                    f[2] = f[0] == skill.ToString() ? (num - 1).ToString() : "-1";
                    records[i] = string.Join(" ", f);
                }
            }
            Character.Skills = string.Join(",", records);
        }

        // PlayerAttackTrungMonster: monster, full life, life left, damage, attacker, killed, six hit
        // details, skill, sleep.
        private void Hit(Monster m, int damage, int skill)
        {
            Wear(true);
            m.Life = Math.Max(0, m.Life - damage);
            List<GameSession> onlookers = Onlookers(m);
            string hit = GamePacket.Element("93", "dt", m.Sid + " " + m.MaxLife + " " + m.Life + " " + damage + " " + AIndex + " " + (m.Life == 0 ? 1 : 0) + " 0 0 0 0 0 0 " + skill + " 0");
            foreach (GameSession s in onlookers)
            {
                s.Send(hit);
            }
            if (m.Life > 0)
            {
                return;
            }
            m.Next = DateTime.UtcNow.AddSeconds(5);
            foreach (GameSession s in onlookers)
            {
                s.inView.Remove(m);
                s.Send(GamePacket.Element("mdie", "id", m.Sid));
            }
            DropLoot(m);
            bool up = state.GainExp(Character, m);
            Send(GamePacket.Element("exp", "data", Character.Exp + " " + 50L * m.Level));
            if (up)
            {
                Send(LevelElement());
            }
        }

        // gamerClass.showExpLevelPoint: dt is exp, next exp, level, points, resets, relifes.
        public string LevelElement()
        {
            return GamePacket.Element("xplv", "dt", Character.Exp + " " + state.NextExp(Character) + " " + Character.Level + " " + Character.Points + " " + Character.Reset + " " + Character.Relife, "aIndex", AIndex);
        }
    }
}
