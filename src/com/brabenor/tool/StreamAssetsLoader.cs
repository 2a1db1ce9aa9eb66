using System;
using System.IO;
using System.Text;
using UnityEngine;

namespace com.brabenor.tool
{
    /// <summary>
    /// 读取随包发布的文件 (StreamingAssets, 其次 Resources), 读完回调
    /// </summary>
    public class StreamAssetsLoader : MonoBehaviour
    {
        /// <summary>
        /// A file found in neither place is never answered.
        /// </summary>
        public void RequestSource(string file, Action<byte[]> over)
        {
            string path = Application.dataPath + "/StreamingAssets/" + file;
            if (File.Exists(path))
            {
                over(File.ReadAllBytes(path));
                return;
            }
            TextAsset text = Resources.Load(Path.ChangeExtension(file, null)) as TextAsset;
            if (text != null)
            {
                over(Encoding.UTF8.GetBytes(text.text));
            }
        }
    }
}
