namespace Jalnelin.Common
{
	/// <summary>
	/// Summary description for EAdapterType.
	/// </summary>
	public enum EAdapterType
	{
		/// <summary>
		/// Explicit numbers keep values stable; zero is the default for an unset field.
		/// </summary>
		AT_Unknown			= 0,
		AT_Ethernet			= 1,
		AT_TokenRing		= 2,
		AT_PPP				= 3,
		AT_SLIP				= 4,
		AT_FDDI				= 5,
		AT_LoopBack			= 6
	}
}
