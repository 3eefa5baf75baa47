/*
 * Queues Steam leaderboard work (finding a board, downloading a page of entries, uploading a
 * score) and runs it one request at a time. SteamLeaderboard.Update sends the head of the request
 * list to Steam when nothing is in flight. The callbacks subscribed in Start clear the in-progress
 * flag and remove that head, so each one treats requests[0] as the request it answers.
 * SteamLeaderboardDatas caches each found board's handle, a 1-based rank window and its entries;
 * prev and next shift that window by DEFAULT_RANGE and queue a new download through the static
 * instance.
 */
using UnityEngine;
using ManagedSteam;
using System;
using ManagedSteam.CallbackStructures;
using ManagedSteam.SteamTypes;
using System.Collections.Generic;
using Transcripted.steam;

namespace Transcripted.steam
{
    /// <summary>
    /// One queued item. leaderboardName is set for every type, score only for UPDATE_SCORE, and
    /// dataRequestType, start, end and callback only for DOWNLOAD_ENTRIES.
    /// </summary>
    class SteamLeaderboardRequest
    {
        public ELeaderboardRequest type;//the type of request information that was activaed the function
        public int score;
        public string leaderboardName;
        public LeaderboardDataRequest dataRequestType;
        private int _start;
        public int start
        {
            get { return _start; }
            // Outside AroundUser, where Steam reads start and end as offsets around the user, a
            // value below 1 is logged and ignored. _start then keeps its previous value, which is
            // 0 on a fresh request.
            set 
            {
                if (dataRequestType != LeaderboardDataRequest.AroundUser)
                {
                    if (value < 1)
                    {
                        Debug.LogError("Start value can't be < 1 for " + dataRequestType + "!");
                        return;
                    }
                }

                _start = value; 
            }
        }
        /// <summary>
        /// Invoked at most once, by the download callback, which then sets it to null.
        /// </summary>
        public OnReceiveScoresCallback callback;
        public int end;
    }//class SteamLeaderboardRequest

    /// <summary>
    /// Cache for one leaderboard, keyed by name in SteamLeaderboard.leaderboards; currentStart and
    /// currentEnd are the 1-based inclusive ranks of the visible page.
    /// </summary>
    public class SteamLeaderboardDatas
    {
        public const int DEFAULT_RANGE = 10;
        public string name;
        public LeaderboardHandle leaderBoard;

        private LeaderboardEntry[] _leaderBoardEntries;
        private LeaderboardEntry[] _friendsEntries;
        public LeaderboardEntry[] leaderBoardEntries
        {
            get { return _leaderBoardEntries; }
            // For Friends the whole downloaded list is kept in _friendsEntries and only the
            // current page is copied out. With 23 friends and a window of 21..30, the slice length
            // is min(23, 10) = 10. Since 21 + 9 > 23, the window becomes max(1, 14) = 14 to
            // min(23, 23) = 23, and friends 14 to 23 are copied. The slice length is taken from
            // the window as it stood before this adjustment.
            set 
            {
                if (dataRequestType == LeaderboardDataRequest.Friends)
                {
                    _friendsEntries = value;
                    _leaderBoardEntries = new LeaderboardEntry[Math.Min(_friendsEntries.Length, currentEnd - currentStart + 1)];
                    if(currentStart + DEFAULT_RANGE - 1 > _friendsEntries.Length)
                    {
                        currentStart = Math.Max(1, _friendsEntries.Length - DEFAULT_RANGE + 1);
                        currentEnd = Math.Min(currentStart + DEFAULT_RANGE - 1, _friendsEntries.Length);
                    }
                    for (int i = currentStart; i < currentStart + _leaderBoardEntries.Length; i++)
                    {
                        _leaderBoardEntries[i - currentStart] = _friendsEntries[i - 1];
                    }
                }
                else
                {
                    // Every other type stores the downloaded page as it came.
                    _leaderBoardEntries = value;
                }
            }
        }

        public int entries_total
        {
            get 
            {
                // The Friends total comes from the cached list; other types ask Steam for the
                // board's entry count on each read.
                if (dataRequestType == LeaderboardDataRequest.Friends)
                {
                    return _friendsEntries.Length;
                }

                return SteamManager.SteamInterface.Stats.GetLeaderboardEntryCount(leaderBoard);
            }
        }

