using UnityEngine;

/// <summary>
/// Script used as an example of how to place items on characters.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	/// <summary>
	/// Item IDs that should be equipped onto the character.
	/// </summary>

	public int[] itemIDs;

	void Start ()
	{
		// A null or empty list equips nothing, but the component is still destroyed below.
		if (itemIDs != null && itemIDs.Length > 0)
		{
			// Ensure that the character has an Equipment component
			InvEquipment equipment = GetComponent<InvEquipment>();
			if (equipment == null) equipment = gameObject.AddComponent<InvEquipment>();

			// Random.Range with int arguments excludes the upper bound, so qualities 0 to 11 are
			// drawn. This count has to match the number of Quality values.
			const int maxQuality = 12; // Item Quality.Count
			
			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int id = itemIDs[i];
				
				// Find the item
				InvBaseItem baseItem = InvDatabase.FindByID(id);

				if (baseItem != null)
				{
					// Create a new item instance for the character
					InvGameItem item = new InvGameItem(id, baseItem);

					// Random item level
					item.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);
					// Level is drawn between the base item's min and max level.
					item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
					// Put this item into the appropriate equipment slot
					equipment.Equip(item);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + id);
			}
		}
		// Destroy this script as it's no longer needed. Everything from here on has to do with visual widgets.
		Destroy(this);
	}
}
