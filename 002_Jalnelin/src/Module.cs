using System;
using System.Runtime.InteropServices;
using System.Security;
using Jalnelin.Common;

#pragma warning disable 1591

unsafe class Module 
{
#region Module's P/Invoke Method Declarations 
    
    [DllImport("wininet.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Winapi, ExactSpelling=false, SetLastError=false, PreserveSig=true)]
    [SuppressUnmanagedCodeSecurity()]
    public static extern unsafe int InternetGetConnectedState(uint* p0, uint p1);
    
    [DllImport("msvcrt.dll", EntryPoint="free", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=false, PreserveSig=true)]
    [SuppressUnmanagedCodeSecurity()]
    public static extern unsafe void delete(void* p0);
    
    [DllImport("msvcrt.dll", EntryPoint="malloc", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, SetLastError=false, PreserveSig=true)]
    [SuppressUnmanagedCodeSecurity()]
    public static extern unsafe void* @new(uint p0);
    
    [DllImport("iphlpapi.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Winapi, ExactSpelling=true, SetLastError=false, PreserveSig=true)]
    [SuppressUnmanagedCodeSecurity()]
    public static extern unsafe uint GetAdaptersInfo(_IP_ADAPTER_INFO* p0, uint* p1);
    
    [DllImport("wsock32.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Winapi, ExactSpelling=true, SetLastError=false, PreserveSig=true)]
    [SuppressUnmanagedCodeSecurity()]
    public static extern unsafe uint inet_addr(sbyte* p0);
    
    /// <summary>
    /// SendARP takes addresses as network-order values such as inet_addr returns, and writes the
    /// hardware address into p2 with its length in p3.
    /// </summary>
    [DllImport("Iphlpapi.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Winapi, ExactSpelling=true, SetLastError=false, PreserveSig=true)]
    [SuppressUnmanagedCodeSecurity()]
    public static extern unsafe uint SendARP(uint p0, uint p1, uint* p2, uint* p3);
    
    [DllImport("ole32.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Winapi, ExactSpelling=true, SetLastError=false, PreserveSig=true)]
    [SuppressUnmanagedCodeSecurity()]
    public static extern unsafe int j(void* p0, uint p1, void* p2);
#endregion

	/// <summary>
	/// These values are the MIB_IF_TYPE codes that GetAdaptersInfo reports in each adapter entry's
	/// Type field, so they must stay equal to the Windows definitions.
	/// </summary>
	private const uint MIB_IF_TYPE_ETHERNET = 6;
	private const uint MIB_IF_TYPE_TOKENRING = 9;
	private const uint MIB_IF_TYPE_FDDI = 15;
	private const uint MIB_IF_TYPE_PPP = 23;
	private const uint MIB_IF_TYPE_LOOPBACK = 24;
	private const uint MIB_IF_TYPE_SLIP = 28;

	/// <summary>
	/// Maps the raw adapter type code from IP Helper to the client's own enum; only the six codes
	/// listed are recognised.
	/// </summary>
	public static EAdapterType GetAdapterType(UInt32 type)
	{
	    switch (type)
	    {
	        case MIB_IF_TYPE_ETHERNET: return EAdapterType.Ethernet;
	        case MIB_IF_TYPE_TOKENRING: return EAdapterType.TokenRing;
	        case MIB_IF_TYPE_FDDI: return EAdapterType.Fddi;
	        case MIB_IF_TYPE_PPP: return EAdapterType.Ppp;
	        case MIB_IF_TYPE_LOOPBACK: return EAdapterType.Loopback;
	        case MIB_IF_TYPE_SLIP: return EAdapterType.Slip;
	        // Any interface type without a case above, including one added to the IP Helper
	        // headers later, maps to Unknown rather than throwing.
	        default: return EAdapterType.Unknown;
	    }
	}
}
namespace Jalnelin
{
    namespace Network 
    {
        public class Network
        {
        }
    }
}

class __boxed_System_Byte
{
    public byte value;
}
#pragma warning restore 1591
