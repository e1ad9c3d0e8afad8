/*
 * Sets up and animates the tier paws on the gameplay results screen. Configure reads the tier of
 * the started level and hides the paws above it. When the result carries one-time rewards,
 * Configure also picks the paw of that tier, hides it and stores it in _tierPawToAppear.
 * CreatePawAnimation then fades that stored paw back in with particles and sound, and for the
 * third tier it also fades in the yellow node with the all-tiers effect. Configure must therefore
 * run before the animation is built.
 */
using alsanor.spiritbubbles;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.city;

public class GameplayResultsTierPanel : MonoBehaviour 
{
    public ParticleSystem tierCompleteParticleSystem;
    public ParticleSystem allTierCompleteParticleSystem;

    public Image firstTierPaw;
    public Image secondTierPaw;
    public Image thirdTierPaw;
    public CanvasGroup yellowNode;

    /// <summary>
    /// Null unless Configure found one-time rewards for tier one, two or three; CreatePawAnimation
    /// and PlayTierPatricles both read it.
    /// </summary>
    private Image _tierPawToAppear;
    
    public Sequence CreatePawAnimation()
    {
        Sequence sequence = DOTween.Sequence().InsertCallback(0, () =>
        {
        });
        if (_tierPawToAppear != null)
        {
            sequence.InsertCallback(0, PlayTierPatricles);
            sequence.Insert(0, _tierPawToAppear.DOFade(1f, 0.1f));
        }
        
        // Half a second after the third paw starts fading in, the yellow node fades in and the
        // all-tiers sound and particles play.
        if (_tierPawToAppear == thirdTierPaw)
        {
            sequence.InsertCallback(0.5f, PlayAllTierPatricles);
            sequence.Insert(0.5f, yellowNode.DOFade(1f, 0.1f));
        }
        
        return sequence;
    }
    
    public void Configure(GameplayResultsParameters data)
    {
        if (data.startParameters.tierPath.IsValid())
        {
            int rewardedTier = data.startParameters.tierPath.tier;
            Color transparentWhite = new Color(1.0f, 1.0f, 1.0f, 0);

            // For tier 1 both higher paws are hidden; for tier 2 only the third paw and the yellow
            // node are hidden; for tier 3 neither is hidden here.
            if (rewardedTier < 2)
            {
                secondTierPaw.color = transparentWhite;
            }

            if (rewardedTier < 3)
            {
                thirdTierPaw.color = transparentWhite;
                yellowNode.alpha = 0;
            }

            if (data.oneTimeRewards != null)
            {
                switch ((Tier)data.startParameters.tierPath.tier)
                {
                    case Tier.One:
                        _tierPawToAppear = firstTierPaw;
                        break;
                    case Tier.Two:
                        _tierPawToAppear = secondTierPaw;
                        break;
                    case Tier.Three:
                        _tierPawToAppear = thirdTierPaw;
                        break;
                    default:
                        break;
                }
            }
            
            // Uses Unity's bool conversion. The chosen paw starts invisible so that the paw
            // animation can fade it in from alpha 0; for tier 1 this is the only way the first paw
            // is hidden.
            if (_tierPawToAppear)
            {
                _tierPawToAppear.color = transparentWhite;
            }

            if (_tierPawToAppear == thirdTierPaw)
            {
                yellowNode.alpha = 0;
            }
        }
    }

    private void PlayTierPatricles()
    {
        AudioEngine.Instance.PlaySFX(Sounds.Gameplay.UI_PAW_TIER_UNLOCK);
        // Moves the shared tier particle system onto the paw being revealed before it plays.
        tierCompleteParticleSystem.transform.localPosition = _tierPawToAppear.transform.localPosition;
        tierCompleteParticleSystem.Play(true);
    }

    private void PlayAllTierPatricles()
    {
        AudioEngine.Instance.PlaySFX(Sounds.Gameplay.UI_PAW_ALL_TIERS_UNLOCK);
        allTierCompleteParticleSystem.Play(true);
    }

}
