/*
 * Answers two connectivity questions: whether Windows reports a network connection, through the
 * wininet InternetGetConnectedState call, and whether a given host answers an ICMP echo. Both
 * methods are static, keep no state and reduce their outcome to a bool.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Net.NetworkInformation;

namespace CaldaRen
{
    public class InternetHelper
    {
        [DllImport("wininet.dll", EntryPoint = "InternetGetConnectedState")]
        private static extern bool InternetGetConnectedState(int Description, int ReservedValue);

        /// <summary>
        /// 判断是否连接网络 连接网络返回TRUE 否则返回FALSE。
        /// </summary>
        /// <returns></returns>
        public static bool IsConnectInternet()
        {
            int int_Desc = 0;
            // The result of the native call is returned unchanged as the method's answer.
            return InternetGetConnectedState(int_Desc, 0);
        }


        /// <summary>
        /// Ping指定的IP 如果Ping成功返回True，否则返回False。
        /// </summary>
        /// <param name="strIpOrDName">Ip地址或域名 （例如：203.0.113.1）</param>
        /// <returns></returns>
        public static bool PingIpOrDomainName(string strIpOrDName)
        {
            try
            {
                System.Net.NetworkInformation.Ping objPingSender = new Ping();
                System.Net.NetworkInformation.PingOptions objPinOptions = new System.Net.NetworkInformation.PingOptions();
                objPinOptions.DontFragment = true;
                string data = "";
                byte[] buffer = System.Text.Encoding.UTF8.GetBytes(data);
                // Ping.Send takes this value in milliseconds, so a host that takes longer than 120
                // ms to answer counts as unreachable.
                int intTimeout = 120;
                System.Net.NetworkInformation.PingReply objPinReply = objPingSender.Send(strIpOrDName, intTimeout, buffer, objPinOptions);
                objPingSender.Dispose();
                string strInfo = objPinReply.Status.ToString();
                // Only the IPStatus.Success name counts. Every other status, such as TimedOut,
                // gives false, and the catch turns any thrown error, such as an unresolvable name,
                // into false as well.
                if (strInfo == "Success")
                {

                    return true;
                }
                else
                {

                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
