// Stand-in for KTUser of the KTPlay SDK: a player as the service reports it. Fields the callers in
// src/ read or set.
public class KTUser {
	public string userId;
	public string gameUserId;
	public string snsUserId;
	public string nickname;
	public string headerUrl = "";
	public int gender;
	public string city = "";
	public long score;
	public long rank;
	public string loginType = "";
}
