/*
 * Selects the combo box entry that matches a given value, using a comparison supplied by the
 * caller. One generic loop casts each item to the expected item type and stops at the first match.
 * The typed wrappers supply comparisons by field id, enum equality, resource id, resource name or
 * catalog id.
 */
using System;
using System.Windows.Forms;

namespace SeldeRia.FiledProperty
{
    public class ComboSelectUtil
    {

        /// <summary>
        /// Returns true when the combo item represents obj; the first argument is the item as
        /// stored in the combo box.
        /// </summary>
        public delegate bool EqualDelegate<T1, T2>(T1 comboItem, T2 obj);

        public static void SelectCombo<T1, T2>(ComboBox combo, T2 obj, EqualDelegate<T1, T2> equal)
        {
            for (int i = 0; i < combo.Items.Count; i++)
            {
                // Every item checked must cast to T1, or the cast throws; if nothing matches, the
                // current selection is left as it was.
                if (equal((T1)combo.Items[i], obj)) // 当前对象与选项中对象相同件

                {
                    combo.SelectedIndex = i; // 选择选项
                    break; // 跳出循环
                }
            }
        }

        public static void SelectFieldCombo(ComboBox combo, string fieldId)
        {
            SelectCombo<FieldComboItem, string>(combo, fieldId, delegate(FieldComboItem comboItem, string id)
                                              {
                                                  // fieldId is compared by string equality with each
                                                  // item's field id.
                                                  return comboItem.Field.Id == id;
                                              }
                );
        }
        /// <summary>
        /// 值保证正确
        /// </summary>
        public static void SelectEnumCombo(ComboBox combo, Enum val)
        {
            SelectCombo<EnumComboItem, Enum>(combo, val, delegate(EnumComboItem comboItem, Enum obj)
                                              {
                                                  // Equals on the boxed enum matches only a value of
                                                  // the same enum type with the same value.
                                                  return comboItem.Object.Equals(obj); // 相等比较
                                              }
                );
        }
        /// <summary>
        /// 值保证存在
        /// </summary>
        public static void SelectResCombo(ComboBox combo, ResObject resObj)
        {
            // A null resource returns early, before the comparison would read obj.Id.
            if (resObj == null) return;

            SelectCombo<ResObjectComboItem, ResObject>(combo, resObj, delegate(ResObjectComboItem comboItem, ResObject obj)
                                                      {
                                                          return comboItem.ResObj.Id == obj.Id; // 相等比较
                                                      }
                 );
        }

        public static void SelectResComboByName(ComboBox combo, ResObject resObj)
        {
            if (resObj == null) return;

            SelectCombo<ResObjectComboItem, ResObject>(combo, resObj, delegate (ResObjectComboItem comboItem, ResObject obj)
            {
                // Matches by Name rather than Id, so when several items share a name the first one
                // is selected.
                return comboItem.ResObj.Name == obj.Name; // 相等比较
            }
                 );
        }

        /// <summary>
        /// 值保证存在
        /// </summary>
        public static void SelectCatalogCombo(ComboBox combo, string id)
        {

            // A null id returns without scanning, leaving the selection untouched.
            if (id == null) return;
            SelectCombo<CatalogComboItem, string>(combo, id, delegate(CatalogComboItem comboItem, string i)
            {
                return comboItem.CatalogElement.id == i; // 比较器
            }
                );
        }
    }
}
