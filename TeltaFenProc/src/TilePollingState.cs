/*
 * Holds pre-caching progress for one tile service and for each of its levels, plus a counting
 * lock. Both progress classes derive from MarshalByRefObject, so another process reaches them by
 * reference through remoting and reads the live values rather than a copy. Their lease is switched
 * off. BlockedLock lets at most MaxCount callers hold it at once, waiting and waking through
 * Monitor on itself.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace TeltaFen
{
    /// <summary>
    /// 一个瓦片服务的预缓存进度
    /// </summary>
    public class TilePollingState : MarshalByRefObject
    {
        public bool PublishOnly = false;
        public bool HasUpdated = false;
        public double XMin = 0;
        public double XMax = 0;
        public double YMin = 0;
        public double YMax = 0;
        public int TotalLevels = 0;
        public int CurrentLevelId = 0;
        public int CurrentTileCount = 0;
        public int TotalTileCount = 0;
        public List<TilePollingLevelState> LevelStates = new List<TilePollingLevelState>();

        public TilePollingLevelState FindLevel(int levelID)
        {
            // Locks the state object so the search does not run at the same time as other code
            // locking it; gives null when no level has that ID.
            lock (this)
            {
                return LevelStates.Find(l => l.LevelID == levelID);
            }
        }

        /// <summary>
        /// Null means an infinite lease, so a remote reference to this object does not expire while
        /// idle.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }
    }

    /// <summary>
    /// 一个级别的预缓存进度
    /// </summary>
    public class TilePollingLevelState : MarshalByRefObject
    {
        public int LevelID = 0;
        public int CurrentTileCount = 0;
        public int TileCount = 0;

        public override object InitializeLifetimeService()
        {
            return null;
        }
    }

    /// <summary>
    /// 交给裁剪进程的一块瓦片
    /// </summary>
    public class TileCacheEntry
    {
        public string Name;
        public int Level;
        public int RowFrom;
        public int ColFrom;
        public int RowTo;
        public int ColTo;
    }

    public enum TilePaintType
    {
        Bitmap,
        Bytes,
        File
    }

    /// <summary>
    /// 计数锁：最多 MaxCount 个持有者
    /// </summary>
    public class BlockedLock
    {
        private int count = 0;
        public int MaxCount = 1;

        /// <summary>
        /// 在指定毫秒内取得一个位置，返回是否取得
        /// </summary>
        public bool Lock(int milliseconds)
        {
            lock (this)
            {
                // Waits once: a PulseAll from Unlock or the timeout ends the wait, and the count
                // is checked again. With MaxCount 2 and two holders, a third caller gets in only
                // if a holder unlocks within the given milliseconds and no other waiter takes the
                // slot first.
                if (count >= MaxCount)
                    Monitor.Wait(this, milliseconds);
                if (count >= MaxCount)
                    return false;
                count++;
                return true;
            }
        }

        public void Unlock()
        {
            lock (this)
            {
                count--;
                // Wakes every waiter; each one re-checks the count, and only those that find room
                // take a slot.
                Monitor.PulseAll(this);
            }
        }
    }
}
