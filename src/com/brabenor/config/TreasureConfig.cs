using System;
using System.IO;
using System.Collections.Generic;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using Mono.Xml;
using com.brabenor.game;
using com.brabenor.game.treasure;
using UnityEngine;
using com.brabenor.cmd_fish;
using com.brabenor.tool;
using com.brabenor.config;



/// <summary>
/// 捞宝配置文件（做编辑器服务）
/// </summary>
namespace com.brabenor.config
{
    /// <summary>
    /// Static store of treasure-round levels, keyed by id and kept in file order, plus the fish
    /// kinds for each scene. It also rewrites the level XML for the editor.
    /// </summary>
    public class TreasureConfig
    {
        public const string game_data_key = "treasure_data.xml";
        public const string game_data_key_copy = "copy/treasure_data_copy.xml";
        public const string game_data_key_enabled_copy = "copy/treasure_data_enabled_copy.xml";

        public const string TAG_TREASURE_CONFIG = "treasure_config";
        private static Dictionary<string, TreasureGame.GameData> game_level_config_ = new Dictionary<string, TreasureGame.GameData>();
        private static List<TreasureGame.GameData> all_level_config = new List<TreasureGame.GameData>();
        private static Dictionary<int, List<FishKind>> scene_fish_config = new Dictionary<int, List<FishKind>>();
        private static string path_name = "Data/";

        internal static void ReadText()
        {

            ReadText(game_data_key);
        }

        internal static void ReadText(string key)
        {
            // Every read clears all three collections first; otherwise loading the same ids twice
            // would make Dictionary.Add throw.
            ClearConfigList();
            LoadFishPath(key);

        }

        /// <summary>
        /// 清空集合
        /// </summary>
        internal static void ClearConfigList()
        {
            game_level_config_.Clear();
            scene_fish_config.Clear();
            all_level_config.Clear();
        }
        private static void LoadFishPath(string key)
        {
            // Only the part before the first dot is kept, so "treasure_data.xml" becomes the
            // Resources path "Data/treasure_data". The path from GetFilePath is computed and then
            // overwritten.
            string[] m_list = key.Split('.');
            string file_path = GetFilePath(key);
            string m_mark = m_list[0].Trim();

            file_path = path_name + m_mark;
            LoadFishPathXml2(file_path);
        }