        /// <summary>
        /// Set by Update when a download is dispatched, switched to Global by the download callback
        /// after an AroundUser page, and read by prev and next.
        /// </summary>
        public LeaderboardDataRequest dataRequestType;
        public int currentStart;
        public int currentEnd;

        /// <summary>
        /// Moves the window back one page and queues a download for it. The result arrives later
        /// through the download callback, which passes this object to p_callback. Nothing happens
        /// before the first download or on the first page.
        /// </summary>
        public void prev(OnReceiveScoresCallback p_callback = null)
        {
            //guard
            {
                if (leaderBoardEntries == null)
                {
                    return;
                }

                if (currentStart == 1)
                {
                    return;
                }
            }
            //update data
            switch (dataRequestType)
            {
                case LeaderboardDataRequest.Global:
                    {
                        // A window of 15..24 becomes 5..14; one starting at 8 snaps to 1..10.
                        if (currentStart > DEFAULT_RANGE)
                        {
                            currentStart -= DEFAULT_RANGE;
                            currentEnd -= DEFAULT_RANGE;
                        }
                        else
                        {
                            currentStart = 1;
                            currentEnd = DEFAULT_RANGE;
                        }
                    }
                    break;
                case LeaderboardDataRequest.AroundUser:
                    {
                        // An AroundUser page is turned into a Global one, and the first cached
                        // entry's rank decides between stepping back and snapping to 1..10.
                        dataRequestType = LeaderboardDataRequest.Global;
                        if (leaderBoardEntries[0].Rank > DEFAULT_RANGE)
                        {
                            currentStart -= DEFAULT_RANGE;
                            currentEnd -= DEFAULT_RANGE;
                        }
                        else
                        {
                            currentStart = 1;
                            currentEnd = DEFAULT_RANGE;
                        }
                    }
                    break;
                case LeaderboardDataRequest.Friends:
                    {
                        if (currentStart > DEFAULT_RANGE)
                        {
                            currentStart -= DEFAULT_RANGE;
                            currentEnd -= DEFAULT_RANGE;
                        }
                        else
                        {
                            currentStart = 1;
                            currentEnd = DEFAULT_RANGE;
                        }
                    }
                    break;
            }
            //call next get data
            SteamLeaderboard.instance.GetScores(name, dataRequestType, currentStart, currentEnd, p_callback);
        }

        /// <summary>
        /// Moves the window forward one page and queues the download, stopping once the window
        /// already ends at entries_total.
        /// </summary>
        public void next(OnReceiveScoresCallback p_callback = null)
        {
            //guard
            {
                if (leaderBoardEntries == null)
                {
                    return;
                }
                if (currentEnd == entries_total)
                {
                    return;
                }
            }
            //update data
            switch (dataRequestType)
            {
                case LeaderboardDataRequest.Global:
                    {
                        // With 23 entries, 1..10 becomes 11..20. Since 20 + 10 > 23, the next page
                        // is the last full one, 14..23, after which the guard above stops further
                        // calls.
                        if (currentEnd + DEFAULT_RANGE <= entries_total)
                        {
                            currentStart += DEFAULT_RANGE;
                            currentEnd += DEFAULT_RANGE;
                        }
                        else
                        {
                            currentStart = entries_total - DEFAULT_RANGE + 1;
                            currentEnd = entries_total;
                        }
                    }
                    break;
                case LeaderboardDataRequest.AroundUser:
                    {
                        // An AroundUser page is turned into a Global one, and the last cached
                        // entry's rank, compared with entries_total, picks between the two
                        // windows.
                        dataRequestType = LeaderboardDataRequest.Global;
                        if (leaderBoardEntries[leaderBoardEntries.Length - 1].Rank <= entries_total)
                        {
                            currentStart -= DEFAULT_RANGE;
                            currentEnd -= DEFAULT_RANGE;
                        }
                        else
                        {
                            currentStart = entries_total - DEFAULT_RANGE + 1;
                            currentEnd = entries_total;
                        }
                    }
                    break;
                case LeaderboardDataRequest.Friends:
                    {
                        if (currentEnd + DEFAULT_RANGE <= entries_total)
                        {
                            currentStart += DEFAULT_RANGE;
                            currentEnd += DEFAULT_RANGE;
                        }
                        else
                        {
                            currentStart = entries_total - DEFAULT_RANGE + 1;
                            currentEnd = entries_total;
                        }
                    }
                    break;
            }

            SteamLeaderboard.instance.GetScores(name, dataRequestType, currentStart, currentEnd, p_callback);
        }

