#pragma warning disable 1591, 0649

/// <summary>
/// IP_ADDR_STRING of the IP Helper API: one address of an adapter, as text, in a linked list.
/// </summary>
unsafe struct IP_ADDR_STRING
{
	public IP_ADDR_STRING* Next;
	public fixed sbyte IpAddress[16];
	public fixed sbyte IpMask[16];
	public uint Context;
}

/// <summary>
/// IP_ADAPTER_INFO of the IP Helper API, as GetAdaptersInfo fills it: one adapter in a linked list.
/// </summary>
unsafe struct _IP_ADAPTER_INFO
{
	public _IP_ADAPTER_INFO* Next;
	public uint ComboIndex;
	public fixed sbyte AdapterName[260];
	public fixed sbyte Description[132];
	public uint AddressLength;
	public fixed byte Address[8];
	public uint Index;
	public uint Type;
	public uint DhcpEnabled;
	public IP_ADDR_STRING* CurrentIpAddress;
	public IP_ADDR_STRING IpAddressList;
	public IP_ADDR_STRING GatewayList;
	public IP_ADDR_STRING DhcpServer;
	public int HaveWins;
	public IP_ADDR_STRING PrimaryWinsServer;
	public IP_ADDR_STRING SecondaryWinsServer;
	public long LeaseObtained;
	public long LeaseExpires;
}
#pragma warning restore 1591
