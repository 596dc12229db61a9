using UnityEngine;
using Xunit;

public class SmokeTests {
	[Fact]
	public void RoundStarts() {
		MyGameManager game = World.Play();
		Assert.True(EverGreen.isGameRunning);
		Assert.Equal(42, game.listeBekleyenObjeler.Count + game.listeBonusBekleyenObjeler.Count + game.listePatlayiciBekleyenObjeler.Count);
	}

	[Fact]
	public void RoundStartsAgain() {
		MyGameManager game = World.Play();
		Assert.True(EverGreen.isGameRunning);
		Assert.Equal(42, game.listeBekleyenObjeler.Count + game.listeBonusBekleyenObjeler.Count + game.listePatlayiciBekleyenObjeler.Count);
	}
}
