/*
 * Builds the attendance event popup from the login response. It orders the events by their day
 * value and fills the description with the event count. It fills the period label with the
 * formatted start and end times. It then adds one AttendanceRewardItem cell per event to the grid.
 * Each event's first reward is mapped to a sprite kind, and the cell is marked received when its
 * day number does not exceed the user's attend count.
 */
using UnityEngine;
using System.Collections.Generic;
using PokopangProtocols;

public class PopupAttendanceEvent : PopupBase
{
	public GameObject rewardItemPrefab;
	public UIGrid rewardItemGrid;
    public UILabel lblDesc;
    public UILabel lblPeriod;

	// Use this for initialization
	void Start()
	{
		PopupBaseStart(false);
		CreateRewardItems();
	}
	
	// Update is called once per frame
	void Update()
	{

	}

	/// <summary>
	/// Besides destroying the popup, closing sets the global flag showAttendancePopup to true.
	/// </summary>
	void BtnClose()
	{
		PopupBaseDestroy(false);
        Global.instance.showAttendancePopup = true;
	}

    /// <summary>
    /// Seconds are added to the UTC epoch and then converted to the device's local time zone.
    /// </summary>
    public System.DateTime UnixTimeStampToDateTime(double unixTimeStamp)
    {
        System.DateTime dtDateTime = new System.DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);
        dtDateTime = dtDateTime.AddSeconds(unixTimeStamp).ToLocalTime();
        return dtDateTime;
    }

    /// <summary>
    /// Produces "year.month.day AM/PM hh:mm" in local time using a 12-hour clock. For example,
    /// 13:05 gives PM 01:05, 12:40 stays PM 12:40, and 00:30 gives AM 00:30.
    /// </summary>
    public string GetTime(int time)
    {
        string sp = "[0].[1].[2] [3] [4]:[5]";

        System.DateTime dt = UnixTimeStampToDateTime((double)time);
        sp = sp.Replace("[0]", dt.Year.ToString());
        sp = sp.Replace("[1]", dt.Month.ToString());
        sp = sp.Replace("[2]", dt.Day.ToString());
        int hour = dt.Hour;
        string ap = "AM";
        if (dt.Hour >= 12)
        {
            hour = dt.Hour > 12 ? dt.Hour - 12 : dt.Hour;
            ap = "PM";
        }
        sp = sp.Replace("[3]", ap);
        sp = sp.Replace("[4]", string.Format("{0:D2}",hour));
        sp = sp.Replace("[5]", string.Format("{0:D2}", dt.Minute));
        return sp;
    }

	public void CreateRewardItems()
	{
		AttendReward attendReward = Global.loginResponse.attendReward;

        List<attendEventType> attendEvents = new List<attendEventType>();
        // Orders the events by value: pass i collects the first event whose value is i+1.
        // Duplicate values keep only the first match, and values outside 1..Length are dropped.
        for (int i = 0; i < attendReward.attendEvent.Length; i++)
        {
            foreach (var e in attendReward.attendEvent)
            { 
                if((i+1) == e.value)
                {
                    attendEvents.Add(e);
                    break;
                }
            }
        }
        // A dropped or duplicated value leaves fewer ordered events than received ones; this is
        // only logged, and the shorter list is used below.
        if (attendEvents.Count != attendReward.attendEvent.Length)
        {
            Debug.LogError("difference count in attend: " + attendEvents.Count);
        }

        string message = LanguagePack.GetString("PopupAttendDesc");
        lblDesc.text = message.Replace("[0]", attendEvents.Count.ToString());

        string msg = "[0]~[1]";
        string beginTime = GetTime(attendReward.startdt);
        string endTime = GetTime(attendReward.enddt);

        msg = msg.Replace("[0]", beginTime);
        msg = msg.Replace("[1]", endTime);
        lblPeriod.text = msg;


		int index = 0;
        int count;
		bool received = false;
		AttendanceRewardItemEnum rewardItemKind;
        RewardType reward;
        int days = 0;
        foreach (var eventType in attendEvents)
        {
            GameObject child = NGUITools.AddChild(rewardItemGrid.gameObject, rewardItemPrefab);

            // days and index both count cells from 1, so they are the day number of the event in
            // sorted order.
            index = days = days + 1;

            reward = eventType.reward[0];
            count = reward.count;
            // With attendcnt 3, days 1 to 3 show as received and the rest as active.
            if(index <= Global.loginResponse.userinfo.attendcnt)
            {
                received = true;
            }else
            {
                received = false;
            }
            
            count = reward.count;
            if(reward.type == (int)rewardType.REWARD_CASH)
            {
                // Cash amounts map by threshold: up to 3 gives DIA3, 4 or 5 gives DIA5, and 6 or
                // more gives DIA8.
                if(count <= 3)
                {
                    rewardItemKind = AttendanceRewardItemEnum.DIA3;
                }
                else if(count <= 5)
                {
                    rewardItemKind = AttendanceRewardItemEnum.DIA5;
                }
                else
                {
                    rewardItemKind = AttendanceRewardItemEnum.DIA8;
                }
            }else if(reward.type == (int)rewardType.REWARD_RUBY)
            {
                rewardItemKind = AttendanceRewardItemEnum.CHERRY;
            }else if(reward.type == (int)rewardType.REWARD_FRONT_POINT)
            {
                rewardItemKind = AttendanceRewardItemEnum.FP;
            }else if(reward.type == (int)rewardType.REWARD_INGAME_ITEM)
            {
                // In-game items choose the sprite from the reward's extra field.
                switch ((eREWARD_ITEMTYPE)reward.extra)
                {
                    case eREWARD_ITEMTYPE.FP:
                        rewardItemKind = AttendanceRewardItemEnum.FP;
                        break;
                    case eREWARD_ITEMTYPE.RAINBOW:
                        rewardItemKind = AttendanceRewardItemEnum.RAINBOW;
                        break;
                    case eREWARD_ITEMTYPE.CLOCK:
                        rewardItemKind = AttendanceRewardItemEnum.CLOCK;
                        break;
                    case eREWARD_ITEMTYPE.REMOVE_COLOR:
                        rewardItemKind = AttendanceRewardItemEnum.REMOVE_COLOR;
                        break;
                    case eREWARD_ITEMTYPE.SUPER_BOMB:
                        rewardItemKind = AttendanceRewardItemEnum.SUPERBOMB;
                        break;
                    case eREWARD_ITEMTYPE.PAINT:
                        rewardItemKind = AttendanceRewardItemEnum.PAINT;
                        break;
                    case eREWARD_ITEMTYPE.BLUEBERRY:
                        rewardItemKind = AttendanceRewardItemEnum.BLUEBERRY;
                        break;

                    case eREWARD_ITEMTYPE.STAR_FEVER:
                        rewardItemKind = AttendanceRewardItemEnum.STAR_FEVER;
                        break;

                    // An unknown item type falls back to the sprite at day number minus one, so
                    // day 1 uses enum value 0.
                    default:
                        Debug.LogError("unknown GameItem: " + reward.extra);   
                        rewardItemKind = (AttendanceRewardItemEnum)(index-1);
                        break;
                }
                
            }

            else if(reward.type == (int)rewardType.REWARD_LOTUS)
            {
                // Lotus rewards use the enum value equal to the day number itself.
                rewardItemKind = (AttendanceRewardItemEnum)(index);
            }else
            {
                Debug.LogError("unknown type: " + reward.type);
                rewardItemKind = (AttendanceRewardItemEnum)(index-1);
            }

            // The double badge is shown when the event's bannerFlg is 1.
            child.GetComponent<AttendanceRewardItem>().Initialize(days, count, received, rewardItemKind, eventType.bannerFlg == 1);
        }
	}
}
