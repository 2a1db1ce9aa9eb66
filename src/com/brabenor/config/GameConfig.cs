/*
 * Builds the game's static configuration tables from resource files under Data/ and answers
 * lookups against them. ReadText drives the loading. It loads the water frames and sets the
 * CMDFish scales, then reads "gameconfig" line by line and hands each '|' row to a parser chosen
 * by its first field. Path rows load XML path files into fish_path_, and later FISH, FISHBOSS and
 * FishEx rows share those path lists by reference. All tables are static and shared, so the public
 * getters assume ReadText has already run; until then they return null, empty strings or built-in
 * defaults.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using UnityEngine;
using com.brabenor.cmd_fish;
using com.brabenor.tool;
using Mono.Xml;

namespace com.brabenor.config
{
    /// <summary>
    /// One ItemSkin row from gameconfig, stored in treasure_item_config under its ID.
    /// </summary>
    public class TreasureItemData
    {
        /// <summary>
        /// Taken from field 1 of the row; lookups here go by ID, not by this value.
        /// </summary>
        public int index;
        public string ID;
        public string name;
        public string skin;
        public TreasureItemRare rare;
        public TreasureItemType type;
    }
    /// <summary>
    /// One turret level's sprite inside a skin level; TurretSkin creates one of these for each
    /// listed turret level.
    /// </summary>
    public class SkinData
    {
        /// <summary>
        /// Repeats the owning TurretSkinData level, so each entry of a table has the same value
        /// here.
        /// </summary>
        public int skin_level;
        public int turret_level;
        public string sprite_name;
    }
    /// <summary>
    /// Shared by the turret and bullet skin tables. In turret tables, speed is what GetFireSpeed
    /// returns; in bullet tables it is what GetBulletSpeed returns.
    /// </summary>
    public class TurretSkinData
    {
        public int skin_level;
        /// <summary>
        /// Kept in the order the levels were listed, because the lookups fall back to the last
        /// entry.
        /// </summary>
        public List<SkinData> skin_data;
        public float speed;
    }
    /// <summary>
    /// Net sprite names set by ReadFishNetSkin; a field stays null if no FishNetSkin row names it.
    /// </summary>
    public class FishNetSkinData
    {
        public string someone;
        public string myself;
        public string vip;
        public string rage_skin;
    }
    /// <summary>
    /// One collision circle parsed by GetBoundingData from an "x,y@radius@count" entry.
    /// </summary>
    public class BoundingData
    {
        public Vector2 center;
        public float bounding_radius;
        public int bounding_count;
    }
    /// <summary>
    /// A path of two to four control points; points_count says how many of the four slots
    /// LoadFishPathXml filled, and the rest stay at zero.
    /// </summary>
    public class Path
    {
        public int points_count;
        /// <summary>
        /// Fixed at four slots, which is why LoadFishPathXml stops reading a path after its fourth
        /// Position.
        /// </summary>
        public Vector2[] points = new Vector2[4];
    }
    /// <summary>
    /// One FISH or FISHBOSS row. Each field comes from the '|' field with the same order in
    /// ReadText, from field 2 to field 19.
    /// </summary>
    public class FishConfig
    {
        public string name;
        public float speed;
        public float bounding_radius;
        public int bounding_count;
        public string file_name;
        public int depth_min;
        public int depth_max;
        public int width;
        public int height;
        public int mulriple;
        public int fps;
        /// <summary>
        /// -1 for an ordinary fish; for a boss it is field 16, the same value cast to GameInfo.Mode
        /// as the key in fish_boss_config_.
        /// </summary>
        public int mode;
        public Vector2 hotspot;
        /// <summary>
        /// The same list instance held in fish_path_, or null when the row names a path file that
        /// no earlier Path row loaded.
        /// </summary>
        public List<Path> pathes;
        public List<BoundingData> bounding_datas;
        public int kJettonLayer;
        /// <summary>
        /// PathType of the row's path file name: 1 for path_small.xml, 2 for path_boss.xml,
        /// otherwise 0.
        /// </summary>
        public int path_type;
        public float probability;
    }
    /// <summary>
    /// Only one instance exists, and each FishEx row overwrites its fields, so the last such row
    /// wins.
    /// </summary>
    public class FishExConfig{
        public float speed;
        public List<Path> pathes;
        public int path_type;
    }
    /// <summary>
    /// One Bullet row from gameconfig, stored by BulletKind in bullet_config_.
    /// </summary>
    public class BulletConfig
    {
        public string name;
        public float speed;
        public float bounding_radius;
        public int fire_interval;
    }
    /// <summary>
    /// Static holder for every table that ReadText fills and the getters read.
    /// </summary>
    public class GameConfig
    {
        /// <summary>
        /// Keyed by fish kind. GetFishfig never reads FISH_24 from here, because that kind is sent
        /// to the boss table.
        /// </summary>
        private static Dictionary<FishKind, FishConfig> fish_config_ = new Dictionary<FishKind, FishConfig>();
        /// <summary>
        /// One boss config per game mode, keyed by the cast of field 16 of a FISHBOSS row.
        /// </summary>
        private static Dictionary<GameInfo.Mode, FishConfig> fish_boss_config_ = new Dictionary<GameInfo.Mode, FishConfig>();
        private static FishExConfig fish_ex_config_ = new FishExConfig();
        private static Dictionary<BulletKind, BulletConfig> bullet_config_ = new Dictionary<BulletKind, BulletConfig>();
        /// <summary>
        /// Keyed by the trimmed file name as written in the Path row, extension included, for
        /// example "path_big.xml".
        /// </summary>
        private static Dictionary<string, List<Path>> fish_path_ = new Dictionary<string, List<Path>>();
        /// <summary>
        /// Water frames in numeric order, water1 first; GetWatersTexture hands out this same list.
        /// </summary>
        private static List<Texture> waters = new List<Texture>();
        /// <summary>
        /// The five-level and ten-level tables are chosen by the levels_equal_five flag in the
        /// sprite lookups; each maps a skin level to its data.
        /// </summary>
        private static Dictionary<int, TurretSkinData> turret_skin_config_five = new Dictionary<int, TurretSkinData>();
        private static Dictionary<int, TurretSkinData> turret_skin_config_ten = new Dictionary<int, TurretSkinData>();
        private static Dictionary<int, TurretSkinData> bullet_skin_config_five = new Dictionary<int, TurretSkinData>();
        private static Dictionary<int, TurretSkinData> bullet_skin_config_ten = new Dictionary<int, TurretSkinData>();
        /// <summary>
        /// Keyed by the item ID string from field 2 of an ItemSkin row.
        /// </summary>
        private static Dictionary<string, TreasureItemData> treasure_item_config = new Dictionary<string, TreasureItemData>();
        /// <summary>
        /// Maps a rarity to the name given in field 2 of a GoodsFlag row; GetGoodsChipName reads
        /// it.
        /// </summary>
        private static Dictionary<TreasureItemRare, string> goods_flag_config = new Dictionary<TreasureItemRare, string>(); 
        /// <summary>
        /// Stays null until ReadText creates it, so GetFishNetSpritename and ReadFishNetSkin need
        /// ReadText to have set it first.
        /// </summary>
        private static FishNetSkinData fishnet_skin;
        /// <summary>
        /// ReadText sets this to 5 before parsing, and an EjectionMaxTime row overrides it.
        /// </summary>
        public static int ejection_max_time;
        public const string tag_GameConfig = "tag_GameConfig";
        /// <summary>
        /// Resource folder prefix. ReadText has a local variable with the same name, so uses of the
        /// field there are qualified with GameConfig.
        /// </summary>
        private static string path_name = "Data/";
        /// <summary>
        /// Loads every table once; a non-empty fish table means this already ran and the call
        /// returns early.
        /// </summary>
        internal static void ReadText() {
            if (GameConfig.fish_config_.Count > 0) {
                return;
            }
            IDUtil.IDUtil_Init();
            GameConfig.fish_config_.Clear();
            GameConfig.fish_boss_config_.Clear();
            GameConfig.bullet_config_.Clear();
            GameConfig.fish_path_.Clear();
            GameConfig.waters.Clear();
            GameConfig.treasure_item_config.Clear();
            GameConfig.goods_flag_config.Clear();
            // A fresh object each run, so the FishNetSkin rows below have somewhere to write.
            GameConfig.fishnet_skin = new FishNetSkinData();
            // Water frames load before any path XML, and the scales are set here too, because
            // LoadFishPathXml multiplies every point by g_hscale and g_vscale.
            GameConfig.LoadWaterTexture("water");
            CMDFish.g_hscale = 0.9370425f;
            // 720/768 = 0.9375 maps the 768-high path space onto a 720-high screen.
            CMDFish.g_vscale = 720f/768f;
            // Set before the file is read, so the value stays 5 when gameconfig has no
            // EjectionMaxTime row.
            GameConfig.ejection_max_time = 5;
            // Resolves to "Data/gameconfig"; Resources.Load takes the path without an extension.
            string path_name = GameConfig.path_name + "gameconfig";
            TextAsset binAssetDatasetOne = Resources.Load<TextAsset>(path_name);
            // Resources.Load returns null for a missing asset, and reading text from it then
            // throws.
            string text = binAssetDatasetOne.text;
            System.IO.StringReader reader = new System.IO.StringReader(text);
            string line;
            // As in DatasetText, the first empty line ends the file and later rows are ignored.
            while (string.IsNullOrEmpty(line = reader.ReadLine()) != true) {
                // Only some fields are trimmed below; int.Parse and float.Parse accept surrounding
                // spaces by default, so untrimmed numeric fields still parse.
                string[] rows = line.Split('|');
                int rows_length = rows.Length;
                // Rows with no '|' separator are skipped silently.
                if (rows_length > 1) {
                    TestTool.Log(GameConfig.tag_GameConfig, "---rows[0].Trim()=" + rows[0].Trim());
                    // The match on the tag is exact and case-sensitive, and rows with an unknown
                    // tag fall through the switch unchanged.
                    switch (rows[0].Trim()) {
                        // "Path" rows must come before any FISH, FISHBOSS or FishEx row that names
                        // that file, or the later lookup finds nothing.
                        case "Path":
                            string path_file = rows[1].Trim();
                            GameConfig.LoadFishPath(path_file);
                            break;
                        // A FISH row needs at least 20 '|' fields; field 16 (mode) is read only by
                        // FISHBOSS, and a normal fish keeps mode -1.
                        case "FISH":
                            // The integer is cast to FishKind without a range check, so a value
                            // outside the enum is still stored.
                            FishKind kind = (FishKind)int.Parse(rows[1]);
                            string path_str = rows[6].Trim();
                            FishConfig fish_config = new FishConfig();
                            fish_config.name = rows[2].Trim();
                            fish_config.speed = float.Parse(rows[3].Trim());
                            fish_config.bounding_radius = float.Parse(rows[4].Trim());
                            fish_config.bounding_count = int.Parse(rows[5].Trim());
                            // Null when the path file was never loaded, so callers of pathes must
                            // handle null.
                            fish_config.pathes = GetPathList(path_str);
                            fish_config.file_name = rows[7].Trim();
                            fish_config.depth_min = int.Parse(rows[8].Trim());
                            fish_config.depth_max = int.Parse(rows[9].Trim());
                            fish_config.width = int.Parse(rows[10].Trim());
                            fish_config.height = int.Parse(rows[11].Trim());
                            fish_config.mulriple = int.Parse(rows[12].Trim());
                            fish_config.fps = int.Parse(rows[13].Trim());
                            fish_config.hotspot = Vector2.zero;
                            fish_config.hotspot.x = float.Parse(rows[14].Trim());
                            fish_config.hotspot.y = float.Parse(rows[15].Trim());
                            fish_config.bounding_datas = GetBoundingData(rows[17].Trim());
                            fish_config.kJettonLayer = int.Parse(rows[18].Trim());
                            fish_config.probability = float.Parse(rows[19].Trim());
                            fish_config.mode = -1;
                            // Uses the path file name exactly as written in field 6; for example
                            // "path_small.xml" gives 1, while "path_small" gives 0.
                            fish_config.path_type = PathType(path_str);

                            // A repeated fish kind throws from Add.
                            GameConfig.fish_config_.Add(kind, fish_config);
                            TestTool.Log(GameConfig.tag_GameConfig, "GameConfig---ReadText()" + 
                                "FISH----kind=" + kind +
                                "----name=" + fish_config.name + 
                                "----speed=" + fish_config.speed + 
                                "-----bounding_radius=" + fish_config.bounding_radius +
                                "--------bounding_count=" + fish_config.bounding_count + 
                                "------fish_path=" + path_str + 
                                "----pathes.Count =" + fish_config.pathes.Count + 
                                "--fish_config.hotspot=" + fish_config.hotspot +
                                "---fish_config.bounding_datas=" + fish_config.bounding_datas.Count);
                            break;
                        // Boss fish are keyed by game mode taken from field 16, not by fish kind,
                        // so there is one boss per mode.
                        case "FISHBOSS":
                            // Field 1 is only logged here; the boss is stored under its mode, not
                            // its kind.
                            FishKind kind_boss = (FishKind)int.Parse(rows[1]);
                            string path_fish_boss_str = rows[6].Trim();
                            FishConfig boss_fish_config = new FishConfig();
                            boss_fish_config.name = rows[2].Trim();
                            boss_fish_config.speed = float.Parse(rows[3]);
                            boss_fish_config.bounding_radius = float.Parse(rows[4]);
                            boss_fish_config.bounding_count = int.Parse(rows[5]);
                            boss_fish_config.pathes = GetPathList(path_fish_boss_str);
                            boss_fish_config.file_name = rows[7].Trim();
                            boss_fish_config.depth_min = int.Parse(rows[8].Trim());
                            boss_fish_config.depth_max = int.Parse(rows[9].Trim());
                            boss_fish_config.width = int.Parse(rows[10].Trim());
                            boss_fish_config.height = int.Parse(rows[11].Trim());
                            boss_fish_config.mulriple = int.Parse(rows[12].Trim());
                            boss_fish_config.fps = int.Parse(rows[13].Trim());
                            boss_fish_config.hotspot = Vector2.zero;
                            boss_fish_config.hotspot.x = float.Parse(rows[14].Trim());
                            boss_fish_config.hotspot.y = float.Parse(rows[15].Trim());
                            boss_fish_config.mode = int.Parse(rows[16].Trim());
                            boss_fish_config.bounding_datas = GetBoundingData(rows[17].Trim());
                            boss_fish_config.kJettonLayer = int.Parse(rows[18].Trim());
                            boss_fish_config.probability = float.Parse(rows[19].Trim());
                            // The mode is cast without checking that it is a defined GameInfo.Mode
                            // value.
                            GameInfo.Mode mode = (GameInfo.Mode)boss_fish_config.mode;
                            boss_fish_config.path_type = PathType(path_fish_boss_str);
                            TestTool.Log(GameConfig.tag_GameConfig, "GameConfig---ReadText()" +
                                "FISH----kind=" + kind_boss +
                                "----name=" + boss_fish_config.name + 
                                "----speed=" + boss_fish_config.speed + 
                                "-----bounding_radius=" + boss_fish_config.bounding_radius +
                                "--------bounding_count=" + boss_fish_config.bounding_count + 
                                "------fish_path=" + path_fish_boss_str + 
                                "----pathes.Count =" + boss_fish_config.pathes.Count +
                                "--fish_config.hotspot=" + boss_fish_config.hotspot +
                                "----fish_config.bounding_datas=" + boss_fish_config.bounding_datas.Count);
                            // A second boss row with the same mode throws.
                            GameConfig.fish_boss_config_.Add(mode, boss_fish_config);
                            break;
                        case "FishEx":
                            // Field 1 of a FishEx row is only logged; field 2 is the speed and
                            // field 3 is the path file name.
                            string path_fish_ex_str = rows[3].Trim();
                            GameConfig.fish_ex_config_.speed = float.Parse(rows[2]);
                            // Indexing directly throws KeyNotFoundException when the named path
                            // file was not loaded earlier in the file.
                            GameConfig.fish_ex_config_.pathes = GameConfig.fish_path_[path_fish_ex_str];
                            GameConfig.fish_ex_config_.path_type = PathType(path_fish_ex_str);
                            TestTool.Log(GameConfig.tag_GameConfig, "GameConfig---ReadText()FishEx----rows[1]=" + rows[1].Trim() 
                                + "----speed=" + GameConfig.fish_ex_config_.speed + "----fish_ex_path=" + path_fish_ex_str);
                            break;
                        case "Bullet":
                            BulletKind bullet_kind = (BulletKind)int.Parse(rows[1]);
                            BulletConfig bullet_config = new BulletConfig();
                            bullet_config.name = rows[2].Trim();
                            bullet_config.speed = float.Parse(rows[3]);
                            bullet_config.bounding_radius = float.Parse(rows[4]);
                            bullet_config.fire_interval = int.Parse(rows[5]);
                            // A second Bullet row for the same kind throws from Add, unlike the
                            // skin rows, which replace.
                            GameConfig.bullet_config_.Add(bullet_kind, bullet_config);
                            TestTool.Log(GameConfig.tag_GameConfig, "GameConfig---ReadText()Bullet----bullet_kind=" + bullet_kind + "----name=" + bullet_config.name +
                                "----speed=" + bullet_config.speed + "----bounding_radius=" + bullet_config.bounding_radius + "------fire_interval=" + bullet_config.fire_interval);
                            break;
                        case "TurretSkinFive":
                            // Field 1 is the skin level, field 2 the "levels@sprite" spec parsed
                            // by TurretSkin, and field 3 the speed.
                            GameConfig.ReadTurretSkinFive(int.Parse(rows[1].Trim()), rows[2].Trim(), float.Parse(rows[3].Trim()));
                            break;
                        case "TurretSkinTen":
                            GameConfig.ReadTurretSkinTen(int.Parse(rows[1].Trim()), rows[2].Trim(), float.Parse(rows[3].Trim()));
                            break;
                        case "BulletSkinFive":
                            GameConfig.ReadBulletSkinFive(int.Parse(rows[1].Trim()), rows[2].Trim(), float.Parse(rows[3].Trim()));
                            break;
                        case "BulletSkinTen":
                            GameConfig.ReadBulletSkinTen(int.Parse(rows[1].Trim()), rows[2].Trim(), float.Parse(rows[3].Trim()));
                            break;
                        case "FishNetSkin":
                            GameConfig.ReadFishNetSkin(rows[1].Trim(), rows[2].Trim());
                            break;
                        case "EjectionMaxTime":
                            GameConfig.ejection_max_time = int.Parse(rows[1].Trim());
                            break;
                        case "ItemSkin":
                            TreasureItemData item = new TreasureItemData();
                            item.index = int.Parse(rows[1].Trim());
                            item.ID = rows[2].Trim();
                            item.skin = rows[3].Trim();
                            item.name = rows[4].Trim();
                            // The rarity field may carry a note in parentheses; only the number
                            // before '(' is parsed, for example "2(rare)" gives 2.
                            item.rare = (TreasureItemRare)(int.Parse(rows[5].Split('(')[0])); 
                            item.type = (TreasureItemType)(int.Parse(rows[6].Split('(')[0])); 
                            // Item IDs must be unique, or Add throws.
                            GameConfig.treasure_item_config.Add(item.ID, item);
                           TestTool.Log(GameConfig.tag_GameConfig, "GameConfig--TreasureItem----data.index=" + item.index + "----data.ID=" + item.ID + "----data.skin=" + item.skin + "----data.name=" + item.name +
                                "------data.rare=" + item.rare + "------------data.type=" + item.type);
                            break;
                        case "GoodsFlag":
                            // Uses the same "number before '('" rule as ItemSkin; a second row for
                            // the same rarity throws from Add.
                            TreasureItemRare goods_flag = (TreasureItemRare)(int.Parse(rows[1].Split('(')[0]));
                            GameConfig.goods_flag_config.Add(goods_flag, rows[2].Trim());
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Maps a path file name to its type; any unknown name falls back to 0, the same value as
        /// path_big.xml.
        /// </summary>
        private static int PathType( string path_name){
            // Matches the whole name, extension included and case-sensitive.
            switch(path_name){
                case "path_big.xml":
                    return 0;
                case "path_small.xml":
                    return 1;
                case "path_boss.xml":
                    return 2;
            }
            return 0;
        }
        /// <summary>
        /// A later row for the same level replaces the earlier one instead of throwing.
        /// </summary>
        private static void ReadTurretSkinFive(int level, string str, float speed) {
            TestTool.Log(GameConfig.tag_GameConfig, "GameConfig---ReadTurretSkin()");
            // The spec is parsed before the table is touched, so a malformed spec throws and
            // leaves any earlier entry for this level in place.
            TurretSkinData data = GameConfig.TurretSkin(level, str, speed);
            if (GameConfig.turret_skin_config_five.ContainsKey(level)) {
                GameConfig.turret_skin_config_five[level] = data;
            } else {
                GameConfig.turret_skin_config_five.Add(level, data);
            }
        }
        /// <summary>
        /// Same replace-or-add step as ReadTurretSkinFive, on the ten-level turret table.
        /// </summary>
        private static void ReadTurretSkinTen(int level, string str, float speed) {
            TestTool.Log(GameConfig.tag_GameConfig, "GameConfig---ReadTurretSkin()");
            TurretSkinData data = GameConfig.TurretSkin(level, str, speed);
            if (GameConfig.turret_skin_config_ten.ContainsKey(level)) {
                GameConfig.turret_skin_config_ten[level] = data;
            } else {
                GameConfig.turret_skin_config_ten.Add(level, data);
            }
        }
        /// <summary>
        /// Same replace-or-add step, on the five-level bullet table that GetBulletSpeed also reads.
        /// </summary>
        private static void ReadBulletSkinFive(int level, string str, float speed) {
            TestTool.Log(GameConfig.tag_GameConfig, "GameConfig---ReadBulletSkin()");
            TurretSkinData data = GameConfig.TurretSkin(level, str, speed);
            if (GameConfig.bullet_skin_config_five.ContainsKey(level)) {
                GameConfig.bullet_skin_config_five[level] = data;
            } else {
                GameConfig.bullet_skin_config_five.Add(level, data);
            }
        }
        /// <summary>
        /// Same replace-or-add step, on the ten-level bullet table.
        /// </summary>
        private static void ReadBulletSkinTen(int level, string str, float speed) {
            TestTool.Log(GameConfig.tag_GameConfig, "GameConfig---ReadBulletSkin()");
            TurretSkinData data = GameConfig.TurretSkin(level, str, speed);
            if (GameConfig.bullet_skin_config_ten.ContainsKey(level)) {
                GameConfig.bullet_skin_config_ten[level] = data;
            } else {
                GameConfig.bullet_skin_config_ten.Add(level, data);
            }
        }
        /// <summary>
        /// The id "double" fills rage_skin; unknown ids are ignored.
        /// </summary>
        private static void ReadFishNetSkin(string id, string sprite_name) {
            // The id is trimmed and compared exactly and case-sensitively. A later row with the
            // same id overwrites the earlier sprite.
            if (id.Trim().Equals("someone")) {
                GameConfig.fishnet_skin.someone = sprite_name;
            } else if (id.Trim().Equals("myself")) {
                GameConfig.fishnet_skin.myself = sprite_name;
            } else if (id.Trim().Equals("vip")) {
                GameConfig.fishnet_skin.vip = sprite_name;
            } else if (id.Trim().Equals("double")) {
                GameConfig.fishnet_skin.rage_skin = sprite_name;
            }
            TestTool.Log(GameConfig.tag_GameConfig, "GameConfig---ReadFishNetSkin()---sprite_name=" + sprite_name);
        }
        /// <summary>
        /// Format "1,2,3@spriteA#4,5@spriteB": every turret level listed before '@' gets that
        /// sprite, so this example yields five entries in order.
        /// </summary>
        private static TurretSkinData TurretSkin(int level, string str, float speed) {
            // Each turret level inside a group is parsed with int.Parse, so an empty item such as
            // the middle of "1,,2" throws. If a turret level is listed twice, the lookups return
            // its first entry.
            TurretSkinData data = new TurretSkinData();
            data.skin_level = level;
            data.speed = speed;
            data.skin_data = new List<SkinData>();
            string[] skins = str.Split('#');
            foreach (string values in skins) {
                string[] skin = values.Split('@');
                // The comma list before '@' holds the turret levels that share the sprite after
                // it.
                string[] array = skin[0].Split(',');
                // A group with no '@' throws IndexOutOfRangeException here.
                string sprite_name = skin[1].Trim();
                foreach (string value in array) {
                    SkinData skin_data = new SkinData();
                    int turret_level = int.Parse(value.Trim());
                    skin_data.skin_level = level;
                    skin_data.turret_level = turret_level;
                    skin_data.sprite_name = sprite_name;
                    data.skin_data.Add(skin_data);
                    TestTool.Log(GameConfig.tag_GameConfig, "GameConfig---TurretSkin()---level=" + level + "---turret_level=" + turret_level + "----sprite_name=" + sprite_name);
                }
            }
            return data;
        }
        private static string FormatText(string str){
            // Turns the two-character sequences backslash-t and backslash-n into a real tab and
            // newline.
            return str.Replace("\\t", "\t").Replace("\\n", "\n");
        }
        /// <summary>
        /// A comma-separated list of files; each is loaded from Data/ without its extension but
        /// stored under its full trimmed name, such as "path_big.xml".
        /// </summary>
        private static void LoadFishPath(string file_name_list) {
            // For example "path_big.xml, path_small.xml" loads Data/path_big and Data/path_small
            // and stores them under "path_big.xml" and "path_small.xml".
            string[] file_names = file_name_list.Split(',');
            foreach (string name_ in file_names) {
                string[] file_name_array = name_.Split('.');
                // Only the text before the first '.' is kept, so "a.b.xml" would load Data/a.
                string file_name_no_extension = file_name_array[0].Trim();
                string file_path = GameConfig.path_name + file_name_no_extension;
                // Points come back already scaled, so every fish sharing this list sees
                // screen-space coordinates.
                List<Path> result = LoadFishPathXml(file_path);
                // A file named twice throws from Add.
                GameConfig.fish_path_.Add(name_.Trim(), result);
            }
        }
        /// <summary>
        /// Reads Path elements whose Position children give 2 to 4 points, scaled to screen space.
        /// </summary>
        private static List<Path> LoadFishPathXml(string file_path) {
            List<Path> result = new List<Path>();
            // Resources.Load returns a TextAsset here, and its ToString gives the file text; a
            // missing file gives null and throws.
            String textContent = Resources.Load(file_path).ToString();
            SecurityParser sParser = new SecurityParser();
            sParser.LoadXml(textContent);
            SecurityElement root = sParser.ToXml();
            // Only direct children of the root tagged Path are read, and other tags are skipped.
            foreach (SecurityElement child in root.Children) {
                if (child.Tag == "Path") {
                    Path path = new Path();
                    path.points_count = 0;
                    foreach (SecurityElement child_child in child.Children) {
                        if (child_child.Tag == "Position") {
                            // For example x="100" becomes 100 × 0.9370425 = 93.70425, and y="768"
                            // below becomes 720.
                            path.points[path.points_count].x = float.Parse(child_child.Attribute("x")) * CMDFish.g_hscale;
                            // The post-increment comes after the y write, so x and y land in the
                            // same slot before the count moves on.
                            path.points[path.points_count++].y = float.Parse(child_child.Attribute("y")) * CMDFish.g_vscale;
                            // The points array holds only 4 entries, so any further Position would
                            // overflow it; extra points are dropped.
                            if (path.points_count >= 4) {
                                TestTool.Log(GameConfig.tag_GameConfig, "路径" + file_path + " 解析异常, 位置信息应当是2-4个点, 程序最多读取4个点后继续执行下一个Path, 不会返回错误, 如有需要请检查");
                                break;
                            }
                        }
                    }
                    if (path.points_count < 2) {
                        TestTool.Log(GameConfig.tag_GameConfig, "路径" + file_path + "解析异常, 位置信息应当是2-4个点, 当前Path少于2个点退出");
                        // A path with fewer than 2 points stops parsing and returns only the paths
                        // read so far, so later paths in the file are lost.
                        return result;
                    }
                    // Only paths with two to four points reach the result.
                    result.Add(path);
                }
            }
            return result;
        }
        /// <summary>
        /// Format "x,y@radius@count#...": entries with fewer than three '@' parts or a centre
        /// without two coordinates are skipped.
        /// </summary>
        private static List<BoundingData> GetBoundingData(string data) {
            // An empty string splits into one empty entry, which has fewer than three parts, so
            // the result is an empty list.
            List<BoundingData> result = new List<BoundingData>();
            string[] array = data.Split('#');
            foreach (string data_ in array) {
                BoundingData info = new BoundingData();
                info.center = Vector2.zero;
                string[] item_str = data_.Trim().Split('@');
                if (item_str.Length < 3) {
                    continue;
                }
                string[] center_temp = item_str[0].Trim().Split(',');
                // Radius and count are parsed before the centre is checked, so a bad number throws
                // even for an entry whose centre would be skipped.
                info.bounding_radius = float.Parse(item_str[1].Trim());
                info.bounding_count = int.Parse(item_str[2].Trim());
                if (center_temp.Length < 2) {
                    continue;
                }
                info.center.x = float.Parse(center_temp[0].Trim());
                info.center.y = float.Parse(center_temp[1].Trim());
                // For example "10,20@30@2" adds a circle centred at (10, 20) with radius 30 and
                // count 2.
                result.Add(info);
            }
            return result;
        }
        /// <summary>
        /// Returns the stored list itself, not a copy, or null when no path file was loaded under
        /// that exact name.
        /// </summary>
        private static List<Path> GetPathList(string key) {
            if (GameConfig.fish_path_.ContainsKey(key)) {
                return GameConfig.fish_path_[key];
            }
            return null;
        }
        /// <summary>
        /// Falls back to the last configured sprite when this turret level is not listed, and to a
        /// built-in default when the skin level is unknown.
        /// </summary>
        public static string GetTurretSkinSpritename(bool levels_equal_five, int skin_level, int turret_level) {
            TurretSkinData turret_skin_data = null;
            // The two conditions exclude each other, so the flag alone picks the five-level or the
            // ten-level table.
            if (levels_equal_five && GameConfig.turret_skin_config_five.ContainsKey(skin_level)) {
                turret_skin_data = GameConfig.turret_skin_config_five[skin_level];
            }
            if (!levels_equal_five && GameConfig.turret_skin_config_ten.ContainsKey(skin_level)) {
                turret_skin_data = GameConfig.turret_skin_config_ten[skin_level];
            }
            if (turret_skin_data != null) {
                // For example, with a spec of "1,2@A#3@B", turret level 3 gives B, level 5 is not
                // listed and falls back to B, and level 1 gives A.
                foreach (SkinData info in turret_skin_data.skin_data) {
                    if (info.turret_level == turret_level) {
                        return info.sprite_name;
                    }
                }
                // The null check is already true here; the Count check keeps an empty list from
                // being indexed.
                if (turret_skin_data != null && turret_skin_data.skin_data.Count > 0) {
                    return turret_skin_data.skin_data[turret_skin_data.skin_data.Count - 1].sprite_name;
                }
            }
            return "yxjm-93";
        }
        /// <summary>
        /// Same lookup as the turret skin, with its own default sprite.
        /// </summary>
        public static string GetBulletSkinSpritename(bool levels_equal_five, int skin_level, int turret_level) {
            TurretSkinData turret_bullet_data = null;
            if (levels_equal_five && GameConfig.bullet_skin_config_five.ContainsKey(skin_level)) {
                turret_bullet_data = GameConfig.bullet_skin_config_five[skin_level];
            }
            if (!levels_equal_five && GameConfig.bullet_skin_config_ten.ContainsKey(skin_level)) {
                turret_bullet_data = GameConfig.bullet_skin_config_ten[skin_level];
            }
            if (turret_bullet_data != null) {
                foreach (SkinData info in turret_bullet_data.skin_data) {
                    if (info.turret_level == turret_level) {
                        return info.sprite_name;
                    }
                }
                if (turret_bullet_data != null && turret_bullet_data.skin_data.Count > 0) {
                    return turret_bullet_data.skin_data[turret_bullet_data.skin_data.Count - 1].sprite_name;
                }
            }
            return "yxjm-22";
        }
        /// <summary>
        /// Reads only the five-level table; the ten-level speeds are never used here.
        /// </summary>
        public static float GetBulletSpeed(int skin_level) {
            // Returns 1000 when the skin level has no five-level bullet entry.
            if (GameConfig.bullet_skin_config_five.ContainsKey(skin_level)) {
                TurretSkinData data = GameConfig.bullet_skin_config_five[skin_level];
                return data.speed;
            }
            return 1000f;
        }

        /// <summary>
        /// Like GetBulletSpeed, only the five-level turret table is read.
        /// </summary>
        public static float GetFireSpeed(int skin_level){
            // Returns 0.2 when the skin level has no five-level turret entry.
            if (GameConfig.turret_skin_config_five.ContainsKey(skin_level)) {
                TurretSkinData data = GameConfig.turret_skin_config_five[skin_level];
                return data.speed;
            }
            return 0.2f;
        }

        /// <summary>
        /// Returns null for a skin type the config never set; the default is kept only for
        /// unmatched net types.
        /// </summary>
        public static string GetFishNetSpritename(FishNetType type) {
            // For the four matched types the result is whatever the config stored, which can
            // replace this default with null.
            string result = "yxjm-64";
            if (type == FishNetType.Normal) {
                result = GameConfig.fishnet_skin.someone;
            } else if (type == FishNetType.MySelf) {
                result = GameConfig.fishnet_skin.myself;
            } else if (type == FishNetType.Vip) {
                result = GameConfig.fishnet_skin.vip;
            } else if (type == FishNetType.Rage) {
                result = GameConfig.fishnet_skin.rage_skin;
            }
            return result;
        }

        /// <summary>
        /// FISH_24 is the boss slot, and its config depends on the game mode rather than the kind.
        /// </summary>
        public static FishConfig GetFishfig(FishKind key, GameInfo.Mode mode_) {
            // mode_ is read only for FISH_24; for every other kind it is ignored.
            if (key == FishKind.FISH_24) {
                return GetBossFishFig(mode_);
            }
            if (GameConfig.fish_config_.ContainsKey(key)) {
                return GameConfig.fish_config_[key];
            }
            return null;
        }
        /// <summary>
        /// Chooses from the local hour mod 3, so values 0 to 2; an undefined value keeps the
        /// practise mode.
        /// </summary>
        public static GameInfo.Mode RandomBossType() {
            GameInfo.Mode result = GameInfo.Mode.ROOM_TYPE_PRACTISE;
            DateTime time = DateTime.Now;
            // The same mode comes back for a whole clock hour; for example 14:00 to 14:59 gives 14
            // % 3 = 2.
            int index = time.Hour % 3;
            if (Enum.IsDefined(typeof(GameInfo.Mode), index)) {
                result = (GameInfo.Mode)index;
            }
            return result;
        }
        private static FishConfig GetBossFishFig(GameInfo.Mode mode) {
            // Null when gameconfig had no FISHBOSS row for that mode.
            if (GameConfig.fish_boss_config_.ContainsKey(mode)) {
                return GameConfig.fish_boss_config_[mode];
            }
            return null;
        }
        public static FishExConfig GetFishExfig {
            // Never null, because the field is created at startup. Without a FishEx row, its speed
            // is 0 and its pathes is null.
            get { return GameConfig.fish_ex_config_; }
        }
        public static BulletConfig GetBulletfig(BulletKind key) {
            if (GameConfig.bullet_config_.ContainsKey(key)) {
                return GameConfig.bullet_config_[key];
            }
            return null;
        }
        public static List<Texture> GetWatersTexture() {
            // Returns the shared list itself, so changes by a caller affect every later caller.
            return GameConfig.waters;
        }
        /// <summary>
        /// Always returns BULLET_1_NORMAL.
        /// </summary>
        public static BulletKind GetBulletKind() {
            return BulletKind.BULLET_1_NORMAL;
        }

        public static TreasureItemData GetTreasureItemData(string id) {
            // The empty check comes first, because ContainsKey throws on a null key.
            if (!string.IsNullOrEmpty(id) && GameConfig.treasure_item_config.ContainsKey(id)) {
                return GameConfig.treasure_item_config[id];
            }
            return null;
        }

        public static string GetGoodsChipName(TreasureItemRare rate) {
            if (GameConfig.goods_flag_config.ContainsKey(rate)) {
                return GameConfig.goods_flag_config[rate];
            }
            // An empty string, not null, means no GoodsFlag row named this rarity.
            return string.Empty;
        }
        /// <summary>
        /// Loads water1, water2 and so on until the first missing index, so a gap in the numbering
        /// ends the sequence.
        /// </summary>
        private static void LoadWaterTexture(string key) {
            int i = 1;
            while (true) {
                // The post-increment makes the first name key + "1", for example
                // Textures/water/water1, then water2.
                string path = "Textures/water/" + key + (i++).ToString();
                Texture water_texture = Resources.Load(path, typeof(Texture)) as Texture;
                if (water_texture == null) {
                    break;
                }
                GameConfig.waters.Add(water_texture);
            }
        }
        public static string GetTurretRankName(int level){
            // Levels 0 to 10 each have a name. Any other level, negatives included, falls to the
            // default and gets the same name as level 0.
            switch (level){
                case 0:
                    return "无";
                case 1:
                    return "青铜";
                case 2:
                    return "白银";
                case 3:
                    return "黄金";
                case 4:
                    return "铂金";
                case 5:
                    return "钻石";
                case 6:
                    return "大师";
                case 7:
                    return "王者一段";
                case 8:
                    return "王者二段";
                case 9:
                    return "王者三段";
                case 10:
                    return "超凡大师";
                default:
                    break;
            }
            return "无";
        }
    }
}
