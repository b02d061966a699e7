// The Loading scene, and the loading door that every scene holds: it closes over a scene and opens over the next.
using UnityEngine;

public static class LoadingScene
{
    public static void Build()
    {
        Door(null);
    }

    // state: the door's animator state when the scene opens ("closed" in a scene the door opens on).
    public static LoadingController Door(string state)
    {
        LoadingController door = Make.Canvas<LoadingController>("LoadingDoor");
        door.anim = door.gameObject.AddComponent<Animator>();
        door.anim.defaultState = state;
        door.anim.AddClipEndEvent("open", "OnOpened");
        door.message = Make.Text("Message", door.transform, "");
        door.onboardingTip.message = "Welcome! Hold back the zombies to learn the basics.";
        door.tipContents = new[] { new LoadingController.TipContent { message = "Upgrade your weapons between levels." } };
        return door;
    }
}
