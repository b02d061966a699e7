/*
 * Coordinates several ad networks for each AdPlacement in a Unity scene. Awake maps each
 * configured network type to its prefab. Load builds a priority-ordered list of enabled networks
 * that have an id for the placement, instantiates a fresh copy of each under a child object named
 * after the placement, copies any supplied listeners onto it and starts its load. ShowAd walks
 * that per-placement list in order, loading first if no list exists, shows the first ad that
 * reports itself loaded, and reports a failed completion when none can show. Remote settings can
 * change the preferred network and switch networks on or off while the game runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PeldaTro
{
    /// <summary>
    /// Thong tin network quang cao
    /// </summary>
    [Serializable]
    public class AdNetworkInfor
    {
        /// <summary>
        /// A pair set in the Inspector: the network type and the prefab that AdsController copies
        /// for it.
        /// </summary>
        public AdNetwork type;
        public BaseAdsNetwork adnetwork;
    }

    /// <summary>
    /// Sét danh mục các sự kiện liên quan tới quảng cáo
    /// </summary>
    public class AdListenerContainer
    {
        /// <summary>
        /// Each non-null callback here replaces the matching callback on a network instance in Load
        /// and ShowAd; null entries leave that instance's existing callback in place. OnAdCompleted
        /// is copied into the instance's OnAdFinished.
        /// </summary>
        public Action<AdNetwork> OnInitialize;
        public Action<AdNetwork, AdPlacement, AdEndedEventArgs> OnAdCompleted;
        public Action<AdNetwork, AdPlacement> OnAdStarted;
        public Action<AdNetwork, AdPlacement> OnAdFailedToLoad;
        public Action<AdNetwork, AdPlacement> OnAdLoaded;
    }

    public class AdsController : MonoBehaviour
    {
        /// <summary>
        /// Remote settings keys read in RemoteSettingsUpdated: the name of the preferred network
        /// and one enable flag per network.
        /// </summary>
        private const string KEY_PRIORITY_AD_NET = "priority_ad_network";
        private const string KEY_ADMOB_ENABLE = "admob_ads_enable";
        private const string KEY_UNITY_ENABLE = "unity_ads_enable";
        private const string KEY_IRONSRC_ENABLE = "ironsrc_ads_enable";

        /// <summary>
        /// The network tried first; the rest of the order is fixed by SetPriorityAdnet, and remote
        /// settings can replace this value.
        /// </summary>
        [SerializeField]
        public AdNetwork PriorityAdNetwork;

        public AdNetworkInfor[] AdNetworkInfor;
        /// <summary>
        /// The same dictionary object as AdConfig.Instance.AdConfigs, assigned in Awake, so enable
        /// flags changed by remote settings are seen by IsAdnetworkAvailable.
        /// </summary>
        public Dictionary<AdNetwork,AdConfig.AdPlacementConfig> AdPlacementConfigs;

        /// <summary>
        /// Maps each network to its prefab from AdNetworkInfor; Load instantiates copies of these
        /// prefabs rather than using them directly.
        /// </summary>
        Dictionary<AdNetwork, BaseAdsNetwork> AdNetworkList;

        private static AdsController _adsController;

        public bool showTestAdsOnEditor = true;

        /// <summary>
        /// For each placement, the live network instances in priority order as built by the last
        /// Load. A null value means a Load reset the entry but did not finish.
        /// </summary>
        private readonly Dictionary<AdPlacement, LinkedList<BaseAdsNetwork>> CurrentAdList =
            new Dictionary<AdPlacement, LinkedList<BaseAdsNetwork>>();

        public static AdsController Instance
        {
            // Caches the first AdsController found in the scene; OnDestroy clears the cache so the
            // next access searches again.
            get { return _adsController ?? (_adsController = FindObjectOfType<AdsController>()); }
        }


        /// <summary>
        /// Tải quảng cáo theo vị trí hiển thị
        /// </summary>
        /// <param name="adPlacement">Vị trí cần hiển thị quảng cáo</param>
        /// <param name="adListenerContainer">Hàng loạt các sự kiện liên quan tới việc hiển thị quảng cáo</param>
        public void Load(AdPlacement adPlacement, AdListenerContainer adListenerContainer = null)
        {
            // Uses the current preferred network, which remote settings may have changed.
            Load(adPlacement, PriorityAdNetwork, adListenerContainer);
        }

        /// <summary>
        /// Tải quảng cáo theo vị trí hiển thị
        /// </summary>
        /// <param name="adPlacement">Vị trí cần hiển thị quảng cáo</param>
        /// <param name="adNetwork">Nhà phân phối quảng cáo</param>
        /// <param name="adListenerContainer">Hàng loạt các sự kiện liên quan tới việc hiển thị quảng cáo</param>
        public void Load(AdPlacement adPlacement, AdNetwork adNetwork, AdListenerContainer adListenerContainer = null)
        {
            // Without config from Awake nothing is loaded, and the placement keeps its previous
            // list.
            if (AdPlacementConfigs == null)
            {
                return;
            }

            try
            {
                //destroy old ads
                if (CurrentAdList.ContainsKey(adPlacement) && CurrentAdList[adPlacement] != null &&
                    CurrentAdList[adPlacement].Count > 0)
                {
                    // The list is copied before iterating. Each old instance's parent is the
                    // placement node created by the earlier Load, and Destroy with 1 second
                    // removes that node and its ads after a one-second delay.
                    var lst = new List<BaseAdsNetwork>(CurrentAdList[adPlacement]);// we make a copy of the list
                    foreach (var item in lst)
                    {
                        Destroy(item.transform.parent.gameObject, 1f);
                    }
                }

                //tạo list mới
                CurrentAdList[adPlacement] = null;

                // The entry was set to null just above, so if rebuilding fails the placement has
                // no usable list and ShowAd will load again.
                var adList = new LinkedList<BaseAdsNetwork>();

                // Example: with Unity preferred and all three networks enabled, the order is
                // Unity, IronSource, Admob; disabled or missing networks are dropped.
                var prioritiedAdsList = SetPriorityAdNet(adNetwork);

                var current = prioritiedAdsList.First;

                // A new child object per Load groups this placement's instances, so the next Load
                // can destroy them together.
                var placementNode = new GameObject(adPlacement.ToString());
                placementNode.transform.SetParent(this.transform);
                placementNode.transform.localPosition = Vector3.zero;

                do
                {
                    // With an empty priority list, current is null; continue jumps to the while
                    // test, which ends the loop.
                    if (current == null)
                    {
                        continue;
                    }

                    var kvp = current.Value;
                    var network = kvp.Key;

                    // A network with no id for this placement is skipped; the Test network
                    // bypasses this id check.
                    if (network != AdNetwork.Test)
                    {
                        if (AdPlacementConfigs[network].placementIds == null || !AdPlacementConfigs[network].placementIds.ContainsKey(adPlacement))
                        {
                            current = current.Next;
                            continue;
                        }
                    }


                    var adPref = kvp.Value;
                    // Each Load instantiates a fresh copy of the network prefab, so every
                    // placement has its own instances and callbacks.
                    var ad = Instantiate(adPref);
                    ad.transform.parent = placementNode.transform;

                    if (adListenerContainer != null)
                    {
                        if (adListenerContainer.OnInitialize != null)
                        {
                            ad.OnInitialize = adListenerContainer.OnInitialize;
                        }
                        if (adListenerContainer.OnAdStarted != null)
                        {
                            ad.OnAdStarted = adListenerContainer.OnAdStarted;
                        }
                        if (adListenerContainer.OnAdLoaded != null)
                        {
                            ad.OnAdLoaded = adListenerContainer.OnAdLoaded;
                        }
                        if (adListenerContainer.OnAdFailedToLoad != null)
                        {
                            ad.OnAdFailedToLoad = adListenerContainer.OnAdFailedToLoad;
                        }
                        if (adListenerContainer.OnAdCompleted != null)
                        {
                            ad.OnAdFinished = adListenerContainer.OnAdCompleted;
                        }
                    }
                    // Every network in the list is asked to load, not just the first, so ShowAd
                    // can fall back to a later network that finished loading.
                    ad.Load(adPlacement);

                    adList.AddLast(ad);

                    current = current.Next;

                } while (current != null);

                // The list is stored only after every network has been processed.
                CurrentAdList[adPlacement] = adList;
            }
            catch (Exception ex)
            {
                // Exceptions are written to the console and not rethrown; if one happened after
                // the reset, the entry stays null.
                Console.WriteLine(ex);
            }

        }

        /// <summary>
        /// Hien thi quang cao
        /// </summary>
        /// <param name="adPlacement"></param>
        /// <param name="adListenerContainer"></param>
        public void ShowAd(AdPlacement adPlacement, AdListenerContainer adListenerContainer = null)
        {
            ShowAd(adPlacement, PriorityAdNetwork, adListenerContainer);
        }

        /// <summary>
        /// Hiển thị quảng cáo theo vị trí, ưu tiên xem quảng cáo trước.
        /// Show xong quảng cáo theo placement nào thì id của placement đó được tính. Đồng thời sẽ tự động load lại luôn cho lần
        /// hiển thị sau
        /// </summary>
        /// <param name="adPlacement">Vị trí hiển thị quảng cáo</param>
        /// <param name="adNetwork">Nhà phân phối quảng cáo</param>
        /// <param name="adListenerContainer">Hàng loạt các sự kiện liên quan tới việc hiển thị quảng cáo</param>
        public void ShowAd(AdPlacement adPlacement, AdNetwork adNetwork, AdListenerContainer adListenerContainer = null)
        {
            if (AdPlacementConfigs == null)
            {
                return;
            }

            try
            {
                LinkedList<BaseAdsNetwork> adList;
                // An existing non-empty list is reused. Otherwise Load runs now, and the instances
                // it has just started are checked right away.
                if (CurrentAdList.ContainsKey(adPlacement) && CurrentAdList[adPlacement] != null &&
                       CurrentAdList[adPlacement].Count > 0)
                {
                    adList = CurrentAdList[adPlacement];
                }
                else
                {
                    Load(adPlacement, adNetwork, adListenerContainer);
                    // Load leaves the entry null when it fails partway, so an empty list is used
                    // and the failure report below follows.
                    adList = (CurrentAdList[adPlacement] == null)
                        ? new LinkedList<BaseAdsNetwork>()
                        : CurrentAdList[adPlacement];
                }

                BaseAdsNetwork adInstance = null;

                var current = adList.First;

                // Walks the list in priority order and shows only the first instance whose network
                // reports the placement loaded. For example, if Unity is not ready but IronSource
                // is, IronSource shows and Admob is not asked.
                do
                {
                    if (current == null)
                    {
                        break;
                    }

                    var ad = current.Value;
                    if (!ad.IsAdsLoaded(adPlacement))
                    {
                        current = current.Next;
                        continue;
                    }

                    if (adListenerContainer != null)
                    {
                        if (adListenerContainer.OnInitialize != null)
                        {
                            ad.OnInitialize = adListenerContainer.OnInitialize;
                        }
                        if (adListenerContainer.OnAdStarted != null)
                        {
                            ad.OnAdStarted = adListenerContainer.OnAdStarted;
                        }
                        if (adListenerContainer.OnAdLoaded != null)
                        {
                            ad.OnAdLoaded = adListenerContainer.OnAdLoaded;
                        }
                        if (adListenerContainer.OnAdFailedToLoad != null)
                        {
                            ad.OnAdFailedToLoad = adListenerContainer.OnAdFailedToLoad;
                        }
                        if (adListenerContainer.OnAdCompleted != null)
                        {
                            ad.OnAdFinished = adListenerContainer.OnAdCompleted;
                        }
                    }

                    ad.Show(adPlacement, false);
                    adInstance = ad;
                    break;

                } while (current != null);


                // Unity's object truthiness: this is false when no instance was shown.
                if (!adInstance)
                {
                    Debug.LogError("6. All ad network fail to show");
                    // The failure goes to the caller's OnAdCompleted when one is given, otherwise
                    // to the first instance's OnAdFinished. IsFailedToLoad is true, and the
                    // network passed is the requested one, not one that was tried.
                    if (adListenerContainer != null && adListenerContainer.OnAdCompleted != null)
                    {
                        // callback ads completed
                        adListenerContainer.OnAdCompleted.Invoke(adNetwork, adPlacement, new AdEndedEventArgs
                        {
                            IsFailedToLoad = true,
                            IsCompletedView = false,
                            TimeWatched = 0,
                            WasCallToActionClicked = false
                        });
                    }
                    else
                    {
                        if (adList.First != null && adList.First.Value != null &&
                            adList.First.Value.OnAdFinished != null)
                        {
                            adList.First.Value.OnAdFinished.Invoke(adNetwork, adPlacement,
                                new AdEndedEventArgs
                                {
                                    IsFailedToLoad = true,
                                    IsCompletedView = false,
                                    TimeWatched = 0,
                                    WasCallToActionClicked = false
                                });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
               Console.WriteLine(ex);
            }

        }




        public void HideAd(AdPlacement adPlacement)
        {
            if (CurrentAdList.ContainsKey(adPlacement) && CurrentAdList[adPlacement] != null &&
                CurrentAdList[adPlacement].Count > 0)
            {
                foreach (var ad in CurrentAdList[adPlacement])
                {
                    // Unity's object truthiness skips instances that have already been destroyed.
                    if (ad)
                    {
                        ad.HideAd(adPlacement);
                    }
                }
            }
        }

        /// <summary>
        /// Kiem tra co ads da san sang chua
        /// </summary>
        /// <param name="adPlacement">Kieu quang cao muon kiem tra</param>
        /// <returns>true: co the hien thi, false: chua the hien thi</returns>
        public bool IsAdsLoaded(AdPlacement adPlacement)
        {
            // True when any instance of the placement reports itself loaded, which is the same
            // test ShowAd uses to choose an instance.
            if (CurrentAdList.ContainsKey(adPlacement) && CurrentAdList[adPlacement] != null &&
                CurrentAdList[adPlacement].Count > 0)
            {
                foreach (var ad in CurrentAdList[adPlacement])
                {
                    if (ad != null && ad.IsAdsLoaded(adPlacement))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Khởi tạo danh sách Ad theo thứ tự ưu tiên khi hiển thị (trừ interstitial)
        /// </summary>
        /// <param name="adNetwork">Nha phan phoi quang cao</param>
        /// <returns>Danh sách Ad theo thứ tự ưu tiên</returns>

        private LinkedList<KeyValuePair<AdNetwork, BaseAdsNetwork>> SetPriorityAdNet(AdNetwork adNetwork)
        {
            // Returns a new list of the enabled networks in priority order for the given preferred
            // network.
            var priorityAdsNetworks = new LinkedList<KeyValuePair<AdNetwork, BaseAdsNetwork>>();
            priorityAdsNetworks.Clear();

            if (showTestAdsOnEditor)
            {
                SetPriorityAdnet(adNetwork, out priorityAdsNetworks);
            }
            else
            {
                SetPriorityAdnet(adNetwork, out priorityAdsNetworks);
            }
            return priorityAdsNetworks;
        }

        /// <summary>
        /// Set thứ tự ưu tiên hiển thị các quảng cáo
        /// </summary>
        /// <param name="adNetwork">Nha phan phoi quang cao</param>
        /// <param name="priorityAdsNetworks">Danh sách Ad theo thứ tự ưu tiên</param>
        private void SetPriorityAdnet(AdNetwork adNetwork, out LinkedList<KeyValuePair<AdNetwork, BaseAdsNetwork>> priorityAdsNetworks)
        {
            priorityAdsNetworks = new LinkedList<KeyValuePair<AdNetwork, BaseAdsNetwork>>();

            // The chosen network comes first and the others follow in a fixed order; Test or any
            // other value falls back to IronSource, Unity, Admob.
            switch (adNetwork)
            {
                case AdNetwork.IronSource:
                    AddPriorityAdnetwork(AdNetwork.IronSource, priorityAdsNetworks);
                    AddPriorityAdnetwork(AdNetwork.Unity, priorityAdsNetworks);
                    AddPriorityAdnetwork(AdNetwork.Admob, priorityAdsNetworks);
                    break;
                case AdNetwork.Unity:
                    AddPriorityAdnetwork(AdNetwork.Unity, priorityAdsNetworks);
                    AddPriorityAdnetwork(AdNetwork.IronSource, priorityAdsNetworks);
                    AddPriorityAdnetwork(AdNetwork.Admob, priorityAdsNetworks);
                    break;
                case AdNetwork.Admob:
                    AddPriorityAdnetwork(AdNetwork.Admob, priorityAdsNetworks);
                    AddPriorityAdnetwork(AdNetwork.IronSource, priorityAdsNetworks);
                    AddPriorityAdnetwork(AdNetwork.Unity, priorityAdsNetworks);
                    break;
                default:
                    AddPriorityAdnetwork(AdNetwork.IronSource, priorityAdsNetworks);
                    AddPriorityAdnetwork(AdNetwork.Unity, priorityAdsNetworks);
                    AddPriorityAdnetwork(AdNetwork.Admob, priorityAdsNetworks);
                    break;
            }
        }

        /// <summary>
        /// ad network is available before add priority
        /// </summary>
        /// <param name="adNetwork"></param>
        /// <returns></returns>
        private bool IsAdnetworkAvailable(AdNetwork adNetwork)
        {
            // A network qualifies only with a config entry whose isEnable is set and a non-null
            // prefab from AdNetworkInfor.
            return AdPlacementConfigs.ContainsKey(adNetwork) && AdPlacementConfigs[adNetwork].isEnable && AdNetworkList.ContainsKey(adNetwork) && AdNetworkList[adNetwork] != null;
        }

        /// <summary>
        /// Them cac adnetwork vao priority ngan ngau voi layer check
        /// </summary>
        /// <param name="adNetwork"></param>
        /// <param name="priorityAdsNetworks"></param>
        private void AddPriorityAdnetwork(AdNetwork adNetwork, LinkedList<KeyValuePair<AdNetwork, BaseAdsNetwork>> priorityAdsNetworks)
        {
            if(priorityAdsNetworks == null)
            {
                priorityAdsNetworks = new LinkedList<KeyValuePair<AdNetwork, BaseAdsNetwork>>();
            }
            // Networks that fail the availability check are left out, so the list can hold fewer
            // than three entries or none.
            if(IsAdnetworkAvailable(adNetwork)) //layer check open/close
            {
                priorityAdsNetworks.AddLast(new KeyValuePair<AdNetwork, BaseAdsNetwork>(adNetwork, AdNetworkList[adNetwork]));
            }            
        }

        private void Awake()
        {
            // With no configs the controller stays inert: AdNetworkList is not built and remote
            // settings are not subscribed.
            AdPlacementConfigs = AdConfig.Instance.AdConfigs;
            if (AdPlacementConfigs == null || AdPlacementConfigs.Count <= 0)
            {
                return;
            }

            var placementNode = new GameObject("Initial");
            placementNode.transform.SetParent(this.transform);
            placementNode.transform.localPosition = Vector3.zero;

            AdNetworkList = new Dictionary<AdNetwork, BaseAdsNetwork>();

            // A later entry with the same type overwrites the earlier one in AdNetworkList, but
            // each entry still gets an instance under the Initial node.
            foreach (var adnet in AdNetworkInfor)
            {
                AdNetworkList[adnet.type] = adnet.adnetwork;

                var instance = Instantiate(adnet.adnetwork);
                instance.transform.parent = placementNode.transform;
            }

            // Subscribed last, so only a controller that passed the config check reacts to remote
            // updates.
            RemoteSettings.Updated += RemoteSettingsUpdated;
        }

        void RemoteSettingsUpdated()
        {
            // The current values are the defaults, so keys missing from remote settings leave the
            // preferred network and flags unchanged; the name is parsed ignoring case.
            var priorityAdNetwork = RemoteSettings.GetString(KEY_PRIORITY_AD_NET, PriorityAdNetwork.ToString());
            PriorityAdNetwork = (AdNetwork) Enum.Parse(typeof (AdNetwork), priorityAdNetwork, true);

            // update enabled property
            if (AdPlacementConfigs.ContainsKey(AdNetwork.Admob) && AdPlacementConfigs[AdNetwork.Admob] != null)
            {
                // New enable flags take effect on the next Load, when SetPriorityAdNet rebuilds
                // the list; instances that already exist keep running.
                AdPlacementConfigs[AdNetwork.Admob].isEnable = RemoteSettings.GetBool(KEY_ADMOB_ENABLE,
                    AdPlacementConfigs[AdNetwork.Admob].isEnable);
            }

            if (AdPlacementConfigs.ContainsKey(AdNetwork.Unity) && AdPlacementConfigs[AdNetwork.Unity] != null)
            {
                AdPlacementConfigs[AdNetwork.Unity].isEnable = RemoteSettings.GetBool(KEY_UNITY_ENABLE,
                    AdPlacementConfigs[AdNetwork.Unity].isEnable);
            }
            if (AdPlacementConfigs.ContainsKey(AdNetwork.IronSource) && AdPlacementConfigs[AdNetwork.IronSource] != null)
            {
                AdPlacementConfigs[AdNetwork.IronSource].isEnable = RemoteSettings.GetBool(KEY_IRONSRC_ENABLE,
                    AdPlacementConfigs[AdNetwork.IronSource].isEnable);
            }
        }

        /// <summary>
        /// Drops all callbacks of the tracked instances and forgets the lists; the instances and
        /// their placement nodes stay in the scene.
        /// </summary>
        public void Clear()
        {
            foreach (var item in CurrentAdList)
            {
                foreach (var ads in item.Value)
                {
                    if (ads != null)
                    {
                        ads.OnInitialize = null;
                        ads.OnAdFailedToLoad = null;
                        ads.OnAdFinished = null;
                        ads.OnAdLoaded = null;
                        ads.OnAdStarted = null;
                    }
                }
            }

            CurrentAdList.Clear();
        }

        private void OnDestroy()
        {
            // Clears the cached singleton so Instance does not return this destroyed controller.
            _adsController = null;
        }
    }
}
