/*
 * Builds asset bundle paths and asset names for the home port and town screens from ID-based
 * format strings. It then starts asynchronous loads through the asset loader and passes each
 * loaded asset to a callback. Every method returns the subscription so the caller can dispose of
 * it, for example by tying it to a component's lifetime.
 */
using System;
using VELBEVEX.AssetBundle;
using UniRx;
using UnityEngine;


namespace Marine.Menu.Home.Port
{
    public static class HomePortResourceLoader
    {
        //共通AssetBundlePath
        public const string CommonAssetBundlePath = "Menu/Home/Common";

        //Homeport用のAssetBundlePath
        public const string HomePortAssetBundlePath = "Menu/Home/Homeport";

        //Town共通のAssetBundlePath
        public const string TownCommonAssetBundlePath = "Menu/Home/Town";

        //TownのAssetBundlePathFormat
        public const string TownAssetBundlePath = "Menu/Home/Town{0:00}";

        //TownのBg名フォーマット
        public const string TownBgNameFormat = "town_bg_{0:000}_{1}";

        //Homeport施設配置用DataSet名
        public const string HomePortFacilityPlacementDataSet = "HomePortFacilityPlacementDataSet";

        //Town施設配置用DataSet名フォーマット
        public const string TownFacilityPlacementDataSet = "TownFacilityPlacementDataSet_{0:00}";

        //施設アイコンpathフォーマット
        public const string FacilityIconPathFormat = "facility_{0:00}_{1}";

        //施設仮で表示するアイコンのpath
        public const string FacilityOnExpansionIconPath = "facility_on_expansion";

        //HomePort背景テクスチャロード
        public static IDisposable LoadHomeportBgTexture(int townId, int imageId, Action<Texture> onCompleted)
        {
            // The home port background comes from the home port bundle, not from a per-town
            // bundle. With town ID 100 and image 2, the asset name is town_bg_100_2.
            var bgName = string.Format(TownBgNameFormat, townId, imageId);

            return AssetLoader.LoadAsObservable<Texture>(HomePortAssetBundlePath, bgName)
                .Subscribe(asset => { onCompleted(asset); });
        }

        //Town背景テクスチャロード
        public static IDisposable LoadTownBgTexture(int townId, int imageId, Action<Texture> onCompleted)
        {
            // The town ID is padded to two digits for the bundle and to three digits for the asset
            // name. For example, town 5 with image 1 gives bundle Menu/Home/Town05 and asset
            // town_bg_005_1.
            var townAssetBundlePath = string.Format(TownAssetBundlePath, townId);
            var bgName = string.Format(TownBgNameFormat, townId, imageId);

            return AssetLoader.LoadAsObservable<Texture>(townAssetBundlePath, bgName)
                .Subscribe(asset => { onCompleted(asset); });
        }

        //施設アイコンロード
        public static IDisposable LoadTownFacilityIcon(FacilityModel facility, bool isForceNormalIcon,
            Action<Sprite> onCompleted)
        {
            string assetBundlePath = string.Empty;
            string assetName = string.Empty;

            // The real icon is used only for a facility in Normal state, unless the caller forces
            // it. Any other state shows the shared placeholder icon from the common bundle.
            bool isNormal = (facility.State == FacilityModel.FacilityState.Normal);

            if (isNormal || isForceNormalIcon)
            {
                //通常アイコン表示
                assetBundlePath = facility.IsHomeport
                    ? HomePortAssetBundlePath
                    : TownCommonAssetBundlePath;
                // For example, facility 7 with image 3 gives facility_07_3. It is taken from the
                // home port bundle for home port facilities and from the shared town bundle
                // otherwise.
                assetName = string.Format(FacilityIconPathFormat, facility.Id, facility.ImageId);
            }
            else
            {
                //仮アイコン表示
                assetBundlePath = CommonAssetBundlePath;
                assetName = FacilityOnExpansionIconPath;
            }

            return AssetLoader.LoadAsObservable<Sprite>(assetBundlePath, assetName)
                .Subscribe(asset => { onCompleted(asset); },
                    ex =>
                    {
                        // Only this loader handles load errors. It shows an asset load error popup
                        // with no message and logs out when the popup closes.
                        PopupWindowManager.AssetLoadError((string)null, () => { GameManager.Logout(); });
                    });
        }

        //HomePort施設配置情報ロード
        public static IDisposable LoadHomeportPlacementDataSet(Action<FacilityPlacementDataSet> onCompleted)
        {
            // Uses a fixed asset name, so every load here gets the same placement set.
            return AssetLoader.LoadAsObservable<FacilityPlacementDataSet>(HomePortAssetBundlePath,
                    HomePortFacilityPlacementDataSet)
                .Subscribe(asset => { onCompleted(asset); });
        }

        //Town施設配置情報ロード
        public static IDisposable LoadTownPlacementDataSet(int townId, Action<FacilityPlacementDataSet> onCompleted)
        {
            var townAssetBundlePath = string.Format(TownAssetBundlePath, townId);
            // For example, town 3 gives TownFacilityPlacementDataSet_03 inside Menu/Home/Town03.
            var townFacilityPlacementDataSetName = string.Format(TownFacilityPlacementDataSet, townId);

            return AssetLoader.LoadAsObservable<FacilityPlacementDataSet>(townAssetBundlePath,
                    townFacilityPlacementDataSetName)
                .Subscribe(asset => { onCompleted(asset); });
        }
    }
}
