/*
 * Builds the scripted fish formations for special scenes, plus a radial skill-fish burst. Every
 * scene fish gets a path object and goes to FishManager.ActiveFish. BuildSceneFish and
 * BuildSkillFish first parse a server-style id string with SceneFishId into per-kind queues. The
 * scene builders then place fish in rows, rings or spirals, taking each fish's id from the queue
 * for its kind through SetFishId, or a generated default id when the queue runs dry. Positions and
 * angles pass through the SwitchView helpers, which reflect the layout when
 * PlayerManager.instance.MECHAIRID is 2 or more. Scenes 6 and 7 and the skill burst use
 * coroutines, so fish appear in timed waves rather than all at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.brabenor.cmd_fish;
using com.brabenor.tool;
using com.brabenor.config;

namespace com.brabenor.game.fish
{
    /// <summary>
    /// 场景鱼 管理器。
    /// </summary>
    public class SceneFishManager : GlobalManagerMono<SceneFishManager>
    {
        /// <summary>
        /// Log tag passed to TestTool.Log and TestTool.LogWarning for every trace this manager
        /// writes.
        /// </summary>
        public const string tag_SCENEFISH = "TagSceneFish";
        /// <summary>
        /// Every spawn in this class goes through this component, so it must be assigned in the
        /// inspector before any Build call.
        /// </summary>
        [SerializeField]
        FishManager fish_manager_;                          //鱼管理器组件.

        /// <summary>
        /// Centre point used only by BuildSceneFish7Move to place the two rotation centres on
        /// either side of it.
        /// </summary>
        Vector2 center_map = new Vector2(640, 360);

        protected override void Init()
        {
        
        }
        
        public void Dispose()
        {
        }

        void Update()
        {
            
        }
        
        /// <summary>
        /// Entry point for a scene: parses fishs_id_str once, then runs the builder for scene_kind,
        /// which consumes ids from the parsed queues. fishs overrides the default kind for each
        /// group by position; speed scales most scenes' travel speeds. An unknown scene_kind spawns
        /// nothing.
        /// </summary>
        public void BuildSceneFish(SceneKind scene_kind, string fishs_id_str, List<FishKind> fishs, float speed =1.0f)
        {
            // Parsing happens before the switch, so a malformed string throws here and no fish are
            // spawned for any scene.
            var scene_fish_id = SceneFishId(fishs_id_str);
            // The count logged is the number of distinct kinds parsed, not the number of ids.
            TestTool.Log(tag_SCENEFISH,scene_fish_id.Count+"------------SceneFishManager------BuildSceneFish ---------scene_kind ="+ scene_kind + "----scene_fishs_id= " + fishs_id_str);

            switch (scene_kind)
            {
                case SceneKind.SCENE_1:
                    BuildSceneFish1(scene_fish_id, fishs, speed);
                    break;
                case SceneKind.SCENE_2:
                    BuildSceneFish2(scene_fish_id, fishs, speed);
                    break;
                case SceneKind.SCENE_3:
                    BuildSceneFish3(scene_fish_id, fishs, speed);
                    break;
                case SceneKind.SCENE_4:
                    BuildSceneFish4(scene_fish_id, fishs, speed);
                    break;
                case SceneKind.SCENE_5:
                    BuildSceneFish5(scene_fish_id, fishs, speed);
                    break;
                case SceneKind.SCENE_6:
                    // Scene 6 is started as a coroutine because it spawns its waves 2.5 seconds
                    // apart; the other cases finish their spawning, or start their own coroutines,
                    // before returning.
                    StartCoroutine(BuildSceneFish6(scene_fish_id, fishs, speed));
                    break;
                case SceneKind.SCENE_7:
                    BuildSceneFish7(scene_fish_id, fishs, speed);
                    break;
                default:
                    break;
            }
            // Only clears this local reference; coroutines already started still hold the
            // dictionary and keep dequeuing from it.
            scene_fish_id = null;
        }

        /// <summary>
        /// Parses a string of segments joined by '#', each "id,id,...@kind", into one FIFO queue of
        /// id strings per FishKind. For example "a,b@2#c@3#a,d@2" gives kind 2 → [a, b, d] and kind
        /// 3 → [c]: the later "a" for kind 2 is skipped with a warning. Segments with the same kind
        /// merge into one queue in order of appearance.
        /// </summary>
        Dictionary<FishKind, Queue> SceneFishId(string fishs_id_str)
        {
            Dictionary<FishKind, Queue> scene_fish_id = new Dictionary<FishKind, Queue>();
            // An empty input gives one empty segment, which has no '@' and is skipped, so the
            // result is an empty dictionary; a null input throws on Split.
            string[] array1 = fishs_id_str.Split('#');
            foreach (var item in array1)
            {
                // Only the text after the first '@' is read as the kind, so anything after a
                // second '@' is ignored.
                string[] item1 = item.Split('@');
                // Segments without '@' carry no kind and are dropped silently.
                if (item1.Length > 1)
                {
                    Queue temp_queue;
                    // int.Parse throws on a non-numeric kind, which stops the parse for the whole
                    // string.
                    FishKind kind = (FishKind)int.Parse(item1[1]);
                    // The queue is created only the first time a kind is seen, so later segments
                    // for that kind append to the same queue.
                    if (!scene_fish_id.ContainsKey(kind))
                    {
                        temp_queue = new Queue();
                        scene_fish_id.Add(kind, temp_queue);
                    }
                    // An empty id list such as "@5" still yields one empty-string id, because
                    // Split returns one empty element.
                    string[] array2 = item1[0].Split(',');
                    foreach (var fish_id in array2)
                    {
                        // Queue.Contains compares strings by value, so an id already queued for
                        // this kind is never queued twice; the same id may still appear under a
                        // different kind.
                        if(scene_fish_id[kind].Contains(fish_id))
                        {
                            Debug.LogWarning("sceneFishid------have same fish_id");
                            continue;
                        }
                        scene_fish_id[kind].Enqueue(fish_id);
                    }
                }
            }
            // The queues hold strings as objects; SetFishId converts them back with ToString when
            // it dequeues.
            return scene_fish_id;
        }

        /// <summary>
        /// Places one fish on a circle of the given radius around the right-hand centre (1800, 360)
        /// and sends it straight left. The angle is index × cell_radian, converted with
        /// MathFix.RadiansToFix into the integer angle that MathFix.Cos and MathFix.Sin are given.
        /// Speed is a fixed 60 and the caller supplies the id and config.
        /// </summary>
        void BuildOneSceneFish1_small(FishConfig fish_config, FishKind fish_kind, int index, string fish_id, float cell_radian, float radius)
        {
            ActionFishMove action_fish_move = null;
            Vector2 start = new Vector2();
            Vector2 end = new Vector2();
            Vector2 center_in_map = new Vector2(520, 360);
            // 1280 + 520 puts the centre 520 units beyond the right edge of the 1280-wide layout.
            Vector2 center = new Vector2(1280 + center_in_map.x, center_in_map.y);
            int angle = MathFix.RadiansToFix(index * cell_radian);
            start.x = center.x + radius * MathFix.Cos(angle);
            start.y = center.y + radius * MathFix.Sin(angle);
            // Subtracting 1280 + 2 × 520 = 2320 keeps the y and moves the fish to the mirror
            // position on the left side, so the whole ring keeps its shape as it travels.
            end.x = start.x - 1280 - center_in_map.x * 2;
            end.y = start.y;
            // The end is derived from the unreflected start, so reflection has to come after both
            // points are set; reflecting earlier would mix the two frames.
            SwitchViewPosition(ref start, ref end);
            action_fish_move = new ActionFishMoveLinear(60, start, end);
            fish_manager_.ActiveFish(fish_kind, fish_id, 0, fish_config, action_fish_move, string.Empty, false);
        }
        /// <summary>
        /// Writes the next queued id for fish_kind into fish_id, or default_id when the kind has no
        /// queue or its queue is empty. Each call consumes one id, so the order of SetFishId calls
        /// across a scene fixes which server id each fish gets. The passed dictionary is changed in
        /// place by the Dequeue.
        /// </summary>
        void SetFishId(ref Dictionary<FishKind, Queue> scene_fish_id, FishKind fish_kind, ref string fish_id, string default_id = "0")
        {
            // Kinds missing from the parsed string fall back to default ids for every fish of that
            // kind.
            if (scene_fish_id.ContainsKey(fish_kind))
            {
                if (scene_fish_id[fish_kind].Count > 0)
                {
                    // Dequeue removes the id, so a second formation of the same kind takes the ids
                    // after those used by the first.
                    fish_id = scene_fish_id[fish_kind].Dequeue().ToString();
                }
                else
                {
                    fish_id = default_id;
                }
            }
            else
            {
                fish_id = default_id;
            }
            // Logged as a warning for every fish, so large scenes write one line per fish.
            TestTool.LogWarning(tag_SCENEFISH, "SetFishId-----fish_id = " + fish_id);
        }

        /// <summary>
        /// Scene 1: a big fish crosses from each side, then two sets of three concentric rings,
        /// centred just off the left and right edges, sweep straight across and pass through each
        /// other. Groups use fishs indices 0 to 7 in order, and all move at 60 × speed.
        /// </summary>
        void BuildSceneFish1(Dictionary<FishKind, Queue> scene_fish_id, List<FishKind> fishs, float speed)
        {
            string fish_id = string.Empty;
            string default_id = string.Empty;
            FishConfig fish_config;
            // For example a speed of 1.5 gives 90 for every fish in this scene.
            float speed_temp = 60f * speed;
            Vector2 center_in_map = new Vector2(520, 360);
            // Left centre (-520, 360) and right centre (1800, 360) lie 520 units outside the left
            // and right edges of the 1280-wide layout.
            Vector2 center_left = new Vector2(-center_in_map.x, center_in_map.y);
            Vector2 center_right = new Vector2(1280 + center_in_map.x, center_in_map.y);
            FishKind fish_kind;
            ActionFishMove action_fish_move = null;
            Vector2 start = Vector2.zero;
            Vector2 end = Vector2.zero;

            //left right
            fish_kind = GetFishKind(fishs, 0, FishKind.FISH_18);
            // Single fish use suffix "_0"; ring fish use their ring index, so defaults repeat
            // across rings of the same kind.
            default_id = "default_" + (int)fish_kind + "_0";
            SetFishId(ref scene_fish_id, fish_kind, ref fish_id, default_id);
            // The first fish runs from the left centre (-520, 360) to the right centre (1800,
            // 360).
            start.x = -center_in_map.x;
            start.y = center_in_map.y;
            end.x = 1280 + center_in_map.x;
            end.y = center_in_map.y;
            // SwitchViewPosition changes start and end in place, so every branch below sets both
            // points again before reflecting.
            SwitchViewPosition(ref start, ref end);
            action_fish_move = new ActionFishMoveLinear(speed_temp, start, end);
            fish_config = GameConfig.GetFishfig(fish_kind, GameScene.game_mode_);
            fish_manager_.ActiveFish(fish_kind, fish_id, 0, fish_config, action_fish_move, string.Empty, false);

            // The second fish makes the opposite trip, from the right centre back to the left
            // centre.
            fish_kind = GetFishKind(fishs, 1, FishKind.FISH_19);
            default_id = "default_" + (int)fish_kind + "_0";
            SetFishId(ref scene_fish_id, fish_kind, ref fish_id, default_id);
            start.x = 1280 + center_in_map.x;
            start.y = center_in_map.y;
            end.x = -center_in_map.x;
            end.y = center_in_map.y;
            SwitchViewPosition(ref start, ref end);
            action_fish_move = new ActionFishMoveLinear(speed_temp, start, end);
            fish_config = GameConfig.GetFishfig(fish_kind, GameScene.game_mode_);
            fish_manager_.ActiveFish(fish_kind, fish_id, 0, fish_config, action_fish_move, string.Empty, false);

            // Left ring of 25 fish at radius 155. The config is fetched once per ring because
            // every fish in the ring shares the kind.
            fish_kind = GetFishKind(fishs, 2, FishKind.FISH_2);
            float radius_temp = 155;
            float cell_radian = 0.25132743f;
            fish_config = GameConfig.GetFishfig(fish_kind, GameScene.game_mode_);
            // Each ring's loop count and angle step are kept together; changing one without the
            // other changes how much of the circle is filled.
            for (int i = 0; i < 25; i++)
            {
                int angle = MathFix.RadiansToFix(i * cell_radian);
                start.x = center_left.x + radius_temp * MathFix.Cos(angle);
                start.y = center_left.y + radius_temp * MathFix.Sin(angle);
                // Every left-ring fish moves right by 2320 at the same y, so the ring slides
                // across intact. For example a start x of -400 ends at 1920.
                end.x = start.x + 1280 + center_in_map.x * 2;
                end.y = start.y;
                // Reflection runs after end is computed from the raw start so the 2320 offset
                // stays in layout space.
                SwitchViewPosition(ref start, ref end);
                action_fish_move = new ActionFishMoveLinear(speed_temp, start, end);
                default_id = "default_" + (int)fish_kind + "_" + i;
                SetFishId(ref scene_fish_id, fish_kind, ref fish_id, default_id);
                fish_manager_.ActiveFish(fish_kind, fish_id, 0, fish_config, action_fish_move, string.Empty, false);
            }

            // Right ring at radius 165, reusing the angle step of the 25-fish left ring and moving
            // left by 2320.
            fish_kind = GetFishKind(fishs, 3, FishKind.FISH_3);
            radius_temp = 165;
            fish_config = GameConfig.GetFishfig(fish_kind, GameScene.game_mode_);
            for (int i = 0; i < 25; i++)
            {
                int angle = MathFix.RadiansToFix(i * cell_radian);
                start.x = center_right.x + radius_temp * MathFix.Cos(angle);
                start.y = center_right.y + radius_temp * MathFix.Sin(angle);
                end.x = start.x - 1280 - center_in_map.x * 2;
                end.y = start.y;
                SwitchViewPosition(ref start, ref end);
                action_fish_move = new ActionFishMoveLinear(speed_temp, start, end);
                default_id = "default_" + (int)fish_kind + "_" + i;
                SetFishId(ref scene_fish_id, fish_kind, ref fish_id, default_id);
                fish_manager_.ActiveFish(fish_kind, fish_id, 0, fish_config, action_fish_move, string.Empty, false);
            }

            // Second pair of rings: 30 fish each at radius 227 on the left and 236 on the right,
            // with a smaller step.
            fish_kind = GetFishKind(fishs, 4, FishKind.FISH_4);
            radius_temp = 227;
            cell_radian = 0.20943952f;
            fish_config = GameConfig.GetFishfig(fish_kind, GameScene.game_mode_);
            for (int i = 0; i < 30; i++)
            {
                int angle = MathFix.RadiansToFix(i * cell_radian);
                start.x = center_left.x + radius_temp * MathFix.Cos(angle);
                start.y = center_left.y + radius_temp * MathFix.Sin(angle);
                end.x = start.x + 1280 + center_in_map.x * 2;
                end.y = start.y;
                SwitchViewPosition(ref start, ref end);
                action_fish_move = new ActionFishMoveLinear(speed_temp, start, end);
                default_id = "default_" + (int)fish_kind + "_" + i;
                SetFishId(ref scene_fish_id, fish_kind, ref fish_id, default_id);
                fish_manager_.ActiveFish(fish_kind, fish_id, 0, fish_config, action_fish_move, string.Empty, false);
            }

            // This group also defaults to FISH_4, so both radius-227 and radius-236 rings are the
            // same kind unless fishs gives index 5.
            fish_kind = GetFishKind(fishs, 5, FishKind.FISH_4);
            radius_temp = 236;
            cell_radian = 0.20943952f;
            fish_config = GameConfig.GetFishfig(fish_kind, GameScene.game_mode_);
            for (int i = 0; i < 30; i++)
            {
                int angle = MathFix.RadiansToFix(i * cell_radian);
                start.x = center_right.x + radius_temp * MathFix.Cos(angle);
                start.y = center_right.y + radius_temp * MathFix.Sin(angle);
                end.x = start.x - 1280 - center_in_map.x * 2;
                end.y = start.y;
                SwitchViewPosition(ref start, ref end);
                action_fish_move = new ActionFishMoveLinear(speed_temp, start, end);
                default_id = "default_" + (int)fish_kind + "_" + i;
                SetFishId(ref scene_fish_id, fish_kind, ref fish_id, default_id);
                fish_manager_.ActiveFish(fish_kind, fish_id, 0, fish_config, action_fish_move, string.Empty, false);
            }

            // Outer pair: 35 fish each at radius 303 on the left and 310 on the right.
            fish_kind = GetFishKind(fishs, 6, FishKind.FISH_1);
            radius_temp = 303;
            cell_radian = 0.179519576f;
            fish_config = GameConfig.GetFishfig(fish_kind, GameScene.game_mode_);
            for (int i = 0; i < 35; i++)
            {
                int angle = MathFix.RadiansToFix(i * cell_radian);
                start.x = center_left.x + radius_temp * MathFix.Cos(angle);
                start.y = center_left.y + radius_temp * MathFix.Sin(angle);
                end.x = start.x + 1280 + center_in_map.x * 2;
                end.y = start.y;
                SwitchViewPosition(ref start, ref end);
                action_fish_move = new ActionFishMoveLinear(speed_temp, start, end);
                default_id = "default_" + (int)fish_kind + "_" + i;
                SetFishId(ref scene_fish_id, fish_kind, ref fish_id, default_id);
                fish_manager_.ActiveFish(fish_kind, fish_id, 0, fish_config, action_fish_move, string.Empty, false);
            }
            // Ids for a ring come out of the kind's queue in ring order, so with default kinds the
            // FISH_2 queue is first drained by the radius-155 ring and then by this one.
            fish_kind = GetFishKind(fishs, 7, FishKind.FISH_2);
            radius_temp = 310;
            cell_radian = 0.179519576f;
            fish_config = GameConfig.GetFishfig(fish_kind, GameScene.game_mode_);
            for (int i = 0; i < 35; i++)
            {
                int angle = MathFix.RadiansToFix(i * cell_radian);
                start.x = center_right.x + radius_temp * MathFix.Cos(angle);
                start.y = center_right.y + radius_temp * MathFix.Sin(angle);
                end.x = start.x - 1280 - center_in_map.x * 2;
                end.y = start.y;
                SwitchViewPosition(ref start, ref end);
                action_fish_move = new ActionFishMoveLinear(speed_temp, start, end);
                default_id = "default_" + (int)fish_kind + "_" + i;
                SetFishId(ref scene_fish_id, fish_kind, ref fish_id, default_id);
                fish_manager_.ActiveFish(fish_kind, fish_id, 0, fish_config, action_fish_move, string.Empty, false);
            }
        }

        //场景基本没有变化，属于整体移动
        void BuildSceneFish2(Dictionary<FishKind, Queue> scene_fish_id, List<FishKind> fishs, float speed)
        {
            // Scene 2: rows, small clusters and single big fish, all starting off the left edge
            // and moving right at 60 × speed. Because everything shares one speed, the spacing
            // between fish stays fixed while they travel. End x differs per group (1340, 1430,
            // 1660), so groups finish at different points.
            float speed_temp = 60f * speed;
            string fish_id = string.Empty;
            string default_id = string.Empty;
            FishConfig fish_config;
            FishKind fish_kind;
            ActionFishMove action_fish_move = null;
            Vector2 start = new Vector2();
            Vector2 end = new Vector2();

            // Spacing constant for the FISH_2 rows: the first fish starts 100 + 168 units left of
            // x = 0.
            float fish_2_len = 168f;

            fish_kind = GetFishKind(fishs, 0, FishKind.FISH_2);
            fish_config = GameConfig.GetFishfig(fish_kind, GameScene.game_mode_);
            // Four rows of 16 FISH_2 at y 162, 262, 470 and 570, all built the same way.
            for (int i = 0; i < 16; i++)
            {
                end.y = start.y = 162;
                end.x = 1340;
                // Fish are 54 apart, trailing to the left: i = 0 starts at x -268 and i = 15 at
                // -268 - 810 = -1078.
                start.x = -100 - fish_2_len - i * 54;
                SwitchViewPosition(ref start, ref end);
                action_fish_move = new ActionFishMoveLinear(speed_temp, start, end);
                default_id = "default_" + (int)fish_kind + "_" + i;
                SetFishId(ref scene_fish_id, fish_kind, ref fish_id, default_id);
                fish_manager_.ActiveFish(fish_kind, fish_id, 0, fish_config, action_fish_move, string.Empty, false);
            }
            for (int i = 0; i < 16; i++)
            {
                end.y = start.y = 262;
                end.x = 1340;
                start.x = -100 - fish_2_len - i * 54;
                SwitchViewPosition(ref start, ref end);
                action_fish_move = new ActionFishMoveLinear(speed_temp, start, end);
                default_id = "default_" + (int)fish_kind + "_" + i;
                SetFishId(ref scene_fish_id, fish_kind, ref fish_id, default_id);
                fish_manager_.ActiveFish(fish_kind, fish_id, 0, fish_config, action_fish_move, string.Empty, false);
            }
            for (int i = 0; i < 16; i++)
            {
                end.y = start.y = 470;
                end.x = 1340;
                start.x = -100 - fish_2_len - i * 54;
                SwitchViewPosition(ref start, ref end);
                action_fish_move = new ActionFishMoveLinear(speed_temp, start, end);
                default_id = "default_" + (int)fish_kind + "_" + i;
                SetFishId(ref scene_fish_id, fish_kind, ref fish_id, default_id);
                fish_manager_.ActiveFish(fish_kind, fish_id, 0, fish_config, action_fish_move, string.Empty, false);
            }
            for (int i = 0; i < 16; i++)
            {
                end.y = start.y = 570;
                end.x = 1340;
                start.x = -100 - fish_2_len - i * 54;
                SwitchViewPosition(ref start, ref end);
                action_fish_move = new ActionFishMoveLinear(speed_temp, start, end);
                default_id = "default_" + (int)fish_kind + "_" + i;
                SetFishId(ref scene_fish_id, fish_kind, ref fish_id, default_id);
                fish_manager_.ActiveFish(fish_kind, fish_id, 0, fish_config, action_fish_move, string.Empty, false);
            }

            // Two rows of 10 FISH_5 at y 212 and 520, 120 apart, from x -100 back to -1180.
            fish_kind = GetFishKind(fishs, 1, FishKind.FISH_5);
            fish_config = GameConfig.GetFishfig(fish_kind, GameScene.game_mode_);
            for (int i = 0; i < 10; i++)
            {
                end.y = start.y = 212;
                end.x = 1430;
                // Index 9 starts at -100 - 1080 = -1180, the same x as the later second cluster.
                start.x = -100 - i * 120;
                SwitchViewPosition(ref start, ref end);
                action_fish_move = new ActionFishMoveLinear(speed_temp, start, end);
                default_id = "default_" + (int)fish_kind + "_" + i;
                SetFishId(ref scene_fish_id, fish_kind, ref fish_id, default_id);
                fish_manager_.ActiveFish(fish_kind, fish_id, 0, fish_config, action_fish_move, string.Empty, false);
            }
            for (int i = 0; i < 10; i++)
            {
                end.y = start.y = 520;
                end.x = 1430;
                start.x = -100 - i * 120;
                SwitchViewPosition(ref start, ref end);
                action_fish_move = new ActionFishMoveLinear(speed_temp, start, end);
                default_id = "default_" + (int)fish_kind + "_" + i;
                SetFishId(ref scene_fish_id, fish_kind, ref fish_id, default_id);
                fish_manager_.ActiveFish(fish_kind, fish_id, 0, fish_config, action_fish_move, string.Empty, false);
            }
            // Three FISH_5 stacked at y 312, 412 and 512 at x -100, filling the gap between the
            // two FISH_5 rows.
            for (int i = 0; i < 3; i++)
            {
                end.y = start.y = 212 + (i + 1) * 100;
                end.x = 1430;
                start.x = -100;
                SwitchViewPosition(ref start, ref end);
                action_fish_move = new ActionFishMoveLinear(speed_temp, start, end);
                default_id = "default_" + (int)fish_kind + "_" + i;
                SetFishId(ref scene_fish_id, fish_kind, ref fish_id, default_id);
                fish_manager_.ActiveFish(fish_kind, fish_id, 0, fish_config, action_fish_move, string.Empty, false);
            }
            // A second stack at the same heights, 1080 further left.
            for (int i = 0; i < 3; i++)
            {
                end.y = start.y = 212 + (i + 1) * 100;
                end.x = 1430;
                // -1180 equals the start of index 9 in the FISH_5 rows above.
                start.x = -1080 - 100;
                SwitchViewPosition(ref start, ref end);
                action_fish_move = new ActionFishMoveLinear(speed_temp, start, end);
                default_id = "default_" + (int)fish_kind + "_" + i;
                SetFishId(ref scene_fish_id, fish_kind, ref fish_id, default_id);
                fish_manager_.ActiveFish(fish_kind, fish_id, 0, fish_config, action_fish_move, string.Empty, false);
            }

            // Two FISH_18, one near the front at (-300, 162) and one further back at (-1080, 190).
            fish_kind = GetFishKind(fishs, 2, FishKind.FISH_18);
            fish_config = GameConfig.GetFishfig(fish_kind, GameScene.game_mode_);
            end.y = start.y = 162;
            end.x = 1430;
            start.x = -300;
            SwitchViewPosition(ref start, ref end);
            action_fish_move = new ActionFishMoveLinear(speed_temp, start, end);
            default_id = "default_" + (int)fish_kind + "_0";
            SetFishId(ref scene_fish_id, fish_kind, ref fish_id, default_id);
            // Unlike most calls in this class, the third ActiveFish argument here is 1, and 6 for
            // the next fish.
            fish_manager_.ActiveFish(fish_kind, fish_id, 1, fish_config, action_fish_move, string.Empty, false);

            end.y = start.y = 190;
            end.x = 1430;
            start.x = -1080;
            SwitchViewPosition(ref start, ref end);
            action_fish_move = new ActionFishMoveLinear(speed_temp, start, end);
            default_id = "default_" + (int)fish_kind + "_1";
            SetFishId(ref scene_fish_id, fish_kind, ref fish_id, default_id);
            fish_manager_.ActiveFish(fish_kind, fish_id, 6, fish_config, action_fish_move, string.Empty, false);

            fish_kind = GetFishKind(fishs, 3, FishKind.FISH_6);
            fish_config = GameConfig.GetFishfig(fish_kind, GameScene.game_mode_);
            // FISH_6 cluster centre at x -100 - 168 - 108 = -376, y 377.
            Vector2 center_left = new Vector2(-100 - fish_2_len - 108, 377);
            float radius = 50;
            // cell_angle is already in MathFix integer units and goes straight to
            // SwitchViewRotatoin with no RadiansToFix step.
            int cell_angle = 0;
            for (int i = 0; i < 4; i++)
            {
                start.x = center_left.x + radius * MathFix.Cos(SwitchViewRotatoin(cell_angle));
                start.y = center_left.y + radius * MathFix.Sin(SwitchViewRotatoin(cell_angle));
                end.x = 1430;
                end.y = start.y;
                SwitchViewPosition(ref start, ref end);
                action_fish_move = new ActionFishMoveLinear(speed_temp, start, end);
                default_id = "default_" + (int)fish_kind + "_" + i;
                SetFishId(ref scene_fish_id, fish_kind, ref fish_id, default_id);
                fish_manager_.ActiveFish(fish_kind, fish_id, 0, fish_config, action_fish_move, string.Empty, false);
                // Four fish, 1440 units apart, starting at angle 0, each placed 50 from the
                // cluster centre and then moved horizontally to x 1430.
                cell_angle += 1440;
            }
            // Second FISH_6 cluster 594 further left, at x -970; the angle restarts at 0 so both
            // clusters have the same shape.
            center_left.x = -100 - fish_2_len - 108 - 594;
            cell_angle = 0;
            for (int i = 0; i < 4; i++)
            {
                start.x = center_left.x + radius * MathFix.Cos(SwitchViewRotatoin(cell_angle));
                start.y = center_left.y + radius * MathFix.Sin(SwitchViewRotatoin(cell_angle));
                end.x = 1430;
                end.y = start.y;
                SwitchViewPosition(ref start, ref end);
                action_fish_move = new ActionFishMoveLinear(speed_temp, start, end);
                default_id = "default_" + (int)fish_kind + "_" + i;
                SetFishId(ref scene_fish_id, fish_kind, ref fish_id, default_id);
                fish_manager_.ActiveFish(fish_kind, fish_id, 0, fish_config, action_fish_move, string.Empty, false);
                cell_angle += 1440;
            }

            // One FISH_20 at (-720, 470) travelling to x 1660, further than any other group in
            // this scene.
            fish_kind = GetFishKind(fishs, 4, FishKind.FISH_20);
            fish_config = GameConfig.GetFishfig(fish_kind, GameScene.game_mode_);
            end.y = start.y = 470;
            end.x = 1660;
            start.x = -720;
            SwitchViewPosition(ref start, ref end);
            action_fish_move = new ActionFishMoveLinear(speed_temp, start, end);
            default_id = "default_" + (int)fish_kind + "_2";
            SetFishId(ref scene_fish_id, fish_kind, ref fish_id, default_id);
            fish_manager_.ActiveFish(fish_kind, fish_id, 0, fish_config, action_fish_move, string.Empty, false);
        }

        /// <summary>
        /// Scene 3: concentric rings around the screen centre, each fish moved by
        /// ActionScene3FishMove from its start angle. One fish sits at radius 0, then rings of 10,
        /// 18, 30 and 30 at radii 150, 244, 316 and 381. Moving outward, the rotation argument
        /// falls by half a turn per ring and the duration argument falls by 1.
        /// </summary>
        void BuildSceneFish3(Dictionary<FishKind, Queue> scene_fish_id, List<FishKind> fishs, float speed)
        {
            // The last ActionScene3FishMove argument is 150 × speed.
            float speed_temp = 150f * speed;
            string fish_id = string.Empty;
            string default_id = string.Empty;
            FishConfig fish_config;
            FishKind fish_kind;

            Vector2 center = new Vector2(640, 360);
            ActionFishMove action_fish_move = null;
            //1
            fish_kind = GetFishKind(fishs, 0, FishKind.FISH_19);
            fish_config = GameConfig.GetFishfig(fish_kind, GameScene.game_mode_);
            float radius;
            float cell_radians;

            int start_angle = 0;
            // 4.5π radians is converted to MathFix integer units; the starting angle 0 goes
            // through SwitchViewRotatoin so it changes with the view.
            int rotatoin = MathFix.RadiansToFix( 4.5f * Mathf.PI);
            // Duration 28 / speed, so a higher speed shortens it; a speed of 0 would give an
            // infinite duration.
            action_fish_move = new ActionScene3FishMove(center, 0f, 28 / speed, SwitchViewRotatoin(start_angle), rotatoin, 5, speed_temp);
            default_id = "default_" + (int)fish_kind + "_" + 0;
            SetFishId(ref scene_fish_id, fish_kind, ref fish_id, default_id);
            fish_manager_.ActiveFish(fish_kind, fish_id, 0, fish_config, action_fish_move, string.Empty, false);

            //2
            fish_kind = GetFishKind(fishs, 1, FishKind.FISH_5);
            fish_config = GameConfig.GetFishfig(fish_kind, GameScene.game_mode_);
            radius = 150;
            // π/2 × 0.4 = π/5, and 10 steps of π/5 make exactly one full turn, so the 10 fish are
            // evenly spaced.
            cell_radians = Mathf.PI / 2 * 0.4f;
            rotatoin = MathFix.RadiansToFix(4 * Mathf.PI);
            // Only the start angle changes inside each ring; centre, radius, rotation and duration
            // are shared.
            for (int i = 0; i < 10; i++)
            {
                start_angle = MathFix.RadiansToFix(i * cell_radians);
                
                action_fish_move = new ActionScene3FishMove(center, radius, 27 / speed, SwitchViewRotatoin(start_angle), rotatoin, 5, speed_temp);
                default_id = "default_" + (int)fish_kind + "_" + i;
                SetFishId(ref scene_fish_id, fish_kind, ref fish_id, default_id);
                fish_manager_.ActiveFish(fish_kind, fish_id, 0, fish_config, action_fish_move, string.Empty, false);
            }

            //3
            fish_kind = GetFishKind(fishs, 2, FishKind.FISH_4);
            fish_config = GameConfig.GetFishfig(fish_kind, GameScene.game_mode_);
            radius = 244;
            // π/9 × 18 fish = 2π, one evenly spaced ring.
            cell_radians = Mathf.PI / 9;
            rotatoin = MathFix.RadiansToFix(3.5f * Mathf.PI);
            for (int i = 0; i < 18; i++)
            {
                start_angle = MathFix.RadiansToFix(i * cell_radians);
                action_fish_move = new ActionScene3FishMove(center, radius, 26 / speed, SwitchViewRotatoin(start_angle), rotatoin, 5, speed_temp);
                default_id = "default_" + (int)fish_kind + "_" + i;
                SetFishId(ref scene_fish_id, fish_kind, ref fish_id, default_id);
                fish_manager_.ActiveFish(fish_kind, fish_id, 0, fish_config, action_fish_move, string.Empty, false);
            }

            //4
            fish_kind = GetFishKind(fishs, 3, FishKind.FISH_3);
            fish_config = GameConfig.GetFishfig(fish_kind, GameScene.game_mode_);
            radius = 316;
            cell_radians = Mathf.PI / 15;
            // π/15 × 30 fish = 2π, and the next ring uses the same step and count.
            rotatoin = MathFix.RadiansToFix(3f * Mathf.PI);
            for (int i = 0; i < 30; i++)
            {
                start_angle = MathFix.RadiansToFix(i * cell_radians);
                action_fish_move = new ActionScene3FishMove(center, radius, 25 / speed, SwitchViewRotatoin(start_angle), rotatoin, 5, speed_temp);
                default_id = "default_" + (int)fish_kind + "_" + i;
                SetFishId(ref scene_fish_id, fish_kind, ref fish_id, default_id);
                fish_manager_.ActiveFish(fish_kind, fish_id, 0, fish_config, action_fish_move, string.Empty, false);
            }

            //5
            fish_kind = GetFishKind(fishs, 4, FishKind.FISH_2);
            fish_config = GameConfig.GetFishfig(fish_kind, GameScene.game_mode_);
            radius = 381;
            cell_radians = Mathf.PI / 15;
            rotatoin = MathFix.RadiansToFix(2.5f * Mathf.PI);
            for (int i = 0; i < 30; i++)
            {
                start_angle = MathFix.RadiansToFix(i * cell_radians);
                action_fish_move = new ActionScene3FishMove(center, radius, 24 / speed, SwitchViewRotatoin(start_angle), rotatoin, 5, speed_temp);
                default_id = "default_" + (int)fish_kind + "_" + i;
                SetFishId(ref scene_fish_id, fish_kind, ref fish_id, default_id);
                fish_manager_.ActiveFish(fish_kind, fish_id, 0, fish_config, action_fish_move, string.Empty, false);
            }
        }

        /// <summary>
        /// Scene 4: the same ring layout as scene 3 (radii 0, 150, 244, 316, 381 with 1, 10, 18,
        /// 30, 30 fish), built with ActionScene4FishMove. Its rotation is scaled by speed, and it
        /// gets a mirror flag from Mirror(). Default kinds differ from scene 3 in the first three
        /// groups.
        /// </summary>
        void BuildSceneFish4(Dictionary<FishKind, Queue> scene_fish_id, List<FishKind> fishs, float speed)
        {
            float speed_temp = 150f * speed;
            string fish_id = string.Empty;
            string default_id = string.Empty;
            FishConfig fish_config;
            FishKind fish_kind;

            Vector2 center = new Vector2(640, 360);
            ActionFishMove action_fish_move = null;
            //1
            fish_kind = GetFishKind(fishs, 0, FishKind.FISH_20);
            fish_config = GameConfig.GetFishfig(fish_kind, GameScene.game_mode_);
            default_id = "default_" + (int)fish_kind + "_" + 0;
            SetFishId(ref scene_fish_id, fish_kind, ref fish_id, default_id);
            float radius;
            float cell_radians;

            int start_angle = 0;
            // The fixed-point rotation is multiplied by speed and floored, so rotation grows with
            // speed here while the duration argument 28 / speed shrinks; a speed of 0.5 halves the
            // rotation before flooring.
            int rotatoin = Mathf.FloorToInt(MathFix.RadiansToFix(4.5f * Mathf.PI) * speed);
            // Mirror() is passed alongside SwitchViewRotatoin on the start angle, so this move
            // type receives both the view flag and the shifted angle.
            action_fish_move = new ActionScene4FishMove(center, 0, 28f / speed, SwitchViewRotatoin(start_angle), rotatoin, 5, speed_temp, Mirror());
           fish_manager_.ActiveFish(fish_kind, fish_id, 0, fish_config, action_fish_move, string.Empty, false);

            //2
            fish_kind = GetFishKind(fishs, 1, FishKind.FISH_4);
            fish_config = GameConfig.GetFishfig(fish_kind, GameScene.game_mode_);
            radius = 150;
            cell_radians = Mathf.PI / 2 * 0.4f;
            rotatoin = Mathf.FloorToInt(MathFix.RadiansToFix(4f  * Mathf.PI) * speed);
            for (int i = 0; i < 10; i++)
            {
                start_angle = MathFix.RadiansToFix(i * cell_radians);
                action_fish_move = new ActionScene4FishMove(center, radius, 27f / speed, SwitchViewRotatoin(start_angle), rotatoin, 5, speed_temp, Mirror());
                default_id = "default_" + (int)fish_kind + "_" + i;
                SetFishId(ref scene_fish_id, fish_kind, ref fish_id, default_id);
                fish_manager_.ActiveFish(fish_kind, fish_id, 0, fish_config, action_fish_move, string.Empty, false);
            }

            //3
            fish_kind = GetFishKind(fishs, 2, FishKind.FISH_5);
            fish_config = GameConfig.GetFishfig(fish_kind, GameScene.game_mode_);
            radius = 244;
            cell_radians = Mathf.PI / 9;
            rotatoin = Mathf.FloorToInt(MathFix.RadiansToFix(3.5f * Mathf.PI) * speed);
            for (int i = 0; i < 18; i++)
            {
                start_angle = MathFix.RadiansToFix(i * cell_radians);
                action_fish_move = new ActionScene4FishMove(center, radius, 26f / speed, SwitchViewRotatoin(start_angle), rotatoin, 5, speed_temp, Mirror());
                default_id = "default_" + (int)fish_kind + "_" + i;
                SetFishId(ref scene_fish_id, fish_kind, ref fish_id, default_id);
                fish_manager_.ActiveFish(fish_kind, fish_id, 0, fish_config, action_fish_move, string.Empty, false);
            }

            //4
            fish_kind = GetFishKind(fishs, 3, FishKind.FISH_3);
            fish_config = GameConfig.GetFishfig(fish_kind, GameScene.game_mode_);
            radius = 316;
            cell_radians = Mathf.PI / 15;
            rotatoin = Mathf.FloorToInt(MathFix.RadiansToFix(3f  * Mathf.PI) * speed);
            for (int i = 0; i < 30; i++)
            {
                start_angle = MathFix.RadiansToFix(i * cell_radians);
                action_fish_move = new ActionScene4FishMove(center, radius, 25f / speed, SwitchViewRotatoin(start_angle), rotatoin, 5, speed_temp, Mirror());
                default_id = "default_" + (int)fish_kind + "_" + i;
                SetFishId(ref scene_fish_id, fish_kind, ref fish_id, default_id);
                fish_manager_.ActiveFish(fish_kind, fish_id, 0, fish_config, action_fish_move, string.Empty, false);
            }

            //5
            fish_kind = GetFishKind(fishs, 4, FishKind.FISH_2);
            fish_config = GameConfig.GetFishfig(fish_kind, GameScene.game_mode_);
            radius = 381;
            cell_radians = Mathf.PI / 15;
            rotatoin = Mathf.FloorToInt(MathFix.RadiansToFix(2.5f  * Mathf.PI) * speed);
            for (int i = 0; i < 30; i++)
            {
                start_angle = MathFix.RadiansToFix(i * cell_radians);
                action_fish_move = new ActionScene4FishMove(center, radius, 24f / speed, SwitchViewRotatoin(start_angle), rotatoin, 5, speed_temp, Mirror());
                default_id = "default_" + (int)fish_kind + "_" + i;
                SetFishId(ref scene_fish_id, fish_kind, ref fish_id, default_id);
                fish_manager_.ActiveFish(fish_kind, fish_id, 0, fish_config, action_fish_move, string.Empty, false);
            }
        }

        /// <summary>
        /// Scene 5: two grids of 50 FISH_1 cross vertically in opposite directions at 50 × speed.
        /// Then three groups of five, at 100 × speed, come in from beyond the right edge: one lane
        /// straight left, one fanning to larger y, one to smaller y.
        /// </summary>
        void BuildSceneFish5(Dictionary<FishKind, Queue> scene_fish_id, List<FishKind> fishs, float speed)
        {
            float speed_temp = 50f * speed;
            string fish_id = string.Empty;
            string default_id = string.Empty;
            FishConfig fish_config;
            FishKind fish_kind;
            ActionFishMove action_fish_move = null;
            Vector2 start = new Vector2();
            Vector2 end = new Vector2();

            fish_kind = GetFishKind(fishs, 0, FishKind.FISH_1);
            fish_config = GameConfig.GetFishfig(fish_kind, GameScene.game_mode_);
            // 1280 / 13 ≈ 98.5 is the base horizontal spacing unit for the grid columns.
            float offset_x = 1280f / 13;
            float distance = 120;
            for (int i = 0; i < 50; i++)
            {
                // Ten columns 1.2 units apart: column 0 is at x ≈ 98.5 and column 9 at ≈ 98.5 + 9
                // × 118.2 ≈ 1161.8.
                start.x = offset_x + (offset_x + offset_x / 5) * (i % 10);
                // Rows are 120 apart, with a 0, 24 or 48 jitter from i % 3. For example i = 14 is
                // column 4, row 1, jitter 48: start ≈ (571.1, -268), moving straight to y 820.
                start.y = -100 - (i / 10) * distance - (i % 3) * distance / 5;
                end.x = start.x;
                end.y = 720 + 100;
                SwitchViewPosition(ref start, ref end);
                action_fish_move = new ActionFishMoveLinear(speed_temp, start, end);
                default_id = "default_" + (int)fish_kind + "_" + i;
                SetFishId(ref scene_fish_id, fish_kind, ref fish_id, default_id);
                fish_manager_.ActiveFish(fish_kind, fish_id, 0, fish_config, action_fish_move, string.Empty, false);
            }

            // The second grid runs the other way and its columns sit half a unit (≈ 49.2) to the
            // side, so they interleave with the first grid.
            for (int i = 0; i < 50; i++)
            {
                start.x = offset_x + (offset_x + offset_x / 5) * (i % 10) + offset_x / 2;
                // Row 0 starts at 820 + 480 = 1300 and each later row is 120 lower, so row 4
                // starts at 820; jitter is added here instead of subtracted.
                start.y = 720 + 100 + 4 * distance - (i / 10) * distance + (i % 3) * distance / 5;
                end.x = start.x;
                end.y = -100;
                SwitchViewPosition(ref start, ref end);
                action_fish_move = new ActionFishMoveLinear(speed_temp, start, end);
                default_id = "default_" + (int)fish_kind + "_" + i;
                SetFishId(ref scene_fish_id, fish_kind, ref fish_id, default_id);
                fish_manager_.ActiveFish(fish_kind, fish_id, 0, fish_config, action_fish_move, string.Empty, false);
            }

            // From here the speed doubles to 100 × speed for the three groups of five.
            speed_temp = 100f * speed;
            fish_kind = GetFishKind(fishs, 1, FishKind.FISH_14);
            fish_config = GameConfig.GetFishfig(fish_kind, GameScene.game_mode_);
            // Starts are staggered 300 apart from x 1480 to 2680, so the five arrive one after
            // another; all end at x -200.
            Vector2[] start_array = { new Vector2(1480, 360), new Vector2(1780, 310), new Vector2(2080, 420), new Vector2(2380, 300), new Vector2(2680, 300) };
            Vector2[] end_array = { new Vector2(-200, 360), new Vector2(-200, 260), new Vector2(-200, 460), new Vector2(-200, 420), new Vector2(-200, 300) };
            for (int i = 0; i < 5; i++)
            {
                start = start_array[i];
                end = end_array[i];
                SwitchViewPosition(ref start, ref end);
                action_fish_move = new ActionFishMoveLinear(speed_temp, start, end);
                default_id = "default_" + (int)fish_kind + "_" + i;
                SetFishId(ref scene_fish_id, fish_kind, ref fish_id, default_id);
                fish_manager_.ActiveFish(fish_kind, fish_id, 0, fish_config, action_fish_move, string.Empty, false);
            }

            fish_kind = GetFishKind(fishs, 2, FishKind.FISH_15);
            fish_config = GameConfig.GetFishfig(fish_kind, GameScene.game_mode_);
            Vector2[] start_array1 = { new Vector2(1480, 360), new Vector2(1780, 310), new Vector2(2080, 420), new Vector2(2380, 300), new Vector2(2680, 300) };
            // Same starts as the previous group, but ends drop back 100 further left each time and
            // lie at y 620 to 820, so these fish spread toward larger y.
            Vector2[] end_array1 = { new Vector2(-200, 620), new Vector2(-300, 720+1), new Vector2(-400, 820), new Vector2(-500, 780), new Vector2(-600, 660) };
            for (int i = 0; i < 5; i++)
            {
                start = start_array1[i];
                end = end_array1[i];
                SwitchViewPosition(ref start, ref end);
                action_fish_move = new ActionFishMoveLinear(speed_temp, start, end);
                default_id = "default_" + (int)fish_kind + "_" + i;
                SetFishId(ref scene_fish_id, fish_kind, ref fish_id, default_id);
                fish_manager_.ActiveFish(fish_kind, fish_id, 0, fish_config, action_fish_move, string.Empty, false);
            }

            fish_kind = GetFishKind(fishs, 3, FishKind.FISH_16);
            fish_config = GameConfig.GetFishfig(fish_kind, GameScene.game_mode_);
            Vector2[] start_array2 = { new Vector2(1480, 360), new Vector2(1780, 310), new Vector2(2080, 420), new Vector2(2380, 300), new Vector2(2680, 300) };
            // Same starts again, with ends from y 100 down to -100, the opposite side of the
            // FISH_15 fan.
            Vector2[] end_array2 = { new Vector2(-200, 100), new Vector2(-300, 0), new Vector2(-400, -100), new Vector2(-500, -60), new Vector2(-600, 60) };
            for (int i = 0; i < 5; i++)
            {
                start = start_array2[i];
                end = end_array2[i];
                SwitchViewPosition(ref start, ref end);
                action_fish_move = new ActionFishMoveLinear(speed_temp, start, end);
                default_id = "default_" + (int)fish_kind + "_" + i;
                SetFishId(ref scene_fish_id, fish_kind, ref fish_id, default_id);
                fish_manager_.ActiveFish(fish_kind, fish_id, 0, fish_config, action_fish_move, string.Empty, false);
            }
        }

        /// <summary>
        /// Scene 6: ten waves, each a ring of fish leaving the screen centre in all directions, 2.5
        /// seconds apart. Wave i uses fishs[i], or FishKind 7 + i when the list is short. Waves
        /// shrink from 10 fish to 3, 68 fish in total.
        /// </summary>
        IEnumerator BuildSceneFish6(Dictionary<FishKind, Queue> scene_fish_id, List<FishKind> fishs, float speed)
        {
            // One count per wave; the loop below runs exactly ten times to match the ten entries.
            int[] kFishCount = new int[] { 10, 10, 8, 8, 7, 7, 6, 5, 4, 3 };
            for (int i = 0; i < 10; i++)
            {
                // The default kinds are the ten consecutive FishKind values starting at 7.
                var fish_kind = GetFishKind(fishs, i, (FishKind)(7 + i));
                var count = kFishCount[i];
                BuildSceneFish6CB(scene_fish_id, fish_kind, count, speed);
                // The wait also follows the last wave, so the coroutine ends 2.5 seconds after
                // spawning it.
                yield return new WaitForSeconds(2.5f);
            }
        }

        /// <summary>
        /// Spawns count fish of one kind at the centre (640, 360), each heading straight out to a
        /// point 1000 away at angle i × 2π/count, at 80 × speed. All share one start point and
        /// differ only in direction.
        /// </summary>
        void BuildSceneFish6CB(Dictionary<FishKind, Queue> scene_fish_id, FishKind fish_kind, int count, float speed)
        {
            string fish_id = string.Empty;
            string default_id = string.Empty;
            FishConfig fish_config;
            float speed_temp = 80f * speed;
            Vector2 start = Vector2.zero;
            Vector2 end = Vector2.zero;
            Vector2 center_in_map = new Vector2(640, 360);
            Vector2 center = center_in_map;
            ActionFishMove action_fish_move = null;
            fish_config = GameConfig.GetFishfig( fish_kind, GameScene.game_mode_);
            // A count of 8 gives steps of π/4; a count of 0 would divide by zero, but the
            // kFishCount table has no zero.
            float cell_radian = 2 * Mathf.PI / count;
            for (int i = 0; i < count; i++)
            {
                start = center;
                int angle = MathFix.RadiansToFix(i * cell_radian);
                // A radius of 1000 carries every fish past the edges of the 1280 by 720 layout
                // from the centre.
                end.x = center_in_map.x +1000* MathFix.Cos(angle);
                end.y = center_in_map.y +1000* MathFix.Sin(angle);
                SwitchViewPosition(ref start, ref end);
                action_fish_move = new ActionFishMoveLinear(speed_temp, start, end);
                default_id = "default_" + (int)fish_kind + "_" + i;
                SetFishId(ref scene_fish_id, fish_kind, ref fish_id, default_id);
                fish_manager_.ActiveFish(fish_kind, fish_id, 0, fish_config, action_fish_move, string.Empty, false);
            }
        }

        /// <summary>
        /// Scene 7: two long rows of FISH_2 enter from the right, two coroutines send paired
        /// spinning fish across from the right corners, and four large FISH_23 follow along the
        /// middle line. Travel speeds here are fixed values (80, then 70) and are not multiplied by
        /// speed.
        /// </summary>
        void BuildSceneFish7(Dictionary<FishKind, Queue> scene_fish_id, List<FishKind> fishs, float speed)
        {
            // The speed parameter is not applied to this constant.
            float speed_temp = 80f;
            string fish_id = string.Empty;
            string default_id = string.Empty;
            FishConfig fish_config;
            FishKind fish_kind;
            ActionFishMove action_fish_move = null;
            Vector2 start = new Vector2();
            Vector2 end = new Vector2();
            float fish_2_len = 168f;
            fish_kind = GetFishKind(fishs, 0, FishKind.FISH_2);
            fish_config = GameConfig.GetFishfig(fish_kind, GameScene.game_mode_);
            // Rows of 40 at y 590 and 130, 54 apart, starting at x 1548 and running left to x -60.
            for (int i = 0; i < 40; i++)
            {
                end.y = start.y = 590;
                end.x = -60;
                // i = 39 starts at 1548 + 2106 = 3654, well beyond the right edge, so the row
                // takes a long time to pass.
                start.x = 1280 + 100 + fish_2_len + i * 54;
                SwitchViewPosition(ref start, ref end);
                action_fish_move = new ActionFishMoveLinear(speed_temp, start, end);
                default_id = "default_" + (int)fish_kind + "_" + i;
                SetFishId(ref scene_fish_id, fish_kind, ref fish_id, default_id);
                fish_manager_.ActiveFish(fish_kind, fish_id, 0, fish_config, action_fish_move, string.Empty, false);
            }
            for (int i = 0; i < 40; i++)
            {
                end.y = start.y = 130;
                end.x = -60;
                start.x = 1280 + 100 + fish_2_len + i * 54;
                SwitchViewPosition(ref start, ref end);
                action_fish_move = new ActionFishMoveLinear(speed_temp, start, end);
                default_id = "default_" + (int)fish_kind + "_" + i;
                SetFishId(ref scene_fish_id, fish_kind, ref fish_id, default_id);
                fish_manager_.ActiveFish(fish_kind, fish_id, 0, fish_config, action_fish_move, string.Empty, false);
            }

            // Each coroutine runs synchronously up to its first wait, so this call reserves all
            // 100 of its ids and spawns its first pair before the next line runs. Arguments:
            // radius 100, durations 3 and 3, rotation count 6, 50 pairs, 0.5 s apart.
            StartCoroutine(BuildSceneFish7CB(scene_fish_id, GetFishKind(fishs, 1, FishKind.FISH_5), 100, 3, 3, 6, 50, 0.5f));
            StartCoroutine(BuildSceneFish7CB(scene_fish_id, GetFishKind(fishs, 2, FishKind.FISH_3), 200, 3, 6, 3, 50, 0.5f));

            // The speed drops to 70, and fish_2_len is reused as a 400 spacing offset for the big
            // fish.
            speed_temp = 70f;
            fish_2_len = 400f;

            fish_kind = GetFishKind(fishs, 3, FishKind.FISH_23);
            fish_config = GameConfig.GetFishfig(fish_kind, GameScene.game_mode_);
            for (int i = 0; i < 4; i++)
            {
                end.y = start.y = 360;
                end.x = -60;
                start.x = 1280 + 100 + fish_2_len + i * 400;
                SwitchViewPosition(ref start, ref end);
                action_fish_move = new ActionFishMoveLinear(speed_temp, start, end);
                default_id = "default_" + (int)fish_kind + "_" + i;
                SetFishId(ref scene_fish_id, fish_kind, ref fish_id, default_id);
                // These four FISH_23 start 400 apart from x 1780 on y 360; only these calls pass
                // true as the last ActiveFish argument.
                fish_manager_.ActiveFish(fish_kind, fish_id, 0, fish_config, action_fish_move, string.Empty, true);
            }
 
        }


        /// <summary>
        /// 邀请码节日活动--节日鱼--旋转鱼
        /// </summary>
        IEnumerator BuildSceneFish7CB(Dictionary<FishKind, Queue> scene_fish_id, FishKind fish_kind, float radius, float move_duration, float rotation_duration, int rotation_num, int num, float time)
        {
            // Sends num pairs of spinning fish, one from the top-right and one from the
            // bottom-right corner, one pair every time seconds. All 2 × num ids are taken from the
            // shared queues up front and kept in a private queue for the pairs. With num 50 and
            // time 0.5 the last pair appears 24.5 s after the start.
            string default_id = string.Empty;
            string fish_id = string.Empty;
            // This private dictionary holds only fish_kind, so the later moves draw from it and
            // not from the shared queues.
            Dictionary<FishKind, Queue> temp_fish_ids = new Dictionary<FishKind, Queue>();
            Queue temp_ids = new Queue();
            // Ids are reserved in the same order the loop below uses them, up then down for each
            // i, so each spawned fish gets the id reserved for it.
            for (int i = 0; i < num; i++)
            {
                default_id = "default_" + (int)fish_kind + "_" + i + "true";
                SetFishId(ref scene_fish_id, fish_kind, ref fish_id, default_id);
                temp_ids.Enqueue(fish_id);
                default_id = "default_" + (int)fish_kind + "_" + i + "false";
                SetFishId(ref scene_fish_id, fish_kind, ref fish_id, default_id);
                temp_ids.Enqueue(fish_id);
            }
            // The private queue holds exactly 2 × num ids and the spawn loop takes exactly that
            // many, so the defaults built in BuildSceneFish7Move are not reached.
            temp_fish_ids.Add(fish_kind, temp_ids);
            // Pairs start together, and each later pair starts time seconds after the previous
            // one.
            for (int i = 0; i < num; i++)
            {
                BuildSceneFish7Move(ref temp_fish_ids, fish_kind, radius, move_duration, rotation_duration, rotation_num, true, i);
                BuildSceneFish7Move(ref temp_fish_ids, fish_kind, radius, move_duration, rotation_duration, rotation_num, false, i);
                // After the last pair the coroutine waits once more before it ends.
                yield return new WaitForSeconds(time);
            }
        }

        /// <summary>
        /// Builds one spinning fish for scene 7: it starts near a right corner (top when up is
        /// true), circles around a centre to the right of the screen middle, crosses to a centre on
        /// the left, and leaves near the matching left corner. Each point and its centre are
        /// reflected together so their spacing survives the view switch.
        /// </summary>
        void BuildSceneFish7Move(ref Dictionary<FishKind, Queue> scene_fish_id, FishKind fish_kind, float radius, float move_duration, float rotation_duration, int rotation_num, bool up, int i)
        {
            string fish_id = string.Empty;
            string default_id = string.Empty;
            FishConfig fish_config;
            ActionFishMove action_fish_move = null;
            fish_config = GameConfig.GetFishfig(fish_kind, GameScene.game_mode_);
            // The unnegated radius is kept in r for placing the centres, because radius may be
            // negated below.
            float r = radius;

            Vector2 start = new Vector2();
            Vector2 c_start = new Vector2();
            Vector2 end = new Vector2();
            Vector2 c_end = new Vector2();

            // Corner (1280, 0) for the up fish and (1280, 720) for the other.
            start = up ? new Vector2(1280, 0) : new Vector2(1280, 720);
            // The centre sits radius × rotation_num right of the middle: for radius 100 and
            // rotation_num 6 it is (1240, 360).
            c_start = new Vector2(center_map.x + r * rotation_num, center_map.y);
            // The start is pushed 20% further from the centre along the centre-to-corner line.
            // With the numbers above, (1280, 0) + (40, -360) × 0.2 = (1288, -72).
            start += (start - c_start) * 0.2f;
            // start and c_start are reflected as a pair, the same way every start/end pair in this
            // class is.
            SwitchViewPosition(ref start, ref c_start);

            // The exit mirrors the entry: corner (0, 0) or (0, 720), a centre at (640 - 600, 360)
            // = (40, 360) for the same numbers, and an end pushed out to (-8, -72).
            end = up ? new Vector2(0, 0) : new Vector2(0, 720);
            c_end = new Vector2(center_map.x - r * rotation_num, center_map.y);
            end += (end - c_end) * 0.2f;
            SwitchViewPosition(ref end, ref c_end);

            // Same view condition as SwitchViewPosition; only the radius given to the move changes
            // sign, not the already-placed centres.
            if (PlayerManager.instance.MECHAIRID >= 2)
            {
                radius = -radius;
            }
            // Both pushed corner points and both rotation centres go to ActionScene7FishMove,
            // together with rotation_num and the two durations.
            action_fish_move = new ActionScene7FishMove(up, radius, rotation_num, move_duration, rotation_duration, 0, start, end, c_start, c_end);
            default_id = "default_" + (int)fish_kind + "_" + i + up.ToString();
            SetFishId(ref scene_fish_id, fish_kind, ref fish_id, default_id);
            fish_manager_.ActiveFish(fish_kind, fish_id, 0, fish_config, action_fish_move, string.Empty, false);
        }

        /// <summary>
        /// When MECHAIRID is 2 or more, reflects both points through (640, 360), the middle of the
        /// 1280 by 720 layout; otherwise leaves them unchanged. For example (1280, 0) becomes (0,
        /// 720) and (-520, 360) becomes (1800, 360). Callers compute end from the raw start first
        /// and then reflect both.
        /// </summary>
        void SwitchViewPosition(ref Vector2 start, ref Vector2 end)
        {
            // Below 2 the layout is used as authored.
            if (PlayerManager.instance.MECHAIRID < 2)
            {
                return;
            }
            // Both coordinates flip, so a path that runs rightward runs leftward after reflection,
            // and top and bottom swap as well.
            start.x = 1280 - start.x;
            start.y = 720 - start.y;

            end.x = 1280 - end.x;
            end.y = 720 - end.y;
        }

        /// <summary>
        /// Integer-angle counterpart of SwitchViewPosition for MathFix angles: under the same
        /// MECHAIRID condition it adds 2880 to the angle, otherwise returns it unchanged. The
        /// result is not wrapped into any range.
        /// </summary>
        int SwitchViewRotatoin(int angle)
        {
            if (PlayerManager.instance.MECHAIRID < 2)
            {
                return angle;
            }
            // Angles passed in lie between 0 and just under one full turn's worth of units, so the
            // sum can exceed that range.
            angle = angle + 2880;
            return angle;
        }

        /// <summary>
        /// Float overload with the same condition; it adds 180 instead of 2880.
        /// </summary>
        float SwitchViewRotatoin(float angle)
        {
            if (PlayerManager.instance.MECHAIRID < 2)
            {
                return angle;
            }
            angle = angle + 180f;
            return angle;
        }
        /// <summary>
        /// True under the same MECHAIRID condition as the other view helpers; passed to
        /// ActionScene4FishMove.
        /// </summary>
        bool Mirror()
        {
            if (PlayerManager.instance.MECHAIRID < 2)
            {
                return false;
            }
            return true;
        }
        /////////////////////////////////////////////////////// Skill Fish
        public IEnumerator BuildSkillFish(Vector2 center, string fishs_id_str)
        {
            // Parsed before the first wait, so a malformed string throws when the coroutine is
            // first started, not 2.5 s later.
            Dictionary<FishKind, Queue> scene_fish_id = SceneFishId(fishs_id_str);
            // The first burst comes 2.5 s after the coroutine starts.
            yield return new WaitForSeconds(2.5f);
            int round_max = 10;
            // Only the first kind enumeration yields is used: it gets two bursts 1.5 s apart, and
            // the break ends the coroutine. With an empty string the loop body never runs.
            foreach (var kind in scene_fish_id.Keys)
            {
                for (int i = 0; i < 2; i++)
                {
                    DistributeSkillFish(center, ref scene_fish_id, kind, round_max);
                    yield return new WaitForSeconds(1.5f);
                }
                // After the break, kinds beyond the first get no fish.
                break;
            }
        }

        /// <summary>
        /// Spawns count fish of one kind at center, each heading out 1280 units at angle i ×
        /// 2π/count, at a fixed speed of 80. center is in unreflected layout coordinates, because
        /// it goes through SwitchViewPosition with each end point.
        /// </summary>
        void DistributeSkillFish(Vector2 center, ref Dictionary<FishKind, Queue> scene_fish_id, FishKind fish_kind, int count)
        {
            string fish_id = string.Empty;
            string default_id = string.Empty;
            FishConfig fish_config;
            float speed_temp = 80f;
            Vector2 start = Vector2.zero;
            Vector2 end = Vector2.zero;
   
            ActionFishMove action_fish_move = null;
            fish_config = GameConfig.GetFishfig( fish_kind, GameScene.game_mode_);
            // With count 10 from BuildSkillFish the step is π/5, giving ten evenly spaced
            // directions.
            float cell_radian = 2 * Mathf.PI / count;
            for (int i = 0; i < count; i++)
            {
                start = center;
                int angle = MathFix.RadiansToFix(i * cell_radian);
                // 1280 is the layout width, so every fish leaves the screen whatever the centre.
                end.x = center.x + 1280 * MathFix.Cos(angle);
                end.y = center.y + 1280 * MathFix.Sin(angle);
                // The end is computed from the unreflected centre first, then both are reflected
                // together.
                SwitchViewPosition(ref start, ref end);
                action_fish_move = new ActionFishMoveLinear(speed_temp, start, end);
                default_id = "default_" + (int)fish_kind + "_" + i;
                SetFishId(ref scene_fish_id, fish_kind, ref fish_id, default_id);
                fish_manager_.ActiveFish(fish_kind, fish_id, 0, fish_config, action_fish_move, string.Empty, false);
            }
        }

        /// <summary>
        /// Returns fishs[index] when the list is non-null and long enough, or default_kind
        /// otherwise. A null or short list therefore keeps a scene's built-in kinds for the missing
        /// positions. A negative index would throw, but every caller passes 0 or more.
        /// </summary>
        FishKind GetFishKind(List<FishKind> fishs, int index, FishKind default_kind)
        {
            return (fishs != null && fishs.Count > index) ? fishs[index] : default_kind;
        }
    }
}
