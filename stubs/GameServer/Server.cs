// Stand-in for the game's server and web site: starts both parts and holds what they share.
namespace GameServer
{
    public class Server
    {
        public int WebPort;
        public int GamePort;
        public State State = new State();
        public WebSite Web;
        public GameTcp Tcp;

        public static Server Start(int webPort, int gamePort)
        {
            Server server = new Server();
            server.GamePort = gamePort;
            server.WebPort = webPort;
            server.Tcp = GameTcp.Start(server);
            server.Web = WebSite.Start(server);
            return server;
        }
    }
}
