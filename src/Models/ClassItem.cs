/*
 * Tracks a set of selected items by ID: each call to CheckBoxItemChange toggles an item into or
 * out of the list held by SelectMulti.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenlaTro.Models
{
    public class Item
    {
        string itemID {get;set;}
        public string ItemID
        {
            get { return itemID; }
            set { itemID = value; }
        }

    }
    public class SelectMulti
    {
        List<Item> listitem {get;set;}
        public SelectMulti()
        {
            ListItem = new List<Item>();
        }
        public List<Item> ListItem
        {
            get
            {
                return listitem;
            }
            set
            {
                listitem = value;
            }
        }
        public bool CheckBoxItemChange(Item itemcheck)
        {
            // Matching is by ItemID string equality rather than by reference, so a new Item with a
            // stored ID removes the stored one. Toggling never adds a second copy, but a list with
            // duplicate IDs set through ListItem would make Single throw.
            bool CheckExist = ListItem.Any(x => x.ItemID == itemcheck.ItemID);
            if (CheckExist)
            {
                var getitem = ListItem.Single(m=>m.ItemID == itemcheck.ItemID);
                ListItem.Remove(getitem);
            }
            else
            {
                ListItem.Add(itemcheck);
            }
            return true;
        }
    }
}