        private static void LoadFishPathXml(string file_path)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, Load does not fetch external entities or DTDs.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(file_path);
            // Expects a root element named Data. If it is missing, SelectSingleNode returns null
            // and this line throws.
            XmlNodeList xmlElements = xmlDoc.SelectSingleNode("Data").ChildNodes;
            List<BuildPathPoint.BezierPath> m_list = new List<BuildPathPoint.BezierPath>();
            foreach (XmlNode xmlElement in xmlElements)
            {
                if (xmlElement.Name == "Level")
                {
                    TreasureGame.GameData data = new TreasureGame.GameData();
                    data.fish_list = new List<TreasureGame.OneFishData>();
                    data.morefish_list = new List<TreasureGame.MoreFishData>();
                    data.yuqun_list = new List<TreasureGame.YuQunData>();
                    data.id = xmlElement.Attributes["id"].Value;
                    foreach (XmlNode xml_childElement in xmlElement.ChildNodes)
                    {
                        if (xml_childElement.Name == "Name")
                        {
                            data.name = xml_childElement.Attributes["name"].Value;
                            TestTool.Log(TAG_TREASURE_CONFIG, "data.name=" + data.name);
                        }
                        else if (xml_childElement.Name == "GameTime")
                        {
                            data.game_time = float.Parse(xml_childElement.Attributes["time"].Value);
                            TestTool.Log(TAG_TREASURE_CONFIG, "data.game_time=" + data.game_time);
                        }
                        else if (xml_childElement.Name == "BuildOne")
                        {
                            TreasureGame.OneFishData one_node = new TreasureGame.OneFishData();
                            // Casting each child to XmlElement throws if a BuildOne contains
                            // comments or text nodes.
                            foreach (XmlElement item in xml_childElement.ChildNodes)
                            {
                                if (item.Name == "Fish")
                                {
                                    // A level child that is missing an element leaves its field at
                                    // the default value. A missing attribute gives an empty string
                                    // from GetAttribute, which int.Parse rejects.
                                    one_node.fish_kind = (FishKind)int.Parse(item.GetAttribute("kind"));
                                }
                                else if (item.Name == "Path")
                                {
                                    one_node.path = int.Parse(item.GetAttribute("id"));
                                    one_node.speed = int.Parse(item.GetAttribute("speed"));
                                }
                                else if (item.Name == "Delay")
                                {
                                    one_node.delay = float.Parse(item.GetAttribute("time"));
                                }
                            }
                            TestTool.Log(TAG_TREASURE_CONFIG, "BuildOne   fish_kind=" + one_node.fish_kind + "     path="+ one_node.path + "     speed=" + one_node.speed + "     delay=" + one_node.delay);
                            data.fish_list.Add(one_node);
                        }
                        else if (xml_childElement.Name == "MoreFish")
                        {
                            TreasureGame.MoreFishData one_node = new TreasureGame.MoreFishData();
                            foreach (XmlElement item in xml_childElement.ChildNodes)
                            {
                                if (item.Name == "Num")
                                {
                                    one_node.num = int.Parse(item.GetAttribute("count"));
                                }
                                else if (item.Name == "Fish")
                                {
                                    one_node.fish_kind = (FishKind)int.Parse(item.GetAttribute("kind"));
                                }
                                else if (item.Name == "Path")
                                {
                                    one_node.path = int.Parse(item.GetAttribute("id"));
                                    one_node.speed = int.Parse(item.GetAttribute("speed"));
                                }
                                else if (item.Name == "Delay")
                                {
                                    one_node.delay = float.Parse(item.GetAttribute("time"));
                                }
                            }
                            TestTool.Log(TAG_TREASURE_CONFIG, "MoreFish   fish_kind=" + one_node.fish_kind + "     path=" + one_node.path + "     speed=" + one_node.speed + "     delay=" + one_node.delay + "    num="+ one_node.num);
                            data.morefish_list.Add(one_node);
                        }
                        else if (xml_childElement.Name == "YuQun")
                        {
                            TreasureGame.YuQunData one_node = new TreasureGame.YuQunData();
                            foreach (XmlElement item in xml_childElement.ChildNodes)
                            {
                                if (item.Name == "Formation")
                                {
                                    one_node.formation = int.Parse(item.GetAttribute("id"));
                                }
                                else if (item.Name == "SceneFish")
                                {
                                    // Empty entries are skipped, so "1,,2," gives kinds 1 and 2.
                                    // If the SceneFish element is absent, fishs stays unset.
                                    string temp = item.GetAttribute("scenefish");
                                    string[] array= temp.Split(',');
                                    one_node.fishs = new List<FishKind>();
                                    for (int i = 0; i < array.Length; i++)
                                    {
                                        string s = array[i];
                                        if (!string.IsNullOrEmpty(s)) {
                                            one_node.fishs.Add((FishKind)int.Parse(s));
                                        }
                                    }
                                }
                                else if (item.Name == "Path")
                                {
                                    one_node.path = int.Parse(item.GetAttribute("id"));
                                    one_node.speed = int.Parse(item.GetAttribute("speed"));
                                }
                                else if (item.Name == "Delay")
                                {
                                    one_node.delay = float.Parse(item.GetAttribute("time"));
                                }
                            }
                            TestTool.Log(TAG_TREASURE_CONFIG, "YuQun   formation=" + one_node.formation + "     path=" + one_node.path + "     speed=" + one_node.speed + "     delay=" + one_node.delay);
                            data.yuqun_list.Add(one_node);
                        }
                    }
                    // A duplicate level id throws here, after its data has been parsed but before
                    // it is added to the ordered list.
                    game_level_config_.Add(data.id, data);
                    all_level_config.Add(data);



                }
                else if (xmlElement.Name == "SceneFishKind")
                {
                    foreach (XmlNode xml_childElement in xmlElement.ChildNodes)
                    {
                        if (xml_childElement.Name == "Scene")
                        {
                            int scene_id = int.Parse(xml_childElement.Attributes["id"].Value);
                            List<FishKind> fish_list = new List<FishKind>();
                            TestTool.Log(TAG_TREASURE_CONFIG, "SceneFishKind     id=" + scene_id);
                            foreach (XmlElement item in xml_childElement.ChildNodes)
                            {
                                if (item.Name == "FishKind")
                                {
                                    FishKind fish_kind = (FishKind)int.Parse(item.GetAttribute("kind"));
                                    TestTool.Log(TAG_TREASURE_CONFIG, "SceneFishKind      kind=" + fish_kind);
                                    fish_list.Add(fish_kind);
                                }
                            }
                            // A duplicate scene id throws. Kinds are kept in file order.
                            scene_fish_config.Add(scene_id, fish_list);
                        }
                    }

                }
            }
        }
        private static void LoadFishPathXml2(string file_path)
        {
            // Loads the text from Resources and throws if the asset does not exist. float.Parse
            // and int.Parse use the current culture.
            string doc = Resources.Load(file_path).ToString();

            ParseXml(doc);
        }



