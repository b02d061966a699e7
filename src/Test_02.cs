using UnityEngine;

public class Test_02 : MonoBehaviour
{
    private void Awake()
    {
        GetComponent<FastReloadingItem>().Unlock();
    }


    // Update is called once per frame

    private void Update()
    {
    }
}
