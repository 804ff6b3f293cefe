/*
 * Holds one instance of each data table and fills them from a single downloaded buffer. f_LoadSC
 * creates the tables on first use and reads a header listing the compressed size of each block. It
 * then walks the buffer block by block, decompressing each one and handing the text to a table's
 * f_LoadSCForData. The block order in the header and in this method must match, since each offset
 * is the sum of the lengths before it. PushShop is created here but gets no block; it loads itself
 * over HTTP.
 */
using UnityEngine;

//====================================================
/*
                    脚本总集合
*/

public class SC_Pool
{
    public ActivitySC m_ActivitySC;
    public PushShop m_PushShop;
    public ShopSC m_ShopSC;
    public BuildSC m_BuildSC;
    public MapSC m_MapSC;           //地图加载
    public NpcSC m_NpcSC;           //NpcSC
    public NpcIndexSC m_NpcIndexSC;      //NpcIndexSC
    public GoodsSC m_GoodsSC;
    public StateSC m_StateSC;       //状态
    public SoundSC m_SoundSC;       //技能状态变化时发出的声音
    public MagicSC m_MagicSC;
    public BuffSC m_BuffSC;
    public EffectSC m_EffectSC;
    public PropertySC m_PropertySC;
    public SyntheticSC m_SyntheticSC;
    public PlayerLvSC m_PlayerLvSC;
    public DropOutSC m_DropOutSC;
    public TaskSC m_TaskSC;
    public BraveBattleSC m_BraveBattleSC;
    public GuildLvSC m_GuildLvSC;
    public MovieSC m_MovieSC;
    public NoobSC m_NoobSC;
    public WeakSC m_WeakSC;
    public VipLvSC m_VipLvSC;
    public DieSC m_DieSC;
    public PngAtlasSC m_PngAtlasSC;
    public MagicPngSC m_MagicPngSC;
    public SignInSC m_SignInSC;
    public ActivityWeekSC m_ActivityWeekSC;
    public PaySC m_PaySC;
    //================================================
    /*
     * 功	能：加载脚本数据
	 * 返回值 : void
    */

