/*
 * Holds one row of the settings list: a display name, an image file name, a SettingItemType and an
 * unread count. Each setter returns early on an equal value, so bound views see a change only when
 * data actually changes. Setting NewItemsCount also announces HasNewItems, which is derived from
 * it.
 */
using System;
using CrossReferenceApp.Models;
using Xamarin.Forms;

namespace CrossReferenceApp.ViewModels
{
    public class SettingItem : Models.ObservableObject
    {
        string rowName;
        public string ItemName
        {
            get
            {
                return rowName;
            }

            set
            {
                // Ordinal comparison, so values that differ only in letter case count as a change.
                if (string.Equals(rowName, value, StringComparison.Ordinal))
                {
                    return;
                }

                rowName = value;
                RaisePropertyChanged("ItemName");
            }
        }

        string rowImage;
        public string ItemImage
        {
            get
            {
                return rowImage;
            }

            set
            {
                if (string.Equals(rowImage, value, StringComparison.Ordinal))
                {
                    return;
                }

                rowImage = value;
                RaisePropertyChanged("ItemImage");
            }
        }

        SettingItemType rowType;
        public SettingItemType ItemType
        {
            get
            {
                return rowType;
            }

            set
            {
                if (rowType == value)
                {
                    return;
                }

                rowType = value;
                RaisePropertyChanged("ItemType");
            }
        }

        int newItemsCount;
        public int NewItemsCount
        {
            get
            {
                return newItemsCount;
            }

            set
            {
                if (newItemsCount == value)
                {
                    return;
                }

                newItemsCount = value;
                // HasNewItems has no setter of its own, so its change is raised here, whenever the
                // count it depends on changes.
                RaisePropertyChanged("HasNewItems");

                RaisePropertyChanged("NewItemsCount");
                this.RaisePropertyChanged(m => m.NewItemsCount);
                this.RaisePropertyChanged(m => m.HasNewItems);
            }
        }

        /// <summary>
        /// True for any count above zero; zero and negative counts both give false.
        /// </summary>
        public bool HasNewItems
        {
            get
            {
                return NewItemsCount > 0;
            }
        }
    }
}
