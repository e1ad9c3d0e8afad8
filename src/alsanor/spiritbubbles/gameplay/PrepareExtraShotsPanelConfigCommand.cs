/*
 * Builds the four packages for the extra-shots panel. It first rates each color that is completely
 * on screen by adding a weight for every bubble of that color on screen and in the level's grid
 * node list; hinged bubbles weigh more than free ones. The first three packages mix weighted and
 * uniform picks in the ratios 4:0, 2:2 and 1:3 at the default cost. The "random" package uses only
 * uniform picks at the random cost. Every package has four colors.
 */
using System.Collections.Generic;
using UnityEngine;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;
using ColorGroup = alsanor.spiritbubbles.gameplay.config.ColorGroup;

namespace alsanor.spiritbubbles.gameplay
{
    public class PrepareExtraShotsPanelConfigCommand : BaseCommand
    {
        /// <summary>
        /// Weights added to a color per bubble: an on-screen bubble adds 0.1, or 0.5 when hinged; a
        /// grid-list bubble adds 0.02, or 0.09 when hinged.
        /// </summary>
        private const float WEIGHT_ONSCREEN_BUBBLE = 0.1f;
        private const float WEIGHT_ONSCREEN_HINGED_BUBBLE = 0.5f;
        private const float WEIGHT_OFFSCREEN_BUBBLE = 0.02f;
        private const float WEIGHT_OFFSCREEN_HINGED_BUBBLE = 0.09f;

        [Inject] public ConfigService _configService { private get; set; }
        [Inject] public GameplayStateModel _gameplayStateModel { private get; set; }
        [Inject] public LevelModel _levelModel { private get; set; }
        [Inject] public BubbleColorModel _bubbleColorModel { private get; set; }

        /// <summary>
        /// Pairs a color with its summed weight, which starts at zero and only grows through
        /// IncreaseRating.
        /// </summary>
        private class WeightedBubbleColor
        {
            public BubbleColor Color { get; private set; }
            public float Weight { get; set; }

            public WeightedBubbleColor(BubbleColor color)
            {
                Color = color;
                Weight = 0f;
            }
        }

        /// <summary>
        /// Rebuilt by PrepareRatings on every Execute; both color pickers read it.
        /// </summary>
        private List<WeightedBubbleColor> _colorRatings;

        public PrepareExtraShotsPanelConfigCommand() : base()
        {
        }

        public GameplayExtraShotsDialogRoot.ExtraShotsPanelConfig Execute()
        {
            // Must run before the package builders, because GetWeightedRandomColor and
            // GetRandomColor read _colorRatings.
            PrepareRatings();

            GameplayExtraShotsDialogRoot.ExtraShotsPanelConfig extraShotsPanelConfig = new GameplayExtraShotsDialogRoot.ExtraShotsPanelConfig
            {
                packages = new[]
                {
                    CreateFirstPackage(),
                    CreateSecondPackage(),
                    CreateThirdPackage(),
                    CreateRandomPackage()
                }
            };

            return extraShotsPanelConfig;
        }

        private GameplayExtraShotsDialogRoot.PackageConfig CreateFirstPackage()
        {
            return new GameplayExtraShotsDialogRoot.PackageConfig
            {
                packageName = "1",
                colors = new[] {
                    GetWeightedRandomColor(),
                    GetWeightedRandomColor(),
                    GetWeightedRandomColor(),
                    GetWeightedRandomColor()
                },
                price = _configService.GetConfig<ExtraShotsConfig>().defaultCost
            };
        }

        private GameplayExtraShotsDialogRoot.PackageConfig CreateSecondPackage()
        {
            return new GameplayExtraShotsDialogRoot.PackageConfig
            {
                packageName = "2",
                colors = new[] {
                    GetWeightedRandomColor(),
                    GetWeightedRandomColor(),
                    GetRandomColor(),
                    GetRandomColor()
                },
                price =  _configService.GetConfig<ExtraShotsConfig>().defaultCost
            };
        }

        private GameplayExtraShotsDialogRoot.PackageConfig CreateThirdPackage()
        {
            return new GameplayExtraShotsDialogRoot.PackageConfig
            {
                packageName = "3",
                colors = new[] {
                    GetWeightedRandomColor(),
                    GetRandomColor(),
                    GetRandomColor(),
                    GetRandomColor()
                },
                price =  _configService.GetConfig<ExtraShotsConfig>().defaultCost
            };
        }

