/*
 * Moves one fish sprite along x toward the shared end line in segments. Play splits the distance
 * from the fish's start into equal parts, one per comma-separated millisecond value, and gives
 * each part its own speed. OnUpdate moves the fish at the current segment's speed, scales the
 * animation frame rate by that speed against a base speed, and drops a segment once its end is
 * passed. Init must run first to record the start position and base animation speed, which Resume
 * later restores.
 */
using UnityEngine;
using System.Collections.Generic;
using com.brabenor.tool;
using com.brabenor.FishRunning;

namespace com.brabenor.FishRunning2
{
    public class FishRun : MonoBehaviour
    {
        [SerializeField]
        public int fish_id;
        [SerializeField]
        private UISpriteAnimation anim;

        private Vector3 default_pos;
        private int default_anim_speed;
        private float default_move_time;
        private float default_move_speed;
        private Status status;
        private List<RoadPointData> point_datas;
        private RunningGame.GameData game_data;

        [System.NonSerialized]
        public int nXPos;

        public void Init(RunningGame.GameData data, int default_move_time)
        {
            this.game_data = data;
            this.point_datas = new List<RoadPointData>();
            this.default_move_time = default_move_time;
            this.default_pos = transform.localPosition;
            this.default_anim_speed = anim.framesPerSecond;
        }

        public int Play(string times)
        {
            point_datas.Clear();
            if (string.IsNullOrEmpty(times))
            {
                return 0;
            }
            Vector3 start_pos = default_pos;
            Vector3 end_pos = game_data.end_line.localPosition;
            // The base speed is the full distance divided by default_move_time; the frame-rate
            // scaling in OnUpdate is measured against it.
            default_move_speed = (end_pos.x - default_pos.x) / default_move_time;

            var strs = times.Split(new char[] { ',' });
            // Example: start x 0, end x 1000 and four times give 250 per segment; a segment of
            // 2500 ms then moves at 100 per second.
            float segment = (end_pos.x - start_pos.x) / strs.Length;
            int count = strs.Length;
            int total_time = 0;
            for (int i = 0; i < count; i++)
            {
                var point = new RoadPointData();
                point.id = i;
                point.start = default_pos;
                point.end = default_pos;
                point.start.x = start_pos.x + segment * i;
                point.end.x = start_pos.x + segment * (i + 1);
                // int.Parse throws on a non-numeric entry, and a 0 entry makes the float division
                // below give infinity.
                point.time_msec = int.Parse(strs[i]);
                total_time += point.time_msec;
                point.speed = (point.end.x - point.start.x) / (point.time_msec / 1000f);
                point_datas.Add(point);
            }
            TestTool.Log("tag_fishrunning2", fish_id + "----total_time =" + total_time + "------times=" + times);

            status = Status.MOVE;
            return total_time;
        }

        public void OnUpdate(float deltaTime)
        {
            if (status == Status.MOVE)
            {
                if (point_datas.Count == 0)
                {
                    return;
                }
                RoadPointData point = point_datas[0];
                Vector3 position = transform.localPosition;
                position.x += point.speed * deltaTime;
                // The frame rate is the speed ratio rounded up, times the base: at 1.3 times the
                // base speed, a base of 10 fps gives 20.
                anim.framesPerSecond = Mathf.CeilToInt(point.speed / default_move_speed) * default_anim_speed;
                transform.localPosition = position;
                // The last segment is never removed, so past the end line the fish keeps moving at
                // that speed until its status changes.
                if (point_datas.Count > 1 && position.x >= point.end.x)
                {
                    point_datas.Remove(point);
                }
            }
            else if (status == Status.PAUSE)
            {
                anim.framesPerSecond = 0;
            }
        }

        public Vector3 Position()
        {
            return transform.localPosition;
        }

        /// <summary>
        /// Sets NONE, so OnUpdate does nothing until Play sets MOVE again.
        /// </summary>
        public void Resume()
        {
            status = Status.NONE;
            point_datas.Clear();
            transform.localPosition = default_pos;
            anim.framesPerSecond = default_anim_speed;
        }

        public void SetStatus(Status stats)
        {
            status = stats;
        }

        public Status GetStatus()
        {
            return status;
        }

        public Vector3 GetPosition()
        {
            return transform.localPosition;
        }

        public class RoadPointData
        {
            public int id;
            public Vector3 start;
            public Vector3 end;
            public int time_msec;
            public float speed;
        }

        public enum Status
        {
            NONE = 0,
            MOVE = 1,
            PAUSE = 2,
            RESUME = 3,
        }
    }
}