        /// <summary>
        /// Returns the 1-based position of the entry's user in the cached friends list, such as 3
        /// for the third friend, or -1 when the user is not there.
        /// </summary>
        public int getFriendRank(LeaderboardEntry searched_entry)
        {
            int index = 1;
            foreach (var friendsEntry in _friendsEntries)
            {
                if (friendsEntry.User == searched_entry.User)
                {
                    return index;
                }
                index++;
            }
            return -1;
        }

        public void dump() 
        {
            // Debug output of the board name, request type and window.
            Debug.Log("Name : " + name + "\n" + 
                        "dataRequestType : " + dataRequestType + "\n" +
                        "currentStart : " + currentStart + "\n" +
                        "currentEnd : " + currentEnd);
        }
    }//SteamLeaderboardDatas

    /// <summary>
    /// Unity component that owns the request list and the leaderboard cache. Start assigns instance
    /// only after its login and stats checks pass.
    /// </summary>
    class SteamLeaderboard : MonoBehaviour
    {
        public static SteamLeaderboard instance;
        /// <summary>
        /// Holds only boards whose find succeeded; a repeat find refreshes the stored handle.
        /// </summary>
        public Dictionary<string, SteamLeaderboardDatas> leaderboards;

        /// <summary>
        /// A first-in, first-out queue: Update dispatches index 0 and the callbacks remove it.
        /// </summary>
        List<SteamLeaderboardRequest> requests;
        /// <summary>
        /// True from dispatch in Update until a callback fires or Update drops the head.
        /// </summary>
        private bool isRequestInProgress;

        /// <summary>
        /// Parses the debug text field; non-numeric text makes int.Parse throw FormatException.
        /// </summary>
        private int score { get { return int.Parse(scoreTxt); } }
        private string scoreTxt = "0";
        private string leaderboardName = "Challenge_1";

        // Use this for initialization
        void Start () {

            //init guard
            if ((SteamManager.SteamInterface == null) || !SteamManager.SteamInterface.User.IsLoggedOn())
                return;

            var stats = SteamManager.SteamInterface.Stats;
            if (stats == null)
                return;
            // Events are subscribed and the collections created only past these checks; otherwise
            // leaderboards and requests stay null.
            stats.LeaderboardFindResult += LeaderboardFindResult;
            stats.LeaderboardScoreUploaded += LeaderboardUploadScoreMethod;
            stats.LeaderboardScoresDownloaded += LeaderboardScoresDownloaded;

            leaderboards = new Dictionary<string, SteamLeaderboardDatas>();
            requests = new List<SteamLeaderboardRequest>();

            instance = this;

            //at start always find the leaderboard of this level
            FindLeaderboard("GlobalChallengeScores");
        }

        /// <summary>
        /// Only queues the find; Update sends it to Steam when it reaches the head.
        /// </summary>
        private void FindLeaderboard(string p_leaderBoardName)
        {
            SteamLeaderboardRequest leaderBoardRequest = new SteamLeaderboardRequest();
            leaderBoardRequest.type = ELeaderboardRequest.FIND_LEADERBOARD;
            leaderBoardRequest.leaderboardName = p_leaderBoardName;
            requests.Add(leaderBoardRequest);
        }

        private void LeaderboardFindResult(LeaderboardFindResult value, bool bIOFailure)
        {
            if(Debug.isDebugBuild)
            {
                Debug.Log("LeaderboardFindResult");
            }

            // Cleared before the failure check so Update can dispatch again.
            isRequestInProgress = false;

            // On IO failure the method returns before removing the head, so Update sends the same
            // request again on a later frame.
            if (bIOFailure) 
            {
                Debug.Log("bIOFailure!");
                return;
            }

            //if LeaderboardFindResult.LeaderboardFound > 0 then we're golden
            if(value.LeaderboardFound > 0)
            {
                // The head of the queue is taken to be the find request being answered.
                if( ! leaderboards.ContainsKey(requests[0].leaderboardName))
                {
                    leaderboards.Add(requests[0].leaderboardName, new SteamLeaderboardDatas());
                }
                leaderboards[requests[0].leaderboardName].name = requests[0].leaderboardName;
                leaderboards[requests[0].leaderboardName].leaderBoard = value.Leaderboard;
                
                //if LeaderboardFindResult.LeaderboardFound is <= 0 then we couldn't find/create the leaderboard.
            }
            // The head is dropped whether or not a board was found. With no entry in leaderboards,
            // Update discards later downloads or uploads for that name.
            if (requests.Count > 0)
            {
                requests.RemoveAt(0);
            }
        }// LeaderboardFindResult

