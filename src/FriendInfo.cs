/*
 * Two plain property bags for a friend entry; both carry the same six fields and hold no logic.
 */
using System.Xml.Serialization;

public class AppFriendInfo {
	public string user_id { get; set; }

	public string nickname { get; set; }

	public string profile_image_url { get; set; }

    public string friend_nickname { get; set; }

	public bool message_blocked { get; set; }

	public string hashed_talk_user_id { get; set; }
}

public class FriendInfo {
	public string user_id { get; set; }
	
	public string nickname { get; set; }
	
	public string profile_image_url { get; set; }
	
    public string friend_nickname { get; set; }
    
	public bool message_blocked { get; set; }
	
	public string hashed_talk_user_id { get; set; }
	
	/// <summary>
	/// supported_device is the only member FriendInfo has beyond AppFriendInfo's fields, and it
	/// starts as false.
	/// </summary>
	public bool supported_device { get; set; }
}
