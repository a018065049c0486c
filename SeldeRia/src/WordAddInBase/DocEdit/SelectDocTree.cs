/*
 * Catalog tree for picking a spreadsheet report that shows only folders, business-model folders
 * and spreadsheet reports. initTree builds an image list keyed by element type and loads the root
 * level, and initChildren loads a folder's children once. Both go through FillChild, which creates
 * the tree nodes. Selection is passed on through afterSelectEvent. The other helpers download node
 * icons from the server and register them under a key in the same image list.
 */
using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Talsarix.WebClient.Http;
using SeldeRia;
using WordAddInBase.Tree;
using AsyncTreeNode = WordAddInBase.Tree.AsyncTreeNode;
using CatalogTree = WordAddInBase.Tree.CatalogTree;

namespace WordAddInBase.DocEdit
{
    /// <summary>
    /// 选择挂接文档的目录树
    /// </summary>
    internal class SelectDocTree : CatalogTree
    {
        /// <summary>
        /// Created in initTree; initChildren relies on it, so initTree must run first.
        /// </summary>
        private CatalogService catalogService;
        public SelectDocTree(TreeView treeView)
            : base(treeView)
        {
            filterTypes = new Talsarix.WebClient.CatalogElementType[] {
                Talsarix.WebClient.CatalogElementType.FOLDER,
                Talsarix.WebClient.CatalogElementType.BIZMODELFOLDER,
                Talsarix.WebClient.CatalogElementType.SPREADSHEET_REPORT
            };
        }

        /// <summary>
        /// Images are looked up by key through ImageKey, so the key is set on the entry just added,
        /// the last one in the list.
        /// </summary>
        protected void addCatalogImage(Image image, string key)
        {
            this.treeView.ImageList.Images.Add(image);
            this.treeView.ImageList.Images.SetKeyName(this.treeView.ImageList.Images.Count - 1, key);
        }

        /// <summary>
        /// Adds a node for each element of the three listed types and skips all others. Node text
        /// is the alias, and the image key is the type string, which matches the keys registered in
        /// initTree.
        /// </summary>
        private void FillChild(Talsarix.WebClient.Http.ICatalogElement[] elements, TreeNodeCollection nodes)
        {
            AsyncTreeNode childNode;

            foreach (ICatalogElement element in elements)
            {
                if (element.type == Talsarix.WebClient.CatalogElementType.FOLDER.ToString() ||
                    element.type == Talsarix.WebClient.CatalogElementType.BIZMODELFOLDER.ToString() ||
                    element.type == Talsarix.WebClient.CatalogElementType.SPREADSHEET_REPORT.ToString())
                {
                    childNode = new AsyncTreeNode(element.alias);
                    childNode.NodeId = element.id;
                    childNode.NodeType = element.type;
                    childNode.NodeName = element.name;
                    childNode.NodeAlias = element.alias;
                    childNode.ImageKey = childNode.SelectedImageKey = element.type;
                    // This placeholder gives a folder node an expand glyph before its children are
                    // fetched. initChildren clears it.
                    if (element.type != Talsarix.WebClient.CatalogElementType.SPREADSHEET_REPORT.ToString())
                        childNode.Nodes.Add(new AsyncTreeNode("temp"));
                    if (childNode != null)
                    {
                        nodes.Add(childNode);
                    }
                }
            }

        }

        /// <summary>
        /// The base call comes first because it supplies addInStatus, which the service needs.
        /// </summary>
        public override void initTree(AddinWebConnect status, Object[] args)
        {
            base.initTree(status, args);
            catalogService = new CatalogService(addInStatus);
            //初始化节点图片列表
            treeView.ImageList = new ImageList();
            addCatalogImage(SeldaRa.DEFAULT_TREENODE, Talsarix.WebClient.CatalogElementType.FOLDER.ToString());
            addCatalogImage(SeldaRa.SPREADSHEET_REPORT, Talsarix.WebClient.CatalogElementType.SPREADSHEET_REPORT.ToString());
            addCatalogImage(SeldaRa.SELF_TREENODE, Talsarix.WebClient.CatalogElementType.BIZMODELFOLDER.ToString());

            //初始化节点树
            this.treeView.BeginUpdate();
            FillChild(catalogService.getRootElements(), treeView.Nodes);
            this.treeView.EndUpdate();
        }

