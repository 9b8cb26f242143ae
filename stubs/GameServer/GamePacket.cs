// Stand-in for the game server: the wire format of the game protocol, as protocols.newsenddata
// writes it and protocols.doread2/xulyXMLRecv read it.
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Text;

namespace GameServer
{
    public static class GamePacket
    {
        public const byte Head = 209;

        // One client packet: head 209, length (two bytes, high first), type, fields, four zero
        // bytes and a counter; every byte sent as 255 - b. Returns it decoded, or null at the end
        // of the stream.
        public static byte[] Read(Stream stream)
        {
            byte[] head = new byte[3];
            if (!ReadFully(stream, head, 0, 3))
            {
                return null;
            }
            Invert(head, 0, 3);
            int length = (head[1] << 8) | head[2];
            if (head[0] != Head || length < 10)
            {
                throw new InvalidDataException("not a game packet");
            }
            byte[] packet = new byte[length];
            System.Buffer.BlockCopy(head, 0, packet, 0, 3);
            if (!ReadFully(stream, packet, 3, length - 3))
            {
                return null;
            }
            Invert(packet, 3, length - 3);
            return packet;
        }

        // convertIntToByte swaps each byte pair, so a two-byte field comes high byte first.
        public static int Short(byte[] p, int offset)
        {
            return (p[offset] << 8) | p[offset + 1];
        }

        // A zero-padded UTF-8 field.
        public static string Text(byte[] p, int offset, int size)
        {
            int end = offset;
            while (end < offset + size && end < p.Length && p[end] != 0)
            {
                end++;
            }
            return Encoding.UTF8.GetString(p, offset, end - offset);
        }

        // <x p="P" name="value" .../>; attributes come as name, value pairs.
        public static string Element(string p, params object[] attributes)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<x p=\"").Append(SecurityElement.Escape(p)).Append('"');
            for (int i = 0; i + 1 < attributes.Length; i += 2)
            {
                sb.Append(' ').Append(attributes[i]).Append("=\"").Append(SecurityElement.Escape(attributes[i + 1].ToString())).Append('"');
            }
            return sb.Append("/>").ToString();
        }

        // Each element is a piece LENGTH.,.,.PAYLOAD followed by _1##@_, LENGTH counting the
        // payload's UTF-8 bytes; the whole text goes out with every byte inverted.
        public static byte[] Encode(IList<string> elements)
        {
            StringBuilder sb = new StringBuilder();
            foreach (string e in elements)
            {
                sb.Append(Encoding.UTF8.GetByteCount(e)).Append(".,.,.").Append(e).Append("_1##@_");
            }
            byte[] bytes = Encoding.UTF8.GetBytes(sb.ToString());
            Invert(bytes, 0, bytes.Length);
            return bytes;
        }

        public static void Invert(byte[] b, int offset, int count)
        {
            for (int i = offset; i < offset + count; i++)
            {
                b[i] = (byte)(255 - b[i]);
            }
        }

        private static bool ReadFully(Stream stream, byte[] b, int offset, int count)
        {
            while (count > 0)
            {
                int n = stream.Read(b, offset, count);
                if (n <= 0)
                {
                    return false;
                }
                offset += n;
                count -= n;
            }
            return true;
        }
    }
}
