/*
 * Awake does nothing, and DisableAdmobReporting only writes a debug log line.
 */
using UnityEngine;


public class BuildBridge : MonoBehaviour
{
    void Awake()
    {
    }

    public static void DisableAdmobReporting()
    {
        Debug.Log("DISABLE ADMOB PLEASE");
    }
}
