namespace SeldeRia
{
    /// <summary>
    /// 扩展方向. The first three follow DatasetField.extensionDirDict ("r", "b", "n"); EnumSize means no extension.
    /// </summary>
    public enum ExtensionDirection
    {
        LeftToRight,
        TopToBottom,
        None,
        Left,
        EnumSize
    }
}
