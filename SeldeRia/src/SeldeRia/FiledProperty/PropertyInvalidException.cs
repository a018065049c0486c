using System;

namespace SeldeRia.FiledProperty
{
    /// <summary>
    /// A property page holds values that cannot be saved; the message tells the user why.
    /// </summary>
    public class PropertyInvalidException : Exception
    {
        public PropertyInvalidException(string message)
            : base(message)
        {
        }
    }
}
