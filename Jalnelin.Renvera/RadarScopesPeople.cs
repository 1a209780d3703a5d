using Jalnelin.Renvera;

namespace Jalnelin.Utilities
{
	/// <summary>
	/// The scope of a search for people; its id goes to the site as "within_type".
	/// </summary>
	public class RadarScopesPeople : LoadedOnDemandCollection
	{
		protected override LoadedOnDemandCollectionItem[] DoLoad()
		{
			// A fixed local list, so Load never fails for this collection.
			LoadedOnDemandCollectionItem[] result = new LoadedOnDemandCollectionItem[3];
			result[0].description = "This Plaze"; result[0].id = 0;
			result[1].description = "This city"; result[1].id = 1;
			result[2].description = "This country"; result[2].id = 2;
			return (result);
		}
	}
}
