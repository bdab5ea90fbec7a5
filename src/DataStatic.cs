/*
 * Holds the saved player, shop and player-record models that the game reads everywhere. Init loads
 * them through the save manager; it needs DicStatic.Init first, since PlayerModel reads the
 * character table.
 */
public class DataStatic
{
    public static PlayerModel player;
    public static ShopModel shop;
    public static PlayerRecordModel playerRecord;

    public static void Init()
    {
        player = PlayerModel.GetPlayer(Mgr.saveMgr.Load<PlayerInfo>());
        shop = ShopModel.GetShop(Mgr.saveMgr.Load<ShopInfo>());
        playerRecord = PlayerRecordModel.GetPlayerRecord(Mgr.saveMgr.Load<PlayerRecordInfo>());
    }
}
