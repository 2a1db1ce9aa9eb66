/*
 * Loads the numbered fish textures "Fish/<key>_1", "Fish/<key>_2", and so on from Resources. It
 * returns them in index order.
 */
using System.Collections.Generic;
using UnityEngine;
using com.brabenor.cmd_fish;
using com.brabenor.config;
using com.brabenor.tool;

namespace com.brabenor.game.fish
{
    public class ResourcesTexture : GlobalManagerMono<ResourcesTexture>
    {
        public static List<Texture> LoadFishTexture(string key){
            int i = 1;
            List<Texture> result = new List<Texture>();
            while (true) {
                string path = "Fish/" + key + "_" + (i++).ToString();
                Texture fish_texture = Resources.Load(path, typeof(Texture)) as Texture;
                TestTool.Log("----path--" + path + "---texture =" + fish_texture);
                // Loading stops at the first index with no texture. If _1, _2 and _4 exist, only
                // two textures are returned, and with no _1 the list is empty.
                if (fish_texture == null) {
                    break;
                }
                result.Add(fish_texture);
            }
            return result;
        }
    }
}
