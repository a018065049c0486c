using System;
using Talsarix.WebClient.Http;
using WordAddInBase.Tree;

namespace SeldeRia
{
    /// <summary>
    /// 服务端资源对象 (字段、参数、数据集、报表): id, name and alias. A new object holds empty strings, so an
    /// unbound field has Id == string.Empty. Combo boxes show the alias.
    /// </summary>
    public class ResObject : ICloneable
    {
        public ResObject()
        {
            Id = Name = Alias = string.Empty;
        }

        public ResObject(ICatalogElement element)
        {
            Id = element.id;
            Name = element.name;
            Alias = element.alias;
        }

        public ResObject(AsyncTreeNode node)
        {
            Id = node.NodeId;
            Name = node.NodeName;
            Alias = node.NodeAlias;
        }

        public string Id { get; set; }

        public string Name { get; set; }

        public string Alias { get; set; }

        /// <summary>
        /// 过程别名: set on the business view of a procedure field, shown before the view alias.
        /// </summary>
        public string ProcAlias { get; set; }

        /// <summary>
        /// Copies the object with its actual type, so a BindParam stays a BindParam.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        public override bool Equals(object obj)
        {
            ResObject o = obj as ResObject;
            if (o == null)
                return false;
            return Id == o.Id && Name == o.Name && Alias == o.Alias;
        }

        public override int GetHashCode()
        {
            return Id == null ? 0 : Id.GetHashCode();
        }

        public override string ToString()
        {
            return Alias;
        }
    }
}
