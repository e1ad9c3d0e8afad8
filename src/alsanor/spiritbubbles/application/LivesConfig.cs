/*
 * Serializable lives limits; the max is 5 once extended lives are bought, otherwise 3.
 */
using System;

namespace alsanor.spiritbubbles.application
{
  [Serializable]
  public class LivesConfig : IConfig
  {
    public int livesMax = 3;
    public int extendedLivesMax = 5;
    public int incrementTimeIntervalSeconds = 300;

    public bool IsFull(ILivesModelReadonly livesModel)
    {
      // The >= counts any lives above the max as full, e.g. 4 of 3.
      return livesModel.GetLives() >= GetLivesMax(livesModel);
    }

    public int GetLivesMax(ILivesModelReadonly livesModel)
    {
      return livesModel.GetHasBoughtExtendedLives() ? extendedLivesMax : livesMax;
    }
  }
}
