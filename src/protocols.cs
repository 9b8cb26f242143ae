/*
 * Maintains the game's TCP connection: it connects, sends requests as framed byte packets, and
 * turns received bytes into XML messages that are dispatched to game systems. Dozens of small
 * sender methods fill a proObj with a head byte of 209, a type byte and up to eight ints or byte
 * strings; sendData then queues it so newsenddata can lay out the fields for that type, append a
 * counter, write the total length and invert every byte before writing. Incoming data arrives in
 * DoRead, which copies each read into a free slot of velvevelPacket and raises bipbip, and each
 * frame Update has newupdatethread hand every filled slot to doread2 on the main thread. doread2
 * handles the welcome handshake, reassembles chunks using their length headers, and passes wrapped
 * XML to xulyXMLRecv, whose elements xulyDuLieu routes by their p attribute. All reassembly state
 * lives in static fields shared across calls.
 */
using UnityEngine;
using System.Collections;
using System.Net.Sockets;
using System.IO;
using System.Xml;
using System.Text.RegularExpressions;
/// <summary>
/// Derives from WorldScene, whose NextScene coroutine is used below to switch scenes when login
/// replies arrive.
/// </summary>
public class protocols : WorldScene
{
	/// <summary>
	/// One slot for a single completed socket read. DoRead fills it and sets active;
	/// newupdatethread passes it to doread2 and then clears active.
	/// </summary>
	public struct myPacketList
	{
		public bool active;

		/// <summary>
		/// Byte count returned by EndRead for this read; zero when the peer sent nothing.
		/// </summary>
		public int BytesRead;

		/// <summary>
		/// Own copy of exactly BytesRead bytes, so the shared readBuffer can be reused by the next
		/// read.
		/// </summary>
		public byte[] readBuffer;
	}

	/// <summary>
	/// Outgoing request before serialization. Sender methods set head, type and whichever fields
	/// they need; newsenddata then decides, per type, which fields are written and at which
	/// offsets.
	/// </summary>
	public struct proObj
	{
		public byte head;

		public byte type;

		/// <summary>
		/// UTF-8 bytes copied into the packet as they are, with no length written in front of them.
		/// </summary>
		public byte[] string1;

		public byte[] string2;

		/// <summary>
		/// Only type 194 writes this, and it puts the array's 16-bit length in front of it.
		/// </summary>
		public byte[] bytear;

		public int int1;

		public int int2;

		public int int3;

		public int int4;

		public int int5;

		public int int6;

		public int int7;

		public int int8;
	}

	/// <summary>
	/// Static, so it is shared by every instance; connectToSv closes the previous client and
	/// replaces it.
	/// </summary>
	public static TcpClient _socket;

	private NetworkStream serverStream;

	private string readData;

	private StreamWriter theWriter;

	private StreamReader theReader;

	/// <summary>
	/// Read only by receiveData; newsenddata declares a local with the same name and does not touch
	/// this field.
	/// </summary>
	public static NetworkStream theStream;

	public static System.IAsyncResult arxxx;

	/// <summary>
	/// False until the server answers with the handshake text. While it is false, doread2 looks
	/// only for that text and ignores everything else.
	/// </summary>
	public static bool isWelcome;

	/// <summary>
	/// Size of readBuffer and of each BeginRead request; the static constructor sets it to 96000.
	/// </summary>
	public static int maxsizepacket;

	/// <summary>
	/// Target of every BeginRead. DoRead copies out of it before it issues the next read.
	/// </summary>
	public static byte[] readBuffer;

	public static byte[] data;

	public static string receiveMsg;

	private string strMessage = string.Empty;

	private string strresult = string.Empty;

	private string res = string.Empty;

	private System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();

	/// <summary>
	/// Running count of bytes received since the last completed message. It is compared with
	/// tongPacketSize to decide when a split message is complete.
	/// </summary>
	public static int packetDaNhan;

	public static int nhanve;

	private int lanthumay;

	/// <summary>
	/// Number of consecutive XML parse failures in doread2; after the third failure in a row, the
	/// pending text is dropped.
	/// </summary>
	private int loimaylan;

	private byte[] mPacketTemp = new byte[4096];

	/// <summary>
	/// Outgoing packet buffer, reallocated at 4096 bytes for every send.
	/// </summary>
	private byte[] mPacket;

	private XmlDocument myXML = new XmlDocument();

	/// <summary>
	/// Text of a message that is still being assembled from several reads.
	/// </summary>
	public static string packetTemp;

	/// <summary>
	/// Total payload length declared by the headers of a message that did not fit in one read; zero
	/// when nothing is pending.
	/// </summary>
	public static int tongPacketSize;

	public static string xmlToken;

	/// <summary>
	/// Set by DoRead after it fills a slot; cleared by newupdatethread before it scans the slots.
	/// </summary>
	public static bool bipbip;

	/// <summary>
	/// Thirty receive slots (see the static constructor). A read that finds all thirty active
	/// closes the connection.
	/// </summary>
	public static myPacketList[] velvevelPacket;

	/// <summary>
	/// Text of the most recent chunk. It is kept so that, after a failed parse, the next chunk can
	/// be joined to it and parsed again.
	/// </summary>
	public static string stempthieu = string.Empty;

	/// <summary>
	/// Index of the slot most recently handed to doread2 or xulykhongdecode.
	/// </summary>
	public static int lastread;

	/// <summary>
	/// Set to 1 after a parse failure. The next chunk is then joined to stempthieu and parsed
	/// without waiting for a declared length.
	/// </summary>
	public static int loimeroi;

	/// <summary>
	/// newupdatethread moves this from 1 to 2 on the following frame.
	/// </summary>
	public static int loadMapstate;

	public static int maptoload;

	/// <summary>
	/// Per-send counter written into every packet trailer; it wraps so it stays within 16 bits.
	/// </summary>
	private int npacksend;

	private static System.Collections.Generic.Dictionary<string, int> xd;

	/// <summary>
	/// Starts the 15-second ping loop when the component starts.
	/// </summary>
	private void Start()
	{
		StartCoroutine("myLoop");
	}

	/// <summary>
	/// Returns true once the TCP connection is open and the first asynchronous read has been
	/// issued. Every receive slot is freed first, so chunks left over from an earlier connection
	/// are never processed. DNS resolution, connect and BeginRead share one try block: a failure in
	/// any of them returns false and, when Config.needreconnect is 1, starts the automatic
	/// reconnect.
	/// </summary>
	public bool connectToSv(string host, int port)
	{
		Config.hostIP = host;
		Config.portIP = port;
		isWelcome = false;
		for (int i = 0; i < velvevelPacket.Length; i++)
		{
			velvevelPacket[i].active = false;
		}
		// A previous client that is still connected is closed before the static reference is
		// replaced.
		if (_socket != null && _socket.Connected)
		{
			_socket.Close();
		}
		try
		{
			_socket = new TcpClient();
		}
		catch
		{
			// Falls back to an IPv6 client when the default constructor throws.
			_socket = new TcpClient(System.Net.Sockets.AddressFamily.InterNetworkV6);
		}
		try
		{
			System.Net.IPAddress[] hostAddresses = System.Net.Dns.GetHostAddresses(Config.hostIP);
			// Connect tries the resolved addresses in turn until one accepts.
			_socket.Connect(hostAddresses, port);
			// Begins the read chain; from then on, DoRead issues each following read itself.
			_socket.GetStream().BeginRead(readBuffer, 0, maxsizepacket, DoRead, null);
		}
		catch
		{
			if (Config.needreconnect == 1)
			{
				Config.ducreconnect.startAutoReconnect();
			}
			return false;
		}
		return true;
	}

	/// <summary>
	/// Resets the handshake flag and sets the stage to 1 before closing, so the next connection
	/// goes through the welcome exchange again.
	/// </summary>
	public void closeSocket()
	{
		isWelcome = false;
		Config.stageState = 1;
		if (_socket.Connected)
		{
			_socket.Close();
		}
	}

	/// <summary>
	/// Each run pings only in stage 3, after the handshake, on a live socket. It then waits 15
	/// seconds and starts a fresh copy of itself, so the ping repeats every 15 seconds for as long
	/// as the component lives.
	/// </summary>
	private IEnumerator myLoop()
	{
		if (Config.stageState == 3 && isWelcome && _socket.Connected)
		{
			sendPing();
			Config.timePing = Time.time;
		}
		yield return new WaitForSeconds(15f);
		StartCoroutine("myLoop");
		lorvotro.checkForFreememory();
	}

