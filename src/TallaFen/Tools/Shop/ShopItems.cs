/*
 * Collects IShopItem components from direct children in child order, skipping children without
 * one, and caches the list after the first successful build; later child changes are not seen.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace TallaFen.Tools.Shop
{
    public class ShopItems : MonoBehaviour
    {
        private List<IShopItem> items;
        public IEnumerable<IShopItem> GetItems()
        {
            if (this.items != null)
            {
                return this.items;
            }

            List<IShopItem> tItems = new List<IShopItem>();

            int tItemsCount = this.transform.childCount;
            List<string> tNames = new List<string>(tItemsCount);

            for (int i = 0; i < tItemsCount; i++)
            {
                IShopItem tItem = this.transform.GetChild(i).GetComponent<IShopItem>();

                if (tItem == null)
                {
                    continue;
                }

                // Linear name check; two children both named "Hat" throw on the second, leaving
                // items null so the next call rescans.
                if (tNames.Contains(tItem.Name))
                {
                    throw new Exception("duplicate item name:" + tItem.Name);
                }

                tItems.Add(tItem);

                tNames.Add(tItem.Name);
            }

            return this.items = tItems;
        }
    }
}
