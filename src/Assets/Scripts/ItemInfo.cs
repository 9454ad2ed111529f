using UnityEngine;

// Item data asset (Info/Gun_n, Armor_n, Hammer_n, Item_n); the game reads none of its fields
public class ItemInfo : ScriptableObject
{
}