    public void f_LoadSC(HttpDataDT eHttpDataDT)
    {
        // m_BuildSC stands for all tables: they are created together only while it is null, so a
        // repeated call parses into the existing instances.
        if (m_BuildSC == null)
        {
            m_BuildSC = new BuildSC();
            m_MapSC = new MapSC();
            m_NpcSC = new NpcSC();
            m_GoodsSC = new GoodsSC();
            m_NpcIndexSC = new NpcIndexSC();
            m_MagicSC = new MagicSC();
            m_BuffSC = new BuffSC();
            m_EffectSC = new EffectSC();
            m_StateSC = new StateSC();
            m_PropertySC = new PropertySC();
            m_DieSC = new DieSC();
            m_PngAtlasSC = new PngAtlasSC();
            m_ShopSC = new ShopSC();
            m_PushShop = new PushShop();
            m_SoundSC = new SoundSC();
            m_SyntheticSC = new SyntheticSC();
            m_PlayerLvSC = new PlayerLvSC();
            m_DropOutSC = new DropOutSC();
            m_TaskSC = new TaskSC();
            m_BraveBattleSC = new BraveBattleSC();
            m_ActivitySC = new ActivitySC();
            m_GuildLvSC = new GuildLvSC();
            m_MovieSC = new MovieSC();
            m_NoobSC = new NoobSC();
            m_VipLvSC = new VipLvSC();
            m_MagicPngSC = new MagicPngSC();
            m_SignInSC = new SignInSC();
            m_WeakSC = new WeakSC();
            m_ActivityWeekSC = new ActivityWeekSC();
            m_PaySC = new PaySC();
        }
        MessageBox.DEBUG("解析脚本");
        string strInfo;
        byte[] bszBuf = new byte[512];
        // Layout: 5 bytes of decimal text giving the header length, then the header, then the
        // compressed blocks back to back. For example, leading bytes "00087" give iInfoLen 87, the
        // header occupies bytes 5 to 91, and the first block starts at byte 92.
        System.Array.Copy(eHttpDataDT.m_bRetData, bszBuf, 5);

        int iInfoLen = int.Parse(System.Text.Encoding.UTF8.GetString(bszBuf)); 
        // The header is copied into the same 512-byte buffer, so it must be at most 512 bytes or
        // Array.Copy throws.
        System.Array.Copy(eHttpDataDT.m_bRetData, 5, bszBuf, 0, iInfoLen);
        string strInfoLen = System.Text.Encoding.UTF8.GetString(bszBuf);
        
        // The header is a comma-separated list of block sizes in bytes; entry n is the compressed
        // length of block n.
        string[] strLen = strInfoLen.Split(new string[] { "," }, System.StringSplitOptions.None);
        // First block offset: skip the 5 length digits and the header.
        int iMove =  iInfoLen + 5;
        int iZipLen = int.Parse(strLen[0]);   //0
        // Block 0 feeds the build table. With sizes "300,120,...", block 0 is the 300 bytes from
        // iMove, and block 1 starts 300 bytes later.
        strInfo = ReadSCDataForBuf(eHttpDataDT.m_bRetData, iMove, iZipLen);
        m_BuildSC.f_LoadSCForData(strInfo);

        iMove += iZipLen;
        iZipLen = int.Parse(strLen[1]);    //1
        strInfo = ReadSCDataForBuf(eHttpDataDT.m_bRetData, iMove, iZipLen);

        // Adding block 1's length here keeps every later offset aligned with the header.
        iMove += iZipLen;
        iZipLen = int.Parse(strLen[2]);      //2
        strInfo = ReadSCDataForBuf(eHttpDataDT.m_bRetData, iMove, iZipLen);        
        m_NpcSC.f_LoadSCForData(strInfo);

        iMove += iZipLen;
        iZipLen = int.Parse(strLen[3]);      //3
        strInfo = ReadSCDataForBuf(eHttpDataDT.m_bRetData, iMove, iZipLen);
        m_NpcIndexSC.f_LoadSCForData(strInfo);

        iMove += iZipLen;
        iZipLen = int.Parse(strLen[4]);      //4
        strInfo = ReadSCDataForBuf(eHttpDataDT.m_bRetData, iMove, iZipLen);
        m_EffectSC.f_LoadSCForData(strInfo);
         
        iMove += iZipLen;
        iZipLen = int.Parse(strLen[5]);      //5
        strInfo = ReadSCDataForBuf(eHttpDataDT.m_bRetData, iMove, iZipLen);
        m_BuffSC.f_LoadSCForData(strInfo);
         
        iMove += iZipLen;
        iZipLen = int.Parse(strLen[6]);      //6
        strInfo = ReadSCDataForBuf(eHttpDataDT.m_bRetData, iMove, iZipLen);
        m_MagicPngSC.f_LoadSCForData(strInfo);
         
        iMove += iZipLen;
        iZipLen = int.Parse(strLen[7]);      //7
        strInfo = ReadSCDataForBuf(eHttpDataDT.m_bRetData, iMove, iZipLen);
        // Goods load at block 7, before the shop table at block 20. The shop parser looks up each
        // item through glo_Main's pool m_GoodsSC, and that lookup finds goods only if they are
        // already loaded there.
        m_GoodsSC.f_LoadSCForData(strInfo);
         
        iMove += iZipLen;
        iZipLen = int.Parse(strLen[8]);      //8
        strInfo = ReadSCDataForBuf(eHttpDataDT.m_bRetData, iMove, iZipLen);
        m_StateSC.f_LoadSCForData(strInfo);
         
        iMove += iZipLen;
        iZipLen = int.Parse(strLen[9]);      //9
        strInfo = ReadSCDataForBuf(eHttpDataDT.m_bRetData, iMove, iZipLen);
        m_PropertySC.f_LoadSCForData(strInfo);

        iMove += iZipLen;
        iZipLen = int.Parse(strLen[10]);      //10
        strInfo = ReadSCDataForBuf(eHttpDataDT.m_bRetData, iMove, iZipLen);
        m_MapSC.f_LoadSCForData(strInfo);
         
        iMove += iZipLen;
        iZipLen = int.Parse(strLen[11]);      //11
        strInfo = ReadSCDataForBuf(eHttpDataDT.m_bRetData, iMove, iZipLen);
        // Block 11 gives PngAtlasSC its icon id ranges.
        m_PngAtlasSC.f_LoadSCForData(strInfo);
         
        iMove += iZipLen;
        iZipLen = int.Parse(strLen[12]);      //12
        strInfo = ReadSCDataForBuf(eHttpDataDT.m_bRetData, iMove, iZipLen);
        m_SoundSC.f_LoadSCForData(strInfo);
         
        iMove += iZipLen;
        iZipLen = int.Parse(strLen[13]);      //13
        strInfo = ReadSCDataForBuf(eHttpDataDT.m_bRetData, iMove, iZipLen);
        m_PlayerLvSC.f_LoadSCForData(strInfo);

        iMove += iZipLen;
        iZipLen = int.Parse(strLen[14]);      //14
        strInfo = ReadSCDataForBuf(eHttpDataDT.m_bRetData, iMove, iZipLen);
        m_DropOutSC.f_LoadSCForData(strInfo);
         
        iMove += iZipLen;
        iZipLen = int.Parse(strLen[15]);      //15
        strInfo = ReadSCDataForBuf(eHttpDataDT.m_bRetData, iMove, iZipLen);
        m_TaskSC.f_LoadSCForData(strInfo);

        iMove += iZipLen;
        iZipLen = int.Parse(strLen[16]);      //16
        strInfo = ReadSCDataForBuf(eHttpDataDT.m_bRetData, iMove, iZipLen);
        m_BraveBattleSC.f_LoadSCForData(strInfo);

        iMove += iZipLen;
        iZipLen = int.Parse(strLen[17]);      //17
        strInfo = ReadSCDataForBuf(eHttpDataDT.m_bRetData, iMove, iZipLen);
        m_ActivitySC.f_LoadSCForData(strInfo);
        
        iMove += iZipLen;
        iZipLen = int.Parse(strLen[18]);      //18
        strInfo = ReadSCDataForBuf(eHttpDataDT.m_bRetData, iMove, iZipLen);
        m_GuildLvSC.f_LoadSCForData(strInfo);
        
        iMove += iZipLen;
        iZipLen = int.Parse(strLen[19]);      //19
        strInfo = ReadSCDataForBuf(eHttpDataDT.m_bRetData, iMove, iZipLen);
        m_MovieSC.f_LoadSCForData(strInfo);
        
        iMove += iZipLen;
        iZipLen = int.Parse(strLen[20]);      //20
        strInfo = ReadSCDataForBuf(eHttpDataDT.m_bRetData, iMove, iZipLen);
        // ShopSC.f_LoadSCForData appends to its list and, if a ShopSC.f_Load handler is still set,
        // invokes it once.
        m_ShopSC.f_LoadSCForData(strInfo);

        iMove += iZipLen;
        iZipLen = int.Parse(strLen[21]);      //21
        strInfo = ReadSCDataForBuf(eHttpDataDT.m_bRetData, iMove, iZipLen);
        m_NoobSC.f_LoadSCForData(strInfo);

        iMove += iZipLen;
        iZipLen = int.Parse(strLen[22]);      //22
        strInfo = ReadSCDataForBuf(eHttpDataDT.m_bRetData, iMove, iZipLen);
        m_VipLvSC.f_LoadSCForData(strInfo);

        iMove += iZipLen;
        iZipLen = int.Parse(strLen[23]);      //23
        strInfo = ReadSCDataForBuf(eHttpDataDT.m_bRetData, iMove, iZipLen);
        m_MagicSC.f_LoadSCForData(strInfo);

        iMove += iZipLen;
        iZipLen = int.Parse(strLen[24]);      //24
        strInfo = ReadSCDataForBuf(eHttpDataDT.m_bRetData, iMove, iZipLen);
        m_SyntheticSC.f_LoadSCForData(strInfo);

        iMove += iZipLen;
        iZipLen = int.Parse(strLen[25]);      //25
        strInfo = ReadSCDataForBuf(eHttpDataDT.m_bRetData, iMove, iZipLen);
        m_SignInSC.f_LoadSCForData(strInfo);

        iMove += iZipLen;
        iZipLen = int.Parse(strLen[26]);      //26
        strInfo = ReadSCDataForBuf(eHttpDataDT.m_bRetData, iMove, iZipLen);
        m_WeakSC.f_LoadSCForData(strInfo);

        iMove += iZipLen;
        iZipLen = int.Parse(strLen[27]);      //27
        strInfo = ReadSCDataForBuf(eHttpDataDT.m_bRetData, iMove, iZipLen);
        m_ActivityWeekSC.f_LoadSCForData(strInfo);

        iMove += iZipLen;
        iZipLen = int.Parse(strLen[28]);      //28
        strInfo = ReadSCDataForBuf(eHttpDataDT.m_bRetData, iMove, iZipLen);
        // Block 28 is the last one read. Header entries past index 28 are ignored, and a header
        // with fewer than 29 entries throws at the first missing index.
        m_PaySC.f_LoadSCForData(strInfo);
        
        
        MessageBox.DEBUG("解析脚本成功");
    }

    //================================================
    /*
     * 功	能：从缓存中读取脚本数据
    */
    string ReadSCDataForBuf(byte[] bBuf, int iMovePos, int iDataLen)
    {
        // Copies iDataLen bytes starting at iMovePos and decompresses them with
        // ZipTools.Uncompress into the table text; the range must lie inside bBuf or Array.Copy
        // throws.
        byte[] szBuf = new byte[iDataLen];
        System.Array.Copy(bBuf, iMovePos, szBuf, 0, iDataLen);
        return ccU3DEngine.ZipTools.Uncompress(szBuf);
    }
}
