/*
 * Buffers device log records and cycle reports in memory and writes them to the database in
 * batches. Incoming items pass through CacheAdd into an uncommitted cache unless the same item is
 * already in the committed or uncommitted cache. A timer calls ProcessCache, which moves head
 * items into the committed cache and issues asynchronous select queries for committed items not
 * yet verified. The select-complete handler compares the returned rows with the cached items and
 * issues an insert or update, or marks the item verified when the values are identical; the
 * insert-complete and data-exception handlers then clear or drop the pending item. Each
 * asynchronous query is registered in _queries under its operation ID when created, and
 * DisposeQuery unhooks and disposes it once its handler finishes.
 */
#region Using directives
using System;
using System.Collections.Generic;
using System.Collections;
using System.Timers;
using System.Diagnostics;

using Lanvito.Common;
using Lanvito.Common.Logging;
using Lanvito.BusinessObjects;
using Lanvito.Data;
using Lanvito.Data.Queries;
#endregion

namespace Lanvito.Parser
{
    /// <summary>
    /// Single shared instance reached through GetInstance; the constructor is private.
    /// </summary>
    public class CacheManager
    {
        #region Member Data
        /// <summary>
        /// Created on the first GetInstance call and kept for the life of the process.
        /// </summary>
        private static CacheManager _instance = null;

        /// <summary>
        /// True only after Start has created the timer and before Stop disables it.
        /// </summary>
        public bool IsRunning
        {
            get { return _timer != null && _timer.Enabled; }
        }

        /// <summary>
        /// Lets the timer handler write its heartbeat entry at most once every 30 seconds, however
        /// short the commit interval is.
        /// </summary>
        private DateTime _lastHeartbeatMessage = DateTime.Now;
        /// <summary>
        /// Time of the last batch taken from the uncommitted log-record cache; once it is two
        /// minutes old, ProcessCache flushes a partial batch.
        /// </summary>
        private DateTime _lastChunkGrab = DateTime.Now;

        /// <summary>
        /// Maps each in-flight query's DataOperationID to the query object, so that DisposeQuery
        /// can find the query again from the ID carried by an event; every add and remove takes a
        /// lock on the table.
        /// </summary>
        private Hashtable _queries = new Hashtable();

        /// <summary>
        /// Created by the first Start call and reused by later Start and Stop calls.
        /// </summary>
        private System.Timers.Timer _timer = null;
        /// <summary>
        /// Passed to Timer.Interval, so it is in milliseconds, and Start throws if it is zero or
        /// less.
        /// </summary>
        private int _commitInterval = 0;
        /// <summary>
        /// Batch size: the number of log records moved per tick and the largest number of
        /// unverified records selected in one query.
        /// </summary>
        private int _commitGranularity = 0;

        #endregion  Member Data

        #region Constructor (s)
        /// <summary>
        /// Both values are read once, here; a non-numeric setting makes Convert.ToInt32 throw, so
        /// GetInstance throws with it.
        /// </summary>
        private CacheManager()
        {
            _commitInterval = Convert.ToInt32(TextSettings.GetInstance()[Common.Enums.SettingTypes.CacheManager, "CommitInterval"]);
            _commitGranularity = Convert.ToInt32(TextSettings.GetInstance()[Common.Enums.SettingTypes.CacheManager, "CommitGranularity"]);
        }

        /// <summary>
        /// A later call returns the same object, so settings changed after the first call are not
        /// picked up.
        /// </summary>
        public static CacheManager GetInstance()
        {
            if (_instance == null) _instance = new CacheManager();
            return _instance;
        }
        #endregion  Constructor (s)

        #region Cache Management
        /// <summary>
        /// Caches the given IDeviceRecord object to the uncommitted cache
        /// </summary>
        /// <param name="Record"></param>
        /// <returns></returns>
        public bool CacheDeviceEvent(IDeviceRecord Record)
        {
            // Stays false if the record is a duplicate or if anything throws.
            bool returnValue = false;

            try
            {
                // Record.ToString() is used for the log text, so a null Record throws here and the
                // catch below returns false.
                Log.GetInstance().WriteLog(Common.Enums.LogEntryType.DeviceActivity, "Caching record " + Record.ToString());
                LogRecordCacheItem item = new LogRecordCacheItem(Record);
                // Log records use the log-record pair of caches; cycle reports below use their own
                // pair, so the two kinds never meet.
                returnValue = CacheAdd(item, UncommittedLogRecordCache.GetInstance(), CommittedLogRecordCache.GetInstance());
            }
            catch (Exception ex)
            {
                // The exception is logged rather than rethrown, so the caller only sees false.
                ErrorHandler.GetInstance().LogException(Common.Enums.LogEntryType.Trace, "CacheManager.CacheDeviceEvent error: " + ex.ToString());
            }

            return returnValue;
        }

