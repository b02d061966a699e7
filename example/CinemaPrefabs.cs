// The cinema on the main menu: its area on the map with the countdown clock, the loading notice the ad shows under,
// and the ads controller (with its networks and the test ad screen) the area loads and shows the ad through.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class CinemaPrefabs
{
    public static void Add(MainMenu mainMenu, MenuManager menus, Transform prefabs)
    {
        Finder.Instance.adsController = Ads(prefabs);
        AreaCinema area = Make.Button("AreaCinema", mainMenu.transform.Find("Map")).gameObject.AddComponent<AreaCinema>();
        area.activeState = Make.Ui<RectTransform>("ActiveState", area.transform).gameObject;
        area.inActiveState = Make.Ui<RectTransform>("InactiveState", area.transform).gameObject;
        area.clockText = Make.Text("Clock", area.transform, "");
        menus.dialogPrefabs.Add(NotificationPrefab(prefabs));
    }

    public static NotificationMenu NotificationPrefab(Transform prefabs)
    {
        NotificationMenu notice = Make.Ui<NotificationMenu>("NotificationMenu", prefabs);
        notice.txtMessage = Make.Text("Message", notice.transform, "");
        return notice;
    }

    // The controller with the Admob, Unity and test networks; the test network's ad screen is a prefab.
    public static AdsController Ads(Transform prefabs)
    {
        AdsController ads = Make.Add<AdsController>("Ads");
        ads.admobAds = ads.gameObject.AddComponent<AdmobAds>();
        ads.unityAds = ads.gameObject.AddComponent<UnityAds>();
        ads.testAds = ads.gameObject.AddComponent<TestAds>();
        AdsTest testAd = Make.Canvas<AdsTest>("TestAd");
        testAd.transform.SetParent(prefabs, false);
        testAd.ads = Make.Ui<Image>("Ad", testAd.transform);
        testAd.btnShow = Make.Button("ButtonShowAd", testAd.transform);
        testAd.btnQuit = Make.Button("ButtonQuitAd", testAd.transform);
        testAd.btnFinish = Make.Button("ButtonFinishAd", testAd.transform);
        testAd.btnFailToLoad = Make.Button("ButtonFailAd", testAd.transform);
        ads.testAds.PeldaTro = testAd.gameObject;
        return ads;
    }
}
