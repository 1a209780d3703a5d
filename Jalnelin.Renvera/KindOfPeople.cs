/*
 * Supplies a fixed two-entry list with ids 0 and 1 and makes no remote call. The array elements
 * start as default structs and are filled in place.
 */
namespace Jalnelin.Renvera
{
	/// <summary>
	/// Summary description for KindOfPeople.
	/// </summary>
	public class KindOfPeople : LoadedOnDemandCollection
	{
        protected override LoadedOnDemandCollectionItem[] DoLoad()
        {
            LoadedOnDemandCollectionItem[] result = new LoadedOnDemandCollectionItem[2];
            result[0].description = "Are there right now"; result[0].id = 0;			
            result[1].description = "Have been there lately"; result[1].id = 1;
            return (result);
        }
	}
}
