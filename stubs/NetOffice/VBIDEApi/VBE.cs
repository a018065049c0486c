// Stands in for Excel's object model (NetOffice wrapper), written from the project's callers:
// the VBA editor's project list: one project per open workbook, named by the workbook's file.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace NetOffice.VBIDEApi
{
    public class VBE : COMObject
    {
        private readonly ExcelApi.Application app;

        public VBE(ExcelApi.Application app)
        {
            this.app = app;
            Parent = app;
        }

        public VBProjects VBProjects
        {
            // In this stub, projects come only from the open workbooks, unlike Excel, which also
            // lists loaded add-ins that are not workbooks.
            get { return new VBProjects(this, app.Workbooks.Cast<ExcelApi.Workbook>().Select(wb => new VBProject(wb.FullName))); }
        }
    }

    public class _VBProjects_Old : COMObject, IEnumerable<VBProject>
    {
        private readonly List<VBProject> projects;

        internal _VBProjects_Old(VBE vbe, IEnumerable<VBProject> projects)
        {
            Parent = vbe;
            this.projects = projects.ToList();
        }

        public int Count => projects.Count;

        public IEnumerator<VBProject> GetEnumerator() => projects.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class VBProjects : _VBProjects_Old
    {
        internal VBProjects(VBE vbe, IEnumerable<VBProject> projects) : base(vbe, projects)
        {
        }
    }

    public class VBProject : COMObject
    {
        internal VBProject(string fileName)
        {
            FileName = fileName;
        }

        public string FileName { get; private set; }
    }
}
