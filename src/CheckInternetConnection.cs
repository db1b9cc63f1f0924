/*
 * Keeps a static instance, set by the last component to wake, whose checkCon flag mirrors whether
 * any internet is reachable, refreshed in Awake and every Update.
 */
using UnityEngine;

public class CheckInternetConnection : MonoBehaviour
{
    public static CheckInternetConnection instance;

    public bool checkCon;

    void Awake()
    {
        instance = this;
        checkCon = Application.internetReachability != NetworkReachability.NotReachable;
    }

    void Update()
    {
        checkCon = Application.internetReachability != NetworkReachability.NotReachable;
    }
}
