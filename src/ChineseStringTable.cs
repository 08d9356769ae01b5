/// <summary>
/// Builds a fixed map from string keys to display text for a game's menus, popups, tutorials, error
/// messages, rewards and character names, and exposes that map through StringTableInterface. Most
/// values are Simplified Chinese, and a few are Latin text or digit strings. The constructor fills
/// a local Dictionary with one Add per entry and only then stores it in the read-only field, so an
/// instance never holds a half-built table. GetStringTable hands back that same dictionary on every
/// call. Nothing here looks up single keys, substitutes placeholders or supplies a fallback for a
/// missing key; values keep their \n line breaks and bracketed slots such as [0] exactly as
/// written.
/// </summary>
public class ChineseStringTable : StringTableInterface {
    /// <summary>
    /// Holds every entry, keyed by the identifiers callers pass in. The readonly modifier fixes
    /// only which dictionary the field refers to. The entries inside can still be added, removed or
    /// overwritten by any code holding the reference that GetStringTable returns. The default
    /// string comparer is used, so keys match exactly and case-sensitively: "OK" and "ok" would be
    /// different keys.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<string, string> stringTable;

    /// <summary>
    /// Every entry is added up front, each time an instance is constructed. Two instances never
    /// share a dictionary, and nothing is loaded lazily, so the whole cost is paid here rather than
    /// on the first lookup.
    /// </summary>
    public ChineseStringTable() {
        // The table is filled in a local and assigned to the field only at the very end. If any
        // Add below throws, the constructor fails before the field is set, and no instance is left
        // with a partial table.
        System.Collections.Generic.Dictionary<string, string> table = new System.Collections.Generic.Dictionary<string, string>();
        // Dictionary.Add throws ArgumentException when the key is already present. Every key in
        // this list must therefore differ from all the others, and a repeated key anywhere below
        // stops construction rather than replacing the earlier text. The \n escapes become real
        // line feeds in the stored string, so this value holds four lines. The key is matched
        // character for character as spelled.
        table.Add("eToturialGame06", "点击彩虹炸弹后，\n请亲睹一下它的威力吧。\n虽很难，但它可以炸掉\n任意一种颜色!");
        // "OK" here and "OKMessage" further down hold identical text but are separate entries, so
        // editing one leaves the other unchanged.
        table.Add("OK", "确认");
        table.Add("Open", "开启");
        table.Add("Equip", "携带");
        // The keys "1" through "10" are strings, so a caller must pass the digit text: looking up
        // "3" yields 三, and an integer would first need ToString. "10" is its own key, not "1"
        // followed by "0".
        table.Add("1", "一");
        table.Add("2", "二");
        table.Add("3", "三");
        table.Add("4", "四");
        table.Add("5", "五");
        table.Add("6", "六");
        table.Add("7", "七");
        table.Add("8", "八");
        table.Add("9", "九");
        table.Add("10", "十");
        // DayCount and the three ViewRank_ entries are single words with no placeholders. This
        // class does no joining, so any phrase built from them is put together outside it.
        table.Add("DayCount", "剩余");
        table.Add("ViewRank_Day", "天");
        table.Add("ViewRank_Hour", "小时");
        table.Add("ViewRank_Minute", "分钟");
        table.Add("InvalidCharacterDetected", "无法使用特殊文字");
        table.Add("GemShopTitle", "钻石商店");
        table.Add("SendGift", "赠送礼物");
        table.Add("RequestToFriend", "向好友索取");
        table.Add("eMessageBox_SummPre", "在高级抽奖中可抽取\n黄金级以上的动物。\n开始抽奖吗？");
        table.Add("PurchaseItemSucceed", "支付成功后，钻石会发到您的信箱中，请稍后。");
        table.Add("PurchaseItemFailed", "支付失败");
        // The bracketed indices are plain characters in the stored value, and this class replaces
        // none of them. Here [0], [1] and [2] sit before the day, hour and minute words. Filling
        // them with 1, 5 and 30 would give 1天5小时30分 on the second line, after the fixed first
        // line. The key is matched exactly as spelled, including "Jewerly".
        table.Add("PopupJewerlyShop_RetentionItemBuyTimeLeft", "可再次购买的时间还未到哦！\n[0]天[1]小时[2]分后可购买");
        table.Add("CherryShopTitle", "樱桃商店");
        table.Add("GetFreeCherry", "接收免费樱桃");
        table.Add("CloverShopTitle", "幸运草商店");
        table.Add("BuyClover", "交换");
        table.Add("RequestClover", "索取幸运草");
        // This entry and eMessageBox_RequestSendSuccess further down are distinct keys with
        // different wording and different hour figures. Changing the waiting period shown to
        // players means checking both.
        table.Add("MessageBox_RequestSendSuccess", "已发送 \n索取幸运草信息。\n(超过1小时后才能向该好友\n发送索取信息。)");
        table.Add("OptionTitle", "设置");
        table.Add("PushNotificationOption", "推送通知");
        table.Add("CloverMessageOption", "幸运草*信息");
        table.Add("EventOption", "活动");
        table.Add("NoticeOption", "交流论坛");
        table.Add("HelpOption", "客服中心");
        table.Add("CreditOption", "制作团队");
        table.Add("TutorialOption", "游戏教程");
        table.Add("CouponOption", "使用优惠券");
        table.Add("LogoutOption", "退出登录");
        table.Add("MessageTitle", "信息");
        table.Add("AcceptAllClover", "幸运草全部接收");
        table.Add("AcceptMessage", "接收");
        table.Add("OKMessage", "确认");
        table.Add("MoreInfoMessage", "立即访问交流论坛");
        table.Add("SummonMessage", "动物抽奖");
        table.Add("SendMessage", "发送");
        // [0] is the only variable part of this value, and the surrounding Chinese is fixed text.
        table.Add("PopupGiftGotAnimal", "获得了[0]");
        table.Add("MessageItem_GiftOfHavi", "获得[0]个哈比的礼物！");
        table.Add("DailyMissionTitle", "今天的任务");
        table.Add("AlertTitle", "通知");
        // EmptyCherry and EmptyGem hold exactly the same text as eMessageBox_EmptyCherry and
        // eMessageBox_EmptyGem near the end. They are independent entries, so a wording change has
        // to be made in each pair.
        table.Add("EmptyCherry", "您的樱桃不足。\n点击确认键，\n将进入樱桃商店。");
        table.Add("EmptyGem", "您的钻石不足。\n点击确认键，\n将进入钻石商店。");
        table.Add("ProfileTitle", "个人简介");
        table.Add("BestScoreProfile", "最高记录");
        table.Add("BestAnimalProfile", "最高动物");
        table.Add("BestMonsterProfile", "最终怪物");
        table.Add("MonsterListTitle", "怪物列表");
        // PopupProfile_BragMessage and PopupResult_BragMessage carry identical text under separate
        // keys.
        table.Add("PopupProfile_BragMessage", "最近热衷的游戏兔思密达:POKOPANG，画面和音乐都很不错咧~");
        table.Add("MonsterDetailTitle", "怪物");
        table.Add("InviteTitle", "邀请");
        table.Add("InviteText", "邀请");
        table.Add("AnimalShopTitle", "动物商店");
        table.Add("NormalSummon", "普通抽奖");
        table.Add("PremiumSummon", "高级抽奖");
        table.Add("SynthesisAnimal", "动物合成");
        table.Add("Poison", "毒气");
        table.Add("Cherry", "樱桃");
        table.Add("MonsterCherry", "怪物樱桃");
        table.Add("TimeBlock", "计时方块");
        table.Add("LuckyBomb", "幸运炸弹");
        table.Add("FeverMode", "FEVER模式");
        table.Add("AnimalBonusScore", "动物奖励");
        table.Add("ExpBonus", "经验值");
        table.Add("Bomb", "炸弹");
        table.Add("Rainbow", "彩虹炸弹");
        table.Add("DoubleRainbow", "双彩虹炸弹");
        table.Add("SuperBomb", "超级炸弹");
        table.Add("Normal", "普通");
        table.Add("Power", "攻击力");
        table.Add("Summon10", "10次抽奖");
        table.Add("Summon10Description", "连续抽取动物10次，\n保证会获得1只金色动物，\n要抽取吗？");
        // The value starts with a space, and the space is stored and returned as part of it.
        // Removing it changes the spacing wherever this text is joined to other text.
        table.Add("PopupUpgradeShopN_LeftTime", " 后免费");
        table.Add("SelectAnimalTitle", "选择动物");
        table.Add("Unequip", "解除携带");
        table.Add("AnimalInfoTitle", "动物");
        table.Add("MonsterInfoTitle", "怪物");
        table.Add("AnimalPowerInfo", "再抽一次它的力量会增加[0]。");
        table.Add("SummonTitle", "动物抽奖");
        table.Add("GotNewAnimal", "新动物！！");
        table.Add("PowerUp", "攻击力上升！！");
        table.Add("TransformCompleted", "动物大变身！！");
        table.Add("EquipAnimalTitle", "动物携带");
        table.Add("ItemShopTitle", "道具商店");
        table.Add("Upgrade", "升级");
        table.Add("UpgradeComplete", "升级完毕");
        // This entry leaves the refill interval open as [0]. eMessageBox_EmptyClover further down
        // writes a fixed number into the same sentence, so the two keys can show different
        // intervals.
        table.Add("MessageBox_EmptyClover", "您的幸运草不足。\n①每[0]分钟自动补充1棵\n②向好友索取\n③用钻石购买");
        table.Add("PopupItemShopN_AllItemDescription", "请以折扣价使用3种道具吧！");
        // Some values are Latin text (POWER, LEVEL BONUS, FEVER模式) rather than Chinese. They are
        // stored and returned like any other entry.
        table.Add("PopupItemShopN_BlockPower", "POWER");
        table.Add("PopupAttendDesc", "每天向登录用户赠送道具。\n全部领取之后，\n可以从第一天重新开始领取");
        table.Add("PopupAttendDayCount", "第[0]天");
        table.Add("BlockUpgradeShopTitle", "升级");
        // LevelUpgrade1 and LevelUpgrade5 both carry a single [0] level count. The digit at the
        // end of each key name belongs only to the key and appears nowhere in its value.
        table.Add("LevelUpgrade1", "升[0]级");
        table.Add("LevelUpgrade5", "连升[0]级");
        table.Add("PopupBlockUpgradeShop_BlockPower", "POWER");
        table.Add("CouponTitle", "使用优惠券");
        table.Add("StartGame", "游戏开始");
        table.Add("MoveDirectly", "直接进入");
        table.Add("FreePremiumAnimalSummon", "两天一次可免费抽取高级动物！");
        table.Add("FreeAnimalSummon", "每日一次可免费抽取动物！");
        table.Add("DailyMissionCompleteTitle", "每日任务");
        table.Add("BonusStage", "额外奖励关卡");
        table.Add("LuckySpinTitle", "快乐转盘");
        table.Add("LevelBonus", "LEVEL BONUS");
        table.Add("Spin", "旋转幸运转盘");
        table.Add("NoSpin", "接收樱桃");
        table.Add("Share", "分享");
        table.Add("Close", "关闭");
        table.Add("PopupLuckySpin_BragMessage", "我在兔思密达兔思密达:POKOPANG里抽到了大奖咧~亲要不要来抽抽看啊~？");
        table.Add("BestScoreResult", "最高记录");
        table.Add("GameScoreResult", "游戏分数");
        table.Add("MaxComboResult", "最高连击数");
        table.Add("LevelBonusResult", "等级奖励");
        table.Add("AnimalBonusResult", "动物奖励");
        table.Add("DailyMissionResult", "每日任务");
        table.Add("CloseResult", "关闭");
        table.Add("StartGameResult", "再次挑战");
        table.Add("ReadyGameResult", "再次挑战");
        table.Add("PopupResult_BragMessage", "最近热衷的游戏兔思密达:POKOPANG，画面和音乐都很不错咧~");
        table.Add("HelpTitle", "帮助");
        table.Add("LevelUpTitle", "升级!!");
        table.Add("RequestCloverTitle", "向好友索取");
        table.Add("TotalScore", "游戏分数");
        table.Add("BestScore", "最高记录");
        // MagicSecondsDescription and eRandomItem_MagicSeconds hold the same sentence. The latter
        // ends with an extra space, so a string comparison between the two would not match.
        table.Add("MagicSecondsDescription", "使用魔法时间，挑战最高纪录！\n35钻石追加10秒!");
        table.Add("PopupMonsterNew_Title", "怪物");
        table.Add("PopupMonsterNew_BragMessage", "人家又推到了新的怪物哦，快来下载兔思密达:POKOPANG，和我一起推到怪物们吧~");
        table.Add("RankUp", "排行上升!!");
        table.Add("GiftOfHaviTitle", "哈比的礼物");
        table.Add("GiftOfHaviNotEnough", "哈比的礼物不足.");
        table.Add("GiftOfHaviGotJewel", "从哈比处获得了 [0]个钻石.");
        table.Add("NicknameTitle", "生成昵称");
        table.Add("Nickname", "昵称");
        table.Add("BragTitle", "炫耀");
        table.Add("FreeTrial", "免费使用1次");
        table.Add("OverTake", "若再有[0]分就可以超越！");
        // CherrySpinAlert and eMessageBox_CherrySpinAlert hold identical text. The diamond cost is
        // written into the sentence rather than left as a slot.
        table.Add("CherrySpinAlert", "您使用25个钻石\n旋转樱桃转盘吗？");
        table.Add("SpinCancel", "点击OK键，获取刚获得的樱桃。");
        table.Add("SpinJustEat", "只接收[0]个樱桃");
        // There are two slots, [0] for the stake and [1] for the largest win. With 100 and 500 the
        // text would read 用100个樱桃旋转幸运转盘！ then, on a new line, 最多可以获得500个樱桃！. eMessageBox_SpinTry
        // further down repeats the same wording under its own key.
        table.Add("SpinTry", "用[0]个樱桃旋转幸运转盘！\n最多可以获得[1]个樱桃！");
        table.Add("ShareSNS", "炫耀一下~");
        table.Add("NetworkError", "连接服务器失败，请确认网络连接是否正常！");
        table.Add("UnknwonError", "发生未知错误，请稍后再试。如问题依然存在，请与客服联系");
        table.Add("WinningVfriend", "恭喜您！您超越了[0]的排行！请确认信息箱！");
        // The Mission_ and MissionPopup_ keys have e-prefixed twins further down. Some twins match
        // exactly, while others differ in spacing, line breaks or placeholders; for example,
        // eMissionPopup_Info adds two time slots that MissionPopup_Info lacks. A lookup never
        // falls through from one key to its twin.
        table.Add("Mission_LeftTime", "离下一个任务所剩时间：[0]小时[1]分");
        table.Add("Mission_Score", "获得[0]积分！");
        table.Add("Mission_BossAll", "击倒 [0]只怪物！");
        table.Add("Mission_BossTarget", "击倒[0]次 [1]怪物！");
        table.Add("MissionPopup_Score", "今天一天积攒[0]分吧！");
        table.Add("MissionPopup_BossAll", "今天一天 击倒[0]只怪物吧!");
        table.Add("MissionPopup_BossTarget", "击倒[0]次[1]怪物吧！");
        table.Add("MissionPopup_Info", "您完成了每日任务！请期待明天！");
        table.Add("MissionComplete", "在额外奖励关卡中，尽情享受一下樱桃派对所带来的乐趣吧！还可以获得幸运草哦！");
        table.Add("MissionCompleteExit", "点击OK键，额外奖励关卡将会取消。");
        table.Add("MissionPopup_RainbowBomb", "今天一天内生成 \n[0]个彩虹炸弹!");
        table.Add("MissionPopup_RemoveBlock", "今天一天内消除 [0]个方块!");
        table.Add("MissionPopup_PlayCount", "今天一天内玩[0]局!");
        table.Add("MissionPopup_SuperBomb", "Do MissionPopup_SuperBomb");
        table.Add("Mission_RainBowBomb", "生成 [0]个彩虹炸弹!");
        table.Add("Mission_RemoveBlock", "消除 [0]个方块!");
        table.Add("Mission_PlayCount", "玩[0]局!");
        table.Add("Mission_SuperBomb", "Do Mission_SuperBomb  [0]");
        table.Add("Mission_Level3", "从3级开始可以参加每日任务");
        table.Add("Yes", "是");
        table.Add("No", "否");
        table.Add("Ignore", "忽略");
        table.Add("PopupExitTitle", "退出");
        table.Add("PopupExitDescription", "退出游戏？");
        table.Add("PopupFriendRewardTitle", "邀请好友");
        table.Add("PopupFriendRewardDescription", "朋友越多，\n奖励越多哦");
        table.Add("PopupFriendRewardInvitedCountDescription", "邀请 ([0]/[1])个好友，即可获得礼物!");
        table.Add("PopupTipLoad_AnimalLevelUp", "每抽取到一样的动物\n攻击力都会叠加上升");
        table.Add("PopupTipLoad_Level3DailyMission", "达到等级3级，\n开放今日任务功能，\n完成任务可进入奖励关卡");
        table.Add("PopupTipLoad_Level3Reward", "达到等级3级，\n可进入道具商城，\n可使用彩虹炸弹和好友动物召唤道具");
        table.Add("PopupTipLoad_Level5Reward", "等级达到5级，\n可以使用时间追加道具");
        table.Add("PopupTipLoad_Level7Reward", "等级达到7级，\n可使用颜色消除道具");
        table.Add("Next", "下一页");
        // The prologue entries are numbered 1 to 5 within their key names. Each holds one or more
        // \n breaks, so a single lookup returns a multi-line caption.
        table.Add("PrologueCut1Description", "在那山的那边海的那边有一个波兔村~\n村民们活泼又聪明~调皮又机灵~");
        table.Add("PrologueCut2Description", "但是有一天，\n黑暗魔王还是出现了!");
        table.Add("PrologueCut3Description", "黑暗魔王打破了波兔村的宁静，\n要将可爱的波兔村民赶出去！");
        table.Add("PrologueCut4Description", "老村长为了保护波兔村，\n为了保护波兔村的村民\n使用魔杖召唤出了神奇的果果树！");
        table.Add("PrologueCut5Description", "果果树受到了召唤，不断的结出五颜六色的果实\n波兔村村民将果实收集起来，\n齐心协力与大魔王进行抗争，\n保卫自己的家园！");
        table.Add("PrivacyConfirmTitle", "通知");
        table.Add("PrivacyConfirmDescription", "兔思密达将读取您微信的好友，\n以便让您和好友一起体验游戏。\n您是否同意？");
        // These two brag messages mark their slot with {0} instead of the square-bracket form used
        // elsewhere. string.Format fills {0}, whereas square brackets are not format items and
        // would pass through string.Format as plain text. If these values ever go through
        // string.Format, any other literal brace added to them would make it throw
        // FormatException.
        table.Add("PopupNewBestScore_BragMessage", "我在兔思密达POKOPANG当中刷新了最高分~小伙伴来和我一起玩呗~点击下载：{0}");
        table.Add("ViewRankUp_BragMessage", "我在兔思密达POKOPANG当中又提升了等级哦~小伙伴来和我一起玩呗~点击下载：{0}");
        table.Add("Push_CloverFull", "幸运草已充满");
        table.Add("PopupSpecialGem_DefaultDescription", "只送给您的最特别优惠！\n现在购买钻石可以获得意外的奖励！");
        table.Add("PopupSpecialGem_PurchaseSpecialGemSucceed", "purchasing special gem success");
        table.Add("PopupSpecialGem_PurchaseSpecialGemFailed", "purchasing special gem fail");
        table.Add("PopupMessageShareSNS_Popup_Title", "炫耀一下");
        table.Add("PopupMessageShareSNS_Result_Success", "分享成功。");
        table.Add("PopupMessageShareSNS_Result_Failure", "分享失败。");
        table.Add("eMessageGiftEmptyClover", "暂无好友赠送的幸运草信息。\n(全部接收仅适用于幸运草信息。)");
        table.Add("eMessageLastRankGiftGet", "上周的排行榜奖励\n已发送至您的礼物箱！");
        table.Add("eLastRankInfo", "上周的排行榜奖励只能赠送给排名在前10%的用户。");
        table.Add("eMessageGiftGet_Gem", "获得[0]个钻石!");
        table.Add("eMessageGiftGet_Cherry", "获得[0]个樱桃！");
        table.Add("eMessageGiftGet_FP", "获得\n[0]点友情积分！");
        table.Add("eMessageGiftGet_Clover", "获得[0]棵幸运草!");
        table.Add("eMessageGiftGet_Item", "获得[0]个\n免费道具。请在\n道具商店确认！");
        table.Add("eMessageBox_NotSupportDevice", "该用户的手机设备\n不支持添加好友功能。");
        table.Add("eMessageBox_MoreTwoLevelCherry", "若达到[0]等级\n就可获得樱桃奖励！\n加油吧！！");
        table.Add("eLoadTip_Invite", "添加好友可获得樱桃和礼物！");
        table.Add("eMessageBox_MinuteRequestSendCloverNoMessage", "完成添加/索取。\n发送信息\n未超过1分钟的好友\n无法再次发送信息。");
        table.Add("eMessageBox_MinuteSendCloverNoMessage", "完成添加/索取。\n发送信息\n未超过1分钟的好友\n无法再次发送信息。");
        // The doubled \n\n stores an empty line between the opening exclamation and the rest of
        // the message.
        table.Add("eKakaoStory_LuckSpin", "轰轰隆隆~嚓嚓嘭~, 兔思密达！\n\n在快乐转盘获得了[0]个樱桃咯！！\n好羡慕吧？哈哈~");
        table.Add("eKakaoStory_Bestscore", "轰轰隆隆~嚓嚓嘭~, 兔思密达！\n\n哇塞~ [0]分！\n怎样？ 本周的我的最高记录！！\n想挑战，就参与波兔村保卫战吧~GO~GO~");
        table.Add("eMessageBox_OptionMessageOnOff", "关闭幸运草信息\n将无法接收\n幸运草和友情积分。\n继续进行吗？");
        table.Add("eCouponInfo", "进入紧张时刻！\n请输入优惠券号码获得奖励！\n(不区分大小写连续输入8位字符)");
        table.Add("eMessageBox_RequestSendCloverNoMessage", "虽完成添加/索取，\n但通过发送的信息\n发送失败。");
        table.Add("eMessageBox_SendCloverNoMessage", "虽已赠送礼物，\n但通过发送的信息\n发送失败。");
        table.Add("eMessageBox_MessageBlock", "屏蔽接收信息的好友。");
        table.Add("eCouponMessage_NoEvent", "当前没有活动。\n请期待下一次活动。");
        table.Add("eCouponMessage_Success", "恭喜您！ 已发送奖励。");
        table.Add("eCouponMessage_AlreadyUsed", "该账号已领取过奖励。\n(一个账号只能参加一次。)");
        table.Add("eCouponMessage_NotUsableForUser", "该优惠券已被使用。\n请确认您输入的号码是否正确！");
        table.Add("eCouponMessage_NotUsableDate", "输入错误。\n请确认您输入的号码是否正确。\n(请确认优惠券内容\n是否是可以重复使用的优惠券)");
        table.Add("eMessageBox_MessageAllGet", "若选择全部接收\n则无法向好友回复幸运草。 ");
        table.Add("eEventPresent_Clover", "今天也来报到了！\n作为特别礼物赠送您[0]个幸运草。 ");
        table.Add("eEventPresent_Cherry", "今天也来报到了！\n作为特别礼物赠送您[0]个樱桃。 ");
        table.Add("eEventPresent_Diamond", "今天也来报到了！\n作为特别礼物赠送您[0]个钻石。 ");
        table.Add("eEventPresent_Item", "今天也来报到了！\n特别送您免费道具。 \n请在道具商店确认！");
        table.Add("eEventPresent_Summon", "今天也来报到了！\n特别送您免费抽奖券。\n请马上抽取动物吧。  ");
        table.Add("eMessageBox_BlockUpgrade", "升级成功！\n武器的等级和攻击力\n上升了！");
        table.Add("eAnimalInfo_Normal", "无特殊技能");
        table.Add("eAnimalInfo_BOMB", "召唤时放置[0]个炸弹。");
        table.Add("eAnimalInfo_POISON", "召唤时每2秒毒气的伤害力 [0] x 5次");
        table.Add("eAnimalInfo_CHERRY", "召唤时额外获得[0]个樱桃");
        table.Add("eAnimalInfo_RAINBOW", "召唤时放置[0]个彩虹炸弹。");
        table.Add("eAnimalInfo_DRAINBOW", "召唤时放置[0]个双彩虹。");
        table.Add("eAnimalInfo_SBOMB", "召唤时放置[0]个超级炸弹。");
        // The % after [0] is a literal character, not a format code. With [0] set to 30, the value
        // reads 以30% 几率变换方块颜色. The space after % in this entry is stored as part of the text.
        table.Add("eEnemyInfo_Normal", "以[0]% 几率变换方块颜色");
        // The Ice and Stone variants add a second slot [1] on a new line for the block count, so
        // these values need two substitutions where the Normal variant needs one.
        table.Add("eEnemyInfo_Ice", "以[0]%几率变换方块颜色\n最多可以攻击[1]个冰方块");
        table.Add("eEnemyInfo_Stone", "以[0]%几率变换方块颜色\n最多可以攻击[1]个石方块");
        table.Add("eMessageBox_SpinJustEat", "只接收[0]个樱桃");
        table.Add("eMessageBox_SpinTry", "用[0]个樱桃旋转幸运转盘！\n最多可以获得[1]个樱桃！");
        table.Add("eMessageBox_MarketPoint", "获得5000个樱桃\n和1棵幸运草的机会！\n请在下载中心写下评论。 ");
        table.Add("eMessageBox_MarketPointResult", "获得了5000个樱桃和\n一棵幸运草！ ");
        table.Add("eMessageBox_ErrorNetworkRetry", "网络连接不稳定。 \n请稍候重试。");
        // Six slots, [0] through [5], are spread over three lines, two per line. Each index
        // appears once and in ascending order.
        table.Add("eUserBuyProperty", "购买钻石:[0]  购买免费:[1]\n樱桃:[2]  购买免费:[3]\n幸运草:[4]  免费:[5]");
        // Each of the three relative-time entries takes a single [0] count. The minute key is
        // matched exactly as spelled, "Minite".
        table.Add("eTimeBeforeDay", "[0]天前");
        table.Add("eTimeBeforeHour", "[0]小时前");
        table.Add("eTimeBeforeMinite", "[0]分钟前");
        table.Add("eCreditHelp", "请将这些装扮为怪物的捣蛋者赶出波兔村！\n虽不能获得分数和樱桃，\n但一定会酣畅淋漓！ ");
        table.Add("eDontHaveAnimal", "没有携带的动物朋友。 \n请抽取动物之后携带动物。 ");
        table.Add("eLineLogin", "需要登录。\n登录时将保存当前的所有信息。 ");
        table.Add("eNotice_DontShow", "三天内不再显示");
        table.Add("eLineNickname", "好友名字将以KT PLAY里\n设置名称显示。");
        table.Add("eLineTitle", "兔思密达: POKOPANG!");
        table.Add("eLineText", "轰轰隆隆~嚓嚓嘭~, 兔思密达!");
        table.Add("eLineSubText", "与动物朋友们一起赶出\n侵入波兔村的怪物吧！  ");
        table.Add("eTimeLine_Boss", "轰轰隆隆~嚓嚓嘭~, 兔思密达！\n\n激动人心的时刻到了~\n第[0]个怪物 [1]终于打败了!");
        // The values in this block are digit strings, not sentences, and they are returned as
        // text; this class gives them no further meaning. Each Alt_ entry currently repeats the
        // value of its matching main entry, but they are separate keys, so changing one does not
        // change the other.
        table.Add("eLineMessage_SendClover", "366");
        table.Add("eLineMessage_SendClover_vFP", "368");
        table.Add("eLineMessageSub_SendClover", "轰轰隆隆~嚓嚓嘭~, 兔思密达！");
        table.Add("eLineMessageAlt_SendClover", "366");
        table.Add("eLineMessage_SendCloverFP", "369");
        table.Add("eLineMessageSub_SendCloverFP", "轰轰隆隆~嚓嚓嘭~, 兔思密达！");
        table.Add("eLineMessageAlt_SendCloverFP", "369");
        table.Add("eLineMessage_Invite", "367");
        table.Add("eLineMessageSub_Invite", "轰轰隆隆~嚓嚓嘭~, 兔思密达！");
        table.Add("eLineMessageAlt_Invite", "367");
        table.Add("eLineMessage_Request", "370");
        table.Add("eLineMessageSub_Request", "轰轰隆隆~嚓嚓嘭~, 兔思密达！");
        table.Add("eLineMessageAlt_Request", "370");
        // The ShowOff main entry and its Alt_ counterpart hold identical text with a [0] slot. The
        // Sub_ entries in this block all share one fixed line.
        table.Add("eLineMessage_ShowOff", "[0]超越了您的记录!\n立即去挑战吧!!");
        table.Add("eLineMessageSub_ShowOff", "轰轰隆隆~嚓嚓嘭~, 兔思密达！");
        table.Add("eLineMessageAlt_ShowOff", "[0]超越了您的记录!\n立即去挑战吧!!");
        table.Add("eMessageBox_Exit", "要结束波兔村保卫战吗?");
        // eMessageBox_ErrorNetwork and eMessageBox_ErrorNetworkRetry above carry almost the same
        // sentence under different keys. Which one appears depends only on the key the caller asks
        // for.
        table.Add("eMessageBox_ErrorNetwork", "网络连接不稳。 \n请稍候重试。 ");
        table.Add("eMessageBox_ErrorGAME_INFO", "无法使用软件。\n详情请致电客服中心。");
        table.Add("eMessageBox_ErrorRESOURCE_UPDATE_FAIL", "资源文件更新失败。\n详情请致电客服中心。");
        table.Add("eMessageBox_ErrorBLOCKED_DEVICE", "不支持该应用软件的装备。\n详情请致电客服中心。");
        table.Add("eMessageBox_Error_NOT_USABLE_DEVICE", "该软件无法与装备兼容。\n详情请致电客服中心。");
        table.Add("eMessageBox_Error_SERVICE_CLOSED", "服务已终止。\n谢谢。");
        table.Add("eMessageBox_Error_INTERNAL_ERROR", "发生错误。\n详情请致电客服中心。");
        table.Add("eMessageBox_Error_ACCESS_DENIED", "与服务器连接中断。\n请稍候重试。\n若情况没有好转，\n请致电客服中心。");
        table.Add("eMessageBox_ErrorSendMessage", "网络连接不稳定，\n无法发送信息。\n请稍候重试。");
        table.Add("eMessageBox_ErrorFriendList", "网络连接不稳定，\n无法加载好友列表。\n请稍候重试。");
        table.Add("eMessageBox_ErrorScoreList", "无法加载排行榜数据。\n请稍候重试。 ");
        table.Add("eMessageBox_EmptyCherry", "您的樱桃不足。\n点击确认键，\n将进入樱桃商店。");
        table.Add("eMessageBox_EmptyGem", "您的钻石不足。\n点击确认键，\n将进入钻石商店。");
        // Unlike MessageBox_EmptyClover, this entry has no slot for the refill interval. Any
        // change to that interval has to be made in this text by hand.
        table.Add("eMessageBox_EmptyClover", "您的幸运草不足。\n①每12分钟自动补充1棵\n②向好友索取\n③用钻石购买");
        table.Add("eMessageBox_EmptyFP", "您的友情积分不足。\n向好友赠送幸运草，\n积攒友情积分吧！");
        table.Add("eMessageBox_CloverSendSuccess", "赠送幸运草。\n\n(无法向屏蔽接受信息的好友\n发送信息。)");
        table.Add("eMessageBox_CloverSendSuccess_vFP", "赠送幸运草，\n获得1点友情积分。");
        table.Add("eMessageBox_CloverSendFail", "幸运草发送失败。");
        table.Add("eMessageBox_InviteSendSuccess", "添加好友。\n添加好友可以获得\n礼物。");
        table.Add("eMessageBox_RequestSendSuccess", "用发送\n索取幸运草信息。\n(超过24小时后才能向该好友\n发送索取信息。)");
        table.Add("eMessageBox_RequestSendFail", "索取幸运草的信息\n发送失败。");
        table.Add("eMessageBox_SelectFriendPower", "礼物袭来！\n好友正在赠送您动物！");
        // The single quotes around [0] are literal characters. A C# string literal needs no
        // escaping for them.
        table.Add("eMessageBox_SelectFriendPowerResult", "您向'[0]'的动物\n求助了!");
        table.Add("eMessageBox_SlotOpen", "请解锁格位\n携带新抽取到的动物吧！");
        table.Add("eMessageBox_SlotOpenFail", "解锁格位失败，\n请重试。 ");
        table.Add("eMessageBox_FPThankClover", "为向您发送动物的[0]\n表示感谢，赠送幸运草。\n(无法向屏蔽接收信息的好友发送\n信息。)");
        table.Add("eMessageBox_ShowOff", "通过我的SNS\n共享超越[0]的画面\n获得友情积分 [10]P");
        table.Add("eMessageBox_ShowOffFail", "炫耀信息发送失败。\n请重试。");
        table.Add("eMessageBox_GiftCloverFPSend", "获得了幸运草！\n向好友赠送幸运草吗？ \n(无法向屏蔽接收信息的好友发送\n信息。)");
        table.Add("eMessageBox_GiftCloverSend", "获得了幸运草！\n向好友赠送幸运草吗？ \n(无法向屏蔽接收信息的好友发送\n信息。)");
        table.Add("eMessageBox_GiftRequestSend", "若接受好友邀请\n获得一棵幸运草。 ");
        table.Add("eMessageBox_GiftAcceptAll", "所有幸运草信息已处理完毕。");
        table.Add("eMessageBox_NewMonster", "您击倒了新的怪物，\n请确认一下怪物列表吧！");
        table.Add("eMessageBox_BuyGem", "购买钻石。");
        table.Add("eMessageBox_BuyCherry", "交换钻石和樱桃。");
        table.Add("eMessageBox_BuyClover", "交换钻石与幸运草。");
        table.Add("eMessageBox_BuyEnd", "完成交换。");
        table.Add("eMessageBox_AnimalBuy", "动物抽奖。");
        table.Add("eMessageBox_LevelupCherry", "恭喜您!\n达到[0]级\n获得了[1]个樱桃！ ");
        table.Add("eRandomItem_TimeBonus", "清除计时方块,最多可以追加10秒时间！");
        table.Add("eRandomItem_RainbowBlocks", "和5个彩虹炸弹一起开始游戏吧!");
        table.Add("eRandomItem_IamPainter", "游戏开始时，相同颜色的方块排成一排!");
        table.Add("eRandomItem_MagicSeconds", "使用魔法时间，挑战最高纪录！\n35钻石追加10秒! ");
        table.Add("eRandomItem_DoubleRainbow", "把彩虹炸弹全部升级为双彩虹炸弹！");
        table.Add("eRanking_Comment", "请输入介绍语。");
        table.Add("eRequestNobody", "没有可发送邀请的好友。");
        table.Add("eInvite_Comment", "添加好友可获得樱桃和礼物！");
        // The limits in this help text are fixed characters in the string, so they do not follow
        // any value defined elsewhere.
        table.Add("eGift_Help", "幸运草最多可以保存100棵，\n礼物最多可以保存20件。");
        table.Add("eGift_No", "暂无收到的信息。");
        table.Add("eGift_CommentClover", "[0]向您赠送了幸运草。 ");
        table.Add("eGift_CommentCloverFP", "[0]向您赠送了幸运草。 1小时内接受的话可以获得5点友情积分！");
        table.Add("eGift_CommentRequest", "[0]向您索取了幸运草。 ");
        table.Add("eHelp_Animal", "您携带的动物方块出现在了游戏画面！\n若把动物方块从画面底端取出，\n就能召唤它来攻击怪物。");
        table.Add("eHelp_BlockUpgrade", "升级武器\n可以给怪物造成更大的伤害。");
        table.Add("eHelp_FP", "赠送好友幸运草，\n就能获得友情积分。\n您可以使用积攒的友情积分，\n召唤好友的动物。 ");
        table.Add("eHelp_Mission", "每日任务信息 ");
        table.Add("eHelp_Stone", "怪物设置石方块\n阻碍您的攻击。\n把石方块降到最底端后，\n用石方块攻击怪物吧！");
        table.Add("eHelp_Ice", "怪物冷冻方块妨碍攻击。\n清除周边的方块，击破冰块！");
        table.Add("eTip_BlockUpgrade", "升级攻击武器，\n就能造成更大的伤害哦!");
        table.Add("eTip_AnimalBlock", "选择超萌的动物朋友，\n一起并肩击退怪物吧！");
        table.Add("eTip_Mission", "完成每日任务后，\n请享受额外奖励关卡吧！");
        table.Add("eTip_ItemShopOpen", "在道具商店里\n选择道具，\n挑战最高记录吧!");
        table.Add("eTip_Blueberry", "连接10个以上方块，\n就能获得蓝莓哦。.\n(1个蓝莓 = 10个樱桃) ");
        table.Add("eTip_AnimalBlockLoading", "若把动物方块降到最底端，\n就能给怪物造成更大的伤害哦。");
        table.Add("eTip_BlockUpgradeLoading", "升级攻击武器后，\n攻击力将会增加！");
        table.Add("eMission_LeftTime", "离下一个任务所剩时间：[0]小时[1]分");
        table.Add("eMission_Score", "获得[0]积分！");
        table.Add("eMission_BossAll", "击倒 [0]只怪物！ ");
        table.Add("eMission_BossTarget", "击倒[0]次 [1]怪物！");
        table.Add("eMissionPopup_Score", "今天一天积攒[0]分吧！");
        table.Add("eMissionPopup_BossAll", "今天一天\n击倒[0]只怪物吧!");
        table.Add("eMissionPopup_BossTarget", "击倒[0]次[1]怪物吧！");
        table.Add("eMissionPopup_Info", "您完成了每日任务！\n 离下一个任务所剩时间：[0]小时[1]分 ");
        table.Add("eMissionComplete", "在额外奖励关卡中，尽情享受一下樱桃派对所带来的乐趣吧！\n还可以获得幸运草哦！");
        table.Add("eMissionCompleteExit", "点击OK键，\n额外奖励关卡将会取消。");
        table.Add("eSpinInfo", "旋转幸运转盘，挑战一下樱桃奖励吧！");
        table.Add("eSpinCancle", "点击OK键，获取刚获得的樱桃。");
        table.Add("eSpinRetry", "使用钻石再来一次幸运转盘！");
        table.Add("eInviteGauge", "添加[0]名好友就能获得礼物!");
        table.Add("eInviteGaugeEnd", "添加好友领取樱桃和礼物吧!");
        table.Add("eInvitePresent", "恭喜您！添加[0]名好友，\n获得了[1]动物！\n(请在商店里携带\n和动物朋友一起开始游戏吧。)");
        table.Add("eToturialGame01", "与动物们一起\n赶出侵入波兔村的怪物吧~！");
        table.Add("eToturialGame02", "请连接3个以上\n相同颜色的方块吧。");
        table.Add("eToturialGame03", "若连接4个以上方块，\n就能获得樱桃；\n连接7个以上方块，\n就会出现炸弹。");
        table.Add("eToturialGame04", "轻轻点击炸弹，亲睹一下它的威力吧。");
        table.Add("eToturialGame05", "击破方块后，\n若填满画面上方的能量槽，\n就能出现彩虹炸弹。");
        table.Add("eToturialGame06_", "攻击怪物直到击倒它！\n不快点的话，\n怪物会变换方块的颜色。");
        table.Add("eToturialGame06__", "要记住，他们很愚蠢，虽然会防御你，\n但是也会帮助你~");
        table.Add("eToturialGame07", "完成新手教程！\n作为奖励，赠送您200个樱桃。\n请在60秒内击倒更多怪物\n来拯救波兔村吧！");
        table.Add("eToturialGame07Tu", "完成新手教程！\n为了拯救波兔村，立即出发～");
        table.Add("eToturialGameFP01", "在画面中出现了您所携带的动物方块！\n召唤它怎么样？");
        table.Add("eToturialGameFP02", "请击破动物方块下方的所有方块吧。\n当动物方块降到最底端时，\n就能召唤到它。");
        table.Add("eToturialGameFP03", "召唤动物成功！\n请携带更多动物，\n来拯救波兔村吧~");
        table.Add("eToturialMenuBlockUpgrade01", "为了具备更强大的攻击力，\n进入升级商店进行升级好不好呢？");
        table.Add("eToturialMenuBlockUpgrade02", "升级攻击武器，\n就能给怪物造成更大的伤害。");
        table.Add("eToturialMenuBlockUpgrade03", "攻击武器升级完毕！\n收集更多樱桃后，要继续升级攻击武器。");
        table.Add("eToturialMenuAnimalBuy01", "独自战斗是不是非常无聊？\n进入商店\n选择可加入到战斗的动物吧！");
        table.Add("eToturialMenuAnimalBuy02", "动物抽奖是随机的。\n作为礼物，我们将送您一次\n免费抽奖的机会！会抽到谁呢？");
        table.Add("eToturialMenuAnimalBuy03", "恭喜您~ 能与您并肩作战是我的荣幸！\n收集樱桃后，去抽更多的动物朋友吧。");
        table.Add("eToturialMenuItemShop01", "当当~\n终于可以使用道具了！");
        table.Add("eToturialMenuItemShop02", "赠送您3个\n免费道具~！\n先选择道具后，\n在游戏上使用一下吧！");
        table.Add("eToturialMenuItemShop03", "若填满开始游戏键下方的能量槽\n就能惊醒右下角的\n道具抽奖。\n打起精神啊~");
        table.Add("ePowerUpInfo", "请选择要在游戏中使用的道具。");
        // ePowerUpItem0 through ePowerUpItem4 sit here, and ePowerUpItem5 and ePowerUpItem6 are
        // added further down beside their spin-item messages. The order of Add calls has no effect
        // on lookup, so keys can be placed anywhere in the list.
        table.Add("ePowerUpItem0", "召唤好友的动物做最后攻击！");
        table.Add("ePowerUpItem1", "使用2个彩虹炸弹开始游戏！");
        table.Add("ePowerUpItem2", "增加5秒游戏时长！");
        table.Add("ePowerUpItem3", "删掉一种颜色方块！");
        table.Add("ePowerUpItem4", "所有炸弹变为超级炸弹提升攻击力！");
        table.Add("eAnimalPowerInfo", "本次攻击力提升至[0]。");
        // AnimalName_ keys run without gaps from 101 to 160, followed by 302 and 303. A key
        // outside those, such as AnimalName_161 or AnimalName_301, has no entry. Reading it
        // through the indexer throws KeyNotFoundException, while TryGetValue returns false.
        table.Add("AnimalName_101", "波尼");
        table.Add("AnimalName_102", "波图");
        table.Add("AnimalName_103", "波奇");
        table.Add("AnimalName_104", "呆呆鼠");
        table.Add("AnimalName_105", "呆鼹鼠");
        table.Add("AnimalName_106", "大鼹鼠");
        table.Add("AnimalName_107", "哈比");
        table.Add("AnimalName_108", "哈那比");
        table.Add("AnimalName_109", "哈那露比");
        table.Add("AnimalName_110", "小狐狸");
        table.Add("AnimalName_111", "火狐狸");
        table.Add("AnimalName_112", "金狐狸");
        table.Add("AnimalName_113", "小狸猫");
        table.Add("AnimalName_114", "狸猫");
        table.Add("AnimalName_115", "花狸猫");
        table.Add("AnimalName_116", "小鹿比");
        table.Add("AnimalName_117", "鹿比");
        table.Add("AnimalName_118", "金鹿比");
        table.Add("AnimalName_119", "凯奇狗");
        table.Add("AnimalName_120", "风速狗");
        table.Add("AnimalName_121", "超音狗");
        table.Add("AnimalName_122", "卡拉");
        table.Add("AnimalName_123", "卡卡拉");
        table.Add("AnimalName_124", "卡咪拉");
        table.Add("AnimalName_125", "班比");
        table.Add("AnimalName_126", "班齐");
        table.Add("AnimalName_127", "班塔");
        table.Add("AnimalName_128", "小悟空");
        table.Add("AnimalName_129", "悟空");
        table.Add("AnimalName_130", "孙悟空");
        table.Add("AnimalName_131", "小梅里");
        table.Add("AnimalName_132", "梅里");
        table.Add("AnimalName_133", "金梅里");
        table.Add("AnimalName_134", "科里猪");
        table.Add("AnimalName_135", "无敌猪");
        table.Add("AnimalName_136", "霸王猪");
        table.Add("AnimalName_137", "罗咪");
        table.Add("AnimalName_138", "罗拉");
        table.Add("AnimalName_139", "罗卡");
        table.Add("AnimalName_140", "嘟嘟");
        table.Add("AnimalName_141", "嘟嘟狼");
        table.Add("AnimalName_142", "嘟利狼");
        table.Add("AnimalName_143", "可可");
        table.Add("AnimalName_144", "可亚熊");
        table.Add("AnimalName_145", "可帝熊");
        table.Add("AnimalName_146", "急速豹");
        table.Add("AnimalName_147", "音速豹");
        table.Add("AnimalName_148", "超速豹");
        table.Add("AnimalName_149", "科雷达");
        table.Add("AnimalName_150", "洛雷达");
        table.Add("AnimalName_151", "派雷达");
        table.Add("AnimalName_152", "小型狮");
        table.Add("AnimalName_153", "巨狮");
        table.Add("AnimalName_154", "山地狮");
        table.Add("AnimalName_155", "诺克鹰");
        table.Add("AnimalName_156", "诺里鹰");
        table.Add("AnimalName_157", "诺兰鹰");
        table.Add("AnimalName_158", "士兵虎");
        table.Add("AnimalName_159", "长官虎");
        table.Add("AnimalName_160", "将军虎");
        table.Add("AnimalName_302", "胖胖");
        table.Add("AnimalName_303", "喵兔");
        // After eBossName00, the keys are bare digit strings from "456" to "484". They share one
        // key space with "1"–"10" and "575"–"623", so a new bare-number key must avoid all of
        // these or Add will throw.
        table.Add("eBossName00", "多多");
        // Several names in this block begin with a space. The space is part of the stored value
        // and is returned as-is.
        table.Add("456", " 库鲁");
        table.Add("457", "林宝");
        table.Add("458", "雷莎");
        table.Add("459", " 麻米欧");
        table.Add("460", " 贝蒂");
        table.Add("461", " 侯纳特");
        table.Add("462", " 托德");
        table.Add("463", "克莱因");
        table.Add("464", " 麻比司");
        table.Add("465", "艾力工");
        table.Add("466", " 图利扎");
        table.Add("467", " 沙德");
        table.Add("468", "卡伊");
        table.Add("469", " 克罗谢");
        table.Add("470", "巴拉奇");
        table.Add("471", "欧雷潘");
        table.Add("472", " 巴尔");
        table.Add("473", "莫洛卡");
        table.Add("474", "卡尔荣");
        table.Add("475", "艾空");
        table.Add("476", " 彭里拉");
        table.Add("477", " 四筒");
        table.Add("478", " 木奇");
        table.Add("479", "泰利提拉");
        table.Add("480", "阿里萌");
        table.Add("481", "帕尔力");
        table.Add("482", "卡里克");
        table.Add("483", " 西毛斯");
        table.Add("484", " 德利");
        table.Add("ePowerUpItem_DRAINBOW", "带上2个双彩虹炸弹开始游戏!");
        table.Add("ePowerUpItem_ALL", "请以折扣价使用4种道具吧！");
        table.Add("eSpecialGemShop", "只送给您的最特别优惠！\n现在购买钻石可以获得意外的奖励！");
        table.Add("eGemPresentInfo", "向好友赠送的钻石无法退还。");
        table.Add("eGemPresentResult", "向[0]赠送了\n钻石！");
        table.Add("eGemPresentMessageArrive", "[0]向您赠送了[1]个钻石！");
        table.Add("eGemPresentMessageArriveFp", "[0]收到钻石，向您发送了[1]点友情积分！");
        table.Add("eGemRequest", "向[0]发送索取钻石的\n信息。\n(超过24小时后才能向同样好友\n索取钻石。)");
        table.Add("eGemRequestMessage", "[0] 向您发送了索取钻石的信息。");
        table.Add("eGemRequestMessagePopup", "[0] 正在焦急地等待钻石。");
        table.Add("eSpecialItem_GemPopup", "您要使用钻石吗？");
        // The \" escapes put literal double quotes into the stored text around the quoted item
        // name.
        table.Add("eFPItemInfo_BestAnimal", "我一出来你就郁闷了吗?!\n\"召唤最强动物\"可在好友动物中\n召唤最强动物。\n这次特别让您免费使用\n不要继续讨厌我哦~");
        table.Add("eItemSpin_Info", "每玩[0]次游戏\n就能免费抽道具！\n让我们尽情玩游戏吧！");
        table.Add("eItemSpin_state", "玩[0]次后，可免费抽道具！");
        table.Add("ePromotion_Success", "成功发送奖励。");
        table.Add("eMessageBox_BlockUpgradeInfo", "升级攻击道具。");
        table.Add("eGemRequest_Off", "正在准备。\n请稍等一会儿。");
        table.Add("eGemRequest_IOS_CantSend", "在IOS里无法使用\n向好友赠送礼物的功能。.");
        table.Add("eToturialSpinItem01", "终于填满了能量槽！\n请按以下右边的道具抽奖键。");
        table.Add("eToturialSpinItem02", "进入紧张时刻~\n期待抽到好的道具\n点击抽奖键吧？");
        table.Add("eTip_BlockUpgrade_Button", "您的樱桃收满了！\n现在可以升级\n攻击武器！");
        table.Add("eTip_AnimalBlock_Button", "您的樱桃收满了！\n现在可以召唤\n动物朋友了！");
        table.Add("eMessageBox_SpecialGemShopGiveUp", "您真的要放弃吗？\n若关掉此弹窗\n无法购买本商品。");
        table.Add("ePowerUpInfo_LowLevel", "从3级开始可以使用道具。");
        table.Add("eMessageBox_ShowOffMessageFail", "获得了友情积分！\nKakao Talk信息发送失败。");
        table.Add("eAnimalInfo_TIME", "召唤时放置[0]个2秒计时方块");
        table.Add("eSynthesis_SelectAnimal", "请选择您想合成的动物等级。");
        table.Add("eSynthesis_NeadAnimal", "可以合成为[0]级的动物。\n点击一下'开始合成'键吧！");
        // There are four slots: [0] for the target level and [1]–[3] inside the parentheses.
        // Filling them with 3, 2, 1 and 4 gives 合成3级动物的材料动物不足。 then ([2]级 1/4) becomes (2级 1/4).
        table.Add("eSynthesis_FullAnimal", "合成[0]级动物的材料动物不足。\n([1]级 [2]/[3]) ");
        table.Add("eSynthesis_Start", "消灭材料动物并生成新动物。 \n(携带中的动物也包含在材料内。)");
        table.Add("eInviteCherry", "添加好友后\n可以获得礼物!");
        table.Add("eRecommendInfo", "请您向推荐波兔村保卫战的好友赠送礼物！");
        table.Add("eRecommendPopup", "把[0]选为推荐人赠送钻石。");
        table.Add("eRecommendError", "已经输入推荐好友。\n一个账号只能输入一次推荐好友。");
        table.Add("eInvitePresent_1", "成功添加3名好友，\n您获得了8个钻石。\n请马上确认信息箱吧！");
        table.Add("eInvitePresent_2", "成功达成添加5名好友，\n获得了2千个樱桃。\n请马上确认信息箱吧！");
        table.Add("eInvitePresent_3", "成功添加10名好友，\n您获得了18个钻石。\n请马上确认信息箱吧！");
        table.Add("eInvitePresent_4", "成功添加20名好友，\n您获得了[]。\n请马上确认动物商店吧！");
        table.Add("eCouponMessage_NotAvailable", "非奖励对象。");
        table.Add("eSynthesis_Warning", "合成材料中包括\n限定版动物。\n若开始合成该动物将消灭。\n\n继续合成吗？");
        table.Add("eMessageBox_SpinItemPaintInfo", "获得了油漆道具！\n点击油漆方块\n将以相同颜色排列\n画面上的方块。");
        table.Add("ePowerUpItem5", "以相同颜色再次排列方块！");
        table.Add("eMessageBox_SpinItemBlueberry", "获得了蓝莓时间道具！\n点击蓝莓方块\n把一定时间内所获得了樱桃\n全部换为蓝莓。");
        table.Add("ePowerUpItem6", "把获得的樱桃换为蓝莓咯！");
        table.Add("eMessageBox_SpinItemEmpty", "没有拥有的道具。\n可以通过开始游戏键右边的\n道具抽奖\n获得道具。");
        table.Add("eCherrySpin_B_Des", "旋转幸运转盘挑战樱桃大发！\n今日可旋转幸运转盘次数为： [0]次");
        table.Add("eMessageBox_CherrySpinAlert", "您使用25个钻石\n旋转樱桃转盘吗？");
        table.Add("eCherrySpin_A_Des", "成功获得了[0]樱桃!\n今天旋转幸运转盘的次数还剩[1]次。");
        table.Add("eCherrySpin_E_Des", "今日可旋转次数已完毕。\n离下一次樱桃转盘所剩余时间： [1]小时 [2]分。");
        table.Add("eMyBestScoreEvent_Name", "打破您的最高记录！");
        table.Add("eMyBestScoreEvent_Comment", "打破自己的记录后可获得[0]个钻石！");
        table.Add("eMyBestScoreEvent_Score", "目标分数 : [0]");
        table.Add("eMessageBox_MyBestScore", "恭喜您！\n因完成打破最高记录任务\n而获得了[0]个钻石。\n请确认信息箱！");
        table.Add("eSpecialItem_MagicSNor", "您使用钻石\n追加10秒游戏时间吗？");
        table.Add("eSpecialItem_MagicSPre", "您使用钻石\n追加13秒游戏时间吗？");
        table.Add("eItemStarInfo", "启动超级FEVER模式\n攻击力增加到3倍！");
        table.Add("eMessageBox_SpinItemItemStar", "获得了超级FEVER道具！\n点击超级FEVER方块后，\n在一定时间内会开启强力的FEVER模式，\n增强攻击力！");
        table.Add("eAnimalInfo_ScoreBonus", "召唤时获得 [0]%分数奖励");
        table.Add("eHelpBossKey", "* 若在画面上出现钥匙方块\n从底部移除方块，获取钥匙。\n* 积攒钥匙，可以开启BOSS对战之门！\n* 在BOSS对战中赢得胜利的话可以获得怪物成为您的动物！ ");
        table.Add("eForestHelperDes", "请召唤一下在BOSS对战中帮您的波兔村守护者！\n1次召唤可呼叫3个守护者。");
        table.Add("eTutorialKey1", "在BOSS对战里无法获得分数。\n因恶魔之气，蔬菜武器都枯萎了……\n但我身上有爷爷给我的闪电炸弹啦！\n您要记住若一起对战的动物朋友越多闪电炸弹\n也变得越多啊！！");
        table.Add("eTutorialKey11", "嗯……蔬菜武器没了，那可不可以投个石头呢？\n怪物的恶魔能量槽缩短后，\n它们会加入到我们的队伍里，加油吧！");
        table.Add("eTutorialKey2", "没能打败BOSS， \n但是今日您所缩短的能量槽会照样保存的，\n下次一定赢得胜利后获得钻石吧！\n今天就满足于获得1个钥匙吧。");
        table.Add("eTutorialKey3", "恭喜您~ 打败了BOSS！！\n这些怪物成为了我们的朋友。\n打开第4个动物格位并携带\n最多可以和4只动物一起作战!");
        table.Add("eMessageBoxKey", "已获得所有钥匙。\nBOSS对战之门已开启！");
        table.Add("eMessageBoxMonsterSlotOpen", "事BOSS专用格位。\n若在对战中赢得胜利\n就可以获得BOSS怪物！\n(从Lv.20开始进入BOSS对战)");
        table.Add("eTutorialSupport", "恶魔之气不断增加，\n但不要担心，波兔村守护者会一起作战的！\n这次我特别帮您呼叫守护者。");
        table.Add("eMessageBox_EventFriends", "恭喜您！\n您超越了[0]的排行！\n请确认信息箱！");
        // eMessageGiftInfoStart2 is followed by bare numeric keys from "575" to "603" that hold
        // reward sentences, most with a single [0] amount.
        table.Add("eMessageGiftInfoStart2", "打败貉子怪物获得了[0]个钻石！");
        table.Add("575", "打败中级班马获得了[0]个樱桃！");
        table.Add("576", "打败狗儿获得了动物抽奖券！");
        table.Add("577", "打败食蚁兽怪物获得了[0]个钻石！");
        table.Add("578", "打败鼹鼠怪物获得了[0]个钻石！");
        table.Add("579", "获得中奖奖励[0]点友情积分。");
        table.Add("580", "您中奖了升级活动！ 请确认一下官方网站！");
        table.Add("581", "获得登录奖励[0]个超级FEVER道具。");
        table.Add("582", "获得中奖奖励[0]个超级FEVER道具。");
        table.Add("583", "获得参加联赛奖励[0]个钻石！");
        table.Add("584", "获得波兔村保卫战联赛得第1名奖励[0]个钻石！");
        table.Add("585", "获得波兔村保卫战联赛得第2名奖励[0]个钻石！");
        table.Add("586", "获得波兔村保卫战联赛得第3名奖励[0]个钻石！");
        table.Add("587", "获得波兔村保卫战联赛得前10名奖励[0]个钻石！");
        table.Add("588", "获得参加波兔村保卫战联赛奖励[0]个樱桃！");
        table.Add("589", "在BOSS对战获得了动物抽奖券！");
        table.Add("590", "获得活动奖励[0]个超级FEVER道具。");
        table.Add("591", "获得足球收藏奖励[0]个钻石！");
        table.Add("592", "获得足球收藏奖励[0]个樱桃！");
        table.Add("593", "获得足球收藏奖励[0]个好友动物道具！");
        table.Add("594", "获得足球收藏奖励[0]个彩虹道具！");
        table.Add("595", "获得足球收藏奖励[0]个追加5秒的道具！");
        table.Add("596", "获得足球收藏奖励[0]个删除一种颜色道具！");
        table.Add("597", "获得足球收藏奖励[0]个超级炸弹道具！");
        table.Add("598", "获得足球收藏奖励[0]个油漆道具！");
        table.Add("599", "获得足球收藏奖励[0]个蓝莓道具！");
        table.Add("600", "获得足球收藏奖励[0]个超级FEVER道具！");
        table.Add("601", "获得足球收藏奖励[0]个动物抽奖券！");
        table.Add("602", "获得足球收藏奖励银级以上动物抽奖券！");
        table.Add("603", "获得足球收藏奖励金级以上动物抽奖券！");
        // From "604" to "623" the values are short digit strings. A lookup for "604" returns the
        // text 81, not a number, and any arithmetic would need int.Parse or similar first.
        table.Add("604", "81");
        table.Add("605", "82");
        table.Add("606", "83");
        table.Add("607", "84");
        table.Add("608", "85");
        table.Add("609", "86");
        table.Add("610", "87");
        table.Add("611", "88");
        table.Add("612", "89");
        table.Add("613", "90");
        table.Add("614", "91");
        table.Add("615", "92");
        table.Add("616", "93");
        table.Add("617", "94");
        table.Add("618", "95");
        table.Add("619", "96");
        table.Add("620", "97");
        table.Add("621", "98");
        table.Add("622", "99");
        table.Add("623", "100");
        // eMessageBox_SummNor here and eMessageBox_SummPre near the top are separate entries for
        // two summon modes, each ending with a question.
        table.Add("eMessageBox_SummNor", "在普通抽奖可以抽到\n所有等级的动物。\n开始抽奖吗？");
        table.Add("eMessageBox_Level20", "从20级开始\n可以参加BOSS对战。");
        table.Add("eBossBattleDescription", "请选择在BOSS对战中对战的BOSS怪物！\n钥匙最多可以拥有30个。");
        table.Add("eMessageBox_BossBattleKeyEmpty", "您的钥匙不足。\n请通过开启游戏\n积攒钥匙吧！");
        table.Add("eMessageBox_BossBattleStart", "若进入BOSS对战，\n就会消耗钥匙。\n开始BOSS对战吗？");
        table.Add("CommandManager_ErrorOccured", "发生错误。");
        table.Add("LastRanking", "上周排名");
        // The upper-case keys from here on follow a different naming style but behave like every
        // other entry. SWITCH_ACCOUNT_AT_TITLE carries two slots, [0] and [1], and RELOCATE_DENY
        // carries one.
        table.Add("SWITCH_ACCOUNT_AT_TITLE", "[0]的游戏记录[1]存在，是否对该账号进行绑定？");
        table.Add("SWITCH_ACCOUNT_AT_OPTION", "使用账号绑定将同步您游客模式的关卡得分以及购买内容，但游客模式的道具信息将会丢失，是否进行同步？");
        table.Add("SWITCH_ACCOUNT_SUCCESS", "账号同步完成!请重新登录游戏！");
        table.Add("RELOCATE_DENY", "账号绑定成功。一个游客账号只能对应绑定一个[0]账号。");
        table.Add("RELOCATE_NOTFOUND", "该游客账号没有任何游戏记录。");
        table.Add("RELOCATE_CONFLICT", "该账号已被绑定，请使用其他账号！");
        table.Add("TAOBAO", "淘宝");
        table.Add("UC", "九游");
        table.Add("LENGJING", "棱镜");
        table.Add("NOTICE", "通知");
        table.Add("ALERT_GUEST_PURCHASE", "游客模式在更换手机终端时所有购买内容和关卡信息将被初始化，为了您的账号安全请在设置中进行账号绑定！\n是否真的进行购买？");
        table.Add("SERVICE_INFO_LABEL", "兔思密达玩家QQ交流群 : 100000000");
        // StringEnd maps to its own name and is the last Add. Once this line runs without
        // throwing, every entry above is in the table.
        table.Add("StringEnd", "StringEnd");
        // Publishes the filled dictionary. This is the only assignment to the readonly field.
        stringTable = table;
    }

    /// <summary>
    /// Returns the same dictionary instance on every call, not a copy. A caller that adds, removes
    /// or overwrites an entry changes what every other holder sees. Dictionary allows many
    /// simultaneous readers only while nothing writes to it.
    /// </summary>
    public System.Collections.Generic.Dictionary<string, string> GetStringTable() {
        return stringTable;
    }
}
