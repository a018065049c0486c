namespace Talsarix.WebClient.Http
{
    /// <summary>
    /// 上传方式
    /// </summary>
    public enum UploadType
    {
        /// <summary>
        /// 分段上传附件，分段合并
        /// </summary>
        MultipartMerge,

        /// <summary>
        /// 分段上传
        /// </summary>
        MultipartNotMerge,

        /// <summary>
        /// 表单上传
        /// </summary>
        FormUpload
    }
}
