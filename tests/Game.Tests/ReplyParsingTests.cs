/*
 * Tests for how CommandManager parses and routes server replies. The constructor puts a
 * DataManager and a CommandManager on one GameObject, and Dispose tears both down. The routing
 * test reaches private members by reflection: Queue reads the pending command list, and Receive
 * encodes a body with MakeMessage, then hands it to OnResponseReceived as if it came from the
 * network. Each case queues one command and delivers one reply, then checks the callback's results
 * and the queue length.
 */
using System.Collections.Generic;
using System.Reflection;
using PokopangProtocols;
using UnityEngine;
using Xunit;

// How replies are parsed and where CommandManager routes them: HTTP 200 to the callback with 1; an
// error body to the callback with 0 only for an expected code; 6 and 8 to their popups; any other
// code to the retry popup, keeping the command queued for a resend.
public class ReplyParsingTests : System.IDisposable
{
    readonly GameObject _go;
    readonly CommandManager _manager;

    public ReplyParsingTests()
    {
        _go = new GameObject("Managers");
        _go.AddComponent<DataManager>();
        _manager = _go.AddComponent<CommandManager>();
    }

    public void Dispose()
    {
        Object.DestroyImmediate(_go);
        // The instance is static and outlives the destroyed object, so it is cleared here to keep
        // a later test from finding a stale DataManager.
        DataManager.instance = null;
    }

    [Fact]
    public void JsonWrapperFillsNestedReplyTypes()
    {
        var list = PokopangJsonWrapper.Deserialize<Protocol_MessageList>(
            "{\"data\":[{\"id\":12,\"type\":100,\"fsno\":\"7\",\"ts\":1437613137," +
            "\"reward\":{\"type\":4,\"count\":1,\"extra\":0,\"message\":\"hello\",\"msgType\":1}}]}");
        Assert.Single(list.data);
        Assert.Equal(12, list.data[0].id);
        Assert.Equal((int)Pokopang.MessageItemType.Clover, list.data[0].reward.type);
        Assert.Equal("hello", list.data[0].reward.message);
        // No user field appears in the JSON, so the nested _user stays null after deserializing.
        Assert.Null(list.data[0]._user);

        // getFriendInfoList carries each friend as a JSON string of its own.
        var friends = PokopangJsonWrapper.Deserialize<GetFriendInfoListResponse>(
            "{\"friendInfo\":[\"{\\\"sno\\\":\\\"42\\\",\\\"isRcvClover\\\":1,\\\"comments\\\":\\\"hi\\\",\\\"lastAno\\\":101}\"]}");
        // The outer parse gives each friend only as a string, so a second Deserialize is needed to
        // turn that string into the typed friend.
        var friend = PokopangJsonWrapper.Deserialize<FriendInfoType_Modified>(friends.friendInfo[0]);
        Assert.Equal("42", friend.sno);
        Assert.Equal(1, friend.isRcvClover);
        Assert.Equal(101, friend.lastAno);

        var login = PokopangJsonWrapper.Deserialize<LoginResponse>(
            "{\"userinfo\":{\"sessionid\":\"s1\",\"coin\":30,\"cloverets\":1437613137},\"data\":[{\"ano\":101,\"upg\":2,\"slot\":0}],\"bossdata\":[]}");
        Assert.Equal("s1", login.userinfo.sessionid);
        Assert.Equal(30, login.userinfo.coin);
        Assert.Equal(2, login.data[0].upg);
    }

    [Fact]
    public void IsJsonParsableTellsErrorBodiesFromOtherText()
    {
        Assert.True(CommandManager.IsJsonParsable<ResponseErrorMsg>("{\"code\":34,\"message\":\"not found\"}"));
        Assert.False(CommandManager.IsJsonParsable<ResponseErrorMsg>("<html>502 Bad Gateway</html>"));
        // The text is valid JSON, but ts holds a string where the type wants a number, so it still
        // counts as not parsable.
        Assert.False(CommandManager.IsJsonParsable<GetTimeResponse>("{\"ts\":\"soon\"}"));
    }

    List<Command> Queue()
    {
        // This looks the field up by name, so renaming commandList makes GetField return null and
        // the call throw.
        return (List<Command>)typeof(CommandManager).GetField("commandList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(_manager);
    }

    void Receive(bool success, int status, Dictionary<string, object> body)
    {
        // Building the bytes with the manager's own MakeMessage keeps the encoding the same as
        // what OnResponseReceived expects.
        byte[] bytes = (byte[])typeof(CommandManager).GetMethod("MakeMessage", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(_manager, new object[] { body });
        typeof(CommandManager).GetMethod("OnResponseReceived", BindingFlags.Instance | BindingFlags.NonPublic)
            .Invoke(_manager, new object[] { "http://127.0.0.1/friends/sendClover.privilix", success, status, bytes, "body" });
    }

    [Fact]
    public void RepliesAreRoutedByStatusAndErrorCode()
    {
        var results = new List<int>();
        List<int> expected = Global.MakeExceptionList(NetworkException.MsgTargetUserNotFound);
        System.Action send = () => _manager.AddCommand("friends/sendClover.privilix", new Dictionary<string, object>(), null, false, expected, (result, data) => results.Add(result));

        send();
        Receive(true, 200, new Dictionary<string, object> { { "balance", null } });
        Assert.Equal(new[] { 1 }, results);
        Assert.Empty(Queue());

        send();
        // The code is in the expected list, so the callback gets 0 and the command leaves the
        // queue.
        Receive(false, 500, new Dictionary<string, object> { { "code", (int)NetworkException.MsgTargetUserNotFound }, { "message", "no user" } });
        Assert.Equal(new[] { 1, 0 }, results);
        Assert.Empty(Queue());

        send();
        // This code has its own popup: the callback is skipped, so results stay {1, 0}, and the
        // command is still dropped.
        Receive(false, 500, new Dictionary<string, object> { { "code", (int)NetworkException.Maintainance }, { "message", "maintenance" } });
        Assert.Equal(new[] { 1, 0 }, results);
        Assert.Empty(Queue());

        send();
        Receive(false, 500, new Dictionary<string, object> { { "code", (int)NetworkException.MsgRecvDeny }, { "message", "deny" } });
        Assert.Equal(new[] { 1, 0 }, results);
        // This code is neither expected nor a popup code, so it leaves the one command queued for
        // a resend.
        Assert.Single(Queue());
    }
}
