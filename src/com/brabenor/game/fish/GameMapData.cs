/*
 * Takes two lists filled in the inspector, one mapping game modes to background types and one
 * mapping background types to textures. On Start it copies them into static dictionaries so that
 * other code can query them through the static getters. Both dictionaries are cleared first, so
 * the instance that starts last replaces all earlier data. Before any Start, or for unknown keys,
 * the getters return an empty list or null.
 */
using System.Collections.Generic;
using UnityEngine;
using com.brabenor.cmd_fish;
namespace com.brabenor.game.fish
{
    [System.Serializable]
    public class BackGroundTexture
    {
        public BackGrourdType type;
        public Texture texture;
    }
    [System.Serializable]
    public class GameMapInfo
    {
        public GameInfo.Mode game_mode = GameInfo.Mode.ROOM_TYPE_10000;
        public List<BackGrourdType> types;
    }
    public class GameMapData : MonoBehaviour
    {
        //背景地图
        private static Dictionary<GameInfo.Mode, List<BackGrourdType>> mode_dic = new Dictionary<GameInfo.Mode, List<BackGrourdType>>();
        private static Dictionary<BackGrourdType, Texture> texture_dic = new Dictionary<BackGrourdType, Texture>();
        [SerializeField]
        private List<BackGroundTexture> texture_list = new List<BackGroundTexture>();
        [SerializeField]
        private List<GameMapInfo> info_ = new List<GameMapInfo>();
        void Start()
        {
            InitData();
        }
        private void InitData()
        {
            // Clearing drops entries left behind by an earlier instance, such as one from a
            // previous scene.
            mode_dic.Clear();
            texture_dic.Clear();

            List<GameMapInfo>.Enumerator it = info_.GetEnumerator();
            List<BackGroundTexture>.Enumerator it2 = texture_list.GetEnumerator();
            while (it.MoveNext())
            {
                GameMapInfo info = it.Current;
                GameInfo.Mode mode_ = info.game_mode;
                if (mode_dic.ContainsKey(mode_))
                {
                    // When a mode appears more than once, the later entry wins. The list is stored
                    // by reference, so it is the same object held in the inspector data.
                    mode_dic[mode_] = info.types;
                }
                else
                {
                    mode_dic.Add(mode_, info.types);
                }
            }
            while (it2.MoveNext())
            {
                BackGroundTexture info = it2.Current;
                if (texture_dic.ContainsKey(info.type))
                {
                    // As with modes, a repeated background type keeps the texture from its last
                    // entry.
                    texture_dic[info.type] = info.texture;
                }
                else
                {
                    texture_dic.Add(info.type, info.texture);
                }
            }
        }
        public static List<BackGrourdType> GetMapTypes(GameInfo.Mode mode)
        {
            if (mode_dic.ContainsKey(mode))
            {
                // Callers receive the stored list itself, so changing it changes the mapping for
                // every later caller.
                return mode_dic[mode];
            }
            // Each miss returns a new empty list, so callers can iterate without a null check.
            return new List<BackGrourdType>();
        }

        public static Texture GetTexture(BackGrourdType type)
        {
            if (texture_dic.ContainsKey(type))
            {
                return texture_dic[type];
            }
            // A type with no configured texture gives null, which callers must handle.
            return null;
        }
    }
}
