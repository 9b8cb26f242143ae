// Stand-in for the game server's parties: up to five characters, the first the leader.
using System.Collections.Generic;
using System.Threading;

namespace GameServer
{
    public class Party
    {
        public List<Character> Members = new List<Character>();
        // Sends the members' life and place each second.
        public Timer Timer;
    }

    public partial class State
    {
        public const int PartySize = 5;
        public List<Party> Parties = new List<Party>();

        public Party PartyOf(Character c)
        {
            return Parties.Find(p => p.Members.Contains(c));
        }
    }
}
