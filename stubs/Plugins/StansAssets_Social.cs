// Stand-in for Stan's Assets Google Play and Game Center services: never signed in, so no player and no leaderboards.
using UnityEngine;

public enum GPConnectionState
{
	STATE_DISCONNECTED, STATE_CONNECTED
}

public enum GPBoardTimeSpan
{
	ALL_TIME
}

public enum GPCollectionType
{
	GLOBAL
}

public class GooglePlayConnection : SA.Common.Pattern.Singleton<GooglePlayConnection>
{
	public static GPConnectionState State
	{
		get { return GPConnectionState.STATE_DISCONNECTED; }
	}

	// Sign-in is not available.
	public void Connect()
	{
	}
}

public class GooglePlayerTemplate
{
	public string name { get; private set; }
}

public class GPScore
{
	public GooglePlayerTemplate Player { get; private set; }
	public int Rank { get; private set; }
	public long LongScore { get; private set; }
	public string PlayerId { get; private set; }
}

public class GPLeaderBoard
{
	public GPScore GetScore(int rank, GPBoardTimeSpan timeSpan, GPCollectionType collection)
	{
		return null;
	}
}

public class GooglePlayManager : SA.Common.Pattern.Singleton<GooglePlayManager>
{
	public GPLeaderBoard GetLeaderBoard(string leaderboardId)
	{
		return null;
	}

	/// <summary>
	/// These three calls do nothing in this stub, whereas the real manager loads top scores, opens
	/// the leaderboard screen and submits a score through Google Play Games.
	/// </summary>
	public void LoadTopScores(string leaderboardId, GPBoardTimeSpan span, GPCollectionType collection, int maxResults)
	{
	}

	public void ShowLeaderBoard(string leaderboardName)
	{
	}

	public void SubmitScore(string leaderboardName, long score, string tag)
	{
	}
}

public enum GK_TimeSpan
{
	ALL_TIME
}

public enum GK_CollectionType
{
	FRIENDS_ONLY
}

public class GK_Player
{
	public string Id { get; private set; }
	public string DisplayName { get; private set; }
	public Texture2D SmallPhoto { get; private set; }
}

public class GK_Score
{
	public long LongScore { get; private set; }
}

public class GK_Leaderboard
{
	public string Id { get; private set; }

	public GK_Score GetCurrentPlayerScore(GK_TimeSpan timeSpan, GK_CollectionType collection)
	{
		return null;
	}
}

public static class GameCenterManager
{
	public static bool IsInitialized
	{
		get { return false; }
	}

	public static GK_Player Player
	{
		get { return null; }
	}

	public static GK_Leaderboard GetLeaderboard(string id)
	{
		return null;
	}

	/// <summary>
	/// Loads nothing in this stub; the real call fetches the leaderboard's scores from Game Center.
	/// </summary>
	public static void LoadScore(string leaderboardId, int startIndex, int length, GK_TimeSpan timeSpan, GK_CollectionType collection)
	{
	}
}
