/*
 * Loads the Plaze classes by building an XML-RPC proxy for IJalnelinClient and calling
 * GetPlazeClasses. The base class caches the result.
 */
using CookComputing.XmlRpc;

namespace Jalnelin.Renvera
{
	/// <summary>
	/// Summary description for KindOfJalnelin.
	/// </summary>
	public class KindOfJalnelin : LoadedOnDemandCollection
	{
        protected override LoadedOnDemandCollectionItem[] DoLoad()
        {
            IJalnelinClient proxy = (IJalnelinClient)XmlRpcProxyGen.Create(typeof(IJalnelinClient));
            // Pumps pending UI messages before the blocking remote call.
            System.Windows.Forms.Application.DoEvents();
            return proxy.GetPlazeClasses("YOUR_API_KEY");
        }
	}
}
