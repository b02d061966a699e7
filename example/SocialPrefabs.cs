// The social side: the services that live on from the start (Google Play sign-in and the profiles, cloud messages,
// local reminders), the friends' pictures on the map (a row of hidden pictures over each stage button) with the reward
// banner, and the finder's social parts in a level.
using UnityEngine;
using UnityEngine.UI;

public static class SocialPrefabs
{
    // Pictures over each stage button, for that many friends.
    const int FriendsPerStage = 3;

    public static void Services()
    {
        Make.Add<GooglePlayGame>("GooglePlayGame");
        Make.Add<CloudMessageReceiver>("CloudMessageReceiver");
        Make.Add<LocalNotificationManager>("LocalNotificationManager");
    }

    public static void Map(Transform map, int stages)
    {
        MapMenuSocial social = map.gameObject.AddComponent<MapMenuSocial>();
        social.StageAvatars = new FriendAvatars[stages];
        for (int stage = 1; stage <= stages; stage++)
        {
            FriendAvatars friends = Make.Ui<FriendAvatars>("Friends", map.Find("ButtonStage" + stage));
            friends.avatars = new AvatarImage[FriendsPerStage];
            for (int i = 0; i < FriendsPerStage; i++)
            {
                AvatarImage avatar = Make.Ui<AvatarImage>("Friend" + (i + 1), friends.transform);
                avatar.avatar = Make.Ui<Image>("Picture", avatar.transform);
                avatar.gameObject.SetActive(false);
                friends.avatars[i] = avatar;
            }
            social.StageAvatars[stage - 1] = friends;
        }

        GiftEarnedNotification gift = Make.Ui<GiftEarnedNotification>("GiftEarned", map.parent);
        gift.imageRoundCircle = Make.Ui<Image>("Circle", gift.transform);
        gift.animatorIcon = Make.Ui<Image>("Icon", gift.transform).gameObject.AddComponent<Animator>();
        gift.animatorLighting = Make.Ui<Image>("Lighting", gift.transform).gameObject.AddComponent<Animator>();
        gift.textDescriptionGroup = Make.Ui<CanvasGroup>("Description", gift.transform);
        gift.textDescription = Make.Text("Text", gift.textDescriptionGroup.transform, "");
    }

    public static void Finder(Finder finder)
    {
        finder.socialManager = finder.gameObject.AddComponent<SocialManager>();
        finder.googlePlayGame = GooglePlayGame.Instance;
    }
}
