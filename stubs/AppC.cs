// Stand-in for the AppC billing SDK: answers unpaid; its inquiry key and item counts are kept in the save folder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static class AppC
{
    private static string Dir { get { return Path.Combine(Application.persistentDataPath, "AppC"); } }

    // Setup finishes at the next frame and sends FinishedSetupAppC(true) to the caller's GameObject.
    public static void Setup(MonoBehaviour caller)
    {
        caller.StartCoroutine(FinishSetup(caller.gameObject));
    }

    private static IEnumerator FinishSetup(GameObject receiver)
    {
        yield return null;
        receiver.SendMessage("FinishedSetupAppC", true);
    }

    // Made once per save folder and kept.
    public static string GetInquiryKey()
    {
        string file = Path.Combine(Dir, "inquiry_key");
        if (!File.Exists(file))
        {
            Directory.CreateDirectory(Dir);
            File.WriteAllText(file, Guid.NewGuid().ToString("N").Substring(0, 12).ToUpperInvariant());
        }
        return File.ReadAllText(file);
    }

    public static class ItemStore
    {
        private static string File_ { get { return Path.Combine(Dir, "item_counts"); } }

        public static int GetItemCount(string itemId)
        {
            int n;
            return Read().TryGetValue(itemId, out n) ? n : 0;
        }

        public static void SetItemCount(string itemId, int count)
        {
            var d = Read();
            d[itemId] = count;
            Directory.CreateDirectory(Dir);
            File.WriteAllLines(File_, d.Select(kv => kv.Key + "\t" + kv.Value));
        }

        public static void AddItemCount(string itemId, int count)
        {
            SetItemCount(itemId, GetItemCount(itemId) + count);
        }

        // The stand-in has no item groups of its own: an item's group is named after its ID.
        public static string GetGroupName(string itemId)
        {
            return itemId;
        }

        // No store here: nothing can be bought.
        public static void OpenItemStoreView()
        {
            Debug.Log("AppC: item store view opened (stand-in, nothing is sold)");
        }

        private static Dictionary<string, int> Read()
        {
            var d = new Dictionary<string, int>();
            if (File.Exists(File_))
                foreach (string line in File.ReadAllLines(File_))
                {
                    string[] kv = line.Split('\t');
                    d[kv[0]] = int.Parse(kv[1]);
                }
            return d;
        }
    }
}
