// 替身: 游戏服务器一方读的脚本表 (不是重写的服务器).
// 读 data/sc/<表>.txt, 与客户端经 LoadSC.php 收到的是同一批文本; 第一行是字段名 (在 "1#QW" 之前, 客户端不读).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace StandInServer
{
    public class ScTable
    {
        public readonly string m_strText;                   // 发给客户端的文本: "1#QW" + 记录 (去掉换行)
        public readonly List<string[]> m_aRows = new List<string[]>();
        readonly Dictionary<string, int> m_aCol = new Dictionary<string, int>();

        public ScTable(string strFile)
        {
            string[] aPart = strFile.Replace("\r", "").Split(new string[] { "1#QW" }, 2, StringSplitOptions.None);
            string[] aCol = aPart[0].Trim().Split(new string[] { "@," }, StringSplitOptions.None);
            for (int i = 0; i < aCol.Length; i++)
            {
                m_aCol[aCol[i]] = i;
            }
            string strRows = aPart[1].Replace("\n", "");
            m_strText = "1#QW" + strRows;
            foreach (string strRow in strRows.Split('|'))
            {
                if (strRow != string.Empty)
                {
                    m_aRows.Add(strRow.Split(new string[] { "@," }, StringSplitOptions.None));
                }
            }
        }

        public string f_Str(string[] aRow, string strCol)
        {
            return aRow[m_aCol[strCol]];
        }

        public int f_Int(string[] aRow, string strCol)
        {
            int iValue;
            int.TryParse(f_Str(aRow, strCol), out iValue);
            return iValue;
        }

        // 第一列 (Id) 等于 iId 的记录, 没有返回 null
        public string[] f_Get(int iId)
        {
            return m_aRows.Find(p => p[0] == iId.ToString());
        }

        public List<string[]> f_Where(string strCol, int iValue)
        {
            return m_aRows.FindAll(p => f_Int(p, strCol) == iValue);
        }
    }

    public class ScTables
    {
        // SC_Pool.f_LoadSC 读包的顺序 (第 1 张读了就丢)
        public static readonly string[] m_aBundleOrder = {
            "BuildSC", "Table1", "NpcSC", "NpcIndexSC", "EffectSC", "BuffSC", "MagicPngSC", "GoodsSC", "StateSC", "PropertySC",
            "MapSC", "PngAtlasSC", "SoundSC", "PlayerLvSC", "DropOutSC", "TaskSC", "BraveBattleSC", "ActivitySC", "GuildLvSC", "MovieSC",
            "ShopSC", "NoobSC", "VipLvSC", "MagicSC", "SyntheticSC", "SignInSC", "WeakSC", "ActivityWeekSC", "PaySC" };

        readonly Dictionary<string, ScTable> m_aTable = new Dictionary<string, ScTable>();
        public readonly byte[] m_aBundle;

        public ScTables(string strDir)
        {
            foreach (string strFile in Directory.GetFiles(strDir, "*.txt"))
            {
                m_aTable[Path.GetFileNameWithoutExtension(strFile)] = new ScTable(File.ReadAllText(strFile, Encoding.UTF8));
            }
            m_aBundle = CreateBundle();
        }

        public ScTable this[string strName]
        {
            get { return m_aTable[strName]; }
        }

        // LoadSC.php 的包: 5 位十进制的长度表字节数, 逗号分隔的各段压缩长度, 然后是各段 (ZipTools 压缩)
        byte[] CreateBundle()
        {
            List<byte[]> aZip = new List<byte[]>();
            foreach (string strName in m_aBundleOrder)
            {
                aZip.Add(ccU3DEngine.ZipTools.Compress(m_aTable[strName].m_strText));
            }
            string strLen = string.Join(",", aZip.ConvertAll(p => p.Length.ToString()));
            MemoryStream tBuf = new MemoryStream();
            byte[] aHead = Encoding.ASCII.GetBytes(strLen.Length.ToString("D5") + strLen);
            tBuf.Write(aHead, 0, aHead.Length);
            foreach (byte[] aData in aZip)
            {
                tBuf.Write(aData, 0, aData.Length);
            }
            return tBuf.ToArray();
        }

        // 找 data/sc: 从程序所在目录和当前目录往上找
        public static string f_FindDataDir()
        {
            foreach (string strStart in new string[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
            {
                DirectoryInfo tDir = new DirectoryInfo(strStart);
                while (tDir != null)
                {
                    string strDir = Path.Combine(tDir.FullName, "data", "sc");
                    if (File.Exists(Path.Combine(strDir, "BuildSC.txt")))
                    {
                        return strDir;
                    }
                    tDir = tDir.Parent;
                }
            }
            throw new DirectoryNotFoundException("data/sc not found");
        }
    }
}
