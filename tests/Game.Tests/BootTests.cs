using UnityEngine;
using Xunit;

public class BootTests
{
	// A new guest agrees to play as a guest, picks a nickname, logs in and lands in the lobby
	// with the balances the server holds on the top bar.
	[Fact]
	public void NewGuestLogsInAndReachesTheLobby()
	{
		using (var play = new Play())
		{
			play.Server.State.exp = 10;  // has played before, so the lobby follows rather than the prologue
			play.Server.State.coin = 1234;
			play.Boot();
			play.SignUp();
			play.Until(() => Application.loadedLevelName == "Menu" && TopUI.instance != null && TopUI.instance._cherryCount.text == "1,234");
			Assert.Equal("Poko-1", play.Server.State.nickName);
			Assert.Equal(1234, Global._allCherryCount);
			// the account's sno is kept, so that another account on this device is told apart
			Assert.Equal(DataManager.instance.userProfile.sno, SaveManager.GetString("sno"));
			// the guest's account is this device's own: its client id is built from the device id
			Assert.Equal(play.Server.State.userId, play.Server.State.accounts["UC_" + SystemInfo.deviceUniqueIdentifier]);
		}
	}
}
