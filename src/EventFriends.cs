/*
 * Plain data for an event friend entry: name, score, reward, scale, comment, and a photo file name
 * with its Texture.
 */
using UnityEngine;

[System.Serializable]
public class EventFriends
{
	public int idx { get; set; }

	public float _scale { get; set; }

	public int _rewardType { get; set; }

	public int _rewardCount { get; set; }

	public string _name { get; set; }

	public int _efScore { get; set; }

	public string _photoFileName { get; set; }

	public Texture _photoTexture { get; set; }

	public string _comment { get; set; }
}
