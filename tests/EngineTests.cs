using System.Collections;
using System.Collections.Generic;
using System.IO;
using ccU3DEngine;
using Mono.Data.Sqlite;
using Xunit;

public class EngineTests
{
    static PackHead Head(int iPackType)
    {
        PackHead h = new PackHead();
        h.iPackType = iPackType;
        return h;
    }

    [Fact]
    public void RouterHandsStructAndCountedListBodiesToTheirHandlers()
    {
        ccSocketMessagePool pool = new ccSocketMessagePool();
        List<object> aOne = new List<object>();
        List<object> aList = new List<object>();
        // The last argument picks the body shape: 0 reads one struct, 1 reads a count and then
        // that many structs, as the two bodies below show.
        pool.f_AddListener(SocketCommand.PING.ToString(), new basicNode1(), o => aOne.Add(o), null, 0);
        pool.f_AddListener(SocketCommand.CMsg_GTC_tollgateData.ToString(), new basicNode2(), o => aList.Add(o), null, 1);

        CreateSocketBuf b = new CreateSocketBuf();
        b.f_Add(1234);
        pool.f_Router(Head(SocketCommand.PING), b.f_GetBuf(), 0);
        Assert.Equal(1234, ((basicNode1)aOne[0]).value1);

        b = new CreateSocketBuf();
        b.f_Add(2);
        b.f_Add(new basicNode2 { value1 = 1, value2 = 2, value3 = 3 });
        b.f_Add(new basicNode2 { value1 = 4, value2 = 5, value3 = 6 });
        pool.f_Router(Head(SocketCommand.CMsg_GTC_tollgateData), b.f_GetBuf(), 0);
        Assert.Equal(2, aList.Count);
        Assert.Equal(6, ((basicNode2)aList[1]).value3);

        // A count of 0 still calls the handler once, with null, so the list grows to 3 with a null
        // last entry.
        b = new CreateSocketBuf();
        b.f_Add(0);
        pool.f_Router(Head(SocketCommand.CMsg_GTC_tollgateData), b.f_GetBuf(), 0);
        Assert.Equal(3, aList.Count);
        Assert.Null(aList[2]);
    }

    [Fact]
    public void RouterHandsInt2BodyAsDataCountAndList()
    {
        ccSocketMessagePool pool = new ccSocketMessagePool();
        int iData1 = 0, iNum = 0;
        ArrayList aData = null;
        pool.f_AddListener_Int2(SocketCommand.CTG_DropResult.ToString(), new basicNode2(), (a, n, l) => { iData1 = a; iNum = n; aData = l; }, null);

        CreateSocketBuf b = new CreateSocketBuf();
        // The Int2 body is one int handed over as data, then a count, then that many structs.
        b.f_Add((int)eMsgOperateType.OT_DrawRandonNpc);
        b.f_Add(2);
        b.f_Add(new basicNode2 { value1 = 1, value2 = 1001, value3 = 50 });
        b.f_Add(new basicNode2 { value1 = 3, value2 = 2002, value3 = 1 });
        pool.f_Router(Head(SocketCommand.CTG_DropResult), b.f_GetBuf(), 0);

        Assert.Equal((int)eMsgOperateType.OT_DrawRandonNpc, iData1);
        Assert.Equal(2, iNum);
        Assert.Equal(2002, ((basicNode2)aData[1]).value2);
    }

    [Fact]
    public void MessagePoolCallsListenersUntilRemovedOrTheirOwnerIsDestroyed()
    {
        ccMessagePool pool = new ccMessagePool();
        UnityEngine.GameObject owner = new UnityEngine.GameObject("owner");
        int a = 0, b = 0;
        // Kept in a variable so the same delegate can be removed below.
        ccCallback ha = o => a += (int)o;
        pool.f_AddListener(MessageDef.PAUSEGAME, ha);
        pool.f_AddListener(MessageDef.PAUSEGAME, o => b += (int)o, owner);
        pool.f_Broadcast(MessageDef.PAUSEGAME, 2);
        // Destroying the owner drops its listener, so b gets only the 2. a gets 2 + 3 = 5, and its
        // removal keeps out the 4.
        UnityEngine.Object.DestroyImmediate(owner);
        pool.f_Broadcast(MessageDef.PAUSEGAME, 3);
        pool.f_RemoveListener(MessageDef.PAUSEGAME, ha);
        pool.f_Broadcast(MessageDef.PAUSEGAME, 4);
        Assert.Equal(5, a);
        Assert.Equal(2, b);
    }

