// Stand-in for the game server: chat (protocols.sendChat, type 204). Byte 4 is the channel, the
// line starts at byte 7; a whisper (channel 99) has the name at byte 7 and the line at byte 20.
// Lines go out as `chat` (gamerClass.chatxxx): str, n (speaker), g (guild) and
// d = type;color;aIndex;post. Type 3 is a chat line (post 1 is the party's, 9 the guild's),
// type 8 with post 0 a whisper.
using System.Collections.Generic;

namespace GameServer
{
    public partial class GameSession
    {
        private void Chat(byte[] p)
        {
            if (Character == null)
            {
                return;
            }
            int channel = p[4];
            if (channel == 99)
            {
                Whisper(GamePacket.Text(p, 7, 13), GamePacket.Text(p, 20, p.Length - 20));
                return;
            }
            string line = GamePacket.Text(p, 7, p.Length - 7);
            // A line that starts with "/" is a command to the server, never chat. "/notice TEXT" is
            // the operator's notice to everyone in the world (the stand-in knows no operators).
            if (line.StartsWith("/"))
            {
                if (line.StartsWith("/notice "))
                {
                    string notice = GamePacket.Element("50", "type", 1, "str", line.Substring(8));
                    foreach (GameSession s in tcp.Sessions.FindAll(x => x.Character != null))
                    {
                        s.Send(notice);
                    }
                }
                AddPoints(line);
                GuildLine(line);
                return;
            }
            List<GameSession> to;
            int post = 0;
            if (channel == 1)
            {
                Party party = state.PartyOf(Character);
                if (party == null)
                {
                    Send(GamePacket.Element("errpt", "dt", "You are not in a party"));
                    return;
                }
                to = tcp.Sessions.FindAll(s => s.Character != null && party.Members.Contains(s.Character));
                post = 1;
            }
            else if (channel == 2 || channel == 3)
            {
                // "@@" speaks to the guild, "~" to the guild and its allies.
                if (Character.Guild == string.Empty)
                {
                    Send(GamePacket.Element("twpar", "d", "135;"));
                    return;
                }
                to = tcp.Sessions.FindAll(s => s.Character != null && Hears(s.Character, channel));
                post = 9;
                if (channel == 2)
                {
                    GuildNotice(line);
                }
            }
            else
            {
                to = Seers();
            }
            string chat = ChatElement(line, 3, post);
            foreach (GameSession s in to)
            {
                s.Send(chat);
            }
        }

        private void Whisper(string name, string line)
        {
            GameSession s = tcp.Sessions.Find(x => x.Character != null && x.Character.Name == name);
            if (s == null)
            {
                Send(GamePacket.Element("50", "type", 4, "color", 5, "str", name + " is not in the game"));
                return;
            }
            s.Send(ChatElement(line, 8, 0));
        }

        private string ChatElement(string line, int type, int post)
        {
            return GamePacket.Element("chat", "str", line, "n", Character.Name, "g", Character.Guild, "d", type + ";0;" + AIndex + ";" + post);
        }
    }
}
