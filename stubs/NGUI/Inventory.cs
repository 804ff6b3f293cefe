// Stand-in for NGUI's example inventory scripts (InvBaseItem, InvGameItem, InvDatabase, InvEquipment) that
// EquipItems.cs uses: item definitions in databases, item instances, and equipment slots on a character.
using System.Collections.Generic;
using UnityEngine;

// an item definition; slot 0 means it cannot be equipped
public class InvBaseItem
{
    public int id16;
    public int slot;
    public int minItemLevel = 1;
    public int maxItemLevel = 50;
}

// an item a character owns
public class InvGameItem
{
    public enum Quality { Broken, Cursed, Damaged, Worn, Sturdy, Polished, Improved, Crafted, Superior, Enchanted, Epic, Legendary }

    public InvBaseItem baseItem;
    public Quality quality = Quality.Sturdy;
    public int itemLevel = 1;

    public InvGameItem(int id, InvBaseItem bi)
    {
        baseItem = bi;
    }
}

// the item definitions of one database; an item's full id is (databaseID << 16) | id16
public class InvDatabase : MonoBehaviour
{
    static readonly List<InvDatabase> mDatabases = new List<InvDatabase>();

    public int databaseID;
    public List<InvBaseItem> items = new List<InvBaseItem>();

    void OnEnable() { mDatabases.Add(this); }
    void OnDisable() { mDatabases.Remove(this); }

    public static InvBaseItem FindByID(int id32)
    {
        int dbID = (id32 >> 16) & 0xFFFF;
        int id16 = id32 & 0xFFFF;
        foreach (InvDatabase db in mDatabases)
        {
            if (db.databaseID != dbID) continue;
            foreach (InvBaseItem item in db.items)
                if (item.id16 == id16) return item;
        }
        return null;
    }
}

// what a character wears, one item a slot
public class InvEquipment : MonoBehaviour
{
    readonly Dictionary<int, InvGameItem> mSlots = new Dictionary<int, InvGameItem>();

    // puts the item in its slot and returns the item it replaces (null if the slot was empty);
    // an item that cannot be equipped is handed back
    public InvGameItem Equip(InvGameItem item)
    {
        if (item == null || item.baseItem == null || item.baseItem.slot == 0) return item;
        InvGameItem prev;
        mSlots.TryGetValue(item.baseItem.slot, out prev);
        mSlots[item.baseItem.slot] = item;
        return prev;
    }
}
