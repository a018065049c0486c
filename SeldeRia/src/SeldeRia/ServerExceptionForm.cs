namespace SeldeRia
{
    /// <summary>
    /// The full server-error dialog: the compact ServerExceptionStreamliningForm showing the whole
    /// text, with a title line of its own.
    /// </summary>
    class ServerExceptionForm : ServerExceptionStreamliningForm
    {
        /// <summary>
        /// The heading above the text (the base form's first label).
        /// </summary>
        public string ExceptionTitle
        {
            get { return Controls["label1"].Text; }
            set { Controls["label1"].Text = value; }
        }
    }
}
