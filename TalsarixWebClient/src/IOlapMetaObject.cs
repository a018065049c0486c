/*
 * Plain data classes for OLAP metadata, held in public fields: a member points to its level and
 * parent member, and a level points to its hierarchy, each also carrying unique names as strings.
 */
using System;

namespace Talsarix.WebClient
{
    /// <summary>
    /// OLAP元对象接口
    /// </summary>
    public class IHierarchy
    {
        public String dimensionCaption;
        public String hierarchyCaption;
        public String hierarchyUniqueName;
    }
    public class ILevel
    {
        public int depth;
        public IHierarchy hierarchy;
        public String hierarchyName;
        public String uniqueName;
    }

    public class IMember
    {
        public bool calculated;
        public string caption;
        public long childrenCardinality;
        public bool hasParent;
        public ILevel level;
        public IMember parent;
        public string parentUniqueName;
        
        public string uniqueName;
    }
}
