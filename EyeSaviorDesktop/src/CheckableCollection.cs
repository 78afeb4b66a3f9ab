/*
 * Wraps items in CheckableItem so a list can bind to check boxes, with helpers that build the list
 * unchecked or all checked, mark existing items checked by equality, and read back the checked
 * items.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace EyeSaviorDesktop
{
    public class CheckableCollection<T> : ObservableCollection<CheckableItem<T>>
    {

        /// <summary>
        /// Every item starts unchecked.
        /// </summary>
        public static CheckableCollection<T> FromList(List<T> collection)
        {
            var col = new CheckableCollection<T>();

            foreach (var item in collection)
            {
                col.Add(new CheckableItem<T>(item));
            }

            return col;
        }

        /// <summary>
        /// A null array gives an empty collection rather than an exception.
        /// </summary>
        public static CheckableCollection<T> CheckedFromList(T[] collection)
        {
            var col = new CheckableCollection<T>();

            if (collection == null)
            {
                return col;
            }

            foreach (var item in collection)
            {
                var checkableItem = new CheckableItem<T>(item)
                {
                    Checked = true
                };
                col.Add(checkableItem);
            }

            return col;
        }

        public List<T> GetCheckedItems()
        {
            return this.Where(c => c.Checked).Select(c => c.Item).ToList();
        }

        public int CheckedItemsCount => this.Where(c => c.Checked).Select(c => c.Item).Count();

        /// <summary>
        /// Only ever sets Checked to true; items not in the argument keep their state, and values
        /// with no equal item are ignored.
        /// </summary>
        public void CheckItemsFrom(IEnumerable<T>? items)
        {
            if (items == null)
            {
                return;
            }
            foreach (var item in items)
            {
                foreach (var checkableModel in this)
                {
                    if (checkableModel.Item!.Equals(item))
                    {
                        checkableModel.Checked = true;
                        // Stops at the first equal item, so duplicates further on stay unchecked.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// ClearItems raises one Reset notification, then each Add raises its own.
        /// </summary>
        public void ReplaceWith(List<CheckableItem<T>> newCol)
        {
            ClearItems();
            foreach (var item in newCol)
            {
                Add(item);
            }
        }
    }
}
