/*
 * Moves a ball by script instead of by physics. While it flies, Update places it on a Radar arc by
 * elapsed time; while it rolls, Update slides it sideways. Every frame it measures velocity from
 * the position change. When the ball drops below the ground height plus its radius, Rebound puts
 * it back on the floor and scales that velocity by m_loss. It then starts a new arc through FlyTo
 * or switches to rolling or stopped. FlyTo launches the ball. falldownCallback fires on every
 * ground contact. turndownCallback fires once per arc, at half the arc's time.
 */
using System;
using UnityEngine;

namespace PririTo
{
    public class BallCom : MonoBehaviour //小球运动组件
    {
        public enum BallState
        {
            Flying,
            Rolling,
            Stop
        }
        /// <summary>
        /// Per-axis factors applied to the velocity on each bounce, e.g. a vertical speed of -5
        /// becomes -3.5.
        /// </summary>
        public Vector3 m_loss = new Vector3(0.6f, 0.7f, 0.6f); //损失
        public float GRAVITY = 10; //重力加速度
        public Vector3 m_targetPos; //降落目标点
        public Radar m_currentPath; //飞行路径（抛物线数据）
        private Vector3 m_lastPos; //上一帧的位置
        private float m_pathStartTime; //轨道路径开始的时间
        protected Vector3 m_averSpeed; //平均速度
        /// <summary>
        /// Seconds added to the elapsed time, so an arc can be entered partway through.
        /// </summary>
        private float m_timePlus;
        public BallState m_ballState = BallState.Stop; //小球的状态
        public static float m_radius = 0.05f; //球半径,static让改变影响所有对象
        public int groundLayer; //地面Layer
        protected Action<Vector3> falldownCallback; //落地调用
        protected Action<Vector3> turndownCallback; //到达最高点调用
        /// <summary>
        /// The arc that has already fired turndownCallback, so each arc fires it once only.
        /// </summary>
        public Radar lastTurndownRadar;
        protected virtual void Update()
        {
            if (m_ballState != BallState.Stop)
            {
                if (m_ballState == BallState.Flying)
                {
                    // Samples the arc at now minus start time plus the offset.
                    transform.position = m_currentPath.GetPointAt(Time.time - GetPathStartTime() + m_timePlus);
                }
                else if (m_ballState == BallState.Rolling)
                {
                    // The speed used here is measured again below from this very move, so
                    // horizontal speed shrinks by 0.9 each frame: 3, 2.7, 2.43, and so on until
                    // its square drops under 0.1, about 0.32.
                    transform.position += new Vector3(m_averSpeed.x * 0.9f, 0, m_averSpeed.z * 0.9f) * Time.deltaTime;
                    if (m_averSpeed.sqrMagnitude < 0.1f)
                    {
                        m_ballState = BallState.Stop;
                    }
                }
                // The measured velocity is what Rebound and rolling work from.
                if (Time.deltaTime > 0) m_averSpeed = (transform.position - m_lastPos) / Time.deltaTime;
                m_lastPos = transform.position;
                // The ground height plus the radius keeps the ball's centre one radius above the
                // surface.
                float floorPosY = UnityExtension.GetGroundPos(transform.position, groundLayer).y + m_radius;
                if (transform.position.y < floorPosY)
                {
                    Rebound(floorPosY);
                    if (falldownCallback != null) falldownCallback(transform.position);
                }   
                if (m_currentPath != null && lastTurndownRadar != m_currentPath) //检测是否到达最高点
                {
                    // The arc's highest point is taken to be half its full time; currentSec counts
                    // down to that moment.
                    var currentSec = m_currentPath.GetFullTime() / 2 - (Time.time - GetPathStartTime() + m_timePlus);
                    if (currentSec <= 0)
                    {
                        lastTurndownRadar = m_currentPath;
                        if (turndownCallback != null) turndownCallback(transform.position);
                    }
                }
            }
        }

        private void Rebound(float y)
        { 
            transform.position = new Vector3(transform.position.x, y, transform.position.z);
            m_averSpeed = new Vector3(m_averSpeed.x * m_loss.x, m_averSpeed.y * m_loss.y, m_averSpeed.z * m_loss.z);
            float sy = (m_averSpeed.y);
            // A vertical speed under 0.2 ends bouncing. The arc is cleared, and the horizontal
            // speed decides between rolling and stopping.
            if (Mathf.Abs(sy) < 0.2f)
            {
                m_currentPath = null;
                if (new Vector2(m_averSpeed.x, m_averSpeed.z).sqrMagnitude < 0.1f)
                {
                    m_ballState = BallState.Stop;
                }
                else
                {
                    m_ballState = BallState.Rolling;
                }
                return;
            }
            {
                // Time for a vertical speed sy to return to the same height under GRAVITY. sy is
                // negative on impact, e.g. -3.5 with gravity 10 gives 0.7 s. The landing point
                // adds horizontal velocity times that time.
                float sec = -2f * sy / GRAVITY;
                Vector3 tAt = new Vector3(transform.position.x + (m_averSpeed * sec).x, y, transform.position.z + (m_averSpeed * sec).z);
                FlyTo(tAt, sec);
            }
        }

        /// <summary>
        /// 已知起始点、初速度和重力加速度，求落回起始高度的抛物线
        /// </summary>
        /// <param name="start">起始点</param>
        /// <param name="spd">初速度</param>
        /// <param name="g">重力加速度(m/s^2)</param>
        /// <returns></returns>
        public Radar GetRebound(Vector3 start, Vector3 spd, float g)
        {
            float y = start.y;
            float sy = spd.y;
            // Same flight-time rule as a bounce. A downward spd.y gives a positive time, and the
            // result is only returned, not started.
            float sec = -2f * sy / g;
            Vector3 groundPos = new Vector3(start.x + (spd * sec).x, y, start.z + (spd * sec).z);
            return new Radar(start, groundPos, sec, g);
        }
        public Vector3 GetTargetPos()
        {
            return m_targetPos;
        }
        public void FlyTo(Vector3 p, float sec, float startTime = 0)
        {
            // Zero or negative times become 0.01 s.
            sec = Mathf.Clamp(sec, 0.01f, float.MaxValue);
            m_ballState = BallState.Flying;
            m_targetPos = p;
            m_currentPath = new Radar(this.transform.position, p, sec, GRAVITY);
            // The start time and offset set here drive every later sample in Update. Placing the
            // ball at once avoids a one-frame jump.
            m_pathStartTime = Time.time;
            m_timePlus = startTime;
            transform.position = m_currentPath.GetPointAt(m_timePlus);
        }
        public float GetCurrentTime()
        {
            // Equals elapsed time plus the start offset while an arc exists.
            if (m_currentPath != null) return GetRadarPercent() * GetFullTime();
            return 0;
        }
        public float GetTimeAtY(float y)
        {
            // Needs a current arc.
            return m_currentPath.GetSecAroundY(y);
        }
        public float GetFullTime()
        {
            if (m_currentPath != null) return m_currentPath.GetFullTime();
            return 0;
        }
        public float GetPathStartTime()
        {
            return m_pathStartTime;
        }
        public float GetRadarPercent()
        {
            // Fraction of the arc covered. It grows past 1 once the arc's time has run out.
            if (m_currentPath != null) return (Time.time - GetPathStartTime() + m_timePlus) / m_currentPath.GetFullTime();
            return 0;
        }
        private void OnDestroy()
        {

        }
    }
}