        /// <summary>
        /// Parses XML text with Mono's SecurityParser. It reads the same
        /// layout as LoadFishPathXml and works on the document's root children.
        /// </summary>
        public static void ParseXml(string xml_data)
        {
            SecurityParser parser = new SecurityParser();
            parser.LoadXml(xml_data);
            SecurityElement rootNode = parser.ToXml();

            List<BuildPathPoint.BezierPath> m_list = new List<BuildPathPoint.BezierPath>();
            foreach (SecurityElement xmlElement in rootNode.Children)
            {
                if (xmlElement.Tag == "Level")
                {
                    TreasureGame.GameData data = new TreasureGame.GameData();
                    data.fish_list = new List<TreasureGame.OneFishData>();
                    data.morefish_list = new List<TreasureGame.MoreFishData>();
                    data.yuqun_list = new List<TreasureGame.YuQunData>();
                    // Attribute returns null when the attribute is absent. Parse calls then throw,
                    // and a null id makes the later dictionary Add throw.
                    data.id = xmlElement.Attribute("id");
                    foreach (SecurityElement xml_childElement in xmlElement.Children)
                    {
                        if (xml_childElement.Tag == "Name")
                        {
                            data.name = xml_childElement.Attribute("name");
                            TestTool.Log(TAG_TREASURE_CONFIG, "data.name=" + data.name);
                        }
                        else if (xml_childElement.Tag == "GameTime")
                        {
                            // float.Parse follows the current culture, so "1.5" can fail where the
                            // decimal separator is a comma. The same applies to every delay.
                            data.game_time = float.Parse(xml_childElement.Attribute("time"));
                            TestTool.Log(TAG_TREASURE_CONFIG, "data.game_time=" + data.game_time);
                        }
                        else if (xml_childElement.Tag == "BuildOne")
                        {
                            TreasureGame.OneFishData one_node = new TreasureGame.OneFishData();
                            foreach (SecurityElement item in xml_childElement.Children)
                            {
                                if (item.Tag == "Fish")
                                {
                                    one_node.fish_kind = (FishKind)int.Parse(item.Attribute("kind"));
                                }
                                else if (item.Tag == "Path")
                                {
                                    one_node.path = int.Parse(item.Attribute("id"));
                                    one_node.speed = int.Parse(item.Attribute("speed"));
                                }
                                else if (item.Tag == "Delay")
                                {
                                    one_node.delay = float.Parse(item.Attribute("time"));
                                }
                            }
                            TestTool.Log(TAG_TREASURE_CONFIG, "BuildOne   fish_kind=" + one_node.fish_kind + "     path=" + one_node.path + "     speed=" + one_node.speed + "     delay=" + one_node.delay);
                            data.fish_list.Add(one_node);
                        }
                        else if (xml_childElement.Tag == "MoreFish")
                        {
                            TreasureGame.MoreFishData one_node = new TreasureGame.MoreFishData();
                            foreach (SecurityElement item in xml_childElement.Children)
                            {
                                if (item.Tag == "Num")
                                {
                                    one_node.num = int.Parse(item.Attribute("count"));
                                }
                                else if (item.Tag == "Fish")
                                {
                                    one_node.fish_kind = (FishKind)int.Parse(item.Attribute("kind"));
                                }
                                else if (item.Tag == "Path")
                                {
                                    one_node.path = int.Parse(item.Attribute("id"));
                                    one_node.speed = int.Parse(item.Attribute("speed"));
                                }
                                else if (item.Tag == "Delay")
                                {
                                    one_node.delay = float.Parse(item.Attribute("time"));
                                }
                            }
                            TestTool.Log(TAG_TREASURE_CONFIG, "MoreFish   fish_kind=" + one_node.fish_kind + "     path=" + one_node.path + "     speed=" + one_node.speed + "     delay=" + one_node.delay + "    num=" + one_node.num);
                            data.morefish_list.Add(one_node);
                        }
                        else if (xml_childElement.Tag == "YuQun")
                        {
                            TreasureGame.YuQunData one_node = new TreasureGame.YuQunData();
                            foreach (SecurityElement item in xml_childElement.Children)
                            {
                                if (item.Tag == "Formation")
                                {
                                    one_node.formation = int.Parse(item.Attribute("id"));
                                }
                                else if (item.Tag == "SceneFish")
                                {
                                    string temp = item.Attribute("scenefish");
                                    string[] array = temp.Split(',');
                                    one_node.fishs = new List<FishKind>();
                                    for (int i = 0; i < array.Length; i++)
                                    {
                                        string s =  array[i];
                                        if (!string.IsNullOrEmpty(s))
                                        {
                                            one_node.fishs.Add((FishKind)int.Parse(s));
                                        }
                                    }
                                }
                                else if (item.Tag == "Path")
                                {
                                    one_node.path = int.Parse(item.Attribute("id"));
                                    one_node.speed = int.Parse(item.Attribute("speed"));
                                }
                                else if (item.Tag == "Delay")
                                {
                                    one_node.delay = float.Parse(item.Attribute("time"));
                                }
                            }
                            TestTool.Log(TAG_TREASURE_CONFIG, "YuQun   formation=" + one_node.formation + "     path=" + one_node.path + "     speed=" + one_node.speed + "     delay=" + one_node.delay);
                            data.yuqun_list.Add(one_node);
                        }
                    }
                    // The same uniqueness rule as the XmlDocument path applies: a repeated id
                    // throws, and levels parsed before it stay loaded.
                    game_level_config_.Add(data.id, data);
                    all_level_config.Add(data);
                }
                else if (xmlElement.Tag == "SceneFishKind")
                {
                    foreach (SecurityElement xml_childElement in xmlElement.Children)
                    {
                        if (xml_childElement.Tag == "Scene")
                        {
                            int scene_id = int.Parse(xml_childElement.Attribute("id"));
                            List<FishKind> fish_list = new List<FishKind>();
                            TestTool.Log(TAG_TREASURE_CONFIG, "SceneFishKind     id=" + scene_id);
                            foreach (SecurityElement item in xml_childElement.Children)
                            {
                                if (item.Tag == "FishKind")
                                {
                                    FishKind fish_kind = (FishKind)int.Parse(item.Attribute("kind"));
                                    TestTool.Log(TAG_TREASURE_CONFIG, "SceneFishKind      kind=" + fish_kind);
                                    fish_list.Add(fish_kind);
                                }
                            }
                            scene_fish_config.Add(scene_id, fish_list);
                        }
                    }

                }
            }





        }
        /// <summary>
        /// The document is saved to path_copy before any changes, so the copy holds the previous
        /// content. Then every root child named node_sky is replaced by one element per entry in
        /// data.
        /// </summary>
        public static XmlDocument UpdateNode(XmlDocument xmlDoc, List<TreasureGame.GameData> data, string path_copy,string  node_sky)
        {
            XmlNode xmlRoot = xmlDoc.SelectSingleNode("Data");
            SavaPathCopy(xmlDoc, path_copy);
            DeleteNodeChilds(xmlRoot, node_sky);
            for (int i = 0; i < data.Count; i++)
            {
                TreasureGame.GameData game_one = data[i];
                XmlElement element1 = xmlDoc.CreateElement(node_sky);
                XmlElement xmlName = xmlDoc.CreateElement("Name");
                XmlElement xmlGameTime = xmlDoc.CreateElement("GameTime");

                // The GameData id and name are written back as they are, so a reload gives the
                // same ids and names.
                element1.SetAttribute("id", game_one.id);
                xmlName.SetAttribute("name", game_one.name);
                // ToString uses the current culture, which must match the culture that float.Parse
                // uses when reading back.
                xmlGameTime.SetAttribute("time", game_one.game_time.ToString());
                element1.AppendChild(xmlName);
                element1.AppendChild(xmlGameTime);
                // All BuildOne elements are written first, then MoreFish, then YuQun. Any original
                // interleaving between the three kinds is not kept.
                for (int k = 0; k < game_one.fish_list.Count; k++)
                {
                    TreasureGame.OneFishData fish_one = game_one.fish_list[k];
                    XmlElement xmlBuildOne = xmlDoc.CreateElement("BuildOne");
                    XmlElement xmlFish = xmlDoc.CreateElement("Fish");
                    XmlElement xmlPath = xmlDoc.CreateElement("Path");
                    XmlElement xmlDelay = xmlDoc.CreateElement("Delay");
                    xmlFish.SetAttribute("kind", ((int)fish_one.fish_kind).ToString());
                    xmlPath.SetAttribute("id", fish_one.path.ToString());
                    xmlPath.SetAttribute("speed", fish_one.speed.ToString());
                    xmlDelay.SetAttribute("time", fish_one.delay.ToString());
                    xmlBuildOne.AppendChild(xmlFish);
                    xmlBuildOne.AppendChild(xmlPath);
                    xmlBuildOne.AppendChild(xmlDelay);
                    element1.AppendChild(xmlBuildOne);
                }
                for (int k = 0; k < game_one.morefish_list.Count; k++)
                {
                    TreasureGame.MoreFishData fish_one = game_one.morefish_list[k];
                    XmlElement xmlMoreFish = xmlDoc.CreateElement("MoreFish");
                    XmlElement xmlNum = xmlDoc.CreateElement("Num");
                    XmlElement xmlFish = xmlDoc.CreateElement("Fish");
                    XmlElement xmlPath = xmlDoc.CreateElement("Path");
                    XmlElement xmlDelay = xmlDoc.CreateElement("Delay");

                    xmlNum.SetAttribute("count", fish_one.num.ToString());
                    xmlFish.SetAttribute("kind", ((int)fish_one.fish_kind).ToString());
                    xmlPath.SetAttribute("id", fish_one.path.ToString());
                    xmlPath.SetAttribute("speed", fish_one.speed.ToString());
                    xmlDelay.SetAttribute("time", fish_one.delay.ToString());
                    xmlMoreFish.AppendChild(xmlNum);
                    xmlMoreFish.AppendChild(xmlFish);
                    xmlMoreFish.AppendChild(xmlPath);
                    xmlMoreFish.AppendChild(xmlDelay);
                    element1.AppendChild(xmlMoreFish);
                }

                for (int k = 0; k < game_one.yuqun_list.Count; k++)
                {
                    TreasureGame.YuQunData fish_one = game_one.yuqun_list[k];
                    XmlElement xmlYuQun = xmlDoc.CreateElement("YuQun");
                    XmlElement xmlFormation = xmlDoc.CreateElement("Formation");
                    XmlElement xmlSceneFish = xmlDoc.CreateElement("SceneFish");
                    XmlElement xmlPath = xmlDoc.CreateElement("Path");
                    XmlElement xmlDelay = xmlDoc.CreateElement("Delay");
                    string scenefish = string.Empty;
                    // Joins the kinds as integers with commas and no trailing comma, for example
                    // [3, 7] becomes "3,7". An empty list gives "", which the reader turns into an
                    // empty list. A null fishs throws here.
                    for (int j = 0; j < fish_one.fishs.Count; j++)
                    {
                        if (j != 0)
                        {
                            scenefish += ",";
                        }
                        scenefish += ((int)fish_one.fishs[j]).ToString();
                    }
                    xmlFormation.SetAttribute("id", fish_one.formation.ToString());
                    xmlSceneFish.SetAttribute("scenefish", scenefish);
                    xmlPath.SetAttribute("id", fish_one.path.ToString());
                    xmlPath.SetAttribute("speed", fish_one.speed.ToString());
                    xmlDelay.SetAttribute("time", fish_one.delay.ToString());
                    xmlYuQun.AppendChild(xmlFormation);
                    xmlYuQun.AppendChild(xmlSceneFish);
                    xmlYuQun.AppendChild(xmlPath);
                    xmlYuQun.AppendChild(xmlDelay);
                    element1.AppendChild(xmlYuQun);
                }
                // SceneFishKind and any other root children are left as they were. New level
                // elements are appended after them.
                xmlRoot.AppendChild(element1);
            }
            return xmlDoc;
        }