	/// <summary>
	/// Type 194 path request. Besides the target tile, it sends the local player's current
	/// coordinates and each coordinate mirrored as 25600 minus the coordinate times 100; for x = 50
	/// that gives 25600 - 5000 = 20600. A null byte array becomes an empty one so the serializer
	/// can always read its length.
	/// </summary>
	public void sendToaDoDiDen(int tdx, int tdy, string stringpath = "", byte[] bytearx = null)
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 194;
		proObj2.int1 = tdx;
		proObj2.int2 = tdy;
		proObj2.int3 = World.arr[Config._aIndex].obj.Coord.x;
		proObj2.int4 = World.arr[Config._aIndex].obj.Coord.y;
		proObj2.int5 = 25600 - proObj2.int3 * 100;
		proObj2.int6 = 25600 - proObj2.int4 * 100;
		proObj2.bytear = bytearx ?? new byte[0];
		proObj2.string1 = new byte[System.Text.Encoding.UTF8.GetByteCount(stringpath)];
		proObj2.string1 = System.Text.Encoding.UTF8.GetBytes(stringpath);
		sendData(proObj2);
	}

	public void sendRequestFromWeb(int lenh, int code, int cidid, int posfree)
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 48;
		proObj2.int1 = lenh;
		proObj2.int2 = code;
		proObj2.int3 = cidid;
		proObj2.int4 = posfree;
		sendData(proObj2);
	}

	public void closewarehouse()
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 179;
		sendData(proObj2);
	}

	public void checkForReset(int gigi)
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 170;
		proObj2.int1 = gigi;
		sendData(proObj2);
	}

	public void sendClickPlayer(int ai)
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 29;
		proObj2.int1 = ai;
		sendData(proObj2);
	}

	public void removePlayerInGuild(int duoiai)
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 166;
		proObj2.int1 = duoiai;
		sendData(proObj2);
	}

	public void sendStateQuaTinh(int status)
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 213;
		proObj2.int1 = status;
		sendData(proObj2);
	}

	/// <summary>
	/// Positions are truncated to whole units before sending, so 12.9 becomes 12.
	/// </summary>
	public void sendQuatinhAttack(Vector3 posqua, Vector3 posdich, int skilltype = 0)
	{
		print("----Attack :" + posqua + "/" + posdich);
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 212;
		proObj2.int1 = (int)posqua.x;
		proObj2.int2 = (int)posqua.y;
		proObj2.int3 = (int)posqua.z;
		proObj2.int4 = (int)posdich.x;
		proObj2.int5 = (int)posdich.y;
		proObj2.int6 = (int)posdich.z;
		proObj2.int7 = skilltype;
		sendData(proObj2);
	}

	/// <summary>
	/// Type 204 chat. In mode 2 the text first goes through lorvotro.fixInjectguild. A recipient
	/// name, when given, goes in string2, which changes the packet layout chosen in newsenddata.
	/// </summary>
	public void sendChat(string str, int sendguild, string nguoichat = "")
	{
		if (sendguild == 2)
		{
			str = lorvotro.fixInjectguild(str);
		}
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 204;
		proObj2.string1 = new byte[System.Text.Encoding.UTF8.GetByteCount(str)];
		proObj2.string1 = System.Text.Encoding.UTF8.GetBytes(str);
		if (nguoichat != string.Empty)
		{
			proObj2.string2 = new byte[System.Text.Encoding.UTF8.GetByteCount(nguoichat)];
			proObj2.string2 = System.Text.Encoding.UTF8.GetBytes(nguoichat);
		}
		proObj2.int1 = sendguild;
		sendData(proObj2);
	}

	public void bando(int pos, int state)
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 32;
		proObj2.int1 = pos;
		proObj2.int2 = state;
		sendData(proObj2);
	}

	public void sendHuyLienMinhDoiDich(int type)
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 208;
		proObj2.int1 = type;
		sendData(proObj2);
	}

	public void suado(int pos)
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 24;
		proObj2.int1 = pos;
		sendData(proObj2);
	}

	public void senddichchuyentucthoi(int xx, int yy)
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 23;
		proObj2.int1 = xx;
		proObj2.int2 = yy;
		sendData(proObj2);
	}

	public void checkSuDungItems(int to, int from)
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 167;
		proObj2.int1 = to;
		proObj2.int2 = from;
		sendData(proObj2);
	}

	public void sendChangeSkillNutBam(int sId, int num)
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 246;
		proObj2.int1 = sId;
		proObj2.int2 = num;
		sendData(proObj2);
	}

	public void sendRequestGuildInfo(int pp = 0)
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 164;
		proObj2.int1 = pp;
		sendData(proObj2);
	}

	public void sendBomMauManaSD(int type)
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 220;
		proObj2.int1 = type;
		sendData(proObj2);
	}

	public void sendWarguildOke(int ai)
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 192;
		proObj2.int1 = ai;
		sendData(proObj2);
	}

	public void sendnhapruttien(int soluong, int type, int loaitien)
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 168;
		proObj2.int1 = soluong;
		proObj2.int2 = type;
		proObj2.int3 = loaitien;
		sendData(proObj2);
	}

	public void chapnhanquyetdau(int ai)
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 202;
		proObj2.int1 = ai;
		sendData(proObj2);
	}

	public void addZendTrade(int mon)
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 196;
		proObj2.int1 = mon;
		sendData(proObj2);
	}

	public void getPK()
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 191;
		sendData(proObj2);
	}

	public void okeTrade()
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 198;
		sendData(proObj2);
	}

	public void kickOutParty(int ai)
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 247;
		proObj2.int1 = ai;
		sendData(proObj2);
	}

	public void chapnhantrade(int ai)
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 199;
		proObj2.int1 = ai;
		sendData(proObj2);
	}

	/// <summary>
	/// Returns without sending when the player index is outside 0 to Config.maxPlayer - 1.
	/// </summary>
	public void partyoke(int theloai, int ai)
	{
		if (ai < 0 || ai >= Config.maxPlayer)
		{
			return;
		}
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 248;
		proObj2.int1 = theloai;
		proObj2.int2 = ai;
		sendData(proObj2);
	}

	public void sendGetInfoChaosGolbin(int idid)
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 200;
		proObj2.int1 = idid;
		sendData(proObj2);
	}

	public void sendLamNhiemVu(int gi)
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 34;
		proObj2.int1 = gi;
		sendData(proObj2);
	}

	public void sendChaosGolbin(int id)
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 201;
		proObj2.int1 = id;
		sendData(proObj2);
		// chaosGolbin.stopEffect runs five seconds after the request, whatever the reply.
		StartCoroutine(runmeeffect());
	}

	private IEnumerator runmeeffect()
	{
		yield return new WaitForSeconds(5f);
		chaosGolbin.stopEffect();
	}

	public void sendThoatGame()
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 237;
		sendData(proObj2);
	}

	public void vutdorangoai(int id)
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 238;
		proObj2.int1 = id;
		sendData(proObj2);
	}

	public void Xacnhanlienminhdoidich(int ai, int gi)
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 224;
		proObj2.int1 = gi;
		proObj2.int2 = ai;
		sendData(proObj2);
	}

	/// <summary>
	/// Type 169. newsenddata writes skillNum, the constant 0 in int2, goc, clickmon and sttSkill;
	/// speed and clickPlayer are not stored in the packet object.
	/// </summary>
	public void sendMeStartAttack(int skillNum, float speed, int goc, int sttSkill, int clickmon = -1, int clickPlayer = -1, int x = 0, int z = 0)
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 169;
		proObj2.int1 = skillNum;
		proObj2.int2 = 0;
		proObj2.int3 = goc;
		proObj2.int4 = x;
		proObj2.int5 = z;
		proObj2.int6 = clickmon;
		proObj2.int7 = sttSkill;
		sendData(proObj2);
	}

	/// <summary>
	/// A skill value of -1 or 9999 is stored as 0 before the type 221 packet is built.
	/// </summary>
	public void pktrungroi(int index, int sid, int isMe = -1, int skillthat = -1)
	{
		if (skillthat == -1 || skillthat == 9999)
		{
			skillthat = 0;
		}
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 221;
		proObj2.int1 = index;
		proObj2.int2 = skillthat;
		proObj2.int3 = isMe;
		proObj2.int4 = sid;
		sendData(proObj2);
	}

	/// <summary>
	/// Type 173 carries the monster id, sid and isMe; a skill value of -1 or 9999 is stored as 0.
	/// </summary>
	public void sendMonsterBiPlayerAttackTrung(int idmon, int sid, int isMe = -1, int skillthat = -1)
	{
		if (skillthat == -1 || skillthat == 9999)
		{
			skillthat = 0;
		}
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 173;
		proObj2.int1 = idmon;
		proObj2.int2 = skillthat;
		proObj2.int3 = isMe;
		proObj2.int4 = sid;
		sendData(proObj2);
	}

	/// <summary>
	/// Type 175 attack; speed and clickPlayer are not stored in the packet object.
	/// </summary>
	public void sendAttackMonster(int skillNum, float speed, int goc, int numSkill, int sttSkill, int clickmon = -1, int clickPlayer = -1, int x = 0, int z = 0, int kieuskill = 0)
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 175;
		proObj2.int1 = skillNum;
		proObj2.int2 = numSkill;
		proObj2.int3 = goc;
		proObj2.int4 = x;
		proObj2.int5 = z;
		proObj2.int6 = clickmon;
		proObj2.int7 = sttSkill;
		proObj2.int8 = kieuskill;
		sendData(proObj2);
	}

	public void sendDapJewel(int from, int to)
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 222;
		proObj2.int1 = from;
		proObj2.int2 = to;
		sendData(proObj2);
	}

	/// <summary>
	/// Type 7 has no case in newsenddata, so it goes out as a bare header and trailer. Afterwards
	/// CallReconnectafter requests 5, 3 and 2 at staggered times, and the disconnect counter is
	/// reset.
	/// </summary>
	public void sendReconnectDone()
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 7;
		sendData(proObj2);
		StartCoroutine("CallReconnectafter");
		disconnectfromserver.disconnectint = 0;
	}

	/// <summary>
	/// Spaces the three follow-up requests 0.5, 0.5 and 1 second apart, two seconds in all.
	/// </summary>
	private IEnumerator CallReconnectafter()
	{
		yield return new WaitForSeconds(0.5f);
		sendNhan1VaiThu(5);
		yield return new WaitForSeconds(0.5f);
		sendNhan1VaiThu(3);
		yield return new WaitForSeconds(1f);
		sendNhan1VaiThu(2);
	}

	public void getPlayerToMeet(int mIndex, int sendlaikhong = 1)
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 163;
		proObj2.int2 = sendlaikhong;
		proObj2.int1 = mIndex;
		sendData(proObj2);
	}

	public void sendRequestScript(int ids, int idid, int xacnhan = 0)
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 30;
		proObj2.int1 = ids;
		proObj2.int2 = idid;
		proObj2.int3 = xacnhan;
		sendData(proObj2);
	}

	public void sendHuyTrade()
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 197;
		sendData(proObj2);
	}

	public void nhatItems(int iditems, int posnhat)
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 236;
		proObj2.int1 = iditems;
		proObj2.int2 = posnhat;
		sendData(proObj2);
	}

	/// <summary>
	/// Type 36 keepalive. It sends the local player's _td value when Config._aIndex points at a
	/// populated entry of World.arr, and 0 otherwise, so a ping can go out before the player object
	/// exists.
	/// </summary>
	public void sendPing()
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 36;
		int int1 = 0;
		if (Config._aIndex >= 0 && Config._aIndex < Config.maxPlayer && World.arr[Config._aIndex].obj != null)
		{
			int1 = World.arr[Config._aIndex].obj._td;
		}
		proObj2.int2 = 0;
		proObj2.int1 = int1;
		sendData(proObj2);
	}

	/// <summary>
	/// Goes through sendWhat with id 1, which sends the header-only type 4 packet.
	/// </summary>
	public void loadMapDone()
	{
		sendWhat(1);
	}

	public void removeColor(int pos, int gi)
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 41;
		proObj2.int1 = pos;
		proObj2.int2 = gi;
		sendData(proObj2);
	}

	/// <summary>
	/// Shares type 26 with sendRunBack but always sets int2 to 0, so newsenddata writes posx and
	/// posy as single bytes at offsets 8 and 9.
	/// </summary>
	public void sendRunbackDone(int posx, int posy)
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 26;
		proObj2.int1 = posx;
		proObj2.int2 = 0;
		proObj2.int3 = posy;
		sendData(proObj2);
	}

	/// <summary>
	/// When isRun is 1, the serializer puts comeback at offset 5 and huonggoc as a 16-bit value at
	/// offset 6; any other isRun uses the single-byte layout of sendRunbackDone.
	/// </summary>
	public void sendRunBack(int comeback, int isRun, int huonggoc)
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 26;
		proObj2.int1 = comeback;
		proObj2.int2 = isRun;
		proObj2.int3 = huonggoc;
		sendData(proObj2);
	}

	public void getSkill()
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 177;
		sendData(proObj2);
	}

	/// <summary>
	/// Runs the same staggered 5, 3, 2 request sequence as after a reconnect; it is started when
	/// the server sends the player's item list.
	/// </summary>
	public void runningGetSome()
	{
		StartCoroutine("getCallAfterTimeout");
	}

	private IEnumerator getCallAfterTimeout()
	{
		yield return new WaitForSeconds(0.5f);
		sendNhan1VaiThu(5);
		yield return new WaitForSeconds(0.5f);
		sendNhan1VaiThu(3);
		yield return new WaitForSeconds(1f);
		sendNhan1VaiThu(2);
	}

	public void sendLoadMapDone()
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 226;
		sendData(proObj2);
	}

	public void needStop()
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 217;
		sendData(proObj2);
	}

	public void getBotNpc()
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 178;
		sendData(proObj2);
	}

	public void muadotushopcanhan(int pos, int topos)
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 240;
		proObj2.int1 = pos;
		proObj2.int2 = topos;
		sendData(proObj2);
	}

	public void sendGetGift(int pos, int iditem)
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 183;
		proObj2.int2 = pos;
		proObj2.int1 = iditem;
		sendData(proObj2);
	}

	public void buyItemsCashShop(int posto, int idItemShop)
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 180;
		proObj2.int2 = posto;
		proObj2.int1 = idItemShop;
		sendData(proObj2);
	}

	public void buyItemsShop(int pos, int topos)
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 252;
		proObj2.int1 = pos;
		proObj2.int2 = topos;
		sendData(proObj2);
	}

	public void updateGoc(int goc)
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 40;
		proObj2.int1 = goc;
		sendData(proObj2);
	}

	public void chophepvaoguildxxx(int ai)
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 19;
		proObj2.int1 = ai;
		sendData(proObj2);
	}

	public void updateChucVuGuild(int chucvu, int sid)
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 165;
		proObj2.int1 = chucvu;
		proObj2.int2 = sid;
		sendData(proObj2);
	}

	/// <summary>
	/// Sends nothing while Config.lockPlayer is -1; otherwise the locked player's index travels
	/// with the command.
	/// </summary>
	public void sendCommandForPlayer(int lenh)
	{
		if (Config.lockPlayer != -1)
		{
			proObj proObj2 = default(proObj);
			proObj2.head = 209;
			proObj2.type = 249;
			proObj2.int1 = lenh;
			proObj2.int2 = Config.lockPlayer;
			sendData(proObj2);
		}
	}

	/// <summary>
	/// Records the position in Config before sending, so other code sees the value that was sent.
	/// </summary>
	public void sendMyPos(int posx, int posy)
	{
		Config.myPosX = posx;
		Config.myPosY = posy;
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 193;
		proObj2.int1 = posx;
		proObj2.int2 = posy;
		proObj2.int3 = joystick.okekhong;
		sendData(proObj2);
	}

	public void closeShopCaNhan()
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 206;
		sendData(proObj2);
	}

	public void openShopCaNhan(string title)
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 203;
		proObj2.string1 = new byte[System.Text.Encoding.UTF8.GetByteCount(title)];
		proObj2.string1 = System.Text.Encoding.UTF8.GetBytes(title);
		sendData(proObj2);
	}

	/// <summary>
	/// The name passes through lorvotro.fixInject, and its UTF-8 bytes are copied from offset 6,
	/// with the payload ending at offset 20.
	/// </summary>
	public void sendCreateGuild(string title)
	{
		string value = lorvotro.fixInject(title);
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 18;
		proObj2.string1 = new byte[System.Text.Encoding.UTF8.GetByteCount(value)];
		proObj2.string1 = System.Text.Encoding.UTF8.GetBytes(value);
		sendData(proObj2);
	}

	/// <summary>
	/// Type 195 carries the amount as a full 32-bit value at offset 6, unlike most ints here, which
	/// go out as 16 bits.
	/// </summary>
	public void zenForItems(int sozen, int posItem, int type = 1, int loaiban = 1)
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 195;
		proObj2.int1 = sozen;
		proObj2.int2 = posItem;
		proObj2.int3 = type;
		proObj2.int4 = loaiban;
		sendData(proObj2);
	}

	public void sendDoubleThisItems(int pos, int posfree)
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 250;
		proObj2.int1 = pos;
		proObj2.int2 = posfree;
		sendData(proObj2);
	}

	/// <summary>
	/// The gate number is cast to a single byte at offset 4.
	/// </summary>
	public void moveToMap(int mapGate)
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 5;
		proObj2.int1 = mapGate;
		sendData(proObj2);
	}

	public void sendChangeSlotItems(int fr, int to)
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 225;
		proObj2.int1 = fr;
		proObj2.int2 = to;
		sendData(proObj2);
	}

	public void sendNhan1VaiThu(int id)
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 25;
		proObj2.int1 = id;
		sendData(proObj2);
	}

	/// <summary>
	/// Only id 1 sends anything: the header-only type 4 packet.
	/// </summary>
	private void sendWhat(int tID)
	{
		if (tID == 1)
		{
			proObj proObj2 = default(proObj);
			proObj2.head = 209;
			proObj2.type = 4;
			sendData(proObj2);
		}
	}

	/// <summary>
	/// Reads synchronously from the static theStream into data and decodes the bytes as ASCII, so
	/// bytes above 127 become '?'. An exception, or a stream that cannot read, leaves receiveMsg
	/// empty.
	/// </summary>
	public void receiveData()
	{
		int num = 0;
		if (theStream.CanRead)
		{
			try
			{
				num = theStream.Read(data, 0, data.Length);
				receiveMsg = System.Text.Encoding.ASCII.GetString(data, 0, num);
				return;
			}
			catch (System.Exception ex)
			{
				print("Unable to the connect...");
				print("Reason :" + ex);
			}
		}
		receiveMsg = string.Empty;
	}

	private void startLoadxxx()
	{
		print("This la :" + this);
		base.StartCoroutine("startLoad");
	}

	private IEnumerator startLoad()
	{
		yield return new WaitForSeconds(1f);
	}

	/// <summary>
	/// Type 6 login used when reconnecting. It sends the same credentials as testLogin plus the
	/// current character name, with the reconnect flag byte set to 1.
	/// </summary>
	private void LoginReconnect()
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 6;
		proObj2.int1 = 1;
		proObj2.string1 = new byte[System.Text.Encoding.UTF8.GetByteCount(Config.tennhanvatdangchoi)];
		proObj2.string1 = System.Text.Encoding.UTF8.GetBytes(Config.tennhanvatdangchoi);
		sendData(proObj2);
	}

	/// <summary>
	/// Type 1 login sent after the handshake; newsenddata fills in the account, password and device
	/// bytes from Config.
	/// </summary>
	private void testLogin()
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 1;
		sendData(proObj2);
	}

	private void getMessage()
	{
		if (_socket.Connected && serverStream.DataAvailable)
		{
			print(theReader.ReadLine());
		}
	}

	/// <summary>
	/// Leaves the connection open when the component is destroyed during a character change or
	/// outside stage 3.
	/// </summary>
	private void OnDestroy()
	{
		if (Config.stageState == 3 && !Config.doinhanvat)
		{
			_socket.Close();
		}
	}

	/// <summary>
	/// BeginRead callback. It claims the first free slot, ends the read into it, and copies the
	/// bytes out of the shared readBuffer before issuing the next read, so a new read cannot
	/// overwrite data that has not been processed. If all thirty slots are still waiting, it shows
	/// a message and closes the socket instead of reading again.
	/// </summary>
	private void DoRead(System.IAsyncResult ar)
	{
		arxxx = ar;
		bool flag = false;
		for (int i = 0; i < velvevelPacket.Length; i++)
		{
			if (!velvevelPacket[i].active)
			{
				velvevelPacket[i].active = true;
				// If EndRead throws, the slot is released and no new read is started, so receiving
				// stops on this connection.
				try { velvevelPacket[i].BytesRead = _socket.GetStream().EndRead(ar); } catch { velvevelPacket[i].active = false; return; }
				velvevelPacket[i].readBuffer = new byte[velvevelPacket[i].BytesRead];
				System.Buffer.BlockCopy(readBuffer, 0, velvevelPacket[i].readBuffer, 0, velvevelPacket[i].BytesRead);
				flag = true;
				break;
			}
		}
		if (!flag)
		{
			print("khong tim duoc slot trong???" + velvevelPacket.Length);
			try
			{
				// Message 431 is shown if possible; any failure while showing it is ignored, so
				// the socket still closes.
				Config.duclogintogame.showMess(textGame.arrThongBao[431].msg);
			}
			catch
			{
			}
			_socket.Close();
		}
		else
		{
			_socket.GetStream().BeginRead(readBuffer, 0, maxsizepacket, DoRead, null);
			// Set only after the next read has been issued; newupdatethread checks it to learn
			// that slots are waiting.
			bipbip = true;
		}
	}

	/// <summary>
	/// Logs a slot's size and its text without the byte inversion that doread2 applies; it still
	/// adds the size to packetDaNhan.
	/// </summary>
	private void xulykhongdecode(int idp)
	{
		lastread = idp;
		int bytesRead = velvevelPacket[idp].BytesRead;
		print("So luong :" + bytesRead);
		string text = string.Empty;
		byte[] array = new byte[bytesRead];
		System.Buffer.BlockCopy(velvevelPacket[idp].readBuffer, 0, array, 0, bytesRead);
		string text2 = string.Empty;
		packetDaNhan += bytesRead;
		try
		{
			text = System.Text.Encoding.ASCII.GetString(array, 0, bytesRead - 1);
		}
		catch
		{
			return;
		}
		text2 = System.Text.Encoding.UTF8.GetString(array);
		bytesRead = velvevelPacket[idp].BytesRead;
		print("xu ly :" + text2);
	}

	/// <summary>
	/// Processes one received chunk on the main thread. Before the handshake, it only compares the
	/// whole chunk with the two handshake strings. After the handshake, it inverts every byte,
	/// reassembles messages that span several reads using the lengths in their headers, and hands
	/// complete text to xulyXMLRecv wrapped in one root element. A failed parse is retried by
	/// joining the failed text to the next chunk.
	/// </summary>
	private void doread2(int idp)
	{
		if (!isWelcome)
		{
			int bytesRead = velvevelPacket[idp].BytesRead;
			byte[] array = new byte[bytesRead];
			try
			{
				System.Buffer.BlockCopy(velvevelPacket[idp].readBuffer, 0, array, 0, bytesRead);
			}
			catch
			{
			}
			string @string = System.Text.Encoding.UTF8.GetString(array);
			lastread = idp;
			// The exact text lol starts login: a reconnect login when Config.needreconnect is 1,
			// the normal login otherwise.
			if (@string == "lol")
			{
				Config.connectlailanthumay = 0;
				if (Config.needreconnect == 1)
				{
					isWelcome = true;
					LoginReconnect();
				}
				else
				{
					isWelcome = true;
					testLogin();
				}
			}
			else if (@string == "full")
			{
				closeSocket();
				Config.duclogintogame.showMess(textGame.arrThongBao[430].msg);
			}
			return;
		}
		lastread = idp;
		int bytesRead2 = velvevelPacket[idp].BytesRead;
		string text = string.Empty;
		byte[] array2 = new byte[bytesRead2];
		System.Buffer.BlockCopy(velvevelPacket[idp].readBuffer, 0, array2, 0, bytesRead2);
		packetDaNhan += bytesRead2;
		try
		{
			// Raw, not yet inverted text without its last byte. For a zero-length chunk the count
			// is -1, the call throws, and the chunk is dropped.
			text = System.Text.Encoding.ASCII.GetString(array2, 0, bytesRead2 - 1);
		}
		catch
		{
			return;
		}
		// Every byte is inverted as 255 minus its value, the same transform newsenddata applies
		// when sending. With Config.fixzero set to 1, bytes that become 0 are turned into spaces.
		for (int i = 0; i < bytesRead2; i++)
		{
			array2[i] = (byte)(255 - array2[i]);
			if (Config.fixzero == 1 && array2[i] == 0)
			{
				array2[i] = 32;
			}
		}
		string text2 = System.Text.Encoding.UTF8.GetString(array2);
		bytesRead2 = velvevelPacket[idp].BytesRead;
		// When the inverted text starts and ends with four question marks but the raw text neither
		// starts nor ends with three, the raw text is used instead.
		if (text2.StartsWith("????") && text2.EndsWith("????") && !text.StartsWith("???") && !text.EndsWith("???"))
		{
			text2 = text;
		}
		// After a failed parse, the previous chunk's text is put in front of this one and
		// donePacket is set, which leads to the header-splitting path.
		if (loimeroi == 1)
		{
			text2 = stempthieu + text2;
			stempthieu = string.Empty;
			Config.donePacket = true;
		}
		stempthieu = text2;
		// While a long message is pending, each chunk is appended to packetTemp until packetDaNhan
		// reaches the declared total; the last raw byte is also appended as a character.
		if (!Config.donePacket)
		{
			text2 = packetTemp + string.Empty + text2;
			if (tongPacketSize > packetDaNhan)
			{
				string text3 = System.Text.Encoding.ASCII.GetString(array2, bytesRead2 - 1, 1);
				packetTemp = text2 + text3;
				return;
			}
		}
		else
		{
			// The text is split into frames on _1##@_, and each frame is split again on .,.,. The
			// digits of the part before that marker are summed as declared lengths, and the part
			// after it is kept as payload. Frames without the marker are dropped, as is anything
			// after a second marker.
			string[] array3 = text2.Split(new string[1] { "_1##@_" }, System.StringSplitOptions.None);
			int num = 0;
			text2 = string.Empty;
			for (int j = 0; j < array3.Length; j++)
			{
				if (array3[j] != string.Empty)
				{
					int num2 = 0;
					string[] array4 = array3[j].Split(new string[1] { ".,.,." }, System.StringSplitOptions.None);
					if (array4.Length > 1)
					{
						string value = Regex.Replace(array4[0], "[^0-9]", string.Empty);
						try
						{
							// A header with no digits fails to parse: the chunk is dropped and
							// donePacket is set, so the next chunk starts fresh.
							num2 = int.Parse(value);
						}
						catch
						{
							Config.donePacket = true;
							return;
						}
						num += num2;
						text2 += array4[1];
					}
				}
			}
			// The declared total is larger than this read, so assembly begins. Example: a 100-byte
			// read declaring 250 sets tongPacketSize to 250 with packetDaNhan at 100. A second
			// 100-byte read brings the count to 200 and keeps waiting. A third read of 60 brings
			// it to 260, and the text is parsed.
			if (num > bytesRead2 && loimeroi == 0)
			{
				Config.donePacket = false;
				if (Config.fixkhong == 1)
				{
					string text3 = System.Text.Encoding.ASCII.GetString(array2, bytesRead2 - 1, 1);
					packetTemp = text2 + text3;
				}
				else
				{
					packetTemp = text2;
				}
				tongPacketSize = num;
				return;
			}
		}
		// Complete text resets all assembly state before parsing, so the next chunk starts a new
		// message.
		if (!(text2 == string.Empty))
		{
			packetTemp = string.Empty;
			Config.donePacket = true;
			tongPacketSize = 0;
			packetDaNhan = 0;
			if (array2[0] == 0)
			{
				array2[0] = 1;
			}
			if (array2[1] == 0)
			{
				array2[1] = 1;
			}
			string text4 = string.Empty;
			loimeroi = 0;
			text4 = "<xml>" + text2 + "</xml>";
			// A parse failure sets loimeroi, so the next chunk is joined to this text. loimaylan
			// goes from 0 to 1 to 2 on the first two failures; a third consecutive failure finds
			// it above 1, shows message 444 and discards the text.
			if (xulyXMLRecv(text4) == 1)
			{
				if (loimaylan > 1)
				{
					chatclass.addTextChat(textGame.arrThongBao[444].msg, 1, 5);
					loimaylan = 0;
					loimeroi = 0;
					stempthieu = string.Empty;
					return;
				}
				loimeroi = 1;
				loimaylan++;
			}
			else
			{
				// Any successful parse clears the failure count.
				loimaylan = 0;
			}
		}
	}

	/// <summary>
	/// Returns 1 only when the text is not well-formed XML, and sets loimeroi in that case;
	/// otherwise it returns 0. External resources are not resolved because XmlResolver is null.
	/// Each child of the root is dispatched to xulyDuLieu in document order.
	/// </summary>
	private int xulyXMLRecv(string xxaa)
	{
		myXML = new XmlDocument();
		myXML.XmlResolver = null;
		myXML.PreserveWhitespace = false;
		try
		{
			myXML.LoadXml(xxaa);
		}
		catch (System.Exception)
		{
			loimeroi = 1;
			return 1;
		}
		// With no first child there is nothing to dispatch, so maloi 4 is recorded and 0 is
		// returned.
		if (myXML.FirstChild == null)
		{
			Config.maloi = 4;
			return 0;
		}
		for (int i = 0; i < myXML.DocumentElement.ChildNodes.Count; i++)
		{
			// FirstChild is the wrapper element here, because the text handed in begins with it.
			xulyDuLieu(myXML.FirstChild.ChildNodes[i]);
		}
		return 0;
	}

	private void callLog(string strlog)
	{
		// The text becomes the p query parameter appended to Config.RemoteLoggerURL.
		string url = Config.RemoteLoggerURL + "&p=" + strlog;
		Util.Storage.WWWSend(url);
	}

	/// <summary>
	/// Every frame hands newupdatethread to Loom so it runs on the main thread, where game objects
	/// can be touched.
	/// </summary>
	private void Update()
	{
        Loom.RunAsync(() => {
            Loom.QueueOnMainThread(() => { newupdatethread(); });
        });
    }

    /// <summary>
    /// Processes filled slots only when DoRead has raised bipbip. The flag is cleared before the
    /// scan, so a read that completes during the scan raises it again and is picked up on a later
    /// frame. Each slot is freed right after doread2 returns, which lets DoRead reuse it.
    /// </summary>
    private void newupdatethread()
    {
        if (_socket != null && _socket.Connected && bipbip)
        {
            bipbip = false;
            for (int i = 0; i < velvevelPacket.Length; i++)
            {
                if (velvevelPacket[i].active)
                {
                    int idp = i;
                    doread2(idp);
                    velvevelPacket[idp].active = false;
                }
            }
        }
        // Moves map loading from state 1 to state 2 one frame after state 1 was set.
        if (loadMapstate == 1)
        {
            loadMapstate = 2;
        }
    }

	/// <summary>
	/// Coroutine form of newupdatethread with the same steps; it finishes in a single step.
	/// </summary>
	private IEnumerator newupdate()
	{
		if (_socket != null && _socket.Connected && bipbip)
		{
			bipbip = false;
			int i = 0;
			while (i < velvevelPacket.Length)
			{
				if (velvevelPacket[i].active)
				{
					int idp = i;
					doread2(idp);
					velvevelPacket[idp].active = false;
				}
				i++;
			}
		}
		if (loadMapstate == 1)
		{
			loadMapstate = 2;
		}
		yield break;
	}

	/// <summary>
	/// Routes one XML element by its p attribute to the handler that reads its other attributes.
	/// Elements without attributes, such as text nodes, only set maloi to 5. The keys inac,
	/// cuongno, thunappet and cc are accepted with no action, and any unknown key is echoed into
	/// chat with a key: prefix.
	/// </summary>
	private void xulyDuLieu(XmlNode _xml)
	{
		XmlAttributeCollection attributes = _xml.Attributes;
		if (attributes == null)
		{
			Config.maloi = 5;
			return;
		}
		string text = attributes["p"].Value;
		switch (text)
		{
		// Login-stage reply. With gt 3 and re 1, it finishes a reconnect and sends load-done and
		// reconnect-done; with gt 3 otherwise, it records the map id and loads the MuWorld scene.
		// With gt 1 outside stage 2, it opens character selection and, when mp is present, reads
		// maxPlayer and the account id from its two semicolon-separated numbers, such as 100;7.
		case "-1":
			{
				string value = attributes["gt"].Value;
				if (value == "3")
				{
					if (attributes["re"] != null && attributes["re"].Value == "1")
					{
						print("Reconnect done");
						Config.ducreconnect.reconnectdone();
						sendLoadMapDone();
						sendReconnectDone();
					}
					else
					{
						Config.myMapId = int.Parse(attributes["map"].Value);
						StartCoroutine(NextScene("MuWorld", "LoadingUI", 0));
					}
				}
				else if (value == "1" && Config.stageState != 2)
				{
					StartCoroutine(NextScene("chonnhanvat", null, 0));
					Config.buildList = 1;
					if (attributes["mp"] != null)
					{
						string[] array = attributes["mp"].Value.Split(';');
						Config.maxPlayer = int.Parse(array[0]);
						Config.accuid = int.Parse(array[1]);
					}
				}
				break;
			}
		case "3":
			chonnhanvat.addPlayer(attributes, 0);
			break;
		case "4":
			gamerClass.getUpPlayer(attributes, _xml);
			// CheckLoginFrist keeps polling until the character data has arrived.
			StartCoroutine("CheckLoginFrist");
			break;
		case "5":
			gamerClass.setupMap(attributes);
			break;
		case "effx":
			gamerClass.xulyeff(attributes);
			break;
		case "efix":
			gamerClass.fixEffectFullItems(attributes);
			break;
		case "7":
			gamerClass.meetPlayer(attributes, _xml);
			break;
		case "8":
			gamerClass.meetPlayerMove(attributes);
			break;
		case "9":
			gamerClass.delPlayer(attributes);
			break;
		case "10":
			gamerClass.die(attributes);
			break;
		case "11":
			gamerClass.itemSwith(attributes);
			break;
		case "rqweb":
			Config.ProcessWeb.checkrequestweb(attributes);
			break;
		case "13":
			gamerClass.rebornxxx(attributes);
			break;
		case "24":
			gamerClass.getOpition(attributes);
			break;
		case "rwg":
			guild.showRequestWarGuild(attributes);
			break;
		case "ddnoti":
			guild.showdoidichnotice(attributes);
			break;
		case "50":
			chatclass.showNotice(attributes);
			break;
		case "61":
			gamerClass.showMauMana(attributes);
			break;
		case "90":
			Config.velvevelMonsterClass.monsterAttack(attributes);
			break;
		case "91":
			gamerClass.playerAttack(attributes);
			break;
		case "expI":
			gamerClass.checkBuahomenhlinhtinh(attributes);
			break;
		case "inac":
			break;
		case "cuongno":
			break;
		case "reBuy":
			person.requestBuy(attributes);
			break;
		case "infors":
			Config.rsongame.inforeset(attributes);
			break;
		case "thunappet":
			break;
		case "msg":
			Config.duclogintogame.showMessLogin(attributes);
			break;
		case "91a":
			gamerClass.playerAmini(attributes);
			break;
		case "91c":
			gamerClass.playerAttackNormal(attributes);
			break;
		case "92":
			Config.velvevelMonsterClass.showResultMonsterAttack(attributes, -1);
			break;
		case "92a":
			Config.velvevelMonsterClass.showResultMonsterAttack(attributes, 1);
			break;
		case "rsskill":
			Config.velvevelSkillClass.emptySkill();
			break;
		case "93":
			Config.velvevelMonsterClass.PlayerAttackTrungMonster(attributes);
			break;
		case "98":
			Config.velvevelMonsterClass.monsterMove(attributes);
			break;
		case "98c":
			Config.velvevelMonsterClass.MonsterMoveTele(attributes);
			break;
		case "99":
			Config.velvevelMonsterClass.checkMonsterActive(attributes);
			break;
		case "100":
			chonnhanvat.removeCharacter(attributes);
			break;
		case "sg":
			guild.scoreGuildWar(attributes);
			break;
		case "101noti":
			chonnhanvat.checksetthongbao(attributes);
			break;
		case "rmg":
			guild.removeGuild(attributes);
			break;
		case "uping":
			guild.updatedoidichlienminh(attributes);
			break;
		case "101":
			chonnhanvat.addPlayer(attributes, 1);
			break;
		case "150":
			gamerClass.playerbimatmau(attributes, 0);
			break;
		case "150a":
			gamerClass.playerbimatmau(attributes, 1);
			break;
		case "exdbmess":
			guild.showMess(attributes);
			break;
		case "bdo":
			Config.velvevelItemClass.showNoticeBanDo(attributes);
			break;
		case "ucl":
			gamerClass.updateClass(attributes);
			break;
		case "stbl":
			bloodevent.setupInfo(attributes);
			break;
		case "stcc":
			Config.chaosCastleClass.setupInfo(attributes);
			break;
		case "bomoke":
			gamerClass.bomokeokeoke(attributes);
			break;
		case "boom":
			gamerClass.checkBoom(attributes);
			break;
		case "infmoncc":
			Config.chaosCastleClass.updateMon(attributes);
			break;
		case "blst":
			bloodevent.updateState(attributes);
			break;
		case "infmon":
			bloodevent.quaiquai(attributes);
			break;
		case "show":
			print("Show window");
			break;
		case "xacnhan":
			smenu.xacnhanscript(attributes);
			break;
		case "newmon":
			bloodevent.newmoninfo(attributes);
			break;
		case "bloodCat":
			bloodevent.ShowCat();
			break;
		case "bloodCatMes":
			bloodevent.ShowMesChuaDenGio(attributes);
			break;
		case "bloodEnd":
			bloodevent.bloodEnd();
			break;
		case "twpar":
			chatclass.checkNeedABC(attributes);
			break;
		case "gnoti":
			guild.xulyKickMemDone(attributes);
			break;
		case "vno":
			gamerClass.TaoVuNo(attributes);
			break;
		case "idr":
			gamerClass.addItemsDrop(attributes);
			break;
		case "addItems":
			gamerClass.addItemsForBag(attributes);
			break;
		case "addItems1":
			gamerClass.addItemsForBag1(attributes);
			break;
		case "cc":
			break;
		case "cup":
			gamerClass.someUpdateCharacter(attributes);
			break;
		case "chat":
			gamerClass.chatxxx(attributes);
			break;
		case "chaosGolbin":
			chaosGolbin.openChaosGolbin(attributes);
			break;
		case "ipk":
			gamerClass.showinfopkplayer(attributes);
			break;
		case "sendT":
			smenu.serverSendText(attributes);
			break;
		case "dit":
			gamerClass.removeItemsDrop(attributes);
			break;
		case "exp":
			gamerClass.getupExpPlayer(attributes);
			break;
		case "efe":
			gamerClass.applyEffect(attributes);
			break;
		case "errpt":
			chatclass.addTextChat(textGame.arrThongBao[455].msg + attributes["dt"].Value, 1, 5);
			break;
		case "mdie":
			Config.velvevelMonsterClass.removeMonster(attributes);
			break;
		case "monTeo":
			Config.velvevelMonsterClass.removeMonsterMonTeo(attributes);
			break;
		case "notilogin":
			Config.duclogintogame.dangketnoinotice(attributes);
			break;
		case "noticnv":
			Config.chonnhanvatclass.shownoticechonnhanvat(attributes);
			break;
		case "retct":
			Config.chotroi.sendbanlenchotroi(attributes);
			break;
		case "nm":
			newmmeet(attributes);
			break;
		case "mit":
			gamerClass.getMyItems(attributes);
			// After the item list arrives, the staggered follow-up requests are sent.
			runningGetSome();
			break;
		case "bhm":
			gamerClass.checkBuaHoMenh(attributes);
			break;
		case "nnew":
			newUIByVelvevel.opennoticenew(attributes["td"].Value);
			break;
		case "nthuong":
			Config.nthuongclass.resonnhanthuong(attributes);
			break;
		case "buyctr":
			Config.chotroi.resonchotroi(attributes);
			break;
		case "closenew":
			newUIByVelvevel.closeFocusNewNotice();
			break;
		case "shop":
			gamerClass.getupItemsShop(attributes);
			break;
		case "upgoc":
			gamerClass.upPlayerGoc(attributes);
			break;
		case "AllplayBone":
			gamerClass.AllplayBone(attributes);
			break;
		case "nMove":
			gamerClass.playerMovemove(attributes);
			break;
		case "sMu":
			// The script menu is built only when gamerClass.checkScriptMenu returns false.
			if (!gamerClass.checkScriptMenu(attributes))
			{
				smenu.buildSmenu(attributes);
			}
			break;
		case "gin":
			guild.loadGuild(attributes);
			break;
		case "gno":
			guild.showNotice(attributes);
			break;
		case "gup":
			guild.updateGuildInfo(attributes);
			break;
		case "reenGuild":
			guild.requestEnterGuild(attributes);
			break;
		case "okrecon":
			gamerClass.reconnectNext();
			break;
		case "reQD":
			Config.velvevelQuyetdau.showRequestQuyetDau(attributes);
			break;
		case "okeQD":
			Config.velvevelQuyetdau.okeQuyetDau(attributes);
			break;
		case "sbt":
			gamerClass.addBot(attributes);
			break;
		case "xplv":
			gamerClass.showExpLevelPoint(attributes);
			break;
		case "wh":
			gamerClass.getupItemsWarehouse(attributes);
			break;
		case "reprty":
			partyClass.noticeParty(attributes);
			break;
		case "lparty":
			partyClass.buildListParty(attributes);
			break;
		case "upParty":
			partyClass.updateMemParty(attributes);
			break;
		case "dparty":
			partyClass.deleteParty(attributes);
			break;
		case "reTrade":
			trade.requestTrade(attributes);
			break;
		case "rutItemTrade":
			trade.removeItemTrade(attributes);
			break;
		case "strade":
			trade.showtrade(attributes);
			break;
		case "exitTrade":
			trade.ExitTrade();
			break;
		case "forTrade":
			trade.recvItemsTrade(attributes);
			break;
		case "zenTrade":
			trade.zendTrade(attributes);
			break;
		case "efmon":
			Config.velvevelMonsterClass.effectMonsterSkill(attributes);
			break;
		case "dsl":
			gamerClass.checkDinhSleep(attributes);
			break;
		case "dbt":
			gamerClass.deleteBotmy(attributes);
			break;
		case "xnlm":
			guild.xacnhanlienminh(attributes);
			break;
		case "xndd":
			guild.xacnhandoidich(attributes);
			break;
		case "bipTrade":
			trade.bipTrade(attributes);
			break;
		case "oketrade":
			trade.doneTrade(attributes);
			break;
		case "retsdvk":
			newUIByVelvevel.checksudungvukhiclickdone(attributes);
			break;
		case "nst":
			gamerClass.needStopPlayer(attributes);
			break;
		case "lSkill":
			gamerClass.loadSkill(attributes);
			break;
		case "xoaItems":
			gamerClass.removeItems(attributes);
			break;
		case "updateItems":
			gamerClass.updateItems(attributes);
			break;
		case "hskillEff":
			Config.velvevelSkillClass.showResultHocSkill(attributes);
			break;
		case "qtStatus":
			gamerClass.quatinhStatus(attributes);
			break;
		case "recvBb":
			person.showShopCaNhan(attributes);
			break;
		case "psound":
		{
			int ids = int.Parse(attributes["ids"].Value);
			soundmusic.playSound(ids);
			break;
		}
		case "updoben":
			gamerClass.updatedobenitem(attributes);
			break;
		case "okrs":
			// Calls the in-game reset handler in stage 3 and the character-selection handler
			// otherwise.
			if (Config.stageState == 3)
			{
				Config.rsongame.okchophepreset();
				break;
			}
			Config.uichonnhanvatclass.okchophepreset();
			break;
		case "doben":
			gamerClass.updatedobenitemxxx(attributes);
			break;
		case "qAttack":
			gamerClass.checkQuaTinhAttack(attributes);
			break;
		case "upshop":
			person.updateShopPerson(attributes);
			break;
		case "golbinCheck":
			chaosGolbin.checkInChaosGolbin();
			break;
		case "iChaos":
			chaosGolbin.infoChaos(attributes);
			break;
		case "ppii":
			gamerClass.processPing(attributes);
			break;
		case "thunapnap":
			print("Thu nap pet di :))");
			break;
		case "mba":
			Config.mybanks.showMessGuirut(attributes);
			break;
		case "retbank":
			Config.mybanks.rebankerror(attributes);
			break;
		case "retbankm":
			Config.mybanks.retbankok(attributes);
			break;
		case "infoQd":
			Config.velvevelQuyetdau.infoQD(attributes);
			break;
		case "huyquyetdau":
			Config.velvevelQuyetdau.huyquyetdau();
			break;
		case "ices":
			gamerClass.playerTrungBang(attributes);
			break;
		case "posion":
			gamerClass.trungdocplayermonster(attributes);
			break;
		case "runback":
			gamerClass.runBackPlayer(attributes);
			break;
		case "tele":
			gamerClass.teleport(attributes);
			break;
		case "ccst":
			Config.chaosCastleClass.updatemeState(attributes);
			break;
		default:
			chatclass.addTextChat("key:" + text, 1, 1);
			break;
		}
	}

	/// <summary>
	/// Stores the chosen name in Config before sending type 3, so a later reconnect login can send
	/// it again.
	/// </summary>
	public void sendEnterGame(string tennv)
	{
		Config.tennhanvatdangchoi = tennv;
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 3;
		proObj2.string1 = new byte[System.Text.Encoding.UTF8.GetByteCount(tennv)];
		proObj2.string1 = System.Text.Encoding.UTF8.GetBytes(tennv);
		sendData(proObj2);
	}

	/// <summary>
	/// Runs 2.5 seconds after the character data. If Config.isGetChar is set, it sends load-done
	/// and, half a second later, request 2, unless needSendLoadMapDone is false. Otherwise it sends
	/// request 10 and starts itself again, polling every 2.5 seconds until the flag is set.
	/// </summary>
	public IEnumerator CheckLoginFrist()
	{
		yield return new WaitForSeconds(2.5f);
		if (Config.isGetChar)
		{
			if (!Config.needSendLoadMapDone)
			{
				print("Break");
				yield break;
			}
			Config.dProtocols.sendLoadMapDone();
			yield return new WaitForSeconds(0.5f);
			sendNhan1VaiThu(2);
		}
		else
		{
			sendNhan1VaiThu(10);
			StartCoroutine("CheckLoginFrist");
		}
	}

	public void sendRequestNPC(int idmon)
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 207;
		proObj2.int1 = idmon;
		sendData(proObj2);
	}

	public void selectFoceMonster(int tMon)
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 172;
		proObj2.int1 = tMon;
		sendData(proObj2);
	}

	public void deleteCharacter(string tennv)
	{
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 161;
		print("Ten nv :" + tennv);
		proObj2.string1 = new byte[System.Text.Encoding.UTF8.GetByteCount(tennv)];
		proObj2.string1 = System.Text.Encoding.UTF8.GetBytes(tennv);
		sendData(proObj2);
	}

	/// <summary>
	/// Class codes 0 to 6 map to multiples of 16, so 3 becomes 48; any other value is sent as 0.
	/// </summary>
	public void sendTaoNhanVat(string tennv, int incl)
	{
		int num = 0;
		switch (incl)
		{
		case 0:
			num = 0;
			break;
		case 1:
			num = 16;
			break;
		case 2:
			num = 32;
			break;
		case 3:
			num = 48;
			break;
		case 4:
			num = 64;
			break;
		case 5:
			num = 80;
			break;
		case 6:
			num = 96;
			break;
		}
		proObj proObj2 = default(proObj);
		proObj2.head = 209;
		proObj2.type = 162;
		proObj2.string1 = new byte[System.Text.Encoding.UTF8.GetByteCount(tennv)];
		proObj2.string1 = System.Text.Encoding.UTF8.GetBytes(tennv);
		proObj2.int1 = num;
		sendData(proObj2);
	}

	/// <summary>
	/// Writes the text plus a carriage return through a new StreamWriter, without packet framing or
	/// byte inversion.
	/// </summary>
	private void sendMess(string data)
	{
		StreamWriter streamWriter = new StreamWriter(_socket.GetStream());
		streamWriter.Write(data + '\r');
		streamWriter.Flush();
	}

	private void msg()
	{
		UnityEngine.Debug.Log("String nhan:" + readData);
	}

	/// <summary>
	/// Queues serialization onto the main thread through Loom, so the packet is built and written
	/// later, not before this method returns.
	/// </summary>
	public void sendData(proObj obj)
    {
        Loom.RunAsync(() => {
            Loom.QueueOnMainThread(() => { newsenddata(obj); });
        });
    }

    /// <summary>
    /// Builds and writes one packet. Bytes 0 and 3 hold head and type, and bytes 1 and 2 hold the
    /// total length. The case for each type writes fields from offset 4 and sets num to the end of
    /// the payload; types with no case keep num at 6 and carry no fields. Four zero bytes and a
    /// 16-bit counter follow the payload, so every packet is num + 6 bytes long. A write failure
    /// shows the disconnect screen instead of throwing.
    /// </summary>
    private void newsenddata(proObj obj)
	{
		mPacketTemp = new byte[4096];
		mPacket = new byte[4096];
		mPacket[0] = obj.head;
		mPacket[1] = 0;
		mPacket[2] = 0;
		mPacket[3] = obj.type;
		int num = 6;
		switch (obj.type)
		{
		case 1:
		{
			// Account and password are UTF-8 encoded into zero-filled 20-byte fields at offsets 6
			// and 28. Device, flag and language bytes follow, and a 0 at offset 51 marks a normal
			// login.
			string text = Config.taikhoangame;
			string text2 = Config.matkhaugame;
			byte[] array = new byte[20];
			byte[] array2 = new byte[20];
			encoding.GetBytes(text2, 0, text2.Length, array2, 0);
			encoding.GetBytes(text, 0, text.Length, array, 0);
			System.Buffer.BlockCopy(array, 0, mPacket, 6, 20);
			System.Buffer.BlockCopy(array2, 0, mPacket, 28, 20);
			mPacket[48] = (byte)Config.devicesos;
			mPacket[49] = (byte)Config.isgialap;
			mPacket[50] = (byte)Config.ngonngu;
			mPacket[51] = 0;
			num = 52;
			break;
		}
		case 6:
		{
			byte[] array3 = new byte[20];
			byte[] array4 = new byte[20];
			encoding.GetBytes(Config.matkhaugame, 0, Config.matkhaugame.Length, array4, 0);
			encoding.GetBytes(Config.taikhoangame, 0, Config.taikhoangame.Length, array3, 0);
			System.Buffer.BlockCopy(array3, 0, mPacket, 6, 20);
			System.Buffer.BlockCopy(array4, 0, mPacket, 28, 20);
			mPacket[48] = (byte)Config.devicesos;
			mPacket[49] = (byte)Config.isgialap;
			mPacket[50] = (byte)Config.ngonngu;
			mPacket[51] = 1;
			// Character name at offset 52; byte 51 is 1 for a reconnect login.
			System.Buffer.BlockCopy(obj.string1, 0, mPacket, 52, obj.string1.Length);
			num = 100;
			break;
		}
		case 3:
			System.Buffer.BlockCopy(obj.string1, 0, mPacket, 6, obj.string1.Length);
			num = 26;
			break;
		case 36:
			// Ping layout: int2 as one byte at offset 4, int1 as a big-endian 16-bit value at
			// offset 6.
			mPacket[4] = (byte)obj.int2;
			System.Buffer.BlockCopy(convertIntToByte(obj.int1), 0, mPacket, 6, 2);
			num = 10;
			break;
		case 5:
			print("Move to map :" + obj.int1);
			mPacket[4] = (byte)obj.int1;
			num = 6;
			break;
		case 208:
			mPacket[4] = (byte)obj.int1;
			num = 6;
			break;
		case 24:
			mPacket[4] = (byte)obj.int1;
			num = 6;
			break;
		case 25:
			mPacket[4] = (byte)obj.int1;
			num = 6;
			break;
		case 32:
			mPacket[4] = (byte)obj.int2;
			System.Buffer.BlockCopy(convertIntToByte(obj.int1), 0, mPacket, 6, 2);
			num = 10;
			break;
		case 34:
			mPacket[4] = (byte)obj.int1;
			num = 10;
			break;
		case 220:
			mPacket[4] = (byte)obj.int1;
			num = 6;
			break;
		case 41:
			mPacket[4] = (byte)obj.int1;
			mPacket[5] = (byte)obj.int2;
			num = 6;
			break;
		case 170:
			mPacket[4] = (byte)obj.int1;
			num = 6;
			break;
		case 48:
			mPacket[4] = (byte)obj.int1;
			mPacket[5] = (byte)obj.int2;
			mPacket[6] = (byte)obj.int4;
			System.Buffer.BlockCopy(convertIntToByte(obj.int3), 0, mPacket, 7, 2);
			num = 10;
			break;
		case 246:
			System.Buffer.BlockCopy(convertIntToByte(obj.int1), 0, mPacket, 4, 2);
			System.Buffer.BlockCopy(convertIntToByte(obj.int2), 0, mPacket, 8, 2);
			num = 10;
			break;
		case 161:
			System.Buffer.BlockCopy(obj.string1, 0, mPacket, 6, obj.string1.Length);
			num = 26;
			break;
		case 162:
			mPacket[4] = 0;
			mPacket[4] = (byte)obj.int1;
			System.Buffer.BlockCopy(obj.string1, 0, mPacket, 8, obj.string1.Length);
			num = 24;
			break;
		case 163:
			System.Buffer.BlockCopy(convertIntToByte(obj.int1), 0, mPacket, 4, 2);
			mPacket[6] = (byte)obj.int2;
			num = 8;
			break;
		case 164:
			mPacket[6] = (byte)obj.int1;
			num = 8;
			break;
		case 165:
			mPacket[4] = (byte)obj.int1;
			mPacket[6] = (byte)obj.int2;
			num = 8;
			break;
		case 166:
			mPacket[6] = (byte)obj.int1;
			num = 8;
			break;
		case 167:
			mPacket[4] = (byte)obj.int1;
			mPacket[5] = (byte)obj.int2;
			num = 6;
			break;
		case 169:
			// Skill and angle go out as 16-bit values, clickmon at offset 16 and sttSkill as one
			// byte at offset 21; the payload ends at 30.
			System.Buffer.BlockCopy(convertIntToByte(obj.int1), 0, mPacket, 4, 2);
			System.Buffer.BlockCopy(convertIntToByte(obj.int2), 0, mPacket, 8, 2);
			System.Buffer.BlockCopy(convertIntToByte(obj.int3), 0, mPacket, 12, 2);
			System.Buffer.BlockCopy(convertIntToByte(obj.int6), 0, mPacket, 16, 2);
			mPacket[21] = (byte)obj.int7;
			num = 30;
			break;
		case 221:
			System.Buffer.BlockCopy(convertIntToByte(obj.int1), 0, mPacket, 4, 2);
			System.Buffer.BlockCopy(convertIntToByte(obj.int4), 0, mPacket, 6, 2);
			num = 30;
			break;
		case 175:
			// Angle and clicked monster as 16 bits, three single-byte fields at offsets 20 to 22,
			// then the x and z positions at offsets 30 and 34.
			System.Buffer.BlockCopy(convertIntToByte(obj.int1), 0, mPacket, 4, 2);
			System.Buffer.BlockCopy(convertIntToByte(obj.int3), 0, mPacket, 12, 2);
			System.Buffer.BlockCopy(convertIntToByte(obj.int6), 0, mPacket, 16, 2);
			mPacket[20] = (byte)obj.int8;
			mPacket[21] = (byte)obj.int2;
			mPacket[22] = (byte)obj.int7;
			System.Buffer.BlockCopy(convertIntToByte(obj.int4), 0, mPacket, 30, 2);
			System.Buffer.BlockCopy(convertIntToByte(obj.int5), 0, mPacket, 34, 2);
			num = 36;
			break;
		case 172:
			System.Buffer.BlockCopy(convertIntToByte(obj.int1), 0, mPacket, 4, 2);
			num = 6;
			break;
		case 173:
			System.Buffer.BlockCopy(convertIntToByte(obj.int1), 0, mPacket, 4, 2);
			System.Buffer.BlockCopy(convertIntToByte(obj.int4), 0, mPacket, 6, 2);
			mPacket[8] = (byte)obj.int3;
			num = 10;
			break;
		case 193:
			System.Buffer.BlockCopy(convertIntToByte(obj.int1), 0, mPacket, 4, 2);
			System.Buffer.BlockCopy(convertIntToByte(obj.int2), 0, mPacket, 8, 2);
			num = 10;
			break;
		case 23:
			System.Buffer.BlockCopy(convertIntToByte(obj.int1), 0, mPacket, 4, 2);
			System.Buffer.BlockCopy(convertIntToByte(obj.int2), 0, mPacket, 8, 2);
			num = 10;
			break;
		case 29:
			System.Buffer.BlockCopy(convertIntToByte(obj.int1), 0, mPacket, 4, 2);
			num = 10;
			break;
		case 194:
		{
			System.Buffer.BlockCopy(convertIntToByte(obj.int1), 0, mPacket, 4, 2);
			System.Buffer.BlockCopy(convertIntToByte(obj.int2), 0, mPacket, 6, 2);
			System.Buffer.BlockCopy(convertIntToByte(obj.int3), 0, mPacket, 8, 2);
			System.Buffer.BlockCopy(convertIntToByte(obj.int4), 0, mPacket, 10, 2);
			System.Buffer.BlockCopy(convertIntToByte(obj.int5), 0, mPacket, 12, 2);
			System.Buffer.BlockCopy(convertIntToByte(obj.int6), 0, mPacket, 14, 2);
			// Variable layout: six 16-bit values at offsets 4 to 15, the byte-array length at 16,
			// its bytes from 18, two bytes left at zero, then the path text. With a 3-byte array
			// and a 2-byte path, the array fills 18 to 20, the path fills 23 to 24, and num is 18
			// + 3 + 2 + 2 = 25.
			int num2 = obj.bytear.Length;
			System.Buffer.BlockCopy(convertIntToByte(num2), 0, mPacket, 16, 2);
			System.Buffer.BlockCopy(obj.bytear, 0, mPacket, 18, num2);
			System.Buffer.BlockCopy(obj.string1, 0, mPacket, 18 + num2 + 2, obj.string1.Length);
			num = 18 + num2 + obj.string1.Length + 2;
			break;
		}
		case 195:
			System.Buffer.BlockCopy(convertIntToByte(obj.int1), 0, mPacket, 6, 4);
			System.Buffer.BlockCopy(convertIntToByte(obj.int2), 0, mPacket, 10, 2);
			mPacket[12] = (byte)obj.int3;
			mPacket[14] = (byte)obj.int4;
			num = 16;
			break;
		case 168:
			mPacket[5] = (byte)obj.int2;
			mPacket[4] = (byte)obj.int3;
			System.Buffer.BlockCopy(convertIntToByte(obj.int1), 0, mPacket, 6, 4);
			num = 12;
			break;
		case 196:
			System.Buffer.BlockCopy(convertIntToByte(obj.int1), 0, mPacket, 6, 4);
			num = 12;
			break;
		case 202:
			System.Buffer.BlockCopy(convertIntToByte(obj.int1), 0, mPacket, 6, 2);
			num = 10;
			break;
		case 212:
			System.Buffer.BlockCopy(convertIntToByte(obj.int1), 0, mPacket, 6, 2);
			System.Buffer.BlockCopy(convertIntToByte(obj.int2), 0, mPacket, 8, 2);
			System.Buffer.BlockCopy(convertIntToByte(obj.int3), 0, mPacket, 10, 2);
			System.Buffer.BlockCopy(convertIntToByte(obj.int4), 0, mPacket, 12, 2);
			System.Buffer.BlockCopy(convertIntToByte(obj.int5), 0, mPacket, 14, 2);
			System.Buffer.BlockCopy(convertIntToByte(obj.int6), 0, mPacket, 16, 2);
			mPacket[20] = (byte)obj.int7;
			num = 22;
			break;
		case 213:
			mPacket[4] = (byte)obj.int1;
			num = 6;
			break;
		case 199:
			System.Buffer.BlockCopy(convertIntToByte(obj.int1), 0, mPacket, 6, 2);
			num = 10;
			break;
		case 200:
			System.Buffer.BlockCopy(convertIntToByte(obj.int1), 0, mPacket, 4, 2);
			num = 10;
			break;
		case 201:
			System.Buffer.BlockCopy(convertIntToByte(obj.int1), 0, mPacket, 4, 2);
			num = 10;
			break;
		case 207:
			System.Buffer.BlockCopy(convertIntToByte(obj.int1), 0, mPacket, 4, 2);
			num = 6;
			break;
		case 203:
			System.Buffer.BlockCopy(obj.string1, 0, mPacket, 7, obj.string1.Length);
			num = 7 + obj.string1.Length + 2;
			break;
		case 204:
		{
			mPacket[4] = (byte)obj.int1;
			// With a recipient name, the name starts at offset 7 and the message at 20; without
			// one, the message starts at 7. In both cases num leaves two bytes after the text.
			if (obj.string2 != null)
			{
				print("String 2 la aiai !=null");
				System.Buffer.BlockCopy(obj.string2, 0, mPacket, 7, obj.string2.Length);
				System.Buffer.BlockCopy(obj.string1, 0, mPacket, 20, obj.string1.Length);
				num = 20 + obj.string1.Length + 2;
			}
			else
			{
				print("Chi send chat only");
				System.Buffer.BlockCopy(obj.string1, 0, mPacket, 7, obj.string1.Length);
				num = 7 + obj.string1.Length + 2;
			}
			break;
		}
		case 40:
			mPacket[4] = (byte)obj.int1;
			num = 6;
			break;
		case 19:
			System.Buffer.BlockCopy(convertIntToByte(obj.int1), 0, mPacket, 6, 2);
			num = 10;
			break;
		case 222:
			System.Buffer.BlockCopy(convertIntToByte(obj.int1), 0, mPacket, 4, 2);
			System.Buffer.BlockCopy(convertIntToByte(obj.int2), 0, mPacket, 6, 2);
			num = 10;
			break;
		case 225:
			System.Buffer.BlockCopy(convertIntToByte(obj.int1), 0, mPacket, 4, 2);
			System.Buffer.BlockCopy(convertIntToByte(obj.int2), 0, mPacket, 8, 2);
			num = 10;
			break;
		case 30:
			System.Buffer.BlockCopy(convertIntToByte(obj.int1), 0, mPacket, 4, 2);
			System.Buffer.BlockCopy(convertIntToByte(obj.int2), 0, mPacket, 8, 2);
			mPacket[10] = (byte)obj.int3;
			num = 12;
			break;
		case 236:
			System.Buffer.BlockCopy(convertIntToByte(obj.int1), 0, mPacket, 4, 2);
			mPacket[10] = (byte)obj.int2;
			num = 14;
			break;
		case 238:
			System.Buffer.BlockCopy(convertIntToByte(obj.int1), 0, mPacket, 4, 2);
			num = 6;
			break;
		case 224:
			mPacket[4] = (byte)obj.int1;
			System.Buffer.BlockCopy(convertIntToByte(obj.int2), 0, mPacket, 5, 2);
			num = 10;
			break;
		case 247:
			System.Buffer.BlockCopy(convertIntToByte(obj.int1), 0, mPacket, 6, 2);
			num = 10;
			break;
		case 26:
			// The layout depends on int2: 1 puts int1 at offset 5 and int3 as 16 bits at offset 6;
			// anything else puts int1 and int3 as single bytes at offsets 8 and 9.
			mPacket[4] = (byte)obj.int2;
			if (obj.int2 == 1)
			{
				mPacket[5] = (byte)obj.int1;
				System.Buffer.BlockCopy(convertIntToByte(obj.int3), 0, mPacket, 6, 2);
			}
			else
			{
				mPacket[8] = (byte)obj.int1;
				mPacket[9] = (byte)obj.int3;
			}
			num = 10;
			break;
		case 18:
			System.Buffer.BlockCopy(obj.string1, 0, mPacket, 6, obj.string1.Length);
			num = 20;
			break;
		case 248:
			mPacket[4] = (byte)obj.int1;
			System.Buffer.BlockCopy(convertIntToByte(obj.int2), 0, mPacket, 6, 2);
			num = 10;
			break;
		case 249:
			mPacket[4] = (byte)obj.int1;
			System.Buffer.BlockCopy(convertIntToByte(obj.int2), 0, mPacket, 6, 2);
			num = 10;
			break;
		case 250:
			System.Buffer.BlockCopy(convertIntToByte(obj.int1), 0, mPacket, 4, 2);
			mPacket[8] = (byte)obj.int2;
			num = 10;
			break;
		case 240:
			System.Buffer.BlockCopy(convertIntToByte(obj.int1), 0, mPacket, 4, 2);
			mPacket[10] = (byte)obj.int2;
			num = 12;
			break;
		case 252:
			System.Buffer.BlockCopy(convertIntToByte(obj.int1), 0, mPacket, 4, 2);
			mPacket[10] = (byte)obj.int2;
			num = 12;
			break;
		case 192:
			System.Buffer.BlockCopy(convertIntToByte(obj.int1), 0, mPacket, 4, 2);
			num = 8;
			break;
		case 180:
			System.Buffer.BlockCopy(convertIntToByte(obj.int1), 0, mPacket, 4, 4);
			mPacket[10] = (byte)obj.int2;
			num = 12;
			break;
		case 183:
			System.Buffer.BlockCopy(convertIntToByte(obj.int1), 0, mPacket, 4, 4);
			mPacket[10] = (byte)obj.int2;
			num = 12;
			break;
		}
		// Counter values run from 1 to 60001: the counter is reset only after it passes 60000,
		// then incremented.
		if (npacksend > 60000)
		{
			npacksend = 0;
		}
		npacksend++;
		mPacket[num] = 0;
		mPacket[num + 1] = 0;
		mPacket[num + 2] = 0;
		mPacket[num + 3] = 0;
		System.Buffer.BlockCopy(convertIntToByte(npacksend), 0, mPacket, num + 4, 2);
		// The length includes the six trailer bytes; for a type with num 6 the length is 12,
		// written big-endian as 00 0C.
		short value = (short)(num + 6);
		System.Buffer.BlockCopy(convertIntToByte(value), 0, mPacket, 1, 2);
		// Header, payload and trailer are all inverted as 255 minus each byte, the transform
		// doread2 reverses on receipt; 12 becomes 243.
		for (int i = 0; i < num + 6; i++)
		{
			mPacket[i] = (byte)(255 - mPacket[i]);
		}
		try
		{
			StreamWriter theWriter = new StreamWriter(_socket.GetStream());
			NetworkStream theStream = _socket.GetStream();
			theStream.Write(mPacket, 0, num + 6);
		}
		catch
		{
			disconnectfromserver.showDisconnect();
		}
	}

	/// <summary>
	/// Returns the int's BitConverter bytes with each pair swapped. On a little-endian machine, 300
	/// gives 2C 01 00 00, which is swapped to 01 2C 00 00, so copying two bytes sends the low 16
	/// bits high byte first. Copying four bytes sends each 16-bit half that way, low half first:
	/// 70000 gives 11 70 00 01.
	/// </summary>
	private byte[] convertIntToByte(int value)
	{
		byte[] bytes = System.BitConverter.GetBytes(value);
		byte[] array = new byte[bytes.Length];
		for (int i = 0; i < bytes.Length; i += 2)
		{
			array[i] = bytes[i + 1];
			array[i + 1] = bytes[i];
		}
		return array;
	}

	/// <summary>
	/// Takes a semicolon-separated list of player indexes from dt and, only in stage 3, fetches
	/// each one through callMeet.
	/// </summary>
	public void newmmeet(System.Xml.XmlAttributeCollection xxx)
	{
		if (xxx["dt"].Value != string.Empty)
		{
			string[] dt = xxx["dt"].Value.Split(';');
			if (Config.stageState == 3)
			{
				StartCoroutine(callMeet(dt));
			}
		}
	}

	/// <summary>
	/// Requests one player every 0.2 seconds. Empty entries and indexes outside 0 to
	/// Config.maxPlayer - 1 are skipped without a wait. The stage is checked only once, at the
	/// start.
	/// </summary>
	private IEnumerator callMeet(string[] dt)
	{
		if (Config.stageState != 3)
		{
			yield break;
		}
		int i = 0;
		while (i < dt.Length)
		{
			if (dt[i] != string.Empty)
			{
				int num = int.Parse(dt[i]);
				if (num >= 0 && num < Config.maxPlayer)
				{
					Config.dProtocols.getPlayerToMeet(num, 0);
					yield return new WaitForSeconds(0.2f);
				}
			}
			i++;
		}
	}

	public void loadMyGuild()
	{
		StartCoroutine("LoadGuildImageNow");
	}

	/// <summary>
	/// Downloads the guild logo, whose address is built from Config.linkprocessurl and the player's
	/// guild name, into a 64 by 64 texture and hands it to guild. Nothing happens for an empty
	/// guild name or a download error.
	/// </summary>
	private IEnumerator LoadGuildImageNow()
	{
		if (myPlayerStruct._pObject.guild != string.Empty)
		{
			Texture2D xtext = new Texture2D(64, 64);
			string url = Config.linkprocessurl + "/img/guild/glogo_" + myPlayerStruct._pObject.guild + ".png";
			WWW www = new WWW(url);
			yield return www;
			if (www.error != null)
			{
				yield break;
			}
			www.LoadImageIntoTexture(xtext);
			www.Dispose();
			guild.setImageToLogoGuild(xtext);
		}
	}

	public void createLogoGuild()
	{
		StartCoroutine("sendGuildLogo");
	}

	/// <summary>
	/// Waits for the request to guild.stringurl to finish, then reloads the guild panel image
	/// regardless of the result.
	/// </summary>
	private IEnumerator sendGuildLogo()
	{
		WWW _wf = new WWW(guild.stringurl);
		yield return _wf;
		guild.loadImageGuildForGuildPanel();
	}

	/// <summary>
	/// Sets up the shared receive buffers, the thirty slots and empty assembly state before any
	/// instance exists.
	/// </summary>
	static protocols() {
		maxsizepacket = 96000;
		readBuffer = new byte[maxsizepacket];
		data = new byte[maxsizepacket];
		receiveMsg = string.Empty;
		packetDaNhan = 0;
		nhanve = 0;
		tongPacketSize = 0;
		packetTemp = string.Empty;
		xmlToken = string.Empty;
		bipbip = false;
		velvevelPacket = new myPacketList[30];
		stempthieu = string.Empty;
		lastread = 0;
		loimeroi = 0;
		loadMapstate = 0;
		maptoload = -1;
	}
}