        private void LeaderboardUploadScoreMethod(LeaderboardScoreUploaded value, bool bIOFailure)
        {
            isRequestInProgress = false;
            
            // As in the find callback, a failure leaves the head queued for another attempt.
            if (bIOFailure)
            {
                Debug.Log("bIOFailure!");
                return;
            }

            // Only logs; the cached entries are not refreshed after an upload.
            if (value.Success > 0) // if LeaderboardScoreUploaded.Success > 0 then we're golden
            {
                if(Debug.isDebugBuild)
                {
                    Debug.Log("Leaderboard  score sent!");
                    Debug.Log("rank new : " + value.RankNew);
                    Debug.Log("rank prev : " + value.RankPrevious);
                    Debug.Log("score : " + value.Score);
                }
            }
            else //if LeaderboardScoreUploaded.Success is <= 0 then we couldn't save the score!
            {
                Debug.Log("Leaderboard score NOT sent");
            }

            if (requests.Count > 0)
            {
                requests.RemoveAt(0);
            }
        }// LeaderboardUploadScoreMethod

        private void LeaderboardScoresDownloaded(LeaderboardScoresDownloaded value, bool bIOFailure)
        {
            if (Debug.isDebugBuild)
            {
                Debug.Log("LeaderboardScoresDownloaded");
            }

            isRequestInProgress = false;

            // A failure leaves the head queued, so the download is sent again and any callback
            // stays attached.
            if (bIOFailure)
            {
                Debug.Log("bIOFailure!");
                return;
            }

            // The head's name is present in leaderboards because Update dispatches a download only
            // when it is.
            SteamLeaderboardDatas currentVisibleLeaderboardDatas = leaderboards[requests[0].leaderboardName];
            if (value.EntryCount > 0)
            {
                LeaderboardEntriesHandle entries = value.Entries;
                IStats instanceStats = SteamManager.SteamInterface.Stats;

                //gets data to instanciate entries.
                LeaderboardEntry entry;
                var tmp_leaderBoardEntries = new LeaderboardEntry[value.EntryCount]; 
                for (int i = 0; i < value.EntryCount; i++)
                {
                    // An entry that cannot be read is logged and left as the default value in its
                    // slot.
                    if (instanceStats.GetDownloadedLeaderboardEntry(entries, i, out entry, new int[1]))
                    {
                        tmp_leaderBoardEntries[i] = entry; //we get their datas
                    }
                    else
                    {
                        Debug.LogWarning("Entry[" + i + "] can't be retrieved");
                    }
                }

                // Goes through the leaderBoardEntries setter, which slices Friends pages.
                currentVisibleLeaderboardDatas.leaderBoardEntries = tmp_leaderBoardEntries;

            }
            else //guard
            {
                Debug.Log("No entries found !");
                currentVisibleLeaderboardDatas.leaderBoardEntries = new LeaderboardEntry[0];
            }
            // AroundUser results become a Global window that starts at the first returned rank, so
            // a first rank of 42 gives 42..51 and prev and next page from there. With no entries
            // the window is set to 0..9.
            if(currentVisibleLeaderboardDatas.dataRequestType == LeaderboardDataRequest.AroundUser)
            {
                currentVisibleLeaderboardDatas.dataRequestType = LeaderboardDataRequest.Global;
                if(currentVisibleLeaderboardDatas.leaderBoardEntries.Length > 0)
                {
                    currentVisibleLeaderboardDatas.currentStart = currentVisibleLeaderboardDatas.leaderBoardEntries[0].Rank;
                    currentVisibleLeaderboardDatas.currentEnd = currentVisibleLeaderboardDatas.leaderBoardEntries[0].Rank + SteamLeaderboardDatas.DEFAULT_RANGE - 1;
                }
                else
                {
                    currentVisibleLeaderboardDatas.currentStart = 0;
                    currentVisibleLeaderboardDatas.currentEnd = 9;
                }
            }

            // The callback runs once with the updated cache and is then cleared, so it cannot fire
            // again for this request.
            if(requests[0].callback != null)
            {
                requests[0].callback(currentVisibleLeaderboardDatas);
                requests[0].callback = null;
            }

            if (requests.Count > 0)
            {
                requests.RemoveAt(0);
            }
        }// LeaderboardScoresDownloaded

