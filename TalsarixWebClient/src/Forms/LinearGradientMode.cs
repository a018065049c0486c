namespace Talsarix.WebClient.Forms
{
    /// <summary>
    /// 渐变方向枚举类
    /// </summary>
    public enum LinearGradientMode
    {
        /// <summary>
        /// Specifies a gradient from left to right.
        /// </summary>
        Horizontal = 0,
        /// <summary>
        /// Specifies a gradient from up to down.
        /// </summary>
        Vertical = 1,
        /// <summary>
        /// Specifies a gradient on the diagonal from upper left to lower
        /// right.
        /// </summary>
        ForwardDiagonal = 2,
        /// <summary>
        /// Specifies a gradient on the diagonal from upper right to lower
        /// left.
        /// </summary>
        BackwardDiagonal = 3,
        /// <summary>
        /// Unknown gradient mode.
        /// </summary>
        None = 4
    }
}