        /// <summary>
        /// Caches the given CycleReport object to the uncommitted cache
        /// </summary>
        /// <param name="Report"></param>
        /// <returns></returns>
        public bool CacheDeviceReport(CycleReport Report)
        {
            // Same flow as CacheDeviceEvent, with the cycle-report caches and without the activity
            // log entry.
            bool returnValue = false;

            try
            {
                CycleReportCacheItem item = new CycleReportCacheItem(Report);
                returnValue = CacheAdd(item, UncommittedCycleReportCache.GetInstance(), CommittedCycleReportCache.GetInstance());
            }
            catch (Exception ex)
            {
                ErrorHandler.GetInstance().LogException(Common.Enums.LogEntryType.Trace, "CacheManager.CacheDeviceReport error: " + ex.ToString());
                returnValue = false;
            }

            return returnValue;
        }

        /// <summary>
        /// Returns true only when the item was stored in the uncommitted cache. The committed cache
        /// is checked first so that an unchanged item already on its way to the database is
        /// dropped, while a changed one replaces its old committed copy and goes through the
        /// pipeline again.
        /// </summary>
        private bool CacheAdd(ICacheItem Item, Cache UncommittedCache, Cache CommittedCache)
        {
            //  If it exists in the committed cache, discard
            SearchResult comSR = CommittedCache.Search(Item);

            // Exists means the same key with the same values is already committed.
            if (comSR.Result == SearchResult.Results.Exists)
            {
                Log.GetInstance().WriteLog(Common.Enums.LogEntryType.DeviceActivity, "Record exists in Committed queue. Discarding: " + Item.ToString());
                return false;
            }

            //  If it has changed since written, need to remove old value
            else if (comSR.Result == SearchResult.Results.Changed)
            {
                // Changed means the key matches but the values differ; the old committed value is
                // logged next to the new one before it is removed.
                Log.GetInstance().WriteLog(Common.Enums.LogEntryType.ErrorLog, string.Format("Record changed since committed. New record ({0}): Old record ({1})", Item.ToString(), CommittedCache.Values[comSR.Index].ToString()), EventLogEntryType.Warning);
                // Removing it by index lets the new version be stored uncommitted and later
                // re-verified against the database.
                CommittedCache.RemoveAt(comSR.Index);
            }

            //  If it exists in uncommitted cache -- discard
            SearchResult uncomSR = UncommittedCache.Search(Item);

            // Only an exact match discards here; any other result, such as a changed uncommitted
            // copy, falls through and is overwritten below.
            if (uncomSR.Result == SearchResult.Results.Exists)
            {
                Log.GetInstance().WriteLog(Common.Enums.LogEntryType.DeviceActivity, "Record exists in Uncommitted queue. Discarding: " + Item.ToString());
                return false;
            }

            //  Otherwise, it's new -- cache it and return
            Log.GetInstance().WriteLog(Common.Enums.LogEntryType.DeviceActivity, "New record. Adding to Uncommitted queue: " + Item.ToString());
            // Assigning through the indexer replaces any uncommitted item with the same key. For
            // example, two different readings with key K arriving before a tick leave only the
            // second one.
            UncommittedCache[Item.Key] = Item;
            return true;
        }

