/*
 * Shows the buildings the BuildDevelop owner can develop into. For the one selected at
 * BuildDevelop.Index, it shows the name, description, monster icons and required items, and locks
 * the action button unless every required item is held. f_Init_View splits each BuildTree entry
 * into a next-building id and a goods field, then fills the logo row. f_MsgUpdate redraws the
 * detail area. The selected logo's "Yes" child is kept in m_SelectedSp so the next refresh or
 * reset can hide it. Disabling clears every icon and label. Awake names each item background "0"
 * and wires its click to UITools.ShowItemInfo.
 */
using UnityEngine;

public class BuildDevelopView : MonoBehaviour {

    public BuildDevelop m_BuildDevelop;

    public UILabel m_BuildNameLabel;
    public UILabel m_BuildDesLabel;

    public UI2DSprite[] m_BuildLogos;

    public UISprite[] m_ItemIcons;
    public UISprite[] m_ItemIconBGs;

    public UISprite[] m_MonsterIcons;

    public UISprite m_BtnEvent;

    /// <summary>
    /// Arrays indexed like BuildDevelop.BuildTree, holding the first and second ';' fields of each
    /// entry.
    /// </summary>
    private int[] iNextBuildIDs;
    private int[] iNeedGoodIDs;
    private int[] iNeedNums;

    /// <summary>
    /// Highlight child of the selected building logo, kept so it can be switched off before another
    /// logo is highlighted.
    /// </summary>
    private UISprite m_SelectedSp;

    /// <summary>
    /// One flag per required good of the selected building; a flag is true when the held count
    /// reaches the needed count.
    /// </summary>
    private bool[] isAllOK;

    public void f_MsgUpdate(object data) {
        Update_View();
    }

    /// <summary>
    /// 显示当前可开发的建筑
    /// </summary>
    public void f_Init_View() {
        // An entry such as "101;5" gives iNextBuildIDs[i] = 101 and iNeedGoodIDs[i] = 5.
        iNextBuildIDs = new int[m_BuildDevelop.BuildTree.Length];
        iNeedGoodIDs = new int[m_BuildDevelop.BuildTree.Length];

        for (int i = 0; i < m_BuildDevelop.BuildTree.Length; i++) {
            int[] build = ccMath.f_String2ArrayInt(m_BuildDevelop.BuildTree[i], ";");
            iNextBuildIDs[i] = build[0];
            iNeedGoodIDs[i] = build[1];
        }

        // Logo slots beyond the number of BuildTree entries get no image, and their colliders are
        // disabled so they cannot be clicked.
        for (int i = 0; i < m_BuildLogos.Length; i++) {
            if (i < iNextBuildIDs.Length) {
                BuildDT dt = glo_Main.GetInstance().m_SC_Pool.m_BuildSC.f_Get(iNextBuildIDs[i]);
                m_BuildLogos[i].sprite2D = UITools.GetBuildLogoTex(dt.BuildImage);
                m_BuildLogos[i].collider.enabled = true;
            } else {
                m_BuildLogos[i].sprite2D = null;
                m_BuildLogos[i].collider.enabled = false;
            }
        }
    }

