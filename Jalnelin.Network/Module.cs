/*
 * Reads this Windows machine's network state through native calls: whether it is online, each
 * adapter's MAC, first IP address and type, and each gateway's MAC. GetAdapters asks
 * GetAdaptersInfo twice, first for the buffer size and then for the data, into one malloc'd block.
 * It walks the adapter list in that block and resolves each gateway's MAC by an ARP request. It
 * frees the block before returning. GetGatewayMacID runs that whole scan and keeps the first
 * gateway MAC it finds.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Security;
using Jalnelin.Common;

#pragma warning disable 1591

unsafe class Module 
{
#region Module's P/Invoke Method Declarations 
    
    /// <summary>
    /// Only the return value is used; nonzero means connected, and the flags it writes are ignored.
    /// </summary>
    [DllImport("wininet.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Winapi, ExactSpelling=false, SetLastError=false, PreserveSig=true)]
    [SuppressUnmanagedCodeSecurity()]
    public static extern unsafe int InternetGetConnectedState(uint* flags, uint reserved);
    
    /// <summary>
    /// Pairs with malloc below, so a block from that malloc is released by this free.
    /// </summary>
    [DllImport("msvcrt.dll", EntryPoint="free", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=false, PreserveSig=true)]
    [SuppressUnmanagedCodeSecurity()]
    public static extern unsafe void free(void* memory);
    
    [DllImport("msvcrt.dll", EntryPoint="malloc", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=false, PreserveSig=true)]
    [SuppressUnmanagedCodeSecurity()]
    public static extern unsafe void* malloc(uint size);
    
    /// <summary>
    /// With a null buffer it writes the needed byte count into size and reports
    /// ERROR_BUFFER_OVERFLOW.
    /// </summary>
    [DllImport("iphlpapi.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Winapi, ExactSpelling=true, SetLastError=false, PreserveSig=true)]
    [SuppressUnmanagedCodeSecurity()]
    public static extern unsafe uint GetAdaptersInfo(_IP_ADAPTER_INFO* adapterInfo, uint* size);
    
    /// <summary>
    /// Converts a null-terminated dotted IPv4 string to the network-order value that SendARP takes.
    /// </summary>
    [DllImport("wsock32.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Winapi, ExactSpelling=true, SetLastError=false, PreserveSig=true)]
    [SuppressUnmanagedCodeSecurity()]
    public static extern unsafe uint inet_addr(sbyte* address);
    
    /// <summary>
    /// SendARP takes addresses as network-order values such as inet_addr returns, and writes the
    /// hardware address into macAddress and its length into length.
    /// </summary>
    [DllImport("Iphlpapi.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Winapi, ExactSpelling=true, SetLastError=false, PreserveSig=true)]
    [SuppressUnmanagedCodeSecurity()]
    public static extern unsafe uint SendARP(uint destination, uint source, uint* macAddress, uint* length);
    
    [DllImport("ole32.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Winapi, ExactSpelling=true, SetLastError=false, PreserveSig=true)]
    [SuppressUnmanagedCodeSecurity()]
    public static extern unsafe int j(void* p0, uint p1, void* p2);
#endregion

	/// <summary>
	/// Interface type codes as found in an adapter's Type field, matched by GetAdapterType.
	/// </summary>
	private const uint MIB_IF_TYPE_ETHERNET = 6;
	private const uint MIB_IF_TYPE_TOKENRING = 9;
	private const uint MIB_IF_TYPE_FDDI = 15;
	private const uint MIB_IF_TYPE_PPP = 23;
	private const uint MIB_IF_TYPE_LOOPBACK = 24;
	private const uint MIB_IF_TYPE_SLIP = 28;

	/// <summary>
	/// Any code not listed maps to AT_Unknown; for example, 71 gives AT_Unknown.
	/// </summary>
	public static EAdapterType GetAdapterType(UInt32 type)
	{
	    switch (type)
	    {
	        case MIB_IF_TYPE_ETHERNET: return EAdapterType.AT_Ethernet;
	        case MIB_IF_TYPE_TOKENRING: return EAdapterType.AT_TokenRing;
	        case MIB_IF_TYPE_FDDI: return EAdapterType.AT_FDDI;
	        case MIB_IF_TYPE_PPP: return EAdapterType.AT_PPP;
	        case MIB_IF_TYPE_LOOPBACK: return EAdapterType.AT_LoopBack;
	        case MIB_IF_TYPE_SLIP: return EAdapterType.AT_SLIP;
	        default: return EAdapterType.AT_Unknown;
	    }
	}
}
namespace Jalnelin
{
    namespace Network 
    {
        /// <summary>
        /// Finds out this machine's network: its adapters and gateways, and the connection state.
        /// </summary>
        public class Network
        {
            private const uint ERROR_SUCCESS = 0;
            private const uint ERROR_BUFFER_OVERFLOW = 111;

            public static unsafe bool IsConnectedToInternet()
            {
                uint flags = 0;
                return Module.InternetGetConnectedState(&flags, 0) != 0;
            }

            /// <summary>
            /// The adapters as AdapterInfo, each with its gateways as DeviceInfo.
            /// </summary>
            public static unsafe ArrayList GetAdapters()
            {
                ArrayList adapters = new ArrayList();
                uint size = 0;
                // Any result other than the size report, including an error, yields an empty list,
                // and nothing is allocated in that case.
                if (Module.GetAdaptersInfo(null, &size) != ERROR_BUFFER_OVERFLOW)
                    return adapters;

                _IP_ADAPTER_INFO* buffer = (_IP_ADAPTER_INFO*)Module.malloc(size);
                try
                {
                    // A failed fill also returns an empty list, and the finally block still frees
                    // the buffer.
                    if (Module.GetAdaptersInfo(buffer, &size) != ERROR_SUCCESS)
                        return adapters;

                    // Every entry of the Next chain lives inside this one block, so the single
                    // free releases them all.
                    for (_IP_ADAPTER_INFO* info = buffer; info != null; info = info->Next)
                    {
                        // Only the first address of the adapter's IP list is taken, decoded as a
                        // null-terminated ANSI string.
                        AdapterInfo adapter = new AdapterInfo(FormatMacID(info->Address, info->AddressLength),
                            new string(info->IpAddressList.IpAddress), Module.GetAdapterType(info->Type));
                        // The gateway list starts at the entry embedded in the adapter and
                        // continues through Next.
                        for (IP_ADDR_STRING* gateway = &info->GatewayList; gateway != null; gateway = gateway->Next)
                        {
                            string ip = new string(gateway->IpAddress);
                            if (ip.Length > 0 && ip != "0.0.0.0")
                                adapter.Gateways.Add(new DeviceInfo(GetMacID(gateway->IpAddress), ip));
                        }
                        adapters.Add(adapter);
                    }
                }
                finally
                {
                    Module.free(buffer);
                }
                return adapters;
            }

            /// <summary>
            /// The MAC address of the first gateway found, "" when there is none.
            /// </summary>
            public static string GetGatewayMacID()
            {
                // Each call re-queries all adapters and ARPs every gateway, and returns the first
                // non-empty MAC in adapter order. Gateways whose ARP failed carry "" and are
                // passed over.
                foreach (AdapterInfo adapter in GetAdapters())
                {
                    foreach (DeviceInfo gateway in adapter.Gateways)
                    {
                        if (gateway.MacID.Length > 0)
                            return gateway.MacID;
                    }
                }
                return "";
            }

            private static unsafe string GetMacID(sbyte* ip)
            {
                // Two uints give 8 bytes of room, and length tells SendARP that capacity. On
                // success length holds the bytes written, such as 6 for Ethernet.
                uint* mac = stackalloc uint[2];
                uint length = 8;
                // A source of 0 lets the system pick the local address. Any failure, such as no
                // reply, gives "".
                if (Module.SendARP(Module.inet_addr(ip), 0, mac, &length) != ERROR_SUCCESS)
                    return "";
                return FormatMacID((byte*)mac, length);
            }

            /// <summary>
            /// Each byte becomes two lowercase hex digits joined by colons, so bytes 00 1A 2B 3C 4D
            /// 5E give "00:1a:2b:3c:4d:5e". A length of 0 gives "".
            /// </summary>
            private static unsafe string FormatMacID(byte* address, uint length)
            {
                string[] parts = new string[length];
                for (int i = 0; i < length; i++)
                    parts[i] = address[i].ToString("x2");
                return string.Join(":", parts);
            }
        }
    }
}

class __boxed_System_Byte
{
    public byte value;
}
#pragma warning restore 1591
