/*
 * Static flags shared by other scripts; isStopped begins as true.
 */
using UnityEngine;

public class Staticchecks : MonoBehaviour
{
    public static bool isGameOver;
    public static bool isStopped = true;
    public static bool fromRetryBt;
    public static bool fromWatchAd;

}