    [Fact]
    public void ZipToolsRoundTripsATableText()
    {
        // Mixes the table separators with non-ASCII text, which must come back unchanged.
        string strTable = "Id@,Name@,Num1#QW1001@,魔王@,3|1002@,小鬼@,5";
        Assert.Equal(strTable, ZipTools.Uncompress(ZipTools.Compress(strTable)));
    }

    [Fact]
    public void MathSplitsTableFieldsAsTheLoadersDo()
    {
        Assert.Equal(new int[] { 1, 2, 3 }, ccMath.f_String2ArrayInt("1;2;3"));
        Assert.Equal(new int[] { 10, 20 }, "10#20".f_String2ArrayInt("#"));
        Assert.Equal(new float[] { 0.5f, 2f }, ccMath.f_String2ArrayFloat("0.5;2"));
        Assert.Equal(new string[] { "name", "title", "msg" }, ccMath.f_String2ArrayString("name#title#msg", "#"));
        // A separator of several characters splits on the whole string, so the single '#' marks
        // inside stay.
        Assert.Equal(new string[] { "a#b#c", "obj" }, "a#b#c#99#obj".f_String2ArrayString("#99#"));
        // Empty text reads as 0 rather than throwing.
        Assert.Equal(0, ccMath.atoi(""));
        // (3*100+50)/2 = 350/2 = 175.
        Assert.Equal(175, ccMath.CalcByCalcParenthesesExpression("(3*100+50)/2"));
    }

    [Fact]
    public void SqlToolsSavedGoodsStatesAndBuildsComeBackThroughTheLoaders()
    {
        // A fresh folder per run lets the database start empty; it is deleted at the end.
        UnityEngine.Application.dataPath = Path.Combine(Path.GetTempPath(), "engine-tests-" + System.Guid.NewGuid().ToString("N"));
        GloData.glo_strSQLLink = UnityEngine.Application.dataPath + "/ccHdlr/finaldevil.db";
        ccSQLTools sql = ccSQLTools.GetInstance();

        // Two rows for goods 1001 stay apart. Only one takes the f_EatGoods and f_GoodsIsSet
        // changes, giving "1001:2:77" beside the untouched "1001:9:0".
        sql.f_GetNewGood(1001, 5);
        sql.f_GetNewGood(1001, 9);
        sql.f_EatGoods(1001, 5, 2);
        sql.f_GoodsIsSet(1001, 77);
        sql.f_GetNewState(1, 3001, 1);
        // Completing the state leaves iComplete at 2.
        sql.f_SetStateComplete(3001);
        BuildInfor tBuild = new BuildInfor(7, EM_BUILD_TYPE.PLAYERBUILD, 2, 1);
        tBuild.m_BuildTypeId = 2001;
        tBuild.iHp = 300;
        // Only x and z are stored, as iX and iZ.
        tBuild.m_vPos = new UnityEngine.Vector3(1.5f, 0, -2);
        sql.f_SaveBuileInfor(tBuild);

        List<string> aGoods = new List<string>();
        sql.f_LoadGoodsPool(r =>
        {
            aGoods.Add(r.GetInt32(r.GetOrdinal("iId")) + ":" + r.GetInt32(r.GetOrdinal("iHaveNum")) + ":" + r.GetInt32(r.GetOrdinal("iIsSet")));
            return true;
        });
        List<string> aState = new List<string>();
        sql.f_LoadStatePool(r =>
        {
            aState.Add(r.GetInt32(r.GetOrdinal("StateId")) + ":" + r.GetInt32(r.GetOrdinal("iComplete")) + ":" + r.GetInt32(r.GetOrdinal("iRace")));
            return true;
        });

        List<string> aBuild = new List<string>();
        sql.f_LoadBuild(r =>
        {
            aBuild.Add(r.GetInt32(r.GetOrdinal("BuildId")) + ":" + r.GetInt32(r.GetOrdinal("BuildTypeId")) + ":" + r.GetInt32(r.GetOrdinal("iMapBuildId"))
                + ":" + r.GetInt32(r.GetOrdinal("iHp")) + ":" + r.GetFloat(r.GetOrdinal("iX")) + ":" + r.GetFloat(r.GetOrdinal("iZ")));
            return true;
        });

        Assert.Equal(new string[] { "1001:2:77", "1001:9:0" }, aGoods);
        Assert.Equal(new string[] { "7:2001:2:300:1.5:-2" }, aBuild);
        Assert.Equal(new string[] { "3001:2:1" }, aState);
        Assert.True(File.Exists(GloData.glo_strSQLLink));
        Directory.Delete(UnityEngine.Application.dataPath, true);
    }
}
