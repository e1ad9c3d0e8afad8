/*
 * Drives the dialog for building a factory on a city node. Configure checks whether enough
 * builders are collected and fills the builder counter. It then shows the single-resource panel or
 * the selectable panel, depending on how many resource options the factory config lists, and
 * enables the build button and ribbon only when ready. Pressing build either runs
 * BuildFactoryCommand for the one resource type or opens a nested dialog to choose a type. Either
 * path dismisses with a Built result that carries net coins and resources.
 */
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.city.config;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using alsanor.spiritbubbles.foundation;
using TMPro;

namespace alsanor.spiritbubbles.city
{
    public class BuildFactoryDialogRoot : BaseBuildDialogRoot
    {
        public Button closeButton;
        public Button buildButton;
        public TextMeshProUGUI nameLabel;

        public GameObject ribbon;
        public BuildFactorySinglePanel nonSelectablePanel;
        public BuildFactorySelectablePanel selectablePanel;
        public BeaverCounterPanel beaverCounterPanel;

        private NodePath _nodePath;
        /// <summary>
        /// Set by SetupFactoryTypeVisuals and read on click; _typeIfNotSelectable is assigned only
        /// when the factory has exactly one option.
        /// </summary>
        private bool _isSelectableFactory;
        private Resource.Type _typeIfNotSelectable;
        private bool _isReadyToBuild;

        public BuildFactoryDialogRoot()
        {
        }

        [Inject] public CommandFactory _commandFactory { private get; set; }

        [Inject] public CityModel _cityModel { private get; set; }

        [Inject] public IResourceDescriptionConfig _resourceDescriptions { private get; set; }
        [Inject] public IBuilderDescriptionsConfig _builderDescriptionsConfig { private get; set; }
        [Inject] public IFactoryDescriptionConfig _factoryDescriptionsConfig { private get; set; }

        public override void OnPostConstruct()
        {
            closeButton.AddClickListener(HandleCloseButtonClicked);
            buildButton.AddClickListener(HandleBuildButtonClicked);
        }

        public override void Configure(NodePath nodePath)
        {
            _nodePath = nodePath;

            // The builder check must run before SetupFactoryTypeVisuals, because both panels read
            // _isReadyToBuild to choose built or blueprint visuals.
            _isReadyToBuild = DisplayAndCheckBuilders();

            SetupFactoryTypeVisuals();

            buildButton.interactable = _isReadyToBuild;

            ribbon.SetActive(_isReadyToBuild);
        }

        private bool DisplayAndCheckBuilders()
        {
            IBuildersDependentConfig buildingConfig = _cityModel.GetBuildersDependentNodeAt(_nodePath);
            int currentCount = _cityModel.GetAmountOfBuildersCollectedForBuilding(_nodePath);
            int requiredCount = buildingConfig.GetBuilders().Count;

            BuilderDescriptionConfigEntry builderDescription = _builderDescriptionsConfig.GetDescriptionForType(buildingConfig.GetBuilderType());
            beaverCounterPanel.Configure(currentCount, requiredCount, builderDescription, buildingConfig);

            // Ready once the collected count reaches the length of the builder list: 3 of 3 or 4
            // of 3 passes, 2 of 3 does not.
            return currentCount >= requiredCount;
        }

        private void SetupFactoryTypeVisuals()
        {
            FactoryNodeConfig factoryConfig = _cityModel.cityConfig.GetFactoryNodeConfig(_nodePath);
            // More than one option makes the factory selectable, and exactly one fixes the type.
            // The code expects at least one option, since resourceOptions[0] is read otherwise.
            _isSelectableFactory = factoryConfig.resourceOptions.Count > 1;

            selectablePanel.gameObject.SetActive(_isSelectableFactory);
            nonSelectablePanel.gameObject.SetActive(!_isSelectableFactory);

            if (!_isSelectableFactory)
            {
                _typeIfNotSelectable = factoryConfig.resourceOptions[0];

                nameLabel.text = LocalizationHelpers.GetFactoryName(_typeIfNotSelectable);

                FactoryDescriptionConfigEntry factoryDescription = _factoryDescriptionsConfig.GetDescriptionForType(_typeIfNotSelectable);
                ResourceDescriptionConfigEntry resourceDescription = _resourceDescriptions.GetDescriptionForType(_typeIfNotSelectable);

                nonSelectablePanel.Configure(_isReadyToBuild, factoryDescription, resourceDescription);

            } else
            {
                nameLabel.text = L.Format(LocaKeys.CITY_choosable_factory_worksite);

                selectablePanel.Configure(_isReadyToBuild);
            }
        }

        private void HandleBuildButtonClicked()
        {
            // For a fixed type, the button is disabled before the build starts so a second tap
            // cannot start another build. The selectable path leaves the button enabled, because
            // the nested dialog may end without a build.
            if (!_isSelectableFactory)
            {
                buildButton.interactable = false;
                StartCoroutine(BuildRoutine());
            }
            else
            {
                StartCoroutine(SelectFactoryTypeRoutine());
            }

        }

        private IEnumerator SelectFactoryTypeRoutine()
        {
            var dialogCommand = _commandFactory.Get<ShowModalDialogCommand<SelectFactoryTypeDialogRoot, BuildResult>>();
            yield return dialogCommand.ExecuteAsync((dialogRoot =>
            {
                dialogRoot.Configure(_nodePath);
            }));
            // Only a WasBuilt result closes this dialog and is passed on; any other result leaves
            // it open for another try or for closing.
            var result = dialogCommand.UserAction;
            if (result.buildResultType == BuildResult.BuildResultType.WasBuilt)
            {
                Dismiss(result);
            }
        }

        private IEnumerator BuildRoutine()
        {
            var command = _commandFactory.Get<BuildFactoryCommand>();
            command.Configure(_typeIfNotSelectable, false);
            yield return command.ExecuteAsync(_nodePath);
            // The command's netCoins and netResources are read only after ExecuteAsync has been
            // waited on, then wrapped into the Built result.
            Dismiss(BuildResult.Built(command.netCoins, command.netResources));
        }
    }
}
