/*
 * Checks ChangeWorld at player level 2: world 1 becomes the current world and keeps the
 * package-machine unlock and the base goods level of 2 that were set on the world before it.
 */
using Xunit;

public class DataLayerTests
{
    [Fact]
    public void ChangeWorldCarriesTheWorldForwardToTheNextLevel()
    {
        GameRun.Restart();
        Assert.True(GameRun.StartManagers());
        GameRun.LoadData();
        PlayerModel player = DataStatic.player;
        player.GetCurrentWorld().SetPackageMachiemUnlock(true);
        player.GetCurrentWorld().worldGoodsModel.SetGoodsLevel((int)BoxType.Base, 2);

        player.SetLevel(2);
        player.ChangeWorld();
        BaseWorldModel next = player.GetCurrentWorld();
        // Same, not Equal: the current world must be the very object that GetWorldById(1) returns.
        Assert.Same(player.GetWorldById(1), next);
        Assert.Equal(1, next.GetId());
        Assert.True(next.GetPackageMachiemUnlock());
        Assert.Equal(2, next.worldGoodsModel.GetGoodsLevel((int)BoxType.Base));
    }
}
