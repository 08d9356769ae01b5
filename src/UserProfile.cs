/*
 * Holds one player's identity, a link to their GameScoreInfo and a per-player clover-request
 * timestamp kept in PlayerPrefs. sno and nickName are fixed at construction, and assigning
 * scoreInfo also points that record's userProfile back here.
 */
using UnityEngine;
using System;

public class UserProfile {

    #region propertites

    private GameScoreInfo _scoreInfo;
	
    #endregion

    private bool _isVirtualFriend = false;
    private bool _isRequestViewRankInfo = false;
	private string _sno = "0";
	private string _userId = string.Empty;
	private string _nickName = "TEST_NICKNAME";
	private bool _supported_device = true;
	
	/// <summary>
	/// ktUserId becomes sno, which keys the PlayerPrefs entries below; userId stays empty until it
	/// is set.
	/// </summary>
	public UserProfile(string ktUserId = "0",string nickName = "noname",string photoURL = "") {
		_sno = ktUserId;
		_nickName = nickName;
		_photoURL = photoURL;
	}
	
	public string sno {
		get { return _sno; }
	}
	
	
	public string userId {
		get { return _userId; }
		set { _userId = value;}
	}

	public string nickName {
		get { return _nickName; }
	}

	public bool supported_device {
		get {return _supported_device;}
		set {_supported_device = value;}
	}
	
	public string _photoURL { get; set; }

	public GameScoreInfo scoreInfo {
		get { return _scoreInfo; }
		// Assigning null throws NullReferenceException, since the setter writes through the new
		// value.
		set { _scoreInfo = value; _scoreInfo.userProfile = this;}
	}
	
	private bool _temp = true;

	public bool temp {
		get {
			return _temp;
		}
		set {
			_temp = value;
		}
	}

    public bool isVirtualFriend
    {
        get { return _isVirtualFriend; }
        set { _isVirtualFriend = value; }
    }
    
    public bool isRequestViewRankInfo
    {
        get { return _isRequestViewRankInfo; }
        set { _isRequestViewRankInfo = value; }
    }

	public long GetLastCloverRequestTime()
	{
		if(PlayerPrefs.HasKey("LastCloverRequestTimeSeconds_" + sno) )
		{
			// The timestamp is stored as a string; a non-numeric stored value makes
			// Convert.ToInt64 throw FormatException.
			return Convert.ToInt64(PlayerPrefs.GetString("LastCloverRequestTimeSeconds_" + sno));
		}
		else
		{
			return 0;
		}
	}

	public void SetLastCloverRequestTime(long seconds)
	{
		PlayerPrefs.SetString("LastCloverRequestTimeSeconds_" + sno, seconds.ToString());
		// Save writes the preferences to storage right away instead of waiting for the application
		// to quit.
		PlayerPrefs.Save();
	}
}
