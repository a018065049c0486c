/*
 * Supplies the item models for combo boxes. Each model's ToString gives the display text: an
 * alias, a localized enum name or "cell:field". EnumComboItem.Build turns an enum type into items
 * for the members marked with EnumNameOrderAttribute, looks up their names in the SeldaRa
 * resources, sorts them by Order and caches the array per type. GetCacheName reads names through
 * that cache, and ClearCache empties it so names are reloaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Talsarix.WebClient.Http;
using System.Resources;

namespace SeldeRia.FiledProperty
{
    /// <summary>
    /// Marks which enum members Build includes and their Order; Build reads only Order and takes
    /// the display name from the resources.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    class EnumNameOrderAttribute : Attribute
    {
        public EnumNameOrderAttribute()
        {
            this.Order = 0;
            this.Name = string.Empty;
        }

        /// <summary>
        /// 排序
        /// </summary>
        public int Order { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
    }

    /// <summary>
    /// 字段comboBox的Item model
    /// </summary>
    public class FieldComboItem
    {
        public ResObject Field
        {
            get;
            protected set;
        }

        /// <summary>
        /// 该字段对应的目录Id
        /// </summary>
        public string ParentId
        {
            get;
            set;
        }
        public FieldComboItem(ResObject f)
        {
            this.Field = f;
        }
        public FieldComboItem(ResObject f, string parentId)
            : this(f)
        {
            ParentId = parentId;
        }
        public override string ToString()
        {
            // The combo box shows the field's alias.
            return Field.Alias;
        }
    }

    class EnumComboItem
    {
        public Enum Object;
        public string Name;
        public EnumComboItem(Enum obj, string name)
        {
            this.Object = obj;
            this.Name = name;
            this.Order = 0;
        }

        /// <summary>
        /// 排序
        /// </summary>
        public int Order
        {
            get;
            set;
        }
        public override string ToString()
        {
            return this.Name;
        }

        /// <summary>
        /// Results are cached by type only, so after a culture change ClearCache must run before
        /// names are reloaded. The attribute filter also skips the enum's value__ instance field
        /// that GetFields returns.
        /// </summary>
        public static EnumComboItem[] Build(Type enumType)
        {
            if (EnumCache.ContainsKey(enumType))
            {
                return EnumCache[enumType];
            }
            else
            {
                if (!enumType.IsEnum)
                {
                    throw new ArgumentException("must be enum type");
                }
                var fields = enumType.GetFields();
                var list = new List<EnumComboItem>();
                foreach (var fi in fields)
                {
                    var attrs = (EnumNameOrderAttribute[])fi.GetCustomAttributes(typeof(EnumNameOrderAttribute), false);
                    if (attrs.Length > 0)
                    {
                        // The key is "<enum name>_<member>". FillType borrows the
                        // ConditionValueType prefix, so its member X is looked up as
                        // "ConditionValueType_X". A missing resource gives a null name.
                        var key = (enumType.Name == "FillType" ? "ConditionValueType" : enumType.Name) + "_" + fi.GetValue(null).ToString();
                        var name = SeldaRa.ResourceManager.GetString(key, SeldaRa.Culture);

                        list.Add(new EnumComboItem((Enum)fi.GetValue(null), name) { Order = attrs[0].Order });
                    }
                }
                var ret = list.ToArray();
                // Stable sort on Order: Orders 2,0,1 come out 0,1,2, and equal Orders keep the
                // order GetFields returned.
                InsertionSort(ret);
                EnumCache.Add(enumType, ret);
                return ret;
            }
        }

        public static void ClearCache()
        {
            EnumCache.Clear();
        }

        /// <summary>
        /// Fills the cache for the enum's type if needed; a member without the attribute falls back
        /// to its ToString.
        /// </summary>
        public static string GetCacheName(Enum obj)
        {
            EnumComboItem[] items = EnumComboItem.Build(obj.GetType());
            foreach (EnumComboItem item in items)
            {
                if (item.Object.Equals(obj))
                {
                    return item.Name;
                }
            }
            return obj.ToString();
        }

        private static void InsertionSort(EnumComboItem[] inputArray)
        {
            // Insertion step: larger-Order items shift right until the held item's slot is found,
            // so equal Orders never pass each other.
            long i = 0L;
            for (int j = 1; j < inputArray.Length; j++)
            {
                i = j;
                var object1 = inputArray[j];
                while (i > 0L && inputArray[i - 1L].Order > object1.Order)
                {
                    inputArray[i] = inputArray[i - 1L];
                    i--;
                }
                inputArray[i] = object1;
            }
        }


        /// <summary>
        /// Keyed by enum type; Build fills it and ClearCache empties it.
        /// </summary>
        public static Dictionary<Type, EnumComboItem[]> EnumCache = new Dictionary<Type, EnumComboItem[]>();
    }
    /// <summary>
    /// 单元格中字段的特殊模型
    /// </summary>
    public class CellComboItem
    {
        public DatasetField Field;
        /// <summary>
        /// Sheet中单元格的名字
        /// </summary>
        public string CellName;

        /// <summary>
        /// The constructor does not set Row and Col; they stay 0 until assigned.
        /// </summary>
        public int Row;
        public int Col;

        public CellComboItem(DatasetField f, string refName)
        {
            this.Field = f;
            this.CellName = refName;
        }
        /// <summary>
        /// 格式显示为  CellName:FieldName
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // For cell B3 holding a field aliased Amount, this shows "B3:Amount".
            return this.CellName + ":" + this.Field.Field.Alias;
        }
    }

    public class ResObjectComboItem
    {
        /// <summary>
        /// 服务端资源对象
        /// </summary>
        public ResObject ResObj
        {
            get;
            protected set;
        }

        public ResObjectComboItem(ResObject obj)
        {
            this.ResObj = obj;
        }
        public ResObjectComboItem(ICatalogElement obj)
        {
            // Wraps the catalog element in a new ResObject so the alias comes from the same Alias
            // property as other items.
            this.ResObj = new ResObject(obj);
        }
        public override string ToString()
        {
            return this.ResObj.Alias;
        }
    }
    /// <summary>
    /// 用于存储报表目录和名称
    /// </summary>
    public class CatalogComboItem
    {
        public ICatalogElement CatalogElement { get; set; }
        public CatalogComboItem(ICatalogElement c)
        {
            CatalogElement = c;
        }

        public override string ToString()
        {
            // Displays the catalog element's alias.
            return this.CatalogElement.alias;
        }
    }
}
