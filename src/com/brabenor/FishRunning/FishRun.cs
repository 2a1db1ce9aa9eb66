/*
 * Moves one racer sprite along the x axis through equal-length segments, each run at the speed
 * that makes it last its given number of milliseconds. Init must run first to record the start
 * position, base animation rate and nominal run time. Play then splits the distance to the end
 * line into segments and sets MOVE. OnUpdate, called by its owner each frame, advances through the
 * segments and scales the animation rate with the current speed. Resume puts the sprite back at
 * its start and leaves it idle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.brabenor.FishRunning
{
    public class FishRun : MonoBehaviour
    {
        public enum Status
        {
            NONE,
            MOVE,
            PAUSE,
            RESUME,
        };

        public class RoadPointData
        {
            public int id;
            public Vector3 start;
            public Vector3 end;
            public int time_msec;
            public float speed;
        }
        
        [SerializeField]
        public int fish_id;
        [SerializeField]
        private UISpriteAnimation anim;
        [NonSerialized]
        public int nXPos=0;
        private Vector3 default_pos;
        private int default_anim_speed;
        private float default_move_time;
        private float default_move_speed;
        private Status status;

        private List<RoadPointData> point_datas;

        private RunningGame.GameData game_data;


        #region 对外接口

        public void Init(RunningGame.GameData data, int default_move_time)
        {
            game_data = data;

            point_datas = new List<RoadPointData>();
            this.default_move_time = default_move_time;
            default_pos = this.transform.localPosition;
            default_anim_speed = anim.framesPerSecond;

            
        }

        public void Play(string times)
        {
            point_datas.Clear();

            if (string.IsNullOrEmpty(times))
                return;
            
            Vector3 start = default_pos;
            Vector3 end = game_data.end_line.localPosition;

            default_move_speed = (end.x - default_pos.x) / default_move_time;

            string[] str_time = times.Split(',');

            // Each comma-separated time gets an equal share of the distance; for example start x
            // 0, end x 1000 and four times give segments of 250 each.
            float dis_max = (end.x - start.x) / str_time.Length;

            int len = str_time.Length;

            int sum_time = 0;

            for (int i = 0; i < len; i++)
            {
                RoadPointData data = new RoadPointData();
                data.id = i;
                data.start = default_pos;
                data.end = default_pos;
                data.start.x = start.x + (dis_max * i);
                data.end.x = start.x + (dis_max * (i+1));

                // A time that is not an integer throws here; with a 250 segment, 2500 ms gives a
                // speed of 100 units per second.
                data.time_msec = int.Parse(str_time[i]);
                sum_time += data.time_msec;

                data.speed = (data.end.x - data.start.x) / (data.time_msec / 1000.0f);    // 某段的速度
                point_datas.Add(data);
            }

            com.brabenor.tool.TestTool.Log(FishRunning.tag_fishrunning,this.fish_id + "----total_time =" + sum_time);
            status = Status.MOVE;
        }

        public void OnUpdate(float deltaTime)
        {
            if (status == Status.MOVE)
            {
                if (point_datas.Count == 0)
                    return;

                // Only the head segment drives movement, and it is dropped once the sprite passes
                // its end; the last segment is never removed, so the sprite keeps moving at that
                // speed until the status changes.
                RoadPointData data = point_datas[0];
                Vector3 curr_pos = this.transform.localPosition;

                curr_pos.x += data.speed * deltaTime;

                // The speed ratio is rounded up before multiplying, so a segment at 1.3 times the
                // reference speed plays at twice the base frame rate, and any slower positive
                // speed plays at the base rate.
                anim.framesPerSecond = Mathf.CeilToInt(data.speed / this.default_move_speed) * default_anim_speed; // 随着速度变化而变化

                this.transform.localPosition = curr_pos;

                if (point_datas.Count > 1 && curr_pos.x >= data.end.x)
                    point_datas.Remove(data);
            }
            else if (status == Status.PAUSE)
            {
                anim.framesPerSecond = 0;
            }
        }

        public Vector3 Position()
        {
            return this.transform.localPosition;
        }

        public void Resume()
        {
            // Restores what Init recorded, so a later Play starts again from the original
            // position.
            status = Status.NONE;
            point_datas.Clear();
            this.transform.localPosition = default_pos;
            anim.framesPerSecond = default_anim_speed;
        }

        public void SetStatus(Status stats)
        {
            this.status = stats;
        }

        public Status GetStatus()
        {
            return status;
        }

        public Vector3 GetPosition()
        {
            return this.transform.localPosition;
        }
        #endregion
    }
}
