/*
 * Game-wide enums plus one delegate type, covering animal properties, rewards, blocks, dialog
 * boxes, purchase checks, directions and load stages. Members without an explicit number take the
 * previous value plus one, so inserting a member shifts every later implicit value.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Every member has an explicit value from 0 to 12, so reordering members does not change their
/// numbers.
/// </summary>
public enum AnimalProperty
{
    Normal = 0,        //x1 score
    POISON = 1,    //fail when crash with this
    CHERRY = 2,    //+3 cherry  and x1 score
    CHERRYPERCENT = 3,    //+7%  (+14%  +21%  +28%)
    TIME = 4,     //+3sec  x1 score
    LUCKYPERCENT = 5,    //+1%  (+2%    +3%    +5%)
    FEVERTIME = 6,    // fever +1sec
    SCOREBONUS = 7,  //score +5%  (+10% +15%  +20%)
    EXP = 8,         //+3exp  x1 score
    BOMB = 9,        //+1 bomb （+2  +3）
    RAINBOW = 10,    
    DRAINBOW = 11,
    SUPERBOMB = 12,
};

public enum AttendanceRewardItemEnum
{
    /// <summary>
    /// NONE is -1 and CLOCK is 0, so the thirteen rewards take the values 0 to 12, with DRAINBOW at
    /// 12.
    /// </summary>
    NONE = -1,
    CLOCK = 0, // 时钟
    REMOVE_COLOR,// 指定颜色消除
    DIA3,// 彩钻3个
    CHERRY,// 樱桃奖励
    FP,// 朋友体力
    DIA5,// 彩钻5个
    RAINBOW,// 彩虹
    SUPERBOMB,// 超级炸弹
    DIA8,// 彩钻8个
    PAINT,// 染色炸弹
    BLUEBERRY,// 蓝莓
    STAR_FEVER,// 星星FEVER
    DRAINBOW,// 双彩虹
}

/// <summary>
/// Has the same members and values as BlockAttribute2, yet the two types convert to each other only
/// by an explicit cast.
/// </summary>
public enum BlockAttribute1
{
    eNone = 0,
    eRabbit = 1,
}

public enum BlockAttribute2
{
    eNone = 0,
    eRabbit = 1,
}

public enum BlockState
{
    eIdle = 0,
    eSelected,
    ePang,
    eDeltaPang,
    eBomb,
    eBombSuper,
    eRainbow,
    ePaint,
    eStarMode,
    eBlueberry,
    eThunder,
    eDormancy,
}
 
public enum BlockType
{
    none = 0,

    blockA,
    blockB,
    blockC,
    blockD,
    blockE,
    /// <summary>
    /// blockA to blockE are 1 to 5, so eNum is 6; the members after it run on from blockBomb at 7
    /// to eExNum at 23.
    /// </summary>
    eNum,

    blockBomb,
    blockBombSuper,

	blockRainbow,
	blockRainbowDouble,

    itemPaint,
    itemStar,
    itemBlueberry,

    blockStone,
    blockIce,

	// Key and Boss 2014.12.13
	blockKeyBoss,

    blockBall,
    blockRewardCherry,
    blockRewardKey,
    blockRewardAnimalTicket,
    blockRewardGem,
	blockThunder,

	// 非使用
	eExNum,

    /// <summary>
    /// Animals restart at 100: blockRabbit1 is 101 and each animal takes three values, so
    /// blockTiger3 is 160 and blockWC is 166.
    /// </summary>
    eAnimalStart = 100,
    blockRabbit1,
    blockRabbit2,
    blockRabbit3,
    blockMole1,
    blockMole2,
    blockMole3,
    blockSheep1,
    blockSheep2,
    blockSheep3,
    blockFox1,
    blockFox2,
    blockFox3,
    blockRaccoon1,
    blockRaccoon2,
    blockRaccoon3,
    blockDeer1,
    blockDeer2,
    blockDeer3,
    blockDog1,
    blockDog2,
    blockDog3,
    blockCat1,
    blockCat2,
    blockCat3,
    blockZebra1,
    blockZebra2,
    blockZebra3,
    blockMonkey1,
    blockMonkey2,
    blockMonkey3,
    blockSheepBig1,
    blockSheepBig2,
    blockSheepBig3,
    blockWildpig1,
    blockWildpig2,
    blockWildpig3,
    blockKangaroo1,
    blockKangaroo2,
    blockKangaroo3,
    blockWolf1,
    blockWolf2,
    blockWolf3,
    blockBear1,
    blockBear2,
    blockBear3,
    blockCheetah1,
    blockCheetah2,
    blockCheetah3,
    blockRhino1,
    blockRhino2,
    blockRhino3,
    blockLion1,
    blockLion2,
    blockLion3,
    blockEagle1,
    blockEagle2,
    blockEagle3,
    blockTiger1,
    blockTiger2,
    blockTiger3,

    blockChrismas2013,
    blockYonha,
    blockDaywhite,
    block1000,
    blockUnicorn,
    blockWC,

    
    blockEventRabbit1 = 300,
    blockFPBear1,
    blockEventPandaboni,
    blockEventCatboni,     
    /// <summary>
    /// eAnimalNum is 304, one past blockEventCatboni, so it bounds the event block range rather
    /// than counting animals.
    /// </summary>
    eAnimalNum,

    eMonsterFriend = 305,
};

public enum BoxType
{
    eAllText_OK,
    eImageText_OK,
    eImageText_Buy,
    eImageText_BuyCherry,
    eImageText_OkWithTexture,
    eImageText_NoYes,
}

public enum CheckPurchaseState
{
    PURCHASE_PENDING = 1,
    PURCHASE_SUCCESS = 2,
    PURCHASE_FAIL = 9,
}

public enum CloseBlock
{
    eUp = 0,
    eDown,
    eRightUp,
    eRightDown,
    eLeftUp,
    eLeftDown,

    eNum,
}

/// <summary>
/// Handlers take an integer result and a string payload and return an IEnumerator, so they can run
/// as a coroutine.
/// </summary>
public delegate IEnumerator CommandDelegate(int in_result, string in_data);


public enum DataLoadState
{
    eNone = 0,
    PlatformLogin,  // 与组内账号平台登录
    KTPlayLogin,    // 与KTPlay登录
    GameServerLogin,// 与游戏服务器登录
    LoadFriendInfo, // 与朋友排名信息
    LoadScoreInfo,  // 读取分数榜信息
    eUpdataData,    // 调用ClientData更新服务器数据
}
