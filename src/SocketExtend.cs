/*
 * Extension methods on a connected TCP Socket that send UTF-8 text messages, each ending with the
 * "||" separator, and read back whatever has already arrived, split on that separator into
 * messages. The counted ReceiveMessageList calls the plain ReceiveMessageList once per attempt,
 * and that overload drains the socket through ReceiveMessage. The separator is a public static
 * field, so a change to it affects sending and splitting alike, and both ends must use the same
 * value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Text;

namespace CaldaRen
{
    public static class SocketExtend
    {

        //几个辅助方法
        //  分包

        //消息分隔符
       public static string autoNewLine = "||";


        #region Target目标相关方法

        public static void SendMessage(this Socket socket, string message)
        {
            try
            {
                // The separator lets a receiver split several messages that arrive in one read; a
                // message that itself contains "||" is split into several entries.
                byte[] datas = Encoding.UTF8.GetBytes(message+ autoNewLine);//+ autoNewLine避免粘包
                socket.Send(datas);
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// 接受数据
        /// maxEquestNumber:最大等待数据次数
        /// </summary>

        public static List<string> ReceiveMessageList(this Socket socket, int maxEquestNumber)
        {
            // The list starts empty, so a maxEquestNumber of zero or less returns an empty list
            // without reading.
            List<string> list = new List<string>();
            int count = 0;
            while (true)
            {
                // Example: with maxEquestNumber 3, attempts run while count is 1 to 3, and the
                // fourth increment breaks out, so there are at most three reads and three
                // one-second sleeps.
                count++;
                if (count > maxEquestNumber)
                    break;
                list = ReceiveMessageList(socket);
                // The loop stops at the first attempt that yields at least one message; otherwise
                // it waits one second before it tries again.
                if (list != null && list.Count > 0)
                    break;
                System.Threading.Thread.Sleep(1000);
            }
            // Returns the last attempt's list, which is empty if nothing arrived in any attempt.
            return list;

        }

        /// <summary>
        /// 接受数据
        /// </summary>
        public static List<string> ReceiveMessageList(this Socket socket)
        {
            try
            {
                string result = ReceiveMessage(socket);
                // RemoveEmptyEntries drops the blanks that a trailing or doubled separator would
                // produce, and an empty read gives an empty list; a message whose tail has not
                // arrived yet comes back as a partial entry.
                return result.Split(new string[] { autoNewLine,  }, StringSplitOptions.RemoveEmptyEntries).ToList();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 接受数据
        /// </summary>
       private static string ReceiveMessage(this Socket socket)
        {
            try
            {
                List<byte> bytesReceive = new List<byte>();
                while (true)
                {
                    // Available counts only bytes that are already buffered, so the loop never
                    // waits for more data: it returns as soon as the buffer is empty, possibly
                    // with nothing or in the middle of a message.
                    int count = socket.Available;
                    if (count > 0)
                    {
                        // Each pass reads at most 1024 bytes, so a larger backlog takes several
                        // passes.
                        byte[] buffs = new byte[1024];
                        int received = socket.Receive(buffs);
                        // Only the bytes received are kept; all of them are decoded together at the
                        // end, so a character split between two reads stays whole.
                        bytesReceive.AddRange(buffs.Take(received));
                    }
                    else
                    {
                        break;
                    }
                }
                return Encoding.UTF8.GetString(bytesReceive.ToArray());
            }
            catch (Exception)
            {
                
                throw;
            }
        }




        #endregion

    }
}
