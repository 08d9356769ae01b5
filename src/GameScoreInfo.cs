/*
 * Holds one player's score record plus extra game data packed into a single string. SetExdataInfo
 * first resets the extra fields to defaults, then unpacks either an 'a' or a 'b' layout of
 * three-digit fields, a clover flag and a trailing comment. GetExdataInfo always packs the 'b'
 * layout, so its output reads back through the 'b' branch. userProfile is the back-link that
 * UserProfile.scoreInfo sets.
 */
using UnityEngine;

public class GameScoreInfo {

    #region properties

	private UserProfile _userProfile;

	private int _bestScore = -1;
	
	private int _recordScore = -1;


    private BlockType _lastAnimal = BlockType.none;
    private int _bestAnimalLevel = 1;
	private bool _receiveClover = true;
    private int _enemyKillCount = 0;
    private BlockType _bestAnimal = BlockType.none;

    #endregion

	public GameScoreInfo(int bestScore = -1, BlockType bestAnimal = BlockType.none) 
    {
		_bestScore = bestScore;
		// The bestAnimal argument is stored in lastAnimal, so _bestAnimal stays BlockType.none
		// after construction.
		lastAnimal = bestAnimal;
	}
	
	public int bestScore { 
		get { return _bestScore; } 
		set { _bestScore = value; }
	}
	
	public int recordScore { 
		get { return _recordScore; } 
		set { _recordScore = value; }
	}

	public UserProfile userProfile {
		get { return _userProfile; }
		set { _userProfile = value; }
	}

    #region Temp Score 정보 저장

    public int grade { get; set; }
    public string _extraData { get; set; }
    public BlockType lastAnimal
    {
        get { return _lastAnimal; }
        set { _lastAnimal = value; }
    }
	

    public int bestAnimalLevel
    {
        get { return _bestAnimalLevel; }
        set { _bestAnimalLevel = value; }
    }

    public string comment { get; set; }

	public bool receiveClover {
        get { return _receiveClover; }
        set { _receiveClover = value; }
	}

	public int enemyKillCount {
        get { return _enemyKillCount; }
		set { _enemyKillCount = value; }
	}

	public BlockType bestAnimal {
        get { return _bestAnimal; }
        set { _bestAnimal = value; }
	}



	public int bestAnimalUpgrade { get; set; }

    /// <summary>
    /// A null in_data throws at the Length check; a string under 8 characters, or one not starting
    /// with 'a' or 'b', leaves only the reset defaults and an empty _extraData.
    /// </summary>
    public void SetExdataInfo(string in_data) {

		_extraData = string.Empty;
		comment = string.Empty;
        lastAnimal = BlockType.none;
        _bestAnimalLevel = 1;
		receiveClover = true;
		_enemyKillCount = 0;

        if (in_data.Length >= 8)
        {
            // Layout 'a' uses index 1-3 for lastAnimal, 4-6 for enemyKillCount, 7 for the clover
            // flag and 8 onward for the comment; "a007012x hi" gives (BlockType)7, 12 kills,
            // receiveClover false and comment " hi". A field that fails int.TryParse keeps its
            // reset value.
            if (in_data[0] == 'a')
            {
                _extraData = in_data;
                string killData = in_data.Substring(1, 3);

                int temp = 0;
                if (int.TryParse(killData, out temp))
                {
                    lastAnimal = (BlockType)temp;
                }

                killData = in_data.Substring(4, 3);
                int tempNum = 0;
                if (int.TryParse(killData, out tempNum))
                {
                    _enemyKillCount = tempNum;
                }

                killData = in_data.Substring(7, 1);
                if (killData == "x")
                {
                    receiveClover = false;
                }
                else
                {
                    receiveClover = true;
                }

                if (in_data.Length > 8)
                {
                    comment = in_data.Substring(8);
                }
            }
            else if (in_data[0] == 'b')
            {
                _extraData = in_data;
                string killData = in_data.Substring(1, 3);

                int temp = 0;
                if (int.TryParse(killData, out temp))
                {
                    lastAnimal = (BlockType)temp;
                }

                killData = in_data.Substring(4, 3);
                int tempLevel = 0;
                if (int.TryParse(killData, out tempLevel))
                {
                    // The level is clamped, so "000" becomes 1.
                    _bestAnimalLevel = Mathf.Clamp(tempLevel, 1, 999);
                }

                killData = in_data.Substring(7, 3);
                int tempNum = 0;
                if (int.TryParse(killData, out tempNum))
                {
                    _enemyKillCount = tempNum;
                }

                killData = in_data.Substring(10, 1);
                if (killData == "x")
                {
                    receiveClover = false;
                }
                else
                {
                    receiveClover = true;
                }

                if (in_data.Length > 11)
                {
                    comment = in_data.Substring(11);
                }
            }
        }
	}

    /// <summary>
    /// Each number is zero-padded to three digits: lastAnimal 5, level 12, 3 kills, clover allowed
    /// and comment "gg" give "b0050120030gg". A value above 999 or below 0 widens its field and
    /// shifts every later offset when SetExdataInfo reads it back.
    /// </summary>
    public string GetExdataInfo()
    {
        string data = "b";
        data += string.Format("{0:D3}", (int)lastAnimal);
        data += string.Format("{0:D3}", _bestAnimalLevel);
        data += string.Format("{0:D3}", _enemyKillCount);
		if(!receiveClover) {
            data += 'x';
        }
        else
        {
            data += '0';
        }
        // A null or empty comment adds nothing, so the shortest output is 11 characters.
        if (comment != null && comment.Length > 0)
        {
            data += comment;
        }

        return data;
    }

    #endregion
}
