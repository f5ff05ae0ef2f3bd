/*
 * Tests the registry, socket and float-comparison helpers. The registry round trip runs under a
 * fresh HKEY_CURRENT_USER subkey that is deleted again. Messages are sent and received over
 * loopback sockets, and the comparisons treat differences up to a tenth as equal.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using CaldaRen;
using Microsoft.Win32;
using Xunit;

namespace CaldaRen.Tests
{
    public class SystemTests
    {
        [Fact]
        public void Registry_SetsReadsAndDeletesSubKeys()
        {
            // A random GUID without hyphens gives each run its own subkey, so leftovers from one
            // run cannot affect another.
            string subKey = @"Software\CaldaRenTests\" + Guid.NewGuid().ToString("N");
            Assert.False(RegistryHelper.IsExistSubKey(Registry.CurrentUser, subKey));
            Assert.True(RegistryHelper.SetRegistry(Registry.CurrentUser, subKey, "Width", "600"));
            Assert.True(RegistryHelper.SetRegistry(Registry.CurrentUser, subKey, "Count", 3, RegistryValueKind.DWord));
            Assert.True(RegistryHelper.IsExistSubKey(Registry.CurrentUser, subKey));
            // Value names match regardless of case, and an empty name is reported as absent.
            Assert.True(RegistryHelper.IsExistName(Registry.CurrentUser, subKey, "WIDTH"));
            Assert.False(RegistryHelper.IsExistName(Registry.CurrentUser, subKey, ""));
            Assert.Equal("600", RegistryHelper.GetRegistry(Registry.CurrentUser, subKey, "Width"));
            // The DWord value reads back as the integer 3, and a missing value as null.
            Assert.Equal(3, RegistryHelper.GetRegistry(Registry.CurrentUser, subKey, "Count"));
            Assert.Null(RegistryHelper.GetRegistry(Registry.CurrentUser, subKey, "Missing"));
            // An empty subkey path makes SetRegistry return false.
            Assert.False(RegistryHelper.SetRegistry(Registry.CurrentUser, "", "Width", "1"));

            Assert.True(RegistryHelper.DeleteRegistry(Registry.CurrentUser, subKey));
            Assert.False(RegistryHelper.IsExistSubKey(Registry.CurrentUser, subKey));
            // Deleting a subkey that no longer exists returns false.
            Assert.False(RegistryHelper.DeleteRegistry(Registry.CurrentUser, subKey));

            // A subkey that has subkeys of its own cannot be deleted.
            Assert.True(RegistryHelper.SetRegistry(Registry.CurrentUser, subKey + @"\Child", "A", "1"));
            Assert.False(RegistryHelper.DeleteRegistry(Registry.CurrentUser, subKey));
            Assert.True(RegistryHelper.DeleteRegistry(Registry.CurrentUser, subKey + @"\Child"));
            Assert.True(RegistryHelper.DeleteRegistry(Registry.CurrentUser, subKey));

            // A starting key of the caller's stays open through every call.
            using (RegistryKey start = Registry.CurrentUser.CreateSubKey(subKey))
            {
                // The subkey argument is taken relative to whichever key is passed in.
                Assert.True(RegistryHelper.SetRegistry(start, "Child", "A", "1"));
                Assert.True(RegistryHelper.IsExistName(start, "Child", "A"));
                Assert.True(RegistryHelper.DeleteRegistry(start, "Child"));
            }
            Assert.True(RegistryHelper.DeleteRegistry(Registry.CurrentUser, subKey));
        }

        [Fact]
        public void Sockets_SendAndReceiveMessagesOnLoopback()
        {
            // Binding to port 0 lets the system pick a free port, which is noted and then released
            // for the server socket.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            using (Socket server = SocketTools.CreateServerSocket("127.0.0.1", port))
            {
                using (Socket client = SocketTools.CreateClientSocket("127.0.0.1", port))
                using (Socket accepted = server.Accept())
                {
                    client.SendMessage("柜体 600");
                    client.SendMessage("");
                    client.SendMessage("door");
                    // The empty message is never received, and the others arrive in the order
                    // sent.
                    Assert.Equal(new List<string> { "柜体 600", "door" }, accepted.ReceiveMessageList(5));
                    // A message longer than one 1024-byte read keeps its multi-byte characters.
                    string longText = new string('柜', 500);
                    client.SendMessage(longText);
                    // The pause lets the whole long message arrive before the single receive call.
                    System.Threading.Thread.Sleep(200);
                    Assert.Equal(new List<string> { longText }, accepted.ReceiveMessageList(5));
                    // With an argument of 0, nothing is returned.
                    Assert.Empty(accepted.ReceiveMessageList(0));
                }
            }

            // SocketSend connects to the default server address and port.
            using (Socket server = SocketTools.CreateServerSocket())
            {
                // The server is already listening, so the connection waits in its backlog until
                // Accept takes it.
                SocketTools.SocketSend(new List<string> { "a", "b" });
                using (Socket accepted = server.Accept())
                {
                    Assert.Equal(new List<string> { "a", "b" }, accepted.ReceiveMessageList(5));
                }
            }
        }

        [Fact]
        public void FloatEquals_UsesATenthAsTolerance()
        {
            // With a tolerance of 0.1, 1.0 and 1.05 are equal and 1.2 is not.
            Assert.True(FloatEquals.IsEquals(1.0f, 1.05f));
            Assert.False(FloatEquals.IsEquals(1.0f, 1.2f));
            Assert.True(FloatEquals.IsGreatThen(1.2f, 1.0f));
            // Strict comparisons need a gap beyond the tolerance, while the or-equal ones accept
            // values within it, so 1.05 counts as at most 1.0.
            Assert.False(FloatEquals.IsGreatThen(1.05f, 1.0f));
            Assert.True(FloatEquals.IsLessThen(1.0f, 1.2f));
            Assert.True(FloatEquals.IsLessAndEqualsThen(1.05f, 1.0f));
            Assert.False(FloatEquals.IsLessAndEqualsThen(1.2f, 1.0f));
            Assert.True(FloatEquals.IsGreatAndEqualsThen(1.0f, 1.05f));
            Assert.False(FloatEquals.IsGreatAndEqualsThen(1.0f, 1.2f));
        }
    }
}