        /// <summary>
        /// Queues a download for ranks start..end. For an unknown name a find is queued first, so
        /// it reaches Steam before the download and the handle exists when the download is
        /// dispatched. A Friends request with start below 1 is not queued, though the find may
        /// already be.
        /// </summary>
        public void GetScores(string p_name, LeaderboardDataRequest type, int start, int end, OnReceiveScoresCallback p_callback = null)
        {
            if (!leaderboards.ContainsKey(p_name))
                FindLeaderboard(p_name);

            if (type == LeaderboardDataRequest.Friends)
            {
                if (start < 1)
                {
                    return;
                }
            }

            SteamLeaderboardRequest leaderBoardRequest = new SteamLeaderboardRequest();
            leaderBoardRequest.type = ELeaderboardRequest.DOWNLOAD_ENTRIES;
            leaderBoardRequest.dataRequestType = type;
            leaderBoardRequest.leaderboardName = p_name;
            // dataRequestType is assigned first because the start setter checks it; for Global, a
            // start of 0 would be rejected and leave _start at 0.
            leaderBoardRequest.start = start;
            leaderBoardRequest.end = end;
            leaderBoardRequest.callback = p_callback;

            requests.Add(leaderBoardRequest);
        }

        /// <summary>
        /// Queues a score upload, preceded by a find when the board is not yet known.
        /// </summary>
        public void SendScore(string p_name, int p_score)
        {
            if (!leaderboards.ContainsKey(p_name))
                FindLeaderboard(p_name);

            SteamLeaderboardRequest leaderBoardRequest = new SteamLeaderboardRequest();
            leaderBoardRequest.type = ELeaderboardRequest.UPDATE_SCORE;
            leaderBoardRequest.leaderboardName = p_name;
            leaderBoardRequest.score = p_score;
            requests.Add(leaderBoardRequest);
        }

        public bool isDownloadScoreInProgress 
        {
            get
            {
                // True only while a download is the dispatched head of the queue.
                return isRequestInProgress
                    && (requests.Count > 0)
                    && (requests[0].type == ELeaderboardRequest.DOWNLOAD_ENTRIES);
            }
        }

        /// <summary>
        /// should call each request waiting one by one, and dimiss them 
        /// </summary>
        private void Update() {
            //init guard
            if ((SteamManager.SteamInterface == null) || !SteamManager.SteamInterface.User.IsLoggedOn())
                return;

            //if there are request waiting and request not already in progress
            if (requests.Count > 0 && !isRequestInProgress)
            {
                // Set before the dispatch so later frames wait for the callback; the head stays in
                // the list until something removes it.
                isRequestInProgress = true;
                SteamLeaderboardRequest request = requests[0];
                if (Debug.isDebugBuild)
                {
                    Debug.Log("proceeding request : " + request.type + " // on leaderboard : " + request.leaderboardName);
                }

                switch (request.type)
                {
                    case ELeaderboardRequest.FIND_LEADERBOARD:
                        {
                            if (Debug.isDebugBuild)
                            Debug.Log("Finding : " + request.leaderboardName);
                            // The result comes back asynchronously through LeaderboardFindResult.
                            SteamManager.SteamInterface.Stats.FindLeaderboard(request.leaderboardName);
                        }
                        break;

                    case ELeaderboardRequest.DOWNLOAD_ENTRIES:
                        {
                            if (!leaderboards.ContainsKey(request.leaderboardName))
                            {
                                if (Debug.isDebugBuild)
                                {
                                    Debug.Log("No leaderboard : " + request.leaderboardName + " found to use : " + request.type);
                                }
                                // With no handle for the name no call is made, so the head is
                                // dropped and the in-progress flag cleared here.
                                isRequestInProgress = false;
                                requests.RemoveAt(0);
                                break;
                            }

                            //we store start and end to be able to use it as a cached data
                            //cause SteamManager.SteamInterface.Stats.DownloadLeaderboardEntries will 
                            //correct itself the start and end
                            leaderboards[request.leaderboardName].dataRequestType = request.dataRequestType;
                            leaderboards[request.leaderboardName].currentStart = request.start;
                            leaderboards[request.leaderboardName].currentEnd = request.end;

                            // The entries come back asynchronously through
                            // LeaderboardScoresDownloaded.
                            SteamManager.SteamInterface.Stats.DownloadLeaderboardEntries(leaderboards[request.leaderboardName].leaderBoard, request.dataRequestType, request.start, request.end);
                        }
                        break;

                    case ELeaderboardRequest.UPDATE_SCORE:
                        {
                            if (!leaderboards.ContainsKey(request.leaderboardName))
                            {
                                // As for downloads, with no handle the head is dropped and the
                                // flag cleared without calling Steam.
                                isRequestInProgress = false;
                                requests.RemoveAt(0);
                                break;
                            }
                            // KeepBest asks Steam to keep the better of the stored score and the
                            // uploaded one.
                            SteamManager.SteamInterface.Stats.UploadLeaderboardScore(leaderboards[request.leaderboardName].leaderBoard, ManagedSteam.SteamTypes.LeaderboardUploadScoreMethod.KeepBest, request.score, new int[1]);
                        }
                        break;
                    default:
                        break;
                }
            }
        }//end Update

