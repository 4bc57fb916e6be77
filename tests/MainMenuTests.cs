using UnityEngine;
using Xunit;

public class MainMenuTests : EngineTest {
	[Fact]
	public void J1_SelectingTheGirlSwapsPictureAndNameWhenTheTweensEnd () {
		MainMenuController menu = Scene.MainMenu();
		menu.gameObject.SendMessage("OnSelectGirl");
		Assert.Equal("Hana\nThe young chef", Text(menu.nameText));
		Assert.False(menu.girlChar.collider.enabled);
		PlayerLoop.Run(0.3f);
		Assert.True(Shows(menu.charImage, "chara-girl"));
		Assert.False(menu.girlChar.collider.enabled);
		PlayerLoop.Run(0.5f);
		Assert.True(menu.girlChar.collider.enabled);
		Assert.Equal(280f, menu.charImage.transform.position.x);

		menu.gameObject.SendMessage("OnSelectGirl");
		Assert.Equal(new[] { "button_select" }, AudioController.playedSounds.ToArray());
	}
}
