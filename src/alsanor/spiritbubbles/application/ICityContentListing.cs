/*
 * Declares one city's content: its world config, a background string and a list of loading screen
 * strings.
 */
using System.Collections.Generic;

namespace alsanor.spiritbubbles.application
{
  public interface ICityContentListing
  {
    WorldCityConfig GetWorldCityConfig();
    string GetCityBackground();
    List<string> GetLoadingScreens();
  }
}
