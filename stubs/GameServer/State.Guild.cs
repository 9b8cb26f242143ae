// Stand-in for the game server's guilds. A character's Guild names its guild and GuildLevel is its
// rank there (-1 none, 1 the master, 0 a member, 2 and 3 the ranks the master gives); a guild keeps
// its notice, the logo the site made from the painted cells, its score (wars won), its alliances,
// its one enemy and the guild it is at war with.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public class Guild
    {
        public int Id;
        public string Name;
        public string Notice = string.Empty;
        // The PNG the site made (createpng.php), served as img/guild/glogo_NAME.png.
        public byte[] Logo;
        public int Score;
        public List<Guild> Allies = new List<Guild>();
        public Guild Enemy;
        // The guild at war with this one and the points this one has in the war.
        public Guild War;
        public int WarPoints;
    }

    public partial class State
    {
        public const int MinGuildName = 4;
        public const int MaxGuildName = 12;
        public const int GuildPage = 12;
        public List<Guild> Guilds = new List<Guild>();
        private int nextGuild = 1;

        public Guild FindGuild(string name)
        {
            return Guilds.Find(g => string.Equals(g.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public Guild GuildOf(Character c)
        {
            return c.Guild == string.Empty ? null : FindGuild(c.Guild);
        }

        // The master first, then the others in the order they came.
        public List<Character> Members(Guild g)
        {
            return AllCharacters.Where(c => c.Guild == g.Name).OrderByDescending(c => c.GuildLevel == 1).ToList();
        }

        // messguild code: 1 made, 2 the name is refused (length, a sign that is no letter or digit, or
        // taken), 3 the character has a guild already.
        public int CreateGuild(Character master, string name)
        {
            if (master.Guild != string.Empty)
            {
                return 3;
            }
            if (!NameOk(name, MinGuildName, MaxGuildName) || FindGuild(name) != null)
            {
                return 2;
            }
            Guilds.Add(new Guild { Id = nextGuild++, Name = name });
            master.Guild = name;
            master.GuildLevel = 1;
            return 1;
        }

        public void Disband(Guild g)
        {
            foreach (Character c in Members(g))
            {
                c.Guild = string.Empty;
                c.GuildLevel = -1;
            }
            foreach (Guild o in Guilds)
            {
                o.Allies.Remove(g);
                if (o.Enemy == g)
                {
                    o.Enemy = null;
                }
                if (o.War == g)
                {
                    o.War = null;
                }
            }
            Guilds.Remove(g);
        }
    }
}
