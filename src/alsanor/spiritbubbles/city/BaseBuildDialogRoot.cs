/*
 * Defines the common base for build dialogs that close with a BuildResult. Subclasses implement
 * Configure for a node path and wire their own buttons, while the back button and
 * HandleCloseButtonClicked both dismiss with BuildResult.None. BuildResult records whether
 * something was built or upgraded, plus the net coins, resources and boosts of a build, and can
 * only be created through its static factories.
 */
using alsanor.spiritbubbles.city.config;
using alsanor.spiritbubbles.foundation;
using System.Collections.Generic;

namespace alsanor.spiritbubbles.city
{
    public abstract class BaseBuildDialogRoot : AnimatedModalSceneRoot<BaseBuildDialogRoot.BuildResult>
    {
        public abstract void Configure(NodePath nodePath);

        protected BaseBuildDialogRoot()
        {
        }

        [Inject]
        public IBuildingSpriteHelper _buildingSpriteHelper { protected get; set; }

        /// <summary>
        /// Back is handled like the close button: the dialog is dismissed with a None result.
        /// </summary>
        protected override bool HandleBackButton()
        {
            Dismiss(BuildResult.None());
            return true;
        }

        protected void HandleCloseButtonClicked()
        {
            Dismiss(BuildResult.None());
        }


        /// <summary>
        /// Because the constructor is private, only None, Built and Upgraded create results. Fields
        /// a factory does not set keep their defaults, so None and Upgraded carry zero coins, an
        /// empty resource collection and an empty boost list.
        /// </summary>
        public class BuildResult
        {
            public enum BuildResultType
            {
                None,
                WasBuilt,
                WasUpgraded
            }

            public BuildResultType buildResultType;
            public int netCoins;
            public ResourceCollection netResources = new ResourceCollection();
            public List<Boost> boosts = new List<Boost>();

            private BuildResult()
            {
            }

            public static BuildResult None()
            {
                return new BuildResult()
                {
                    buildResultType = BuildResultType.None,
                };
            }

            /// <summary>
            /// The passed resources are added into the result's own freshly created collection, so
            /// the caller's object is not stored as the field.
            /// </summary>
            public static BuildResult Built(int netCoins, ResourceCollection netResources)
            {
                BuildResult result = new BuildResult()
                {
                    buildResultType = BuildResultType.WasBuilt,
                    netCoins = netCoins
                };
                result.netResources.AddResourceCollection(netResources);
                return result;
            }

            /// <summary>
            /// The boosts list replaces the default empty list by reference, so later changes to
            /// the caller's list show up in the result.
            /// </summary>
            public static BuildResult Built(int netCoins, ResourceCollection netResources, List<Boost> boosts)
            {
                BuildResult result = Built(netCoins, netResources);
                result.boosts = boosts;
                return result;
            }

            public static BuildResult Upgraded()
            {
                return new BuildResult()
                {
                    buildResultType = BuildResultType.WasUpgraded
                };
            }
        }
    }
}
