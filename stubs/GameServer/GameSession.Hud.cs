// Stand-in for the game server: the connection and the HUD's requests. Type 6 logs a dropped client
// back in with its character (account at byte 6, password at 28, character name at 52) and answers
// `-1 gt=3 re=1`; type 191 turns the character's PK mode on or off (`efe` dt = aIndex,mode to the
// player and those who see it); the chat commands "/str N" (agi, vit, ene, cmd) spend free points
// and answer the new stats (`24`, `cup`).
using System;
using System.Collections.Generic;

namespace GameServer
{
    public partial class GameSession
    {
        // The character whose PK mode is on, if it is the one played.
        private Character pkOn;

        // The server drops the connection.
        public void Close()
        {
            client.Close();
        }

        private void Reconnect(string name, string password, string character)
        {
            Account a = state.FindAccount(name);
            if (Account != null || a == null || a.Password != password)
            {
                return;
            }
            Character c = a.Characters.Find(x => x.Name == character);
            int ai = tcp.FreeIndex();
            if (c == null || tcp.Playing(c) != null || ai < 0)
            {
                return;
            }
            Account = a;
            Character = c;
            AIndex = ai;
            Send(GamePacket.Element("-1", "gt", 3, "re", 1));
        }

        private void TogglePk()
        {
            if (Character == null)
            {
                return;
            }
            pkOn = pkOn == Character ? null : Character;
            string efe = GamePacket.Element("efe", "dt", AIndex + "," + (pkOn == Character ? 1 : 0));
            foreach (GameSession s in Seers())
            {
                s.Send(efe);
            }
        }

        // "/str N" and the like; other lines are not point commands.
        private void AddPoints(string line)
        {
            string[] w = line.Split(' ');
            int n;
            if (w.Length != 2 || Array.IndexOf(new[] { "/str", "/agi", "/vit", "/ene", "/cmd" }, w[0]) < 0 || !int.TryParse(w[1], out n))
            {
                return;
            }
            Character c = Character;
            if (n < 1 || n > c.Points)
            {
                Send(GamePacket.Element("50", "type", 4, "color", 5, "str", "You have " + c.Points + " free points, not " + n));
                return;
            }
            c.Points -= n;
            switch (w[0])
            {
            case "/str":
                c.Str += n;
                break;
            case "/agi":
                c.Agi += n;
                break;
            case "/vit":
                c.Vit += n;
                break;
            case "/ene":
                c.Ene += n;
                break;
            default:
                c.Cmd += n;
                break;
            }
            Send(StatsElement(), MoneyElement());
        }

        // gamerClass.getOpition: dt is point str agi vit ene cmd, damage min and max, defence, speed,
        // life, life max, mana, mana max, attack rate, level, exp, next exp, magic min and max, the
        // five bonuses, defence rate, reset, relife and shield;shield left. The stand-in keeps no
        // rule for the derived values and no bonuses: they are 0.
        private string StatsElement()
        {
            Character c = Character;
            string dt = string.Join(" ", new object[] {
                c.Points, c.Str, c.Agi, c.Vit, c.Ene, c.Cmd, 0, 0, 0, 0, c.Life, c.Life, c.Mana, c.Mana, 0,
                c.Level, c.Exp, state.NextExp(c), 0, 0, 0, 0, 0, 0, 0, 0, c.Reset, c.Relife, c.Shield + ";" + c.Shield });
            return GamePacket.Element("24", "dt", dt);
        }
    }
}
