namespace SeldeRia.Util
{
    /// <summary>
    /// One member of an enum for a bound combo box (EnumUtil.GetElement): DisplayMember "Description",
    /// ValueMember "Value" (the member's integer value).
    /// </summary>
    public class EnumElement<T>
    {
        public T Element { get; set; }

        public string Name { get; set; }

        public int Value { get; set; }

        public string Description { get; set; }
    }
}
