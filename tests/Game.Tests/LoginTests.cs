using Xunit;

namespace Game.Tests
{
	[Collection("game")]
	public class LoginTests
	{
		[Fact]
		public void GuestLoginShowsTheGuestInTheLobby()
		{
			Play.ToLogin();
			Play.Click("btn_enter_guest");
			Assert.True(Play.Until(Play.InLobby, 15));
			Play.Wait(1);
			GameServer.User guest = Play.Server.FindByToken(GlobalObject.instance.GetCurrentAccount().token);
			Assert.StartsWith("guest", guest.nickname);
			Assert.Contains("MenuUIManager/name label=\"" + guest.nickname + "\"", Play.Screen());
			Assert.Contains("MenuUIManager/money label=\"" + guest.money + "\"", Play.Screen());
		}
	}
}
