using System;
using System.Collections.Generic;

using Lanvito.BusinessObjects;

namespace Lanvito.Parser
{
    /// <summary>
    /// An item of a Cache: a record or report on its way to the database.
    /// </summary>
    public interface ICacheItem
    {
        string Key { get; }
        /// <summary>
        /// The data operation the item waits on; 0 while none is pending.
        /// </summary>
        long PendingOperationID { get; set; }
        /// <summary>
        /// True once the database is known to hold the item as it is.
        /// </summary>
        bool DBVerified { get; set; }
        string ToString();
    }

    /// <summary>
    /// What the two kinds of cache item share: the pending operation and the verified flag.
    /// </summary>
    public abstract class CacheItem : ICacheItem
    {
        private long _pendingOperationID = 0;
        private bool _dbVerified = false;

        public abstract string Key { get; }

        public long PendingOperationID
        {
            get { return _pendingOperationID; }
            set { _pendingOperationID = value; }
        }

        public bool DBVerified
        {
            get { return _dbVerified; }
            set { _dbVerified = value; }
        }
    }

    public class LogRecordCacheItem : CacheItem
    {
        private DeviceRecord _record;

        public LogRecordCacheItem(IDeviceRecord Record)
        {
            _record = (DeviceRecord)Record;
        }

        public DeviceRecord Record
        {
            get { return _record; }
        }

        public override string Key
        {
            get { return _record.Key; }
        }

        public override string ToString()
        {
            return _record.ToString();
        }
    }

    public class CycleReportCacheItem : CacheItem
    {
        private CycleReport _report;

        public CycleReportCacheItem(CycleReport Report)
        {
            _report = Report;
        }

        public CycleReport Report
        {
            get { return _report; }
        }

        public override string Key
        {
            get { return _report.Key; }
        }

        public override string ToString()
        {
            return _report.ToString();
        }
    }

    /// <summary>
    /// Where an item stands in a Cache: not there (New), there as it is (Exists), there with
    /// other values (Changed), or there and waiting on a data operation (DbOperationPending).
    /// Index is its place in the cache where it is there.
    /// </summary>
    public class SearchResult
    {
        public enum Results { New, Exists, Changed, DbOperationPending }

        public Results Result = Results.New;
        public int Index = -1;
    }

    /// <summary>
    /// Cache items kept in key order, one per key. Its members may be called from the query
    /// threads.
    /// </summary>
    public class Cache
    {
        private SortedList<string, ICacheItem> _items = new SortedList<string, ICacheItem>(StringComparer.Ordinal);

        public IList<ICacheItem> Values
        {
            get { lock (_items) return new List<ICacheItem>(_items.Values); }
        }

        public int Count
        {
            get { lock (_items) return _items.Count; }
        }

        public ICacheItem this[string Key]
        {
            get { lock (_items) return _items[Key]; }
            set { lock (_items) _items[Key] = value; }
        }

        public void Add(string Key, ICacheItem Item)
        {
            this[Key] = Item;
        }

        public void RemoveAt(int Index)
        {
            lock (_items) _items.RemoveAt(Index);
        }

        public SearchResult Search(ICacheItem Item)
        {
            SearchResult result = new SearchResult();
            lock (_items)
            {
                result.Index = _items.IndexOfKey(Item.Key);
                if (result.Index < 0) return result;

                ICacheItem cached = _items.Values[result.Index];
                if (cached.PendingOperationID != 0)
                    result.Result = SearchResult.Results.DbOperationPending;
                else if (cached.ToString().Equals(Item.ToString()))
                    result.Result = SearchResult.Results.Exists;
                else
                    result.Result = SearchResult.Results.Changed;
            }
            return result;
        }

        /// <summary>
        /// Takes the first Count items out of the cache.
        /// </summary>
        public List<ICacheItem> GetHeadItems(int Count)
        {
            List<ICacheItem> items = new List<ICacheItem>();
            lock (_items)
            {
                while (items.Count < Count && _items.Count > 0)
                {
                    items.Add(_items.Values[0]);
                    _items.RemoveAt(0);
                }
            }
            return items;
        }

        /// <summary>
        /// Up to Count items that are not verified and wait on no data operation.
        /// </summary>
        public List<ICacheItem> GetUnverifiedItems(int Count)
        {
            List<ICacheItem> items = new List<ICacheItem>();
            lock (_items)
            {
                foreach (ICacheItem item in _items.Values)
                {
                    if (items.Count >= Count) break;
                    if (!item.DBVerified && item.PendingOperationID == 0) items.Add(item);
                }
            }
            return items;
        }

        public List<ICacheItem> GetByPendingOperationID(long ID)
        {
            List<ICacheItem> items = new List<ICacheItem>();
            lock (_items)
            {
                foreach (ICacheItem item in _items.Values)
                    if (item.PendingOperationID == ID) items.Add(item);
            }
            return items;
        }

        public void ResetPendingOperationID(long ID)
        {
            lock (_items)
            {
                foreach (ICacheItem item in _items.Values)
                    if (item.PendingOperationID == ID) item.PendingOperationID = 0;
            }
        }

        public void ResetPendingOperationID(long ID, bool DBVerified)
        {
            lock (_items)
            {
                foreach (ICacheItem item in _items.Values)
                {
                    if (item.PendingOperationID == ID)
                    {
                        item.PendingOperationID = 0;
                        item.DBVerified = DBVerified;
                    }
                }
            }
        }

        public void RemoveByPendingOperationID(long ID)
        {
            lock (_items)
            {
                for (int i = _items.Count - 1; i >= 0; i--)
                    if (_items.Values[i].PendingOperationID == ID) _items.RemoveAt(i);
            }
        }
    }

    public class UncommittedLogRecordCache : Cache
    {
        private static UncommittedLogRecordCache _instance = new UncommittedLogRecordCache();
        public static UncommittedLogRecordCache GetInstance() { return _instance; }
    }

    public class CommittedLogRecordCache : Cache
    {
        private static CommittedLogRecordCache _instance = new CommittedLogRecordCache();
        public static CommittedLogRecordCache GetInstance() { return _instance; }
    }

    public class UncommittedCycleReportCache : Cache
    {
        private static UncommittedCycleReportCache _instance = new UncommittedCycleReportCache();
        public static UncommittedCycleReportCache GetInstance() { return _instance; }
    }

    public class CommittedCycleReportCache : Cache
    {
        private static CommittedCycleReportCache _instance = new CommittedCycleReportCache();
        public static CommittedCycleReportCache GetInstance() { return _instance; }
    }
}
