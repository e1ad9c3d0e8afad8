/*
 * Declares listings of every city's content and of Spine character strings.
 */
using System.Collections.Generic;

namespace alsanor.spiritbubbles.application
{
  public interface IContentListing
  {
    List<ICityContentListing> ListCityContent();
    List<string> ListSpineCharacters();
  }
}
