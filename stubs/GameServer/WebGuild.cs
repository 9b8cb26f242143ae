// Stand-in for the game's web site: guild logos. createpng.php?gid=NAME&data=... (guild.stringurl) makes
// the 8x8 logo of a guild that exists from its 64 painted cells (column by column, each the palette slot
// plus one; slot 0 is no colour) as a PNG, served as img/guild/glogo_NAME.png.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace GameServer
{
    public class WebGuild
    {
        // The palette of guild.install, slots 1 to 15.
        static readonly string[] Palette = "000000;999999;FFFFFF;FF0000;FF9900;FFFF00;66FF00;33FF00;00FF66;00FFFF;00CCFF;0000FF;9900FF;FF00FF;FF3366".Split(';');
        static uint[] crcTable;

        public WebSite Site;

        public static void Start(WebSite site)
        {
            WebGuild guilds = new WebGuild { Site = site };
            site.Http.Routes["/createpng.php"] = guilds.CreatePng;
        }

        PageReply CreatePng(PageRequest q)
        {
            Guild g = Site.Server.State.FindGuild(q.Get("gid") ?? string.Empty);
            string[] cells = (q.Get("data") ?? string.Empty).TrimEnd(',').Split(',');
            if (g == null) return PageReply.Error(404, "No such guild");
            if (cells.Length != 64) return PageReply.Error(400, "The logo has 64 cells");
            byte[] rgba = new byte[8 * 8 * 4];
            for (int i = 0; i < 64; i++)
            {
                int slot;
                if (!int.TryParse(cells[i], out slot) || slot < 1 || slot > Palette.Length + 1) return PageReply.Error(400, "Bad cell " + cells[i]);
                if (slot == 1) continue;
                int at = ((i % 8) * 8 + i / 8) * 4;
                for (int k = 0; k < 3; k++) rgba[at + k] = Convert.ToByte(Palette[slot - 2].Substring(k * 2, 2), 16);
                rgba[at + 3] = 255;
            }
            g.Logo = Png(8, 8, rgba);
            string name = g.Name;
            Site.Http.Routes["/img/guild/glogo_" + name + ".png"] = delegate (PageRequest r)
            {
                Guild now = Site.Server.State.FindGuild(name);
                return now == null || now.Logo == null ? PageReply.Error(404, "No logo") : new PageReply { ContentType = "image/png", Body = now.Logo };
            };
            return PageReply.Text("ok");
        }

        // An RGBA PNG: the signature, IHDR, one zlib IDAT (each row after a 0 filter byte), IEND.
        static byte[] Png(int w, int h, byte[] rgba)
        {
            MemoryStream raw = new MemoryStream();
            using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                for (int y = 0; y < h; y++)
                {
                    z.WriteByte(0);
                    z.Write(rgba, y * w * 4, w * 4);
                }
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] head = new byte[13];
            BigEndian(head, 0, (uint)w);
            BigEndian(head, 4, (uint)h);
            head[8] = 8;
            head[9] = 6;
            Chunk(png, "IHDR", head);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] b = new byte[data.Length + 12];
            BigEndian(b, 0, (uint)data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, b, 4);
            Buffer.BlockCopy(data, 0, b, 8, data.Length);
            BigEndian(b, b.Length - 4, Crc(b, 4, data.Length + 4));
            s.Write(b, 0, b.Length);
        }

        static void BigEndian(byte[] b, int at, uint v)
        {
            b[at] = (byte)(v >> 24);
            b[at + 1] = (byte)(v >> 16);
            b[at + 2] = (byte)(v >> 8);
            b[at + 3] = (byte)v;
        }

        // CRC-32 (polynomial 0xEDB88320) over the chunk's type and data.
        static uint Crc(byte[] b, int offset, int count)
        {
            if (crcTable == null)
            {
                uint[] t = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                    t[n] = c;
                }
                crcTable = t;
            }
            uint crc = 0xFFFFFFFF;
            for (int i = offset; i < offset + count; i++) crc = crcTable[(crc ^ b[i]) & 0xFF] ^ (crc >> 8);
            return crc ^ 0xFFFFFFFF;
        }
    }
}
