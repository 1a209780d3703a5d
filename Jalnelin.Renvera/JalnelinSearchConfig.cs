/*
 * Holds the options of a search as plain public fields.
 */
namespace Jalnelin.Renvera
{
  public struct JalnelinSearchConfig
  {
    public int KindOfNetworkIndex;
    public int KindOfPlazeIndex;
    public PlazeInternetAccess InternetAccess;
    public bool ShowGoogleMap;

    /// <summary>
    /// Takes only the kind; the rest start at index 0, public access and the map shown.
    /// </summary>
    public JalnelinSearchConfig(int kindOfPlaze)
    {
      KindOfNetworkIndex = 0;
      KindOfPlazeIndex = kindOfPlaze;
      InternetAccess = PlazeInternetAccess.Public;
      ShowGoogleMap = true;
    }

  }
}