        /// <summary>
        /// hasFetch stops repeat requests. The placeholder is cleared before fetching. If the
        /// server returns null, the node is left empty with hasFetch still false, so a later call
        /// tries again.
        /// </summary>
        protected override void initChildren(AsyncTreeNode node)
        {
            if (node.hasFetch)
                return;
            node.Nodes.Clear();
            Talsarix.WebClient.Http.ICatalogElement[] elements = catalogService.getChildElements(node.NodeId);
            if (elements == null)
                return;
            FillChild(elements, node.Nodes);
            node.hasFetch = true;
        }

        public delegate void afterSelectEventHandler(Object sender,TreeViewEventArgs e);

        public event afterSelectEventHandler afterSelectEvent;

        /// <summary>
        /// Forwards the tree's selection to afterSelectEvent subscribers with the same arguments.
        /// </summary>
        protected override void doOnAfterSelect(Object sender, TreeViewEventArgs e)
        {
            afterSelectEvent.Invoke(sender,e);
        }

        /// <summary>
        /// 插入目录节点对应的默认图片
        /// </summary>
        /// <param name="catalogElemenetType">目录节点对应的类型</param>
        private void insertCatalogTreeImage(String catalogElemenetType)
        {
            // Downloads the icon named after the key from the server's catalog tree image path. If
            // that request throws, the generic unknown-file icon is loaded into the same stream
            // instead and still registered under the requested key.
            String strURL = addInStatus.getServerInfo().serverURL;
            Stream ms = new MemoryStream();
            try
            {
                Talsarix.WebClient.Http.RemoteInvoker.getBOFResource(strURL + "/vision/img/catalogtree/" + catalogElemenetType + ".png", ms, null);
            }
            catch
            {
                Talsarix.WebClient.Http.RemoteInvoker.getBOFResource(strURL + "/vision/img/catalogtree/UNKNOWN_FILE_TYPE.png", ms, null);
            }
            Image image;
            // Rewinds the stream so that decoding starts at its first byte.
            ms.Position = 0;
            using (Image src = Image.FromStream(ms))
            {
                // Copying into a new Bitmap detaches the image from the stream, which FromStream
                // images otherwise need for their whole life. Only after this can the stream be
                // closed.
                image = new Bitmap(src);
            }
            ms.Close();
            this.treeView.ImageList.Images.Add(image);
            this.treeView.ImageList.Images.SetKeyName(this.treeView.ImageList.Images.Count - 1, catalogElemenetType);
        }

        /// <summary>
        /// 添加节点相对应的图片
        /// </summary>
        private void addImage(Talsarix.WebClient.Http.ICatalogElement node)
        {
            // Fetches the type icon only when its key is missing, then loads any custom icon named
            // in the element's extended data.
            System.Collections.Specialized.StringCollection keys = treeView.ImageList.Images.Keys;
            int keyIndex = keys.IndexOf(node.type);
            if (keyIndex == -1)
            {
                insertCatalogTreeImage(node.type);
            }

            String customImageName = getCustomImageName(node);
            if (customImageName != null)
            {
                insertCatalogTreeImage(customImageName);
            }
        }
        private String getCustomImageName(Talsarix.WebClient.Http.ICatalogElement node)
        {
            // Reads customImage from the extended JSON and cuts everything from the first ".png"
            // onward, because insertCatalogTreeImage appends ".png" itself; "flag.png" gives
            // "flag". A name without ".png" is returned unchanged, and a missing property gives
            // null.
            Newtonsoft.Json.Linq.JObject json = Newtonsoft.Json.Linq.JObject.Parse(node.extended);
            if (json.Property("customImage") != null)
            {
                String customImageName = json.Value<String>("customImage");
                if (customImageName != null && (customImageName.IndexOf(".png") >= 0))
                {
                    String foo = customImageName.Substring(0, customImageName.IndexOf(".png"));
                    return foo;
                }
                return customImageName;
            }
            return null;
        }
    }
}