        void OnGUI()
        {
            // The panel is drawn when Main.ROOT is null or debug mode is on.
            if(Main.ROOT != null && (Main.ROOT.debugMode == false))
            {
                return;
            }

            GUI.Label(new Rect(50, 50, 50, 30), "Score : ");
            scoreTxt = GUI.TextField(new Rect(100, 50, 50, 30), scoreTxt);
            leaderboardName = GUI.TextField(new Rect(200, 50, 200, 30), leaderboardName);

            // The send and fetch buttons appear only while no request is in flight; the fetch asks
            // for the first ten friends.
            if (!isRequestInProgress)
            {
                if (GUI.Button(new Rect(50, 100, 200, 30), "SendScore"))
                {
                    SendScore(leaderboardName, score);
                }

                if (GUI.Button(new Rect(50, 150, 200, 30), "Get Scores"))
                {
                    GetScores(leaderboardName, LeaderboardDataRequest.Friends, 1, 10);
                }
            }
            else
            {
                GUI.Label(new Rect(50, 100, 200, 30), "Retrieving LeaderBoard...");
            }
            //display founded leaderboards
            if (leaderboards.Count > 0)
            {
                int index = 0;
                foreach (KeyValuePair<string, SteamLeaderboardDatas> kvp in leaderboards)
                {
                    GUI.Label(new Rect(50, 200 + index * 30, 200, 30), kvp.Key);
                    index++;
                }
            }

            int x, previous_x = 0;
            LeaderboardEntry entry;
            SteamLeaderboardDatas currentVisibleLeaderboardDatas;
            int entryIndex = 0;
            // Each board with entries gets a column 210 pixels wide. For the second board with ten
            // entries, the column starts at x = 230, the rows run from y 450 to 720, and Prev and
            // Next sit at y = 780.
            foreach (KeyValuePair<string, SteamLeaderboardDatas> kvp in leaderboards)
            {
                currentVisibleLeaderboardDatas = kvp.Value;
                if (currentVisibleLeaderboardDatas.leaderBoardEntries != null)
                {
                    for (x = 0; x < currentVisibleLeaderboardDatas.leaderBoardEntries.Length; x++)
                    {
                        entry = currentVisibleLeaderboardDatas.leaderBoardEntries[x];
                        displayEntry(entry, 20 + entryIndex * 210, 450 + x * 30);
                    }

                    if (GUI.Button(new Rect(20 + entryIndex * 210, 480 + x * 30, 50, 30), "Prev"))
                    {
                        // Prev and Next page through this board's cache and queue a download with
                        // no callback.
                        currentVisibleLeaderboardDatas.prev();
                    }

                    if (GUI.Button(new Rect(80 + entryIndex * 210, 480 + x * 30, 50, 30), "Next"))
                    {
                        currentVisibleLeaderboardDatas.next();
                    }
                    entryIndex++;
                }
            }
        }//end OnGUI

        /// <summary>
        /// Shows the rank, the Steam persona name of the entry's user and the score on one line.
        /// </summary>
        private void displayEntry(LeaderboardEntry entry, int p_x, int p_y)
        {
            Rect rect = new Rect(p_x, p_y, 200, 30);
            GUI.Label(rect, "#" + entry.Rank + ": " + SteamManager.SteamInterface.Friends.GetFriendPersonaName(entry.User) + " => " + entry.Score);
        }

    }//class SteamLeaderboard

}
