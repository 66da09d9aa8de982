/*
 * Handles the market message group for the normal shop, the mall, the reserve shop stored under
 * ShopBlack, and the personal shop. Normal and mall stock live in PlayerData.GlobalData, while
 * black-market and personal stock live in PlayerData.MyData. Handlers update these tables by goods
 * ID or slot index and redraw the matching shop window through MasterWnd. Full shop lists are
 * parsed by MasterMessage.Parse under the enter-environment main code, and this class triggers
 * only the redraw afterwards.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MarketEventParser : EventParser {
    /// <summary>
    /// Instance table of market failure text; an enFail value not listed here throws
    /// KeyNotFoundException in SUB_G_MARKET_REQUEST_FAIL.
    /// </summary>
    private readonly Dictionary<MARKET_FAIL, string> ErrTxtMarket = new Dictionary<MARKET_FAIL, string>() {
        { MARKET_FAIL.MAEKET_DIAMOD_LACK ,"钻石不足" },
        { MARKET_FAIL.MARKET_BAG_FULL ,"背包已满！" },
    };

    public MarketEventParser() { }

    public override CMD_GAME MainMessage { get { return CMD_GAME.MAIN_G_MARKET_EVENT_CITY; } }

    public override List<CMD_GAME> listSubMessages {
        get {
            var list = new List<CMD_GAME>();

            list.Add(CMD_GAME.SUB_G_MARKET_PUSH_BLACK);
            list.Add(CMD_GAME.SUB_G_MARKET_PUSH_MALL);
            list.Add(CMD_GAME.SUB_G_MARKET_RESERVE_UPDATE);
            list.Add(CMD_GAME.SUB_G_MARKET_REFRESH);
            list.Add(CMD_GAME.SUB_G_MARKET_REFRESH_BLACK);
            list.Add(CMD_GAME.SUB_G_MARKET_REQUEST_FAIL);
            list.Add(CMD_GAME.SUB_G_MARKET_UPDATE_MASTER);
            list.Add(CMD_GAME.SUB_G_MARKET_DATA_ERROR);

            list.Add(CMD_GAME.SUB_G_SHOPPING_INFO);
            list.Add(CMD_GAME.SUB_G_SHOPPING_MALL_INFO);
            list.Add(CMD_GAME.SUB_G_SHOPPING_BLACKMARKET_INFO);
            list.Add(CMD_GAME.SUB_G_MARKET_PARSONAL);

            return list;
        }
    }

    void Start() {

    }

    void Update() {

    }

    #region ==== 接受数据包 ====

    void SUB_G_MARKET_PUSH_BLACK(CMD_Net_Mes nmes) {

    }

    void SUB_G_MARKET_PUSH_MALL(CMD_Net_Mes nmes) {
    }

    void SUB_G_MARKET_RESERVE_UPDATE(CMD_Net_Mes nm) {
        var info = Converter.Bytes2Struct<CMD_G_MarketGoodsInfo>(nm.byteData);

        // iIndex carries the market type, which appears in the log line and reaches ShopWnd with
        // the record.
        var goodsData = new CMD_G_ItemData() { iIndex = info.iMarketType, iID = info.iGoodsID, iCount = info.iNum };
        // Routes by market type. Normal and both mall types replace the whole record in
        // GlobalData: MALL2, goods 7, count 3 stores {iIndex MALL2, iID 7, iCount 3} under
        // ShopMall key 7.
        switch (info.iMarketType) {
            case (int)MarketDailyType.NORMAL:
                PlayerData.GlobalData[(long)MConst.PtrID.ShopNormal, goodsData.iID] = goodsData;
                break;
            case (int)MarketDailyType.MALL1:
            case (int)MarketDailyType.MALL2:
                PlayerData.GlobalData[(long)MConst.PtrID.ShopMall, goodsData.iID] = goodsData;
                break;
            case ((int)MarketDailyType.RESERVE_BUY):
            case ((int)MarketDailyType.RESERVE_SALE):
                // Reserve buy and sale change only the count of the stored black-market record for
                // this goods ID; its other fields keep their values.
                CMD_G_ItemData pValue = PlayerData.MyData.GetData<CMD_G_ItemData>((long)MConst.PtrID.ShopBlack, goodsData.iID);
                pValue.iCount = goodsData.iCount;
                PlayerData.MyData[(long)MConst.PtrID.ShopBlack, goodsData.iID] = pValue;
                break;
            case ((int)MarketDailyType.SUB_G_MARKET_PARSONAL):
                // The personal record is read by goods ID and written back under its own iGoodsID.
                CMD_G_MarketPersonalInfo pValue2 = PlayerData.MyData.GetData<CMD_G_MarketPersonalInfo>((long)MConst.PtrID.Personality_Shopping, goodsData.iID);
                pValue2.iGoodsCount = goodsData.iCount;
                PlayerData.MyData[(long)MConst.PtrID.Personality_Shopping, pValue2.iGoodsID] = pValue2;
                break;
            default:
                // Unknown market types return here, which skips both the log line and the window
                // update.
                return;
        }

        Debug.Log("Shop:" + goodsData.iIndex + "; ID:" + goodsData.iID + "; Cnt:" + goodsData.iCount);

        MasterWnd.UpdateDisplay<ShopWnd>(goodsData);
    }

    void SUB_G_MARKET_REFRESH(CMD_Net_Mes nm) {
        // Both tables are replaced with empty dictionaries before MasterData's init methods run,
        // so the previous entries are discarded first.
        PlayerData.GlobalData[(long)MConst.PtrID.ShopNormal] = new Dictionary<long, ValueType>();
        PlayerData.GlobalData[(long)MConst.PtrID.ShopMall] = new Dictionary<long, ValueType>();

        MasterData.InitMarketNormalData();
        MasterData.InitMarketMallData();

        MasterWnd.UpdateDisplay<MasterShop>(PlayerData.GlobalData.GetDict((long)MConst.PtrID.ShopNormal));
        MasterWnd.UpdateDisplay<MasterMall>(PlayerData.GlobalData.GetDict((long)MConst.PtrID.ShopMall));
    }

    void SUB_G_MARKET_REFRESH_BLACK(CMD_Net_Mes nm) {
        var bsFor = Converter.Bytes2Struct<CMD_G_MarketRefreshBlack>(nm.byteData);

        // goodsData and blackGoodsData are scratch values, reused by reference for all six goods
        // IDs.
        var goodsData = new CMD_G_ItemData();

        var blackGoodsData = new G_MarketBlackGoods();
        // Each goods ID is stored under the converted record's iIndex only when the conversion
        // returns true; a false result leaves that black-market entry unchanged.
        if (MasterData.BlackGoodDataToItemData(ref blackGoodsData, ref goodsData, bsFor.iGoodsID1)) {
            PlayerData.MyData[(long)MConst.PtrID.ShopBlack, goodsData.iIndex] = goodsData;
        }
        if (MasterData.BlackGoodDataToItemData(ref blackGoodsData, ref goodsData, bsFor.iGoodsID2)) {
            PlayerData.MyData[(long)MConst.PtrID.ShopBlack, goodsData.iIndex] = goodsData;
        }
        if (MasterData.BlackGoodDataToItemData(ref blackGoodsData, ref goodsData, bsFor.iGoodsID3)) {
            PlayerData.MyData[(long)MConst.PtrID.ShopBlack, goodsData.iIndex] = goodsData;
        }
        if (MasterData.BlackGoodDataToItemData(ref blackGoodsData, ref goodsData, bsFor.iGoodsID4)) {
            PlayerData.MyData[(long)MConst.PtrID.ShopBlack, goodsData.iIndex] = goodsData;
        }
        if (MasterData.BlackGoodDataToItemData(ref blackGoodsData, ref goodsData, bsFor.iGoodsID5)) {
            PlayerData.MyData[(long)MConst.PtrID.ShopBlack, goodsData.iIndex] = goodsData;
        }
        if (MasterData.BlackGoodDataToItemData(ref blackGoodsData, ref goodsData, bsFor.iGoodsID6)) {
            PlayerData.MyData[(long)MConst.PtrID.ShopBlack, goodsData.iIndex] = goodsData;
        }

        // UI显示
        MasterWnd.UpdateDisplay<BlackShop>(PlayerData.MyData.GetDict((long)MConst.PtrID.ShopBlack));
    }

    void SUB_G_MARKET_REQUEST_FAIL(CMD_Net_Mes nm) {
        var info = Converter.Bytes2Struct<CMD_G_MarketRequestFail>(nm.byteData);
        Toast.Show(ErrTxtMarket[info.enFail]);
    }

    void SUB_G_MARKET_UPDATE_MASTER(CMD_Net_Mes nm) {
        var info = Converter.Bytes2Struct<CMD_G_MarketMaster>(nm.byteData);

        var masterData = PlayerData.MyData.GetData<CMD_G_MasterData>((long)MConst.PtrID.UserBase);
        // Only gold and diamonds change; the other master fields keep their stored values.
        masterData.iGold = info.iGold;
        masterData.iDiamond = info.iDiamond;
        TownMain.SetMasterInfo(masterData);

        MasterWnd.UpdateDisplay<ShopWnd>();
    }

    void SUB_G_SHOPPING_INFO(CMD_Net_Mes nm) {
        // The full normal-shop list is parsed by MasterMessage.Parse under the enter-environment
        // code, and the window then redraws from GlobalData.
        MasterMessage.Parse(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_SHOPPING_INFO, nm);
        MasterWnd.UpdateDisplay<MasterShop>(PlayerData.GlobalData.GetDict((long)MConst.PtrID.ShopNormal));
    }

    void SUB_G_SHOPPING_MALL_INFO(CMD_Net_Mes nm) {
        MasterMessage.Parse(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_SHOPPING_MALL_INFO, nm);
        MasterWnd.UpdateDisplay<MasterMall>(PlayerData.GlobalData.GetDict((long)MConst.PtrID.ShopMall));
    }

    void SUB_G_SHOPPING_BLACKMARKET_INFO(CMD_Net_Mes nm) {
        MasterMessage.Parse(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_SHOPPING_BLACKMARKET_INFO, nm);
        MasterWnd.UpdateDisplay<BlackShop>(PlayerData.MyData.GetDict((long)MConst.PtrID.ShopBlack));
    }

    void SUB_G_MARKET_PARSONAL(CMD_Net_Mes nm) {
        // The personal-shop list is drawn in the MasterMall window, read from MyData rather than
        // GlobalData.
        MasterMessage.Parse(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_MARKET_PARSONAL, nm);
        MasterWnd.UpdateDisplay<MasterMall>(PlayerData.MyData.GetDict((long)MConst.PtrID.Personality_Shopping));
    }

    void SUB_G_MARKET_DATA_ERROR(CMD_Net_Mes nm) {
        // Shows fixed error text without reading the payload.
        Toast.Show("数据错误");
    }
    #endregion
}
