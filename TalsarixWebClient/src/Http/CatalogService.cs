/*
 * Catalog access over the server's "CatalogService", plus two caches that turn the flat element
 * list into a tree. Each CatalogService method makes one remote call, and string arrays are
 * wrapped in a JArray so they travel as one argument. CatalogElementCache.Cache fetches the root
 * elements and the whole tree, groups elements under their pid in Trees and indexes them by id in
 * NodeDict. TreeNodeCache.Build then creates a TreeData for each root and, recursively, for each
 * child listed in Trees, registering every node in TreeDataDict. Filter and RemoveEmpty prune the
 * built tree, so Build must run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Talsarix.WebClient.Http;
using Talsarix.WebClient.Forms;
using Newtonsoft.Json.Converters;
using System.Runtime.CompilerServices;
using Talsarix.WebClient.Util;

namespace Talsarix.WebClient.Http
{
    /// <summary>
    /// 表示目录中的元素
    /// </summary>
    public class ICatalogElement
    {
        /// <summary>
        /// 别名
        /// </summary>
        public string alias;

        /// <summary>
        /// 自定义图片路径
        /// </summary>
        public string customImage;

        /// <summary>
        /// 描述
        /// </summary>
        public string desc;

        /// <summary>
        /// 是否检测子节点
        /// </summary>
        public Boolean detectChild;

        /// <summary>
        /// 扩展字段
        /// </summary>
        public string extended;

        /// <summary>
        /// 是否有子节点
        /// </summary>
        public Boolean hasChild;

        /// <summary>
        /// 是否在浏览中隐藏
        /// </summary>
        public Boolean hiddenInBrowse;

        /// <summary>
        /// 资料ID
        /// </summary>
        public string id;

        /// <summary>
        /// 名称
        /// </summary>
        public string name;

        /// <summary>
        /// 顺序
        /// </summary>
        public int order;

        /// <summary>
        /// 类型
        /// </summary>
        public string type;

        /// <summary>
        /// 父节点资料ID
        /// </summary>
        public string pid;

        /// <summary>
        /// 父节点 (sent by some calls only), 创建者, 创建时间, 移动端图标
        /// </summary>
        public ICatalogElement parent;
        public string author;
        public string createdDate;
        public string customMobileImage;
    }

    public class CatalogService : ServiceBase
    {
        public static readonly string SERVICE_NAME = "CatalogService";

        public override string ServiceName { get { return SERVICE_NAME; } }


        public CatalogService(WebConnect webConnect)
            : base(webConnect)
        {
        }

        public ICatalogElement[] getChildElements(string parentId)
        {
            return InvokeMethod<ICatalogElement[]>("getChildElements", parentId);

        }

        public ICatalogElement[] getRootElements()
        {
            return InvokeMethod<ICatalogElement[]>("getRootElements");

        }


        public ICatalogElement getCatalogElementById(string id)
        {
            return InvokeMethod<ICatalogElement>("getCatalogElementById", id);

        }

        public ICatalogElement getParentCatalogElement(string id)
        {
            return InvokeMethod<ICatalogElement>("getParentCatalogElement", id);

        }

        public ICatalogElement[] getCatalogElementPath(string nodeId)
        {
            return InvokeMethod<ICatalogElement[]>("getCatalogElementPath", nodeId);

        }

        public ICatalogElement createFolder(
            string parentNodeId,
            string name,
            string alias,
            string desc,
            string type,
            bool hiddenInBrowse)
        {
            // This overload also sends type and hiddenInBrowse, six arguments in all. The
            // four-argument overload below leaves those two out.
            return InvokeMethod<ICatalogElement>("createFolder",
                parentNodeId, name, alias, desc, type, hiddenInBrowse);
        }

        public ICatalogElement[][] getNodesAndParent(string condition, string purview, int limit)
        {
            return InvokeMethod<ICatalogElement[][]>("getNodesAndParent", condition, purview, limit);

        }

        public string getCatalogElementFullPath(string resId)
        {
            return InvokeMethod<string>("getCatalogElementFullPath", resId);

        }

        public Boolean isCatalogElementAccessible(string id, string type)
        {
            return InvokeMethod<Boolean>("isCatalogElementAccessible", id, type);

        }

        public void deleteCatalogElement(string id)
        {
            this.InvokeMethod("deleteCatalogElement", id);
        }

        public void deleteCatalogElementWithoutCheck(string id)
        {
            this.InvokeMethod("deleteCatalogElementWithoutCheck", id);
        }

        public List<ICatalogElement> getTree()
        {
            return InvokeMethod<List<ICatalogElement>>("getTree");

        }

        /// <summary>
        /// A folder shown in browsing; the server gives it the folder type of its parent's tree.
        /// </summary>
        public ICatalogElement createFolder(string parentNodeId, string name, string alias, string desc)
        {
            return InvokeMethod<ICatalogElement>("createFolder", parentNodeId, name, alias, desc);
        }

        /// <summary>
        /// node (and extended) are JSON text of the properties to change, or null.
        /// </summary>
        public void updateCatalogNode(string id, string node)
        {
            // Sends null for extended.
            updateCatalogNode(id, node, null);
        }

        public void updateCatalogNode(string id, string node, string extended)
        {
            this.InvokeMethod("updateCatalogNode", id, node, extended);
        }

        /// <summary>
        /// One entry per id, in the same order; an unknown id gives an entry whose element is null.
        /// Arrays go as a JArray, since a plain array would be spread over the arguments.
        /// </summary>
        public ICatalogElementInfo[] getCatalogElementInfos(string[] ids)
        {
            return InvokeMethod<ICatalogElementInfo[]>("getCatalogElementInfos", new JArray(ids));
        }

        /// <summary>
        /// The children of parentId, leaving out folders that hold nothing of the given types.
        /// </summary>
        public ICatalogElement[] getChildElementsFilterFolder(string parentId, string purview, string[] types)
        {
            // A null types array is sent as null rather than as an empty JArray.
            return InvokeMethod<ICatalogElement[]>("getChildElementsFilterFolder", parentId, purview, types == null ? null : new JArray(types));
        }

        /// <summary>
        /// The elements matching condition, each as its path from the root.
        /// </summary>
        public ICatalogElement[][] getNodesAndParentEx(string condition, string purview, int limit)
        {
            return InvokeMethod<ICatalogElement[][]>("getNodesAndParentEx", condition, purview, limit);
        }

        public ICatalogElement[][] getNodesAndParentExAfterFilter(string condition, string purview, int limit, string[] types)
        {
            return InvokeMethod<ICatalogElement[][]>("getNodesAndParentExAfterFilter", condition, purview, limit, types == null ? null : new JArray(types));
        }

        public ICatalogElement[][] getNodesAndParentExAfterFilterAccessible(string condition, string purview, int limit, string[] types, bool filterEmptyFolder)
        {
            return InvokeMethod<ICatalogElement[][]>("getNodesAndParentExAfterFilterAccessible", condition, purview, limit, types == null ? null : new JArray(types), filterEmptyFolder);
        }

        /// <summary>
        /// The element whatever the user's rights, or null when it does not exist.
        /// </summary>
        public ICatalogElement getCatalogElementByIdIgnorePurview(string id)
        {
            return InvokeMethod<ICatalogElement>("getCatalogElementByIdIgnorePurview", id);
        }

        public void changeChildrenOrders(string parentId, string[] childIds)
        {
            // The ids go as one JArray, in the order given.
            this.InvokeMethod("changeChildrenOrders", parentId, new JArray(childIds));
        }

        public void exportPDFExcelTxtReport(string reportId, string type, string fileName)
        {
            this.InvokeMethod("exportPDFExcelTxtReport", reportId, type, fileName);
        }

        public void exportPrintReport(string reportId, string fileName)
        {
            this.InvokeMethod("exportPrintReport", reportId, fileName);
        }
    }

    /// <summary>
    /// Holds one fetched snapshot of the catalog. RootElements and AllElements stay null until a
    /// Cache call gets that far.
    /// </summary>
    public class CatalogElementCache
    {
        /// <summary>
        /// 用于标记是否已经缓存过
        /// </summary>
        public Boolean Cached { get; protected set; }

        public ICatalogElement[] RootElements { get; protected set; }

        public List<ICatalogElement> AllElements { get; protected set; }

        public Dictionary<string, List<ICatalogElement>> Trees { get; protected set; }

        public Dictionary<string, ICatalogElement> NodeDict { get; protected set; }


        public CatalogElementCache()
        {
            Trees = new Dictionary<string, List<ICatalogElement>>();
            Cached = false;
            NodeDict = new Dictionary<string, ICatalogElement>();
        }

        public void Cache(CatalogService serv)
        {
            try
            {
                RootElements = serv.getRootElements();
                AllElements = serv.getTree();
                // Trees and NodeDict are cleared only after both remote calls return. If a call
                // throws, they keep their earlier content, RootElements may already be replaced,
                // and Cached becomes false.
                Trees.Clear();
                NodeDict.Clear();
                List<ICatalogElement> list;
                foreach (var item in AllElements)
                {
                    // An element with a null pid goes into no Trees group, so the tree reaches it
                    // only if it is among RootElements. Every element still goes into NodeDict.
                    if (item.pid != null)
                    {
                        list = null;
                        if (!Trees.TryGetValue(item.pid, out list))
                        {
                            list = new List<ICatalogElement>();
                            Trees.Add(item.pid, list);
                        }
                        list.Add(item);
                    }
                    // Dictionary.Add throws on a repeated id. The catch below takes it, leaving
                    // NodeDict partly filled and Cached false.
                    NodeDict.Add(item.id, item);
                }
                this.Cached = true;
            }
            catch (Exception)
            {
                // Every failure, remote or local, ends here with no exception passed on, so
                // callers must check Cached.
                this.Cached = false;
            }
        }

        public void Cache(WebConnect conn)
        {
            this.Cache(new CatalogService(conn));
        }
    }

    /// <summary>
    /// The tree of TreeData built from a CatalogElementCache. Roots keeps the top level, and
    /// TreeDataDict gives direct access to any node by element id.
    /// </summary>
    public class TreeNodeCache
    {
        public List<TreeData> Roots { get; protected set; }

        public Dictionary<string, TreeData> TreeDataDict { get; protected set; }

        public TreeNodeCache()
        {
            Roots = new List<TreeData>();
            TreeDataDict = new Dictionary<string, TreeData>();
        }

        /// <summary>
        /// Reads cache.RootElements, which is null if Cache never got that far. Each TreeData
        /// constructor adds its node to TreeDataDict, and that throws on an id that appears twice.
        /// </summary>
        public void Build(CatalogElementCache cache)
        {
            this.Roots.Clear();
            this.TreeDataDict.Clear();
            foreach (var item in cache.RootElements)
            {
                this.Roots.Add(new TreeData(item, this));
            }
            foreach (var item in this.Roots)
            {
                item.BuildTree(cache);
            }
        }

        /// <summary>
        /// Builds the whole tree first, then drops every branch that holds no leaf of filterTypes.
        /// </summary>
        public void BuildAndRemoveEmpty(CatalogElementCache cache, CatalogElementType[] filterTypes)
        {
            this.Build(cache);
            this.RemoveEmpty(filterTypes);
        }

        /// <summary>
        /// 按指定类型过滤结果
        /// </summary>
        /// <param name="types"></param>
        public void Filter(string[] types)
        {
            // Keeps a node only if its own type is listed, so a folder whose type is not in types
            // is dropped with everything under it. Both array and set throw on a null types.
            List<int> removingIndex = new List<int>();
            HashSet<string> hs= new HashSet<string>(types);
            //清除集合里不属于types的TreeData
            for (int i = 0; i < Roots.Count; i++)
            {
                TreeData n = Roots[i];
                if (Array.IndexOf(types, n.Node.type) < 0)
                {
                    // Inserting at the front keeps the indexes in descending order, so each
                    // RemoveAt leaves the indexes still to be removed valid. For example, indexes
                    // 1 and 3 become [3, 1]: removing 3 and then 1 leaves the others correct.
                    removingIndex.Insert(0, i);
                }
                else
                {
                    n.Filter(hs);
                }
            }

            foreach (var i in removingIndex)
            {
                Roots.RemoveAt(i);
            }
        }


        //删除包括子节点的空节点
        public void RemoveEmpty(string[] types)
        {
            // Unlike Filter, this judges a node by the leaves below it, not by its own type. A
            // root with no matching leaf goes, and for the roots kept the same rule is applied to
            // their children.
            List<int> removingIndex = new List<int>();//需要删除的节点序列
            //先遍历Roots作有效子节点统计
            HashSet<string> hs = new HashSet<string>(types);
            for (int i = 0; i < Roots.Count; i++)
            {
                TreeData n = Roots[i];
                // VaildCount is computed once per TreeData and kept. A later RemoveEmpty with
                // other types reuses the first count until Build makes new TreeData.
                if (n.VaildCount(hs) == 0)//没有有效的子节点的话，移除该列表
                {
                    removingIndex.Insert(0,i);
                }
                else
                {
                    n.RemoveEmpty(hs);
                }
            }
            foreach (var i in removingIndex)
            {
                Roots.RemoveAt(i);
            }
        }

        public void RemoveEmpty(CatalogElementType[] filterTypes)
        {
            // Enum names become the type strings, so they must match the text in
            // ICatalogElement.type.
            var types = filterTypes.Select(n => n.ToString()).ToArray();
            this.RemoveEmpty(types);
        }

        /// <summary>
        /// Returns null for an id that is not in the built tree.
        /// </summary>
        public TreeData Find(string id)
        {
            TreeData td = null;
            this.TreeDataDict.TryGetValue(id, out td);
            return td;
        }

    }

    /// <summary>
    /// One node of the built tree, wrapping a catalog element and its sorted children.
    /// </summary>
    public class TreeData
    {
        private TreeNodeCache _parent;
        /// <summary>
        /// -1 marks the count as not yet computed. VaildCount stores the result on first use.
        /// </summary>
        private int _vaildCount;
        public ICatalogElement Node { get; protected set; }

        public List<TreeData> Children { get; protected set; }

        public TreeData(ICatalogElement n, TreeNodeCache parent)
        {
            this.Children = new List<TreeData>();
            this.Node = n;
            this._vaildCount = -1;
            this._parent = parent;
            // Every node registers itself in the owner's dictionary. A repeated id throws
            // ArgumentException.
            this._parent.TreeDataDict.Add(n.id, this);
        }

        public TreeData BuildTree(CatalogElementCache cache)
        {
            List<ICatalogElement> children = new List<ICatalogElement>();
            // TryGetValue replaces the list created above. An element without children simply adds
            // none.
            if (cache.Trees.TryGetValue(Node.id, out children))
            {
                foreach (var item in children)
                {
                    // Depth first: each child builds its own subtree before it is added, and
                    // BuildTree returns the node itself so it can be used inline.
                    this.Children.Add(new TreeData(item, this._parent).BuildTree(cache));
                }
                // Comparing n1 to n2 with the parameters swapped sorts by order, highest first.
                // For example, orders 1, 3, 2 become 3, 2, 1.
                this.Children.Sort((n2, n1) => n1.Node.order.CompareTo(n2.Node.order));
            }

            return this;
        }

        public int VaildCount(HashSet<string> types)
        {
            if (this._vaildCount < 0)
            {
                this._vaildCount = Count(types);
            }
            return this._vaildCount;
        }

        /// <summary>
        /// A leaf counts 1 when its type is in types, otherwise 0. A node with children counts the
        /// sum over its children, and its own type is ignored. For example, a folder holding two
        /// reports and an empty folder gives 2 for types {report} and 0 for types {folder}.
        /// </summary>
        private int Count(HashSet<string> types)
        {
            if (this.Children == null || this.Children.Count == 0)
            {
                return types.Contains(Node.type) ? 1 : 0;
            }
            else
            {
                int count = 0;
                foreach (var item in this.Children)
                {
                    count += item.VaildCount(types);
                }
                return count;
            }
        }


        /// <summary>
        /// Drops every child whose own type is not in types, together with its subtree, and repeats
        /// this inside the children kept.
        /// </summary>
        public void Filter(HashSet<string> types)
        {
            if (this.Children != null)
            {
                List<int> removingIndex = new List<int>();//需要删除的节点序列
                for (int i = 0; i < this.Children.Count; i++)
                {
                    TreeData n = this.Children[i];
                    if (!types.Contains(n.Node.type))
                    {
                        removingIndex.Insert(0, i);
                    }
                    else
                    {
                        n.Filter(types);
                    }
                }
                foreach (var i in removingIndex)
                {
                    Children.RemoveAt(i);
                }
            }
        }

        //删除无效的子节与孙节点
        public void RemoveEmpty(HashSet<string> types)
        {
            // Drops children whose cached VaildCount is 0 and prunes the rest the same way.
            // Removal runs in descending index order, as in TreeNodeCache.
            if (this.Children != null)
            {
                List<int> removingIndex = new List<int>();//需要删除的节点序列
                //先遍历Children作有效子节点统计
                for (int i = 0; i < this.Children.Count; i++)
                {
                    TreeData n = this.Children[i];
                    if (n.VaildCount(types) == 0)//没有有效的子节点的话，移除该列表
                    {
                        removingIndex.Insert(0, i);
                    }
                    else
                    {
                        n.RemoveEmpty(types);
                    }
                }
                foreach (var i in removingIndex)
                {
                    Children.RemoveAt(i);
                }
            }
        }
    }
}
