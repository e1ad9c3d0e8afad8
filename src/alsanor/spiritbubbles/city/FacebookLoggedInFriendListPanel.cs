/*
 * Logged-in friend leaderboard for one level. It lists the player and each friend who has progress
 * on the level given by scoreData.nodePath, ranked by highscore. Update polls the model every
 * frame while logged in, because the load commands fill it asynchronously. The player item appears
 * once PlayerData exists, and the friend items are built once, when the first progress entries
 * arrive. SortList then orders the items, numbers their places and pads short lists with
 * placeholders.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using alsanor.spiritbubbles.application;

namespace alsanor.spiritbubbles.city
{
    public class FacebookLoggedInFriendListPanel : FacebookLoggedInPanel
    {
        public ScrollRect scrollRect;
        public RectTransform friendItemContainer;
        public FacebookScoreListItem friendItemPrefab;
        public FacebookScoreListItem playerItemPrefab;
        public List<RectTransform> placeholderItems;

        private readonly List<FacebookScoreListItem> _friendItems = new List<FacebookScoreListItem>();
        private FacebookScoreListItem _playerItem;
        private IImageCacheService _imageCacheService;
        private bool _hasAddedFriendItems;

        protected override void OnConfigure()
        {
            base.OnConfigure();
            // Looked up in the scene rather than injected, and each item's profile picture is
            // configured with it.
            _imageCacheService = FindObjectOfType<ImageCacheService>();
        }

        private void Update()
        {
            FacebookUIDataProvider facebookUIDataProvider = FacebookUIDataProvider;
            if (facebookUIDataProvider.facebookService.LoginState == LoginState.LoggedIn)
            {
                // While nodePath is invalid or the player has no progress for that city, no item
                // is made, so this check repeats on every later frame.
                if (_playerItem == null)
                {
                    FacebookUIDataProvider uiDataProvider = FacebookUIDataProvider;
                    if (uiDataProvider.facebookModel.PlayerData != null)
                    {
                        CreatePlayerItem();
                        SortList();
                    }
                }

                // The flag is never reset on this panel, so the friend items come only from the
                // first non-empty progress list seen.
                if (!_hasAddedFriendItems)
                {
                    if (FacebookUIDataProvider.facebookModel.FriendProgressList.Count > 0)
                    {
                        CleanUpFriendItems();
                        BuildFriendList();
                        SortList();
                        _hasAddedFriendItems = true;
                    }
                }
            }
        }

        private void BuildFriendList()
        {
            foreach (var facebookUserProgressData in FacebookUIDataProvider.facebookModel.FriendProgressList)
            {
                CreateFriendItem(facebookUserProgressData);
            }
        }

        private void CreateFriendItem(FacebookUserProgressData facebookUserProgressData)
        {
            FacebookUIDataProvider uiDataProvider = FacebookUIDataProvider;
            NodePath nodePath = uiDataProvider.scoreData.nodePath;
            // A friend gets an item only with progress for both the level's city and the level
            // itself. Other friends are left out.
            if (nodePath.IsValid())
            {
                CityProgress cityProgress = facebookUserProgressData.Progress.GetCityProgress(nodePath.city);
                if (cityProgress != null)
                {
                    LevelProgress levelProgress = cityProgress.GetLevelProgress(nodePath);
                    if (levelProgress != null)
                    {
                        FacebookScoreListItem facebookScoreListItem = Instantiate(friendItemPrefab);
                        facebookScoreListItem.transform.SetParent(friendItemContainer, false);
                        facebookScoreListItem.profilePicture.Configure(_imageCacheService);
                        facebookScoreListItem.SetupFromUserData(facebookUserProgressData.FacebookUserData,
                                                                levelProgress.highscore);
                        _friendItems.Add(facebookScoreListItem);
                    }
                }
            }
        }

        private void CreatePlayerItem()
        {
            FacebookUIDataProvider uiDataProvider = FacebookUIDataProvider;
            NodePath nodePath = uiDataProvider.scoreData.nodePath;
            if (nodePath.IsValid())
            {
                FacebookUIDataProvider dataProvider = FacebookUIDataProvider;
                CityProgress cityProgress = dataProvider.userDataModel.progress.GetCityProgress(nodePath.city);
                if (cityProgress != null)
                {
                    // The player item is created whenever the city has progress, so a level not
                    // yet reached still shows with score 0.
                    _playerItem = Instantiate(playerItemPrefab);
                    _playerItem.transform.SetParent(friendItemContainer, false);
                    _playerItem.profilePicture.Configure(_imageCacheService);
                    LevelProgress levelProgress = cityProgress.GetLevelProgress(nodePath);
                    if (levelProgress != null)
                    {
                        _playerItem.SetupFromUserData(FacebookUIDataProvider.facebookModel.PlayerData,
                                                      levelProgress.highscore);
                    }
                    else
                    {
                        _playerItem.SetupFromUserData(FacebookUIDataProvider.facebookModel.PlayerData, 0);
                    }
                }
            }
        }

        private void CleanUpFriendItems()
        {
            foreach (var friendItem in _friendItems)
            {
                Destroy(friendItem.gameObject);
            }

            _friendItems.Clear();
        }

        private void SortList()
        {
            List<FacebookScoreListItem> sortedList = new List<FacebookScoreListItem>();
            sortedList.AddRange(_friendItems);
            // The player item may not exist yet, since it depends on PlayerData and a valid
            // nodePath.
            if(_playerItem)
                sortedList.Add(_playerItem);
            sortedList.Sort(CompareItemsDescending);
            // Needs at least four placeholderItems. Both leading placeholders go to sibling index
            // 0, so the second ends up before the first. With 2 entries both leading placeholders
            // show, with 3 or 4 only placeholderItems[1] shows, and with 5 or more neither does.
            // Hidden placeholders are still repositioned.
            UpdatePlaceholderItem(placeholderItems[0], sortedList.Count < 3, 0);
            UpdatePlaceholderItem(placeholderItems[1], sortedList.Count < 5, 0);

            for (int i = 0; i < sortedList.Count; i++)
            {
                // Offset by 2 to follow the two leading placeholders, assuming the container holds
                // only placeholders and items. Places count from 1, so the top score gets place 1.
                sortedList[i].transform.SetSiblingIndex(i + 2);
                sortedList[i].SetPlace(i + 1);
            }

            // The trailing placeholders mirror the leading ones' visibility rules. Both are
            // inserted just past the items, which leaves placeholderItems[3] before
            // placeholderItems[2].
            UpdatePlaceholderItem(placeholderItems[2], sortedList.Count < 5, sortedList.Count + 2);
            UpdatePlaceholderItem(placeholderItems[3], sortedList.Count < 3, sortedList.Count + 2);
            // Horizontal scrolling is on only with more than four entries: 5 entries scroll, 4 do
            // not.
            scrollRect.horizontal = sortedList.Count > 4;
        }

        private void UpdatePlaceholderItem(RectTransform placeholderItem, bool isVisible, int siblingIndex)
        {
            placeholderItem.gameObject.SetActive(isVisible);
            placeholderItem.SetSiblingIndex(siblingIndex);
        }

        private int CompareItemsDescending(FacebookScoreListItem a, FacebookScoreListItem b)
        {
            // Negating CompareTo gives descending order. For scores 500 and 300, CompareTo returns
            // 1, which becomes -1, so the 500 item comes first.
            int compareValue = a.Score.CompareTo(b.Score) * -1;
            if (compareValue == 0)
            {
                // On equal scores the player ranks ahead of the friend.
                if (a == _playerItem)
                {
                    compareValue = -1;
                }

                if (b == _playerItem)
                {
                    compareValue = 1;
                }
            }

            return compareValue;
        }
    }
}
