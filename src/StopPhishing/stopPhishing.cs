/*
 * Detects phishing links by hashing host and path prefixes of each URL with 32-bit xxHash and
 * looking them up in a local table of listed hashes, then asking a remote service to confirm any
 * hit against the hostname hash. The table maps record ids to hashes (hashLinkById, saved to
 * urldb.bin beside the assembly) and hashes to id arrays (hashLinkArray, rebuilt on load), and
 * lockDBMT is taken when they are changed. Start queues loadDBRecords, which reads the file and
 * calls updatePhishingDatabase. That method either downloads the full database or opens the
 * Socket.IO push connection and fetches incremental records, and every batch of records ends in
 * storeDBRecords and saveDB. Much of the database work is queued through BlockingCollectionQueue
 * rather than run on the caller's thread. checkURLs fans out to checkURL, CheckHostPathCombination
 * and checkHostHash, and its task starts once every link has reported a hash or 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

using System.Net;
using System.Net.Http;
using System.IO;
using System.Timers;
using System.Threading;

using Newtonsoft.Json.Linq;

using K4os.Hash.xxHash;
using SocketIOClient;

using System.Diagnostics;
using System.Reflection;

using System.Collections.Concurrent;

using SpamBeeOutlookAddin;

using System.Text.RegularExpressions;

namespace StopPhishing
{
    /// <summary>
    /// Holds every piece of state statically, so the add-in shares one database, one push
    /// connection and one set of caches across all callers.
    /// </summary>
    static class stopPhishing
    {
        /// <summary>
        /// Set by Stop and cleared again by downloadDatabase; while true, OnDisconnected does not
        /// queue a Reconnect.
        /// </summary>
        static private bool shutdown = false;
        /// <summary>
        /// Starts at -1 and changes only when storeDBRecords sees a socketPort metadata record
        /// while the socket is connected; a different value then triggers Reconnect.
        /// </summary>
        static private int socketPort = -1;
        /// <summary>
        /// The current push client. Connection events whose sender is not this instance come from a
        /// replaced client and are unhooked and disconnected rather than acted on.
        /// </summary>
        static private SocketIO socket;
        /// <summary>
        /// True between a connect or reconnect event and the next disconnect; storeDBRecords only
        /// reacts to a new socket port while it is true.
        /// </summary>
        static private bool socketConnected = false;
        /// <summary>
        /// True from the start of connectToPushProxy until the connection event or an error; it
        /// makes connectToPushProxy return early unless forced and stops OnDisconnected from
        /// queueing another Reconnect.
        /// </summary>
        static private bool socketConnecting = false;

        /// <summary>
        /// Initialised with an empty delegate so OnReportStatus can raise the event without a null
        /// check when nobody has subscribed.
        /// </summary>
        static internal event EventHandler<onReportUpdateEventArgs> OnReportUpdate = delegate {};
        static internal event EventHandler<onPhishingEventArgs> OnPhishingDetected = delegate { };

        /// <summary>
        /// Created lazily by the first setCheckCache call; once running it wipes the mail verdict
        /// cache every 15 minutes.
        /// </summary>
        private static System.Timers.Timer clearCacheTimer = null;

        /// <summary>
        /// Lookup table used by isListed: each listed hash maps to the ids of the records that
        /// carry it, e.g. records 5 and 7 with hash H give H → [5, 7]. It is not written to disk;
        /// loadDBRecords rebuilds it from hashLinkById.
        /// </summary>
        private static Dictionary<uint, uint[]> hashLinkArray = new Dictionary<uint, uint[]>();
        /// <summary>
        /// Inverse of hashLinkArray, id → hash. This is the only map written to urldb.bin, one
        /// id/hash pair per entry.
        /// </summary>
        private static Dictionary<uint, uint> hashLinkById = new Dictionary<uint, uint>();

        /// <summary>
        /// Links and hashes found by the latest checkURLs call that had links; FalsePositive
        /// reports and un-lists exactly these.
        /// </summary>
        private static HashSet<string> lastPhishingUris = new HashSet<string>();
        private static HashSet<uint> lastPhishingHash = new HashSet<uint>();
        /// <summary>
        /// Hashes the user marked as false positives. isListed ignores them even if a later update
        /// lists them again; the set lives only in memory and starts empty on each run.
        /// </summary>
        private static HashSet<uint> hashLinkFalsePositive = new HashSet<uint>();

        /// <summary>
        /// Guards hashLinkArray and hashLinkById while they are changed, rebuilt or saved; Monitor
        /// locks are re-entrant, so the nested locks in loadDBRecords and FalsePositive do not
        /// block the same thread.
        /// </summary>
        static readonly object lockDBMT = new object();
        /// <summary>
        /// Guards the socket reference and its two state flags.
        /// </summary>
        static readonly object lockSocket = new object();

        /// <summary>
        /// Time of the newest record stored, kept in user settings. The setter saves settings
        /// immediately; a value of zero or below makes updatePhishingDatabase download the whole
        /// database instead of asking for changes.
        /// </summary>
        private static double latestTimeStamp
        {
            get { return Settings.Default.latestTimeStamp; }
            set { Settings.Default.latestTimeStamp=value;
                Settings.Default.Save();
            }
        }

        /// <summary>
        /// Time of the last full download or reset, sent with each update request. The setter does
        /// not save; the value reaches disk the next time settings are saved, for example by the
        /// latestTimeStamp setter.
        /// </summary>
        private static double latestResetTimeStamp
        {
            get { return Settings.Default.latestResetTimeStamp; }
            set { Settings.Default.latestResetTimeStamp = value; }
        }

        // caching host hash
        private static Dictionary<uint, JObject> checkHostHashCache = new Dictionary<uint, JObject>();

        /// <summary>
        /// Mail id passed to the most recent setCheckCache; FalsePositive uses it to flip that
        /// mail's cached verdict to false and then clears it.
        /// </summary>
        private static string lastMailIdChecked = null;
        /// <summary>
        /// Verdict cache keyed by mail id, locked on the dictionary itself because the clear timer
        /// runs on a thread-pool thread.
        /// </summary>
        private static Dictionary<string, cachedCheck> checkedMailIds = new Dictionary<string, cachedCheck>();

        /// <summary>
        /// One cached verdict: positive is the phishing result and dateTime is when it was stored
        /// or last changed, in UTC.
        /// </summary>
        internal class cachedCheck
        {
            internal bool positive;
            internal DateTime dateTime = DateTime.UtcNow;

            public cachedCheck(bool positive)
            {
                this.positive = positive;
            }
            public cachedCheck(bool positive, DateTime dateTime)
            {
                this.positive = positive;
                this.dateTime = dateTime;
            }
        }

        /// <summary>
        /// Reports only whether an entry exists, whatever its age; unlike AlreadyChecked it never
        /// expires or removes anything.
        /// </summary>
        internal static bool CheckedIds(string mailId)
        {
            lock (checkedMailIds)
            {
                return checkedMailIds.ContainsKey(mailId);
            }
        }

        /// <summary>
        /// Returns the cached verdict only while it is under 120 seconds old; an older entry is
        /// removed and null is returned, as for an unknown id. Example: stored at 10:00:00, a call
        /// at 10:01:59 returns the verdict, a call at 10:02:00 removes it.
        /// </summary>
        internal static bool? AlreadyChecked(string mailId)
        {
            cachedCheck check;
            lock (checkedMailIds)
            {
                if (checkedMailIds.TryGetValue(mailId, out check))
                {
                    if ((DateTime.UtcNow - check.dateTime).TotalSeconds < 120)
                    {
                        return check.positive;
                    } else
                    {
                        checkedMailIds.Remove(mailId);
                        return null;
                    }
                } else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Records a verdict and remembers the id for FalsePositive. Storing the same verdict again
        /// keeps the old timestamp, so repeats do not extend the 120-second window; a changed
        /// verdict resets the timestamp.
        /// </summary>
        internal static void setCheckCache(string mailId, bool positive)        // cache management
        {
            lastMailIdChecked = mailId;
            cachedCheck check;
            lock (checkedMailIds)
            {
                if (checkedMailIds.TryGetValue(mailId, out check))
                {
                    if (check.positive == positive) return;
                    check.positive=positive;
                    check.dateTime=DateTime.UtcNow;
                    checkedMailIds[mailId] = check;
                }
                else
                {
                    checkedMailIds.Add(mailId, new cachedCheck(positive));
                }
            }
            // Starts the 15-minute clear timer on first use; the null check is repeated inside
            // setClearCacheTimer.
            if (clearCacheTimer == null) setClearCacheTimer();
        }

        /// <summary>
        /// A Timers.Timer restarts after each Elapsed by default, so clearCheckCache runs every 15
        /// minutes from here on.
        /// </summary>
        private static void setClearCacheTimer() {
            if (clearCacheTimer == null) {
                clearCacheTimer=new System.Timers.Timer();
                clearCacheTimer.Interval = 15 * 60 * 1000;      // 15 minutes
                clearCacheTimer.Elapsed += new ElapsedEventHandler(clearCheckCache);
                clearCacheTimer.Enabled = true;
            }
            return;
        }

        /// <summary>
        /// Drops every cached verdict regardless of age; runs on a thread-pool thread, hence the
        /// lock.
        /// </summary>
        private static void clearCheckCache(object source, ElapsedEventArgs e) {
            lock (checkedMailIds)
            {
                checkedMailIds.Clear();
            }
        }

        /// <summary>
        /// Goes through updatePhishingDatabase rather than the socket directly: with a positive
        /// timestamp that connects the push proxy and then fetches missed records, otherwise it
        /// downloads the full database first.
        /// </summary>
        internal static void Reconnect()
        {
            updatePhishingDatabase();
        }

        /// <summary>
        /// Handlers are removed before disconnecting so the deliberate disconnect does not reach
        /// OnDisconnected and queue a Reconnect. The socket reference is kept; only
        /// connectToPushProxy or Stop replace it.
        /// </summary>
        internal static void disconnectFromProxy()
        {
            AddinModule.DebugWriteLine("disconnectFromProxy - in - Thread ID " + Thread.CurrentThread.ManagedThreadId.ToString());
            try
            {
                try
                {
                    lock (lockSocket)
                    {
                        socketConnecting = false;
                        if (socketConnected && socket != null)
                        {
                            deactivateHandlers(socket);
                            // Waits at most two seconds; a timed-out wait returns false without
                            // throwing and the flag is cleared anyway.
                            socket.DisconnectAsync().Wait(2000);
                            socketConnected = false;
                            AddinModule.DebugWriteLine("disconnectFromProxy - socket disconnected");
                        }
                    }
                } catch (Exception e) {
                    // A failure still clears both flags so the next connectToPushProxy is not held
                    // back by a connecting state left set.
                    AddinModule.DebugWriteLine("disconnectFromProxy - Exception1:" + e.Message + " Trace:" + e.StackTrace, true);
                    socketConnected = false;
                    socketConnecting = false;
                }
            } catch (Exception e) {
                AddinModule.DebugWriteLine("disconnectFromProxy - Exception:" + e.Message + " Trace:" + e.StackTrace, true);
            }
        }

        /// <summary>
        /// After an automatic reconnect, queues updatePhishingDatabase to fetch records pushed
        /// while the client was offline.
        /// </summary>
        internal static void OnReconnected(object sender, int e)
        {
            AddinModule.DebugWriteLine($"SocketIO - RE-CONNECTED - {e} - Thread ID {Thread.CurrentThread.ManagedThreadId}");
            // Events from a socket that has since been replaced are unhooked and that socket is
            // closed, so only the current client changes the flags.
            if (socket != sender){
                AddinModule.DebugWriteLine($"SocketIO - RE-CONNECTED - sender is not socket, event ignored {sender.ToString()} vs {socket?.ToString()}",true);
                deactivateHandlers(sender as SocketIO);
                (sender as SocketIO).DisconnectAsync();
                return;
            }

            lock (lockSocket)
            {
                socketConnected = true;
                socketConnecting = false;
            }

            BlockingCollectionQueue.Enqueue(new Action(updatePhishingDatabase));          
        }

        /// <summary>
        /// Only updates the flags; the records fetch that goes with a first connect is done by
        /// updatePhishingDatabase right after it calls connectToPushProxy.
        /// </summary>
        internal static void OnConnected(object sender, EventArgs e)
        {
            AddinModule.DebugWriteLine($"SocketIO - CONNECTED - Thread ID {Thread.CurrentThread.ManagedThreadId}");
            // Same sender check as in OnReconnected.
            if (socket != sender) {
                AddinModule.DebugWriteLine($"SocketIO - CONNECTED - sender is not socket, event ignored {sender?.ToString()} vs {socket?.ToString()}", true);
                deactivateHandlers(sender as SocketIO);
                (sender as SocketIO).DisconnectAsync();
                return;
            }

            lock (lockSocket)
            {
                socketConnected = true;
                socketConnecting = false;
            }
        }

        internal static void OnDisconnected(object sender, String e)
        {
            AddinModule.DebugWriteLine($"SocketIO - DISCONNECTED - {e} - Thread ID {Thread.CurrentThread.ManagedThreadId}");
            if (socket != sender){
                AddinModule.DebugWriteLine($"SocketIO - DISCONNECTED - sender is not socket, event ignored {sender.ToString()} vs {socket?.ToString()}", true);
                deactivateHandlers(sender as SocketIO);
                (sender as SocketIO).DisconnectAsync();
                return;
            }

            lock (lockSocket)
            {
                socketConnected = false;
            }
            // A disconnect during shutdown or while a new connection is being set up does not
            // queue a Reconnect; otherwise Reconnect runs on the queue.
            if (!shutdown && !socketConnecting) BlockingCollectionQueue.Enqueue(new Action(Reconnect));
        }

        /// <summary>
        /// Parses the first argument of the report-status message as a JSON object and raises
        /// OnReportUpdate with a null sender; a parse failure is not caught here.
        /// </summary>
        internal static void OnReportStatus(SocketIOResponse response)
        {
            AddinModule.DebugWriteLine("SocketIO - OnReportStatus");
            OnReportUpdate(null, new onReportUpdateEventArgs { update = JObject.Parse(response.GetValue<object>(0).ToString()) });
            return;
        }

        /// <summary>
        /// Handles a server close request: drops the connection, clears both flags so
        /// connectToPushProxy is not skipped, and reconnects after 30 seconds. Being async void, it
        /// returns to the socket library at the await.
        /// </summary>
        internal static async void OnClose(SocketIOResponse response)
        {
            AddinModule.DebugWriteLine("SocketIO - close command received");
            disconnectFromProxy();
            socketConnecting = false;
            socketConnected = false;
            await Task.Delay(30000);
            connectToPushProxy();
        }

        /// <summary>
        /// Only queues the work, so parsing and storing pushed records happen on the queue instead
        /// of the socket's event thread; a payload that fails to parse is logged and dropped.
        /// </summary>
        internal static void OnUpdates(SocketIOResponse response)
        {
            BlockingCollectionQueue.Enqueue(new Action(() =>
            {
                AddinModule.DebugWriteLine("SocketIO - updates event - Thread ID " + Thread.CurrentThread.ManagedThreadId.ToString());
                try
                {
                    JArray recordsArray = JArray.Parse(response.GetValue<object>(0).ToString());
                    storeDBRecords(recordsArray);
                }
                catch (Exception e)
                {
                    AddinModule.DebugWriteLine("SocketIO - updates event - Exception:" + e.Message + " " + e.StackTrace, true);
                }
                return;
            }));
        }

        /// <summary>
        /// Hooks the three connection events and the updates, reportstatus and close messages;
        /// deactivateHandlers undoes exactly these.
        /// </summary>
        internal static void activateHandlers(SocketIO sock)
        {
            if (sock == null)
            {
                AddinModule.DebugWriteLine("SocketIO - activateHandlers - sock is null");
                return;
            }
            sock.OnReconnected += OnReconnected;
            sock.OnConnected += OnConnected;
            sock.OnDisconnected += OnDisconnected;

            sock.On("updates", OnUpdates);
            sock.On("reportstatus", OnReportStatus);
            sock.On("close", OnClose);
        }

        /// <summary>
        /// Off removes the handler registered for each message name, and the -= lines detach this
        /// class's event methods.
        /// </summary>
        internal static void deactivateHandlers(SocketIO sock)
        {
            if (sock == null)
            {
                AddinModule.DebugWriteLine("SocketIO - deactivateHandlers - sock is null");
                return;
            }
            sock.OnReconnected -= OnReconnected;
            sock.OnConnected -= OnConnected;
            sock.OnDisconnected -= OnDisconnected;

            sock.Off("updates");
            sock.Off("reportstatus");
            sock.Off("close");
        }

        /// <summary>
        /// Replaces the push client: returns early while a connect is in progress unless
        /// forceReconnect is set, closes the old client, then builds a new one. ConnectAsync is not
        /// awaited, so the call returns at once and success is reported later through OnConnected.
        /// </summary>
        internal static void connectToPushProxy(bool forceReconnect = false)
        {
            try {
                AddinModule.DebugWriteLine("connectToPushProxy - in - Thread ID " + Thread.CurrentThread.ManagedThreadId.ToString());

                if (socketConnecting && !forceReconnect)
                {
                    AddinModule.DebugWriteLine("connectToPushProxy - already connecting");
                    return;
                }

                try {
                    AddinModule.DebugWriteLine("connectToPushProxy - connecting - Thread ID " + Thread.CurrentThread.ManagedThreadId.ToString());
                    disconnectFromProxy();
                    AddinModule.DebugWriteLine("connectToPushProxy - disconnected");

                    lock (lockSocket) {
                        socketConnecting = true;
                    }

                    // The library retries on its own: first retry after 60 s, delays capped at 600
                    // s, up to 300 attempts, and 30 s to establish each connection. Resource
                    // values fall back to the literals when null.
                    var _options = new SocketIOOptions
                    {
                        Reconnection = true,
                        ReconnectionDelay = 60000,
                        ReconnectionDelayMax = 600000,
                        ReconnectionAttempts = 300,
                        Path = SpamBeeOutlookAddin.Properties.Resources.ProxyPath ?? "/spambee/sync/v4",
                        ConnectionTimeout = new TimeSpan(0, 0, 30)
                    };

                    lock (lockSocket){
                        socket = new SocketIO(SpamBeeOutlookAddin.Properties.Resources.ProxyServer ?? "https://services.valbemex.com", _options);
                    }

                    // Handlers are attached before ConnectAsync so the connected event cannot fire
                    // before OnConnected is in place.
                    activateHandlers(socket);

                    socket.ConnectAsync();
                } catch (Exception e)
                {
                    AddinModule.DebugWriteLine("connectToPushProxy - Exception:" + e.Message + " " + e.StackTrace, true);
                    socketConnecting = false;
                    socketConnected = false;
                }

            } catch (Exception e)
            {
                AddinModule.DebugWriteLine("connectToPushProxy - Exception:" + e.Message + " " + e.StackTrace, true);
                socketConnecting = false;
                socketConnected = false;
            }
        }

        /// <summary>
        /// Does nothing when the feature is off or a socket already exists. Otherwise it only
        /// queues loadDBRecords; loading, updating and connecting continue on the queue.
        /// </summary>
        internal static void Start()
        {
            if (!Settings.Default.stopPhishing)
            {
                AddinModule.DebugWriteLine("stopPhishing.Start - in - Thread Id : " + Thread.CurrentThread.ManagedThreadId.ToString());
                return;
            }
            
            AddinModule.DebugWriteLine("stopPhishing.Start - in - Thread Id : " + Thread.CurrentThread.ManagedThreadId.ToString());
            try
            {
                if (socket != null) return;

                AddinModule.DebugWriteLine("stopPhishing.Start - latestTimeStamp=" + latestTimeStamp.ToString() + " lastReset=" + latestResetTimeStamp.ToString());
                BlockingCollectionQueue.Enqueue(new Action(loadDBRecords));
                AddinModule.DebugWriteLine("stopPhishing.Start - records loaded");

            }
            catch (Exception e)
            {
                AddinModule.DebugWriteLine("stopPhishing.Start - Exception " + e.Message + " " + e.StackTrace);
            }
        }

        /// <summary>
        /// Sets shutdown before disconnecting so the disconnect does not queue a Reconnect, then
        /// drops the socket. Handlers stay attached, but any later event from that socket fails the
        /// sender check and is ignored.
        /// </summary>
        internal static void Stop()
        {
            try
            {
                AddinModule.DebugWriteLine("Stop - in - Thread Id : " + Thread.CurrentThread.ManagedThreadId.ToString());

                lock (lockSocket)
                {
                    shutdown = true;
                    if (socket != null && socket.Connected)
                    {
                        socket.DisconnectAsync().Wait(2000);
                    }
                    socket = null;
                }

            } catch (Exception e)
            {
                AddinModule.DebugWriteLine("stopPhishing.Stop - Exception:" + e.Message + " Trace:" + e.StackTrace, true);
            }
        }

        //*************************DATABASE********************************/

        private static async void downloadDatabase(Action callback = null)
        {
            // Records that the callback has run or been queued, so the catch block does not run it
            // a second time.
            bool callbacked = false;
            int retry = 0;

            try
            {
                AddinModule.DebugWriteLine("downloadDatabase - download all database- Thread Id : " + Thread.CurrentThread.ManagedThreadId.ToString());
                // Stop closes and drops the push client so the follow-up update builds a new one;
                // shutdown is cleared at once so later disconnects may reconnect again.
                stopPhishing.Stop();
                shutdown = false;
                HttpClient httpClient = new HttpClient();
                httpClient.Timeout = TimeSpan.FromMinutes(2);
                Task<HttpResponseMessage> httpRequest = httpClient.GetAsync(SpamBeeOutlookAddin.Properties.Resources.UrlDatabase);
                // Blocks up to 120 s for the response; only 200 and 202 count as success, any
                // other status goes to the retry branch.
                if ((httpRequest.Wait(120000) == true) && (httpRequest?.IsCompleted == true) && ((httpRequest.Result?.StatusCode == HttpStatusCode.Accepted) || (httpRequest.Result?.StatusCode == HttpStatusCode.OK)))
                {
                    AddinModule.DebugWriteLine("DownloadDatabase - request success");
                    string content = await httpRequest.Result.Content.ReadAsStringAsync();
                    // The download is stored on the queue. Once storeDBRecords has saved the
                    // newest record time, the callback (updatePhishingDatabase in every call here)
                    // sees a positive timestamp and asks for incremental updates. If no record
                    // carries a positive time, latestTimeStamp stays at or below zero and the
                    // callback starts another full download.
                    BlockingCollectionQueue.Enqueue(new Action(() =>
                    {
                        storeDBRecords(JArray.Parse(content));
                        lock (checkHostHashCache) {
                            checkHostHashCache.Clear();
                        }
                        // Set after the store so update requests report when the full copy was
                        // taken.
                        latestResetTimeStamp = AddinModule.DateTimeToUnixTimeStamp(DateTime.UtcNow);
                        callbacked = true;
                        if (callback != null) callback?.Invoke();
                    }));
                }
                else
                {
                    AddinModule.DebugWriteLine("DownloadDatabase - request error :" + httpRequest?.Result?.StatusCode.ToString());

                    // The loop ends after its first pass: it waits one minute and queues the
                    // callback once, which retries through updatePhishingDatabase.
                    while ((++retry) <= 10)
                    {
                        await Task.Delay(60000);
                        callbacked=true;
                        if (callback != null) BlockingCollectionQueue.Enqueue(callback);
                        break;
                    }
                }
            } catch (Exception e) {
                // A failure before the callback was scheduled waits one minute and then invokes
                // the callback directly on this continuation rather than through the queue.
                AddinModule.DebugWriteLine("DownloadDatabase - Exception:" + e.Message + " Trace:" + e.StackTrace);
                if (!callbacked) {
                    await Task.Delay(60000);
                    if (callback != null) callback();
                }
            }
        }

        /// <summary>
        /// Applies a batch of records in order. The first record with a socketPort property is
        /// metadata; every other record needs url (the hash), id, action and time. A record that
        /// fails to parse is logged and skipped, the host-hash cache is cleared, and saveDB runs in
        /// finally so the file and the newest time are written even after an error.
        /// </summary>
        private static void storeDBRecords(JArray recordsArray)
        {
            AddinModule.DebugWriteLine($"storeDBRecords - in - Thread Id : {Thread.CurrentThread.ManagedThreadId.ToString()}");

            // Starts from the stored time so the saved value only moves forward: records with
            // times 100 and 90 over a stored 95 save 100.
            double _latestTimeStamp = latestTimeStamp;

            try
            {
                var metadata = false;
                foreach (JObject record in recordsArray)
                {
                    try
                    {
                        // Only the first socketPort record is read as metadata; a later one falls
                        // through to the record branch.
                        if (!metadata && (record.Property("socketPort") != null))
                        {
                            var p = Convert.ToInt32(record.Property("socketPort").Value.ToString());
                            // The new port is stored and Reconnect called only while connected;
                            // otherwise socketPort keeps its old value.
                            if ((socketConnected) && (p != socketPort)) { 
                                socketPort = p;
                                Reconnect();
                            }
                            metadata = true;
                        }
                        else
                        {
                            // Convert throws on text that is not a number in the uint range, which
                            // skips this record through the inner catch.
                            uint hash = Convert.ToUInt32(record.Property("url").Value.ToString());
                            uint id   = Convert.ToUInt32(record.Property("id").Value.ToString());
                            // Only the first character matters: '0' deletes, '1' adds, any other
                            // value changes no table but still advances the timestamp.
                            char action = record.Property("action").Value.ToString()[0];
                            double time = Convert.ToDouble(record.Property("time").Value.ToString());
                            
                            uint[] ids = null;
                            lock (lockDBMT)
                            {
                                // Delete removes the hash and every id linked to it, plus the
                                // record's own id. Example: H → [5, 7] and a delete record with id
                                // 9 for H leaves neither H nor ids 5, 7 and 9.
                                if (action == '0')
                                {
                                    if (hashLinkArray.TryGetValue(hash, out ids))
                                    {
                                        if ((ids != null) && (ids.Length > 0))
                                        {
                                            foreach (uint tmpId in ids)
                                            {
                                                hashLinkById.Remove(tmpId);
                                            }
                                        }

                                        hashLinkArray.Remove(hash);
                                    }
                                    hashLinkArray.Remove(hash);
                                    hashLinkById.Remove(id);
                                }
                                else if (action == '1')
                                {
                                    // Add appends the id to the hash's array, e.g. H → [5] plus id
                                    // 7 gives H → [5, 7]; a new hash gets a one-element array. The
                                    // array is stored again because Array.Resize allocates a new
                                    // array.
                                    if (hashLinkArray.TryGetValue(hash, out ids))
                                    {
                                        Array.Resize(ref ids, ids.Length + 1);
                                        ids[ids.Length - 1] = id;
                                        hashLinkArray[hash] = ids;
                                    }
                                    else
                                    {
                                        // TryGetValue leaves ids null when the hash is absent.
                                        if (ids == null) ids = new uint[0];
                                        
                                        Array.Resize(ref ids, ids.Length + 1);
                                        ids[0] = id;
                                        hashLinkArray[hash] = ids;
                                    }
                                    // Keeps the id → hash map in step; this is what saveDB writes.
                                    hashLinkById[id] = hash;
                                }
                            }

                            // A time only raises the running maximum; older or equal times leave
                            // it as is.
                            if (time > _latestTimeStamp) _latestTimeStamp = time;
                        }
                    } catch (Exception e1)
                    {
                        AddinModule.DebugWriteLine("storeDBRecords - Exception1 :" + e1.Message + " " + e1.StackTrace, true);
                    }
                }

                // Cached confirmation replies are keyed by listed hashes, so any change to the
                // tables invalidates them.
                lock (checkHostHashCache)
                {
                    checkHostHashCache.Clear();
                }
            }
            catch (Exception e2)
            {
                AddinModule.DebugWriteLine("storeDBRecords - Exception2 :" + e2.Message + " " + e2.StackTrace, true);
            }
            finally
            {
                AddinModule.DebugWriteLine($"storeDBRecords - Finished - Number of records ids:{hashLinkById.Count} hashes:{hashLinkArray.Count}");
                saveDB(_latestTimeStamp);
            }
        }

        /// <summary>
        /// Empties both tables, stamps the reset time and sets latestTimeStamp to -1, then writes
        /// an empty file (count 0). The next updatePhishingDatabase therefore downloads everything,
        /// and a later loadDBRecords that reads count 0 also starts a full download.
        /// </summary>
        private static void ResetDB()
        {
            try {
                AddinModule.DebugWriteLine("ResetDB - in - Thread Id : " + Thread.CurrentThread.ManagedThreadId.ToString());
                disconnectFromProxy();

                lock (lockDBMT)
                {
                    hashLinkArray.Clear();
                    hashLinkById.Clear();
                }
                latestResetTimeStamp = AddinModule.DateTimeToUnixTimeStamp(DateTime.UtcNow);
                latestTimeStamp = -1;
                saveDB(-1);
            } catch (Exception e)
            {
                AddinModule.DebugWriteLine("ResetDB - Exception :" + e.Message + " Trace:" + e.StackTrace, true);
            }
        }

        /// <summary>
        /// Chooses between a full and an incremental sync from the stored time. With a positive
        /// time it connects the push proxy and requests the changes since then; 200/202 stores
        /// them, 204 resets and downloads everything, and any other status waits a minute and does
        /// the same. Being async void, callers continue before the request finishes.
        /// </summary>
        private static async void updatePhishingDatabase()
        {
            try
            {
                AddinModule.DebugWriteLine("updatePhishingDatabase - in - Thread Id : " + Thread.CurrentThread.ManagedThreadId.ToString());
                double lts = latestTimeStamp;

                // Zero or below means never loaded or reset by ResetDB; downloadDatabase calls
                // back into this method once the copy is stored.
                if (lts <= 0)
                {
                    AddinModule.DebugWriteLine("updatePhishingDatabase - StopPhishing DB has never been initialized or has been resetted - latestTimeStamp=" + lts.ToString());
                    downloadDatabase(new Action(updatePhishingDatabase));
                    return;
                } else
                {
                    connectToPushProxy();
                }

                HttpClient httpClient = new HttpClient();
                httpClient.Timeout = TimeSpan.FromMinutes(2);

                // The resource is a format string filled with the newest record time, the last
                // reset time and the number of listed hashes.
                string url = string.Format(SpamBeeOutlookAddin.Properties.Resources.UrlUpdateStopPhishing, 
                    latestTimeStamp.ToString(), latestResetTimeStamp.ToString(), hashLinkArray.Count);

                //exception to check for connection error
                try
                {
                    HttpResponseMessage response = await httpClient.GetAsync(url);
                    httpClient.Dispose();
                    switch (response.StatusCode)
                    {
                        case HttpStatusCode.Accepted:
                        case HttpStatusCode.OK:
                            AddinModule.DebugWriteLine("updatePhishingDatabase - update request success");
                            var content = await response.Content.ReadAsStringAsync();
                            BlockingCollectionQueue.Enqueue(new Action(() =>
                            {
                                JArray reports = JArray.Parse(content);
                                AddinModule.DebugWriteLine("updatePhishingDatabase - number of records:" + reports.Count.ToString());
                                storeDBRecords(reports);
                            }));
                            break;
                        // A 204 reply leads to a reset and a rebuild from a full download.
                        case HttpStatusCode.NoContent:
                            BlockingCollectionQueue.Enqueue(new Action(() =>
                            {
                                ResetDB();
                                lock (checkHostHashCache) {
                                    checkHostHashCache.Clear();
                                }
                                downloadDatabase(new Action(updatePhishingDatabase));
                            }));
                            break;
                        default:
                            AddinModule.DebugWriteLine("updatePhishingDatabase - unexpected response :" + response.StatusCode.ToString());
                            // Waits one minute, then performs the same reset and full download as
                            // for 204.
                            await Task.Delay(60000);
                            BlockingCollectionQueue.Enqueue(new Action(() =>
                            {
                                ResetDB();
                                lock (checkHostHashCache)
                                {
                                    checkHostHashCache.Clear();
                                }
                                downloadDatabase(new Action(updatePhishingDatabase));
                            }));

                            break;
                    }
                } catch (Exception e)
                {
                    AddinModule.DebugWriteLine("updatePhishingDatabase - Exception processing update :" + e.Message + " Trace:" + e.StackTrace, true);
                }
            }
            catch (Exception e)
            {
                AddinModule.DebugWriteLine("updatePhishingDatabase - Exception:" + e.Message + " Trace:" + e.StackTrace, true);
            }
        }

        /// <summary>
        /// Reads urldb.bin from the assembly's folder, rebuilds hashLinkArray from it and then runs
        /// updatePhishingDatabase. When the file does not exist both tables are cleared; a file
        /// that fails to read is deleted and the table cleared. Either way an empty table leads to
        /// ResetDB and a full download instead of an update.
        /// </summary>
        private static void loadDBRecords()
        {
            /* read local DB */
            AddinModule.DebugWriteLine("loadDBRecords - in - Thread Id : " + Thread.CurrentThread.ManagedThreadId.ToString());
            try
            {
                // CodeBase is a file URI, so LocalPath turns it into a file-system path whose
                // folder holds the database file.
                Uri uriBase = new Uri(Assembly.GetExecutingAssembly().CodeBase);
                FileInfo fileDB = new FileInfo(Path.GetDirectoryName(uriBase.LocalPath.ToString()) + "\\urldb.bin");

                if ((fileDB != null) && fileDB.Exists)
                {
                    lock (lockDBMT)
                    {
                        try
                        {
                            using (var dbstream = fileDB.Open(FileMode.Open))
                            using (var reader = new BinaryReader(dbstream))
                            {
                                lock (lockDBMT)
                                {
                                    // Format: an Int32 record count followed by count pairs of
                                    // UInt32 id and hash, little-endian. The length must match
                                    // exactly, e.g. count 3 needs 4 + 3 × 8 = 28 bytes; the long
                                    // cast keeps count × 8 from overflowing int.
                                    int count = reader.ReadInt32();
                                    if (count < 0 || dbstream.Length != sizeof(int) + (long)count * 2 * sizeof(uint))
                                        throw new InvalidDataException("urldb.bin has an unexpected format");

                                    // Pairs are read into a new dictionary and swapped in only
                                    // after the whole file is read, so a short read never leaves a
                                    // half-filled table in use.
                                    var records = new Dictionary<uint, uint>();
                                    for (int i = 0; i < count; i++)
                                    {
                                        uint id = reader.ReadUInt32();
                                        records[id] = reader.ReadUInt32();
                                    }
                                    hashLinkById = records;
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            AddinModule.DebugWriteLine("loadDBRecords - Exception :" + e.Message+" "+e.StackTrace, true);
                            // Deleting the file means the next start downloads the database again
                            // instead of reading the same data.
                            if (fileDB != null) fileDB.Delete();
                            lock (lockDBMT)
                            {
                                if (hashLinkById != null) hashLinkById.Clear();
                            }
                        }
                    }
                }
                else
                {
                    lock (lockDBMT)
                    {
                        if (hashLinkById != null) hashLinkById.Clear();
                        if (hashLinkArray != null) hashLinkArray.Clear();
                    }
                }

                /* generate compact table from records */
                lock (lockDBMT)
                {
                    // An empty table cannot answer lookups, so it is reset and fully downloaded;
                    // the update is left to the download's callback and this method returns.
                    if (hashLinkById.Count == 0)
                    {
                        AddinModule.DebugWriteLine("loadDBRecords - no records in file");
                        ResetDB();
                        lock (checkHostHashCache)
                        {
                            checkHostHashCache.Clear();
                        }
                        downloadDatabase(new Action(updatePhishingDatabase));
                        return;
                    }

                    try
                    {
                        // Groups ids by hash, e.g. {5 → H, 7 → H, 9 → K} becomes H → [5, 7] and K
                        // → [9]; the Contains test keeps an id from appearing twice in one array.
                        hashLinkArray.Clear();
                        foreach (KeyValuePair<uint, uint> entry in hashLinkById)
                        {
                            var hash = entry.Value;
                            uint[] ids = null;
                            if (!hashLinkArray.TryGetValue(hash, out ids))
                            {
                                if (ids == null) ids = new uint[0];
                                Array.Resize(ref ids, ids.Length + 1);
                                ids[0] = entry.Key;
                                hashLinkArray[hash] = ids;
                            }
                            else
                            {
                                if (!ids.Contains(entry.Key))
                                {
                                    Array.Resize(ref ids, ids.Length + 1);
                                    ids[ids.Length - 1] = entry.Key;
                                    hashLinkArray[hash] = ids;
                                }
                            }
                        }
                    } catch (Exception e1)
                    {
                        AddinModule.DebugWriteLine("loadDBRecords - Exception1 :" + e1.Message + " Trace:" + e1.StackTrace, true);
                    }
                    AddinModule.DebugWriteLine("loadDBRecords - Number of records - ids: " + hashLinkById.Count.ToString() + " hashes: " + hashLinkArray.Count.ToString());
                }
                AddinModule.DebugWriteLine("loadDBRecords - Finished - will launch update");

                // The update method is async void, so loading returns once its request is in
                // flight.
                updatePhishingDatabase();
            }
            catch (Exception e2)
            {
                AddinModule.DebugWriteLine("loadDBRecords - Exception2 :" + e2.Message + " Trace:" + e2.StackTrace, true);
                return;
            }
        }

        /// <summary>
        /// Writes the id → hash table in the layout loadDBRecords reads, truncating any old file,
        /// and only then stores _latestTimeStamp. If writing throws, the stored time is left
        /// unchanged, so the next update asks again from the older time.
        /// </summary>
        private static void saveDB(double _latestTimeStamp)
        {
            try{
                AddinModule.DebugWriteLine("saveDB - in - Thread Id : " + Thread.CurrentThread.ManagedThreadId.ToString());
                Uri uriBase = new Uri(Assembly.GetExecutingAssembly().CodeBase);
                FileInfo fileDB = new FileInfo(Path.GetDirectoryName(uriBase.LocalPath.ToString()) + "\\urldb.bin");
                
                using (var dbstream = fileDB.Open(FileMode.Create))
                using (var writer = new BinaryWriter(dbstream))
                {
                    lock (lockDBMT)
                    {
                        // Count first, then each id followed by its hash.
                        writer.Write(hashLinkById.Count);
                        foreach (KeyValuePair<uint, uint> entry in hashLinkById)
                        {
                            writer.Write(entry.Key);
                            writer.Write(entry.Value);
                        }
                        writer.Flush();
                        latestTimeStamp=_latestTimeStamp;
                    }
                }
                
                return;
            }
            catch (Exception e)
            {
                AddinModule.DebugWriteLine("saveDB - Exception :" + e.Message + " " + e.StackTrace, true);
                return;
            } finally
            {
                AddinModule.DebugWriteLine("saveDB - Finished");
            }
        }

        //************************ DATABASE ***************************/

        internal static string normalizeHostName(string hostname)
        {
            try {
                string hn = WebUtility.HtmlDecode(hostname);
                while (hn != WebUtility.HtmlDecode(hn))
                {
                    hn = WebUtility.HtmlDecode(hn);
                }

                hn = hn.Trim(new[] {' '});
                hn = Regex.Replace(hn, "([^:]*:[\\/]{ 1,2})(.*)", "$2", RegexOptions.IgnoreCase | RegexOptions.ECMAScript);
                hn = hn.Trim(new[] {'.'});
                hn = hn.ToLower();
                hn = Regex.Replace(hn, "^www\\.", "", RegexOptions.IgnoreCase | RegexOptions.ECMAScript);
                hn = WebUtility.HtmlEncode(hn);

                return hn;
            } catch (Exception e)
            {
                AddinModule.DebugWriteLine("normalizeHostName - Exception:" + e.Message + " Trace:" + e.StackTrace,true);
                return hostname;
            }
        }

        /// <summary>
        /// Confirms a table hit by hostname. The normalized hostname is hashed with xxHash32 and
        /// compared with each hash32_hostname entry in the server reply for urlHash, taken from
        /// checkHostHashCache or fetched and then cached. A matching entry without hash32_url
        /// confirms outright; with hash32_url it confirms only when the list contains
        /// hashFullCanonLink. A confirmation calls onPhishingCallback(urlHash); no match, a status
        /// other than 200/202 or an error calls it with 0. Being async void, the caller does not
        /// wait for the result.
        /// </summary>
        internal static async void checkHostHash(string _hostname, uint urlHash, uint hashFullCanonLink, Action<uint> onPhishingCallback)
        {
            //exception for connection error or server error on API
            try
            {
                AddinModule.DebugWriteLine("checkHostHash - in - Thread Id : " + Thread.CurrentThread.ManagedThreadId.ToString());

                var hostname = normalizeHostName(_hostname);

                var hashCrypt32 = new XXH32();
                byte[] data = Encoding.ASCII.GetBytes(hostname);
                hashCrypt32.Update(data, 0, data.Length);
                var hostHash = hashCrypt32.Digest();

                bool hostHashMatching = false;
                JObject jsonHashs;
                bool cached;
                lock (checkHostHashCache)
                {
                    // The cache is keyed by the listed candidate hash, so any link reaching the
                    // same candidate reuses one reply; storeDBRecords clears it on every table
                    // change.
                    cached = checkHostHashCache.TryGetValue(urlHash, out jsonHashs);
                }

                if (cached)
                {
                    AddinModule.DebugWriteLine("checkHostHash got info from Cache" + jsonHashs?.ToString());

                    try
                    {
                        // A cached null, or a reply with no matching entry, ends in the finally
                        // block, which reports 0.
                        if (jsonHashs != null)
                        {
                            foreach (JObject prop in (JArray)jsonHashs.Property("hostname").Value)
                            {
                                try
                                {
                                    if ((uint)prop.Property("hash32_hostname").Value == hostHash)
                                    {
                                        JToken phishing_hashs;
                                        // An entry carrying hash32_url narrows the match to those
                                        // full links; without it every link on that hostname
                                        // counts.
                                        if (prop.TryGetValue("hash32_url", out phishing_hashs))
                                        {
                                            AddinModule.DebugWriteLine("checkHostHash - Grey listed hostname in cache - hashFullCanonLink:" + hashFullCanonLink.ToString());
                                            foreach (JValue val in JArray.FromObject(phishing_hashs))
                                            {
                                                if (val.Value<uint>() == hashFullCanonLink)
                                                {
                                                    AddinModule.DebugWriteLine("checkHostHash - Phishing URL confirmed with hostname hash " + hostname + " " + hostHash.ToString() + " " + urlHash.ToString() + " " + prop.ToString());
                                                    hostHashMatching = true;
                                                    onPhishingCallback(urlHash);
                                                    break;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            AddinModule.DebugWriteLine("checkHostHash - Phishing URL confirmed with hostname hash " + hostname + " " + hostHash.ToString() + " " + urlHash.ToString() + " " + prop.ToString());
                                            hostHashMatching = true;
                                            onPhishingCallback(urlHash);
                                        }
                                    }

                                    // Stops at the first confirmation; a failure inside one entry
                                    // skips only that entry.
                                    if (hostHashMatching) return;
                                }
                                catch (Exception eLoop)
                                {
                                    if (hostHashMatching) return;
                                    AddinModule.DebugWriteLine("checkHostHash - Exception in loop:" + eLoop.Message + " " + eLoop.StackTrace, true);
                                }
                            }
                        }
                        return;
                    }
                    catch (Exception eCache)
                    {
                        AddinModule.DebugWriteLine("checkHostHash - Exception:" + eCache.Message + " " + eCache.StackTrace, true);
                        return;
                    }
                    finally
                    {
                        // Reports 0 on every exit from the cache branch that did not confirm,
                        // including exceptions.
                        if (!hostHashMatching) onPhishingCallback(0);
                    }
                }

                HttpClient httpClient = new HttpClient();
                httpClient.Timeout = TimeSpan.FromMinutes(2);
                string url = SpamBeeOutlookAddin.Properties.Resources.UrlVerifyPhishing + urlHash.ToString();
                string gadget_id = Settings.Default.GadgetID;
                // Sends the installation's gadget id with the lookup; the hash is appended to the
                // verify URL.
                httpClient.DefaultRequestHeaders.Add("Valbemex-id", gadget_id);

                HttpResponseMessage response = await httpClient.GetAsync(url);
                httpClient.Dispose();
                if ((response.StatusCode == HttpStatusCode.OK) || (response.StatusCode == HttpStatusCode.Accepted))
                {
                    AddinModule.DebugWriteLine("checkHostHash - check hash request success");
                    try
                    {
                        JObject content = JObject.Parse(await response.Content.ReadAsStringAsync());
                        // An empty reply is neither cached nor reported as a hit; it returns
                        // through the finally below, which reports 0.
                        if ((content != null) && (content.Count > 0))
                        {
                            lock (checkHostHashCache)
                            {
                                try
                                {
                                    // Replaces any reply cached by a concurrent check for the same
                                    // hash, since Add throws on a duplicate key.
                                    if (checkHostHashCache.ContainsKey(urlHash))
                                    {
                                        checkHostHashCache.Remove(urlHash);
                                    }
                                    checkHostHashCache.Add(urlHash, content);
                                }
                                catch
                                {
                                }
                            }
                            foreach (JObject prop in (JArray)content.Property("hostname").Value)
                            {
                                if ((uint)prop.Property("hash32_hostname").Value == hostHash)
                                {
                                    JToken phishing_hashs;
                                    if (prop.TryGetValue("hash32_url", out phishing_hashs))
                                    {
                                        AddinModule.DebugWriteLine("checkHostHash - Grey listed hostname - hashFullCanonLink:" + hashFullCanonLink.ToString());
                                        foreach (JValue val in JArray.FromObject(phishing_hashs))
                                        {
                                            AddinModule.DebugWriteLine("checkHostHash - Phishing URL confirmed with hostname hash " + hostname + " " + hostHash.ToString() + " " + urlHash.ToString() + " " + content.ToString());
                                            if (val.Value<uint>() == hashFullCanonLink)
                                            {
                                                hostHashMatching = true;
                                                onPhishingCallback(urlHash);
                                                break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        AddinModule.DebugWriteLine("checkHostHash - Phishing URL confirmed with hostname hash " + hostname + " " + hostHash.ToString() + " " + urlHash.ToString() + " " + content.ToString());
                                        hostHashMatching = true;
                                        onPhishingCallback(urlHash);
                                    }
                                }
                                else
                                {
                                    AddinModule.DebugWriteLine("checkHostHash - Phishing URL NOT CONFIRMED with hostname hash " + hostname + " " + hostHash.ToString() + " " + urlHash.ToString() + " " + content.ToString());
                                }

                                // Stops scanning entries once one has confirmed.
                                if (hostHashMatching) break;
                            }
                        }
                        return;
                    } catch (Exception e)
                    {
                        AddinModule.DebugWriteLine("checkHostHash - Exception after check hash request:" + e.Message + " " + e.StackTrace, true);
                    }
                    finally
                    {
                        response = null;
                        // Also runs after the return above, so a reply that matched nothing
                        // reports 0 exactly when no confirmation was sent.
                        if (!hostHashMatching) onPhishingCallback(0);
                    }
                }
                else
                {
                    AddinModule.DebugWriteLine("checkHostHash - unexpected response :" + response.StatusCode.ToString());
                    onPhishingCallback(0);
                }
            }
            catch (Exception e)
            {
                AddinModule.DebugWriteLine("checkHostHash : Exception calling StopPhishing API :" + e.Message);
                onPhishingCallback(0);
            }
        }

        /// <summary>
        /// Hashes the ASCII bytes of the string with 32-bit xxHash; ASCII encoding turns characters
        /// outside that range into '?'. Returns 0 on failure.
        /// </summary>
        private static uint XXH(string stringForHash)
        {
            try {
                var hashCrypt32 = new XXH32();
                byte[] data = Encoding.ASCII.GetBytes(stringForHash);
                hashCrypt32.Update(data, 0, data.Length);
                return hashCrypt32.Digest();
            } catch (Exception e)
            {
                AddinModule.DebugWriteLine("XXH : Exception :"+e.Message,false);
                return 0;
            }
        }

        /// <summary>
        /// A hash counts as listed when the table has it and the user has not marked it a false
        /// positive.
        /// </summary>
        private static bool isListed(uint hash)
        {
            lock (lockDBMT) return (hashLinkArray.ContainsKey(hash)) && (!hashLinkFalsePositive.Contains(hash));
        }

        /// <summary>
        /// Builds candidate strings from host and path, hashes each and stops at the first listed
        /// one, handing it to checkHostHash, which then calls the callback; it returns true in that
        /// case. When nothing is listed, the host has one label, or an IP host's own candidates all
        /// miss, it calls the callback with 0 and returns false. The callback is nulled after such
        /// a call so the catch block does not call it again.
        /// </summary>
        private static bool CheckHostPathCombination(string hostname, bool ipv4v6Addr, string port, string path, string query, Action<uint> onPhishingCallback)
        {
            AddinModule.DebugWriteLine("CheckHostPathCombination - in - Thread Id : " + Thread.CurrentThread.ManagedThreadId.ToString());
            uint hashCanon;
            try
            {
                path = path.Trim(new[] { ' ' });
                // Remembers a trailing slash so the full path is hashed as written.
                string endBySlash = path!=null && Regex.IsMatch(path, "/$", RegexOptions.IgnoreCase) ? "/" : "";
                jsArray hostnames = new jsArray(hostname.Split('.'));
                
                if (hostnames.Length <= 1){
                    onPhishingCallback(0);
                    onPhishingCallback = null;
                    return false;
                }

                // A non-empty port becomes ":8080"-style text; checkURL passes an empty string for
                // default ports.
                port = port != null && port.Length > 0 ? ":" + port : "";

                uint hashFullCanonLink = XXH(Regex.Replace(hostname, "^www\\.", "", RegexOptions.IgnoreCase) + port + path + query);

                // Host candidates drop the leftmost label until two remain, e.g. a.b.example.com,
                // b.example.com, example.com; hosts with more than five labels are cut to their
                // last five after the first pass.
                while (hostnames.Length > 1)
                {
                    string h = hostnames.Join(".");
                    
                    // With a query string (which includes its leading ?) the exact host + port +
                    // path + query is tried first for each host.
                    if (query.Length > 0) {
                        hashCanon = XXH(h + port + path + query);
                        if (isListed(hashCanon))
                        {
                            AddinModule.DebugWriteLine("Hash for " + h + port + path + query + " = " + hashCanon.ToString());
                            checkHostHash(hostname, hashCanon, hashFullCanonLink, onPhishingCallback);
                            return true;
                        }
                    }

                    // Path segments without the empty entries from leading and trailing slashes,
                    // e.g. /x/y/ gives [x, y].
                    jsArray pathnames = new jsArray(path.Split('/'));
                    if (pathnames.First().Length == 0) pathnames.Shift();
                    if (pathnames.Last().Length == 0) pathnames.Pop();
                    while (pathnames.Count >= 0)
                    {
                        // Path candidates for /x/y: /x/y (as written), /x/, then /. For longer
                        // paths the first cut keeps three segments: /a/b/c/d/e tries /a/b/c/d/e,
                        // /a/b/c/, /a/b/, /a/, /. Each shortened prefix ends in a slash.
                        string p = "/" + pathnames.Join('/');
                        if (p.Length == path.Length)
                        {
                            p += endBySlash;
                        }
                        else
                        {
                            p += "/";
                        }

                        // An empty join gives //, which this collapses to the root /.
                        if (Regex.IsMatch(p, "^/*$", RegexOptions.ECMAScript)) { 
                            p = "/";
                        }

                        hashCanon = XXH(h + port + p);

                        if (isListed(hashCanon))
                        {
                            // The host passed on is the candidate h, while the query branch above
                            // passes the full hostname.
                            checkHostHash(h, hashCanon, hashFullCanonLink, onPhishingCallback);
                            AddinModule.DebugWriteLine("URL : " + h + port + p + " hashFullCanonLink=" + hashFullCanonLink + " , hashCanonLink=" + hashCanon.ToString() + " probably phishing");
                            return true;
                        }
                        else
                        {
                            AddinModule.DebugWriteLine("URL : " + h + port + p + " hashFullCanonLink=" + hashFullCanonLink + " , hashCanonLink=" + hashCanon.ToString() + " not phishing");
                        }

                        // The root candidate / is the last one tried for this host.
                        if (pathnames.Count == 0) break;

                        if (pathnames.Count > 3)
                        {
                            pathnames.Splice(3, -1);

                        }
                        else
                        {
                            pathnames.Pop();
                        }
                    }

                    // checkURL sets this flag only for IPv4 hosts; such a host has no parent names
                    // to try, so the search ends after its own path candidates.
                    if (ipv4v6Addr)
                    {
                        onPhishingCallback(0);
                        onPhishingCallback = null;
                        return false;
                    }


                    if (hostnames.Length > 5)
                    {
                        // Splice(-5) returns the last five labels, e.g. a.b.c.d.e.f.com becomes
                        // c.d.e.f.com.
                        hostnames = hostnames.Splice(-(5));
                    } else
                    {
                        hostnames.Shift();
                    }
                }

                onPhishingCallback(0);
                onPhishingCallback = null;
                return false;
            }
            catch (Exception e)
            {
                AddinModule.DebugWriteLine("CheckHostPathCombination - Exception:" + e.Message + " Trace:" + e.StackTrace, true);
                if (onPhishingCallback != null) onPhishingCallback(0);
                return false;
            }
        }

        /// <summary>
        /// Parses one link and passes http or https links to CheckHostPathCombination; other
        /// schemes report 0. callbacked starts true so a parse failure, such as new Uri rejecting
        /// the string, still reports 0, and it is cleared before any path that reports on its own
        /// so the catch cannot report twice.
        /// </summary>
        internal static void checkURL(string uriASstring, Action<uint> onPhishingCallback)
        {
            bool callbacked = true;
            try
            {
                uriASstring = uriASstring.Trim();
                uriASstring = uriASstring.Trim(">".ToCharArray());
                AddinModule.DebugWriteLine("checkURL - in - Thread Id : " + Thread.CurrentThread.ManagedThreadId.ToString() + " Check:" + uriASstring);
                Uri uri = new Uri(uriASstring);
                if (uri != null)
                {
                    if (Regex.IsMatch(uri.Scheme, "^https?", RegexOptions.IgnoreCase))
                    {
                        var host = uri.Host;
                        bool isIpv4addr = (uri.HostNameType == UriHostNameType.IPv4);


                        var port = uri.Port > 0 ? uri.Port.ToString() : "";
                        if (uri.IsDefaultPort)
                        {
                            port = "";
                        }
                        var path = uri.AbsolutePath;
                        var query = uri.Query;
                        callbacked = false;
                        CheckHostPathCombination(host, isIpv4addr, port, path, query, onPhishingCallback);
                    }
                    else
                    {
                        callbacked = false;
                        onPhishingCallback(0);
                    }
                }
                else
                {
                    callbacked = false;
                    onPhishingCallback(0);
                }
            } catch (Exception e) {
                AddinModule.DebugWriteLine("checkURL - Got Exception " + e.Message, true);
                if (callbacked) onPhishingCallback(0);
            }
        }

        /// <summary>
        /// Checks a set of links concurrently and returns a task that is started only when every
        /// link has reported. The task calls onPhishingCallback with the links judged phishing and
        /// returns the same set. lastPhishingUris and lastPhishingHash are reset for each non-empty
        /// batch, so FalsePositive refers to the latest one.
        /// </summary>
        internal static Task<HashSet<string>> checkURLs(HashSet<string> uriStringArray, Action<HashSet<string>> onPhishingCallback)
        {
            HashSet<string> phishingUris = new HashSet<string>();
            phishingUris.Clear();
            Task<HashSet<string>> t = new Task<HashSet<string>>(() =>
            {
                onPhishingCallback(phishingUris);
                return phishingUris;
            });

            AddinModule.DebugWriteLine("checkURLs - in - Thread Id : " + Thread.CurrentThread.ManagedThreadId.ToString());
            // With no links the task is started at once and reports an empty set; the previous
            // results for FalsePositive are kept.
            if (uriStringArray.Count == 0)
            {
                t.Start();
                return t;
            }
            
            lastPhishingUris.Clear();
            lastPhishingHash.Clear();

            bool phishingDetected = false;

            int expecting = uriStringArray.Count;
            // the result task starts once every link has been checked, failed or been skipped
            void linkDone()
            {
                // Interlocked keeps the count right when callbacks arrive on several threads; the
                // call that reaches 0, e.g. the third of three links, starts the task, and the
                // count is then parked at -1.
                if (Interlocked.Decrement(ref expecting) == 0)
                {
                    expecting = -1;
                    t.Start();
                }
            }

            // Iterates over a snapshot list, since URLsChecker's result callback clears and
            // refills the same set.
            foreach(string uriString in uriStringArray.ToList())
            {
                try {
                    string inspectedUri = Regex.Replace(uriString, "^https://.*?\\.safelinks\\.protection\\.outlook\\.com/\\?url=", "", RegexOptions.IgnoreCase | RegexOptions.ECMAScript);
                    if (Regex.IsMatch(uriString, "^https://.*?\\.safelinks\\.protection\\.outlook\\.com/\\?url=")){
                        inspectedUri=Regex.Replace(inspectedUri, "(&amp;|&)data=.*", "");
                    }

                    // If decoding yields nothing, the undecoded text is kept.
                    string decodedUri = WebUtility.UrlDecode(inspectedUri);
                    if (decodedUri != null && decodedUri.Length>0)
                    {
                        inspectedUri = decodedUri;
                        decodedUri = null;
                    }

                    if (inspectedUri.Length > 0)
                    {
                        stopPhishing.checkURL(
                            inspectedUri,
                            new Action<uint>((hash) => {
                                // A non-zero hash is a confirmed hit; the lock covers adds from
                                // callbacks that can run on different threads after
                                // checkHostHash's network call.
                                if (hash != 0)
                                {
                                    phishingDetected = true;
                                    lock (phishingUris)
                                    {
                                        phishingUris.Add(inspectedUri);
                                        lastPhishingUris.Add(inspectedUri);
                                        lastPhishingHash.Add(hash);
                                    }
                                    AddinModule.DebugWriteLine("checkURLs - PHISHING DETECTED - URL : " + inspectedUri);
                                }
                                // Every callback, hit or not, counts its link as done.
                                linkDone();
                                return;
                            })
                        );
                    }
                    else
                    {
                        linkDone();
                    }
                } catch (Exception e)
                {
                    AddinModule.DebugWriteLine("checkURLs - Got Exception " + e.Message + " " + e.StackTrace,true);
                    // A link that throws before being checked still counts as done, so the task is
                    // not left waiting for it.
                    linkDone();
                }
            }            

            return t;
        }

        /// <summary>
        /// Payload of OnReportUpdate: the JSON object from a reportstatus message.
        /// </summary>
        internal class onReportUpdateEventArgs : EventArgs
        {
            public JObject update;
        }

        /// <summary>
        /// Payload for OnPhishingDetected, carrying the matched hash.
        /// </summary>
        internal class onPhishingEventArgs : EventArgs
        {
            public uint hash;
        }

        /// <summary>
        /// Class implementing asynchronous function under delegate for anonymous access
        /// </summary>
        internal class AsyncURLChecker
        {
            public delegate void AsyncMethodCheckURLs(HashSet<string> urls);

            //This method is Asynchronised...but wait till to get executed.
            internal void URLsChecker(HashSet<string> urls)
            {
                // Filters urls in place: on return it holds only the links judged phishing, or is
                // empty when the feature is off, the tables are empty, the check throws or no
                // result arrives within 20 seconds.
                if (!Settings.Default.stopPhishing) return;
                bool timeout = true;
                AddinModule.DebugWriteLine("URLsChecker - thread id:" + Thread.CurrentThread.ManagedThreadId.ToString());
                // Without loaded tables no link can be listed, so the set is emptied and the check
                // skipped.
                if ((stopPhishing.hashLinkArray == null) || (stopPhishing.hashLinkArray.Count == 0) || (stopPhishing.hashLinkById == null) || (stopPhishing.hashLinkById.Count == 0))
                {
                    AddinModule.DebugWriteLine("URLsChecker - DB is not initialized");
                    urls.Clear();
                    return;
                }

                try
                {
                    Task t = stopPhishing.checkURLs(urls,
                        new Action<HashSet<string>>((phishingURLs) =>
                        {
                            // Cleared when the result arrives, telling the code after Wait that
                            // the set was refilled rather than timed out.
                            timeout = false;
                            AddinModule.DebugWriteLine("URLsChecker - got result - thread id:" + Thread.CurrentThread.ManagedThreadId.ToString());
                            urls.Clear();
                            urls.UnionWith(phishingURLs);
                            phishingURLs = null;
                            return;
                        })
                    );
                    // The task is started only by the last link's callback; Wait blocks until it
                    // completes or 20 seconds pass, whichever comes first.
                    t.Wait(20000);
                    if (timeout)
                    {
                        urls.Clear();
                        AddinModule.DebugWriteLine("URLsChecker - Got Timeout checking URLs");
                        //timeout protection
                    }
                }
                catch (Exception e)
                {
                    AddinModule.DebugWriteLine("URLsChecker - Exception:" + e.Message);
                    urls.Clear();
                }
                AddinModule.DebugWriteLine("URLsChecker - thread id:" + Thread.CurrentThread.ManagedThreadId.ToString() + " - finished");
                return;
            }
        }

        /// <summary>
        /// Undoes the latest hits at the user's request in the background: the last checked mail's
        /// cached verdict becomes false, each hit hash and its ids leave both tables and join
        /// hashLinkFalsePositive, the file is saved, and the links and hashes are posted as JSON
        /// with falsePositiveEmail true. It returns immediately, and does nothing when the last
        /// batch found no phishing.
        /// </summary>
        internal static void FalsePositive()
        {
            if (lastPhishingUris.Count == 0) return;

            Task.Run(new Func<Task>(async () => {
                try {

                    if (lastMailIdChecked != null)
                    {
                        lock (checkedMailIds)
                        {
                            // Stores a fresh not-phishing verdict, so AlreadyChecked returns false
                            // for this mail for the next 120 seconds.
                            checkedMailIds[lastMailIdChecked] = new cachedCheck(false);
                        }
                        lastMailIdChecked = null;
                    }

                    lock (lockDBMT)
                    {
                        foreach(uint phishingHash in lastPhishingHash)
                        {
                            uint[] ids;
                            if(hashLinkArray.TryGetValue(phishingHash, out ids))
                            {
                                if (ids.Length > 0)
                                {
                                    AddinModule.DebugWriteLine("FalsePositive - will remove hashes from hashLinkById, number is " + ids.Length);
                                    foreach(uint id in ids)
                                    {
                                        hashLinkById.Remove(id);
                                    }
                                } else
                                {
                                    AddinModule.DebugWriteLine("FalsePositive - no ids found for hash " + phishingHash.ToString());
                                }
                                hashLinkArray.Remove(phishingHash);
                                // Keeps isListed false for this hash even if a later update lists
                                // it again.
                                hashLinkFalsePositive.Add(phishingHash);
                            }
                            else
                            {
                                AddinModule.DebugWriteLine("FalsePositive - hash not found in hashLinkArray :" + phishingHash.ToString());
                            }
                            // Rewrites the file after each hash; latestTimeStamp is passed
                            // unchanged.
                            saveDB(latestTimeStamp);
                        }
                    }

                    var jsonContent = new JObject();
                    var phishings = new JArray(lastPhishingUris);
                    jsonContent.Add("phishingLinks", phishings);
                    phishings = new JArray(lastPhishingHash);
                    jsonContent.Add("phishingHashes", phishings);
                    jsonContent.Add("falsePositiveEmail", true);

                    HttpClient httpClient = new HttpClient();
                    httpClient.Timeout = TimeSpan.FromMinutes(2);
                    HttpContent http_content = new StringContent(jsonContent.ToString(),
                                            Encoding.UTF8,
                                            "application/json");
                    // The x-user-agent header names the add-in and the host application's product
                    // name and version.
                    String userAgent = "Plugin Outlook - Version " + AddinModule.CurrentInstance.AddinName + 
                                    " Webmail none - " + System.Windows.Forms.Application.ProductName + " v" + System.Windows.Forms.Application.ProductVersion;
                    httpClient.DefaultRequestHeaders.Add("x-user-agent", userAgent);

                    AddinModule.DebugWriteLine("FalsePositive - request content : " + jsonContent.ToString());

                    try
                    {
                        HttpResponseMessage response = await httpClient.PostAsync(
                            SpamBeeOutlookAddin.Properties.Resources.UrlFalsePositive, http_content);
                        if ((response.StatusCode == HttpStatusCode.Accepted) ||
                            ((response.StatusCode == HttpStatusCode.OK)))
                        {
                            AddinModule.DebugWriteLine("FalsePositive - request success");
                        }
                        else
                        {
                            AddinModule.DebugWriteLine("FalsePositive - request error :" + response.StatusCode.ToString());
                        }
                    } catch (Exception e)
                    {
                        AddinModule.DebugWriteLine("FalsePositive - Exception:" + e.Message + " " + e.StackTrace, true);
                    }
                } catch (Exception e)
                {
                    AddinModule.DebugWriteLine("FalsePositive - Exception:" + e.Message + " Trace:" + e.StackTrace, true);
                    return;
                }
            }));
        }

        /// <summary>
        /// A linked list with JavaScript-style Pop, Shift, Join and Splice, used to peel labels off
        /// hostnames and segments off paths. Count and Length return the same value.
        /// </summary>
        internal class jsArray
        {
            LinkedList<String> t;
            internal int Count
            {
                get
                {
                    return t.Count;
                }
            }
            internal int Length
            {
                get
                {
                    return t.Count;
                }
            }
            internal jsArray(String[] s)
            {
                t = new LinkedList<string>(s);
            }
            /// <summary>
            /// Removes and returns the last element, or null when empty.
            /// </summary>
            internal String Pop()
            {
                if (t == null || t.Count == 0)
                    return null;

                string result = t.Last.Value;
                t.RemoveLast();
                return result;
            }
            /// <summary>
            /// Removes and returns the first element, or null when empty.
            /// </summary>
            internal String Shift()
            {
                if (t == null || t.Count == 0)
                    return null;

                string result = t.First.Value;
                t.RemoveFirst();
                return result;
            }
            /// <summary>
            /// Returns null for an index at or past the end instead of throwing.
            /// </summary>
            internal String ElementAt(int index)
            {
                if ((t == null) || index + 1 > t.Count)
                    return null;
                return t.ElementAt(index);
            }
            internal String First()
            {
                if (t == null || t.Count == 0)
                    return null;

                return t.First();
            }
            internal String Last()
            {
                if (t == null || t.Count == 0)
                    return null;

                return t.Last();
            }
            /// <summary>
            /// Joins the elements with the separator, e.g. [a, b] with "." gives "a.b"; an empty
            /// list gives "".
            /// </summary>
            internal String Join(String c)
            {
                if (t == null)
                    return "";

                return String.Join(c, t);
            }
            internal String Join(Char c)
            {
                if (t == null)
                    return "";

                return String.Join(c.ToString(), t);
            }
            /// <summary>
            /// Removes nbElement elements from start and returns them as a new jsArray; -1 means up
            /// to the end and a negative start counts back from the end. Examples: on [a, b, c, d,
            /// e], Splice(3) returns [d, e] and leaves [a, b, c]; Splice(-2) returns [d, e] as
            /// well.
            /// </summary>
            internal jsArray Splice(Int32 start, Int32 nbElement = -1)
            {
                if (t == null)
                    return new jsArray(new string[] { });

                if (nbElement == -1)
                    nbElement = t.Count;

                if (start < 0)
                    start = t.Count + start;

                // Clamps the count so the range never runs past the end.
                if (start + nbElement > t.Count)
                    nbElement = t.Count - start;

                // The removed elements are copied out before the list is changed.
                string[] result = new ArraySegment<string>(t.ToArray(), start, nbElement).ToArray();

                for (int i = 0; i < nbElement; i++)
                {
                    if (start < t.Count)
                        t.Remove(t.ElementAt(start));
                }

                return new jsArray(result);
            }
        }

    }
}
