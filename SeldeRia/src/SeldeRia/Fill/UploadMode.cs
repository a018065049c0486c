using System.ComponentModel;

namespace SeldeRia.Fill
{
    /// <summary>
    /// 文件上传方式. Database is not the zero value (see FillPropForm); a Chinese description is replaced
    /// by the resource UploadMode_{name}.
    /// </summary>
    public enum UploadMode
    {
        [Description("FTP")]
        FTP,
        [Description("SFTP")]
        SFTP,
        [Description("文件系统")]
        FileSystem,
        [Description("数据库")]
        Database
    }
}