        public static void SaveXml(XmlDocument xmlDoc, string file_path)
        {
            // Saves under the resolved path and then reloads using the same key through Resources.
            // The reload sees the new content only if Resources serves that same file.
            xmlDoc.Save(GetFilePath(file_path));
            ReadText(file_path);
        }

        public static List<TreasureGame.GameData> GetTreasureGameAllData()
        {
            // Returns the live list, so a caller's changes alter the stored configuration until
            // the next read clears it.
            return all_level_config;
        }
        public static TreasureGame.GameData GetTreasureGameData(string key)
        {
            // An unknown key returns a fresh GameData, not null. Its lists are whatever the type's
            // defaults are.
            if (game_level_config_.ContainsKey(key))
            {
                return game_level_config_[key];
            }
            return new TreasureGame.GameData();
        }

        public static List<FishKind> GetSceneFishs(int key)
        {
            if (scene_fish_config.ContainsKey(key))
            {
                return scene_fish_config[key];
            }
            // Unlike the level lookup, an unknown scene returns null.
            return null;
        }

        public static Dictionary<int, List<FishKind>> GetAllSceneFish()
       {
            return scene_fish_config;
        }

        public static XmlDocument ResetXml(string key)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(GetFilePath(key));
            return xmlDoc;
        }

        /// <summary>
        /// 保存副本
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="path_copy"></param>
        private static void SavaPathCopy(XmlDocument xmlDoc, string path_copy)
        {
            xmlDoc.Save(GetFilePath(path_copy));
        }

        /// <summary>
        /// 清空节点（通过根据名称）
        /// </summary>
        /// <param name="node"></param>
        /// <param name="key"></param>
        private static void DeleteNodeChilds(XmlNode node, string key)
        {
            List<XmlElement> delete_node = new List<XmlElement>();
            // Matching children are collected first and removed afterwards, because removing them
            // during the foreach would disturb the enumeration. Casting to XmlElement throws on
            // comment nodes.
            foreach (XmlElement item in node)
            {
                if (item.Name == key)
                {
                    delete_node.Add(item);
                }
            }

            foreach (var item in delete_node)
            {
                node.RemoveChild(item);
            }
        }

        private static string GetFilePath(string file_path)
        {
            string filepath = Application.dataPath + "/StreamingAssets/" + file_path;
            // On an Android device the StreamingAssets path above is replaced by the jar:file
            // form built from dataPath, with the file placed under assets.
#if UNITY_ANDROID && !UNITY_EDITOR
            filepath = "jar:file://" + Application.dataPath + "!/assets/" + file_path;
#endif
            return filepath;
        }



    }
}