    private void Update_View() {
        //有旧的先关闭高亮
        if (m_SelectedSp != null) {
            m_SelectedSp.alpha = 0f;
        }

        // BuildDT and Index are read from BuildDevelop, so both must be set before this refresh
        // runs.
        m_BuildNameLabel.text = m_BuildDevelop.BuildDT.strName;
        m_BuildDesLabel.text = m_BuildDevelop.BuildDT.Builddescribe;

        m_SelectedSp = m_BuildLogos[m_BuildDevelop.Index].transform.FindChild("Yes").GetComponent<UISprite>();
        m_SelectedSp.alpha = 1f;

        // NpcID holds '#'-separated entries of ';' fields. The fourth field is the NPC index id,
        // so an entry "1;2;3;42" looks up id 42.
        string[] arrNpc = ccMath.f_String2ArrayString(m_BuildDevelop.BuildDT.NpcID, "#");
        for (int i = 0; i < m_MonsterIcons.Length; i++) {
            if (i < arrNpc.Length) {
                int[] npc = ccMath.f_String2ArrayInt(arrNpc[i], ";");
                NpcIndexDT dt = glo_Main.GetInstance().m_SC_Pool.m_NpcIndexSC.f_Get(npc[3]);
                // The icon string is used twice: parsed as an int to pick the atlas, and as the
                // sprite name inside it.
                m_MonsterIcons[i].atlas = glo_Main.GetInstance().m_SC_Pool.m_PngAtlasSC.f_Get(int.Parse(dt.NpcIcon));
                m_MonsterIcons[i].spriteName = dt.NpcIcon;
            } else {
                m_MonsterIcons[i].atlas = null;
            }
        }

        // The required goods are the '@'-separated ids in the second ';' field of the selected
        // BuildTree entry.
        string[] arrBuild = ccMath.f_String2ArrayString(m_BuildDevelop.BuildTree[m_BuildDevelop.Index], ";");
        int[] good = ccMath.f_String2ArrayInt(arrBuild[1], "@");

        isAllOK = new bool[good.Length];
        iNeedNums = new int[] {1};

        for (int i = 0; i < m_ItemIcons.Length; i++) {
            if (i < good.Length) {
                GoodDT dt = glo_Main.GetInstance().m_SC_Pool.m_GoodsSC.f_Get(good[i]);
                m_ItemIcons[i].atlas = glo_Main.GetInstance().m_SC_Pool.m_PngAtlasSC.f_Get(int.Parse(dt.ItemIcon));
                m_ItemIcons[i].spriteName = dt.ItemIcon;
                // Component.name renames the background GameObject, so the object itself carries
                // the good id. Unused slots carry "0".
                m_ItemIconBGs[i].name = dt.Id.ToString();

                //所需道具数量
                UILabel lbNums = m_ItemIcons[i].transform.FindChild("Count_Label").GetComponent<UILabel>();
                int iHaveNums = StaticValue.m_GoodsPool.f_GetHaveNum(good[i]);
                // Holding 0 of a needed 1 shows "[FF6464]0/1", tinted by the NGUI colour tag, and
                // marks that good as not OK.
                if (iHaveNums >= iNeedNums[i]) {
                    lbNums.text = iHaveNums + "/" + iNeedNums[i];
                    isAllOK[i] = true;
                } else {
                    lbNums.text = "[FF6464]" + iHaveNums + "/" + iNeedNums[i];
                    isAllOK[i] = false;
                }

            } else {
                m_ItemIcons[i].atlas = null;
                m_ItemIconBGs[i].name = "0";
                UILabel lbNums = m_ItemIcons[i].transform.FindChild("Count_Label").GetComponent<UILabel>();
                lbNums.text = string.Empty;
            }
        }

        // A single missing good locks the button and returns. The button is unlocked only when
        // every flag is true, which includes the case where no goods are needed.
        foreach (bool b in isAllOK) {
            if (!b) {
                UITools.BtnLockOrUnlock(m_BtnEvent, true);
                return;
            }
        }
        UITools.BtnLockOrUnlock(m_BtnEvent, false);
    }

    private void Reset_View() {
        //有旧的先关闭高亮
        if (m_SelectedSp != null) {
            m_SelectedSp.alpha = 0f;
        }

        //建筑Icon
        foreach (UI2DSprite ui2d in m_BuildLogos) {
            ui2d.sprite2D = null;
        }

        //道具Icon
        foreach (UISprite sp in m_ItemIcons) {
            sp.atlas = null;
            sp.transform.FindChild("Count_Label").GetComponent<UILabel>().text = string.Empty;
        }

        //道具Icon 背景标记
        foreach (UISprite sp in m_ItemIconBGs) {
            sp.name = "0";
        }

        //怪物Icon
        foreach (UISprite sp in m_MonsterIcons) {
            sp.atlas = null;
        }

        m_BuildNameLabel.text = string.Empty;
        m_BuildDesLabel.text = string.Empty;

        // After a reset the button is left unlocked.
        UITools.BtnLockOrUnlock(m_BtnEvent ,false);
    }

    void OnDisable() {
        Reset_View();
    }

    void Awake() {
        // Runs before any refresh, so backgrounds start with id "0" and already have their click
        // handler.
        foreach (UISprite sp in m_ItemIconBGs) {
            sp.name = "0";
            UIEventListener.Get(sp.gameObject).onClick = UITools.ShowItemInfo;
        }
    }
}
