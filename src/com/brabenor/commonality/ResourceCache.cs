using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace com.brabenor.commonality
{
    /// <summary>
    /// 远程资源缓存: 先查内存, 再查本地缓存目录, 最后下载并写入缓存
    /// </summary>
    public class ResourceCache : MonoBehaviour
    {
        public delegate void OnRequestOver(byte[] data);

        public static ResourceCache share_cache;

        private string asset_directory;
        private Dictionary<string, byte[]> cache = new Dictionary<string, byte[]>();

        void Awake()
        {
            share_cache = this;
        }

        public void SetAssetDirectory(string dir)
        {
            asset_directory = Application.persistentDataPath + "/" + dir;
            Directory.CreateDirectory(asset_directory);
        }

        /// <summary>
        /// A failed download is answered with null and nothing is cached.
        /// </summary>
        public void RequestSource(string url, OnRequestOver over)
        {
            byte[] data;
            if (cache.TryGetValue(url, out data))
            {
                over(data);
                return;
            }
            string file = asset_directory + "/" + System.Text.RegularExpressions.Regex.Replace(url, "[^A-Za-z0-9._-]", "_");
            if (File.Exists(file))
            {
                data = File.ReadAllBytes(file);
                cache[url] = data;
                over(data);
                return;
            }
            StartCoroutine(Download(url, file, over));
        }

        IEnumerator Download(string url, string file, OnRequestOver over)
        {
            WWW www = new WWW(url);
            yield return www;
            byte[] data = null;
            if (string.IsNullOrEmpty(www.error))
            {
                data = www.bytes;
                cache[url] = data;
                File.WriteAllBytes(file, data);
            }
            over(data);
        }

        /// <summary>
        /// The stimulation panel has been shown; its images are dropped from memory so the next
        /// showing reads them again.
        /// </summary>
        public void OnStimulationPanelShowFinish()
        {
            cache.Clear();
        }
    }
}
