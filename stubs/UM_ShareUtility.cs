// Stand-in for the share plug-in (UM_ShareUtility): nothing is posted; it logs the text and picture size it was handed.
using UnityEngine;

public static class UM_ShareUtility
{
    public static void InstagramShare(string text, Texture2D texture)
    {
        Log("Instagram", text, texture);
    }

    public static void TwitterShare(string text, Texture2D texture)
    {
        Log("Twitter", text, texture);
    }

    private static void Log(string service, string text, Texture2D texture)
    {
        Debug.Log(service + " share: " + text + " / picture " + (texture == null ? "none" : texture.width + "x" + texture.height));
    }
}
