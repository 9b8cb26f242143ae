// Stand-in for the game server's TCP side: listens on 127.0.0.1, greets each client with "lol"
// (or "full") and keeps the sessions, which share one world.
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
    public class GameTcp
    {
        public State State;
        public List<GameSession> Sessions = new List<GameSession>();
        private TcpListener listener;

        public static GameTcp Start(Server server)
        {
            GameTcp tcp = new GameTcp();
            tcp.State = server.State;
            tcp.listener = new TcpListener(IPAddress.Loopback, server.GamePort);
            tcp.listener.Start();
            server.GamePort = ((IPEndPoint)tcp.listener.LocalEndpoint).Port;
            Thread thread = new Thread(tcp.AcceptLoop);
            thread.IsBackground = true;
            thread.Start();
            return tcp;
        }

        private void AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (SocketException)
                {
                    return;
                }
                client.NoDelay = true;
                client.SendTimeout = 5000;
                GameSession session = null;
                lock (State)
                {
                    if (Sessions.Count < State.MaxConnections)
                    {
                        session = new GameSession(this, client);
                        Sessions.Add(session);
                    }
                }
                Thread thread = new Thread(session != null ? (ThreadStart)session.Run : () => Refuse(client));
                thread.IsBackground = true;
                thread.Start();
            }
        }

        // The greeting is plain text; the client closes on "full".
        private static void Refuse(TcpClient client)
        {
            try
            {
                Stream stream = client.GetStream();
                stream.Write(Encoding.UTF8.GetBytes("full"), 0, 4);
                client.ReceiveTimeout = 10000;
                while (stream.Read(new byte[256], 0, 256) > 0)
                {
                }
            }
            catch (IOException)
            {
            }
            client.Close();
        }

        // The players whose presence is shown on a map, other than one.
        public List<GameSession> OnMap(int map, GameSession except)
        {
            List<GameSession> list = new List<GameSession>();
            foreach (GameSession s in Sessions)
            {
                if (s != except && s.Shown && s.Character.Map == map)
                {
                    list.Add(s);
                }
            }
            return list;
        }

        public GameSession InWorld(int aIndex)
        {
            return Sessions.Find(s => s.Character != null && s.AIndex == aIndex);
        }

        public GameSession Playing(Character c)
        {
            return Sessions.Find(s => s.Character == c);
        }

        // The lowest player index that no one in the world holds, or -1 when the world is full.
        public int FreeIndex()
        {
            for (int i = 0; i < State.MaxPlayers; i++)
            {
                if (InWorld(i) == null)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
