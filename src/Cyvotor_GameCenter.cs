/*
 * Wraps leaderboard calls for two mobile services. Reporting, showing and reading scores go
 * through Google Play, while the player name, the star score and the sign-in and score-list
 * handlers use Game Center. GameCenterScore is the row type returned to callers. GetStarTopScores
 * returns an empty list until a Google Play connection exists, which Init starts. The static
 * leaderboard fields cache the last leaderboard fetched.
 */
using UnityEngine;
using System.Collections.Generic;

public class Cyvotor_GameCenter
{
    static string iosLevelTopID = "CandyWitch.GameLevelTop";
    static string iosStarTopID = "CandyWitchStarTop";

    static string androidLevelTopID = "YOUR_ANDROID_LEVEL_LEADERBOARD_ID";
    static string androidStarTopID = "YOUR_ANDROID_STAR_LEADERBOARD_ID";

    /// <summary>
    /// On iPhone this returns the Game Center display name; every other platform gets the fixed
    /// text "Android".
    /// </summary>
    public static string playerName
    {
        get
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                return GameCenterManager.Player.DisplayName;
            }
            else
            {
                return "Android";
            }
        }
    }



    /// <summary>
    /// One leaderboard row. avatar and isMe depend on gkPlayer, which the Google Play path here
    /// never sets.
    /// </summary>
    public class GameCenterScore
    {
        public string alias;
        public string playerDisplayName;

        public string playerID;
        public long score;
        public int rank;



        public Texture2D avatar
        {
            get { return m_gkPlayer == null ? null : m_gkPlayer.SmallPhoto; }
        }

        private GK_Player m_gkPlayer;
        public GK_Player gkPlayer
        {
            get { return m_gkPlayer; }
            set { m_gkPlayer = value; }
        }

        public bool isMe
        {
            // A null gkPlayer gives false. Otherwise the row counts as the local player when
            // gkPlayer.Id matches the signed-in Game Center player's Id, or when the display name
            // is exactly "Me".
            get
            {
                if (gkPlayer == null)
                {
                    return false;
                }

                if (GameCenterManager.Player != null && gkPlayer.Id == GameCenterManager.Player.Id)
                {
                    return true;
                }


                if (playerDisplayName == "Me")
                {
                    return true;
                }

                return false;
            }

        }
    }

    public static void Init()
    {
            GooglePlayConnection.Instance.Connect();  
    }
    static GK_Leaderboard gkLeaderboard;
    static GPLeaderBoard gpLeaderboard;


    /// <summary>
    /// Submits the level number itself as the score on the level leaderboard.
    /// </summary>
    public static void ReportGameLevelTop(int levelID)
    {
		ReportScore(levelID, androidLevelTopID);
    }

    public static void ReportStarlTop(int starCount)
    {
        
    }

    /// <summary>
    /// Requests the top 50 all-time global scores, then reads positions 0 to 49 from the
    /// leaderboard object as it stands at that moment. Empty positions return null and are skipped,
    /// so the list may hold fewer than 50 rows. A missing connection or leaderboard gives an empty
    /// list.
    /// </summary>
    public static List<GameCenterScore> GetStarTopScores()
    {
        if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
        {
            gpLeaderboard = GooglePlayManager.Instance.GetLeaderBoard(androidStarTopID);
            if (gpLeaderboard != null)
            {
                GooglePlayManager.Instance.LoadTopScores(androidStarTopID, GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL, 50);

                List<GameCenterScore> list = new List<GameCenterScore>();
                for (int i = 0; i < 50; i++)
                {
                    GPScore score = gpLeaderboard.GetScore(i, GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL);
                    if (score != null)
                    {
                        GameCenterScore gameCenterScore = new GameCenterScore();
                        gameCenterScore.playerDisplayName = score.Player.name;
                        gameCenterScore.playerID = score.PlayerId;
                        gameCenterScore.score = score.LongScore;
                        gameCenterScore.rank = score.Rank;
                        list.Add(gameCenterScore);
                    }
                }

                return list;
            }
            return new List<GameCenterScore>();

        }
        else
        {
            return new List<GameCenterScore>();
        }
    }

    public static void ShowGameLevelTop()
    {
		GooglePlayManager.Instance.ShowLeaderBoard (androidLevelTopID);
    }

    /// <summary>
    /// GetRank returns 0 for any id, so this always yields 0.
    /// </summary>
    public static int GetStarTopRank()
    {
        return GetRank(iosStarTopID);
    }

    /// <summary>
    /// Returns 0 until Game Center is initialized; after that, the local player's all-time,
    /// friends-only star score.
    /// </summary>
    public static long GetStarTopScore()
    {
        if (GameCenterManager.IsInitialized == false)
        {
            return 0;
        }

        return GameCenterManager.GetLeaderboard(iosStarTopID).GetCurrentPlayerScore(GK_TimeSpan.ALL_TIME, GK_CollectionType.FRIENDS_ONLY).LongScore;
    }


    public static int GetRank(string leaderboardID)
    {
        return 0;
    }


    /// <summary>
    /// Submits the score to Google Play with an empty extra-data string.
    /// </summary>
    public static void ReportScore(int score, string id)
    {
        
			GooglePlayManager.Instance.SubmitScore(id, score, string.Empty);
    }


    /// <summary>
    /// After a successful sign-in, requests star leaderboard positions 1 through 50, all-time and
    /// friends-only.
    /// </summary>
    static void OnAuthFinished(SA.Common.Models.Result res)
    {
        if (res.IsSucceeded)
        {
            GameCenterManager.LoadScore(iosStarTopID, 1, 50, GK_TimeSpan.ALL_TIME, GK_CollectionType.FRIENDS_ONLY);
        }
    }

    /// <summary>
    /// On a successful load, caches the star leaderboard and requests its scores again through
    /// LoadStarTopScore.
    /// </summary>
    static void OnScoresListLoaded(SA.Common.Models.Result res)
    {
        if (res.IsSucceeded)
        {
            gkLeaderboard = GameCenterManager.GetLeaderboard(iosStarTopID);

            LoadStarTopScore();
        }
    }

    /// <summary>
    /// Does nothing until OnScoresListLoaded has cached a leaderboard.
    /// </summary>
    public static void LoadStarTopScore()
    {
        if (gkLeaderboard != null)
        {
            GameCenterManager.LoadScore(gkLeaderboard.Id, 1, 50, GK_TimeSpan.ALL_TIME, GK_CollectionType.FRIENDS_ONLY);
        }
    }


}