        private GameplayExtraShotsDialogRoot.PackageConfig CreateRandomPackage()
        {
            return new GameplayExtraShotsDialogRoot.PackageConfig
            {
                packageName = "random",
                colors = new[] {
                    GetRandomColor(),
                    GetRandomColor(),
                    GetRandomColor(),
                    GetRandomColor()
                },
                price = _configService.GetConfig<ExtraShotsConfig>().randomCost
            };
        }

        private void PrepareRatings()
        {
            // Only colors in completelyOnScreenColors get an entry. Bubbles of any other color add
            // nothing, because IncreaseRating finds no match. A color listed twice gets two
            // entries, and each one receives the full weight.
            _colorRatings = new List<WeightedBubbleColor>();

            foreach (var color in _gameplayStateModel.completelyOnScreenColors)
            {
                _colorRatings.Add(new WeightedBubbleColor(color));
            }

            // Raise ratings for colors in the list with bubbles on screen
            for (int i = 0; i < _gameplayStateModel.completelyOnScreenBubbles.Count; i++)
            {
                var bubbleData = _gameplayStateModel.completelyOnScreenBubbles[i];

                // For example, two free red bubbles and one hinged red bubble on screen add 0.1 +
                // 0.1 + 0.5 = 0.7 to red. A bubble that also appears in the grid list adds its
                // grid weight as well.
                if (bubbleData.hinge == null)
                {
                    IncreaseRating(bubbleData.color, WEIGHT_ONSCREEN_BUBBLE);
                }
                else
                {
                    IncreaseRating(bubbleData.color, WEIGHT_ONSCREEN_HINGED_BUBBLE);
                }
            }

            for (int i = 0; i < _levelModel.gridNodeList.Count; i++)
            {
                var nodeData = _levelModel.gridNodeList[i];

                // Grid nodes without bubble data are skipped.
                if (nodeData.BubbleData != null)
                {
                    if (nodeData.BubbleData.hinge == null)
                    {
                        IncreaseRating(nodeData.BubbleData.color, WEIGHT_OFFSCREEN_BUBBLE);
                    }
                    else
                    {
                        IncreaseRating(nodeData.BubbleData.color, WEIGHT_OFFSCREEN_HINGED_BUBBLE);
                    }
                }
            }
        }

        private void IncreaseRating(BubbleColor color, float value)
        {
            for (int i = 0; i < _colorRatings.Count; i++)
            {
                if (_colorRatings[i].Color == color)
                {
                    _colorRatings[i].Weight += value;
                }
            }
        }

        private BubbleColor GetWeightedRandomColor()
        {
            if (_colorRatings.Count > 0)
            {
                // convert to arrays
                int count = 0;
                var colors = new BubbleColor[_colorRatings.Count];
                var weights = new float[_colorRatings.Count];
                var mask = new bool[_colorRatings.Count];

                foreach (var colorRating in _colorRatings)
                {
                    colors[count] = colorRating.Color;
                    weights[count] = colorRating.Weight;
                    mask[count] = true;
                    count++;
                }

                // Every mask entry is true, so all rated colors and their weights go to GetIndex,
                // and the returned index selects from colors.
                int index = RandomIndexGenerator.GetIndex(weights, mask);
                return colors[index];
            }
            else
            {
                // if we don't have any color ratings, fallback to random color
                return GetRandomColor();
            }
        }

        /// <summary>
        /// Falls back in order: a random on-screen color, then a random rated color, then the color
        /// mapped from a random ColorGroup.
        /// </summary>
        private BubbleColor GetRandomColor()
        {
            var colorsFromGrid = _gameplayStateModel.completelyOnScreenColors;
            if (colorsFromGrid.Count > 0)
            {
                return colorsFromGrid.RandomElement();
            }
            else if (_colorRatings.Count > 0)
            {
                return _colorRatings[Random.Range(0, _colorRatings.Count)].Color;
            }
            else
            {
                return _bubbleColorModel.groupToColorMap[EnumUtils.GetRandomElement<ColorGroup>()];
            }
        }
    }
}