        /// <summary>
        /// Handles event for when select has completed ...
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void query_SelectComplete(object sender, SelectCompleteEventArgs e)
        {
            // The select query is unhooked and disposed in the finally block, whether or not the
            // rows could be processed.
            try
            {
                // The row count is taken by casting e.Data the same way the loop below does.
                Log.GetInstance().WriteLog(Common.Enums.LogEntryType.DeviceActivity, "CacheManager.SelectComplete reports " + sender.GetType().Name + "(" + e.DataOperationID.ToString() + ") reports select complete. Rows=(" + DataMapCaster.Cast(e.Data).Count + ")", EventLogEntryType.Information);

                // The query's type decides whether the log-record or the cycle-report committed
                // cache is used.
                Cache cache = GetCacheByQuery((AsynchronousExecute)sender);
                // These are the items ProcessCache tagged with this select's operation ID before
                // issuing it.
                List<ICacheItem> cacheItems = cache.GetByPendingOperationID(e.DataOperationID);
                // The select's tag is cleared before any insert or update, because each of those
                // tags the item again with its own operation ID below.
                cache.ResetPendingOperationID(e.DataOperationID);

                if (cacheItems != null)
                {
                    foreach (ICacheItem cacheItem in cacheItems)
                    {
                        // A null entry is only logged; the other items in the list are still
                        // processed.
                        if (cacheItem == null)
                            Log.GetInstance().WriteLog("Unable to locate Item by pending operation ID (" + e.DataOperationID + ") in query_SelectComplete ! )", EventLogEntryType.Warning);

                        else
                        {
                            // found tells whether the database returned a row with the item's key;
                            // identical tells whether that row's values already match.
                            bool found = false;
                            bool identical = false;
                            foreach (IBusinessObject busObj in DataMapCaster.Cast(e.Data))
                            {
                                if (busObj != null)
                                {
                                    //  Teh queries will return a list of records.  See if we matched
                                    //  on the primary key
                                    if (cacheItem.Key.Equals(busObj.Key))
                                    {
                                        //  We have a match, so we should do an update.
                                        found = true;

                                        //  Compare the actual values to make sure we don't 
                                        //  update a record with data that is identical.
                                        identical = Compare(cacheItem, busObj);

                                        // Only the first row with a matching key is compared.
                                        break;
                                    }
                                }
                            }
                            
                            // No row with this key came back, so the item is written as a new row.
                            if (!found)
                            {
                                //  Should be insert
                                IInsertQuery query = GetInsertQuery(cache[cacheItem.Key]);
                                // The item is tagged before Insert runs, so the completion or
                                // exception handler can find it by the insert's operation ID.
                                cache[cacheItem.Key].PendingOperationID = query.DataOperationID;
                                query.Insert();
                            }
                            else
                            {
                                if (!identical)
                                {
                                    //  Should be update
                                    IUpdateQuery query = GetUpdateQuery(cache[cacheItem.Key]);
                                    // Tagged with the update's operation ID for the same reason as
                                    // the insert above.
                                    cache[cacheItem.Key].PendingOperationID = query.DataOperationID;
                                    query.Update();
                                }

                                //  Otherwise, db is verified -- commit now.
                                else
                                {
                                    // The database already holds identical values, so the item is
                                    // marked verified without any write.
                                    cache[cacheItem.Key].DBVerified = true;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            { ErrorHandler.GetInstance().LogException("CacheManager.query_SelectComplete error: ", ex); }
            finally { DisposeQuery(e.DataOperationID); }
        }

        /// <summary>
        /// Handles event for when an exception occurs in one of the managed queries
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void query_DataException(object sender, DataExceptionEventArgs e)
        {
            // Logs the failing SQL and the exception before the cache is touched.
            ErrorHandler.GetInstance().LogException("CacheManager.DataException reported by " + sender.GetType().Name + " Operation: " + e.DataOperationID.ToString() + " SQL: " + e.SQL + " Error: " + e.Ex.ToString());

            try
            {
                // Items tagged with the failed operation are removed from the matching committed
                // cache rather than retried.
                GetCacheByQuery((AsynchronousExecute)sender).RemoveByPendingOperationID(e.DataOperationID);
            }
            catch (Exception ex)
            { ErrorHandler.GetInstance().LogException("CacheManager.query_DataException error:", ex); }

            // Called after the try block, so the query is disposed even when the removal failed.
            DisposeQuery(e.DataOperationID);
        }

        /// <summary>
        /// Handles event for when insert has completed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void query_InsertComplete(object sender, InsertCompleteEventArgs e)
        {
            // Also wired to update queries; its log text covers both inserts and updates.
            try
            {
                Log.GetInstance().WriteLog(Common.Enums.LogEntryType.DeviceActivity, "CacheManager.InsertComplete reports " + sender.GetType().Name + "(" + e.DataOperationID.ToString() + ") reports insert/update complete", EventLogEntryType.Information);
                Cache cache = GetCacheByQuery((AsynchronousExecute)sender);

                // At least one affected row counts as success, and the pending tag is cleared with
                // true passed as the second argument.
                if (e.RowsAffected > 0)
                    cache.ResetPendingOperationID(e.DataOperationID, true);
                else
                {
                    // Zero affected rows is logged as an error and the item is dropped from the
                    // committed cache instead of being retried.
                    ErrorHandler.GetInstance().LogException("CacheManager.InsertComplete returned no rows.  Operation: " + e.DataOperationID.ToString() + " SQL: " + e.SQL);
                    cache.RemoveByPendingOperationID(e.DataOperationID);
                }
            }
            catch (Exception ex)
            { ErrorHandler.GetInstance().LogException("CacheManager.query_InsertComplete error:", ex); }
            finally { DisposeQuery(e.DataOperationID);
            }
        }
        #endregion  Cache Management

        #region Data Access
        #region  Timer Code and Data Access
        /// <summary>
        /// Can be called again after Stop; the existing timer is re-enabled.
        /// </summary>
        public void Start()
        {
            Log.GetInstance().WriteLog(Common.Enums.LogEntryType.DeviceActivity, "Cache Timer Start", EventLogEntryType.Information);
            // The Elapsed handler is attached only when the timer is created, so repeated Start
            // calls do not make it run more than once per tick.
            if (_timer == null)
            {
                _timer = new Timer();
                _timer.Interval = _commitInterval;
                _timer.Elapsed += new ElapsedEventHandler(CacheTimer_Elapsed);
            }
            _timer.Enabled = true;
        }

        public void Stop()
        {
            Log.GetInstance().WriteLog(Common.Enums.LogEntryType.DeviceActivity, "Cache Timer Stop", EventLogEntryType.Information);
            // The timer is kept so that a later Start resumes with the same interval and handler.
            if (_timer != null) _timer.Enabled = false;
        }

        //  Every CommitInterval, the uncommitted cache gets the given CommitGranularity
        //  records from the head of the cache and moves them to the committed cache.  
        //  At that point, they are available for SELECT operation.
        private void CacheTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Example: with a 5-second interval, a heartbeat is logged on the first tick at least
            // 30 seconds after the last one, so about every sixth tick.
            if (DateTime.Compare(DateTime.Now, _lastHeartbeatMessage.AddSeconds(30)) >= 0)
            {
                Log.GetInstance().WriteLog(Common.Enums.LogEntryType.DeviceActivity, "Cache Timer Elapsed", EventLogEntryType.Information);
                _lastHeartbeatMessage = DateTime.Now;
            }

            // Any exception from ProcessCache is logged here, so it does not escape the timer
            // callback.
            try
            {
                ProcessCache();
            }
            catch (Exception ex)
            { ErrorHandler.GetInstance().LogException("CacheManager_TimerElapsed", ex); }
        }

        /// <summary>
        /// Runs four steps in order: move log records to the committed cache, move one cycle
        /// report, select unverified log records, select one unverified report. Example with
        /// granularity 100: 250 waiting records move 100; 40 waiting records move all 40 only if
        /// the last batch is two minutes old, and otherwise stay.
        /// </summary>
        public void ProcessCache()
        {
            List<ICacheItem> items = null;
            
            //////////////////////////////////////////////    
            if (UncommittedLogRecordCache.GetInstance().Count >= _commitGranularity)
                items = UncommittedLogRecordCache.GetInstance().GetHeadItems(_commitGranularity);
            else if (_lastChunkGrab.AddMinutes(2).CompareTo(DateTime.Now) <= 0)
                items = UncommittedLogRecordCache.GetInstance().GetHeadItems(UncommittedLogRecordCache.GetInstance().Count);

            // items stays null when neither the batch size nor the two-minute limit was reached.
            if (items != null)
            {
                // The two-minute clock restarts only when a batch is taken.
                _lastChunkGrab = DateTime.Now;
                // The foreach casts each item to LogRecordCacheItem, so an item of another type
                // throws InvalidCastException.
                foreach (LogRecordCacheItem item in items)
                    CommittedCacheAdd(item);
            }

            //////////////////////////////////////////////
            if (UncommittedCycleReportCache.GetInstance().Count > 0)
            {
                // Only one cycle report moves per tick, however many are waiting.
                List<ICacheItem> reportItems = UncommittedCycleReportCache.GetInstance().GetHeadItems(1);
                foreach (CycleReportCacheItem item in reportItems)
                    CommittedCacheAdd(item);
            }
                
            //////////////////////////////////////////////   SELECT-INSERT-UPDATE
            List<ICacheItem> committedItems = CommittedLogRecordCache.GetInstance().GetUnverifiedItems(_commitGranularity);
            // A select is issued for up to CommitGranularity unverified records, so the few that
            // the two-minute flush moves are stored too.
            if (committedItems != null && committedItems.Count > 0)
            {
                // One select query covers all the unverified records found by the call above.
                SelectLogRecords selectQuery = new SelectLogRecords();
                WireQueryEvents(selectQuery);
                // The query is registered before it runs, so DisposeQuery can find it when its
                // completion or exception event fires.
                lock (_queries) _queries.Add(selectQuery.DataOperationID, selectQuery);

                // Example: three unverified records with keys A, B and C give keys {A, B, C}, each
                // tagged with the same operation ID.
                string[] keys = new string[committedItems.Count];
                int i = 0;

                foreach (ICacheItem item in committedItems)
                {
                    // The tag is what query_SelectComplete and query_DataException use to find
                    // these items again.
                    CommittedLogRecordCache.GetInstance()[item.Key].PendingOperationID = selectQuery.DataOperationID;
                    keys[i++] = item.Key;
                }

                // Results come back through the handlers wired above, not as a return value.
                selectQuery.SelectByKeys(keys);
            }

            /////////////////////////////////////////////
            //  If we find a report, fire a single select query for each, and
            //  let the events handle the pieces
            /////////////////////////////////////////////
            committedItems = CommittedCycleReportCache.GetInstance().GetUnverifiedItems(1);
            // Only the first unverified report is selected; any others wait for later ticks.
            if (committedItems != null && committedItems.Count > 0)
            {
                // Uses the same register, tag and select sequence as the log-record batch above,
                // but for a single key.
                SelectCycleReports selectReports = new SelectCycleReports();
                WireQueryEvents(selectReports);
                lock (_queries) _queries.Add(selectReports.DataOperationID, selectReports);
                CommittedCycleReportCache.GetInstance()[committedItems[0].Key].PendingOperationID = selectReports.DataOperationID;
                selectReports.SelectByKey(committedItems[0].Key);
            }
            
        }   

        #endregion  Timer Code and Data Access

        #region CommittedCache Data Access
        /// <summary>
        /// This is where the items are actually cached.  
        /// </summary>
        /// <param name="Item"></param>
        private void CommittedCacheAdd(ICacheItem Item)
        {
            // The item's runtime type picks the cache pair; any exception, including one from an
            // item of neither type, is logged and the item is not stored.
            try
            {
                // An item of neither type leaves cache null, so the Search call below throws and
                // the catch handles it.
                Cache cache = null;
                Cache uncommittedCache = null;
                IBusinessObject cachedRecord = null;
                string recordType = string.Empty;

                //  Set the cache pointer to use
                if (Item.GetType().Equals(typeof(LogRecordCacheItem)))
                {
                    cache = CommittedLogRecordCache.GetInstance();
                    uncommittedCache = UncommittedLogRecordCache.GetInstance();
                    cachedRecord = ((LogRecordCacheItem)Item).Record;
                    recordType = "LogRecord";
                }
                else if (Item.GetType().Equals(typeof(CycleReportCacheItem)))
                {
                    cache = CommittedCycleReportCache.GetInstance();
                    uncommittedCache = UncommittedCycleReportCache.GetInstance();
                    cachedRecord = ((CycleReportCacheItem)Item).Report;
                    recordType = "CycleReport";
                }
                
                //  See if it is already in
                SearchResult sr = cache.Search(Item);
                
                // Each result decides whether the item is stored, sent back or left as it is.
                switch (sr.Result)
                {
                    //  If it has changed, need to overwrite and mark db as unverified
                    case SearchResult.Results.Changed:
                        // The old cached value is logged before it is overwritten.
                        Log.GetInstance().WriteLog(Common.Enums.LogEntryType.ErrorLog, string.Format(recordType + " Changed: Old value ({0}), new value ({1})", cache[Item.Key].ToString(), cachedRecord.ToString()));
                        cache[Item.Key] = Item;
                        // Set to false so a later ProcessCache selects the item and checks it
                        // against the database again.
                        cache[Item.Key].DBVerified = false;
                        break;
                        
                    //  If it's in Pending, we need to return it to the uncommitted cache
                    case SearchResult.Results.DbOperationPending:
                        // A database operation is still running for this key, so the item goes
                        // back to the uncommitted cache to be moved on a later tick.
                        uncommittedCache.Add(Item.Key, Item);
                        break;

                    //  Already present
                    case SearchResult.Results.Exists:
                        // The same values are already committed, so nothing is stored.
                        break;

                    case SearchResult.Results.New:
                        Log.GetInstance().WriteLog(Common.Enums.LogEntryType.DeviceActivity, string.Format(recordType + "New detected: value ({0})", cachedRecord.ToString()));
                        // New items start unverified so that the next select covers them.
                        cache[Item.Key] = Item;
                        cache[Item.Key].DBVerified = false;
                        break;
                }
            }
            catch (Exception ex)
            { ErrorHandler.GetInstance().LogException("CacheManager.CommittedCacheAddRecord error: ", ex); }
        }
        #endregion CommittedCache Data Access
        #endregion Data Access

        #region Data Access Managment Methods
        /// <summary>
        /// Returns true only when the cached item and the returned row hold the same values. Cycle
        /// reports use Report.Equals; log records compare ToString() text. Null input or any
        /// exception gives false, which makes query_SelectComplete issue an update instead of
        /// skipping the write.
        /// </summary>
        private bool Compare(ICacheItem Item, IBusinessObject BusinessObject)
        {
            bool returnValue = false;

            try
            {
                if (Item == null || BusinessObject == null)
                    returnValue = false;
                else if (Item.GetType().Equals(typeof(CycleReportCacheItem)))
                    returnValue = ((CycleReportCacheItem)Item).Report.Equals(BusinessObject);
                else
                    returnValue = Item.ToString().Equals(BusinessObject.ToString());
            }
            catch
            { returnValue = false; }

            return returnValue;
        }

        /// <summary>
        /// The four cycle-report query types map to the cycle-report cache; any other query type
        /// maps to the log-record cache.
        /// </summary>
        private Cache GetCacheByQuery(AsynchronousExecute query)
        {
            if (query.GetType().Equals(typeof(InsertCycleReport)) || query.GetType().Equals(typeof(InsertCycleReportLogRecord)) || query.GetType().Equals(typeof(UpdateCycleReport)) || query.GetType().Equals(typeof(SelectCycleReports)))
                return CommittedCycleReportCache.GetInstance();
            else
                return CommittedLogRecordCache.GetInstance();
        }

        /// <summary>
        /// Builds the insert for the item's type and registers it, but does not run it; the caller
        /// tags the item and then calls Insert.
        /// </summary>
        private IInsertQuery GetInsertQuery(ICacheItem Item)
        {
            IInsertQuery query = null;

            //  Set the query to use
            if (Item.GetType().Equals(typeof(LogRecordCacheItem)))
            {
                IDeviceRecord record = ((LogRecordCacheItem)Item).Record;
                query = new InsertLogRecord(record);
            }
            else if (Item.GetType().Equals(typeof(CycleReportCacheItem)))
            {
                CycleReport report = ((CycleReportCacheItem)Item).Report;
                query = new InsertCycleReport(report);
                // The report's join rows are brought in line with its log records synchronously,
                // before the report insert itself runs.
                ProcessCycleReportSupportRecords(report);
            }

            // Events are wired and the query registered before it is returned, so completion can
            // always be matched to it.
            WireQueryEvents((AsynchronousExecute)query);
            lock (_queries) _queries.Add(query.DataOperationID, query);
            return query;
        }

        /// <summary>
        /// Mirrors GetInsertQuery, building an update query instead of an insert.
        /// </summary>
        private IUpdateQuery GetUpdateQuery(ICacheItem Item)
        {
            IUpdateQuery query = null;

            //  Set the query to use
            if (Item.GetType().Equals(typeof(LogRecordCacheItem)))
            {
                IDeviceRecord record = ((LogRecordCacheItem)Item).Record;
                query = new UpdateLogRecord(record);
            }
            else if (Item.GetType().Equals(typeof(CycleReportCacheItem)))
            {
                CycleReport report = ((CycleReportCacheItem)Item).Report;
                query = new UpdateCycleReport(report);
                // The join rows are brought in line with the report here as well, before the
                // update runs.
                ProcessCycleReportSupportRecords(report);
            }

            WireQueryEvents((AsynchronousExecute)query);
            lock (_queries) _queries.Add(query.DataOperationID, query);
            return query;
        }

        /// <summary>
        /// Each query gets all three handlers, whatever kind of query it is.
        /// </summary>
        private void WireQueryEvents(AsynchronousExecute Query)
        {
            Query.DataException += new DataExceptionEventHandler(query_DataException);
            Query.InsertComplete += new InsertCompleteEventHandler(query_InsertComplete);
            Query.SelectComplete += new SelectCompleteEventHandler(query_SelectComplete);
        }

        /// <summary>
        /// Removing a handler with a new delegate works because delegates compare equal when they
        /// share the same target and method.
        /// </summary>
        private void DisposeQuery(long ID)
        {
            lock (_queries)
            {
                ((AsynchronousExecute)_queries[ID]).DataException -= new DataExceptionEventHandler(query_DataException);
                ((AsynchronousExecute)_queries[ID]).InsertComplete -= new InsertCompleteEventHandler(query_InsertComplete);
                ((AsynchronousExecute)_queries[ID]).SelectComplete -= new SelectCompleteEventHandler(query_SelectComplete);
                ((AsynchronousExecute)_queries[ID]).Dispose();
                // Removing the entry means a second DisposeQuery call for the same ID finds
                // nothing in the table.
                _queries.Remove(ID);
            }
        }

        /// <summary>
        /// Brings the database join rows for a report in line with the report's current log
        /// records, using synchronous queries. Example: report records {A, B, C} and join rows {B,
        /// C, D} delete D and insert A. Errors are logged and not rethrown, so the report insert or
        /// update still goes ahead.
        /// </summary>
        private void ProcessCycleReportSupportRecords(CycleReport data)
        {
            //  List for first set of keys
            try
            {
                // Keys of the log records that the report holds now.
                List<string> rptKeys = new List<string>();
                foreach (IDeviceRecord record in data.LogRecords)
                    rptKeys.Add(record.Key);

                //  List for second key set
                List<string> joinKeys = new List<string>();

                //  The two places for undoing
                List<string> recordsToRemove = new List<string>();
                List<string> recordsToAdd = new List<string>();

                using (SelectCycleReportLogRecords sRecords = new SelectCycleReportLogRecords())
                {
                    // The join rows currently stored for this report key; a null result is treated
                    // as none.
                    List<IBusinessObject> dataRecords = sRecords.Select(data.Key);
                    if (dataRecords != null)
                    {
                        foreach (CycleReportLogRecord joinRecord in dataRecords)
                            joinKeys.Add(joinRecord.LogRecordKey);
                    }
                }

                // Keys stored in the database but no longer in the report are to be deleted.
                foreach (string key in joinKeys)
                    if (!rptKeys.Contains(key)) recordsToRemove.Add(key);

                // Keys in the report with no join row yet are to be inserted.
                foreach (string key in rptKeys)
                    if (!joinKeys.Contains(key)) recordsToAdd.Add(key);

                if (recordsToRemove.Count > 0)
                {
                    using (DeleteCycleReportLogRecords dRecords = new DeleteCycleReportLogRecords())
                    {
                        // A delete that affects no rows is only logged as a warning.
                        if (dRecords.Delete(recordsToRemove) == 0)
                            Log.GetInstance().WriteLog(Common.Enums.LogEntryType.DeviceActivity, "Delete Join Records found no records to delete! Report key=" + data.Key, EventLogEntryType.Warning);
                    }
                }

                if (recordsToAdd.Count > 0)
                {
                    foreach (string joinRecordKey in recordsToAdd)
                    {
                        // Each missing join row is inserted with its own query object, disposed
                        // after use.
                        using (InsertCycleReportLogRecord recordToAdd = new InsertCycleReportLogRecord(data.Key, joinRecordKey))
                        {
                            // A failed insert is logged, and the loop goes on with the remaining
                            // keys.
                            if (recordToAdd.Insert() == 0)
                                Log.GetInstance().WriteLog(Common.Enums.LogEntryType.ErrorLog, "Insert Join Records failed to insert! Report key=" + data.Key + " Record Key=" + joinRecordKey, EventLogEntryType.Warning);
                        }
                    }
                }
            }
            catch (Exception ex)
            { Lanvito.Common.ErrorHandler.GetInstance().LogException("CacheManager.ProcessCycleReportSupportRecords error: ", ex); }  
        }
        #endregion Data Access Managment Methods
    }
}
