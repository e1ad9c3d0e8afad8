/*
 * Serializable shapes of the content listing, which ContentListingWrapper holds as an asset.
 * ContentListing lists the cities and the spine-character ids. Each CityContentListing exposes its
 * world-city config and id lists through getters that return the stored objects themselves.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace alsanor.spiritbubbles.application
{
  [Serializable]
  public class CityContentListing : ICityContentListing
  {
    public WorldCityConfig worldCityConfig;
    public string cityBackgroundId;
    public string cityMiniatureId; // optional
    public List<string> gameplayBackgroundIds = new List<string>();
    public List<string> levels = new List<string>();
    public List<string> loadingScreenIds = new List<string>();

    public WorldCityConfig GetWorldCityConfig()
    {
      return worldCityConfig;
    }

    public string GetCityBackground()
    {
      return cityBackgroundId;
    }

    public List<string> GetGameplayBackgrounds()
    {
      // The stored list is returned, not a copy, so changes the caller makes alter the listing.
      return gameplayBackgroundIds;
    }

    public List<string> GetLoadingScreens()
    {
      return loadingScreenIds;
    }

    public List<string> GetLevels()
    {
      return levels;
    }

    public string GetCityMiniature()
    {
      return cityMiniatureId;
    }
  }

  [Serializable]
  public class ContentListing : IContentListing
  {
    public List<CityContentListing> cities = new List<CityContentListing>();
    public List<string> spineCharacters = new List<string>();

    public List<ICityContentListing> ListCityContent()
    {
      // ConvertAll makes a new list on each call, holding the same city objects typed as the
      // interface.
      return cities.ConvertAll(c=>(ICityContentListing) c);
    }

    public List<string> ListSpineCharacters()
    {
      return spineCharacters;
    }
  }

  public class ContentListingWrapper : ScriptableObject
  {
    public ContentListing contentListing;
  }
}
