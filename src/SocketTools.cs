using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;

namespace CaldaRen
{
   public class SocketTools
    {
        /// <summary>
        /// 同步发送一条
        /// 创建一个套接字，发送消息，并关闭套接字
        /// </summary>
        /// <param name="message"></param>
        public static void SocketSend(string message)
        {
            Socket ClientSocket = CreateClientSocket();
            try
            {
                ClientSocket.SendMessage(message);
            }
            finally
            {
                // The finally block closes the socket even when sending throws, and the exception
                // still reaches the caller.
                ClientSocket.Close();
            }
        }

        /// <summary>
        /// 同步发送多条
        /// </summary>
        /// <param name="messageList"></param>
        public static void SocketSend(List<string> messageList)
        {
            Socket ClientSocket = CreateClientSocket();
            try
            {
                // A null list sends nothing but still connects and closes; a non-null list is sent
                // over one connection, each message followed by the separator.
                messageList?.ForEach(msg => ClientSocket.SendMessage(msg));
            }
            finally
            {
                ClientSocket.Close();
            }
        }

        /// <summary>
        /// 创建客户端套接字
        /// 这里最好不要用异步的方式  
        ///如果通过线程获取ip地址接那么情况可能比较繁琐
        ///   维护这样的一个服务端应当自在本地启动监听线程   
        /// </summary>
        public static Socket CreateClientSocket(string serverIP = "127.0.0.1", int serverport = 9001)
        {
            //创建套接字
            Socket ClientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            //发送连接多次数据，如果是建立连接不需绑定执行此步骤 （造成无法连接的时候确认ip以及端口的正确性，避免防火墙不允许）
            ClientSocket.Connect(new IPEndPoint(IPAddress.Parse(serverIP), serverport));
            // IPAddress.Parse throws on a malformed address and Connect throws if nothing accepts
            // at the endpoint; in both cases no socket is returned.
            return ClientSocket;
        }

        /// <summary>
        /// 创建服务端套接字
        /// </summary>
        /// <param name="serverIP"></param>
        /// <param name="serverport"></param>
        /// <returns></returns>
        public static Socket CreateServerSocket(string serverIP = "127.0.0.1", int serverport = 9001)
        {
            //创建套接字
            Socket ClientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            //将socket绑定到指定的 网络IP 和端口号。
            ClientSocket.Bind(new IPEndPoint(IPAddress.Parse(serverIP), serverport));
            //将socket设为 ，监听状态。
            ClientSocket.Listen(10);
            // Listen(10) sets the backlog of pending connections; the caller must still accept
            // connections on the returned socket.
            return ClientSocket;
        }

    }
}
