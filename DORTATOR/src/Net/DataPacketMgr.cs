/*
 * Splits a TCP byte stream into text messages ending in EndFlag, with one instance per socket. The
 * owner starts a receive into DataBuffer, then passes the byte count to getData. getData decodes
 * the bytes, adds them to the pending text in sb and returns everything up to and including the
 * first EndFlag, keeping the rest. Calling getData(0) returns further complete messages already
 * pending. Static helpers convert strings to and from UTF-8 for sending.
 */
using System;
using System.Text;
using System.Net.Sockets;

namespace DORTATOR.Net
{
    class DataPacketMgr
    {
        public const int BUFFER_SIZE = 1024;
        public const string EndFlag = "</DATA>";
        /// <summary>
        /// Filled by each receive and read by the next getData, so getData must run before the next
        /// receive into this buffer is posted.
        /// </summary>
        private byte[] dataBuffer = new byte[BUFFER_SIZE];
        private Socket m_currentSocket;
        private int m_clientNumber;
        private StringBuilder sb ;
        // Keeps the bytes of a character split across two reads until its rest arrives.
        private Decoder decoder = Encoding.UTF8.GetDecoder();

        public DataPacketMgr(Socket socket) {
            m_currentSocket = socket;
            m_clientNumber = 0;
            sb = new StringBuilder();
        }
        public DataPacketMgr(Socket socket, int clientNumber) {
            m_currentSocket = socket;
            m_clientNumber = clientNumber;
            sb = new StringBuilder();
        }

        public Socket CurrentSocket
        {
            get
            {
                return m_currentSocket;
            }
        }

        public int ClientNumber {
            get {
                return m_clientNumber;
            }
        }
        public byte[] DataBuffer {
            get {
                return dataBuffer;
            }
        }

        public static byte[] GetBytes(string msg)
        {
            return Encoding.UTF8.GetBytes(msg);
        }

        public static string GetString(byte[] buffer,int len)
        {
            return Encoding.UTF8.GetString(buffer, 0, len);
        }


        public static string ToBase64String(string msg)
        {
            return msg;
        }

        public static string FromBase64String(string msg)
        {
            return msg;
        }

        /// <summary>
        /// 判断是否一条完整的消息,如果是返回消息,否则返回空字符串
        /// </summary>
        /// <param name="iRx"></param>
        /// <returns></returns>
        public string getData(int iRx)
        {

            string s,s1, s2;

            int pos = 0;

            // The stateful decoder keeps a character split across reads intact; with iRx 0 it
            // decodes nothing, so only the pending text is searched.
            char[] chars = new char[decoder.GetCharCount(dataBuffer, 0, iRx)];
            string received = new string(chars, 0, decoder.GetChars(dataBuffer, 0, iRx, chars, 0));


            sb.Append(received);
            s = FromBase64String(sb.ToString());
            
            
            pos = s.IndexOf(EndFlag);
            //如果没有找到,则返回
            if (pos < 0) return string.Empty;

            
            // For pending "a</DATA>b", pos goes from 1 to 8, giving s1 "a</DATA>" and s2 "b".
            pos += EndFlag.Length;


            ///将剩余部分保留在sb中
            s1 = s.Substring(0, pos);
            s2 = s.Substring(pos, s.Length - pos);
           
            sb.Length = 0;
            sb.Append(ToBase64String(s2));

            return s1;
        }
    }
}
