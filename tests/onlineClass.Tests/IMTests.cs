using System;
using System.Data.SQLite;
using System.IO;
using System.Runtime.InteropServices;
using Xunit;

namespace onlineClass.Tests
{
    public class IMTests
    {
        // RSIM.dll reads the packet as a sequential struct: two ints, then UTF-16 string pointers in declared order
        [Fact]
        public void SendPacketMarshalsInDeclaredOrderAsUnicode()
        {
            var packet = new RSShellData.RSIMSendPacket();
            packet.IMtype = (int)RSShellData.EnumSocketOpCodeClient.SOCKET_IM;
            packet.IMtypeU = (int)RSShellData.EnumIMMsgType.RSIMTypeGroupChat;
            packet.msg = "你好";
            packet.msgid = "170000000000012345";
            IntPtr p = Marshal.AllocHGlobal(Marshal.SizeOf(packet));
            try
            {
                Marshal.StructureToPtr(packet, p, false);
                Assert.Equal(packet.IMtypeU, Marshal.ReadInt32(p, 4));
                Assert.Equal(8 + 12 * IntPtr.Size, Marshal.SizeOf(packet));
                int iMsg = (int)Marshal.OffsetOf(typeof(RSShellData.RSIMSendPacket), "msg");
                Assert.Equal(8 + 4 * IntPtr.Size, iMsg);
                Assert.Equal("你好", Marshal.PtrToStringUni(Marshal.ReadIntPtr(p, iMsg)));

                var back = Marshal.PtrToStructure<RSShellData.RSIMSendPacket>(p);
                Assert.Equal(packet.msgid, back.msgid);
            }
            finally
            {
                Marshal.FreeHGlobal(p);
            }
        }
    }
}
