/*
 * Answers lookups over the listed cities by their world-city config, and every method re-reads the
 * listing through ListCityContent. WorldCityConfig gives each city an index, an id and a ciOnly
 * flag, with 99 level nodes by default.
 */
using System.Collections.Generic;
using UnityEngine;

namespace alsanor.spiritbubbles.application
{
  [System.Serializable]
  public class WorldCityConfig
  {
    public int cityIndex;
    public string cityId;
    public string cityLocaKey;
    public bool ciOnly;
    public string companionId;
    public int levelNodeCount = 99;
  }

  /// <summary>
  /// Helper-class for working with the world city configs.
  /// </summary>
  public class WorldCitiesContentHelper
  {
    private readonly IContentListing _contentListing;

    public WorldCitiesContentHelper(IContentListing contentListing)
    {
      _contentListing = contentListing;
    }

    public List<int> GetCityIndices()
    {
      return _contentListing.ListCityContent().ConvertAll(city => city.GetWorldCityConfig().cityIndex);
    }

    public List<string> GetCityIds()
    {
      return _contentListing.ListCityContent().ConvertAll(city => city.GetWorldCityConfig().cityId);
    }

    public ICityContentListing GetCityContentForIndex(int cityIndex)
    {
      // Find returns null when no city matches, and the same holds for the id lookup below.
      return _contentListing.ListCityContent().Find(c => c.GetWorldCityConfig().cityIndex == cityIndex);
    }

    public ICityContentListing GetCityContentForId(string cityId)
    {
      return _contentListing.ListCityContent().Find(c => c.GetWorldCityConfig().cityId == cityId);
    }

    public bool IsLastCity(int city)
    {
      var cities = _contentListing.ListCityContent();
      foreach (var c in cities) {
        var worldCityConfig = c.GetWorldCityConfig();
        // ciOnly cities are skipped. E.g. with indices 1, 2 and 3 where 3 is ciOnly, IsLastCity(2)
        // is true and IsLastCity(1) is false; an empty listing gives true.
        if (worldCityConfig.ciOnly == false && worldCityConfig.cityIndex > city) {
          return false;
        }
      }
      return true;
    }
  }
}
